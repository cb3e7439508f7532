/*
 * Exposes the wrapped observer's value as a string by a cast on each read. The text is returned as
 * stored, with no parsing or checking of its content here.
 */
using System;
using ZenbeFen.Frameworks.GenericUI.Observers;

namespace ZenbeFen.Frameworks.GenericUI.DtmBridge.Observers
{
    #region EddStyleObserver
    public class EddStyleObserver : ObserverBridgeBase, IEddStyleObserver
    {
        #region Public

        public EddStyleObserver(IObserver concreteObserver)
            : base(concreteObserver)
        {
        }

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
