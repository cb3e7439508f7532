/*
 * Typed view of a wrapped observer whose value is an EddGridOrientation enum.
 */
using System;
using ZenbeFen.Frameworks.GenericUI.EddDataTypes;
using ZenbeFen.Frameworks.GenericUI.Observers;

namespace ZenbeFen.Frameworks.GenericUI.DtmBridge.Observers
{
    #region EddGridOrientationObserver
    public class EddGridOrientationObserver : ObserverBridgeBase, IEddGridOrientationObserver
    {
        #region Public

        public EddGridOrientationObserver(IObserver concreteObserver)
            : base(concreteObserver)
        {
        }

        public EddGridOrientation Value
        {
            get
            {
                // Unboxing happens on every read; a null value throws rather than returning the
                // enum's default member.
                return (EddGridOrientation)Observer.Value;
            }
        }

        #endregion
    }
    #endregion
}
