/*
 * Forwards a configuration tool's driver, observation, control, catalogue and SDK module calls to
 * a separate host process over TCP, and relays the host's callbacks and SDK requests back to local
 * objects. The constructor asks a manager through DmmConnector where the host runs, opens a
 * TcpClientServer to it, sends a Connect request carrying the driver id and blocks until it is
 * answered. Each forwarding method then allocates a reply id from _waitPool, sends a header of
 * message type, priority and reply id plus its arguments through SendMessageToHost, blocks on the
 * pool and parses the reply from offset 6. Server_MessageReceived either hands replies to the pool
 * or runs callback hosts, SDK managers and other objects registered in _localObjects under the
 * integer ids sent to the host. ShutDown clears _alive for good, after which methods that check it
 * return defaults, and ReportError shows the recorded error code once an SDK manager is known.
 */
using DeviceDriverAccess;
using DMMCommunication.Command;
using DeviceDriverProxy;
using System.Collections;
using System.IO;
using System.Reflection;
using TcpCommunication;
using TcpCommunication.Attributes;
using TcpCommunication.SDK;
using Types;


namespace DeviceDriver
{
  /// <summary>
  /// This is the proxy object the configuration tool loads. Every interface call is serialized to
  /// the device driver host over TCP and blocks on the wait pool for the reply. When the link is
  /// gone, calls return fixed defaults.
  /// </summary>
  public class CDeviceDriver :
    IDeviceDriver,
    ISimpleObserve,
    IControlManagement,
    IDriverManagement,
    ICommunicationCallback,
    IDebugger,
    IDeviceType,
    IAttributeIDTable,
    SDKTYPELIBLib.ISDKModule,
    ISendMessage,
    IEnumerable,
    TcpCommunication.ILogger
  {
    // application logic is in DEVICE DRIVER HOST

    public const int _InvalidLocalObjectId = 0;

    private const string _DeviceDriverAddonFilename = "_CORE.dll";
    private const string _DeviceModelServerHostName = "ZenbeFen\\Zyntron\\Zyntron.DeviceModelServer.exe";
    /// <summary>
    /// Passed to the logger that the constructor creates first; Log writes to it only while the
    /// logger reports Enabled.
    /// </summary>
    private const string _LogFileName = "DmsProxyDdLog.txt";


    /// <summary>
    /// Created by StartServer and set to null by ShutDown, which is how later sends find out that
    /// the connection has been torn down.
    /// </summary>
    private TcpClientServer _server = null;
    /// <summary>
    /// Written only by Server_ConnectionStateChanged, which also compares it against Disconnected;
    /// no other member reads it.
    /// </summary>
    private TcpClientServer.ConnectionState _connectionState = TcpClientServer.ConnectionState.Disconnected;
    /// <summary>
    /// Holds the id returned by Connect, where 0 means no connection, and is overwritten with the
    /// id each connection state event reports; every Send in this class addresses this id.
    /// </summary>
    private int _connectionId = 0;

    /// <summary>
    /// Last id handed out by AddLocalObject; it is read and written only while _localObjects is
    /// locked, so two registrations cannot receive the same id.
    /// </summary>
    private int _lastLocalObjectId = 0;
    /// <summary>
    /// Objects are handed to the host by integer id. Entries must stay registered for as long as
    /// the host may still call back with that id.
    /// </summary>
    private Hashtable _localObjects = new Hashtable();
    /// <summary>
    /// Filled only through the public AddRemoteObject; ShutDown logs each entry and then empties
    /// it.
    /// </summary>
    private Hashtable _remoteObjects = new Hashtable();

    /// <summary>
    /// Matches requests to replies: a caller allocates a reply id, sends it in the header and
    /// waits, Server_MessageReceived passes the reply message to Trigger, and TriggerAll releases
    /// the waiters when the link is lost.
    /// </summary>
    private WaitPool _waitPool = new WaitPool();
    /// <summary>
    /// Starts true and is set to false only in ShutDown; nothing sets it back, so a proxy that has
    /// shut down stays offline from then on.
    /// </summary>
    private bool _alive = true;
    /// <summary>
    /// Set only by Disconnect; while it is true, a Disconnected state event is treated as expected
    /// and records no error.
    /// </summary>
    private bool _orderedShutdownCalled = false;

    /// <summary>
    /// Zero means nothing to report. 10001 to 10003 mark a failed manager connection, a failed send
    /// and a lost connection, 300 and 301 mark handshake failures, and other values come from the
    /// manager's load response; ReportError shows a non-zero code and then resets it to 0.
    /// </summary>
    private int _errorCode = 0;
    private string _errorMessage = string.Empty;
    /// <summary>
    /// Stored by Initialize and set to null at the end of ShutDown, after ReportError has had its
    /// chance to use it for the error dialog.
    /// </summary>
    private SDKTYPELIBLib.ISDKManager _sdkManager = null;

    /// <summary>
    /// Sent as the module identifier with the error dialog that ReportError raises.
    /// </summary>
    private string _moduleID = null;

    /// <summary>
    /// Last persistent data sent or received; the initial empty byte array is what
    /// GetPersistentData returns if the proxy goes offline before any data was stored.
    /// </summary>
    private object _persistentDataCache = new byte[0];

    private DMMCommunication.Logger _logger = null;
    /// <summary>
    /// Set only at the end of a successful constructor handshake; ReportError uses it to choose
    /// between its two message texts.
    /// </summary>
    private bool _ddConnectSucceeded = false;


    /// <summary>
    /// This is the local placeholder device type used only for the error catalogue entry. Fields
    /// not passed to the constructor keep empty or zero defaults, and CompileDate is the creation
    /// time.
    /// </summary>
    private class DeviceType : IDeviceType
    {
      private readonly string _DeviceName;

      private readonly uint _ManufacturerId = 0;
      private readonly string _ClassificationName = "";
      private readonly string _SubDeviceType = "";
      private readonly string _DeviceTypeVersion = "";
      private readonly string _VendorName = "";
      private readonly string _Information = "";
      private readonly int _ClassificationId = 0;
      private readonly uint _DeviceTypeId = 0;
      private readonly uint _DDRevisionId = 0;
      private readonly System.DateTime _CompileDate = System.DateTime.Now;
      private readonly uint _DeviceRevisionId = 0;

      /// <summary>
      /// Only the name and the two manufacturer values are supplied; GetEnumerator fills them from
      /// CustomDefinitions and its error text, and the other properties return the defaults given
      /// in the field declarations.
      /// </summary>
      public DeviceType(string deviceName, uint manufacturerId, string manufacturerName)
      {
        _DeviceName = deviceName;
        _ManufacturerId = manufacturerId;
        _VendorName = manufacturerName;
      }

      public uint ManufacturerId
      {
        get
        {
          return _ManufacturerId;
        }
      }

      public string ClassificationName
      {
        get
        {
          return _ClassificationName;
        }
      }

      public string SubDeviceType
      {
        get
        {
          return _SubDeviceType;
        }
      }

      public string DeviceTypeVersion
      {
        get
        {
          return _DeviceTypeVersion;
        }
      }

      public string VendorName
      {
        get
        {
          return _VendorName;
        }
      }

      public string Information
      {
        get
        {
          return _Information;
        }
      }

      public string DeviceName
      {
        get
        {
          return _DeviceName;
        }
      }

      public int ClassificationId
      {
        get
        {
          return _ClassificationId;
        }
      }

      public uint DeviceTypeId
      {
        get
        {
          return _DeviceTypeId;
        }
      }

      public uint DDRevisionId
      {
        get
        {
          return _DDRevisionId;
        }
      }

      public System.DateTime CompileDate
      {
        get
        {
          return _CompileDate;
        }
      }

      public uint DeviceRevisionId
      {
        get
        {
          return _DeviceRevisionId;
        }
      }
    }
    #region constructor/destructors

    public CDeviceDriver()
    {
      // Collects the handshake outcome; the field is written only after the manager connection has
      // been shut down, and a false value sends the constructor into ShutDown.
      bool ddConnectSucceeded = false;
      // Created before anything else because StartServer routes the server's OnLog event to Log,
      // and the failure path ends in ShutDown, both of which write through this logger.
      _logger = new DMMCommunication.Logger(_LogFileName);

      // Connect reports whether the manager answered; its LoadedResponse supplies the host address
      // and driver id used below, or the error number and text when loading failed.
      DmmConnector dmm = new DmmConnector();
      if (dmm.Connect())
      {
        // The directory of this assembly is handed to the TCP server together with the host URI
        // from the manager; the returned value becomes the connection id for later sends.
        _connectionId = StartServer(
          Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location),
          dmm.LoadedResponse.HostUri);

        // Connect returns 0 when no connection was made. A valid connection id is non-zero.
        if (_connectionId == 0)
        {
          // 301 is recorded when no TCP connection could be opened, and the manager receives the
          // same code and text.
          ConfirmDmmError(
            dmm,
            301,
            "Device driver proxy could not send connect command to host.");
        }
        else
        {
          // The reply id must exist before the Connect message can carry it; the host's Connect
          // reply reaches Trigger through Server_MessageReceived and ends the wait below.
          int replyId = this._waitPool.Alloc();
          // Sent through the server directly rather than SendMessageToHost, so a failed send
          // records 300 instead of 10002 and does not shut down at this point; the header byte
          // that SendMessageToHost sets is not touched here.
          bool success = this._server.Send(
            this._connectionId,
            TcpCommunication.BaseConverter.SerializeMessageType(TcpMessageType.Connect),
            TcpCommunication.BaseConverter.SerializePriority(TcpCommunication.BaseConverter.Priority.Normal),
            TcpCommunication.BaseConverter.SerializeReplyId(replyId),
            TcpCommunication.BaseConverter.SerializeInt32(dmm.LoadedResponse.DdId));

          if (success)
          {
            // The constructor blocks until the host answers the connect request or the connection
            // dies.
            this._waitPool.WaitFinal(replyId);
            // The reply bytes are not read; any return from the wait is taken as success.
            ddConnectSucceeded = true;
            // Tells the manager that loading succeeded, with error code 0 and an empty text.
            dmm.Confirm(true, 0, string.Empty);
          }
          else
          {
            // 300 is recorded when the Connect request could not be sent over an opened
            // connection.
            ConfirmDmmError(
            dmm,
            300,
            "Device driver proxy could not connect to host server.");
          }
        }
      }
      else
      {
        // The manager was not reached or reported a load failure, so only the local error fields
        // are set and no confirmation is sent.
        SetDmmConnectError(dmm);
      }

      // The manager connection is only needed for the handshake and is closed in both the success
      // and the failure case.
      dmm.ShutDown();

      // A failed connect calls ShutDown at once. The instance stays constructed with _alive false,
      // and later calls return defaults. The error is shown by ReportError once an SDK manager is
      // set in Initialize.
      if (ddConnectSucceeded)
      {
        this._ddConnectSucceeded = true;
      }
      else
      {
        // Tears down the TCP server if one was started; ReportError inside it shows nothing yet,
        // because no SDK manager has been set.
        ShutDown();
      }
    }

