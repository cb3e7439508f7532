/*
 * Exposes the wrapped observer's value as an array of waveform points. Every other IObserver
 * member goes through ObserverBridgeBase to the wrapped observer.
 */
using System;
using ZenbeFen.Frameworks.GenericUI.EddDataTypes;
using ZenbeFen.Frameworks.GenericUI.Observers;

namespace ZenbeFen.Frameworks.GenericUI.DtmBridge.Observers
{
    #region EddWaveFormDataObserver
    public class EddWaveFormDataObserver : ObserverBridgeBase, IEddWaveFormDataObserver
    {
        #region Public

        public EddWaveFormDataObserver(IObserver concreteObserver)
            : base(concreteObserver)
        {
        }

        public IEddWaveFormPoint[] Value
        {
            get
            {
                // The cast is checked at run time, so a value of any other type throws
                // InvalidCastException. A null value comes back as null.
                return (IEddWaveFormPoint[])(Observer.Value);
            }
        }

        #endregion
    }
    #endregion
}
