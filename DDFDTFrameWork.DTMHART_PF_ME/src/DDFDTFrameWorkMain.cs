/*
 * Implements a COM-visible device DTM class on top of DDDeviceDTMWithoutOnlineDataDTM, answering
 * the framework's requests for device information, parameters, functions, documentation, ActiveX
 * containers and licensing. The constructor builds the communication and business objects, the
 * license client, an SDK manager component and a host resource manager, and sets configuration
 * flags. OnConfigured then attaches the device driver, pushes a host locale into the driver and
 * subscribes to ActiveX open and close notifications. Those notifications keep _OpenFunctions
 * current, which CalculateFunctions reads to mark functions as open. ReleaseComponents drops and
 * releases what the constructor created.
 */
namespace DDFDTFrameWork
{
    using System;
    using System.Collections.Specialized;
    using System.ComponentModel;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;
    using ZenbeFen;
    using ZenbeFen.BaseDefinitions;
    using ZenbeFen.Communication;
    using ZenbeFen.Communication.Telralor;
    using ZenbeFen.JobManager;
    using ZenbeFen.Tracer;
    using DeviceDriverAccess;
    using CWBaseBusinessObject = CWGenericBase.CWBaseBusinessObject;
    using CWBaseComm = CWGenericBase.CWBaseComm;
    using CWBaseDTM = CWGenericBase.CWBaseDTM;
    using CWDDBusinessObject = CWGenericBase.CWDDBusinessObject;
    using DelegateActiveXChange = CWGenericBase.DelegateActiveXChange;
    using DDDeviceDTMWithoutOnlineDataDTM = CWGenericBase.DDDeviceDTMWithoutOnlineDataDTM;
    using IResource = CWGenericBase.ICompResource;
    using InformationInfo = CWGenericBase.InformationInfo;
    using Job = ZenbeFen.JobManager.clsAsyncJob;
    using ParameterInfo = CWGenericBase.ParameterInfo;

    /// <summary>
    /// Interface verfügbar als: <c>DDFDTFrameWork.DTMHART_PF_ME</c>
    /// </summary>
    [ComVisible(true)]
    [GuidAttribute(DDFDTFrameWorkMain._cstrClassId)]
    [ProgId(DDFDTFrameWorkMain._cstrProgId)]
    public class DDFDTFrameWorkMain : DDDeviceDTMWithoutOnlineDataDTM
    {
        /// <summary>
        /// Mirrors the PE/COFF file header field by field, in file order, so DtmCompileDate can
        /// marshal the 20 bytes that follow the PE signature straight into it.
        /// </summary>
        private struct _IMAGE_FILE_HEADER
        {
            public ushort Machine;
            public ushort NumberOfSections;
            /// <summary>
            /// Seconds since 1970-01-01 UTC, as the PE format defines it; DtmCompileDate turns this
            /// into the DTM date.
            /// </summary>
            public uint TimeDateStamp;
            public uint PointerToSymbolTable;
            public uint NumberOfSymbols;
            public ushort SizeOfOptionalHeader;
            public ushort Characteristics;
        }

        /// <summary>
        /// Windows API import used by OnConfigured to get the user's geographic id before choosing
        /// the host locale.
        /// </summary>
        [DllImport("kernel32.dll")]
        public static extern int GetUserGeoID(int geoClass); 

        #region Constants

        /// <summary>
        /// Device name passed to DTM information, device type information and the catalog license
        /// check.
        /// </summary>
        private const string _cstrDeviceNameDDFDTFrameWork = "DTM-TELRALOR";

        /// <summary>
        /// Used both by the Guid attribute and by COM registration, so the registered class id and
        /// the class's own id stay the same.
        /// </summary>
        internal const string _cstrClassId = "0590DFA8-866A-45d1-B148-143C73089E76";
        internal const string _cstrProgId = "DDFDTFrameWork.DTMHART_PF_ME";

        private const string _cstrVendorName = "Example Devices";
        private const string _cstrVendorNameSuffix = "";
        /// <summary>
        /// Developer key handed to the license client on every AttachClient call in
        /// CheckLicenseImpl.
        /// </summary>
        private const string _cstrDeveloperKey = "Example Devices_DTM-TELRALOR";

        /// <summary>
        /// ProgId and GUID of the simple container are returned for function 20002 (the About box);
        /// every other function gets the customer container.
        /// </summary>
        private const string _cstrProgIdSimpleGUIContainer = "CWGC7SIMPLE.CWGC7SimpleCtrl.1";
        private const string _cstrProgIdCustomerGUIContainer = "CWGUICONTAINER.iDTMGUIContainer";

