/*
 * Holds a method-execution callback delegate with the attribute id and online/offline index it
 * belongs to, all set once in the constructor. The static factory yields a host only for a
 * non-null delegate, and CallBack hands the delegate back.
 */
namespace DeviceDriver
{
     public class TMethodExecCallBackHost
    {
        /// <summary>
        /// Public field, so code outside the class can read or overwrite the attribute id.
        /// </summary>
        public int _attributeId;
        private Types.eOnOfflineIdx _onOffline;
        private Types.tMethodExecCallBack _methodExecCallBack;

        public TMethodExecCallBackHost(int attr, Types.eOnOfflineIdx enOnOffline, Types.tMethodExecCallBack observer)
        {
            _attributeId = attr;
            _onOffline = enOnOffline;
            _methodExecCallBack = observer;
        }

        public Types.tMethodExecCallBack CallBack
        {
            get
            {
                return _methodExecCallBack;
            }
        }
        /// <summary>
        /// A null observer produces a null result instead of a host, so callers must test for null
        /// first.
        /// </summary>
        static public TMethodExecCallBackHost GetTMethodExecCallBack(int attr, Types.eOnOfflineIdx enOnOffline, Types.tMethodExecCallBack observer)
        {
            TMethodExecCallBackHost tmp = null;
            if (observer != null)
            {
                tmp = new TMethodExecCallBackHost(attr, enOnOffline, observer);
            }
            return tmp;
        }
    }
}
