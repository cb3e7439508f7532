/*
 * Typed view of a wrapped observer whose value is an edit format string.
 */
using System;
using ZenbeFen.Frameworks.GenericUI.Observers;

namespace ZenbeFen.Frameworks.GenericUI.DtmBridge.Observers
{
    #region EddEditFormatObserver

    public class EddEditFormatObserver : ObserverBridgeBase, IEddEditFormatObserver
    {
        #region Public

        public EddEditFormatObserver(IObserver concreteObserver)
            : base(concreteObserver)
        {
        }

        public string Value
        {
            get
            {
                // Null passes through; any non-string value makes the cast throw.
                return (string)(Observer.Value);
            }
        }

        #endregion
    }

    #endregion
}
