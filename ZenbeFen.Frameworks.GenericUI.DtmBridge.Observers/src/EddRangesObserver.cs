/*
 * Typed view of a wrapped observer whose value is an array of IEddRangeInterval ranges.
 */
using System;
using ZenbeFen.Frameworks.GenericUI.EddDataTypes;
using ZenbeFen.Frameworks.GenericUI.Observers;

namespace ZenbeFen.Frameworks.GenericUI.DtmBridge.Observers
{
    #region EddRangesObserver

    public class EddRangesObserver : ObserverBridgeBase, IEddRangesObserver
    {
        #region Public

        public EddRangesObserver(IObserver concreteObserver)
            : base(concreteObserver)
        {
        }

        public IEddRangeInterval[] Value
        {
            get
            {
                // Null passes through as null; it is not replaced by an empty array.
                return (IEddRangeInterval[])(Observer.Value);
            }
        }

        #endregion
    }

    #endregion
}
