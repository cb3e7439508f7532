/*
 * Typed view of a wrapped observer whose value is an array of IEddMenuItem entries.
 */
using System;
using ZenbeFen.Frameworks.GenericUI.EddDataTypes;
using ZenbeFen.Frameworks.GenericUI.Observers;

namespace ZenbeFen.Frameworks.GenericUI.DtmBridge.Observers
{
    #region EddMenuItemsObserver
    public class EddMenuItemsObserver : ObserverBridgeBase, IEddMenuItemsObserver
    {
        #region Public

        public EddMenuItemsObserver(IObserver concreteObserver)
            : base(concreteObserver)
        {
        }

        public IEddMenuItem[] Value
        {
            get
            {
                // The stored array is returned by reference, not copied; null stays null.
                return (IEddMenuItem[])Observer.Value;
            }
        }

        #endregion
    }
    #endregion
}
