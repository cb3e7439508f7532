using System;
using ZenbeFen.GenericUI.EddDataTypes;
using ZenbeFen.GenericUI.Observers;

namespace ZenbeFen.GenericUI.DtmBridge.Observers
{
    #region EddGridOrientationObserver
    public class EddGridOrientationObserver : ObserverBridgeBase, IEddGridOrientationObserver
    {
        #region Public

        public EddGridOrientationObserver(IObserver concreteObserver)
            : base(concreteObserver)
        {
        }

        /// <summary>
        /// Unboxes the wrapped value to EddGridOrientation; a null value throws
        /// NullReferenceException instead of giving a default.
        /// </summary>
        public EddGridOrientation Value
        {
            get
            {
                return (EddGridOrientation)Observer.Value;
            }
        }

        #endregion
    }
    #endregion
}
