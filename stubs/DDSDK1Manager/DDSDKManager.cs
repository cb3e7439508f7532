// Stand-in for the vendor's SDK manager component XPComponent.DDSDK1Manager.DDSDKManager (a COM
// component of the DTM framework), which is not part of the repo. It is the frame side of the SDK:
// it hosts the SDK modules of a DTM over the device driver it is handed (the driver proxy, or the
// real driver in-process), answers their calls (object ids and attribute observers, DD processing,
// DD information, user interaction, online requests) and carries messages between them. Only the
// members that the repo's code calls.
using System;
using System.Collections;
using System.Globalization;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using DeviceDriverAccess;
using SDKTYPELIBLib;
using SDKTYPELIBLib.Extension.InterModuleCommunication;
using SDKTYPELIBLib.Extension.Localization;

namespace XPComponent.DDSDK1Manager
{
    /// <summary>
    /// The SDK manager of a DTM: hosts its SDK modules over one device driver.
    /// </summary>
    public class DDSDKManager : ISDKManager, ISDKUserInteraction, ISDKOnlineRequest, ISDKDDInformation3,
        ISDKInteractionMessageMediator
    {
        /// <summary>The module id the device driver is initialised with.</summary>
        private const string DeviceDriverModuleId = "DeviceDriver";

        /// <summary>
        /// The ProgId of the module that shows the method dialog while a method runs (the default
        /// ProgId of a class is its full name).
        /// </summary>
        internal const string MethodDialogProgId = "ZenbeFen.Frameworks.GenericUI.DtmBridge.GaldaVo.SdkEddMethodModule";

        private readonly SynchronizationContext _context = SynchronizationContext.Current;
        private readonly Hashtable _modules = Hashtable.Synchronized(new Hashtable());
        private readonly ArrayList _receivers = ArrayList.Synchronized(new ArrayList());
        private readonly Hashtable _windows = Hashtable.Synchronized(new Hashtable());
        private int _opened;
        private enumSDKConnectionState _connectionState = enumSDKConnectionState.SDKConnectionStateDisconnected;
        private IDeviceDriver _driver;
        private DDProcessing _processing;
        private string _dataPath = string.Empty;
        private int _deviceId, _manufacturerId, _deviceVersion;
        private string _ddlVersion = string.Empty, _compilationTime = string.Empty;
        private string _description = string.Empty, _manufacturer = string.Empty;

        /// <summary>
        /// How often a lost connection to the device is tried again (-1: without end).
        /// </summary>
        public int MaxReconnectCount { get; set; }

        /// <summary>
        /// Whether the frame can connect to the device (true unless set); while not, the modules
        /// stay disconnected.
        /// </summary>
        public bool DeviceReachable { get; set; } = true;

        /// <summary>
        /// Hands the manager the device driver it works over and the DTM's data path: the DTM
        /// dictionary answers lookups from then on, the driver is initialised as an SDK module with
        /// this manager (so its calls back reach it) and started, and the DD information is taken
        /// from its device type from then on.
        /// </summary>
        public void SetDeviceDriver(IDeviceDriver driver, string dataPath)
        {
            RegisterReceiver(DDLocalizer.DictionaryLookupTargetModuleId,
                new SDKInteractionController(DDLocalizer.DictionaryLookupTargetModuleId, new DtmDictionary()));
            _dataPath = dataPath;
            _driver = driver;
            _processing = new DDProcessing(driver, this);
            _modules[DeviceDriverModuleId] = driver;
            ((ISDKModule)driver).Initialize(DeviceDriverModuleId, 0, string.Empty, this);
            driver.StartDeviceDriver();
            // Read here and kept: the driver asks for them while it is in a call, when the
            // proxy cannot ask its host.
            _deviceId = (int)driver.DeviceTypeId;
            _manufacturerId = (int)driver.ManufacturerId;
            _deviceVersion = (int)driver.DeviceRevisionId;
            _ddlVersion = driver.DDRevisionId.ToString(CultureInfo.InvariantCulture);
            _compilationTime = driver.CompileDate.ToString("s", CultureInfo.InvariantCulture);
            _description = driver.Information;
            _manufacturer = driver.VendorName;
        }

        /// <summary>
        /// Runs a call on the thread the manager was created on (the frame's thread), or on a pool
        /// thread when that thread has no message loop; the caller does not wait.
        /// </summary>
        internal static void Post(SynchronizationContext context, WaitCallback call)
        {
            if (context != null)
            {
                context.Post(new SendOrPostCallback(call), null);
            }
            else
            {
                ThreadPool.QueueUserWorkItem(call);
            }
        }

        #region ISDKManager

        public ISDKDDProcessing DDProcessing
        {
            get { return _processing; }
        }

        public ISDKDDInformation DDInformation
        {
            get { return this; }
        }

        /// <summary>
        /// The device has no communication channel of its own here.
        /// </summary>
        public ISDKCommServer CreateCommunicationObject()
        {
            return null;
        }

        /// <summary>
        /// The object of that name in the driver's TLO table; null if the driver knows none.
        /// </summary>
        public ISDKDDObjectID GetObjectID(enumSDKAccessType enAccessType, string bstrVarName)
        {
            short id = (_driver != null) ? _driver.GetTLOId(bstrVarName) : (short)0;
            return (id != 0) ? new DDObjectID(enAccessType, id) : null;
        }

        public ISDKObjectObserver GetObjectObserver(ISDKDDObjectID pDDObject)
        {
            return (pDDObject != null) ? new DDObjectObserver(_driver, pDDObject) : null;
        }

        /// <summary>
        /// Tells the hosted modules, but not the driver that asks for it, to lock their user
        /// interface.
        /// </summary>
        public void LockGUI()
        {
            foreach (ISDKModule module in OtherModules())
            {
                module.LockGUI();
            }
        }

        public void UnlockGUI()
        {
            foreach (ISDKModule module in OtherModules())
            {
                module.UnlockGUI();
            }
        }

        /// <summary>
        /// Asks the module whether it may go; if so it is disconnected and no longer hosted, and its
        /// window, if it has one, closes once the caller has returned.
        /// </summary>
        public enumSDKQueryDisconnectResult DestroyModule(string moduleID)
        {
            ISDKModule module = (ISDKModule)_modules[moduleID];
            enumSDKQueryDisconnectResult result = enumSDKQueryDisconnectResult.enSDKQueryDisConnectError;
            if (module != null)
            {
                result = module.QueryDisconnect();
                if (result != enumSDKQueryDisconnectResult.sdkQDRCannotDisconnect)
                {
                    _modules.Remove(moduleID);
                    module.Disconnect();
                    Form window = (Form)_windows[moduleID];
                    _windows.Remove(moduleID);
                    if (window != null)
                    {
                        window.BeginInvoke(new MethodInvoker(window.Close));
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Opens the SDK module of a ProgId: the class that carries it in the loaded assemblies is
        /// created in a window of its own, hosted (AddModule) with the initialization and told the
        /// connection state once the window loads, and shown, modal when asked (then this returns
        /// when it is closed). Closing the window destroys the module. Runs on the calling thread,
        /// the frame's; null when no loaded assembly holds that ProgId.
        /// </summary>
        public ISDKModule OpenModule(string moduleId, string progId, string initialization, string title, bool modal)
        {
            Type type = ModuleType(progId);
            if (type == null)
            {
                return null;
            }
            ISDKModule module = (ISDKModule)Activator.CreateInstance(type);
            Control control = (Control)module;
            Form window = new Form();
            window.Text = title;
            window.ClientSize = control.Size;
            control.Dock = DockStyle.Fill;
            window.Controls.Add(control);
            _windows[moduleId] = window;
            window.Load += delegate
            {
                AddModule(moduleId, module, initialization);
                module.OnConnectionStatusChange(string.Empty, _connectionState);
            };
            window.FormClosed += delegate
            {
                _windows.Remove(moduleId);
                DestroyModule(moduleId);
            };
            if (modal)
            {
                window.ShowDialog();
                window.Dispose();
            }
            else
            {
                window.Show();
            }
            return module;
        }

        /// <summary>
        /// Opens the module that a menu entry names (ProgId and initialization) on the frame's
        /// thread, titled with the entry's label; the status succeeds once it is shown (a modal one:
        /// closed), or fails when no loaded assembly holds the ProgId.
        /// </summary>
        internal void OpenModule(ISDKMenuModuleInvokeData data, ISDKAsyncStatus status)
        {
            string moduleId = string.Format("{0}.{1}", data.ParentModuleId, Interlocked.Increment(ref _opened));
            Post(_context, delegate
            {
                bool opened = OpenModule(moduleId, data.ProgId, data.InitString, data.Label, data.IsModal) != null;
                if (status != null)
                {
                    status.Status = opened ? enumSDKAsyncStatus.SDKAsyncStatusSuccess : enumSDKAsyncStatus.SDKAsyncStatusFailed;
                }
            });
        }

        /// <summary>
        /// The class with that ProgId among the public classes of the loaded assemblies (a class
        /// without a ProgId attribute has its full name as ProgId).
        /// </summary>
        private static Type ModuleType(string progId)
        {
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                foreach (Type type in assembly.IsDynamic ? Type.EmptyTypes : assembly.GetExportedTypes())
                {
                    ProgIdAttribute attribute = (ProgIdAttribute)Attribute.GetCustomAttribute(type, typeof(ProgIdAttribute), false);
                    if (((attribute != null) ? attribute.Value : type.FullName) == progId)
                    {
                        return type;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Hosts a module: it is initialised with this manager and is told of locks, connection
        /// changes and its destruction.
        /// </summary>
        public void AddModule(string moduleId, ISDKModule module, string initialization)
        {
            _modules[moduleId] = module;
            module.Initialize(moduleId, 0, initialization, this);
        }

        /// <summary>
        /// Creates the module of a ProgId (a class with that ProgId or full name in the loaded
        /// assemblies) on the calling thread and hosts it under the module id.
        /// </summary>
        internal ISDKModule OpenModule(string moduleId, string progId, string initialization)
        {
            Type type = ModuleType(progId);
            if (type == null)
            {
                throw new InvalidOperationException("No module has the ProgId " + progId + ".");
            }
            ISDKModule module = (ISDKModule)Activator.CreateInstance(type);
            AddModule(moduleId, module, initialization);
            return module;
        }

        private ArrayList OtherModules()
        {
            ArrayList modules = new ArrayList(_modules.Values);
            modules.Remove(_driver);
            return modules;
        }

        #endregion

        #region ISDKUserInteraction

        public void ProgressBar(string moduleID, string bstrTitle, short sValue, bool bShow)
        {
        }

        /// <summary>
        /// Shows the text in a message box on the frame's thread; the caller does not wait.
        /// </summary>
        public void ErrorMessage(string moduleID, string bstrErrorText)
        {
            Post(_context, delegate { MessageBox.Show(bstrErrorText, moduleID, MessageBoxButtons.OK, MessageBoxIcon.Error); });
        }

        /// <summary>
        /// The modules may show dialogs of their own (the method dialog).
        /// </summary>
        public bool PrivateDialogEnabled()
        {
            return true;
        }

        #endregion

        #region ISDKOnlineRequest

        /// <summary>
        /// The frame has no bus of its own: the connection is at once reported as made (when the
        /// device can be reached) or given up to every hosted module, the driver among them, and to
        /// the modules opened later; a connection that cannot be made fails the request.
        /// </summary>
        public void RequestOnlineConnection(string bstrModuleId, bool bRequestsOnlineConnection, ISDKAsyncStatus pAsyncStatus)
        {
            bool connected = bRequestsOnlineConnection && DeviceReachable;
            enumSDKConnectionState state = connected
                ? enumSDKConnectionState.SDKConnectionStateConnected : enumSDKConnectionState.SDKConnectionStateDisconnected;
            _connectionState = state;
            Post(_context, delegate
            {
                foreach (ISDKModule module in new ArrayList(_modules.Values))
                {
                    module.OnConnectionStatusChange(bstrModuleId, state);
                }
                if (pAsyncStatus != null)
                {
                    pAsyncStatus.Status = (connected == bRequestsOnlineConnection)
                        ? enumSDKAsyncStatus.SDKAsyncStatusSuccess : enumSDKAsyncStatus.SDKAsyncStatusFailed;
                }
            });
        }

        #endregion

        #region ISDKDDInformation3

        public int DeviceID
        {
            get { return _deviceId; }
        }

        public string LanguageIdentifier
        {
            get { return CultureInfo.CurrentUICulture.TwoLetterISOLanguageName; }
        }

        public string DDLVersion
        {
            get { return _ddlVersion; }
        }

        public string DataPath
        {
            get { return _dataPath; }
        }

        public string CompilationTime
        {
            get { return _compilationTime; }
        }

        public int ManufacturerID
        {
            get { return _manufacturerId; }
        }

        public int DeviceVersion
        {
            get { return _deviceVersion; }
        }

        public string DtmDescription
        {
            get { return _description; }
        }

        public string Manufacturer
        {
            get { return _manufacturer; }
        }

        #endregion

        #region ISDKInteractionMessageMediator

        /// <summary>
        /// Hands the message to each receiver registered under its target module id; when none
        /// takes it, its status ends as failed.
        /// </summary>
        public void SendMessage(ISDKInteractionMessage message)
        {
            bool received = false;
            foreach (DictionaryEntry receiver in _receivers.ToArray())
            {
                if (ModuleIdOf((string)receiver.Key) == message.TargetModuleId)
                {
                    received |= ((ISDKInteractionMessageReceiver)receiver.Value).ReceiveMessage(message);
                }
            }
            if (!received && message.AsyncStatus != null)
            {
                message.AsyncStatus.Status = enumSDKAsyncStatus.SDKAsyncStatusFailed;
            }
        }

        /// <summary>
        /// Registers a receiver under its instance id: the module id and, for a receiver that is a
        /// module with a number as key, "#" and that key (the id it is unregistered with).
        /// </summary>
        public void RegisterReceiver(string moduleId, ISDKInteractionMessageReceiver receiver)
        {
            ISDKModule module = receiver as ISDKModule;
            object key = (module != null) ? module.GetModuleKey() : null;
            _receivers.Add(new DictionaryEntry((key is int) ? string.Format("{0}#{1}", moduleId, key) : moduleId, receiver));
        }

        /// <summary>
        /// Removes the receivers of an instance id, or of a module id.
        /// </summary>
        public void UnregisterReceiver(string moduleId)
        {
            foreach (DictionaryEntry receiver in _receivers.ToArray())
            {
                if ((string)receiver.Key == moduleId || ModuleIdOf((string)receiver.Key) == moduleId)
                {
                    _receivers.Remove(receiver);
                }
            }
        }

        private static string ModuleIdOf(string instanceId)
        {
            int key = instanceId.LastIndexOf('#');
            return (key >= 0) ? instanceId.Substring(0, key) : instanceId;
        }

        #endregion
    }
}
