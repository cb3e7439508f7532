using System;
using ZenbeFen.GenericUI.EddDataTypes;
using ZenbeFen.GenericUI.Observers;

namespace ZenbeFen.GenericUI.DtmBridge.Observers
{
    #region EddAxisScalingObserver
    public class EddAxisScalingObserver : ObserverBridgeBase, IEddAxisScalingObserver
    {
        #region Public

        public EddAxisScalingObserver(IObserver concreteObserver)
            : base(concreteObserver)
        {
        }

        /// <summary>
        /// Unboxes the wrapped value to EddAxisScalingType; a null value throws
        /// NullReferenceException instead of giving a default.
        /// </summary>
        public EddAxisScalingType Value
        {
            get
            {
                return (EddAxisScalingType)Observer.Value;
            }
        }

        #endregion
    }

    #endregion
}
