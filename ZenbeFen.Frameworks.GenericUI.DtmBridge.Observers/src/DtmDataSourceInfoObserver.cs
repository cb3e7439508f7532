/*
 * Adapts a generic observer to the data source info observer interface by casting the wrapped
 * observer's value to IDtmDataSourceInfo on every read.
 */
using System;
using ZenbeFen.Frameworks.GenericUI.DtmDataTypes;
using ZenbeFen.Frameworks.GenericUI.Observers;

namespace ZenbeFen.Frameworks.GenericUI.DtmBridge.Observers
{
    #region DtmDataSourceInfoObserver
    public class DtmDataSourceInfoObserver : ObserverBridgeBase, IDtmDataSourceInfoObserver
    {
        #region Public

        public DtmDataSourceInfoObserver(IObserver concreteObserver)
            : base(concreteObserver)
        {
        }

        public IDtmDataSourceInfo Value
        {
            get
            {
                // A null value passes through the interface cast as null; a value of another type
                // makes the cast throw.
                return (IDtmDataSourceInfo)(Observer.Value);
            }
        }

        #endregion
    }
    #endregion
}
