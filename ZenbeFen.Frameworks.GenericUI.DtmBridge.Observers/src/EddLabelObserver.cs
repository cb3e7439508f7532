/*
 * Presents the wrapped observer's value as a string by one cast on each read, with nothing cached,
 * trimmed or defaulted here.
 */
using System;
using ZenbeFen.Frameworks.GenericUI.Observers;

namespace ZenbeFen.Frameworks.GenericUI.DtmBridge.Observers
{
    #region EddLabelObserver
    public class EddLabelObserver : ObserverBridgeBase, IEddLabelObserver
    {
        #region Public

        public EddLabelObserver(IObserver concreteObserver)
            : base(concreteObserver)
        {
        }

        /// <summary>
        /// Each get reads the wrapped observer again, so two reads can differ once it updates.
        /// </summary>
        public string Value
        {
            get
            {
                // Direct cast: null stays null, and a non-string value throws
                // InvalidCastException.
                return (string)(Observer.Value);
            }
        }

        #endregion
    }
    #endregion
}
