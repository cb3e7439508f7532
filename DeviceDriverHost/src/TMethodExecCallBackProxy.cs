using DeviceDriverAccess;
using TcpCommunication;

namespace DeviceDriverHost
{
    /// <summary>
    /// Proxy encapsulating a TMethodExecCallBack.
    /// </summary>
    public class TMethodExecCallBackProxy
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
        public TMethodExecCallBackProxy(int remoteObjectId, IDeviceDriverHost host)
        {
            _remoteObjectId = remoteObjectId;
            _host = host;
        }

        /// <summary>
        /// Forwards a method execution status to the remote callback object as an Int32 value. It
        /// does not wait for a reply.
        /// </summary>
        public void MethodExecCallBack(Types.eMethodExecStatus status)
        {
            IDeviceDriverHost pHost = _host;
            byte[][] messageData = new byte[][]
            {
                BaseConverter.SerializeMessageType(TcpMessageType.DeviceDriverAccessTypesTMethodExecCallBack),
                BaseConverter.SerializePriority(BaseConverter.Priority.Normal), 
                BaseConverter.SerializeReplyId(_remoteObjectId),
                BaseConverter.SerializeInt32((int)status)
            };
            pHost.SendMessage(messageData);
        }
    }
}
