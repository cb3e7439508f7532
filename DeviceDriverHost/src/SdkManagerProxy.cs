/*
 * Stands in, inside the driver host, for the manager-side objects a driver calls, turning each
 * call into a message sent through the shared IDeviceDriverHost. Calls that need an answer take a
 * slot from the host's Waiter, send that slot number as the reply id, and block on the slot until
 * the reply is read back from its buffer. One-way calls put the remote manager id in the reply-id
 * field and return at once. Remote objects handed back (the processing object, a comm server) are
 * wrapped in proxies and registered with the host, so messages later addressed to their ids reach
 * them.
 */
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using SDKTYPELIBLib;
using DeviceDriverAccess;
using TcpCommunication;
using TcpCommunication.SDK;

namespace DeviceDriverHost
{
    /// <summary>
    /// One proxy serves as the remote SDK manager, the online request, the user interaction and
    /// the inter-module message mediator objects. Calls that return a value block until the remote
    /// side replies.
    /// </summary>
    public class SdkManagerProxy : ISDKManager, ISDKOnlineRequest, ISDKUserInteraction, ISDKInteractionMessageMediator
    {
        /// <summary>
        /// Id of the manager on the remote side. Requests that wait send it as an Int32 right after
        /// the reply id, and one-way calls send it in the reply-id field itself.
        /// </summary>
        private readonly int RemoteObjectIdSDKManager = 0;

        /// <summary>
        /// Gives access to the Waiter, SendMessage, AddLocalObject and AddRemoteObject. Every call
        /// in this class goes through it.
        /// </summary>
        private IDeviceDriverHost _host = null;

        /// <summary>
        /// Stays null until the remote side returns a nonzero id for the processing object.
        /// </summary>
        private SdkDDProcessingProxy _DDProcessingProxy = null;

        /// <summary>
        /// Sends nothing. The first message goes out only when a member is used.
        /// </summary>
        public SdkManagerProxy(int remoteObjectIdSDKManager, IDeviceDriverHost host)
        {
            RemoteObjectIdSDKManager = remoteObjectIdSDKManager;
            _host = host;
        }

        #region Members of ISDKManager

        public SDKTYPELIBLib.ISDKDDProcessing DDProcessing
        {
            get
            {
                // Requested once and then cached. A reply id of 0 means the remote side has no
                // object, so the next access asks again.
                if (_DDProcessingProxy == null)
                {
                    // The waiter slot number goes out as the reply id, so the answer can be
                    // matched to this call.
                    int waiterIndex = _host.Waiter.Alloc();

                    // Request header used by each call here that waits for an answer: message
                    // type, priority, the waiter slot as reply id, then the target manager id.
                    byte[][] messageData = new byte[][]
                    {
                        BaseConverter.SerializeMessageType(TcpMessageType.ISDKManagerDDProcessing), 
                        BaseConverter.SerializePriority(BaseConverter.Priority.Normal), 
                        BaseConverter.SerializeReplyId(waiterIndex),
                        BaseConverter.SerializeInt32(RemoteObjectIdSDKManager)
                    };

                    IDeviceDriverHost host = _host;
                    host.SendMessage(messageData);

                    // The id is registered so that later messages addressed to it reach this
                    // proxy.
                    int remoteSdkDDWriteAccessId = _host.Waiter.WaitInt32(waiterIndex);
                    if (remoteSdkDDWriteAccessId != 0)
                    {
                        _DDProcessingProxy = new SdkDDProcessingProxy(remoteSdkDDWriteAccessId, _host);
                        _host.AddRemoteObject(remoteSdkDDWriteAccessId, _DDProcessingProxy);
                    }
                }

                // Can be null when the remote side answered 0, so callers have to check before
                // use.
                return _DDProcessingProxy;
            }
        }

        public void FdtPrint(string xmlDocument, SDKTYPELIBLib.ISDKAsyncStatus pAsyncStatus)
        {
        }

