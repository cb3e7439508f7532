// Stand-in for the vendor's DTM framework (CWGenericBase: CWBaseDTM, DDDeviceDTM), which is not
// part of the repo. A plain base of a device DTM written from the DTM that derives from it:
// it takes the frame's calls (catalogue information, instantiation for a device type, parameters,
// functions and their user interfaces, connect, upload, download, cancel, release), asks the DTM's
// licence check before each of them and runs the DTM's overrides. The FDT COM interfaces are plain
// public methods here; the frame is the caller (see examples/FdtFrame).
using System;
using System.Collections;
using System.IO;
using System.Reflection;
using DeviceDriverAccess;
using Microsoft.Win32;
using SDKTYPELIBLib;
using XPComponent.DDSDK1Manager;
using ZenbeFen.BaseDefinitions;
using ZenbeFen.Communication;
using ZenbeFen.Communication.Telralor;
using ZenbeFen.Tracer.Global;

namespace CWGenericBase
{
    /// <summary>
    /// Ids of the DTM's functions: the standard functions of the base and the About function.
    /// </summary>
    public enum Functions { Online = 1, Offline = 2, Observe = 3, Diagnosis = 4, About = 20002 }

    /// <summary>
    /// Operations the licence is asked for.
    /// </summary>
    public enum LICENSE_OPERATION { ACCESS_TO_DEVIECE_CATALOG, DEVICE_ACCESS }

    /// <summary>
    /// The DTM's information: its name, vendor and version and the device types it serves.
    /// </summary>
    public class InformationInfo : DeviceTypeInfo
    {
        public readonly ArrayList DeviceTypes = new ArrayList();
    }

    /// <summary>
    /// The parameters of a DTM instance, with the information of its bus.
    /// </summary>
    public class ParameterInfo : DeviceTypeInfo
    {
        public object BusInformation;
    }

    public delegate void DelegateStateChange(FDT_STATE oldState, FDT_STATE newState);

    public delegate void DelegateFinished(string invokeId, bool successful);

    /// <summary>
    /// Events of the DTM to the frame.
    /// </summary>
    public class DtmEvents
    {
        public event Action<string> ErrorMessage;
        public event DelegateFinished UploadFinished;
        public event DelegateFinished DownloadFinished;

        public void OnErrorMessage(string text)
        {
            Action<string> handler = ErrorMessage;
            if (handler != null)
            {
                handler(text);
            }
        }

        public void OnUploadFinished(string invokeId, bool successful)
        {
            DelegateFinished handler = UploadFinished;
            if (handler != null)
            {
                handler(invokeId, successful);
            }
        }

        public void OnDownloadFinished(string invokeId, bool successful)
        {
            DelegateFinished handler = DownloadFinished;
            if (handler != null)
            {
                handler(invokeId, successful);
            }
        }
    }

    /// <summary>
    /// Changes of the DTM's state, for its modules.
    /// </summary>
    public class DtmDelegates
    {
        public event DelegateStateChange DelegateStateChanged;

        internal void OnStateChanged(FDT_STATE oldState, FDT_STATE newState)
        {
            DelegateStateChange handler = DelegateStateChanged;
            if (handler != null)
            {
                handler(oldState, newState);
            }
        }
    }

    /// <summary>
    /// The named components of the DTM (such as its SDK manager).
    /// </summary>
    public class DtmComponents
    {
        private readonly Hashtable _components = new Hashtable();

        public void AddComponent(string name, object component)
        {
            _components[name] = component;
        }

        public object GetComponent(string name)
        {
            return _components[name];
        }
    }

    /// <summary>
    /// The labels of the DTM, from the resource manager it is given.
    /// </summary>
    public class DtmResource
    {
        private ICompResource _manager;

        public void SetResourceManager(ICompResource manager)
        {
            _manager = manager;
        }

        public string GetResourceLabel(string section, string key, DATASET dataSet)
        {
            return (_manager != null) ? _manager.GetResourceLabel(section, key, dataSet) : string.Empty;
        }
    }

    /// <summary>
    /// Settings of the DTM.
    /// </summary>
    public class DtmConfiguration
    {
        public bool TriggerGCOnShutDown;
        public bool AuditTrailEnabled;
        public bool IsInterpreterDTM;
        public int MaxNumberOfFailedTransactionsBeforeDisconnect;
        /// <summary>Milliseconds the frame waits for the DTM to release.</summary>
        public int ReleaseTimeOut;
        public bool PerformTransactionsOnDisconnect = true;
    }