    /// <summary>
    /// Chooses the error to record when the manager connection failed: 10001 with a fixed text when
    /// there is no load response, otherwise the error number and text carried in that response.
    /// </summary>
    private void SetDmmConnectError(
      DeviceDriverProxy.DmmConnector dmm)
    {
      DeviceDriverLoaded ddLoaded = dmm.LoadedResponse;
      if (ddLoaded == null)
      {
        this._errorCode = 10001;
        this._errorMessage = "Failed to connect to Device Model Manager";
      }
      else
      {
        this._errorCode = ddLoaded.ErrorNumber;
        this._errorMessage = ddLoaded.ErrorInfoText;
      }
    }

    /// <summary>
    /// Records a handshake failure locally and reports the same code and text to the manager with a
    /// negative confirmation.
    /// </summary>
    private void ConfirmDmmError(
      DeviceDriverProxy.DmmConnector dmm,
      int errorCode,
      string errorText)
    {
      this._errorCode = errorCode;
      this._errorMessage = errorText;
      dmm.Confirm(false, errorCode, errorText);
    }

    /// <summary>
    /// Creates the TCP server and subscribes the three handlers before connecting, so no state
    /// change, message or log line from the first moments of the connection is missed.
    /// </summary>
    private int StartServer(
      string assemblyPath,
      string ipAddress)
    {
      this._server = new TcpClientServer(
        new string[] { assemblyPath },
        this);

      this._server.ConnectionStateChanged +=
        new TcpClientServer.DelOnConnectionStateChange(
          this.Server_ConnectionStateChanged);

      this._server.MessageReceived +=
        new TcpClientServer.DelOnMessageReceive(
          this.Server_MessageReceived);

      this._server.OnLog +=
        new TcpClientServer.DelOnLog(
          this.Log);

      // A return value of 0 is how the constructor detects that no connection was made.
      return this._server.Connect(ipAddress);
    }

    /// <summary>
    /// The error is shown only once, because the code is reset afterwards. It is shown only when an
    /// SDK manager is present. The text depends on whether the initial connect had succeeded.
    /// </summary>
    private void ReportError()
    {
      if (
        null != this._sdkManager &&
        0 != this._errorCode)
      {
        // The code is appended in parentheses, so an error 10003 produces the chosen text followed
        // by "(10003)".
        string s = "DTM cannot connect to Zyntron. Reinstallation of DTM setup necessary. ";
        if (_ddConnectSucceeded)
        {
          s = "DTM has encountered an internal problem. Please save, close and reopen the DTM. ";
        }
        ((SDKTYPELIBLib.ISDKUserInteraction)(this._sdkManager)).ErrorMessage(
          this._moduleID,
          s + "(" +
          _errorCode.ToString() + ")");
        // Resetting the code keeps a repeated ShutDown from showing the message twice.
        this._errorCode = 0;
      }
    }

    private void ShutDown()
    {
      Log("Start ShutDown");

      // _alive is cleared first, so calls that arrive during teardown take their offline branch.
      this._alive = false;

      // A later ShutDown finds _server null and skips this block, so repeated calls from
      // Disconnect, Initialize and the error paths do not shut the server down twice.
      if (null != this._server)
      {
        // Handlers are removed before the server shuts down, so no state-change event re-enters
        // ShutDown while it runs.
        this._server.ConnectionStateChanged -=
          new TcpClientServer.DelOnConnectionStateChange(
            this.Server_ConnectionStateChanged);

        this._server.MessageReceived -=
          new TcpClientServer.DelOnMessageReceive(
            this.Server_MessageReceived);

        this._server.OnLog -=
          new TcpClientServer.DelOnLog(
            this.Log);

        // After this the server is dropped, and SendMessageToHost finds no server and sends
        // nothing.
        this._server.ShutDown();
        this._server = null;
      }

      if (null != this._localObjects)
      {
        // Entries still registered at teardown are logged before clearing, so handlers the host
        // never released show up in the log file.
        foreach (int k in this._localObjects.Keys)
        {
          Log("Local object id(" + k + ") value(" + this._localObjects[k].ToString() + ")");
        }
        // After clearing, callback messages that still arrive for old ids find no object.
        this._localObjects.Clear();
      }

      if (null != this._remoteObjects)
      {
        foreach (int k in this._remoteObjects.Keys)
        {
          Log("Remote object id(" + k + ") value(" + this._remoteObjects[k].ToString() + ")");
        }
        this._remoteObjects.Clear();
      }

      // Must run before _sdkManager is cleared, because ReportError shows the dialog only while a
      // manager is set.
      ReportError();

      this._sdkManager = null;

      Log("ShutDown finished");

      // The logger is closed last. Log calls after this depend on the logger accepting writes
      // after Close.
      this._logger.Close();
    }
    #endregion

    #region Tcp server methods


    /// <summary>
    /// Stores the state and id from every event; only the Disconnected state leads to teardown and
    /// the release of blocked callers.
    /// </summary>
    private void Server_ConnectionStateChanged(
      TcpClientServer.ConnectionState newState,
      int connectionId)
    {
      // The connection id from the event replaces the stored one, so later sends go to whichever
      // connection the server now reports.
      this._connectionState = newState;
      this._connectionId = connectionId;

      if (TcpClientServer.ConnectionState.Disconnected == this._connectionState)
      {
        // An unexpected Dead state records error 10003 and tears down. An ordered disconnect skips
        // this.
        if (!this._orderedShutdownCalled)
        {
          // Shutdown because of broken connection (not terminated by ordered shutdown)
          this._errorCode = 10003;
          this.ShutDown();
        }

        // All pending waiters are released on Dead so no caller blocks forever. Their replies may
        // then be unusable.
        this._waitPool.TriggerAll();
      }
    }

