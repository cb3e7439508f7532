/*
 * Exposes the wrapped observer's value as an IEddRangeInterval, reading it afresh on every get and
 * storing nothing here. The cast is the same as the axis range observer's, so only the implemented
 * interface tells the two apart.
 */
using System;
using ZenbeFen.Frameworks.GenericUI.EddDataTypes;
using ZenbeFen.Frameworks.GenericUI.Observers;

namespace ZenbeFen.Frameworks.GenericUI.DtmBridge.Observers
{
    #region EddAxisViewRangeObserver
    public class EddAxisViewRangeObserver : ObserverBridgeBase, IEddAxisViewRangeObserver
    {
        #region Public

        /// <summary>
        /// The observer is handed to the base unchanged; this constructor does no checks of its
        /// own.
        /// </summary>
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
