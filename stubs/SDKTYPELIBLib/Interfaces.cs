// Stand-in for the SDK's COM type library (SDKTYPELIBLib), which is not part of the repo. Plain
// interfaces written from the repo's implementers (the GenericUI bridge and SDK module base, the
// driver, the proxy, the host, SDKTYPELIBLib.Extension, TcpCommunication, the NE107 control) and
// callers; only the members they implement or use.
namespace SDKTYPELIBLib
{
    /// <summary>
    /// A module hosted by the SDK manager (UI plug-ins, device drivers, NE107 control).
    /// </summary>
    public interface ISDKModule
    {
        void Initialize(string moduleID, int lFunctionId, string bstrInitialization, ISDKManager pSDKManager);
        void OnConnectionStatusChange(string BusID, enumSDKConnectionState iStatus);
        void OnLanguageIDChange(string bstrNewLanguageID);
        enumSDKQueryDisconnectResult QueryDisconnect();
        enumSDKQueryDisconnectResult QueryDestroyModule(string moduleID);
        void Disconnect();
        void LockGUI();
        void UnlockGUI();
        object GetModuleKey();
        object GetPersistentData();
        void SetPersistentData(object varData);
        bool OnIdle(int lCount);
        bool OnPrint(ref object PrintData, int lType);
        bool OnFdtPrint(ref string xmlDocument);
    }

    /// <summary>
    /// Hands out the SDK module object of a control that is not itself the module.
    /// </summary>
    public interface ISDKModuleProvider
    {
        object GetSDKModuleInterface();
    }

    /// <summary>
    /// The host's manager, handed to each module in Initialize.
    /// </summary>
    public interface ISDKManager
    {
        ISDKDDProcessing DDProcessing { get; }
        ISDKDDInformation DDInformation { get; }
        ISDKCommServer CreateCommunicationObject();
        ISDKDDObjectID GetObjectID(enumSDKAccessType enAccessType, string bstrVarName);
        ISDKObjectObserver GetObjectObserver(ISDKDDObjectID pDDObject);
        void LockGUI();
        void UnlockGUI();
        enumSDKQueryDisconnectResult DestroyModule(string moduleID);
    }

    /// <summary>
    /// Lets a module ask the host to go online or offline.
    /// </summary>
    public interface ISDKOnlineRequest
    {
        void RequestOnlineConnection(string bstrModuleId, bool bRequestsOnlineConnection, ISDKAsyncStatus pAsyncStatus);
    }

    /// <summary>
    /// Dialogs and messages shown by the host for a module.
    /// </summary>
    public interface ISDKUserInteraction
    {
        void ProgressBar(string moduleID, string bstrTitle, short sValue, bool bShow);
        void ErrorMessage(string moduleID, string bstrErrorText);
        bool PrivateDialogEnabled();
    }

    /// <summary>
    /// State of an asynchronous SDK call; the callee sets Status when it progresses or ends.
    /// </summary>
    public interface ISDKAsyncStatus
    {
        object OwnerData { get; set; }
        enumSDKAsyncStatus Status { get; set; }
        string ErrorInformation { get; set; }
        object WorkerData { get; set; }
        object Result { get; set; }
    }

    /// <summary>
    /// Entering, writing and leaving the device description's menus and edit displays.
    /// </summary>
    public interface ISDKDDProcessing
    {
        void StartMenu(ISDKDDObjectID pMenuID, ISDKAsyncStatus pAsyncStatus);
        void EnterMenuObject(ISDKDDObjectID pMenuID, ISDKDDObjectID pElementID, ISDKAsyncStatus pAsyncStatus);
        void ExecuteMenuObject(ISDKDDObjectID pMenuID, ISDKDDObjectID pElementID, object NewValue, ISDKAsyncStatus pAsyncStatus);
        void ExitMenuObject(ISDKDDObjectID pMenuID, ISDKDDObjectID pElementID, ISDKAsyncStatus pAsyncStatus);
        void ExitMenu(ISDKDDObjectID pMenuID, ISDKAsyncStatus pAsyncStatus);
        void StartEditDisplay(ISDKDDObjectID pEditDisplayID, ISDKAsyncStatus pAsyncStatus);
        void EnterEditDisplayObject(ISDKDDObjectID pEditDisplayID, ISDKDDObjectID pElementID, ISDKAsyncStatus pAsyncStatus);
        void ExecuteEditDisplayObject(ISDKDDObjectID pEditDisplayID, ISDKDDObjectID pElementID, object NewValue, ISDKAsyncStatus pAsyncStatus);
        void ExitEditDisplayObject(ISDKDDObjectID pEditDisplayID, ISDKDDObjectID pElementID, ISDKAsyncStatus pAsyncStatus);
        void ExitEditDisplay(ISDKDDObjectID pEditDisplayID, ISDKAsyncStatus pAsyncStatus);
    }

    /// <summary>
    /// Identifies a device description object.
    /// </summary>
    public interface ISDKDDObjectID
    {
        enumSDKAccessType AccessMode { get; set; }
        int ID { get; set; }
    }

    /// <summary>
    /// Facts about the loaded device description.
    /// </summary>
    public interface ISDKDDInformation
    {
        int DeviceID { get; }
        string LanguageIdentifier { get; }
        string DDLVersion { get; }
        string DataPath { get; }
        string CompilationTime { get; }
        int ManufacturerID { get; }
        int DeviceVersion { get; }
    }

