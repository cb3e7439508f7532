/*
 * Typed view of a wrapped observer whose value is an array of IEddVector grid vectors.
 */
using System;
using ZenbeFen.Frameworks.GenericUI.EddDataTypes;
using ZenbeFen.Frameworks.GenericUI.Observers;

namespace ZenbeFen.Frameworks.GenericUI.DtmBridge.Observers
{
    #region EddGridVectorsObserver
    public class EddGridVectorsObserver : ObserverBridgeBase, IEddGridVectorsObserver
    {
        #region Public

        public EddGridVectorsObserver(IObserver concreteObserver)
            : base(concreteObserver)
        {
        }

        public IEddVector[] Value
        {
            get
            {
                // Null passes through as null; a non-array value makes the cast throw.
                return (IEddVector[])Observer.Value;
            }
        }

        #endregion
    }
    #endregion
}
