/*
 * Typed view of a wrapped observer whose value is a System.Drawing Image.
 */
using System;
using System.Drawing;
using ZenbeFen.Frameworks.GenericUI.Observers;

namespace ZenbeFen.Frameworks.GenericUI.DtmBridge.Observers
{
    #region EddImagePathObserver
    public class EddImagePathObserver : ObserverBridgeBase, IEddImagePathObserver
    {
        #region Public

        public EddImagePathObserver(IObserver concreteObserver)
            : base(concreteObserver)
        {
        }

        public Image Value
        {
            get
            {
                // The as-cast turns a missing or non-Image value into null instead of throwing.
                return Observer.Value as Image;
            }
        }

        #endregion
    }
    #endregion
}
