/*
 * Adapts a generic observer to the connection state observer interface by casting the wrapped
 * observer's value to DtmConnectionState on every read.
 */
using System;
using ZenbeFen.Frameworks.GenericUI.DtmDataTypes;
using ZenbeFen.Frameworks.GenericUI.Observers;

namespace ZenbeFen.Frameworks.GenericUI.DtmBridge.Observers
{
    #region DtmConnectionStateObserver
    public class DtmConnectionStateObserver : ObserverBridgeBase, IDtmConnectionStateObserver
    {
        #region Public

        public DtmConnectionStateObserver(IObserver concreteObserver)
            : base(concreteObserver)
        {
        }

        public DtmConnectionState Value
        {
            get
            {
                // The cast throws when the observer holds a value of another type.
                return (DtmConnectionState)(Observer.Value);
            }
        }

        #endregion
    }
    #endregion
}