    /// <summary>
    /// Device description facts with text descriptions.
    /// </summary>
    public interface ISDKDDInformation3 : ISDKDDInformation
    {
        string DtmDescription { get; }
        string Manufacturer { get; }
    }

    /// <summary>
    /// Hands out observers of one device description object's attributes.
    /// </summary>
    public interface ISDKObjectObserver
    {
        ISDKObserver GetStdAttributeObserver(enumSDKStdAttributeObserver idStdAttributeObserver);
        ISDKObserver GetAttributeObserver(string strProgID);
    }

    /// <summary>
    /// Observes one attribute; Attach returns the handle used by the other calls.
    /// </summary>
    public interface ISDKObserver
    {
        int Attach(int hClient, ISDKObserverCallback pCallback);
        void Enable(int hObserver);
        void Disable(int hObserver);
        void Detach(int hObserver);
    }

    /// <summary>
    /// Receives the new value of an observed attribute.
    /// </summary>
    public interface ISDKObserverCallback
    {
        void Update(int hObserver, object varNewValue);
    }

    /// <summary>
    /// The host's communication channel to the device.
    /// </summary>
    public interface ISDKCommServer
    {
        void AsynchronousTransaction(ISDKAsyncStatus pAsyncStatus, object Data);
    }

    /// <summary>
    /// A client of the communication server.
    /// </summary>
    public interface ISDKCommClient
    {
    }

    /// <summary>
    /// One bus protocol transaction (command, request and reply).
    /// </summary>
    public interface ISDKHProtocol
    {
        int Command { get; set; }
        object RequestData { get; set; }
        object ErrorCode { get; set; }
        object ReplyData { get; set; }
        int DeviceStatus { get; set; }
        int Status { get; set; }
    }

    /// <summary>
    /// One MODBUS protocol transaction.
    /// </summary>
    public interface ISDKMODBUSProtocol
    {
    }

    /// <summary>
    /// A message sent between modules through the host's mediator.
    /// </summary>
    public interface ISDKInteractionMessage
    {
        string SenderModuleId { get; }
        string TargetModuleId { get; }
        string Name { get; }
        string Data { get; }
        string DataSerializationHint { get; }
        ISDKAsyncStatus AsyncStatus { get; }
    }

    /// <summary>
    /// A module that receives inter-module messages.
    /// </summary>
    public interface ISDKInteractionMessageReceiver
    {
        bool ReceiveMessage(ISDKInteractionMessage message);
    }

    /// <summary>
    /// The host's inter-module message hub.
    /// </summary>
    public interface ISDKInteractionMessageMediator
    {
        void SendMessage(ISDKInteractionMessage message);
        void RegisterReceiver(string moduleId, ISDKInteractionMessageReceiver receiver);
        void UnregisterReceiver(string moduleId);
    }

    /// <summary>
    /// What a menu entry needs to start another module.
    /// </summary>
    public interface ISDKMenuModuleInvokeData
    {
        string ParentModuleId { get; }
        string Label { get; }
        bool IsModal { get; }
        string ProgId { get; }
        string InitString { get; }
    }

    /// <summary>
    /// A reference to a device description object by type and name.
    /// </summary>
    public interface ISDKDDObjectReference
    {
        enumSDKDDObjectType Type { get; }
        string Name { get; }
    }

    /// <summary>
    /// A member of a collection or record.
    /// </summary>
    public interface ISDKDDMember
    {
        enumSDKDDObjectType Type { get; }
        string Name { get; }
    }

    /// <summary>
    /// A line type attribute value.
    /// </summary>
    public interface ISDKDDLineType
    {
        enumSDKDDLineType LineType { get; }
        int DataLineTypeQualifier { get; }
    }

    /// <summary>
    /// An image attribute value (Base64 text).
    /// </summary>
    public interface ISDKDDImageData
    {
        string RawImageData { get; }
    }

    /// <summary>
    /// One vector of a grid.
    /// </summary>
    public interface ISDKDDGridVector
    {
        ISDKDDObjectReference Description { get; }
        int Count { get; }
        object GetItem(int index);
    }

    /// <summary>
    /// A list of waveform coordinates.
    /// </summary>
    public interface ISDKDDWaveFormData
    {
        int Count { get; }
        object GetItem(int index);
    }

    /// <summary>
    /// Waveform given as x/y pairs.
    /// </summary>
    public interface ISDKDDWaveFormXYData
    {
        ISDKDDWaveFormData XValues { get; }
        ISDKDDWaveFormData YValues { get; }
        int NumberOfPoints { get; }
    }

    /// <summary>
    /// Waveform given as y values at a start x and a fixed x step.
    /// </summary>
    public interface ISDKDDWaveFormYTData
    {
        object XInitial { get; }
        object XIncrement { get; }
        ISDKDDWaveFormData YValues { get; }
        int NumberOfPoints { get; }
    }

    /// <summary>
    /// Waveform of horizontal lines (y values).
    /// </summary>
    public interface ISDKDDWaveFormHorizontalData
    {
        ISDKDDWaveFormData YValues { get; }
        int NumberOfPoints { get; }
    }

    /// <summary>
    /// Waveform of vertical lines (x values).
    /// </summary>
    public interface ISDKDDWaveFormVerticalData
    {
        ISDKDDWaveFormData XValues { get; }
        int NumberOfPoints { get; }
    }
}
