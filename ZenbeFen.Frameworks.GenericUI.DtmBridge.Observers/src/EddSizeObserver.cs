/*
 * Gives the wrapped observer's value typed as IEddSize. The getter casts whatever the wrapped
 * observer holds at the moment of the call, and this class stores nothing, so repeated reads
 * follow later updates.
 */
using System;
using ZenbeFen.Frameworks.GenericUI.EddDataTypes;
using ZenbeFen.Frameworks.GenericUI.Observers;

namespace ZenbeFen.Frameworks.GenericUI.DtmBridge.Observers
{
    #region EddSizeObserver
    public class EddSizeObserver : ObserverBridgeBase, IEddSizeObserver
    {
        #region Public

        public EddSizeObserver(IObserver concreteObserver)
            : base(concreteObserver)
        {
        }

        public IEddSize Value
        {
            get
            {
                // Direct cast: null passes through, and a value not implementing IEddSize throws
                // InvalidCastException.
                return (IEddSize)(Observer.Value);
            }
        }

        #endregion
    }
    #endregion
}
