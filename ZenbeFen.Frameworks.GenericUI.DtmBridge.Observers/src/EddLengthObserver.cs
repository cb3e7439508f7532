/*
 * Typed view of a wrapped observer whose value is an int length.
 */
using System;
using ZenbeFen.Frameworks.GenericUI.Observers;

namespace ZenbeFen.Frameworks.GenericUI.DtmBridge.Observers
{
    #region EddLengthObserver
    public class EddLengthObserver : ObserverBridgeBase, IEddLengthObserver
    {
        #region Public

        public EddLengthObserver(IObserver concreteObserver)
            : base(concreteObserver)
        {
        }

        public int Value
        {
            get
            {
                // Only a boxed int unboxes here; null or a boxed value of another numeric type
                // throws.
                return (int)(Observer.Value);
            }
        }

        #endregion
    }
    #endregion
}
