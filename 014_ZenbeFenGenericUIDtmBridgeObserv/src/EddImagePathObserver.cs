using System;
using System.Drawing;
using ZenbeFen.GenericUI.Observers;

namespace ZenbeFen.GenericUI.DtmBridge.Observers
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
                // Uses as, so a value that is not an Image gives null instead of throwing.
                return Observer.Value as Image;
            }
        }

        #endregion
    }
    #endregion
}