    /// <summary>
    /// Dispatches one incoming message by its type. Replies to this proxy's own requests are passed
    /// whole to the wait pool, where the waiting caller parses the payload; callback and SDK
    /// request messages are decoded here and run against the local object whose id the host sent,
    /// and some of them send an answer back under the original header.
    /// </summary>
    private void Server_MessageReceived(
      byte[] message)
    {
      // The read position moves through the header and then the payload, each Deserialize call
      // advancing it past the field it read; the priority is read only to move past it, and its
      // value is not used.
      int currPos = 0;

      // Deserialize tcp Message type
      TcpMessageType mType = TcpCommunication.BaseConverter.DeserializeMessageType(message, ref currPos);

      // Deserialize tcp Message Priority
      TcpCommunication.BaseConverter.DeserializePriority(message, ref currPos);

      // Deserialize tcp Message ReplyId
      int localObjectId = TcpCommunication.BaseConverter.DeserializeReplyId(message, ref currPos);

      // For host calls, the reply id field carries the id of the local target object; the
      // ISDKManager, private dialog and mediator cases read the object id from the payload
      // instead.
      object obj;
      switch (mType)
      {
        // The host's answer to the constructor's Connect request ends the wait started there.
        case TcpMessageType.Connect:
          this._waitPool.Trigger(message);
          break;

        // Callbacks from Device Driver Host
        case TcpMessageType.DeviceDriverAccessTypesTObserverCallBack:
          {
            // GetLocalObject returns null for an unknown id and the as cast yields null for an
            // object of another type; in both cases the message is dropped and nothing is
            // answered.
            obj = GetLocalObject(localObjectId);

            TObserverCallBackHost callbackHandler = obj as TObserverCallBackHost;
            if (null != callbackHandler)
            {
              // Payload order: attribute value, attribute flags, parameter flags, an int passed as
              // the fourth argument, and the on/offline index; the handler stays registered for
              // later notifications.
              Types.tObserverCallBack cb = callbackHandler.CallBack;
              cb
                (CAttributeValueBase.Deserialize(message, ref currPos),
#pragma warning disable 612, 618
                (Types.tAttributeFlags)TcpCommunication.BaseConverter.DeserializeInt32(message, ref currPos),
                (Types.tParamFlags)TcpCommunication.BaseConverter.DeserializeInt32(message, ref currPos),
#pragma warning restore 612, 618
                 TcpCommunication.BaseConverter.DeserializeInt32(message, ref currPos),
                 (Types.eOnOfflineIdx)TcpCommunication.BaseConverter.DeserializeInt32(message, ref currPos));
            }
          }
          break;

        case TcpMessageType.DeviceDriverAccessTypesTSetValueCallBack:
          {
            obj = GetLocalObject(localObjectId);

            TSetValueCallBackHost callbackHandler = obj as TSetValueCallBackHost;
            if (null != callbackHandler)
            {
              // Same layout as the observer callback but without the attribute flags.
              Types.tSetValueCallBack cb = callbackHandler.CallBack;
              cb
                (CAttributeValueBase.Deserialize(message, ref currPos),
#pragma warning disable 612, 618
                 (Types.tParamFlags)TcpCommunication.BaseConverter.DeserializeInt32(message, ref currPos),
#pragma warning restore 612, 618
                 TcpCommunication.BaseConverter.DeserializeInt32(message, ref currPos),
                 (Types.eOnOfflineIdx)TcpCommunication.BaseConverter.DeserializeInt32(message, ref currPos));

              // Set-value and scope callbacks are one-shot, so the handler is removed after the
              // first call. Observer handlers stay until StopObserve.
              this.RemoveLocalObject(localObjectId);
            }
          }
          break;

        case TcpMessageType.DeviceDriverAccessTypesTChangeScopeCallback:
          {
            obj = GetLocalObject(localObjectId);

            TChangeScopeCallbackHost callbackHandler = obj as TChangeScopeCallbackHost;
            if (null != callbackHandler)
            {
              // The payload is only the status, read as an int and cast to the enum.
              Types.eChangeScopeStatus status =
                (Types.eChangeScopeStatus)
                TcpCommunication.BaseConverter.DeserializeInt32(message, ref currPos);

              Log("DeviceDriverAccessTypesTChangeScopeCallback(" + callbackHandler._attributeId + ", " + status + ")");

              Types.tChangeScopeCallback cb = callbackHandler.CallBack;
              cb(status);

              this.RemoveLocalObject(localObjectId);
            }
          }
          break;

        case TcpMessageType.DeviceDriverAccessTypesTMethodExecCallBack:
          {
            // Like the scope callback, this carries only a status and removes its handler after
            // the call; the handler was registered by MethodMenuItemExecute.
            obj = GetLocalObject(localObjectId);

            TMethodExecCallBackHost callbackHandler = obj as TMethodExecCallBackHost;
            if (null != callbackHandler)
            {
              Types.eMethodExecStatus status =
                 (Types.eMethodExecStatus)
               TcpCommunication.BaseConverter.DeserializeInt32(message, ref currPos);

              Log("DeviceDriverAccessTypesTMethodExecCallBackHost(" + callbackHandler._attributeId + ", " + status + ")");

              Types.tMethodExecCallBack cb = callbackHandler.CallBack;
              cb(status);

              this.RemoveLocalObject(localObjectId);
            }
          }
          break;

        // Replies from Device Driver Host
        case TcpMessageType.ISimpleObserveStartObserve:
        // Replies for StartObserve, TriggerObserve and StopObserve; the waiting method parses
        // them, nothing is read here.
        case TcpMessageType.ISimpleObserveTriggerObserve:
        case TcpMessageType.ISimpleObserveStopObserve:
          this._waitPool.Trigger(message);
          break;

        // Acknowledgements of the control calls; their final results come later through the
        // callback messages handled above.
        case TcpMessageType.IControlManagementMethodMenuItemExecute:
        case TcpMessageType.IControlManagementAnyMenuItemEnterScope:
        case TcpMessageType.IControlManagementAnyMenuItemExitScope:
        case TcpMessageType.IControlManagementValueMenuItemSetValue:
          this._waitPool.Trigger(message);
          break;

        // Replies for the driver management calls, including the persistency requests that
        // SetPersistentData and GetPersistentData parse.
        case TcpMessageType.IDriverManagementStartDeviceDriver:
        case TcpMessageType.IDriverManagementReadPersistency:
        case TcpMessageType.IDriverManagementPerformUploadFromDevice:
        case TcpMessageType.IDriverManagementPerformDownloadToDevice:
        case TcpMessageType.IDriverManagementStopDeviceDriver:
        case TcpMessageType.IDriverManagementCreatePersistency:
          this._waitPool.Trigger(message);
          break;

        // Replies for the device type property getters.
        case TcpMessageType.IDeviceTypeManufacturerId:
        case TcpMessageType.IDeviceTypeClassificationName:
        case TcpMessageType.IDeviceTypeSubDeviceType:
        case TcpMessageType.IDeviceTypeVendorName:
        case TcpMessageType.IDeviceTypeInformation:
        case TcpMessageType.IDeviceTypeDeviceName:
        case TcpMessageType.IDeviceTypeClassificationId:
        case TcpMessageType.IDeviceTypeDeviceTypeId:
        case TcpMessageType.IDeviceTypeDDRevisionId:
        case TcpMessageType.IDeviceTypeCompileDate:
        case TcpMessageType.IDeviceTypeDeviceRevisionId:
        case TcpMessageType.IDeviceTypeDeviceTypeVersion:
          this._waitPool.Trigger(message);
          break;

        // Replies for GetTLOKind, GetTLOId and GetTLOName.
        case TcpMessageType.IAttributeIDTableGetTLOKind:
        case TcpMessageType.IAttributeIDTableGetTLOId:
        case TcpMessageType.IAttributeIDTableGetTLOName:
        case TcpMessageType.IAttributeIDTableGetTLOAttributeId:
          this._waitPool.Trigger(message);
          break;

        // Replies for the SDK module calls that this proxy forwards.
        case TcpMessageType.ISDKModuleOnConnectionStatusChange:
        case TcpMessageType.ISDKModuleUnlockGUI:
        case TcpMessageType.ISDKModuleQueryDestroyModule:
        case TcpMessageType.ISDKModuleDisconnect:
        case TcpMessageType.ISDKModuleSetPersistentData:
        case TcpMessageType.ISDKModuleQueryDisconnect:
        case TcpMessageType.ISDKModuleInitialize:
        case TcpMessageType.ISDKModuleGetPersistentData:
        case TcpMessageType.ISDKModuleOnLanguageIDChange:
        case TcpMessageType.ISDKModuleLockGUI:
          this._waitPool.Trigger(message);
          break;

        // SDK messages from Device Driver Host

        case TcpMessageType.ISDKManagerCreateCommunicationObject:
          {
            // The manager id comes from the payload. The new communication object is registered
            // locally and only its id goes back, so the host can address it in later messages; the
            // reply reuses the incoming header so the host can match it.
            SDKTYPELIBLib.ISDKManager sdkManager = GetLocalObject(
              TcpCommunication.BaseConverter.DeserializeInt32(message, ref currPos)) as SDKTYPELIBLib.ISDKManager;

            SendMessageToHost(
              TcpCommunication.BaseConverter.MessageHeader(message),
              TcpCommunication.BaseConverter.SerializeInt32(
              this.AddLocalObject(
              sdkManager.CreateCommunicationObject())));
          }
          break;

        case TcpMessageType.ISDKManagerGetObjectID:
          {
            SDKTYPELIBLib.ISDKManager sdkManager = GetLocalObject(
              TcpCommunication.BaseConverter.DeserializeInt32(message, ref currPos)) as SDKTYPELIBLib.ISDKManager;

            // Payload: access type as an 8-bit value, then a string; the reply carries the
            // resulting access mode as 8 bits and the id as 32 bits.
            SDKTYPELIBLib.ISDKDDObjectID sdkId =
              sdkManager.GetObjectID(
              (SDKTYPELIBLib.enumSDKAccessType)TcpCommunication.BaseConverter.DeserializeInt8(message, ref currPos),
              TcpCommunication.BaseConverter.DeserializeString(message, ref currPos));

            SendMessageToHost(
              TcpCommunication.BaseConverter.MessageHeader(message),
              TcpCommunication.BaseConverter.SerializeInt8((sbyte)sdkId.AccessMode),
              TcpCommunication.BaseConverter.SerializeInt32(sdkId.ID));
          }
          break;

        case TcpMessageType.ISDKManagerDDProcessing:
          {
            SDKTYPELIBLib.ISDKManager sdkManager = GetLocalObject(
              TcpCommunication.BaseConverter.DeserializeInt32(message, ref currPos)) as SDKTYPELIBLib.ISDKManager;

            // The DDProcessing object is registered locally and only its id goes back to the host.
            SendMessageToHost(
              TcpCommunication.BaseConverter.MessageHeader(message),
              TcpCommunication.BaseConverter.SerializeInt32(
              this.AddLocalObject(
              sdkManager.DDProcessing)));
          }
          break;

        case TcpMessageType.ISDKManagerDDInformation:
          {
            SDKTYPELIBLib.ISDKManager sdkManager = GetLocalObject(
              TcpCommunication.BaseConverter.DeserializeInt32(message, ref currPos)) as SDKTYPELIBLib.ISDKManager;

            // Seven fields go back in a fixed order: device id, language identifier, DDL version,
            // data path, compilation time, manufacturer id and device version; DDInformation is
            // read once per field.
            SendMessageToHost(
              TcpCommunication.BaseConverter.MessageHeader(message),
              TcpCommunication.BaseConverter.SerializeInt32(
              sdkManager.DDInformation.DeviceID),
              TcpCommunication.BaseConverter.SerializeString(
              sdkManager.DDInformation.LanguageIdentifier),
              TcpCommunication.BaseConverter.SerializeString(
              sdkManager.DDInformation.DDLVersion),
              TcpCommunication.BaseConverter.SerializeString(
              sdkManager.DDInformation.DataPath),
              TcpCommunication.BaseConverter.SerializeString(
              sdkManager.DDInformation.CompilationTime),
              TcpCommunication.BaseConverter.SerializeInt32(
              sdkManager.DDInformation.ManufacturerID),
              TcpCommunication.BaseConverter.SerializeInt32(
              sdkManager.DDInformation.DeviceVersion));
          }
          break;

        case TcpMessageType.ISDKOnlineRequestRequestOnlineConnection:
          {
            // A direct cast: a registered object of another type raises InvalidCastException,
            // while a missing id gives null and the request is skipped.
            SDKTYPELIBLib.ISDKOnlineRequest sdk =
              (SDKTYPELIBLib.ISDKOnlineRequest)GetLocalObject(localObjectId);

            if (null != sdk)
            {
              // Payload: bus id string, lock flag, then the serialized async status, which may be
              // null.
              string BusId = TcpCommunication.BaseConverter.DeserializeString(message, ref currPos);
              bool Lock = TcpCommunication.BaseConverter.DeserializeBool(message, ref currPos);

              SdkAsyncStatus status = TcpCommunication.BaseConverter.DeserializeSDKAsyncStatus(
                message,
                ref currPos);

              // The status object gets this proxy as its sender, so its later notifications reach
              // the host through SendMessageToHost.
              if (null != status)
              {
                status.SetMessageInterface(this);
              }

              // No reply is sent; the outcome reaches the host later through the status object.
              sdk.RequestOnlineConnection(
                 BusId,
                 Lock,
                 status);
            }
          }
          break;

        case TcpMessageType.ISDKUserInteractionProgressBar:
          {
            SDKTYPELIBLib.ISDKUserInteraction sdk =
              (SDKTYPELIBLib.ISDKUserInteraction)GetLocalObject(localObjectId);

            if (null != sdk)
            {
              // Arguments in payload order: two strings, a 16-bit value and a flag; no reply is
              // sent.
              sdk.ProgressBar(
                 TcpCommunication.BaseConverter.DeserializeString(message, ref currPos),
                 TcpCommunication.BaseConverter.DeserializeString(message, ref currPos),
                 TcpCommunication.BaseConverter.DeserializeInt16(message, ref currPos),
                 TcpCommunication.BaseConverter.DeserializeBool(message, ref currPos));
            }
          }
          break;

        case TcpMessageType.ISDKUserInteractionErrorMessage:
          {
            SDKTYPELIBLib.ISDKUserInteraction sdk =
              (SDKTYPELIBLib.ISDKUserInteraction)GetLocalObject(localObjectId);

            if (null != sdk)
            {
              // The two strings go to the tool's error dialog; no reply is sent.
              sdk.ErrorMessage(
                 TcpCommunication.BaseConverter.DeserializeString(message, ref currPos),
                 TcpCommunication.BaseConverter.DeserializeString(message, ref currPos));
            }
          }
          break;

        case TcpMessageType.ISDKUserInteractionPrivateDialogEnabled:
          {
            // Starts as false so the host still gets a reply when no target object is found.
            bool bEnabled = false;

            // Unlike the other user interaction cases, the target id is read from the payload
            // rather than from the reply id field.
            SDKTYPELIBLib.ISDKUserInteraction sdk =
              (SDKTYPELIBLib.ISDKUserInteraction)GetLocalObject(
              TcpCommunication.BaseConverter.DeserializeInt32(message, ref currPos));

            if (null != sdk)
            {
              bEnabled = sdk.PrivateDialogEnabled();
            }

            SendMessageToHost(
              TcpCommunication.BaseConverter.MessageHeader(message),
              TcpCommunication.BaseConverter.SerializeBool(bEnabled));
          }
          break;

        case TcpMessageType.ISDKCommServerAsynchronousTransaction:
          {
            // The protocol object is rebuilt from the payload and serves as both the async status
            // and the protocol argument of the transaction.
            SdkHProtocol hProtocol = SdkHProtocol.DeserializeTelralorProtocol(
              message,
              ref currPos);

            if (null != hProtocol)
            {
              hProtocol.SetMessageInterface(this);
            }

            // The comm server is looked up through the reply id field; no reply is sent here,
            // since the protocol object was given this proxy as its sender above.
            SDKTYPELIBLib.ISDKCommServer sdkCommServer = GetLocalObject(localObjectId) as SDKTYPELIBLib.ISDKCommServer;
            sdkCommServer.AsynchronousTransaction(
              hProtocol as SDKTYPELIBLib.ISDKAsyncStatus,
              hProtocol);
          }
          break;

        // Reply carrying the device type catalogue that GetEnumerator parses.
        case TcpMessageType.DeviceDriverAccessGetEnumerator:
          this._waitPool.Trigger(message);
          break;

        case TcpMessageType.ISDKInteractionMessageMediatorSendMessage:
          {
            // The mediator id is read from the payload; a registered object without the mediator
            // interface gives null.
            SDKTYPELIBLib.ISDKInteractionMessageMediator mediator = GetLocalObject(
              TcpCommunication.BaseConverter.DeserializeInt32(message, ref currPos)) as SDKTYPELIBLib.ISDKInteractionMessageMediator;

            // The receivers answer on this thread, before the reply goes; a manager that is no
            // mediator has none.
            SDKTYPELIBLib.Extension.SdkCompletedAsyncStatus status = new SDKTYPELIBLib.Extension.SdkCompletedAsyncStatus();
            // Five strings in payload order build the message, and the status object travels with
            // it to collect the receivers' outcome.
            SDKTYPELIBLib.Extension.InterModuleCommunication.SDKInteractionMessage forwarded =
              new SDKTYPELIBLib.Extension.InterModuleCommunication.SDKInteractionMessage(
              TcpCommunication.BaseConverter.DeserializeString(message, ref currPos),
              TcpCommunication.BaseConverter.DeserializeString(message, ref currPos),
              TcpCommunication.BaseConverter.DeserializeString(message, ref currPos),
              TcpCommunication.BaseConverter.DeserializeString(message, ref currPos),
              TcpCommunication.BaseConverter.DeserializeString(message, ref currPos),
              status);

            if (null != mediator)
            {
              mediator.SendMessage(forwarded);
            }
            else
            {
              status.Status = SDKTYPELIBLib.enumSDKAsyncStatus.SDKAsyncStatusFailed;
            }

            // A result object is sent as its BinaryFormatter bytes; a missing result is sent as
            // null.
            MemoryStream result = null;
            if (null != status.Result)
            {
              result = new MemoryStream();
              new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter().Serialize(result, status.Result);
            }

            // Reply: status as one byte, then the serialized result.
            SendMessageToHost(
              TcpCommunication.BaseConverter.MessageHeader(message),
              TcpCommunication.BaseConverter.SerializeUInt8((byte)status.Status),
              TcpCommunication.BaseConverter.SerializeObject((null == result) ? null : result.ToArray()));
          }
          break;

        // ignored messages
        case TcpMessageType.Undefined:
          break;

        // Keep-alive messages, like Undefined ones, need no action.
        case TcpMessageType.KeepAlive:
          break;

        default:
          // Any other type is only logged; a caller waiting for such a message is not released by
          // this path.
          Log("Unhandled message type : " + mType.ToString());
          break;
      }
    }
    #endregion

