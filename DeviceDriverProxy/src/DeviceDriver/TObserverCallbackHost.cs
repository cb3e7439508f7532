/*
 * Pairs an observer callback delegate with the attribute id and online/offline index it was
 * registered for. IsIdentical lets a caller search stored hosts for an exact registration, for
 * example to find a duplicate or one to remove, and CallBack returns the delegate.
 */
namespace DeviceDriver
{
    public class TObserverCallBackHost
    {
        private int _attributeId;
        private Types.eOnOfflineIdx _onOffline;
        private Types.tObserverCallBack _observerCallBack;

        public TObserverCallBackHost(int attr, Types.eOnOfflineIdx enOnOffline, Types.tObserverCallBack observer)
        {
            _attributeId = attr;
            _onOffline = enOnOffline;
            _observerCallBack = observer;            
        }

        /// <summary>
        /// True when this host was registered for the same attribute, scope and delegate.
        /// </summary>
        public bool IsIdentical(int attr, Types.eOnOfflineIdx enOnOffline, Types.tObserverCallBack observer)
        {
            // Delegate == compares target and method, so a separately created delegate for the
            // same method on the same object still counts as identical.
            return (_attributeId == attr) && (_onOffline == enOnOffline) && (_observerCallBack == observer);
        }

        public Types.tObserverCallBack CallBack
        {
            get
            {
                return _observerCallBack;
            }
        }
    }
}
