/*
 * Exposes the wrapped observer's value as an array of waveform key points. Every other IObserver
 * member goes through ObserverBridgeBase to the one wrapped observer.
 */
using System;
using ZenbeFen.Frameworks.GenericUI.EddDataTypes;
using ZenbeFen.Frameworks.GenericUI.Observers;

namespace ZenbeFen.Frameworks.GenericUI.DtmBridge.Observers
{
    #region EddWaveFormKeyPointsObserver
    public class EddWaveFormKeyPointsObserver : ObserverBridgeBase, IEddWaveFormKeyPointsObserver
    {
        #region Public

        public EddWaveFormKeyPointsObserver(IObserver concreteObserver)
            : base(concreteObserver)
        {
        }

        public IEddWaveFormPoint[] Value
        {
            get
            {
                // The cast is checked at run time: a value that is not an IEddWaveFormPoint array
                // throws InvalidCastException, and null comes back as null.
                return (IEddWaveFormPoint[])(Observer.Value);
            }
        }

        #endregion
    }
    #endregion
}