    #region Object administration

    /// <summary>
    /// This is guarded by a lock because callbacks arrive on the TCP receive thread while tool
    /// calls register handlers.
    /// </summary>
    private int AddLocalObject(
      object localObject)
    {
      // A null object is never registered and yields id 0. Receivers treat 0 as "no callback".
      int localObjectId = 0;

      if (null != localObject)
      {
        lock (this._localObjects)
        {
          // Example: with last id 4 and id 5 still registered, the loop tries 5, finds it taken
          // and returns 6. Past int.MaxValue the increment wraps to int.MinValue in unchecked
          // arithmetic, so ids turn negative, and the zero check skips 0 on the way back up.
          do
          {
            // avoid zero value
            this._lastLocalObjectId = ++this._lastLocalObjectId;
          }
          while (this._localObjects.ContainsKey(_lastLocalObjectId) || 0 == this._lastLocalObjectId);

          localObjectId = this._lastLocalObjectId;

          // The loop has already ruled out an existing key, so Add cannot fail on a duplicate.
          this._localObjects.Add(this._lastLocalObjectId, localObject);
        }
      }
      return localObjectId;
    }

    /// <summary>
    /// Hashtable returns null for a missing key, so an unknown or already removed id yields null
    /// rather than an exception.
    /// </summary>
    private object GetLocalObject(
      int localObjectId)
    {
      object result = null;

      lock (this._localObjects)
      {
        result = this._localObjects[localObjectId];
      }

      return result;
    }

    /// <summary>
    /// Removing an id that is not registered, including 0, changes nothing.
    /// </summary>
    private void RemoveLocalObject(
      int localObjectId)
    {
      lock (this._localObjects)
      {
        if (this._localObjects.ContainsKey(localObjectId))
        {
          this._localObjects.Remove(localObjectId);
        }
      }
    }

    /// <summary>
    /// Registers an object under an id chosen by the caller; Hashtable.Add throws ArgumentException
    /// when that id is already present.
    /// </summary>
    public void AddRemoteObject(
      int remoteObjectId,
      object remoteObject)
    {
      lock (this._remoteObjects)
      {
        this._remoteObjects.Add(
          remoteObjectId,
          remoteObject);
      }
    }

    /// <summary>
    /// Returns null for an id that is not registered.
    /// </summary>
    private object GetRemoteObject(
      int remoteObjectId)
    {
      object result = null;

      lock (this._remoteObjects)
      {
        result = this._remoteObjects[remoteObjectId];
      }

      return result;
    }

    private void RemoveRemoteObject(
      int remoteObjectId)
    {
      lock (this._remoteObjects)
      {
        if (this._remoteObjects.ContainsKey(remoteObjectId))
        {
          this._remoteObjects.Remove(remoteObjectId);
        }
      }
    }

    /// <summary>
    /// The handler is found by attribute, on/offline index and delegate, so StopObserve can release
    /// the handler registered by StartObserve.
    /// </summary>
    private int FindCallBackInRemoteObjects(
        int attr,
        Types.eOnOfflineIdx enOnOffline,
        Types.tObserverCallBack observer)
    {
      // 0 is returned when no observer host matches; Hashtable enumeration order is unspecified,
      // so with two identical registrations which id is found first is not fixed.
      int localObjectId = 0;

      lock (this._localObjects)
      {
        foreach (int k in this._localObjects.Keys)
        {
          TObserverCallBackHost callbackHost = this._localObjects[k] as TObserverCallBackHost;
          if (null != callbackHost &&
            callbackHost.IsIdentical(attr, enOnOffline, observer))
          {
            localObjectId = k;
            break;
          }
        }
      }
      return localObjectId;
    }
    #endregion

    #region ISendMessage implementation
    /// <summary>
    /// This is the single send path. Any send failure records error 10002 and tears the proxy down.
    /// Null or empty input is ignored.
    /// </summary>
    public void SendMessageToHost(
      params byte[][] dataBlocks)
    {
      // The field is copied once, so the null test and the Send use the same server even if
      // ShutDown clears the field meanwhile.
      TcpClientServer tc = this._server;
      if (null != tc &&
        null != dataBlocks &&
        0 < dataBlocks.Length)
      {
        // In this assembly it cannot be determined from which thread a message is send.
        // It has to be assumed that it could be also the main thread.
        if (null != dataBlocks[0] &&
            6 <= dataBlocks[0].Length)
        {
          // The second header byte is forced to 1 on every outgoing message that carries a full
          // header, because the sending thread is unknown and may be the main thread. Blocks
          // shorter than six bytes are left untouched.
          dataBlocks[0][1] = 1;
        }

        if (!tc.Send(this._connectionId, dataBlocks))
        {
          // Shutdown because of broken connection (not caused by ordered shutdown)
          this._errorCode = 10002;
          this._errorMessage = "Failed to send to Device Driver";
          this.ShutDown();
          // Waiters are released after ShutDown has cleared _alive, so woken callers see the proxy
          // as dead.
          this._waitPool.TriggerAll();
        }
      }
    }
    #endregion

    #region IDeviceDriver implementation
    /// <summary>
    /// Sends the data under the given message type and returns the host's boolean answer, or false
    /// when offline or when no reply arrives. ReadPersistency and the ISDKModule overload both
    /// route through here, so both overwrite the cache.
    /// </summary>
    public bool SetPersistentData(
      object varData,
      TcpMessageType messageType)
    {
      bool bSuccess = false;
      // The cache is updated before sending, so GetPersistentData can still return the last data
      // after the connection is lost.
      this._persistentDataCache = varData;

      if (this._alive)
      {
        int replyId = this._waitPool.Alloc();

        this.SendMessageToHost(
          TcpCommunication.BaseConverter.SerializeMessageType(messageType),
          TcpCommunication.BaseConverter.SerializePriority(TcpCommunication.BaseConverter.Priority.Normal),
          TcpCommunication.BaseConverter.SerializeReplyId(replyId),
          TcpCommunication.BaseConverter.SerializeObject(varData));

        // The reply bytes, or null when the wait ended without one.
        byte[] response = this._waitPool.WaitFinal(replyId);
        // Replies start with a six-byte header of message type, priority and reply id. The payload
        // is read from offset 6, so changing the header layout in BaseConverter breaks every reply
        // parser in this class.
        int currPos = 6;

        if (null != response)
        {
          bSuccess = TcpCommunication.BaseConverter.DeserializeBool(response, ref currPos);
        }
      }
      return bSuccess;
    }

    /// <summary>
    /// Asks the host for persistent data under the given message type and keeps the cache in step
    /// with the answer. Example: if the link drops during the wait, _alive is false afterwards and
    /// the value last cached by SetPersistentData or an earlier successful read is returned.
    /// </summary>
    public object GetPersistentData(
      TcpMessageType messageType)
    {
      // The cache starts as an empty byte array, so a dead proxy never returns null from here.
      object result = this._persistentDataCache;

      if (this._alive)
      {
        int replyId = this._waitPool.Alloc();

        this.SendMessageToHost(
          TcpCommunication.BaseConverter.SerializeMessageType(messageType),
          TcpCommunication.BaseConverter.SerializePriority(TcpCommunication.BaseConverter.Priority.Normal),
          TcpCommunication.BaseConverter.SerializeReplyId(replyId));

        byte[] response = this._waitPool.WaitFinal(replyId);
        int currPos = 6;

        if (null != response)
        {
          result = TcpCommunication.BaseConverter.DeserializeObject(response, ref currPos);
        }
      }

      // _alive is tested again after the wait. If the link broke during the request, the possibly
      // invalid reply is discarded and the cached data is returned.
      if (this._alive)
      {
        this._persistentDataCache = result;
      }
      else
      {
        result = this._persistentDataCache;
      }

      return result;
    }

    #region ISimpleObserve implementation
    /// <summary>
    /// The observer is wrapped in a TObserverCallBackHost and registered while the arguments are
    /// built, so its id travels in the request and the host's notifications can be dispatched. The
    /// reply carries attribute flags, parameter flags and the current value, in that order.
    /// </summary>
    public Types.IAttributeValueBase StartObserve(
      int attr,
      Types.eOnOfflineIdx enOnOffline,
      Types.tObserverCallBack observer,
      out Types.tAttributeFlags enAttrflags,
      out Types.tParamFlags enParamflags)
    {
      Types.IAttributeValueBase result = null;

      if (this._alive)
      {
        int replyId = this._waitPool.Alloc();

        this.SendMessageToHost(
          TcpCommunication.BaseConverter.SerializeMessageType(TcpMessageType.ISimpleObserveStartObserve),
          TcpCommunication.BaseConverter.SerializePriority(TcpCommunication.BaseConverter.Priority.Normal),
          TcpCommunication.BaseConverter.SerializeReplyId(replyId),
          TcpCommunication.BaseConverter.SerializeInt32(attr),
          TcpCommunication.BaseConverter.SerializeInt8((sbyte)enOnOffline),
          TcpCommunication.BaseConverter.SerializeInt32(
          AddLocalObject(
          new TObserverCallBackHost(attr, enOnOffline, observer))));

        byte[] response = this._waitPool.WaitFinal(replyId);
        int currPos = 6;
        // Out parameters must be assigned on every path, so they start at 0 and keep it when no
        // reply arrives.
        enAttrflags = 0;
        enParamflags = 0;

        if (null != response)
        {
#pragma warning disable 612, 618
          enAttrflags = (Types.tAttributeFlags)TcpCommunication.BaseConverter.DeserializeInt32(response, ref currPos);
          enParamflags = (Types.tParamFlags)TcpCommunication.BaseConverter.DeserializeInt32(response, ref currPos);
#pragma warning restore 612, 618

          result = CAttributeValueBase.Deserialize(response, ref currPos);
        }
      }
      else
      {
        enAttrflags = 0;
        enParamflags = 0;

        // When the proxy is dead, the observer is called once with a null value so the caller is
        // not left waiting for data.
        if (null != observer)
        {
          // No handler is registered on this path, so a later StopObserve has nothing to release.
          observer.Invoke(null, 0, 0, attr, enOnOffline);
        }
      }
      return result;
    }