        private const string _cstrGUIDSimpleGUIContainer = "B932E95E-6DD2-40E5-954B-52334E79E75F";
        private const string _cstrGUIDCustomerGUIContainer = "2C64BCAE-AC10-4f0f-B5BA-719A7AC93ABF";

        private const string _cstrExportModuleOffline = "standardModuleOfflinePrint";
        private const string _cstrExportModuleOnline = "standardModuleOnlinePrint";

        private const string _cstrRootMenuInitStringPrefix = "RootMenu=";

        private const string _cstrRootMenuOfflineDataSet = "|OnlineDataSet=false|AcessType=Offline|AccessType=Offline";

        /// <summary>
        /// GUI ProgId handed to the access point initialization in CalculateFunctions.
        /// </summary>
        private const string _cstrProgIdGUI = "DTM.TELRALOR.SDKMODULE.EDDUI.PF_ME";
        /// <summary>
        /// ProgId of the About box registered as user function 20002 in CalculateFunctions.
        /// </summary>
        private const string _cstrProgIdAboutBox = "ZenbeFen.AboutBox.CDTMHART_PF_ME_AboutBox";
        private const string _cstrProgIdTestObserver = "CWSDKMODULE.SDKTESTOBSERVER";

        private const string _cstrFDTNameAbout = "AboutBox";
        private const string _cstrFunctionLabelTestObserver = "Test Observer";

        private const string _cstrManufacturerIconPath = "Manufacturer.ico";

        internal const string _cstrSDKManagerComponentName = "SDKManager";

        /// <summary>
        /// Pieces of the licensed catalog name built in GenerateDeviceName: a device name "X" with
        /// revision 3 gives "X Rev 3".
        /// </summary>
        private const string _cstrDeviceNamePrefix              = "";
        private const string _cstrDeviceNamePostfix             = " Rev ";
        private const string _cstrDeviceNameAddition            = "";
  
        private const string _cstrRegistryPathToFCUpdateCatalog  = @"SOFTWARE\MEHT\FMP\Service Tools\Device Catalog";
        private const string _cstrRegistryKeyToFCUpdateCatalog   = "FMPFrameUpdated";
        private const string _cstrRegistryValueToFCUpdateCatalog = "1";

        /// <summary>
        /// Root of the registry path that RegistryKeyParameterRead extends with protocol, ProgId
        /// and sub device type.
        /// </summary>
        private const string _cstrRegistryKeyParameterRootPath = "SOFTWARE\\DDConverter";

        /// <summary>
        /// Name and information text shown in the catalog when the license check failed and the
        /// device type has no name.
        /// </summary>
        private const string _cstrUnlicensedDeviceTypeNameInCatalog  = "DTM-TELRALOR not licensed";
        private const string _cstrUnlicensedDeviceTypeVendorInCatalog = "Example Devices";

        /// <summary>
        /// License server name passed to the CLicense2 client created in the constructor.
        /// </summary>
        private const string _cstrLicenseServerName = "CWLicenseServer2";

        /// <summary>
        /// Function ids that HandleIDtmDocumentation_GetDocumentation recognizes; any other id is
        /// left to the caller.
        /// </summary>
        private const int _cintOnlineFunctionId  = 2;
        private const int _cintOfflineFunctionId = 4;

        // CW DD Factory Constants
        private const string c_strLocaleVarName = "__DDC_ADDONS.0.__DDC__HOSTLOCALE";
        #endregion

        #region Declares

        /// <summary>
        /// Set once in the constructor from GetDtmDate and reused for every information and
        /// parameter record.
        /// </summary>
        private readonly DateTime                   DTM_DATE;
        /// <summary>
        /// Created in the constructor, given the device driver in OnConfigured and released in
        /// ReleaseComponents.
        /// </summary>
        private CHostResource                       _HostResource             = null;
        
        /// <summary>
        /// Set by CheckLicenseForCatalog, cleared by UncheckLicense; GenerateDeviceName reads it to
        /// choose between the licensed and unlicensed catalog names.
        /// </summary>
        private bool                                _bIsLicensedForCatalog      = false;

        private delAsyncJobExecute                  _delJobExecuter;

