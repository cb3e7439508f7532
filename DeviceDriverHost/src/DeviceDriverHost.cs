/*
 * Hosts one device driver behind a TCP connection: each incoming message is decoded from its
 * header and body and dispatched to the interface of the wrapped driver that its message type
 * names. Most types are then answered with a reply whose first block is built from the request
 * header. Callbacks the peer passes by id are wrapped in proxies that receive this host, and some
 * of those proxies are kept in a table keyed by the peer's id. Objects this host hands out are
 * kept in a second table under ids it generates, and later status and protocol messages find them
 * again through the reply id. A connection disconnect or an SDK disconnect request runs a one-time
 * teardown that drops the driver and the connection, clears both tables and raises HasShutDown.
 * Before Initialize reaches the driver, the initialization string is extended with the library
 * path and configuration from the start message.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using DMMCommunication;
using DMMCommunication.Command;
using DeviceDriverAccess;
using ILogger = TcpCommunication.ILogger;
using TcpCommunication;
using TcpCommunication.Attributes;

namespace DeviceDriverHost
{
	class DeviceDriverHost : IDeviceDriverHost
	{


		/// <summary>
		/// Raised at the end of the single effective ShutDown, with the DDId taken from the start
		/// message.
		/// </summary>
		public delegate void ShutDownDelegate(int ddId);
		public event ShutDownDelegate HasShutDown; 


		/// <summary>
		/// Properties ..............................
		/// </summary>

		private IDeviceDriver _deviceDriver = null;

		/// <summary>
		/// Set to null by ShutDown; SendMessage checks for that and then sends nothing.
		/// </summary>
		private TcpClientServer _tcpClient = null;
		public TcpClientServer Client
		{
			get{ return _tcpClient; }
		}


		/// <summary>
		/// Receives the SDK manager and interaction message types, which are passed to Trigger
		/// instead of being answered by the dispatcher.
		/// </summary>
		private WaitPool _waitPool = new WaitPool();
		public WaitPool Waiter
		{
			get{ return _waitPool; }
		}

		private const int _TELRALORFieldDeviceSpecificeResponseCode = 0x81;

		/// <summary>
		/// Zero is never handed out by AddLocalObject, and an incoming callback id equal to it
		/// means the peer passed no callback.
		/// </summary>
		public const int _InvalidLocalObjectId = 0;
		
		/// <summary>
		/// Last id handed out by AddLocalObject; because it starts at zero, the first id handed out
		/// is 1.
		/// </summary>
		private int _lastLocalObjectId = _InvalidLocalObjectId;

		/// <summary>
		/// _remoteObjects maps ids chosen by the peer to the proxies built for them; _localObjects
		/// maps ids generated here to objects handed out, which are looked up again by the reply id
		/// of status and protocol messages. ShutDown sets both to null.
		/// </summary>
		private Hashtable _remoteObjects = new Hashtable();
		private Hashtable _localObjects = new Hashtable();

		public IDeviceDriver DeviceDriver
		{
			get { return _deviceDriver; }
		}

		/// <summary>
		/// Becomes false on the first ShutDown and never turns back, which lets ShutDown run its
		/// teardown at most once.
		/// </summary>
		private bool _operable = true;
		public bool Operable
		{
			get{ return _operable; }
		}

		/// <summary>
		/// Supplies the DDId for HasShutDown and the library path and configuration added by
		/// ExpandInitialization.
		/// </summary>
		private StartDeviceDriver _startDeviceDriver = null;

		private ILogger _logger = null;
		/// <summary>
		/// Writes only while the logger reports itself enabled.
		/// </summary>
		public void Log(string text)
		{
			if(_logger.Enabled)
				_logger.Log(text);
		}
		/// <summary>
		/// Constructor ...................................
		/// </summary>
		/// <param name="tcpClient"></param>
		/// <param name="deviceDriver"></param>
        public DeviceDriverHost(TcpClientServer tcpClient, IDeviceDriver deviceDriver, StartDeviceDriver message, ILogger logger)
		{
			_tcpClient = tcpClient;
			_deviceDriver = deviceDriver;
			_startDeviceDriver = message;
			_logger = logger;

			// Disconnects lead to ShutDown and every received message goes to
			// TcpClientMessageReceived; the handlers stay attached, and ShutDown drops the client
			// reference instead.
			tcpClient.ConnectionStateChanged += new TcpClientServer.DelOnConnectionStateChange(TcpClientConnectionStateChanged);
			tcpClient.MessageReceived += new TcpClientServer.DelOnMessageReceive(TcpClientMessageReceived);
		}

		
		/// <summary>
		/// Guards only the read-and-clear of _operable in ShutDown, not the teardown that follows
		/// it.
		/// </summary>
		private object _shutDownLock = new object();
		private void TcpClientConnectionStateChanged(TcpClientServer.ConnectionState newState, int connectionId)
		{
			// Any other state change is ignored; only Disconnected tears the host down.
			if( newState == TcpClientServer.ConnectionState.Disconnected)
				ShutDown();
		}

		/// <summary>
		/// Message received from the port. Handle the message ...............................
		/// </summary>
		/// <param name="message"></param>
		private void TcpClientMessageReceived(byte[] message)
		{
			// Every Deserialize call advances offset past what it read, so fields must be read in
			// exactly the order the sender wrote them: message type, priority and reply id first,
			// then the body of the case.
			int offset = 0;
			TcpMessageType mt = BaseConverter.DeserializeMessageType(message, ref offset);
			BaseConverter.Priority prio = BaseConverter.DeserializePriority(message, ref offset);
			// The reply id is used only by the async status and protocol cases, where it is the
			// local object id of the target.
			int replyId = BaseConverter.DeserializeReplyId(message, ref offset);

			// Each case casts the driver to the interface its message type belongs to; a driver
			// that does not implement that interface makes the cast throw InvalidCastException.
			switch(mt)
			{

#region Attribute access -------------------------------------------------------------
				case TcpMessageType.ISimpleObserveStartObserve:
				{	
					int localObjectId = BaseConverter.DeserializeInt32(message, ref offset);
					Types.eOnOfflineIdx onOffline = (Types.eOnOfflineIdx)BaseConverter.DeserializeInt8(message, ref offset);
					int observerCallBackObjectId = BaseConverter.DeserializeInt32(message, ref offset);

					TObserverCallBackProxy observerCallBackProxy;

					// The proxy is stored under the peer's callback id so StopObserve can fetch
					// the same proxy later; Hashtable.Add throws if that id is already registered,
					// so a callback id can be observed only once until it is stopped.
					observerCallBackProxy = new TObserverCallBackProxy(observerCallBackObjectId, this);
					AddRemoteObject(observerCallBackObjectId, observerCallBackProxy);

					// The driver gets a delegate bound to the proxy, so its notifications go
					// through the proxy, which holds the peer's callback id and this host.
					Types.IAttributeValueBase value = ((ISimpleObserve)_deviceDriver).StartObserve( localObjectId, onOffline, new Types.tObserverCallBack(observerCallBackProxy.ObserverCallBack), out Types.tAttributeFlags readFlags, out Types.tParamFlags valueFlags);

					// Reply layout: header, read flags, value flags, then the serialized value;
					// the value serializer also receives the driver and the onOffline index.
					byte[][] data = { BaseConverter.MessageHeader(message),
										 BaseConverter.SerializeInt32((int)readFlags),
										 BaseConverter.SerializeInt32((int)valueFlags),
										 CAttributeValueBase.Serialize(value, _deviceDriver, onOffline) };
					SendMessage(data);
				}
					break;

				case TcpMessageType.ISimpleObserveTriggerObserve:
				{
					int localObjectId = BaseConverter.DeserializeInt32(message, ref offset);
					Types.eOnOfflineIdx onOffline = (Types.eOnOfflineIdx)BaseConverter.DeserializeInt8(message, ref offset);
                    
					// Same reply layout as StartObserve, but no callback is registered, so the
					// value is read once.
					Types.IAttributeValueBase value = ((ISimpleObserve)_deviceDriver).TriggerObserve( localObjectId, onOffline, out Types.tAttributeFlags readFlags, out Types.tParamFlags valueFlags); 
					
					byte[][] data = { BaseConverter.MessageHeader(message),
										 BaseConverter.SerializeInt32((int)readFlags),
										 BaseConverter.SerializeInt32((int)valueFlags),
										 CAttributeValueBase.Serialize(value, _deviceDriver, onOffline) };
					SendMessage(data);
				}
					break;

				case TcpMessageType.ISimpleObserveStopObserve:
                {
					int localObjectId = BaseConverter.DeserializeInt32(message, ref offset);
					Types.eOnOfflineIdx onOffline = (Types.eOnOfflineIdx)BaseConverter.DeserializeInt8(message, ref offset);
					int observerCallBackObjectId = BaseConverter.DeserializeInt32(message, ref offset);

					((ISimpleObserve)_deviceDriver).StopObserve( localObjectId, onOffline, new Types.tObserverCallBack( ((TObserverCallBackProxy)GetRemoteObject(observerCallBackObjectId)).ObserverCallBack  ) );
					// The delegate built above is new but bound to the same proxy target and
					// method, so it compares equal to the one given in StartObserve, which lets
					// the driver match it; the proxy leaves the table only after that call because
					// the lookup needs it.
					RemoveRemoteObject(observerCallBackObjectId);

					byte[][] data = { BaseConverter.MessageHeader(message) };
					SendMessage(data);
				}
					break;

#endregion
#region Control Management -----------------------------------------------------------
				case TcpMessageType.IControlManagementValueMenuItemSetValue:
				{
					int localObjectId = BaseConverter.DeserializeInt32(message, ref offset);
					Types.eOnOfflineIdx onOffline = (Types.eOnOfflineIdx)BaseConverter.DeserializeInt8(message, ref offset);
					object value = BaseConverter.DeserializeObject(message, ref offset);
					Types.tSetValueCallBack callBack = null;
					int setValueCallBackObjectId = BaseConverter.DeserializeInt32(message, ref offset);
					// An id of zero means no callback, so callBack stays null and the driver is
					// called without one; otherwise the proxy is registered under the id, and a
					// repeated id makes Hashtable.Add throw.
					if( setValueCallBackObjectId != _InvalidLocalObjectId )
					{
						TSetValueCallBackProxy setValueCallBackProxy;
						setValueCallBackProxy = new TSetValueCallBackProxy(setValueCallBackObjectId, this);
						AddRemoteObject(setValueCallBackObjectId, setValueCallBackProxy);

						callBack = new Types.tSetValueCallBack(setValueCallBackProxy.SetValueCallBack);
					}

					((IControlManagement)_deviceDriver).ValueMenuItemSetValue( localObjectId, onOffline, value, callBack);

					byte[][] data = { BaseConverter.MessageHeader(message) };
					SendMessage(data);
				}
					break;

				case TcpMessageType.IControlManagementAnyMenuItemEnterScope:
				{
					int localObjectId = BaseConverter.DeserializeInt32(message, ref offset);
					Types.eOnOfflineIdx onOffline = (Types.eOnOfflineIdx)BaseConverter.DeserializeInt8(message, ref offset);
					int changeScopeCallBackObjectId = BaseConverter.DeserializeInt32(message, ref offset);
					Types.tChangeScopeCallback callBack = null;
					// Same zero-means-none rule as ValueMenuItemSetValue, but this proxy is only
					// bound into the delegate and gets no entry in _remoteObjects.
					if( changeScopeCallBackObjectId != _InvalidLocalObjectId )
					{
						TChangeScopeCallbackProxy changeScopeCallBackProxy;
						changeScopeCallBackProxy = new TChangeScopeCallbackProxy(changeScopeCallBackObjectId, this);
						callBack = new Types.tChangeScopeCallback(changeScopeCallBackProxy.ChangeScopeCallBack);
					}
					((IControlManagement)_deviceDriver).AnyMenuItemEnterScope( localObjectId, onOffline, callBack);

					byte[][] data = { BaseConverter.MessageHeader(message) };
					SendMessage(data);
				}
					break;
				case TcpMessageType.IControlManagementMethodMenuItemExecute:
				{
					int localObjectId = BaseConverter.DeserializeInt32(message, ref offset);
					Types.eOnOfflineIdx onOffline = (Types.eOnOfflineIdx)BaseConverter.DeserializeInt8(message, ref offset);
					int methodExecCallBackObjectId = BaseConverter.DeserializeInt32(message, ref offset);
					Types.tMethodExecCallBack callBack = null;
					// As with the scope cases, the proxy is reachable only through the delegate
					// given to the driver; no table entry is made.
					if( methodExecCallBackObjectId != _InvalidLocalObjectId )
					{
						TMethodExecCallBackProxy methodExecCallBackProxy;
						methodExecCallBackProxy = new TMethodExecCallBackProxy(methodExecCallBackObjectId, this);
						callBack = new Types.tMethodExecCallBack(methodExecCallBackProxy.MethodExecCallBack);
					}
					((IControlManagement)_deviceDriver).MethodMenuItemExecute( localObjectId, onOffline, callBack);

					byte[][] data = { BaseConverter.MessageHeader(message) };
					SendMessage(data);
				}
					break;
				case TcpMessageType.IControlManagementAnyMenuItemExitScope:
				{
					int localObjectId = BaseConverter.DeserializeInt32(message, ref offset);
					Types.eOnOfflineIdx onOffline = (Types.eOnOfflineIdx)BaseConverter.DeserializeInt8(message, ref offset);
					int changeScopeCallBackObjectId = BaseConverter.DeserializeInt32(message, ref offset);
					Types.tChangeScopeCallback callBack = null;
					if( changeScopeCallBackObjectId != _InvalidLocalObjectId )
					{
						TChangeScopeCallbackProxy changeScopeCallBackProxy;
						changeScopeCallBackProxy = new TChangeScopeCallbackProxy(changeScopeCallBackObjectId, this);
						callBack = new Types.tChangeScopeCallback(changeScopeCallBackProxy.ChangeScopeCallBack);
					}
					((IControlManagement)_deviceDriver).AnyMenuItemExitScope( localObjectId, onOffline, callBack);

					byte[][] data = { BaseConverter.MessageHeader(message) };
					SendMessage(data);
				}
					break;
#endregion
#region Driver Management ------------------------------------------------------------
                case TcpMessageType.IDriverManagementStartDeviceDriver:
                {
                    ((IDriverManagement)_deviceDriver).StartDeviceDriver();

                    // Start and stop acknowledge with the bare header only after the driver call
                    // returns; an exception from the driver leaves the handler before any reply is
                    // sent.
                    byte[][] data = { BaseConverter.MessageHeader(message) };
                    SendMessage(data);
                }
                break;
                case TcpMessageType.IDriverManagementStopDeviceDriver:
                {
                    ((IDriverManagement)_deviceDriver).StopDeviceDriver();

                    byte[][] data = { BaseConverter.MessageHeader(message) };
                    SendMessage(data);
                }
                break;
                case TcpMessageType.IDriverManagementCancelUpDownload:
                    // Sent without a reply id: nothing waits for an answer.
                    ((IDriverManagement)_deviceDriver).CancelUpDownload();
                    break;
                case TcpMessageType.IDriverManagementStopTransactionCreation:
                    // Sent without a reply id: nothing waits for an answer.
                    ((IDriverManagement)_deviceDriver).StopTransactionCreation();
                    break;
                case TcpMessageType.IDriverManagementPerformUploadFromDevice:
                {
                    // The bool result of the driver is the only body block of the reply.
                    bool retVal = ((IDriverManagement)_deviceDriver).PerformUploadFromDevice();

                    byte[][] data = { BaseConverter.MessageHeader(message),
									BaseConverter.SerializeBool(retVal) };
                    SendMessage(data);
                }
                break;
                case TcpMessageType.IDriverManagementPerformDownloadToDevice:
                {
                    bool retVal = ((IDriverManagement)_deviceDriver).PerformDownloadToDevice();

                    byte[][] data = { BaseConverter.MessageHeader(message),
									BaseConverter.SerializeBool(retVal) };
                    SendMessage(data);
                }
                break;
                case TcpMessageType.IDriverManagementCreatePersistency:
                {
                    // The object returned by CreatePersistency is passed straight to
                    // SerializeObject as the reply body.
                    byte[][] data = { BaseConverter.MessageHeader(message),
									BaseConverter.SerializeObject(((IDriverManagement)_deviceDriver).CreatePersistency()) };
                    SendMessage(data);
                }
                break;
                case TcpMessageType.IDriverManagementReadPersistency:
                {
                    // The argument is deserialized inside the call, after the header block is
                    // built; MessageHeader takes no offset, so this order does not change what is
                    // read.
                    byte[][] data = { BaseConverter.MessageHeader(message),
									BaseConverter.SerializeBool(
                        ((IDriverManagement)_deviceDriver).ReadPersistency(
                        BaseConverter.DeserializeObject(message, ref offset))) };
                    SendMessage(data);
                }
                break;

#endregion
#region Device Type Iface ------------------------------------------------------------
                // The device type cases read no body and reply with one property of the driver,
                // serialized at its own width: UInt32 for the four id fields, Int32 for
                // ClassificationId, DateTime for CompileDate and strings for the rest.
                case TcpMessageType.IDeviceTypeManufacturerId:
                {
                    byte[][] data = { BaseConverter.MessageHeader(message),
									BaseConverter.SerializeUInt32(((IDeviceType)_deviceDriver).ManufacturerId) };

                    SendMessage(data);
                }
                break;
                case TcpMessageType.IDeviceTypeClassificationName:
                {
                    byte[][] data = { BaseConverter.MessageHeader(message),
									BaseConverter.SerializeString(((IDeviceType)_deviceDriver).ClassificationName) };

                    SendMessage(data);
                }
                break;
                case TcpMessageType.IDeviceTypeSubDeviceType:
                {
                    byte[][] data = { BaseConverter.MessageHeader(message),
									BaseConverter.SerializeString(((IDeviceType)_deviceDriver).SubDeviceType) };

                    SendMessage(data);
                }
                break;
                case TcpMessageType.IDeviceTypeVendorName:
                {
                    byte[][] data = { BaseConverter.MessageHeader(message),
									BaseConverter.SerializeString(((IDeviceType)_deviceDriver).VendorName) };

                    SendMessage(data);
                }
                break;
                case TcpMessageType.IDeviceTypeInformation:
                {
                    byte[][] data = { BaseConverter.MessageHeader(message),
									BaseConverter.SerializeString(((IDeviceType)_deviceDriver).Information) };

                    SendMessage(data);
                }
                break;
                case TcpMessageType.IDeviceTypeDeviceName:
                {
                    byte[][] data = { BaseConverter.MessageHeader(message),
									BaseConverter.SerializeString(((IDeviceType)_deviceDriver).DeviceName) };

                    SendMessage(data);
                }
                break;
                // ClassificationId is the only signed 32-bit field of this group.
                case TcpMessageType.IDeviceTypeClassificationId:
                {
                    byte[][] data = { BaseConverter.MessageHeader(message),
									BaseConverter.SerializeInt32(((IDeviceType)_deviceDriver).ClassificationId) };

                    SendMessage(data);
                }
                break;
                case TcpMessageType.IDeviceTypeDeviceTypeId:
                {
                    byte[][] data = { BaseConverter.MessageHeader(message),
									BaseConverter.SerializeUInt32(((IDeviceType)_deviceDriver).DeviceTypeId) };

                    SendMessage(data);
                }
                break;
                case TcpMessageType.IDeviceTypeDDRevisionId:
                {
                    byte[][] data = { BaseConverter.MessageHeader(message),
									BaseConverter.SerializeUInt32(((IDeviceType)_deviceDriver).DDRevisionId) };

                    SendMessage(data);
                }
                break;
                case TcpMessageType.IDeviceTypeCompileDate:
                {
                    byte[][] data = { BaseConverter.MessageHeader(message),
									BaseConverter.SerializeDateTime(((IDeviceType)_deviceDriver).CompileDate) };

                    SendMessage(data);
                }
                break;

                case TcpMessageType.IDeviceTypeDeviceRevisionId:
                {
                    byte[][] data = { BaseConverter.MessageHeader(message),
									BaseConverter.SerializeUInt32(((IDeviceType)_deviceDriver).DeviceRevisionId) };

                    SendMessage(data);
                }
                break;

                case TcpMessageType.IDeviceTypeDeviceTypeVersion:
                {
                    byte[][] data = { BaseConverter.MessageHeader(message),
									BaseConverter.SerializeString(((IDeviceType)_deviceDriver).DeviceTypeVersion) };

                    SendMessage(data);
                }
                break;
#endregion
#region Attribute ID Table -----------------------------------------------------------------
                case TcpMessageType.IAttributeIDTableGetTLOKind:
                {
                    // The kind enum is narrowed to a signed byte on the wire, so its values must
                    // fit in -128 to 127.
                    Types.eTLOKind kind = ((IAttributeIDTable)_deviceDriver).GetTLOKind(BaseConverter.DeserializeInt16(message, ref offset));
                    byte[][] data = { BaseConverter.MessageHeader(message),
										BaseConverter.SerializeInt8((sbyte)kind) };
                    SendMessage(data);
                }
                break;

                case TcpMessageType.IAttributeIDTableGetTLOId:
                {
                    Int16 id = ((IAttributeIDTable)_deviceDriver).GetTLOId(BaseConverter.DeserializeString(message, ref offset));
                    byte[][] data = { BaseConverter.MessageHeader(message),
										BaseConverter.SerializeInt16(id) };
                    SendMessage(data);
                }
                break;

                case TcpMessageType.IAttributeIDTableGetTLOName:
                {
                    string name = ((IAttributeIDTable)_deviceDriver).GetTLOName(BaseConverter.DeserializeInt16(message, ref offset));
                    byte[][] data = { BaseConverter.MessageHeader(message),
										BaseConverter.SerializeString(name) };
                    SendMessage(data);
                }
                break;

                case TcpMessageType.IAttributeIDTableGetTLOAttributeId:
                {
                    // C# evaluates arguments left to right, so the first Int16 read from the body
                    // becomes the first argument and the second Int16 the second.
                    Int32 id = ((IAttributeIDTable)_deviceDriver).GetTLOAttributeId(BaseConverter.DeserializeInt16(message, ref offset), BaseConverter.DeserializeInt16(message, ref offset));
                    byte[][] data = { BaseConverter.MessageHeader(message),
										BaseConverter.SerializeInt32(id) };
                    SendMessage(data);
                }
                break;

#endregion
#region SDKModule -----------------------------------------------------------
                case TcpMessageType.ISDKModuleOnConnectionStatusChange:
                {
                    string deviceId = BaseConverter.DeserializeString(message, ref offset);
                    SDKTYPELIBLib.enumSDKConnectionState state = (SDKTYPELIBLib.enumSDKConnectionState)BaseConverter.DeserializeInt8(message, ref offset);
                    // The state enum travels as one signed byte and is logged before the driver
                    // sees it.
                    Log("ISDKModuleOnConnectionStatusChange("+deviceId+", "+state+")");
                    ((SDKTYPELIBLib.ISDKModule)_deviceDriver).OnConnectionStatusChange(deviceId, state);

                    byte[][] data = { BaseConverter.MessageHeader(message) };
                    SendMessage(data);
                }
                break;
                case TcpMessageType.ISDKModuleOnLanguageIDChange:
                {
                    string language_ID = BaseConverter.DeserializeString(message, ref offset);
                    ((SDKTYPELIBLib.ISDKModule)_deviceDriver).OnLanguageIDChange(language_ID);

                    byte[][] data = { BaseConverter.MessageHeader(message) };
                    SendMessage(data);
                }
                break;
                case TcpMessageType.ISDKModuleInitialize:
                {
                    // Four fields in this order: user database name, language id, initialization
                    // string, and the peer's id for its SDK manager object.
                    string userDBName       = BaseConverter.DeserializeString(message, ref offset);
                    int langId              = BaseConverter.DeserializeInt32(message, ref offset);
					string initialization	= BaseConverter.DeserializeString(message, ref offset);
					int sdkManagerObjectId  = BaseConverter.DeserializeInt32(message, ref offset);

					// The SDK manager proxy is stored under the peer's id and handed to the driver
					// in Initialize; a second Initialize with the same id makes Hashtable.Add
					// throw.
					SdkManagerProxy sdkManagerProxy = new SdkManagerProxy(sdkManagerObjectId, this);
					AddRemoteObject(sdkManagerObjectId, sdkManagerProxy);

                    ((SDKTYPELIBLib.ISDKModule)_deviceDriver).Initialize(userDBName, langId, ExpandInitialization(initialization), sdkManagerProxy);

                    byte[][] data = { BaseConverter.MessageHeader(message) };
                    SendMessage(data);
                }
                break;
                case TcpMessageType.ISDKModuleSetPersistentData:
                {
                    ((SDKTYPELIBLib.ISDKModule)_deviceDriver).SetPersistentData(BaseConverter.DeserializeObject(message, ref offset));

                    // Acknowledges with true whenever SetPersistentData returns without throwing;
                    // its own result is not consulted.
                    byte[][] data = { BaseConverter.MessageHeader(message),
									BaseConverter.SerializeBool(true) };
                    SendMessage(data);
                }
                break;
                case TcpMessageType.ISDKModuleGetPersistentData:
                {
                    byte[][] data = { BaseConverter.MessageHeader(message),
									BaseConverter.SerializeObject(((SDKTYPELIBLib.ISDKModule)_deviceDriver).GetPersistentData()) };
                    SendMessage(data);
                }
                break;
                case TcpMessageType.ISDKModuleQueryDisconnect:
                {
                    // The enum result of QueryDisconnect is narrowed to a signed byte for the
                    // reply.
                    byte[][] data = { BaseConverter.MessageHeader(message),
									BaseConverter.SerializeInt8((sbyte)((SDKTYPELIBLib.ISDKModule)_deviceDriver).QueryDisconnect()) };
                    SendMessage(data);
                }
                break;
                case TcpMessageType.ISDKModuleDisconnect:
                {
                    ((SDKTYPELIBLib.ISDKModule)_deviceDriver).Disconnect();
                    // The reply is sent before ShutDown, because ShutDown drops the client and
                    // SendMessage would then send nothing.
                    byte[][] data = { BaseConverter.MessageHeader(message) };
                    SendMessage(data);
                    ShutDown();
                }
                break;
                case TcpMessageType.ISDKModuleLockGUI:
                {
                    ((SDKTYPELIBLib.ISDKModule)_deviceDriver).LockGUI();

                    byte[][] data = { BaseConverter.MessageHeader(message) };
                    SendMessage(data);
                }
                break;
                case TcpMessageType.ISDKModuleUnlockGUI:
                {
                    ((SDKTYPELIBLib.ISDKModule)_deviceDriver).UnlockGUI();

                    byte[][] data = { BaseConverter.MessageHeader(message) };
                    SendMessage(data);
                }
                break;
                case TcpMessageType.ISDKModuleQueryDestroyModule:
                {
                    // The string argument is read from the body inside the call, and the enum
                    // result is sent back as a signed byte.
                    byte[][] data = { BaseConverter.MessageHeader(message),
									BaseConverter.SerializeInt8(
                        (sbyte)((SDKTYPELIBLib.ISDKModule)_deviceDriver).QueryDestroyModule(
                        BaseConverter.DeserializeString(message, ref offset))) };
                    SendMessage(data);
                }
                break;

#endregion
#region SDKManager -----------------------------------------------------------
                // These types get no reply from this dispatcher: the whole message, header
                // included, goes to _waitPool.Trigger, the same pool exposed by Waiter.
                case TcpMessageType.ISDKManagerDDProcessing:
                case TcpMessageType.ISDKManagerCreateCommunicationObject:
                case TcpMessageType.ISDKManagerGetObjectID:
                case TcpMessageType.ISDKManagerDDInformation:
                case TcpMessageType.ISDKUserInteractionPrivateDialogEnabled:
                case TcpMessageType.ISDKInteractionMessageMediatorSendMessage:
                    _waitPool.Trigger(message);
                    break;
#endregion
#region Async status ---------------------------------------------------------
                case TcpMessageType.ISDKAsyncStatusSetStatus:
                {
                    // The reply id names a local object here; if no entry exists, GetLocalObject
                    // logs that and the message is dropped without its body being read.
                    SDKTYPELIBLib.ISDKAsyncStatus status = (SDKTYPELIBLib.ISDKAsyncStatus)GetLocalObject(replyId);
                    if( status != null )
                    {
                        SDKTYPELIBLib.enumSDKAsyncStatus statusCode = (SDKTYPELIBLib.enumSDKAsyncStatus)BaseConverter.DeserializeUInt8(message, ref offset);
                        status.Status = statusCode;
                        // Success, failed, cancelled, nothing and rejected are treated as final,
                        // so the entry is removed and the id is not found again; any other code
                        // keeps the object for later updates.
                        if(    statusCode == SDKTYPELIBLib.enumSDKAsyncStatus.SDKAsyncStatusSuccess
                            || statusCode == SDKTYPELIBLib.enumSDKAsyncStatus.SDKAsyncStatusFailed
                            || statusCode == SDKTYPELIBLib.enumSDKAsyncStatus.SDKAsyncStatusCancelled
                            || statusCode == SDKTYPELIBLib.enumSDKAsyncStatus.SDKAsyncStatus_Nothing
                            || statusCode == SDKTYPELIBLib.enumSDKAsyncStatus.eAsyncREJECTED)
                            RemoveLocalObject(replyId);
                    }
                }
                  break;
#endregion
#region Protocol -------------------------------------------------------------
                case TcpMessageType.ISDKHProtocolStatus:
                {
                    // Body order: device status, error code object, status, reply data, then the
                    // local id of a completion status object.
                    SDKTYPELIBLib.ISDKHProtocol protocol = (SDKTYPELIBLib.ISDKHProtocol)GetLocalObject(replyId);
                    if( protocol != null )
                    {
                        protocol.DeviceStatus = BaseConverter.DeserializeInt32(message, ref offset);
                        protocol.ErrorCode = BaseConverter.DeserializeObject(message, ref offset);
                        int status = BaseConverter.DeserializeInt32(message, ref offset);
                        protocol.Status = status;
                        protocol.ReplyData = BaseConverter.DeserializeObject(message, ref offset);
                        int completeStatusObjectId = BaseConverter.DeserializeInt32(message, ref offset);

                        // The completion object is optional: an id with no entry is skipped after
                        // GetLocalObject logs it. Otherwise its status gets the same int as the
                        // protocol status, cast to the async status enum, and unlike SetStatus no
                        // entry is removed here.
                        SDKTYPELIBLib.ISDKAsyncStatus completeStatus = (SDKTYPELIBLib.ISDKAsyncStatus)GetLocalObject(completeStatusObjectId);
                        if( completeStatus != null )
                            completeStatus.Status = (SDKTYPELIBLib.enumSDKAsyncStatus)status;
                    }
                }
                    break;
#endregion
#region List of Device Types -------------------------------------------------------------                
                case TcpMessageType.DeviceDriverAccessGetEnumerator:
                {
                    ArrayList blocks = new ArrayList();
                    blocks.Add(BaseConverter.MessageHeader(message));
                    // Slot 1 is a placeholder because the count is known only after enumerating;
                    // it is replaced with the serialized count before sending. With two device
                    // types the reply has 2 + 2 × 12 = 26 blocks.
                    blocks.Add(null);
                    int count = 0;
                    // The driver itself is enumerated as a sequence of device types; twelve fields
                    // per type follow in this fixed order, where DeviceTypeVersion comes right
                    // after SubDeviceType.
                    foreach(IDeviceType deviceType in (IEnumerable)_deviceDriver)
                    {
                        count++;
                        blocks.Add(BaseConverter.SerializeUInt32(deviceType.ManufacturerId));
                        blocks.Add(BaseConverter.SerializeString(deviceType.ClassificationName));
                        blocks.Add(BaseConverter.SerializeString(deviceType.SubDeviceType));
                        blocks.Add(BaseConverter.SerializeString(deviceType.DeviceTypeVersion));
                        blocks.Add(BaseConverter.SerializeString(deviceType.VendorName));
                        blocks.Add(BaseConverter.SerializeString(deviceType.Information));
                        blocks.Add(BaseConverter.SerializeString(deviceType.DeviceName));
                        blocks.Add(BaseConverter.SerializeInt32(deviceType.ClassificationId));
                        blocks.Add(BaseConverter.SerializeUInt32(deviceType.DeviceTypeId));
                        blocks.Add(BaseConverter.SerializeUInt32(deviceType.DDRevisionId));
                        blocks.Add(BaseConverter.SerializeDateTime(deviceType.CompileDate));
                        blocks.Add(BaseConverter.SerializeUInt32(deviceType.DeviceRevisionId));
                    }
                    blocks[1] = BaseConverter.SerializeInt32(count);
                    SendMessage((byte[][])blocks.ToArray(typeof(byte[])));
                }
                break;
#endregion
#region Ping -------------------------------------------------------------                
                
                case TcpMessageType.Connect:
                {
                    // The Int32 body is read and ignored; the reply is the received array itself,
                    // so SendMessage writes its byte at index 1 into that same array.
                    BaseConverter.DeserializeInt32(message, ref offset);
                    byte[][] data = { message };
                    SendMessage(data);
                }
                    break;

                // KeepAlive gets no reply and touches no state.
                case TcpMessageType.KeepAlive:
                    break;
#endregion
                // Unknown types are only logged; no reply is sent, so a peer waiting on one gets
                // no answer from here.
                default: Log("Unhandled message received: " + mt); break;
			}
		}

		/// <summary>
		/// Called from the disconnect event, after an SDK disconnect, or from outside. The lock
		/// lets only the first caller see _operable as true and run the teardown; every later call
		/// does nothing.
		/// </summary>
		public void ShutDown()
		{
			bool wasOperable = false;
			lock(_shutDownLock)
			{
				wasOperable = _operable;
				_operable = false;
			}

            if(wasOperable)
            {
			    Log("Host ShutDown start");

			    _deviceDriver = null;

			    // The client is shut down before its field is cleared, and SendMessage reads the
			    // field only once, so a send racing with this sees either the old client or null.
			    if( _tcpClient != null)
			    {
				    _tcpClient.ShutDown();
				    _tcpClient = null;
			    }

			    // Clearing both tables drops every proxy and local object, so none stays reachable
			    // from this host.
			    if(_localObjects != null)
			    {
				    _localObjects.Clear();
				    _localObjects = null;
			    }

			    if(_remoteObjects != null)
			    {
				    _remoteObjects.Clear();
				    _remoteObjects = null;
			    }


			    Log("Host ShutDown end");

			    // The event is copied to a local first, so a handler removed on another thread
			    // between the check and the call cannot leave a null delegate to invoke.
			    ShutDownDelegate del = HasShutDown;
			    if( del != null )
			    {
				    del(_startDeviceDriver.DDId);
			    }
			}
		}

		public const char _InitializeSeparator = '|';
		public const char _InitializeAssign = '=';

        public const string _InitializeIdLibraryPath = "DeviceDriverLibraryPath";
		public const string _InitializeIdConfiguration = "DeviceDriverConfiguration";

		/// <summary>
		/// Doubles each separator so a '|' inside an id or value is not read as a field break:
		/// "a|b" becomes "a||b". Null becomes an empty string, and '=' is not escaped.
		/// </summary>
		private string EscapeInitalize(string text)
		{
			if( text == null )
				text = String.Empty;

			text = text.Replace(_InitializeSeparator.ToString(), _InitializeSeparator.ToString()+_InitializeSeparator.ToString());

			return text;
		}

		/// <summary>
		/// Appends the escaped id, '=', and the escaped value after any existing text and a
		/// separator; the existing text is not escaped again. With initialization "x=1", id "k" and
		/// value "v" the result is "x=1|k=v"; a null or empty initialization gives just "k=v".
		/// </summary>
		private string AddIdValueToInitialization(string initialization, string id, string value)
		{
			StringBuilder buffer = new StringBuilder();

			if( (initialization != null) && (initialization != String.Empty) )
			{
				buffer.Append(initialization);
				buffer.Append(_InitializeSeparator);
			}

			buffer.Append(EscapeInitalize(id));

			buffer.Append(_InitializeAssign);

			buffer.Append(EscapeInitalize(value));

			return buffer.ToString();
		}

		/// <summary>
		/// Appends both entries, library path first and configuration second: with "x=1", path
		/// "lib" and configuration "cfg" the result is
		/// "x=1|DeviceDriverLibraryPath=lib|DeviceDriverConfiguration=cfg".
		/// </summary>
		private string ExpandInitialization(string initialization)
		{
			initialization = AddIdValueToInitialization(initialization, _InitializeIdLibraryPath, _startDeviceDriver.LibraryPath);

			initialization = AddIdValueToInitialization(initialization, _InitializeIdConfiguration, _startDeviceDriver.Configuration);

			return initialization;
		}

        public void SendMessage(params byte[][] dataBlocks)
		{
			// The field is read once into a local so ShutDown nulling it mid-call cannot cause a
			// null dereference; with no client, a null array or an empty array nothing is sent.
			TcpClientServer tcpClient = _tcpClient;
			if(null != tcpClient)
			{
				if(null != dataBlocks)
				{
					if(dataBlocks.Length > 0)
					{
						// The first block is the header, and its byte at index 1 is overwritten in
						// place; only a first block of at least six bytes is touched, so a shorter
						// one is sent unchanged.
						if( dataBlocks[0] != null && dataBlocks[0].Length >= 6)
						{
							dataBlocks[0][1] = 1; // Set priority
						}

						tcpClient.Send(0, dataBlocks);
					}
				}
			}
		}

		
		/// <summary>
		/// Returns the new id, or 0 for a null object, which is then not stored.
		/// </summary>
		public int AddLocalObject( object localObject )
		{
			int id = _InvalidLocalObjectId;

			if( null != localObject )
			{
				lock(_localObjects)
				{
					// Increments until it reaches an id that is neither 0 nor in use. In the
					// default unchecked context, the step after int.MaxValue wraps to
					// int.MinValue, and counting continues up through the negatives, skipping
					// zero.
					do
					{
						_lastLocalObjectId ++;
					}
					while( _localObjects.ContainsKey(_lastLocalObjectId) || _lastLocalObjectId == _InvalidLocalObjectId); // Reaches zero sometimes,

					id = _lastLocalObjectId;
				
					_localObjects.Add(_lastLocalObjectId, localObject);
				}
			}
				
			return id;
		}

		/// <summary>
		/// The Hashtable indexer returns null for a missing key, so an unknown or removed id yields
		/// null and a log line rather than an exception.
		/// </summary>
		private object GetLocalObject( int localObjectId )
		{
            object retVal;
			lock(_localObjects)
			{
				retVal = _localObjects[localObjectId];
			}
			if( retVal == null )
			{
				Log("Local object already gone. Id: " +localObjectId);
			}
            return retVal;
		}

		/// <summary>
		/// Removing an id that is not present does nothing.
		/// </summary>
		private void RemoveLocalObject( int localObjectId )
		{
			lock(_localObjects)
			{
				if( _localObjects.ContainsKey( localObjectId ))
				{
					_localObjects.Remove( localObjectId );
				}
			}
		}

		/// <summary>
		/// Hashtable.Add throws ArgumentException when the id is already present, so each peer id
		/// can be registered only once until it is removed.
		/// </summary>
		public void AddRemoteObject( int remoteObjectId, object remoteObject )
		{
			lock(_remoteObjects)
			{
				_remoteObjects.Add( remoteObjectId, remoteObject );			
			}
		}

		/// <summary>
		/// Returns null for an unknown id and, unlike GetLocalObject, logs nothing.
		/// </summary>
		private object GetRemoteObject( int remoteObjectId )
		{
			object retVal;
			lock(_remoteObjects)
			{
				retVal = _remoteObjects[remoteObjectId];
			}
			return retVal;
		}

		private void RemoveRemoteObject( int remoteObjectId )
		{
			lock(_remoteObjects)
			{
				if( _remoteObjects.ContainsKey( remoteObjectId ))
				{
					_remoteObjects.Remove( remoteObjectId );
				}
			}
		}	
	}
}
