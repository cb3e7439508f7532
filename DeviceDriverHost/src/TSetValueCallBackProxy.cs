/*
 * Forwards a set-value callback over the host: each call packs its arguments into one message
 * tagged with the remote object id given at construction, and the host sends it.
 */
using DeviceDriverAccess;
using TcpCommunication;
using TcpCommunication.Attributes;
using Types;

namespace DeviceDriverHost
{
    public class TSetValueCallBackProxy
    {

        private int _remoteObjectId;
        private IDeviceDriverHost _host;
        public TSetValueCallBackProxy(int remoteObjectId, IDeviceDriverHost host)
        {
            _remoteObjectId = remoteObjectId;
            _host = host;
        }

        public void SetValueCallBack(IAttributeValueBase value, tParamFlags enFlags, int Attr, eOnOfflineIdx enStatus)
        {
            // Block order is fixed: type, priority, stored id as reply id, the value, then flags,
            // attribute and status as Int32. The value serializer also gets the host's driver and
            // the status, so status is passed twice.
            this._host.SendMessage(
                BaseConverter.SerializeMessageType(TcpMessageType.DeviceDriverAccessTypesTSetValueCallBack),
                BaseConverter.SerializePriority(BaseConverter.Priority.Normal),
                BaseConverter.SerializeReplyId(this._remoteObjectId), 
                CAttributeValueBase.Serialize(value, this._host.DeviceDriver, enStatus), 
                BaseConverter.SerializeInt32((int)enFlags),
                BaseConverter.SerializeInt32(Attr), 
                BaseConverter.SerializeInt32((int)enStatus)
                );
        }
    }
}
