/*
 * Typed view of a wrapped observer whose value is an array of IEddEnumItem entries.
 */
using System;
using ZenbeFen.Frameworks.GenericUI.EddDataTypes;
using ZenbeFen.Frameworks.GenericUI.Observers;

namespace ZenbeFen.Frameworks.GenericUI.DtmBridge.Observers
{
    #region EddEnumItemsObserver
    public class EddEnumItemsObserver : ObserverBridgeBase, IEddEnumItemsObserver
    {
        #region Public

        public EddEnumItemsObserver(IObserver concreteObserver)
            : base(concreteObserver)
        {
        }

        public IEddEnumItem[] Value
        {
            get
            {
                // The array is returned as stored, so changes to its elements are seen by every
                // reader.
                return (IEddEnumItem[])Observer.Value;
            }
        }

        #endregion
    }
    #endregion
}
