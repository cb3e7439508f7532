/*
 * Exposes the wrapped observer's value as an EddWaveFormType. Every other IObserver member goes
 * through ObserverBridgeBase to the wrapped observer.
 */
using System;
using ZenbeFen.Frameworks.GenericUI.EddDataTypes;
using ZenbeFen.Frameworks.GenericUI.Observers;

namespace ZenbeFen.Frameworks.GenericUI.DtmBridge.Observers
{
    #region EddWaveFormTypeObserver
    public class EddWaveFormTypeObserver : ObserverBridgeBase, IEddWaveFormTypeObserver
    {
        #region Public

        public EddWaveFormTypeObserver(IObserver concreteObserver)
            : base(concreteObserver)
        {
        }

        public EddWaveFormType Value
        {
            get
            {
                // The boxed value is unboxed to the enum, so a null value throws instead of
                // yielding a default type.
                return (EddWaveFormType)(Observer.Value);
            }
        }

        #endregion
    }
    #endregion
}
