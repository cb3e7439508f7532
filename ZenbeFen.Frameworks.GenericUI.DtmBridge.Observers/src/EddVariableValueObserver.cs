/*
 * Gives the wrapped observer's value typed as IEddVariableValue. Each Value read casts the wrapped
 * observer's current value, so a read after an update returns the new object, and the class holds
 * no state beyond its base.
 */
using System;
using ZenbeFen.Frameworks.GenericUI.EddDataTypes;
using ZenbeFen.Frameworks.GenericUI.Observers;

namespace ZenbeFen.Frameworks.GenericUI.DtmBridge.Observers
{
    #region EddVariableValueObserver
    public class EddVariableValueObserver : ObserverBridgeBase, IEddVariableValueObserver
    {
        #region Public

        public EddVariableValueObserver(IObserver concreteObserver)
            : base(concreteObserver)
        {
        }

        public IEddVariableValue Value
        {
            get
            {
                // Direct cast: null passes through, and a value not implementing IEddVariableValue
                // throws InvalidCastException.
                return (IEddVariableValue)(Observer.Value);
            }
        }

        #endregion
    }
    #endregion
}