        private DDFDTFrameWorkComm                  _Comm;
        private CWDDBusinessObject                  _BO;
        /// <summary>
        /// Function ids whose ActiveX UI is open, used as a set: keys only, values stay null.
        /// </summary>
        private HybridDictionary                    _OpenFunctions              = new HybridDictionary();
        private CWGenericBase.CLicense2             _uLicense;


        #endregion

        #region Constructor, Destructor, Initialize

        /// <summary>
        /// Order matters: communication and business objects are passed to InitializeComponents
        /// before the license, SDK manager and resource manager are set up.
        /// </summary>
        public DDFDTFrameWorkMain()
        {
            // Computed here because a readonly field can only be assigned in the constructor.
            DTM_DATE = GetDtmDate();

            _Comm      = new DDFDTFrameWorkComm();
            _BO        = new CWDDBusinessObject();

            // A failed initialization is reported as an error message only; construction still
            // continues with the remaining setup.
            if (!InitializeComponents(_Comm, _BO))
            {
                Events.OnErrorMessage("Environment could not be initialized!");
            }
            // The license client is kept in _uLicense so ReleaseComponents can dispose it and
            // CheckLicenseImpl can attach and query it.
            _uLicense                   = new CWGenericBase.CLicense2(this, _cstrLicenseServerName);
            License                     = _uLicense;

            // The SDK manager is registered under _cstrSDKManagerComponentName and allowed up to 4
            // reconnect attempts.
            XPComponent.DDSDK1Manager.DDSDKManager uSDKManager = new XPComponent.DDSDK1Manager.DDSDKManager();
            uSDKManager.MaxReconnectCount = 4;
            Components.AddComponent(_cstrSDKManagerComponentName, uSDKManager);

            // The host resource becomes the resource manager, so Resource.GetResourceLabel calls
            // elsewhere go through it.
            _HostResource                               = new CHostResource();
            Resource.SetResourceManager(_HostResource);
          
            Configuration.TriggerGCOnShutDown           = true;
            Configuration.AuditTrailEnabled             = false;
            Configuration.IsInterpreterDTM              = true;
            // Wraps ExecuteJob in a delegate; the field is cleared again in ReleaseComponents.
            _delJobExecuter                             = new delAsyncJobExecute(ExecuteJob);

        }

        /// <summary>
        /// Called by COM registration tools; registers the class under _cstrClassId.
        /// </summary>
        [ComRegisterFunction]
        public static void RegisterClass(string strKey)
        {
            RegisterAll(strKey, _cstrClassId);
            SetFieldCareUpdateCatalogTrigger();
        }

        [ComUnregisterFunction]
        public static void UnregisterClass(string strKey)
        {
            UnregisterAll(strKey, _cstrClassId);
            SetFieldCareUpdateCatalogTrigger();
        }


        private static void SetFieldCareUpdateCatalogTrigger()
        {
        }

        /// <summary>
        /// Writes a host locale id into the driver, wires the host resource and ActiveX
        /// notifications, and applies a registry override for the release timeout before handing
        /// over to the base class.
        /// </summary>
        protected override void OnConfigured() 
        {
            // Any failure while setting the locale is swallowed so configuration still finishes.
            try
            { 
                string d;
                int geotype = 16; // geo_name2
                // The id is formatted as "0X" plus at least two uppercase hex digits, so an id of
                // 122 gives "0X7A".
                d = "0X" + GetUserGeoID(geotype).ToString("X2");

                // 1033 is the default; it becomes 1041 only when the formatted id matches one of
                // the listed strings.
                int jp_host_locale = 1033;

                if ((d.ToUpper() == "0X7A") | (d.ToUpper() == "JPN") | (d.ToUpper() == "JP") )
                {
                    jp_host_locale = 1041;
                }

                // GetTLOId returns 0 when the driver has no variable of that name, in which case
                // nothing is written.
                short hostLocaleId = ((IAttributeIDTable)DeviceDriver).GetTLOId(c_strLocaleVarName);
                if (hostLocaleId != (short)0) 
                {
                    // The value attribute id must also be non-zero before the locale value is set
                    // on it.
                    int hostLocaleAttr = ((IAttributeIDTable)DeviceDriver).GetTLOAttributeId(hostLocaleId, (short)Types.eTLOAttributes.attrValue);
                    if(hostLocaleAttr != 0)
                    {
                        ((IControlManagement)DeviceDriver).ValueMenuItemSetValue(hostLocaleAttr, Types.eOnOfflineIdx.NOT_INFLUENCED, jp_host_locale, null);
                    } 
                }
            }
            catch
            {
            }

            // The host resource needs the driver, which is only available once the DTM is
            // configured.
            _HostResource.DeviceDriver   =  DeviceDriver;

            // From here on, every ActiveX open or close reaches OnActiveXChanged.
            ActiveX.AddDelegate(new DelegateActiveXChange(OnActiveXChanged)); 

            //--- overriding default ReleaseTimeOut with configured value in Windows Registry

            string strTimeoutToForceShutdown = RegistryKeyParameterRead("TimeOutToForceShutdown");

            // A null result means the key or value is missing or unreadable, so the base timeout
            // is kept.
            if (strTimeoutToForceShutdown != null)
            {
                try
                {
                    // A non-numeric or out-of-range string throws inside Convert.ToInt32; the
                    // catch keeps the existing timeout and only traces.
                    Configuration.ReleaseTimeOut = System.Convert.ToInt32(strTimeoutToForceShutdown);
                }
                catch
                {
                    Tracer.Trace(TRACE_MODULE.MODUL_OTHER, TRACE_LEVEL.ERROR, "+-> invalid value in Windows Registry Key 'TimeOutToForceShutdown' !!");
                }
            }

            //---

            base.OnConfigured( );
        }

