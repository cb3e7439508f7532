/*
 * Stores a set-value callback delegate with its attribute id and online/offline index, fixed at
 * construction. Unlike the change-scope and method-exec hosts, it has no factory that turns a null
 * delegate into no host.
 */
namespace DeviceDriver
{
    public class TSetValueCallBackHost
    {
        private int _attributeId;
        private Types.eOnOfflineIdx _onOffline;
        private Types.tSetValueCallBack _setValueCallBack;

        public TSetValueCallBackHost(int attr, Types.eOnOfflineIdx enOnOffline, Types.tSetValueCallBack setValueCallBack)
        {
            _attributeId = attr;
            _onOffline = enOnOffline;
            _setValueCallBack = setValueCallBack;
        }

        public Types.tSetValueCallBack CallBack
        {
            get
            {
                return _setValueCallBack;
            }
        }
    }
}