    /// <summary>
    /// Requests a single read of the attribute without registering a handler; the reply layout
    /// matches StartObserve.
    /// </summary>
    public Types.IAttributeValueBase TriggerObserve(
      int attr,
      Types.eOnOfflineIdx onOffline,
      out Types.tAttributeFlags enAttrflags,
      out Types.tParamFlags enParamflags)
    {
      Types.IAttributeValueBase result = null;

      if (this._alive)
      {
        int replyId = this._waitPool.Alloc();

        this.SendMessageToHost(
          TcpCommunication.BaseConverter.SerializeMessageType(TcpMessageType.ISimpleObserveTriggerObserve),
          TcpCommunication.BaseConverter.SerializePriority(TcpCommunication.BaseConverter.Priority.Normal),
          TcpCommunication.BaseConverter.SerializeReplyId(replyId),
          TcpCommunication.BaseConverter.SerializeInt32(attr),
          TcpCommunication.BaseConverter.SerializeInt8((sbyte)onOffline));

        byte[] response = this._waitPool.WaitFinal(replyId);
        int currPos = 6;
        enAttrflags = 0;
        enParamflags = 0;

        if (null != response)
        {
#pragma warning disable 612, 618
          enAttrflags = (Types.tAttributeFlags)TcpCommunication.BaseConverter.DeserializeInt32(response, ref currPos);
          enParamflags = (Types.tParamFlags)TcpCommunication.BaseConverter.DeserializeInt32(response, ref currPos);
#pragma warning restore 612, 618

          result = CAttributeValueBase.Deserialize(response, ref currPos);
        }
      }
      else
      {
        enAttrflags = 0;
        enParamflags = 0;
      }
      return result;
    }

    /// <summary>
    /// The interface overload taking an observer returns no value and zero flags without contacting
    /// the host.
    /// </summary>
    Types.IAttributeValueBase DeviceDriverAccess.ISimpleObserve.TriggerObserve(
      int attr,
      Types.eOnOfflineIdx onOffline,
      Types.tObserverCallBack observer,
      out Types.tAttributeFlags enAttrflags,
      out Types.tParamFlags enParamflags)
    {
      enAttrflags = (Types.tAttributeFlags)0;
      enParamflags = (Types.tParamFlags)0;
      return null;
    }

    /// <summary>
    /// Offline, nothing is sent, and any observer host registered earlier stays in the table until
    /// ShutDown clears it.
    /// </summary>
    public void StopObserve(
      int attr,
      Types.eOnOfflineIdx onOffline,
      Types.tObserverCallBack observer)
    {
      if (this._alive)
      {
        // Despite its name, this searches the local callback table. If no matching observer is
        // found, id 0 is sent and the remove is a no-op.
        int localObjectId = FindCallBackInRemoteObjects(
          attr,
          onOffline,
          observer);

        int replyId = this._waitPool.Alloc();

        this.SendMessageToHost(
          TcpCommunication.BaseConverter.SerializeMessageType(TcpMessageType.ISimpleObserveStopObserve),
          TcpCommunication.BaseConverter.SerializePriority(TcpCommunication.BaseConverter.Priority.Normal),
          TcpCommunication.BaseConverter.SerializeReplyId(replyId),
          TcpCommunication.BaseConverter.SerializeInt32(attr),
          TcpCommunication.BaseConverter.SerializeInt8((sbyte)onOffline),
          TcpCommunication.BaseConverter.SerializeInt32(localObjectId));

        this._waitPool.WaitFinal(replyId);

        // The handler is removed only after the host has confirmed the stop, so callbacks still in
        // flight can be dispatched.
        this.RemoveLocalObject(localObjectId);
      }
    }

    /// <summary>
    /// Execute the method defined by the given menu item.
    /// </summary>
    /// <param name="item">DD Item defining method to be executed</param>
    /// <param name="idx">OnOffline</param>
    /// <param name="callback">Call back interface; parameter can be NULL</param>
    public void MethodMenuItemExecute(
      int item,
      Types.eOnOfflineIdx idx,
      Types.tMethodExecCallBack callback)
    {
      if (this._alive)
      {
        int replyId = this._waitPool.Alloc();

        // The object from GetTMethodExecCallBack is registered and its id sent, or 0 if it is
        // null. The wait covers only the acknowledgement; completion arrives later as a
        // TMethodExecCallBack message, which invokes the callback and unregisters the handler.
        this.SendMessageToHost(
          TcpCommunication.BaseConverter.SerializeMessageType(TcpMessageType.IControlManagementMethodMenuItemExecute),
          TcpCommunication.BaseConverter.SerializePriority(TcpCommunication.BaseConverter.Priority.Normal),
          TcpCommunication.BaseConverter.SerializeReplyId(replyId),
          TcpCommunication.BaseConverter.SerializeInt32(item),
          TcpCommunication.BaseConverter.SerializeInt8((sbyte)idx),
          TcpCommunication.BaseConverter.SerializeInt32(
          this.AddLocalObject(
          TMethodExecCallBackHost.GetTMethodExecCallBack(item, idx, callback))));

        this._waitPool.WaitFinal(replyId);
      }
      else if (null != callback)
      {
        // While dead, the callback is completed at once with Rejected, so callers waiting for
        // completion proceed.
        callback(Types.eMethodExecStatus.Rejected);
      }
    }

    /// <summary>
    /// Get critical data (ENTER).
    ///
    /// Note: ChangeScope may NOT set values of any displayed attribute
    /// because ChangeScope is call back to the same system which
    /// provides observation !
    /// </summary>
    /// <param name="item">DTM Tree Item</param>
    /// <param name="idx">OnOffline</param>
    /// <param name="callback">Call back interface; parameter can be NULL</param>
    public void AnyMenuItemEnterScope(
      int item,
      Types.eOnOfflineIdx idx,
      Types.tChangeScopeCallback callback)
    {
      if (this._alive)
      {
        int replyId = this._waitPool.Alloc();

        // As with the method call, the scope handler is registered here and later invoked and
        // removed by the TChangeScopeCallback message.
        this.SendMessageToHost(
          TcpCommunication.BaseConverter.SerializeMessageType(TcpMessageType.IControlManagementAnyMenuItemEnterScope),
          TcpCommunication.BaseConverter.SerializePriority(TcpCommunication.BaseConverter.Priority.Normal),
          TcpCommunication.BaseConverter.SerializeReplyId(replyId),
          TcpCommunication.BaseConverter.SerializeInt32(item),
          TcpCommunication.BaseConverter.SerializeInt8((sbyte)idx),
          TcpCommunication.BaseConverter.SerializeInt32(
          this.AddLocalObject(
          TChangeScopeCallbackHost.GetTChangeScopeCallback(item, idx, callback))));

        this._waitPool.WaitFinal(replyId);
      }
      else if (null != callback)
      {
        // While dead, scope callers receive Error immediately.
        callback(Types.eChangeScopeStatus.Error);
      }
    }

    /// <summary>
    /// Release critical data (EXIT).
    /// For details see "AnyMenuItemEnterScope"
    /// </summary>
    /// <param name="item">DTM Tree Item</param>
    /// <param name="idx">OnOffline</param>
    /// <param name="callback">Call back interface; parameter can be NULL</param>
    public void AnyMenuItemExitScope(
      int item,
      Types.eOnOfflineIdx idx,
      Types.tChangeScopeCallback callback)
    {
      if (this._alive)
      {
        int replyId = this._waitPool.Alloc();

        // Exit uses the same callback host and dispatch as enter; only the message type differs.
        this.SendMessageToHost(
          TcpCommunication.BaseConverter.SerializeMessageType(TcpMessageType.IControlManagementAnyMenuItemExitScope),
          TcpCommunication.BaseConverter.SerializePriority(TcpCommunication.BaseConverter.Priority.Normal),
          TcpCommunication.BaseConverter.SerializeReplyId(replyId),
          TcpCommunication.BaseConverter.SerializeInt32(item),
          TcpCommunication.BaseConverter.SerializeInt8((sbyte)idx),
          TcpCommunication.BaseConverter.SerializeInt32(
          this.AddLocalObject(
          TChangeScopeCallbackHost.GetTChangeScopeCallback(item, idx, callback))));

        this._waitPool.WaitFinal(replyId);
      }
      else if (null != callback)
      {
        callback(Types.eChangeScopeStatus.Error);
      }
    }

    /// <summary>
    /// Write local variable to device.
    /// </summary>
    /// <param name="item">DD Item to be set</param>
    /// <param name="idx">OnOffline</param>
    /// <param name="value">Value to be set</param>
    /// <param name="callback">Call back interface; parameter can be NULL</param>
    public void ValueMenuItemSetValue(
      int item,
      Types.eOnOfflineIdx idx,
      object value,
      Types.tSetValueCallBack callback)
    {
      if (this._alive)
      {
        // A null callback is sent as id 0, which the host reads as "no callback".
        int callbackId = 0;

        if (null != callback)
        {
          callbackId = this.AddLocalObject(
            new TSetValueCallBackHost(item, idx, callback));
        }

        int replyId = this._waitPool.Alloc();

        // The value is serialized as a generic object ahead of the callback id; the reply only
        // confirms receipt, and the result arrives through the TSetValueCallBack message.
        this.SendMessageToHost(
          TcpCommunication.BaseConverter.SerializeMessageType(TcpMessageType.IControlManagementValueMenuItemSetValue),
          TcpCommunication.BaseConverter.SerializePriority(TcpCommunication.BaseConverter.Priority.Normal),
          TcpCommunication.BaseConverter.SerializeReplyId(replyId),
          TcpCommunication.BaseConverter.SerializeInt32(item),
          TcpCommunication.BaseConverter.SerializeInt8((sbyte)idx),
          TcpCommunication.BaseConverter.SerializeObject(value),
          TcpCommunication.BaseConverter.SerializeInt32(callbackId));

        this._waitPool.WaitFinal(replyId);
      }
      else if (null != callback)
      {
        // Offline, the callback receives a null value, zero flags, the item and the index at once.
        callback(null, 0, item, idx);
      }
    }
    #endregion /*ISimpleObserve implementation*/

    #region IDriverManagement implementation
    /// <summary>
    /// Blocks until the host acknowledges; the reply content is not read.
    /// </summary>
    public void StartDeviceDriver()
    {
      if (this._alive)
      {
        int replyId = this._waitPool.Alloc();

        this.SendMessageToHost(
          TcpCommunication.BaseConverter.SerializeMessageType(TcpMessageType.IDriverManagementStartDeviceDriver),
          TcpCommunication.BaseConverter.SerializePriority(TcpCommunication.BaseConverter.Priority.Normal),
          TcpCommunication.BaseConverter.SerializeReplyId(replyId));

        this._waitPool.WaitFinal(replyId);
      }
    }