    /// <summary>
    /// The base of a DTM: its events, components, resources, settings, licence, communication
    /// module and functions.
    /// </summary>
    public abstract class CWBaseDTM
    {
        /// <summary>The component category under which a DTM class is registered.</summary>
        private const string DtmCategory = @"Implemented Categories\{8E4C1F0A-5B9D-4E63-A7C2-3D41F6E8B905}";
        private const string ClassesRootPrefix = "HKEY_CLASSES_ROOT\\";

        public readonly DtmEvents Events = new DtmEvents();
        public readonly DtmDelegates Delegates = new DtmDelegates();
        public readonly DtmComponents Components = new DtmComponents();
        public readonly DtmResource Resource = new DtmResource();
        public readonly DtmConfiguration Configuration = new DtmConfiguration();
        public readonly DtmTracer Tracer = new DtmTracer();
        public CLicense2 License;
        private FDT_STATE _state = FDT_STATE.FDT_STATE_CREATED;
        private CWDDBusinessObject _businessObject;
        private TelralorChannel _channel;

        protected CWBaseDTM()
        {
            DtmDataPath = Path.GetDirectoryName(GetType().Assembly.Location);
        }

        /// <summary>The folder of the DTM's data: the DTM assembly's folder.</summary>
        public string DtmDataPath { get; private set; }

        /// <summary>The name of the device type the DTM was instantiated for.</summary>
        public string DtmDeviceName { get; protected set; }

        /// <summary>The catalogue entry of that device type.</summary>
        public DeviceTypeInfo ThisDeviceType { get; protected set; }

        public CWBaseDeviceComm CommModule { get; private set; }

        protected Version AssemblyVersion
        {
            get { return GetType().Assembly.GetName().Version; }
        }

        #region registration

        /// <summary>
        /// Registers the COM class (key as the registration services hand it) as a DTM.
        /// </summary>
        public static void RegisterAll(string key, string classId)
        {
            Registry.ClassesRoot.CreateSubKey(ClassKey(key, classId) + "\\" + DtmCategory).Close();
        }

        public static void UnregisterAll(string key, string classId)
        {
            Registry.ClassesRoot.DeleteSubKeyTree(ClassKey(key, classId) + "\\" + DtmCategory, false);
        }

        private static string ClassKey(string key, string classId)
        {
            return key.StartsWith(ClassesRootPrefix, StringComparison.OrdinalIgnoreCase)
                ? key.Substring(ClassesRootPrefix.Length) : @"CLSID\{" + classId + "}";
        }

        #endregion

        /// <summary>
        /// Joins the communication module and the business object to the DTM.
        /// </summary>
        protected bool InitializeComponents(CWBaseDeviceComm comm, CWDDBusinessObject businessObject)
        {
            CommModule = comm;
            _businessObject = businessObject;
            comm.DTMModule = this;
            comm.OnInitialized();
            return true;
        }

        protected void SetState(FDT_STATE state)
        {
            FDT_STATE old = _state;
            _state = state;
            Delegates.OnStateChanged(old, state);
        }

        /// <summary>
        /// Asks the DTM's licence check for an operation; when it refuses, the DTM is told.
        /// </summary>
        private bool Licensed(LICENSE_OPERATION operation)
        {
            bool licensed = CheckLicense(DtmDeviceName ?? string.Empty);
            if (!licensed)
            {
                OperationNotLicensed(operation);
            }
            return licensed;
        }

        #region frame calls

        /// <summary>
        /// The DTM's catalogue information (IDtmInformation.GetInformation).
        /// </summary>
        public InformationInfo GetInformation()
        {
            LicensedForCatalog = Licensed(LICENSE_OPERATION.ACCESS_TO_DEVIECE_CATALOG);
            InformationInfo info = new InformationInfo();
            HandleIDtmInformation_GetInformation(ref info);
            return info;
        }

        /// <summary>
        /// Whether the licence was granted for the last catalogue information.
        /// </summary>
        protected bool LicensedForCatalog { get; private set; }

