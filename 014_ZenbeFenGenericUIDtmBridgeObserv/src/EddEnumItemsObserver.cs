using System;
using ZenbeFen.GenericUI.EddDataTypes;
using ZenbeFen.GenericUI.Observers;

namespace ZenbeFen.GenericUI.DtmBridge.Observers
{
    #region EddEnumItemsObserver
    public class EddEnumItemsObserver : ObserverBridgeBase, IEddEnumItemsObserver
    {
        #region Public

        public EddEnumItemsObserver(IObserver concreteObserver)
            : base(concreteObserver)
        {
        }

        /// <summary>
        /// Direct array cast: null passes through as null, and any other array type throws
        /// InvalidCastException.
        /// </summary>
        public IEddEnumItem[] Value
        {
            get
            {
                return (IEddEnumItem[])Observer.Value;
            }
        }

        #endregion
    }
    #endregion
}
