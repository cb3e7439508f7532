/*
 * Typed view of a wrapped observer whose value is an EddAxisScalingType enum, unboxed on each
 * read.
 */
using System;
using ZenbeFen.Frameworks.GenericUI.EddDataTypes;
using ZenbeFen.Frameworks.GenericUI.Observers;

namespace ZenbeFen.Frameworks.GenericUI.DtmBridge.Observers
{
    #region EddAxisScalingObserver
    public class EddAxisScalingObserver : ObserverBridgeBase, IEddAxisScalingObserver
    {
        #region Public

        public EddAxisScalingObserver(IObserver concreteObserver)
            : base(concreteObserver)
        {
        }

        public EddAxisScalingType Value
        {
            get
            {
                // A null value throws on unboxing rather than returning the enum's default member.
                return (EddAxisScalingType)Observer.Value;
            }
        }

        #endregion
    }

    #endregion
}