        /// <summary>
        /// Builds the key path from the root, the protocol name, this ProgId and the sub device
        /// type, and reads the value whose name is the uppercased parameter name. Returns null when
        /// the key does not exist, the value is missing, or the value is not a string (the cast
        /// throws and the catch traces it).
        /// </summary>
        protected string RegistryKeyParameterRead(string ParameterName)
        {
            //--- e.g. "HKEY_LOCAL_MACHINE\SOFTWARE\DDConverter\TELRALOR\DDFDTFramework.DTMHART_PF_ME\000047"

            string              strValue    =   null;
            string              strKey      =   "";
            Microsoft.Win32.RegistryKey uHKey       =   null;
            //---
            strKey  =   _cstrRegistryKeyParameterRootPath +  "\\" + _Comm.XMLConverter.SDKProtocolName + "\\" + DDFDTFrameWork.DDFDTFrameWorkMain._cstrProgId + "\\" + ((IDeviceType)DeviceDriver).SubDeviceType;
            Tracer.Trace(TRACE_MODULE.MODUL_OTHER, TRACE_LEVEL.ERROR, "check Windows Registry Key : '" + strKey + "\\" + ParameterName + "'");

            // Opened read-only under HKEY_LOCAL_MACHINE; a null key skips the read entirely.
            uHKey                     = Microsoft.Win32.Registry.LocalMachine.OpenSubKey (strKey, false);

            if (uHKey != null)
            {
                try
                {
                    strValue              = (string) uHKey.GetValue(ParameterName.ToUpper());
                    Tracer.Trace(TRACE_MODULE.MODUL_OTHER, TRACE_LEVEL.ERROR, "+-> Windows Registry Key found: '" + ParameterName + "' = '" + strValue + "'");
                }
                catch
                {
                    Tracer.Trace(TRACE_MODULE.MODUL_OTHER, TRACE_LEVEL.ERROR,     "+-> reading value from Windows Registry Key '" + ParameterName + "' failed !!");
                }
            }
            //---
            return strValue;
        }

        /// <summary>
        /// Disposes the license client and drops the references created in the constructor before
        /// the base class releases its own components.
        /// </summary>
        protected override bool ReleaseComponents()
        {
            if (_uLicense != null)
            {
                _uLicense.Dispose();
                _uLicense                   = null;
            }

            _delJobExecuter             = null;

            _Comm                       = null;

            _BO                         = null;


            // The null check lets ReleaseComponents run a second time without failing on an
            // already released host resource.
            _HostResource?.Release();

            _HostResource = null;

            return base.ReleaseComponents();
        }
        #endregion
        #region Event Handlers

    
        #region Base Events

