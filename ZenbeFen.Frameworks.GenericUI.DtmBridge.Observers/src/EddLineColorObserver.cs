/*
 * Typed view of a wrapped observer whose value is a System.Drawing Color struct.
 */
using System;
using System.Drawing;
using ZenbeFen.Frameworks.GenericUI.Observers;

namespace ZenbeFen.Frameworks.GenericUI.DtmBridge.Observers
{
    #region EddLineColorObserver
    public class EddLineColorObserver : ObserverBridgeBase, IEddLineColorObserver
    {
        #region Public

        public EddLineColorObserver(IObserver concreteObserver)
            : base(concreteObserver)
        {
        }

        public Color Value
        {
            get
            {
                // Color is a struct, so a null value throws on unboxing instead of giving
                // Color.Empty.
                return (Color)(Observer.Value);
            }
        }

        #endregion
    }
    #endregion
}
