/*
 * Typed view of a wrapped observer whose value is a parameter Image.
 */
using System;
using System.Drawing;
using ZenbeFen.Frameworks.GenericUI.Observers;

namespace ZenbeFen.Frameworks.GenericUI.DtmBridge.Observers
{
    #region EddParameterImageObserver

    public class EddParameterImageObserver : ObserverBridgeBase, IEddParameterImageObserver
    {
        #region Public

        public EddParameterImageObserver(IObserver concreteObserver)
            : base(concreteObserver)
        {
        }

        public Image Value
        {
            get
            {
                // Unlike the as-cast in the image-path observer, this direct cast throws for a
                // non-Image value; null still passes through.
                return (Image)(Observer.Value);
            }
        }

        #endregion
    }

    #endregion
}
