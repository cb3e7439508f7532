using System;
using ZenbeFen.GenericUI.EddDataTypes;
using ZenbeFen.GenericUI.Observers;

namespace ZenbeFen.GenericUI.DtmBridge.Observers
{
    #region EddAxisViewRangeObserver
    public class EddAxisViewRangeObserver : ObserverBridgeBase, IEddAxisViewRangeObserver
    {
        #region Public

        public EddAxisViewRangeObserver(IObserver concreteObserver)
            : base(concreteObserver)
        {
        }

        /// <summary>
        /// Direct cast: null passes through, and a value not implementing IEddRangeInterval throws
        /// InvalidCastException.
        /// </summary>
        public IEddRangeInterval Value
        {
            get
            {
                return (IEddRangeInterval)(Observer.Value);
            }
        }

        #endregion
    }
    #endregion
}
