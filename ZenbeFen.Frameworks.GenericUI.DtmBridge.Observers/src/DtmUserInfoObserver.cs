/*
 * Presents a wrapped observer's value as an IDtmUserInfo; the constructor only hands the concrete
 * observer to the base.
 */
using ZenbeFen.Frameworks.GenericUI.DtmDataTypes;
using ZenbeFen.Frameworks.GenericUI.Observers;

namespace ZenbeFen.Frameworks.GenericUI.DtmBridge.Observers
{
    #region DtmUserInfoObserver

    public class DtmUserInfoObserver : ObserverBridgeBase, IDtmUserInfoObserver
    {
        #region Public

        public DtmUserInfoObserver(IObserver concreteObserver)
            : base(concreteObserver)
        {
        }

        public IDtmUserInfo Value
        {
            get
            {
                // A null value passes through as null; any other type makes the cast throw.
                return (IDtmUserInfo)(Observer.Value);
            }
        }

        #endregion
    }

    #endregion
}
