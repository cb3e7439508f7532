/*
 * Typed view of a wrapped observer's value as an IEddEntityRef, read fresh from the concrete
 * observer on every get.
 */
using ZenbeFen.Frameworks.GenericUI.EddDataTypes;
using ZenbeFen.Frameworks.GenericUI.Observers;

namespace ZenbeFen.Frameworks.GenericUI.DtmBridge.Observers
{
    #region EddAxisRefObserver

    public class EddAxisRefObserver : ObserverBridgeBase, IEddAxisRefObserver
    {
        #region Public

        public EddAxisRefObserver(IObserver concreteObserver)
            : base(concreteObserver)
        {
        }

        public IEddEntityRef Value
        {
            get
            {
                // Unlike the as-cast in the image-link observer, this cast throws when the value
                // is not an IEddEntityRef.
                return (IEddEntityRef)(Observer.Value);
            }
        }

        #endregion
    }

    #endregion
}
