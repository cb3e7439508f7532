/*
 * Typed view of a wrapped observer whose value is an int cycle time.
 */
using System;
using ZenbeFen.Frameworks.GenericUI.Observers;

namespace ZenbeFen.Frameworks.GenericUI.DtmBridge.Observers
{
    #region EddCycleTimeObserver
    public class EddCycleTimeObserver : ObserverBridgeBase, IEddCycleTimeObserver
    {
        #region Public

        public EddCycleTimeObserver(IObserver concreteObserver)
            : base(concreteObserver)
        {
        }

        public int Value
        {
            get
            {
                // Unboxing needs a boxed int; null, a boxed long or a boxed double throws.
                return (int)(Observer.Value);
            }
        }

        #endregion
    }
    #endregion
}
