/*
 * Typed view of a wrapped observer whose value is a validation regular expression string.
 */
using System;
using ZenbeFen.Frameworks.GenericUI.Observers;

namespace ZenbeFen.Frameworks.GenericUI.DtmBridge.Observers
{
    #region EddValidationRegExObserver
    public class EddValidationRegExObserver : ObserverBridgeBase, IEddValidationRegExObserver
    {
        #region Public

        public EddValidationRegExObserver(IObserver concreteObserver)
            : base(concreteObserver)
        {
        }

        public string Value
        {
            get
            {
                // The pattern is returned as stored; nothing here compiles or checks it, and null
                // passes through.
                return (string)(Observer.Value);
            }
        }

        #endregion
    }
    #endregion
}
