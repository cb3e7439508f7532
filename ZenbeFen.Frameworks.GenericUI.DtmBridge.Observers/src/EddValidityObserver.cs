/*
 * Typed view of a wrapped observer whose value is a bool validity flag.
 */
using System;
using ZenbeFen.Frameworks.GenericUI.Observers;

namespace ZenbeFen.Frameworks.GenericUI.DtmBridge.Observers
{
    #region EddValidityObserver
    public class EddValidityObserver : ObserverBridgeBase, IEddValidityObserver
    {
        #region Public

        public EddValidityObserver(IObserver concreteObserver)
            : base(concreteObserver)
        {
        }

        public bool Value
        {
            get
            {
                // A null value throws on unboxing rather than counting as invalid.
                return (bool)(Observer.Value);
            }
        }

        #endregion
    }
    #endregion
}