        /// <summary>
        /// Unlike DDProcessing, nothing is cached: each call asks the remote side for a new object
        /// and registers a new proxy.
        /// </summary>
        public SDKTYPELIBLib.ISDKCommServer CreateCommunicationObject()
        {
            SDKTYPELIBLib.ISDKCommServer result = null;
            int waiterIndex = _host.Waiter.Alloc();

            byte[][] messageData = new byte[][]
            {
                BaseConverter.SerializeMessageType(TcpMessageType.ISDKManagerCreateCommunicationObject),
                BaseConverter.SerializePriority(BaseConverter.Priority.Normal),
                BaseConverter.SerializeReplyId(waiterIndex),
                BaseConverter.SerializeInt32(RemoteObjectIdSDKManager),
            };

            IDeviceDriverHost host = _host;
            host.SendMessage(messageData);

            // A reply of 0 means no comm server, and null is returned.
            int remoteSdkCommClientId = _host.Waiter.WaitInt32(waiterIndex);
            if (remoteSdkCommClientId != 0)
            {
                // The proxy gets the same host, so its AsynchronousTransaction registers objects
                // and sends over this same connection.
                result = new SdkCommServerProxy(remoteSdkCommClientId, _host);
                _host.AddRemoteObject(remoteSdkCommClientId, result);
            }

            return result;
        }

        public void UnlockGUI()
        {
        }

        /// <summary>
        /// The access type is cast to sbyte, so only its low byte is sent. The reply's access mode
        /// is cast back to the enum the same way.
        /// </summary>
        public SDKTYPELIBLib.ISDKDDObjectID GetObjectID(SDKTYPELIBLib.enumSDKAccessType enAccessType, string bstrVarName)
        {
            int waiterIndex = _host.Waiter.Alloc();

            byte[][] messageData = new byte[][]
            {
                BaseConverter.SerializeMessageType(TcpMessageType.ISDKManagerGetObjectID),
                BaseConverter.SerializePriority(BaseConverter.Priority.Normal),
                BaseConverter.SerializeReplyId(waiterIndex),
                BaseConverter.SerializeInt32(RemoteObjectIdSDKManager),
                BaseConverter.SerializeInt8((sbyte)enAccessType),
                BaseConverter.SerializeString(bstrVarName),
            };

            IDeviceDriverHost host = _host;
            host.SendMessage(messageData);


            // A null reply buffer is turned into a null result rather than read, so no
            // deserialization happens without data.
            byte[] resultData = _host.Waiter.WaitFinal(waiterIndex);
            // The reply payload starts at byte offset 6, so the fields are read from there.
            int dataIndex = 6;

            // Fields are read in the same order as they are written, first an Int8 access mode and
            // then an Int32 id.
            SdkDDObjectID result = (null == resultData) ? null : new SdkDDObjectID(
                (enumSDKAccessType)BaseConverter.DeserializeInt8(resultData, ref dataIndex),
                BaseConverter.DeserializeInt32(resultData, ref dataIndex));

            return result; 
        }

        /// <summary>
        /// Not cached: every read sends a new request and blocks until the reply arrives.
        /// </summary>
        public ISDKDDInformation DDInformation
        {
            get
            {
                int waiterIndex = _host.Waiter.Alloc();

                byte[][] messageData = new byte[][]
                {
                    BaseConverter.SerializeMessageType(TcpMessageType.ISDKManagerDDInformation),
                    BaseConverter.SerializePriority(BaseConverter.Priority.Normal),
                    BaseConverter.SerializeReplyId(waiterIndex),
                    BaseConverter.SerializeInt32(RemoteObjectIdSDKManager),
                };

                IDeviceDriverHost host = _host;
                host.SendMessage(messageData);

                // As in GetObjectID, a null reply gives a null result. Otherwise all seven fields
                // are read in order from offset 6.
                byte[] resultData = _host.Waiter.WaitFinal(waiterIndex);
                int dataIndex = 6;

                // Fields are read in a fixed order: an Int32, four strings, then two Int32 values.
                // It has to match the sender's layout exactly.
                SdkDDInformation result = (null == resultData) ? null : new SdkDDInformation(
                    BaseConverter.DeserializeInt32(resultData, ref dataIndex),
                    BaseConverter.DeserializeString(resultData, ref dataIndex),
                    BaseConverter.DeserializeString(resultData, ref dataIndex),
                    BaseConverter.DeserializeString(resultData, ref dataIndex),
                    BaseConverter.DeserializeString(resultData, ref dataIndex),
                    BaseConverter.DeserializeInt32(resultData, ref dataIndex),
                    BaseConverter.DeserializeInt32(resultData, ref dataIndex));

                return result;
            }
        }