    /// <summary>
    /// Sent with reply id 0 and without waiting, so it returns at once even while another call is
    /// blocked on the pool.
    /// </summary>
    public void CancelUpDownload()
    {
      if (this._alive)
      {
        this.SendMessageToHost(
          TcpCommunication.BaseConverter.SerializeMessageType(TcpMessageType.IDriverManagementCancelUpDownload),
          // Immediate: the host is busy with the transfer that this cancels.
          TcpCommunication.BaseConverter.SerializePriority(TcpCommunication.BaseConverter.Priority.Immediate),
          TcpCommunication.BaseConverter.SerializeReplyId(0));
      }
    }

    /// <summary>
    /// Goes through SetPersistentData, so the data also replaces the persistent data cache.
    /// </summary>
    public bool ReadPersistency(
      object Data)
    {
      return this.SetPersistentData(Data, TcpMessageType.IDriverManagementReadPersistency);
    }

    public bool PerformUploadFromDevice(
      bool CopyToOffline)
    {
      return false;  // obsolete interface function
    }
    /// <summary>
    /// The explicit interface form forwards to the host. The public overload with a flag always
    /// returns false.
    /// </summary>
    bool DeviceDriverAccess.IDriverManagement.PerformUploadFromDevice()
    {
      bool bSuccess = false;

      if (this._alive)
      {
        int replyId = this._waitPool.Alloc();

        this.SendMessageToHost(
          TcpCommunication.BaseConverter.SerializeMessageType(TcpMessageType.IDriverManagementPerformUploadFromDevice),
          TcpCommunication.BaseConverter.SerializePriority(TcpCommunication.BaseConverter.Priority.Normal),
          TcpCommunication.BaseConverter.SerializeReplyId(replyId));

        byte[] response = this._waitPool.WaitFinal(replyId);
        int currPos = 6;

        if (null != response)
        {
          bSuccess = TcpCommunication.BaseConverter.DeserializeBool(response, ref currPos);
        }
      }
      return bSuccess;
    }

    /// <summary>
    /// Blocks until the host acknowledges; the reply content is not read.
    /// </summary>
    public void StopDeviceDriver()
    {
      if (this._alive)
      {
        int replyId = this._waitPool.Alloc();

        this.SendMessageToHost(
          TcpCommunication.BaseConverter.SerializeMessageType(TcpMessageType.IDriverManagementStopDeviceDriver),
          TcpCommunication.BaseConverter.SerializePriority(TcpCommunication.BaseConverter.Priority.Normal),
          TcpCommunication.BaseConverter.SerializeReplyId(replyId));

        this._waitPool.WaitFinal(replyId);
      }
    }

    /// <summary>
    /// Returns the host's boolean answer, or false when offline or when no reply arrives.
    /// </summary>
    public bool PerformDownloadToDevice()
    {
      bool bSuccess = false;

      if (this._alive)
      {
        int replyId = this._waitPool.Alloc();

        this.SendMessageToHost(
          TcpCommunication.BaseConverter.SerializeMessageType(TcpMessageType.IDriverManagementPerformDownloadToDevice),
          TcpCommunication.BaseConverter.SerializePriority(TcpCommunication.BaseConverter.Priority.Normal),
          TcpCommunication.BaseConverter.SerializeReplyId(replyId));

        byte[] response = this._waitPool.WaitFinal(replyId);
        int currPos = 6;

        if (null != response)
        {
          bSuccess = TcpCommunication.BaseConverter.DeserializeBool(response, ref currPos);
        }
      }
      return bSuccess;
    }

    /// <summary>
    /// Like CancelUpDownload it sends reply id 0 and does not wait, but at Normal priority.
    /// </summary>
    public void StopTransactionCreation()
    {
      if (this._alive)
      {
        this.SendMessageToHost(
          TcpCommunication.BaseConverter.SerializeMessageType(TcpMessageType.IDriverManagementStopTransactionCreation),
          TcpCommunication.BaseConverter.SerializePriority(TcpCommunication.BaseConverter.Priority.Normal),
          TcpCommunication.BaseConverter.SerializeReplyId(0));

      }
    }

    /// <summary>
    /// Goes through GetPersistentData, so the created data becomes the cached persistent data and
    /// the cache is what comes back when offline.
    /// </summary>
    public object CreatePersistency()
    {
      return this.GetPersistentData(TcpMessageType.IDriverManagementCreatePersistency);
    }

    /// <summary>
    /// These members have empty bodies and send nothing to the host.
    /// </summary>
    public void TransactionEnd(object s)
    {
    }

    public void SingleStep()
    {
    }

    public void BreakPoint()
    {
    }

    public void Modify()
    {
    }

    public void Query()
    {
    }

    public void Continue()
    {
    }
    #endregion /*IDriverManagement implementation*/

    #region IAttributeIDTable implementation
    /// <summary>
    /// Each device type getter sends one request and waits; offline it returns its default without
    /// sending, 0 for numbers and the empty string for text.
    /// </summary>
    public uint ManufacturerId
    {
      get
      {
        uint result = 0;

        if (this._alive)
        {
          int replyId = this._waitPool.Alloc();

          this.SendMessageToHost(
            TcpCommunication.BaseConverter.SerializeMessageType(TcpMessageType.IDeviceTypeManufacturerId),
            TcpCommunication.BaseConverter.SerializePriority(TcpCommunication.BaseConverter.Priority.Normal),
            TcpCommunication.BaseConverter.SerializeReplyId(replyId));

          // Catalogue getters use Low priority. The typed Wait helpers parse the reply body.
          result = this._waitPool.WaitUInt32(replyId);
        }
        return result;
      }
    }

    public string ClassificationName
    {
      get
      {
        string result = string.Empty;

        if (this._alive)
        {
          int replyId = this._waitPool.Alloc();

          this.SendMessageToHost(
            TcpCommunication.BaseConverter.SerializeMessageType(TcpMessageType.IDeviceTypeClassificationName),
            TcpCommunication.BaseConverter.SerializePriority(TcpCommunication.BaseConverter.Priority.Normal),
            TcpCommunication.BaseConverter.SerializeReplyId(replyId));

          // Nothing is cached, so every read of a property is a full host round trip.
          result = this._waitPool.WaitString(replyId);
        }
        return result;
      }
    }

    public string SubDeviceType
    {
      get
      {
        string result = string.Empty;

        if (this._alive)
        {
          int replyId = this._waitPool.Alloc();

          this.SendMessageToHost(
            TcpCommunication.BaseConverter.SerializeMessageType(TcpMessageType.IDeviceTypeSubDeviceType),
            TcpCommunication.BaseConverter.SerializePriority(TcpCommunication.BaseConverter.Priority.Normal),
            TcpCommunication.BaseConverter.SerializeReplyId(replyId));

          result = this._waitPool.WaitString(replyId);
        }
        return result;
      }
    }

    public string VendorName
    {
      get
      {
        string result = string.Empty;

        if (this._alive)
        {
          int replyId = this._waitPool.Alloc();

          this.SendMessageToHost(
            TcpCommunication.BaseConverter.SerializeMessageType(TcpMessageType.IDeviceTypeVendorName),
            TcpCommunication.BaseConverter.SerializePriority(TcpCommunication.BaseConverter.Priority.Normal),
            TcpCommunication.BaseConverter.SerializeReplyId(replyId));

          result = this._waitPool.WaitString(replyId);
        }
        return result;
      }
    }

    public string Information
    {
      get
      {
        string result = string.Empty;

        if (this._alive)
        {
          int replyId = this._waitPool.Alloc();

          this.SendMessageToHost(
            TcpCommunication.BaseConverter.SerializeMessageType(TcpMessageType.IDeviceTypeInformation),
            TcpCommunication.BaseConverter.SerializePriority(TcpCommunication.BaseConverter.Priority.Normal),
            TcpCommunication.BaseConverter.SerializeReplyId(replyId));

          result = this._waitPool.WaitString(replyId);
        }
        return result;
      }
    }

    public string DeviceName
    {
      get
      {
        string result = string.Empty;

        if (this._alive)
        {
          int replyId = this._waitPool.Alloc();

          this.SendMessageToHost(
            TcpCommunication.BaseConverter.SerializeMessageType(TcpMessageType.IDeviceTypeDeviceName),
            TcpCommunication.BaseConverter.SerializePriority(TcpCommunication.BaseConverter.Priority.Normal),
            TcpCommunication.BaseConverter.SerializeReplyId(replyId));

          result = this._waitPool.WaitString(replyId);
        }
        return result;
      }
    }

    public int ClassificationId
    {
      get
      {
        int result = 0;

        if (this._alive)
        {
          int replyId = this._waitPool.Alloc();

          this.SendMessageToHost(
            TcpCommunication.BaseConverter.SerializeMessageType(TcpMessageType.IDeviceTypeClassificationId),
            TcpCommunication.BaseConverter.SerializePriority(TcpCommunication.BaseConverter.Priority.Normal),
            TcpCommunication.BaseConverter.SerializeReplyId(replyId));

          // The only signed numeric getter, hence WaitInt32 where the others use WaitUInt32.
          result = this._waitPool.WaitInt32(replyId);
        }
        return result;
      }
    }

    public uint DeviceTypeId
    {
      get
      {
        uint result = 0;

        if (this._alive)
        {
          int replyId = this._waitPool.Alloc();

          this.SendMessageToHost(
            TcpCommunication.BaseConverter.SerializeMessageType(TcpMessageType.IDeviceTypeDeviceTypeId),
            TcpCommunication.BaseConverter.SerializePriority(TcpCommunication.BaseConverter.Priority.Normal),
            TcpCommunication.BaseConverter.SerializeReplyId(replyId));

          result = this._waitPool.WaitUInt32(replyId);
        }
        return result;
      }
    }

    public uint DDRevisionId
    {
      get
      {
        uint result = 0;

        if (this._alive)
        {
          int replyId = this._waitPool.Alloc();

          this.SendMessageToHost(
            TcpCommunication.BaseConverter.SerializeMessageType(TcpMessageType.IDeviceTypeDDRevisionId),
            TcpCommunication.BaseConverter.SerializePriority(TcpCommunication.BaseConverter.Priority.Normal),
            TcpCommunication.BaseConverter.SerializeReplyId(replyId));

          result = this._waitPool.WaitUInt32(replyId);
        }
        return result;
      }
    }

    public System.DateTime CompileDate
    {
      get
      {
        // When dead, the result is the zero DateTime of tick 0.
        System.DateTime result = new System.DateTime(0);

        if (this._alive)
        {
          int replyId = this._waitPool.Alloc();

          this.SendMessageToHost(
            TcpCommunication.BaseConverter.SerializeMessageType(TcpMessageType.IDeviceTypeCompileDate),
            TcpCommunication.BaseConverter.SerializePriority(TcpCommunication.BaseConverter.Priority.Normal),
            TcpCommunication.BaseConverter.SerializeReplyId(replyId));

          byte[] response = this._waitPool.WaitFinal(replyId);
          int currPos = 6;

          if (null != response)
          {
            // Parsed from offset 6; without a reply the tick-0 value stays.
            result = TcpCommunication.BaseConverter.DeserializeDateTime(response, ref currPos);
          }
        }
        return result;
      }
    }