        /// <summary>
        /// Fills the DTM information and adds one device type description, with the catalog license
        /// checked first so the licensing state is known while the information is built.
        /// </summary>
        protected override void HandleIDtmInformation_GetInformation(ref InformationInfo DtmInfo)
        {
            DtmInfo.Initialize(_cstrDeviceNameDDFDTFrameWork, _cstrVendorName, DTMACCESS.APPLICATION, GetVersionString(), DTM_DATE);
            // Attaches the license client; the finally block detaches it again even if building
            // the device type fails.
            CheckLicenseForCatalog(_cstrDeviceNameDDFDTFrameWork);
            try
            {
                DeviceTypeInfo uDeviceTypeInformation = new DeviceTypeInfo(_cstrDeviceNameDDFDTFrameWork,
                     _bIsLicensedForCatalog ? _cstrVendorName : _cstrVendorName,
                    string.Empty, string.Empty, string.Empty,
                    DTMACCESS.APPLICATION, GetVersionString(), DTM_DATE);

                uDeviceTypeInformation.AddLanguage(LANGUAGE_ID.ENGLISH);
                uDeviceTypeInformation.AddBusCategory(BUSCATEGORIES.BCAT_FIELDBUS, COMMTYPE.MASTERONLY);

                // DeviceType icon
                string strDeviceTypeIcon = System.IO.Path.Combine(DtmDataPath, "Device.ico");
                // The icon is optional: it is taken from the DTM data folder only if the file
                // exists.
                if (System.IO.File.Exists(strDeviceTypeIcon))
                {
                    uDeviceTypeInformation.SetIcon(strDeviceTypeIcon);
                }
                // Adds the device type assemblies to DtmInfo together with the device type built
                // above.
                AddDeviceTypeAssemblies(ref DtmInfo, uDeviceTypeInformation);
            }
            finally
            {
                UncheckLicense( );
            }
        }

        /// <summary>
        /// Parameter information uses the current device name and vendor, English as language and a
        /// fieldbus master-only category; it always reports success.
        /// </summary>
        protected override bool CalculateParameters(ref ParameterInfo ParamInfo)
        {
            ParamInfo.Initialize(this.DtmDeviceName, this.ThisDeviceType.DeviceTypeVendor, DTMACCESS.APPLICATION, GetVersionString(), DTM_DATE);
            ParamInfo.AddLanguage(LANGUAGE_ID.ENGLISH);
            ParamInfo.AddBusCategory(BUSCATEGORIES.BCAT_FIELDBUS, COMMTYPE.MASTERONLY);

            ParamInfo.BusInformation = new CWTelralorBusInformation( );
            return true;
        }

        /// <summary>
        /// Shares its logic with the catalog check, so both attach the same license client with the
        /// same developer key.
        /// </summary>
        protected override bool CheckLicense(string strDtmDeviceName)
        {
            return CheckLicenseImpl(strDtmDeviceName);
        }

        /// <summary>
        /// Clears the catalog flag and detaches the license client that CheckLicenseImpl attached.
        /// </summary>
        protected override void UncheckLicense()
        {
            _bIsLicensedForCatalog = false;
            _uLicense.DetachClient();
        }

        /// <summary>
        /// Only a refused instantiation produces a message; other license operations are ignored
        /// here.
        /// </summary>
        protected override void OperationNotLicensed(LICENSE_OPERATION licenseOperation)
        {
            switch (licenseOperation)
            {
                case LICENSE_OPERATION.LICENSE_OPERATION_INSTANTIATE:
                {
                    Events.OnErrorMessage(Resource.GetResourceLabel("GLOBAL", "LabelInstantiationNotLicensedMsgEN", DATASET.COMMON));
                }
                break;
            }
        }

        /// <summary>
        /// Takes the base function list, adds the About box, initializes the access point once and
        /// marks functions whose UI is open.
        /// </summary>
        protected override bool CalculateFunctions(ref FunctionInfo FuncInfo)
        {
            bool bCalculated          = base.CalculateFunctions(ref FuncInfo);

            string strLabelAbout      = Resource.GetResourceLabel("__DTMFunctions", "LabelFunctionAboutDefault", DATASET.COMMON);
            string strHelpAbout       = Resource.GetResourceLabel("__DTMFunctions", "LabelFunctionAboutHelp", DATASET.COMMON);

            // Id 20002 is the same id the ActiveX ProgId and GUID handlers test for to return the
            // simple container.
            FuncInfo.AddUserFunction(strLabelAbout, _cstrFDTNameAbout, strHelpAbout,
                    20002, STATUS.CREATED, FEATURE.DISPLAY_DISABLED, _cstrProgIdAboutBox, string.Empty, DATASET.COMMON);

            //--- This DTM does not use online data access point but init it once
            base.HandleIDtmAccessPoints_Initialize(true, _cstrProgIdGUI,
                FuncInfo.FeatureDefault,
                (string)this._BO._StartPageGUIData["process_variable_tags"],
                (string)this._BO._StartPageGUIData["comm_hartid_path"]);


            FunctionInfo.FunctionEntry uFuncEntry;
            // Each open function is marked open; ids no longer present in FuncInfo are skipped.
            foreach (int iFuncId in _OpenFunctions.Keys)
            {
                uFuncEntry = FuncInfo.GetFunctionEntry(iFuncId);
                if (uFuncEntry != null)
                {
                    uFuncEntry.Status = STATUS.OPEN;
                    // The CREATED feature bit is replaced by OPEN only when it was set, leaving
                    // other feature bits untouched.
                    if ((uFuncEntry.Feature & FEATURE.CREATED) == FEATURE.CREATED)
                    {
                        uFuncEntry.Feature &= ~FEATURE.CREATED;
                        uFuncEntry.Feature |= FEATURE.OPEN;
                    }
                }
            }

            return bCalculated;
        }