        public void RequestModule(string moduleID, SDKTYPELIBLib.ISDKAsyncStatus pSDKAsyncObject)
        {
        }

        public void Print(object PrintData, int lType, SDKTYPELIBLib.ISDKAsyncStatus pAsyncStatus)
        {
        }

        public string GetInstanceRelatedPath()
        {
            return null;
        }

        public string GetProjectRelatedPath()
        {
            return null;
        }

        public void LockGUI()
        {
        }

        public ISDKObjectObserver GetObjectObserver(SDKTYPELIBLib.ISDKDDObjectID pDDObject)
        {
            return null;
        }

        public enumSDKQueryDisconnectResult DestroyModule(string moduleID)
        {
            return new enumSDKQueryDisconnectResult();
        }

        public void RequestOnlineConnection(string bstrModuleId, bool bRequestsOnlineConnection, ISDKAsyncStatus pAsyncStatus)
        {
            // Registers the status object so the remote side can report completion against
            // pAsyncStatusId. This call does not wait for a reply.
            int pAsyncStatusId = _host.AddLocalObject(pAsyncStatus);

            // No waiter slot is used here, so there is no reply to match and the remote manager id
            // fills the reply-id field instead.
            byte[][] messageData = new byte[][]
            {
                BaseConverter.SerializeMessageType(TcpMessageType.ISDKOnlineRequestRequestOnlineConnection),
                BaseConverter.SerializePriority(BaseConverter.Priority.Normal), 
                BaseConverter.SerializeReplyId(RemoteObjectIdSDKManager),
                BaseConverter.SerializeString(bstrModuleId),
                BaseConverter.SerializeBool(bRequestsOnlineConnection),
                BaseConverter.SerializeSDKAsyncStatus(pAsyncStatus, pAsyncStatusId)
            };

            IDeviceDriverHost host = _host;
            host.SendMessage(messageData);
        }

        public enumSDKMessageBoxButton MessageBox(string moduleID, string bstrText, enumSDKMessageBoxTypes enType, enumSDKMessageBoxButtonGroup enButtons, enumSDKMessageBoxButton enDefault)
        {
            return default(enumSDKMessageBoxButton);
        }

        public void ProgressBar(string moduleID, string bstrTitle, short sValue, bool bShow)
        {
            // Sent without waiting for a reply, addressed to the remote manager id.
            byte[][] messageData = new byte[][]
            {
                BaseConverter.SerializeMessageType(TcpMessageType.ISDKUserInteractionProgressBar),
                BaseConverter.SerializePriority(BaseConverter.Priority.Normal), 
                BaseConverter.SerializeReplyId(RemoteObjectIdSDKManager),
                BaseConverter.SerializeString(moduleID),
                BaseConverter.SerializeString(bstrTitle),
                BaseConverter.SerializeInt16(sValue),
                BaseConverter.SerializeBool(bShow)
            };

            IDeviceDriverHost host = _host;
            host.SendMessage(messageData);
        }

        public void ErrorMessage(string moduleID, string bstrErrorText)
        {
            // One-way like ProgressBar, carrying only the module id and the error text after the
            // header.
            byte[][] messageData = new byte[][]
            {
                BaseConverter.SerializeMessageType(TcpMessageType.ISDKUserInteractionErrorMessage),
                BaseConverter.SerializePriority(BaseConverter.Priority.Normal), 
                BaseConverter.SerializeReplyId(RemoteObjectIdSDKManager),
                BaseConverter.SerializeString(moduleID),
                BaseConverter.SerializeString(bstrErrorText)
            };

            IDeviceDriverHost host = _host;
            host.SendMessage(messageData);
        }

