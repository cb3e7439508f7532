/*
 * Typed view of a wrapped observer whose value is an array of IEddEditDisplayItem, returned as the
 * same array object.
 */
using System;
using ZenbeFen.Frameworks.GenericUI.EddDataTypes;
using ZenbeFen.Frameworks.GenericUI.Observers;

namespace ZenbeFen.Frameworks.GenericUI.DtmBridge.Observers
{
    #region EddEditDisplayItemsObserver
    public class EddEditDisplayItemsObserver : ObserverBridgeBase, IEddEditDisplayItemsObserver
    {
        #region Public

        public EddEditDisplayItemsObserver(IObserver concreteObserver)
            : base(concreteObserver)
        {
        }

        public IEddEditDisplayItem[] Value
        {
            get
            {
                // Null passes through as null; it is not turned into an empty array.
                return (IEddEditDisplayItem[])Observer.Value;
            }
        }

        #endregion
    }
    #endregion
}
