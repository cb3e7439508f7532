/*
 * Typed view of a wrapped observer whose value is an EddHandlingFlags enum, read directly from the
 * concrete observer.
 */
using System;
using ZenbeFen.Frameworks.GenericUI.EddDataTypes;
using ZenbeFen.Frameworks.GenericUI.Observers;

namespace ZenbeFen.Frameworks.GenericUI.DtmBridge.Observers
{
    #region EddHandlingObserver

    public class EddHandlingObserver : ObserverBridgeBase, IEddHandlingObserver
    {
        #region Public

        public EddHandlingObserver(IObserver concreteObserver)
            : base(concreteObserver)
        {
        }

        public EddHandlingFlags Value
        {
            get
            {
                // A null value throws on unboxing, so an unset observer cannot be read through
                // this property.
                return (EddHandlingFlags)(Observer.Value);
            }
        }

        #endregion
    }

    #endregion
}