    public uint DeviceRevisionId
    {
      get
      {
        uint result = 0;

        if (this._alive)
        {
          int replyId = this._waitPool.Alloc();

          this.SendMessageToHost(
            TcpCommunication.BaseConverter.SerializeMessageType(TcpMessageType.IDeviceTypeDeviceRevisionId),
            TcpCommunication.BaseConverter.SerializePriority(TcpCommunication.BaseConverter.Priority.Normal),
            TcpCommunication.BaseConverter.SerializeReplyId(replyId));

          result = this._waitPool.WaitUInt32(replyId);
        }
        return result;
      }
    }

    public string DeviceTypeVersion
    {
      get
      {
        string result = string.Empty;

        if (this._alive)
        {
          int replyId = this._waitPool.Alloc();

          this.SendMessageToHost(
            TcpCommunication.BaseConverter.SerializeMessageType(TcpMessageType.IDeviceTypeDeviceTypeVersion),
            TcpCommunication.BaseConverter.SerializePriority(TcpCommunication.BaseConverter.Priority.Normal),
            TcpCommunication.BaseConverter.SerializeReplyId(replyId));

          result = this._waitPool.WaitString(replyId);
        }
        return result;
      }
    }

    /// <summary>
    /// One cached catalogue entry; a null Name and an Unknown Kind mark the parts not yet learned.
    /// </summary>
    private class TLOInfo
    {
      public short Id;
      public Types.eTLOKind Kind;
      public string Name;

      public bool IsNameEmpty
      {
        get
        {
          // Null and the empty string are both treated as "no name".
          return (null == Name) || (string.Empty == Name);
        }
      }

      public bool IsKindUnknown
      {
        get
        {
          return Types.eTLOKind.Unknown == Kind;
        }
      }
    };

    /// <summary>
    /// Caches TLO ids, names and kinds so repeated lookups skip the host. Entries are indexed by id
    /// and, once a name is known, also by name; both tables share the same TLOInfo objects and one
    /// lock guards them.
    /// </summary>
    private class TLOInfoCache
    {
      private readonly Hashtable _tloNameToInfoMapping = new Hashtable();
      private readonly Hashtable _tloIdToInfoMapping = new Hashtable();
      private readonly object _tloInfoSyncObject = new object();

      /// <summary>
      /// tloName must not be null, since Hashtable rejects a null key.
      /// </summary>
      public TLOInfo GetInfo(
        string tloName)
      {
        TLOInfo result = null;

        lock (this._tloInfoSyncObject)
        {
          result = this._tloNameToInfoMapping[tloName] as TLOInfo;
        }
        return result;
      }

      /// <summary>
      /// The key is boxed as a short, matching how SetInfo stores it; a boxed int of the same value
      /// would not be found, because boxed short and int are never equal.
      /// </summary>
      public TLOInfo GetInfo(
        short tloId)
      {
        TLOInfo result = null;

        lock (this._tloInfoSyncObject)
        {
          result = this._tloIdToInfoMapping[tloId] as TLOInfo;
        }
        return result;
      }

      /// <summary>
      /// Used by GetTLOId and GetTLOName, which learn a name without a kind.
      /// </summary>
      public void SetInfo
        (short tloId,
         string tloName)
      {
        SetInfo(tloId, tloName, Types.eTLOKind.Unknown);
      }

      /// <summary>
      /// Used by GetTLOKind, which learns a kind without a name.
      /// </summary>
      public void SetInfo
        (short tloId,
         Types.eTLOKind tloKind)
      {
        SetInfo(tloId, null, tloKind);
      }

      public void SetInfo
        (short tloId,
         string tloName,
         Types.eTLOKind tloKind)
      {
        TLOInfo info = new TLOInfo();
        info.Id = tloId;
        info.Name = tloName;
        info.Kind = tloKind;

        // The freshly built info is discarded and replaced by the entry already stored for the id.
        // Existing entries are only filled in, never overwritten: the kind is set only while it is
        // Unknown, and the name only while it is empty.
        lock (this._tloInfoSyncObject)
        {
          info = this._tloIdToInfoMapping[tloId] as TLOInfo;
          if (null == info)
          {
            info = new TLOInfo();
            info.Id = tloId;
            info.Name = null;
            info.Kind = Types.eTLOKind.Unknown;

            this._tloIdToInfoMapping[tloId] = info;
          }

          // Example: SetInfo(7, "A") followed by SetInfo(7, kind K) gives entry 7 the name A and
          // kind K; a later SetInfo(7, "B") keeps A and adds no index for B.
          if (info.IsKindUnknown &&
            (Types.eTLOKind.Unknown != tloKind))
          {
            info.Kind = tloKind;
          }

          if (info.IsNameEmpty &&
             (null != tloName) &&
             (0 < tloName.Length))
          {
            info.Name = tloName;

            // The name index is added only when a name first becomes known, so both tables point
            // at the same TLOInfo instance.
            this._tloNameToInfoMapping[tloName] = info;
          }
        }
      }
    };

    private readonly TLOInfoCache _tloInfoCache = new TLOInfoCache();

    /// <summary>
    /// Returns a cached kind when known; otherwise asks the host, reads the kind as an 8-bit value
    /// and caches any result but Unknown. Offline and uncached, the result is Unknown.
    /// </summary>
    public Types.eTLOKind GetTLOKind(
      short TLO)
    {
      Types.eTLOKind result = Types.eTLOKind.Unknown;

      TLOInfo info = this._tloInfoCache.GetInfo(TLO);
      if (null != info &&
          !info.IsKindUnknown)
      {
        result = info.Kind;
      }
      else if (this._alive)
      {
        int replyId = this._waitPool.Alloc();

        this.SendMessageToHost(
          TcpCommunication.BaseConverter.SerializeMessageType(TcpMessageType.IAttributeIDTableGetTLOKind),
          TcpCommunication.BaseConverter.SerializePriority(TcpCommunication.BaseConverter.Priority.Normal),
          TcpCommunication.BaseConverter.SerializeReplyId(replyId),
          TcpCommunication.BaseConverter.SerializeInt16(TLO));

        byte[] response = this._waitPool.WaitFinal(replyId);
        int currPos = 6;

        if (null != response)
        {
          result = (Types.eTLOKind)
            TcpCommunication.BaseConverter.DeserializeInt8(
            response,
            ref currPos);
        }

        // Unknown results are not cached, so a later call asks the host again.
        if (Types.eTLOKind.Unknown != result)
        {
          this._tloInfoCache.SetInfo(TLO, result);
        }
      }
      return result;
    }

    /// <summary>
    /// Offline and uncached, the result is 0.
    /// </summary>
    public short GetTLOId(
      string TLOName)
    {
      short result = 0;

      // The name lookup returns the cached id even if the kind is still unknown. Only the id is
      // needed here.
      TLOInfo info = this._tloInfoCache.GetInfo(TLOName);
      if (null != info)
      {
        result = info.Id;
      }
      else if (this._alive)
      {
        int replyId = this._waitPool.Alloc();

        this.SendMessageToHost(
          TcpCommunication.BaseConverter.SerializeMessageType(TcpMessageType.IAttributeIDTableGetTLOId),
          TcpCommunication.BaseConverter.SerializePriority(TcpCommunication.BaseConverter.Priority.Normal),
          TcpCommunication.BaseConverter.SerializeReplyId(replyId),
          TcpCommunication.BaseConverter.SerializeString(TLOName));

        byte[] response = this._waitPool.WaitFinal(replyId);
        int currPos = 6;

        if (null != response)
        {
          result = TcpCommunication.BaseConverter.DeserializeInt16(response, ref currPos);
        }

        // Id 0 is treated as "not found" and is not cached.
        if (0 != result)
        {
          // If this id is already cached under another name, SetInfo keeps that name and does not
          // index this one, so later lookups by this name ask the host again.
          this._tloInfoCache.SetInfo(result, TLOName);
        }
      }
      return result;
    }

    /// <summary>
    /// Offline and uncached it returns the empty string; a null or empty host answer is returned
    /// but not cached.
    /// </summary>
    public string GetTLOName(
      short TLO)
    {
      string result = string.Empty;

      TLOInfo info = this._tloInfoCache.GetInfo(TLO);
      if (null != info &&
          !info.IsNameEmpty)
      {
        result = info.Name;
      }
      else if (this._alive)
      {
        int replyId = this._waitPool.Alloc();

        this.SendMessageToHost(
          TcpCommunication.BaseConverter.SerializeMessageType(TcpMessageType.IAttributeIDTableGetTLOName),
          TcpCommunication.BaseConverter.SerializePriority(TcpCommunication.BaseConverter.Priority.Normal),
          TcpCommunication.BaseConverter.SerializeReplyId(replyId),
          TcpCommunication.BaseConverter.SerializeInt16(TLO));

        byte[] response = this._waitPool.WaitFinal(replyId);
        int currPos = 6;

        if (null != response)
        {
          result = TcpCommunication.BaseConverter.DeserializeString(response, ref currPos);
        }

        if (null != result &&
          0 < result.Length)
        {
          this._tloInfoCache.SetInfo(TLO, result);
        }
      }
      return result;
    }

    /// <summary>
    /// This member returns null. The catalogue is enumerated through GetEnumerator instead.
    /// </summary>
    public IEnumerator GetTLOEnumerator()
    {
      return null;
    }

    public int GetTLOAttributeId(
      short TLO,
      short Attribute)
    {
      // The attribute id is computed locally without asking the host: the TLO goes in the upper 16
      // bits and the attribute is added below. For example, TLO 2 and attribute 5 give 0x00020005
      // = 131077. A negative attribute borrows from the TLO half.
      int result = ((int)TLO << 16) + (int)Attribute;
      // TLO 2 with attribute -1 gives 131071 (0x0001FFFF), and TLO -1 with attribute 0 gives
      // -65536.
      return result;
    }
    #endregion /*IAttributeIDTable implementation*/

    #region ISDKModule implementation
    /// <summary>
    /// Bus id as a string and status as 8 bits; blocks until the host acknowledges.
    /// </summary>
    public void OnConnectionStatusChange(
      string BusID,
      SDKTYPELIBLib.enumSDKConnectionState iStatus)
    {
      if (this._alive)
      {
        int replyId = this._waitPool.Alloc();

        this.SendMessageToHost(
          TcpCommunication.BaseConverter.SerializeMessageType(TcpMessageType.ISDKModuleOnConnectionStatusChange),
          TcpCommunication.BaseConverter.SerializePriority(TcpCommunication.BaseConverter.Priority.Normal),
          TcpCommunication.BaseConverter.SerializeReplyId(replyId),
          TcpCommunication.BaseConverter.SerializeString(BusID),
          TcpCommunication.BaseConverter.SerializeInt8((sbyte)iStatus));

        this._waitPool.WaitFinal(replyId);
      }
    }

    public void UnlockGUI()
    {
      if (this._alive)
      {
        int replyId = this._waitPool.Alloc();

        this.SendMessageToHost(
          TcpCommunication.BaseConverter.SerializeMessageType(TcpMessageType.ISDKModuleUnlockGUI),
          TcpCommunication.BaseConverter.SerializePriority(TcpCommunication.BaseConverter.Priority.Normal),
          TcpCommunication.BaseConverter.SerializeReplyId(replyId));

        this._waitPool.WaitFinal(replyId);
      }
    }

