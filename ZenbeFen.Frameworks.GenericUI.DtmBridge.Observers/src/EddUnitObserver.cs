/*
 * Exposes the wrapped observer's value as a string. The constructor forwards the observer to the
 * base, and each Value read casts the current wrapped value with no caching.
 */
using System;
using ZenbeFen.Frameworks.GenericUI.Observers;

namespace ZenbeFen.Frameworks.GenericUI.DtmBridge.Observers
{
    #region EddUnitObserver
    public class EddUnitObserver : ObserverBridgeBase, IEddUnitObserver
    {
        #region Public

        public EddUnitObserver(IObserver concreteObserver)
            : base(concreteObserver)
        {
        }

        public string Value
        {
            get
            {
                // Direct cast: null stays null, and a non-string value throws
                // InvalidCastException.
                return (string)(Observer.Value);
            }
        }

        #endregion
    }
    #endregion
}