        /// <summary>
        /// Returns documentation only for the offline and online function ids; the offline one uses
        /// the common dataset, the online one the online dataset.
        /// </summary>
        protected override bool HandleIDtmDocumentation_GetDocumentation(string strXMLFDTFunctionCall, int functionId, ref string strXMLFDTDocumentation)
        {
            bool            bInformationHandled = false;
            short           TLOID;
            string          strLabel,
                            strMenuName;

            switch (functionId)
            {
                case _cintOfflineFunctionId:
                    // The menu name and label come from GetTLOIdAndLabel; the TLO id it also
                    // returns is not used here.
                    GetTLOIdAndLabel(CHostResource.Function.Offline, out strMenuName, out TLOID, out strLabel);
                    strXMLFDTDocumentation   = CreateDocumentation(strMenuName, strLabel, DATASET.COMMON);
                    bInformationHandled      = true;
                    break;

                case _cintOnlineFunctionId:
                    GetTLOIdAndLabel(CHostResource.Function.Online, out strMenuName, out TLOID, out strLabel);
                    strXMLFDTDocumentation   = CreateDocumentation(strMenuName, strLabel, DATASET.ONLINE);
                    bInformationHandled      = true;
                    break;

                default:
                    bInformationHandled      = false;
                    break;
            }

            return bInformationHandled;
        }


        /// <summary>
        /// Passes the request to the base class and returns its result unchanged.
        /// </summary>
        protected override bool HandleIDtm_InvokeFunctionRequest(string invokeId, long functionId, string functionCall)
        {
            bool bFunctionHandled   = false;

            bFunctionHandled        = base.HandleIDtm_InvokeFunctionRequest(invokeId, functionId, functionCall);


            return bFunctionHandled;
        }

        /// <summary>
        /// Licensed: the name is built from prefix, device name, " Rev ", revision id and addition.
        /// Unlicensed: a placeholder name is used only when the device type has no name; otherwise
        /// false lets the caller decide.
        /// </summary>
        protected override bool GenerateDeviceName(IDeviceType pDeviceType, ref string strDeviceName, ref string strDeviceTypeInformation)
        {
            bool bHandled                  = false;
            if (_bIsLicensedForCatalog)
            {
                strDeviceName = _cstrDeviceNamePrefix + pDeviceType.DeviceName + _cstrDeviceNamePostfix + pDeviceType.DeviceRevisionId + _cstrDeviceNameAddition;
                strDeviceTypeInformation   = pDeviceType.Information;
                bHandled                   = true;
            }
            else
            {
                if (pDeviceType.DeviceName == null)
                {
                    strDeviceName              = _cstrUnlicensedDeviceTypeNameInCatalog;
                    strDeviceTypeInformation   = _cstrUnlicensedDeviceTypeNameInCatalog;
                    bHandled                   = true;
                }
                else
                {
                    bHandled                   = false;
                }

            }
            return bHandled;
        }




        /// <summary>
        /// The base result is returned, but the ProgId is always overwritten afterwards, whatever
        /// the base set.
        /// </summary>
        protected override bool HandleIDtmActiveXInformation_GetActiveXProgId(string functionCall, int iFunctionId, ref string ProgId)
        {
            bool bHandled =  base.HandleIDtmActiveXInformation_GetActiveXProgId(functionCall, iFunctionId, ref ProgId);

            if (iFunctionId == 20002)
            {
                ProgId = _cstrProgIdSimpleGUIContainer;
            }
            else
            {
                ProgId = _cstrProgIdCustomerGUIContainer;
            }
            return bHandled;
        }