        /// <summary>
        /// Instantiates the DTM for a device type of its catalogue (IDtm.InitNew).
        /// </summary>
        public bool InitNew(DeviceTypeInfo deviceType)
        {
            return Licensed(LICENSE_OPERATION.DEVICE_ACCESS) && InitDeviceType(deviceType);
        }

        /// <summary>
        /// Takes the device type: the DTM has received its data set and is configured.
        /// </summary>
        protected virtual bool InitDeviceType(DeviceTypeInfo deviceType)
        {
            ThisDeviceType = deviceType;
            DtmDeviceName = deviceType.DeviceTypeName;
            SetState(FDT_STATE.FDT_STATE_RECEIVED);
            OnConfigured();
            return true;
        }

        /// <summary>
        /// The parameters of the instance (IDtmParameter).
        /// </summary>
        public ParameterInfo GetParameters()
        {
            ParameterInfo parameters = new ParameterInfo();
            return (Licensed(LICENSE_OPERATION.DEVICE_ACCESS) && CalculateParameters(ref parameters)) ? parameters : null;
        }

        /// <summary>
        /// The functions the frame offers for the instance (IDtm.GetFunctions).
        /// </summary>
        public FunctionInfo GetFunctions()
        {
            FunctionInfo functions = new FunctionInfo();
            return (Licensed(LICENSE_OPERATION.DEVICE_ACCESS) && CalculateFunctions(ref functions)) ? functions : null;
        }

        /// <summary>
        /// Starts a function (IDtm.InvokeFunctionRequest).
        /// </summary>
        public bool InvokeFunctionRequest(string invokeId, int functionId, string functionCall)
        {
            return Licensed(LICENSE_OPERATION.DEVICE_ACCESS) && HandleIDtm_InvokeFunctionRequest(invokeId, functionId, functionCall);
        }

        /// <summary>
        /// The ProgId of the control the frame shows a function in (IDtmActiveXInformation); null
        /// when refused.
        /// </summary>
        public string GetActiveXProgId(string functionCall, int functionId)
        {
            string progId = null;
            return (Licensed(LICENSE_OPERATION.DEVICE_ACCESS) && HandleIDtmActiveXInformation_GetActiveXProgId(functionCall, functionId, ref progId)) ? progId : null;
        }

        public string GetActiveXGuid(string functionCall, int functionId)
        {
            string guid = null;
            return (Licensed(LICENSE_OPERATION.DEVICE_ACCESS) && HandleIDtmActiveXInformation_GetActiveXGuid(functionCall, functionId, ref guid)) ? guid : null;
        }

        /// <summary>
        /// The channel the frame connects the DTM to the device with (IDtm.SetCommunication).
        /// </summary>
        public void SetCommunication(TelralorChannel channel)
        {
            _channel = channel;
        }

        /// <summary>
        /// Connects to the device and validates it; true when it is the device of the instance.
        /// </summary>
        public bool Connect()
        {
            return Licensed(LICENSE_OPERATION.DEVICE_ACCESS) && CommModule.Connect(_channel);
        }

        /// <summary>
        /// Starts reading the device into the data set; the end is told by Events.UploadFinished.
        /// </summary>
        public bool Upload(string invokeId)
        {
            return Licensed(LICENSE_OPERATION.DEVICE_ACCESS) && CommModule.Upload(_channel, invokeId, false);
        }

        public bool Download(string invokeId)
        {
            return Licensed(LICENSE_OPERATION.DEVICE_ACCESS) && CommModule.Upload(_channel, invokeId, true);
        }

        /// <summary>
        /// Cancels a running operation (IDtmOnlineParameter.CancelAction).
        /// </summary>
        public bool CancelAction(string invokeId)
        {
            return CommModule.CancelAction(invokeId);
        }

        /// <summary>
        /// Ends the instance: its licence is given back and its components are released.
        /// </summary>
        public void Release()
        {
            UncheckLicense();
            ReleaseComponents();
            if (Configuration.TriggerGCOnShutDown)
            {
                GC.Collect();
            }
        }

        #endregion

        #region overrides of the DTM

        protected virtual void OnConfigured()
        {
        }

        protected virtual bool ReleaseComponents()
        {
            CommModule = null;
            _businessObject = null;
            return true;
        }

        protected virtual void HandleIDtmInformation_GetInformation(ref InformationInfo DtmInfo)
        {
        }