    /// <summary>
    /// The host's answer is read as 8 bits; offline or without a reply the result stays NOT_KNOWN.
    /// </summary>
    public SDKTYPELIBLib.enumSDKQueryDisconnectResult QueryDestroyModule(
      string moduleID)
    {
      SDKTYPELIBLib.enumSDKQueryDisconnectResult result =
        SDKTYPELIBLib.enumSDKQueryDisconnectResult.SDK_QUERY_RESULT_NOT_KNOWN;

      if (this._alive)
      {
        int replyId = this._waitPool.Alloc();

        this.SendMessageToHost(
          TcpCommunication.BaseConverter.SerializeMessageType(TcpMessageType.ISDKModuleQueryDestroyModule),
          TcpCommunication.BaseConverter.SerializePriority(TcpCommunication.BaseConverter.Priority.Normal),
          TcpCommunication.BaseConverter.SerializeReplyId(replyId),
          TcpCommunication.BaseConverter.SerializeString(moduleID));

        byte[] response = this._waitPool.WaitFinal(replyId);
        int currPos = 6;

        if (null != response)
        {
          result = (SDKTYPELIBLib.enumSDKQueryDisconnectResult)
            TcpCommunication.BaseConverter.DeserializeInt8(response, ref currPos);
        }
      }
      return result;
    }

    public void Disconnect()
    {
      if (this._alive)
      {
        // This flag is set before the request is sent, so the Dead state caused by the host
        // closing the link is not reported as a broken connection.
        this._orderedShutdownCalled = true;

        int replyId = this._waitPool.Alloc();

        this.SendMessageToHost(
          TcpCommunication.BaseConverter.SerializeMessageType(TcpMessageType.ISDKModuleDisconnect),
          TcpCommunication.BaseConverter.SerializePriority(TcpCommunication.BaseConverter.Priority.Normal),
          TcpCommunication.BaseConverter.SerializeReplyId(replyId));

        // The host confirms before the local teardown below.
        this._waitPool.WaitFinal(replyId);
      }
      // ShutDown runs even when the proxy is already dead. It is written to tolerate a second
      // call, since _server is nulled and the tables are cleared.
      this.ShutDown();
    }

    /// <summary>
    /// The boolean from the shared method is dropped, since this overload returns nothing.
    /// </summary>
    public void SetPersistentData(
      object varData)
    {
      this.SetPersistentData(varData, TcpMessageType.ISDKModuleSetPersistentData);
    }

    /// <summary>
    /// Same exchange as QueryDestroyModule without a module id, with the same NOT_KNOWN default.
    /// </summary>
    public SDKTYPELIBLib.enumSDKQueryDisconnectResult QueryDisconnect()
    {
      SDKTYPELIBLib.enumSDKQueryDisconnectResult result = SDKTYPELIBLib.enumSDKQueryDisconnectResult.SDK_QUERY_RESULT_NOT_KNOWN;

      if (this._alive)
      {
        int replyId = this._waitPool.Alloc();

        this.SendMessageToHost(
          TcpCommunication.BaseConverter.SerializeMessageType(TcpMessageType.ISDKModuleQueryDisconnect),
          TcpCommunication.BaseConverter.SerializePriority(TcpCommunication.BaseConverter.Priority.Normal),
          TcpCommunication.BaseConverter.SerializeReplyId(replyId));

        byte[] response = this._waitPool.WaitFinal(replyId);
        int currPos = 6;

        if (null != response)
        {
          result = (SDKTYPELIBLib.enumSDKQueryDisconnectResult)TcpCommunication.BaseConverter.DeserializeInt8(response, ref currPos);
        }
      }
      return result;
    }

    /// <summary>
    /// Returns false without contacting the host.
    /// </summary>
    public bool OnIdle(int lCount)
    {
      return false;
    }

    public bool OnPrint(ref object PrintData, int lType)
    {
      return false;  // obsolete interface function
    }

    public object GetModuleKey()
    {
      return null;  // obsolete interface function
    }

    public void Initialize(
      string moduleID,
      int lFunctionId,
      string bstrInitialization,
      SDKTYPELIBLib.ISDKManager pSDKManager)
    {
      // The module id and manager are stored even when dead, so the failure from the constructor
      // can be reported through this manager.
      this._moduleID = moduleID;
      this._sdkManager = pSDKManager;

      if (this._alive)
      {
        int replyId = this._waitPool.Alloc();

        // The SDK manager is registered as a local object and its id sent, so the host's
        // ISDKManager requests can name it in their payload.
        this.SendMessageToHost(
          TcpCommunication.BaseConverter.SerializeMessageType(TcpMessageType.ISDKModuleInitialize),
          TcpCommunication.BaseConverter.SerializePriority(TcpCommunication.BaseConverter.Priority.Normal),
          TcpCommunication.BaseConverter.SerializeReplyId(replyId),
          TcpCommunication.BaseConverter.SerializeString(moduleID),
          TcpCommunication.BaseConverter.SerializeInt32(lFunctionId),
          TcpCommunication.BaseConverter.SerializeString(bstrInitialization),
          TcpCommunication.BaseConverter.SerializeInt32(
          this.AddLocalObject(pSDKManager)));

        this._waitPool.WaitFinal(replyId);
      }
      else
      {
        // Calling ShutDown here while dead is what triggers the deferred error report, since
        // _sdkManager is only now available.
        this.ShutDown();
      }
    }

    /// <summary>
    /// Goes through the shared GetPersistentData, so the answer also refreshes the cache.
    /// </summary>
    public object GetPersistentData()
    {
      return this.GetPersistentData(TcpMessageType.ISDKModuleGetPersistentData);
    }

    /// <summary>
    /// The new language id goes as a string; the call blocks until acknowledged.
    /// </summary>
    public void OnLanguageIDChange(
      string bstrNewLanguageID)
    {
      if (this._alive)
      {
        int replyId = this._waitPool.Alloc();

        this.SendMessageToHost(
          TcpCommunication.BaseConverter.SerializeMessageType(TcpMessageType.ISDKModuleOnLanguageIDChange),
          TcpCommunication.BaseConverter.SerializePriority(TcpCommunication.BaseConverter.Priority.Normal),
          TcpCommunication.BaseConverter.SerializeReplyId(replyId),
          TcpCommunication.BaseConverter.SerializeString(bstrNewLanguageID));

        this._waitPool.WaitFinal(replyId);
      }
    }

    public bool OnFdtPrint(
      ref string xmlDocument)
    {
      return false;  // obsolete interface function
    }

    /// <summary>
    /// Blocks until the host acknowledges; paired with UnlockGUI.
    /// </summary>
    public void LockGUI()
    {
      if (this._alive)
      {
        int replyId = this._waitPool.Alloc();

        this.SendMessageToHost(
          TcpCommunication.BaseConverter.SerializeMessageType(TcpMessageType.ISDKModuleLockGUI),
          TcpCommunication.BaseConverter.SerializePriority(TcpCommunication.BaseConverter.Priority.Normal),
          TcpCommunication.BaseConverter.SerializeReplyId(replyId));

        this._waitPool.WaitFinal(replyId);
      }
    }
    #endregion /*ISDKModule implementation*/

    #region IEnumerable implementation
    /// <summary>
    /// Fetches the device type catalogue and returns an enumerator over a list built from the
    /// reply, or over a single error entry when the proxy is offline; either way the call ends with
    /// Disconnect.
    /// </summary>
    public IEnumerator GetEnumerator()
    {
      IEnumerator enumerator = null;

      if (this._alive)
      {
        int replyId = this._waitPool.Alloc();

        this.SendMessageToHost(
          TcpCommunication.BaseConverter.SerializeMessageType(TcpMessageType.DeviceDriverAccessGetEnumerator),
          TcpCommunication.BaseConverter.SerializePriority(TcpCommunication.BaseConverter.Priority.Normal),
          TcpCommunication.BaseConverter.SerializeReplyId(replyId));

        byte[] response = this._waitPool.WaitFinal(replyId);
        int currPos = 6;

        // Without a reply the count is 0 and an empty list is built, unless the check below
        // replaces it.
        int nElements = (null != response) ? TcpCommunication.BaseConverter.DeserializeInt32(response, ref currPos) : 0;

        ArrayList enumerationList = new ArrayList();

        // Each element is read field by field in a fixed order that must match the host's
        // serialization: id, six strings, int, two uints, date, uint.
        for (int k = 0; k < nElements; ++k)
        {
          enumerationList.Add(
              new TcpCommunication.DeviceType(
              TcpCommunication.BaseConverter.DeserializeUInt32(response, ref currPos),
              TcpCommunication.BaseConverter.DeserializeString(response, ref currPos),
              TcpCommunication.BaseConverter.DeserializeString(response, ref currPos),
              TcpCommunication.BaseConverter.DeserializeString(response, ref currPos),
              TcpCommunication.BaseConverter.DeserializeString(response, ref currPos),
              TcpCommunication.BaseConverter.DeserializeString(response, ref currPos),
              TcpCommunication.BaseConverter.DeserializeString(response, ref currPos),
              TcpCommunication.BaseConverter.DeserializeInt32(response, ref currPos),
              TcpCommunication.BaseConverter.DeserializeUInt32(response, ref currPos),
              TcpCommunication.BaseConverter.DeserializeUInt32(response, ref currPos),
              TcpCommunication.BaseConverter.DeserializeDateTime(response, ref currPos),
              TcpCommunication.BaseConverter.DeserializeUInt32(response, ref currPos)));
        }

        enumerator = enumerationList.GetEnumerator();
      }

      // This is checked again rather than handled in an else branch, because the wait above can
      // end with _alive cleared by a broken connection. In that case the catalogue shows a single
      // error entry instead of nothing.
      if (!this._alive)
      {
        // In case of a broken connection return a list with a device
        // with a description that the Device DTM does not work.
        DeviceDriverProxy.CustomDefinitions cd = new DeviceDriverProxy.CustomDefinitions();
        // For error 10002 the name is the catalogue error device type, the fixed failure text and
        // "(10002)". If ShutDown has already shown the error through an SDK manager, ReportError
        // reset the code and the entry ends with "(0)".
        string deviceName = cd.CatalogErrorDeviceType + " failure. Reinstallation of DTM setup necessary. (" +
          this._errorCode.ToString() + ")";

        ArrayList enumerationList = new ArrayList();

        enumerationList.Add(
          new CDeviceDriver.DeviceType(
          deviceName,
          cd.ManufacturerId,
          cd.ManufacturerName));

        enumerator = enumerationList.GetEnumerator();
      }

      // Enumerating the catalogue always ends the session. After this call every forwarding method
      // falls back to its offline default.
      this.Disconnect();

      // The enumerator walks a list built here, so it stays usable after Disconnect has closed the
      // connection.
      return enumerator;
    }
    #endregion /*IEnumerable implementation*/
    #endregion /*IDeviceDriver implementation*/

    #region ILogger implementation

    /// <summary>
    /// Mirrors the logger's own switch, which Log also checks.
    /// </summary>
    public bool Enabled
    {
      get
      {
        return this._logger.Enabled;
      }
    }

    /// <summary>
    /// Writes only while the logger is enabled; ShutDown uses this for its last lines before
    /// closing the logger.
    /// </summary>
    public void Log(string text)
    {
      if (this._logger.Enabled)
      {
        this._logger.Log(text);
      }
    }
    #endregion
  }
}