        /// <summary>
        /// Same container choice as the ProgId handler, returning the matching container GUID.
        /// </summary>
        protected override bool HandleIDtmActiveXInformation_GetActiveXGuid(string functionCall, int iFunctionId, ref string Guid)
        {
            bool bHandled = base.HandleIDtmActiveXInformation_GetActiveXGuid(functionCall, iFunctionId, ref Guid);

            if (iFunctionId == 20002)
            {
                Guid = _cstrGUIDSimpleGUIContainer;
            }
            else
            {
                Guid = _cstrGUIDCustomerGUIContainer;
            }
            return bHandled;
        }

        /// <summary>
        /// Delegates assembly name correction to CustomDefinitions.
        /// </summary>
        protected override string getCorrectedDeviceTypeAssemblyName(string assemblyName)
        {
           return CustomDefinitions.OverrideDeviceTypeAssemblyName(assemblyName);
        }

        /// <summary>
        /// The suffix is appended to the vendor name; with an empty suffix the name is unchanged.
        /// </summary>
        protected override void GenerateVendorName(IDeviceType pDeviceType, ref string strVendorName)
        {
            strVendorName   = pDeviceType.VendorName + _cstrVendorNameSuffix; 
        }

        #endregion

        #endregion

        #region DTM Specific Operations

        /// <summary>
        /// Stores the result so GenerateDeviceName can use it while the catalog is being built.
        /// </summary>
        private void CheckLicenseForCatalog(string strDtmDeviceName)
        {
            _bIsLicensedForCatalog = CheckLicenseImpl(strDtmDeviceName);
        }

        /// <summary>
        /// IsLicensed is read only after AttachClient succeeds; a failed attach counts as
        /// unlicensed.
        /// </summary>
        private bool CheckLicenseImpl(string strDtmDeviceName)
        {
            bool bLicensed = false;

            if(_uLicense.AttachClient( strDtmDeviceName, _cstrDeveloperKey, string.Empty, GetVersionString() ))
            {
                bLicensed               = _uLicense.IsLicensed;
            }
            return bLicensed;
        }

        private bool ExecuteJob(Job uAsyncJob, bool bSynchronous)
        {
            bool                bOK             = false;
            return bOK;
        }

        private string GetVersionString()
        {
            string strBookmarkVersion   = null;

            if (strBookmarkVersion == null)
            {
                 strBookmarkVersion      = "{0}.{1:d2}.{2:d2}.{3:d2}";
            }

            string          strVersionString = string.Format(
                                                    strBookmarkVersion,
                                                    AssemblyVersion.Major,
                                                    AssemblyVersion.Minor,
                                                    AssemblyVersion.Build,
                                                    AssemblyVersion.Revision);

            return strVersionString;
        }

        /// <summary>
        /// Uses the link time from DtmCompileDate when no date string is given or the string cannot
        /// be parsed.
        /// </summary>
        private DateTime GetDtmDate()
        {
            string dtmDate = null;                                 
            DateTime  dctDate;
            if (dtmDate == null)
            {
                dctDate = DtmCompileDate();
            }  
            else
            {
                try
                {
                    dctDate = System.DateTime.Parse(dtmDate);
                }
                catch
                {
                    dctDate = DtmCompileDate();
                }
            }
            return dctDate;
        }

        /// <summary>
        /// Keeps _OpenFunctions in step with opened and closed UIs; the function list is
        /// recalculated only when the set actually changes, so repeated opens or closes of the same
        /// id cause no extra work.
        /// </summary>
        private void OnActiveXChanged(bool bOpened, int functionId, string instanceId, int nInstances)
        {
            if (bOpened)
            {
                if (!_OpenFunctions.Contains(functionId))
                {
                    _OpenFunctions.Add(functionId, null);
                    RecalculateFunctions(true);
                }
            }
            else
            {
                if (_OpenFunctions.Contains(functionId))
                {
                    _OpenFunctions.Remove(functionId);
                    RecalculateFunctions(true);
                }
            }
        }