        protected virtual bool CalculateParameters(ref ParameterInfo ParamInfo)
        {
            return true;
        }

        protected virtual bool CheckLicense(string strDtmDeviceName)
        {
            return (License != null) && License.IsLicensed;
        }

        protected virtual void UncheckLicense()
        {
        }

        protected virtual void OperationNotLicensed(LICENSE_OPERATION licenseOperation)
        {
        }

        protected virtual bool CalculateFunctions(ref FunctionInfo FuncInfo)
        {
            return true;
        }

        /// <summary>
        /// True for a function of the DTM: the frame then shows its control.
        /// </summary>
        protected virtual bool HandleIDtm_InvokeFunctionRequest(string invokeId, long functionId, string functionCall)
        {
            FunctionInfo functions = new FunctionInfo();
            return CalculateFunctions(ref functions) && (functions.GetFunctionEntry((int)functionId) != null);
        }

        /// <summary>
        /// The ProgId of the function's module; false for no function of the DTM.
        /// </summary>
        protected virtual bool HandleIDtmActiveXInformation_GetActiveXProgId(string functionCall, int iFunctionId, ref string ProgId)
        {
            FunctionInfo functions = new FunctionInfo();
            FunctionEntry entry = CalculateFunctions(ref functions) ? functions.GetFunctionEntry(iFunctionId) : null;
            ProgId = (entry != null) ? entry.ProgId : null;
            return entry != null;
        }

        protected virtual bool HandleIDtmActiveXInformation_GetActiveXGuid(string functionCall, int iFunctionId, ref string Guid)
        {
            string progId = null;
            return HandleIDtmActiveXInformation_GetActiveXProgId(functionCall, iFunctionId, ref progId);
        }

        #endregion
    }

    /// <summary>
    /// The base of a DTM over a device driver: it lists the driver's device types in the
    /// catalogue, loads the driver for an instance, hands it to the SDK manager component and
    /// offers the standard functions (online, offline, observe, diagnosis) in the module that
    /// GetGuiModuleHostProgID names.
    /// </summary>
    public class DDDeviceDTM : CWBaseDTM
    {
        /// <summary>The device type assembly of the catalogue: the device driver proxy.</summary>
        private const string DeviceTypeAssemblyName = "DeviceDriverProxy";
        private const string DeviceDriverClass = "DeviceDriver.CDeviceDriver";
        private const string SDKManagerComponentName = "SDKManager";
        private const string RootMenuInitialization = "RootMenu=";

        public IDeviceDriver DeviceDriver { get; private set; }

        /// <summary>
        /// The folder that holds the DTM's device type folders: the data path, else the DTM's own.
        /// </summary>
        public static string GetDeviceTypePath(string dtmDataPath, CWBaseDTM dtm)
        {
            return !string.IsNullOrEmpty(dtmDataPath) ? dtmDataPath : Path.GetDirectoryName(dtm.GetType().Assembly.Location);
        }

        /// <summary>
        /// Creates the device driver of a device type assembly in the DTM's folder.
        /// </summary>
        private IDeviceDriver LoadDeviceDriver(string assemblyName)
        {
            Assembly assembly = Assembly.LoadFrom(Path.Combine(GetDeviceTypePath(null, this), assemblyName + ".dll"));
            return (IDeviceDriver)assembly.CreateInstance(DeviceDriverClass);
        }

        /// <summary>
        /// Lists the device types in the DTM's information, each described as the template: the
        /// driver's device types, named by the DTM. Without a licence they stay hidden (the licence
        /// is deferred) and one entry without a device type stands for them.
        /// </summary>
        protected void AddDeviceTypeAssemblies(ref InformationInfo DtmInfo, DeviceTypeInfo template)
        {
            string assemblyName = getCorrectedDeviceTypeAssemblyName(DeviceTypeAssemblyName);
            IEnumerable deviceTypes = LicensedForCatalog
                ? (IEnumerable)LoadDeviceDriver(assemblyName) : new IDeviceType[] { new DeferredLicenceDeviceType() };
            foreach (IDeviceType deviceType in deviceTypes)
            {
                string name = null;
                string information = null;
                if (!GenerateDeviceName(deviceType, ref name, ref information))
                {
                    name = deviceType.DeviceName;
                    information = deviceType.Information;
                }
                string vendor = null;
                GenerateVendorName(deviceType, ref vendor);
                DtmInfo.DeviceTypes.Add(template.ForDeviceType(name, vendor, information,
                    deviceType.ManufacturerId, deviceType.DeviceTypeId, assemblyName));
            }
        }

