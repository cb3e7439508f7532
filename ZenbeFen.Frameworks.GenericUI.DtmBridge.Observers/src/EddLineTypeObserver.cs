/*
 * Gives the wrapped observer's value typed as IEddLineType through a single cast in the Value
 * getter. The constructor only forwards the observer to the base, and this class keeps no state of
 * its own.
 */
using System;
using ZenbeFen.Frameworks.GenericUI.EddDataTypes;
using ZenbeFen.Frameworks.GenericUI.Observers;

namespace ZenbeFen.Frameworks.GenericUI.DtmBridge.Observers
{
    #region EddLineTypeObserver
    public class EddLineTypeObserver : ObserverBridgeBase, IEddLineTypeObserver
    {
        #region Public

        public EddLineTypeObserver(IObserver concreteObserver)
            : base(concreteObserver)
        {
        }

        public IEddLineType Value
        {
            get
            {
                // Direct cast: null passes through, and a value not implementing IEddLineType
                // throws InvalidCastException.
                return (IEddLineType)Observer.Value;
            }
        }

        #endregion
    }
    #endregion
}
