/*
 * Typed view of a wrapped observer whose value is a bool emphasis flag.
 */
using System;
using ZenbeFen.Frameworks.GenericUI.Observers;

namespace ZenbeFen.Frameworks.GenericUI.DtmBridge.Observers
{
    #region EddEmphasisObserver
    public class EddEmphasisObserver : ObserverBridgeBase, IEddEmphasisObserver
    {
        #region Public

        public EddEmphasisObserver(IObserver concreteObserver)
            : base(concreteObserver)
        {
        }

        public bool Value
        {
            get
            {
                // An unset (null) value throws on unboxing instead of meaning false.
                return (bool)(Observer.Value);
            }
        }

        #endregion
    }
    #endregion
}
