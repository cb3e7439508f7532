/*
 * Forwards an observer callback from a driver to a remote object: each call packs the message
 * type, normal priority, the remote object id and the callback arguments into byte arrays and
 * sends them through the host.
 */
using DeviceDriverAccess;
using TcpCommunication;
using TcpCommunication.Attributes;

namespace DeviceDriverHost
{
    /// <summary>
    /// Proxy encapsulating a TObserverCallBack.
    /// </summary>
    public class TObserverCallBackProxy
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
        public TObserverCallBackProxy(int remoteObjectId, IDeviceDriverHost host)
        {
            _remoteObjectId = remoteObjectId;
            _host = host;
        }

        public void ObserverCallBack(Types.IAttributeValueBase value, Types.tAttributeFlags enAttrflags, Types.tParamFlags enParamflags, int Attr, Types.eOnOfflineIdx enStatus)
        {
            IDeviceDriverHost pHost = _host;
            // The value is serialized together with the host's DeviceDriver and the online/offline
            // status; the attribute flags, parameter flags, attribute number and that status
            // follow as 32-bit integers in this order.
            byte[][] messageData = new byte[][]
            {
                BaseConverter.SerializeMessageType(TcpMessageType.DeviceDriverAccessTypesTObserverCallBack),
                BaseConverter.SerializePriority(BaseConverter.Priority.Normal), 
                BaseConverter.SerializeReplyId(_remoteObjectId),
                CAttributeValueBase.Serialize(value, _host.DeviceDriver, enStatus),
                
                BaseConverter.SerializeInt32((int)enAttrflags),
                BaseConverter.SerializeInt32((int)enParamflags),
                BaseConverter.SerializeInt32(Attr),
                BaseConverter.SerializeInt32((int)enStatus)
            };
            pHost.SendMessage(messageData);
        }
    }
}