        /// <summary>
        /// Loads the device driver named by the device type's assembly and hands it to the SDK
        /// manager; then the DTM is configured.
        /// </summary>
        protected override bool InitDeviceType(DeviceTypeInfo deviceType)
        {
            DeviceDriver = LoadDeviceDriver(getCorrectedDeviceTypeAssemblyName(deviceType.AssemblyName));
            DDSDKManager sdkManager = Components.GetComponent(SDKManagerComponentName) as DDSDKManager;
            if (sdkManager != null)
            {
                sdkManager.SetDeviceDriver(DeviceDriver, DtmDataPath);
            }
            return base.InitDeviceType(deviceType);
        }

        /// <summary>
        /// The standard functions, each opening the module of GetGuiModuleHostProgID on its root menu.
        /// </summary>
        protected override bool CalculateFunctions(ref FunctionInfo FuncInfo)
        {
            AddFunction(FuncInfo, Functions.Online, "LabelFunctionOnline", "device_root_menu", FEATURE.PARAMETERIZATION, DATASET.DEVICE);
            AddFunction(FuncInfo, Functions.Offline, "LabelFunctionOffline", "offline_root_menu", FEATURE.PARAMETERIZATION, DATASET.APPLICATION);
            AddFunction(FuncInfo, Functions.Observe, "LabelFunctionObserve", "process_variables_root_menu", FEATURE.OBSERVE, DATASET.DEVICE);
            AddFunction(FuncInfo, Functions.Diagnosis, "LabelFunctionDiagnosis", "diagnostic_root_menu", FEATURE.DIAGNOSIS, DATASET.DEVICE);
            return true;
        }

        private void AddFunction(FunctionInfo functions, Functions id, string label, string rootMenu, FEATURE feature, DATASET dataSet)
        {
            functions.AddUserFunction(Resource.GetResourceLabel("__DTMFunctions", label, dataSet), id.ToString(), string.Empty,
                (int)id, STATUS.SETTINGS_STANDARD, feature, GetGuiModuleHostProgID(), RootMenuInitialization + rootMenu, dataSet);
        }

        /// <summary>
        /// Releases the device driver.
        /// </summary>
        protected override bool ReleaseComponents()
        {
            ISDKModule module = DeviceDriver as ISDKModule;
            if (module != null)
            {
                module.Disconnect();
            }
            DeviceDriver = null;
            return base.ReleaseComponents();
        }

        protected virtual bool GenerateDeviceName(IDeviceType pDeviceType, ref string strDeviceName, ref string strDeviceTypeInformation)
        {
            return false;
        }

        protected virtual void GenerateVendorName(IDeviceType pDeviceType, ref string strVendorName)
        {
            strVendorName = pDeviceType.VendorName;
        }

        protected virtual string getCorrectedDeviceTypeAssemblyName(string assemblyName)
        {
            return assemblyName;
        }

        /// <summary>
        /// The ProgId of the SDK module that shows the DTM's functions.
        /// </summary>
        public virtual string GetGuiModuleHostProgID()
        {
            return null;
        }

        /// <summary>
        /// The catalogue's stand-in for the device types while the licence is deferred.
        /// </summary>
        private class DeferredLicenceDeviceType : IDeviceType
        {
            public uint ManufacturerId { get { return 0; } }
            public string ClassificationName { get { return null; } }
            public string SubDeviceType { get { return null; } }
            public string DeviceTypeVersion { get { return null; } }
            public string VendorName { get { return null; } }
            public string Information { get { return null; } }
            public string DeviceName { get { return null; } }
            public int ClassificationId { get { return 0; } }
            public uint DeviceTypeId { get { return 0; } }
            public uint DDRevisionId { get { return 0; } }
            public DateTime CompileDate { get { return DateTime.MinValue; } }
            public uint DeviceRevisionId { get { return 0; } }
        }
    }

    /// <summary>
    /// A device DTM without an online data set.
    /// </summary>
    public class DDDeviceDTMWithoutOnlineDataDTM : DDDeviceDTM
    {
    }
}