        /// <summary>
        /// Returns false both when the remote side answers false and when no reply buffer comes
        /// back.
        /// </summary>
        public bool PrivateDialogEnabled()
        {
            int waiterIndex = _host.Waiter.Alloc();

            byte[][] messageData = new byte[][]
            {
                BaseConverter.SerializeMessageType(TcpMessageType.ISDKUserInteractionPrivateDialogEnabled),
                BaseConverter.SerializePriority(BaseConverter.Priority.Normal),
                BaseConverter.SerializeReplyId(waiterIndex),
                BaseConverter.SerializeInt32(RemoteObjectIdSDKManager)
            };

            IDeviceDriverHost host = _host;
            host.SendMessage(messageData);

            // Blocks until the remote side answers, and reads one bool at offset 6.
            byte[] resultData = _host.Waiter.WaitFinal(waiterIndex);
            int dataIndex = 6;

            // The null check short-circuits, so DeserializeBool is only called on a real buffer.
            bool result = (null != resultData) && BaseConverter.DeserializeBool(resultData, ref dataIndex);

            return result; 
        }

        public enumSDKMessageBoxButton InputBox(string moduleID, string bstrText, enumSDKMessageBoxTypes enType, enumSDKMessageBoxButtonGroup enButtons, enumSDKMessageBoxButton enDefault, object varDefault, out object varResult)
        {
            varResult = null;

            return default(enumSDKMessageBoxButton);
        }
        #endregion

        #region Members of ISDKInteractionMessageMediator

        /// <summary>
        /// Hands the message to the remote manager and waits until its receivers are done: their
        /// result and status are set on the message's status (failed when no answer comes).
        /// </summary>
        public void SendMessage(ISDKInteractionMessage message)
        {
            int waiterIndex = _host.Waiter.Alloc();

            // The five message strings are sent in a fixed order after the header, and the remote
            // side has to read them back in that order.
            byte[][] messageData = new byte[][]
            {
                BaseConverter.SerializeMessageType(TcpMessageType.ISDKInteractionMessageMediatorSendMessage),
                BaseConverter.SerializePriority(BaseConverter.Priority.Normal),
                BaseConverter.SerializeReplyId(waiterIndex),
                BaseConverter.SerializeInt32(RemoteObjectIdSDKManager),
                BaseConverter.SerializeString(message.SenderModuleId),
                BaseConverter.SerializeString(message.TargetModuleId),
                BaseConverter.SerializeString(message.Name),
                BaseConverter.SerializeString(message.Data),
                BaseConverter.SerializeString(message.DataSerializationHint)
            };

            IDeviceDriverHost host = _host;
            host.SendMessage(messageData);

            // The call waits for the reply even when the message has no AsyncStatus. In that case
            // the reply is read and then dropped.
            byte[] resultData = _host.Waiter.WaitFinal(waiterIndex);
            int dataIndex = 6;

            if (null != message.AsyncStatus)
            {
                enumSDKAsyncStatus status = enumSDKAsyncStatus.SDKAsyncStatusFailed;
                if (null != resultData)
                {
                    // Reply layout after offset 6: one UInt8 status, then a serialized object that
                    // is either null or a byte array.
                    status = (enumSDKAsyncStatus)BaseConverter.DeserializeUInt8(resultData, ref dataIndex);
                    byte[] result = (byte[])BaseConverter.DeserializeObject(resultData, ref dataIndex);
                    // The byte array holds a BinaryFormatter stream, which is turned back into the
                    // Result object. A null array leaves Result null.
                    message.AsyncStatus.Result = (null == result) ? null : new BinaryFormatter().Deserialize(new MemoryStream(result));
                }
                // Status is set last. When no reply came, Result is left as it was and Status
                // reads failed.
                message.AsyncStatus.Status = status;
            }
        }

        /// <summary>
        /// The driver receives no messages.
        /// </summary>
        public void RegisterReceiver(string moduleId, ISDKInteractionMessageReceiver receiver)
        {
        }

        public void UnregisterReceiver(string moduleId)
        {
        }
        #endregion
    }
}