        /// <summary>
        /// Picks a view name, a fallback sub-method name and a resource label entry for the given
        /// function. The first out parameter receives the menu name that was used and the last
        /// receives the resource label, whatever their names. Unknown functions look up empty
        /// names.
        /// </summary>
        private void GetTLOIdAndLabel(CHostResource.Function func, out string strLabel, out short TLOId, out string strMenuName)
        {
            string              strView;
            string              strViewSubMethod;
            string              strDDEntry;
            DATASET             uDataSet        =   DATASET.COMMON;

            switch (func)
            {
                case CHostResource.Function.Online:
                    {
                        strView         = "device_root_menu";
                        strViewSubMethod= "root_menu";
                        strDDEntry      = "LabelFunctionOnline";
                        uDataSet        = DATASET.ONLINE;
                    }
                    break;

                case CHostResource.Function.Offline:
                    {
                        strView         = "offline_root_menu";
                        strViewSubMethod= "root_menu";
                        strDDEntry      = "LabelFunctionOffline";
                        uDataSet        = DATASET.COMMON;
                    }
                    break;

                case CHostResource.Function.Observe:
                    {
                        strView         = "process_variables_root_menu";
                        strViewSubMethod= "process_variables";
                        strDDEntry      = "LabelFunctionObserve";
                        uDataSet        = DATASET.ONLINE;
                    }
                    break;

                case CHostResource.Function.Diagnosis:
                    {
                        strView         = "diagnostic_root_menu";
                        strViewSubMethod= "diag_service";
                        strDDEntry      = "LabelFunctionDiagnosis";
                        uDataSet        = DATASET.ONLINE;
                    }
                    break;

                default:
                    {
                        strDDEntry      = strViewSubMethod = strView = string.Empty;
                    }
                    break;
            }

            // The view name is tried first; only when it gives id 0 is the sub-method name tried
            // and reported as the menu name.
            TLOId                       =   ((IAttributeIDTable)DeviceDriver).GetTLOId(strView);
            strMenuName                 =   strView;
            if (TLOId == 0)
            {
                TLOId                   =   ((IAttributeIDTable)DeviceDriver).GetTLOId(strViewSubMethod);
                strMenuName             =   strViewSubMethod;
            }
            strLabel                    =   Resource.GetResourceLabel("__DTMFunctions", strDDEntry, uDataSet);
        }

        /// <summary>
        /// Reads the link time stamp from the PE file header of this assembly.
        /// </summary>
        /// <returns>
        /// The link time in local time.
        /// </returns>
        private DateTime DtmCompileDate()
        {
            DateTime                retVal         = default(DateTime);

            string                  filePath        = System.Reflection.Assembly.GetExecutingAssembly().Location;
            // The buffer is as large as the marshalled header (20 bytes), and at least 4 bytes for
            // the offset read.
            byte[]                  tmpBuffer       = new byte[Math.Max(Marshal.SizeOf(typeof(_IMAGE_FILE_HEADER)),4)];
            using (System.IO.FileStream fs      = new System.IO.FileStream(filePath, System.IO.FileMode.Open, System.IO.FileAccess.Read))
            {
                // seek to lfanew and read it
                fs.Position         = 0x3C;
                // The 4 bytes at 0x3C of the DOS header hold the file offset of the PE signature.
                fs.Read(tmpBuffer, 0, 4);
                fs.Position         = BitConverter.ToUInt32(tmpBuffer, 0);
                // read PE header
                fs.Read(tmpBuffer, 0, 4);
                // The first read skips the 4-byte PE signature; this one fills the buffer with the
                // file header that follows it.
                fs.Read(tmpBuffer, 0, tmpBuffer.Length);
            }

            // Pinned so the buffer address stays fixed while Marshal.PtrToStructure copies from
            // it.
            GCHandle    pinnedPacket    = GCHandle.Alloc(tmpBuffer, GCHandleType.Pinned);

            try
            {
                _IMAGE_FILE_HEADER      fileHeader      = (_IMAGE_FILE_HEADER)Marshal.PtrToStructure(
                                                                                pinnedPacket.AddrOfPinnedObject(),
                                                                                typeof(_IMAGE_FILE_HEADER));

                // The uint stamp times a long tick count is computed as long, so it cannot
                // overflow; a stamp of 86400 gives 1970-01-02 00:00 before the local time
                // conversion.
                retVal                  = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1) + new System.TimeSpan(fileHeader.TimeDateStamp * TimeSpan.TicksPerSecond));

            }
            finally
            {
                // Freed in finally so the pin is released even if marshalling throws.
                pinnedPacket.Free();
            }

            return retVal;
        }


        #endregion
    }
}
