/*
 * Typed view of a wrapped observer whose value is a help link string.
 */
using System;
using ZenbeFen.Frameworks.GenericUI.Observers;

namespace ZenbeFen.Frameworks.GenericUI.DtmBridge.Observers
{
    #region EddHelpLinkObserver

    public class EddHelpLinkObserver : ObserverBridgeBase, IEddHelpLinkObserver
    {
        #region Public

        public EddHelpLinkObserver(IObserver concreteObserver)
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
