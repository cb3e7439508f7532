/*
 * Gives the wrapped observer's value typed as IEddVariableType. The class adds only the cast, so
 * callers get whatever the wrapped observer holds at the moment of the read.
 */
using System;
using ZenbeFen.Frameworks.GenericUI.EddDataTypes;
using ZenbeFen.Frameworks.GenericUI.Observers;

namespace ZenbeFen.Frameworks.GenericUI.DtmBridge.Observers
{
    #region EddVariableTypeObserver

    public class EddVariableTypeObserver : ObserverBridgeBase, IEddVariableTypeObserver
    {
        #region Public

        /// <summary>
        /// Passes the observer straight to the base, with no checks here.
        /// </summary>
        public EddVariableTypeObserver(IObserver concreteObserver)
            : base(concreteObserver)
        {
        }

        public IEddVariableType Value
        {
            get
            {
                // Direct cast: null passes through, and a value not implementing IEddVariableType
                // throws InvalidCastException.
                return (IEddVariableType)(Observer.Value);
            }
        }

        #endregion
    }

    #endregion
}
