/*
 * Typed view of a wrapped observer whose value is an EddChartType, unboxed from the concrete
 * observer on every access.
 */
using System;
using ZenbeFen.Frameworks.GenericUI.EddDataTypes;
using ZenbeFen.Frameworks.GenericUI.Observers;

namespace ZenbeFen.Frameworks.GenericUI.DtmBridge.Observers
{
    #region EddChartTypeObserver
    public class EddChartTypeObserver : ObserverBridgeBase, IEddChartTypeObserver
    {
        #region Public

        public EddChartTypeObserver(IObserver concreteObserver)
            : base(concreteObserver)
        {
        }

        public EddChartType Value
        {
            get
            {
                // Null cannot be unboxed to an enum, so an unset value throws here.
                return (EddChartType)Observer.Value;
            }
        }

        #endregion
    }
    #endregion
}
