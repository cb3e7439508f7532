/*
 * Typed view of a wrapped observer whose value is a display format string.
 */
using System;
using ZenbeFen.Frameworks.GenericUI.Observers;

namespace ZenbeFen.Frameworks.GenericUI.DtmBridge.Observers
{
    #region EddDisplayFormatObserver
    public class EddDisplayFormatObserver : ObserverBridgeBase, IEddDisplayFormatObserver
    {
        #region Public

        public EddDisplayFormatObserver(IObserver concreteObserver)
            : base(concreteObserver)
        {
        }

        public string Value
        {
            get
            {
                // A null value stays null, so callers see null for a missing format; non-string
                // values throw.
                return (string)(Observer.Value);
            }
        }

        #endregion
    }
    #endregion
}
