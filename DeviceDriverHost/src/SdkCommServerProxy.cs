/*
 * Implements ISDKCommServer for a driver in this process by forwarding AsynchronousTransaction to
 * a remote comm server, identified by RemoteSdkCommServerId, through the host's message channel;
 * the other members return at once.
 */
using SDKTYPELIBLib;
using DeviceDriverAccess;
using TcpCommunication;
using TcpCommunication.SDK;

namespace DeviceDriverHost
{
    public class SdkCommServerProxy : ISDKCommServer
    {
        /// <summary>
        /// Id of the remote object.
        /// </summary>
        private readonly int RemoteSdkCommServerId = 0;

        private readonly IDeviceDriverHost Host = null;

        public SdkCommServerProxy(int remoteSdkCommServerId, IDeviceDriverHost host)
        {
            RemoteSdkCommServerId = remoteSdkCommServerId;
            Host = host;
        }

        #region Members of ISDKCommServer

        public void RequestExclusive(ISDKAsyncStatus pSDKAsyncObject)
        {
        }

        public void Attach(ISDKCommClient pSDKCommClient)
        {
        }

        public void ReleaseExclusive()
        {
        }

        public void Detach()
        {
        }

        public void AsynchronousTransaction(SDKTYPELIBLib.ISDKAsyncStatus pAsyncStatus, object Data)
        {
            // Both local objects are registered with the host so the message can refer to them by
            // id; Data must be an ISDKHProtocol or the cast below throws.
            int pAsyncStatusId = Host.AddLocalObject(pAsyncStatus);
            int dataId = Host.AddLocalObject(Data);

            IDeviceDriverHost host = Host;
            // The message is four byte arrays in order: message type, normal priority, the remote
            // server id, and the serialized protocol carrying both local ids.
            byte[][] messageData = new byte[][]
            {
                BaseConverter.SerializeMessageType(TcpMessageType.ISDKCommServerAsynchronousTransaction), 
               	BaseConverter.SerializePriority(BaseConverter.Priority.Normal),
                BaseConverter.SerializeReplyId(RemoteSdkCommServerId), 
                SdkHProtocol.GetSdkHProtocol((ISDKHProtocol)Data, dataId, pAsyncStatus, pAsyncStatusId).SerializeTelralorProtocol()
            };
            host.SendMessage(messageData);
        }

        public void SynchronousTransaction(ISDKAsyncStatus pAsyncStatus, object Data)
        {
        }

        public void OnPreparedToReleaseCommServer()
        {
        }
        #endregion
    }
}
