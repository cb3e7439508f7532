using System;
using ZenbeFen.GenericUI.EddDataTypes;
using ZenbeFen.GenericUI.Observers;

namespace ZenbeFen.GenericUI.DtmBridge.Observers
{
    #region EddChartTypeObserver
    public class EddChartTypeObserver : ObserverBridgeBase, IEddChartTypeObserver
    {
        #region Public

        public EddChartTypeObserver(IObserver concreteObserver)
            : base(concreteObserver)
        {
        }

        /// <summary>
        /// Unboxes the wrapped value to EddChartType; a null value throws NullReferenceException
        /// instead of giving a default.
        /// </summary>
        public EddChartType Value
        {
            get
            {
                return (EddChartType)Observer.Value;
            }
        }

        #endregion
    }
    #endregion
}
