/*
 * Holds a change-scope callback delegate together with the attribute id and online/offline index
 * it was registered for. The static factory builds a host only when a delegate is given, and the
 * delegate is exposed back through CallBack.
 */
namespace DeviceDriver
{
    public class TChangeScopeCallbackHost
    {
        /// <summary>
        /// Public and writable, unlike the other fields, so outside code can read or change the
        /// attribute id after construction.
        /// </summary>
        public int _attributeId;
        private Types.eOnOfflineIdx _onOffline;
        private Types.tChangeScopeCallback _changeScopeCallBack;

        public TChangeScopeCallbackHost(int attr, Types.eOnOfflineIdx enOnOffline, Types.tChangeScopeCallback observer)
        {
            _attributeId = attr;
            _onOffline = enOnOffline;
            _changeScopeCallBack = observer;
        }
        public Types.tChangeScopeCallback CallBack
        {
            get
            {
                return _changeScopeCallBack;
            }
        }
        /// <summary>
        /// Returns null rather than a host when observer is null, so callers must check the result
        /// before using CallBack.
        /// </summary>
        public static TChangeScopeCallbackHost GetTChangeScopeCallback(int attr, Types.eOnOfflineIdx enOnOffline, Types.tChangeScopeCallback observer)
        {
            TChangeScopeCallbackHost tmp = null;
            if (observer != null)
            {
                tmp = new TChangeScopeCallbackHost(attr, enOnOffline, observer);
            }
            return tmp;
        }
    }
}
