/*
 * Exposes a wrapped observer's untyped value as a bool through IDtmTouchModeObserver, adding no
 * state of its own.
 */
using System;
using ZenbeFen.Frameworks.GenericUI.Observers;

namespace ZenbeFen.Frameworks.GenericUI.DtmBridge.Observers
{
    #region DtmTouchModeObserver

    public class DtmTouchModeObserver : ObserverBridgeBase, IDtmTouchModeObserver
    {
        #region Public

        public DtmTouchModeObserver(IObserver concreteObserver)
            : base(concreteObserver)
        {
        }

        public bool Value
        {
            get
            {
                // Unboxes directly, so a null or non-bool value throws instead of yielding false.
                return (bool)Observer.Value;
            }
        }

        #endregion
    }

    #endregion
}
