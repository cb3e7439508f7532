using DeviceDriverAccess;
using TcpCommunication;

namespace DeviceDriverHost
{
    /// <summary>
    /// Proxy encapsulating a ChangeScopeCallback.
    /// </summary>
    public class TChangeScopeCallbackProxy
    {
        /// <summary>
        /// ID of the object on the remote side.
        /// </summary>
        private int _remoteObjectId;

        private IDeviceDriverHost _host;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="remoteObjectId">ID of the object on the remote side.</param>
        public TChangeScopeCallbackProxy(int remoteObjectId, IDeviceDriverHost host)
        {
            _remoteObjectId = remoteObjectId;
            _host = host;
        }

        /// <summary>
        /// Forwards a change scope status to the remote callback object as an Int32 value. It does
        /// not wait for a reply.
        /// </summary>
        public void ChangeScopeCallBack(Types.eChangeScopeStatus status)
        {
            IDeviceDriverHost pHost = _host;
            byte[][] messageData = new byte[][]
            {
                BaseConverter.SerializeMessageType(TcpMessageType.DeviceDriverAccessTypesTChangeScopeCallback),
                BaseConverter.SerializePriority(BaseConverter.Priority.Normal), 
                BaseConverter.SerializeReplyId(_remoteObjectId),
                BaseConverter.SerializeInt32((int)status)
            };
            pHost.SendMessage(messageData);
        }
    }
}
