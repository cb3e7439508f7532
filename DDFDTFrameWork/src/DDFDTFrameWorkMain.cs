using System;
using System.Runtime.InteropServices;

using ZenbeFen.BaseDefinitions;
using ZenbeFen.Communication;
using ZenbeFen.Communication.Telralor;
using ZenbeFen.JobManager;
using ZenbeFen.Tracer;

using DeviceDriverAccess;

using CWGenericBase;
using System.IO;


namespace DDFDTFrameWork
{
	#region class of device dtm, extended by sdk1 ddsdk addons

	/// -----------------------------------------------------------------------------
	/// Project       : DDFDTFrameWork
	/// Class         : DDFDTFrameWork.DDFDTFrameWorkMain
	///
	/// -----------------------------------------------------------------------------
	/// <summary>
	///     This is the main class of the DDFDTFrameWorkMain DTM, used for the
	///     client-server communication.
	/// </summary>
	/// <remarks>
	///     This class is one of the three important classes in a DTM development.
	///     The additional classes are the CWGenericBase.CommClass and
	///     CWGenericBase.CWDDBusinessObject class.
	///
	///     The DDFDTFrameWork.DDFDTFrameWorkMain class is a wrapper component. It provides
	///     the implementation of the generic device DTM interface for the FDT
	///     standard. The CommClass class must be derived from the
	///     CWGenericBase.CWBaseComm class as this class handles the interface between
	///     the CWGenericBase base classes and the DTM specific DD classes.
	///
	///     Any events of the DD runtime arriving to DTM must be defined as a virtual
	///     function in the CommClass. If a event has been fired by DTM then the
	///     corresponding virtual function will return a SUCCESS value.
	/// </remarks>
	/// -----------------------------------------------------------------------------

	[ComVisible(true), GuidAttribute("6B8D82A6-DE34-4A64-91AC-CB09F38FD1AA")]
	[ProgIdAttribute("DDFDTFrameWork.DTMHART_ZENRELIX")]
	public class DDFDTFrameWorkMain : DDDeviceDTM
	{
		#region DTM defines

		internal const string _cstrClassId = "6B8D82A6-DE34-4A64-91AC-CB09F38FD1AA";
		internal const string _cstrProgId = "DDFDTFrameWork.DTMHART_ZENRELIX";
		private const string _cstrVendorName = "Honeywell Analytics";

		private const string _cstrVendorNameSuffix = "";

		private const string _cstrDeveloperKey = "ZENRELIX_DTM-TELRALOR";
		private const string _cstrProgIdSimpleGUIContainer = "CWGC7SIMPLE.CWGC7SimpleCtrl.1";
		private const string _cstrProgIdCustomerGUIContainer = "CWGUICONTAINER.iDTMGUIContainer";
		private const string _cstrGUIDSimpleGUIContainer = "B932E95E-6DD2-40E5-954B-52334E79E75F";
		private const string _cstrGUIDCustomerGUIContainer = "2C64BCAE-AC10-4f0f-B5BA-719A7AC93ABF";
		private const string _cstrExportModuleOffline = "standardModuleOfflinePrint";
		private const string _cstrExportModuleOnline = "standardModuleOnlinePrint";
		private const string _cstrRootMenuInitStringPrefix = "RootMenu=";
		private const string _cstrRootMenuOfflineDataSet = "|OnlineDataSet=false|AcessType=Offline|AccessType=Offline";
		private const string _cstrProgIdGUI = "DTM.TELRALOR.SDKMODULE.EDDUI.ZENRELIX";
		private const string _cstrProgIdAboutBox = "ZenbeFen.AboutBox.CDTMHART_ZENRELIX_AboutBox";
		private const string _cstrProgIdTestObserver = "CWSDKMODULE.SDKTESTOBSERVER";
		private const string _cstrFDTNameAbout = "AboutBox";
		private const string _cstrFunctionLabelTestObserver = "Test Observer";
		private const string _cstrManufacturerIconPath = "Manufacturer.ico";
		// DTM COMPONENTS
		internal const string _cstrSDKManagerComponentName = "SDKManager";

		// naming rules
		private const string _cstrDeviceNamePrefix = "";
		private const string _cstrDeviceNamePostfix = " Rev ";
		private const string _cstrDeviceNameAddition = "";

		private const string _cstrRegistryPathToFCUpdateCatalog = @"SOFTWARE\NORTEZO\FMP\Service Tools\Device Catalog";
		private const string _cstrRegistryKeyToFCUpdateCatalog = "FMPFrameUpdated";
		private const string _cstrRegistryValueToFCUpdateCatalog = "1";

		private const string _cstrRegistryKeyParameterRootPath = @"SOFTWARE\DDConverter";

		// device type without license
		private const string _cstrUnlicensedDeviceTypeNameInCatalog = "The Honeywell Analytics DTM-TELRALOR is not licensed";
		private const string _cstrUnlicensedDeviceTypeVendorInCatalog = "Honeywell Analytics";

		// license server name
		private const string _cstrLicenseServerName = "CWLicenseServer2";

		// Locale variable helper macros
		private const string c_strLocaleVarName = "__DDC_ADDONS.0.__DDC__HOSTLOCALE";


		private readonly DateTime DTM_DATE;

		#endregion

		#region Members

		private string _DtmName;

		private delAsyncJobExecute _delJobExecuter;

		private DDFDTFrameWorkComm _Comm;
		private CWDDBusinessObject _BO;
		private CLicense2 _uLicense;

		[System.Runtime.InteropServices.DllImport("kernel32.dll")]
		public static extern int GetUserGeoID(int geoClass);

		private CHostResource _HostResource = null;

		private bool _bIsLicensedForCatalog = false;

		#endregion

		public DDFDTFrameWorkMain()
		{
			// Name and date are read in the constructor because the config search uses DtmDataPath
			// and the values are needed before GetInformation runs.
			_DtmName = GetDtmName();
			this.DTM_DATE = this.GetDtmDate();

			this._Comm = new DDFDTFrameWorkComm();
			this._BO = new CWDDBusinessObject();

			// A failed initialisation is reported but construction still continues.
			if (this.InitializeComponents(this._Comm, this._BO) == false)
			{
				Events.OnErrorMessage("Environment could not be initialized!");
			}

			// Create a license object that serves as license client for the device type
			_uLicense = new CLicense2(this, _cstrLicenseServerName);
			// The license client is assigned to the base so that base license checks go through
			// this object.
			License = _uLicense;

			// Add the DD-SDK as a DTM component
			// Selection of arbitrary maximum tries is possible here
			XPComponent.DDSDK1Manager.DDSDKManager sdkMgr = new XPComponent.DDSDK1Manager.DDSDKManager();
			// -1 is passed as the reconnect limit of the SDK manager, as the preceding comment
			// describes.
			sdkMgr.MaxReconnectCount = -1;
			Components.AddComponent(_cstrSDKManagerComponentName, sdkMgr);


			// sets the host's resource manager
			this._HostResource = new CHostResource();
			// The host resource is registered here and later given the device driver in
			// OnConfigured.
			Resource.SetResourceManager(this._HostResource);

			// trigger the garbage collector on shutdown
			Configuration.TriggerGCOnShutDown = true;

			// enable the audit trail feature
			Configuration.AuditTrailEnabled = true;

			// lets declare this class as interpreter.
			Configuration.IsInterpreterDTM = true;

			// set the maximum numbner of communication errors here.
			Configuration.MaxNumberOfFailedTransactionsBeforeDisconnect = -1;

			// Create information for the Frame asynchron job executer
			_delJobExecuter = new delAsyncJobExecute(this.ExecuteJob);
		}


		#region Handling of component registration and unregistration

		/// -----------------------------------------------------------------------------
		/// <summary>
		///     This function is called when the assembly is ComRegistered.
		/// </summary>
		/// <remarks>
		///     This function calls all registration functions at once. It basically
		///     registers what kind of component this component is.
		/// </remarks>
		/// -----------------------------------------------------------------------------
		[ComRegisterFunction]
		public static void RegisterClass(string strKey)
		{
			// register the DTM
			CWBaseDTM.RegisterAll(strKey, _cstrClassId);

			// Both registration and unregistration trigger the catalog update hook so the frame
			// sees the change either way.
			SetFieldCareUpdateCatalogTrigger();
		}


		/// -----------------------------------------------------------------------------
		/// <summary>
		///     This function is called when the component is unregistered.
		/// </summary>
		/// <remarks>
		///     This function calls all unregistration functions at once. It basically
		///     unregisters what kind of component this component is.
		/// </remarks>
		/// -----------------------------------------------------------------------------
		[ComUnregisterFunction]
		public static void UnregisterClass(string strKey)
		{
			CWBaseDTM.UnregisterAll(strKey, _cstrClassId);

			SetFieldCareUpdateCatalogTrigger();
		}

		private static void SetFieldCareUpdateCatalogTrigger()
		{
		}
		#endregion

		#region CWGenericBase.CWBaseDTM Implementation

		/// -----------------------------------------------------------------------------
		/// <summary>
		///     Execute this function after the DTM is configured.
		/// </summary>
		/// <remarks>
		///     This function is executed when the IDtm interface parameters are
		///     set by the IFdtCOntainer interface. Now the COM object can
		///     configure itself.
		/// </remarks>
		/// -----------------------------------------------------------------------------
		protected override void OnConfigured()
		{
			// Failures while setting the host locale are swallowed so that a missing locale
			// variable or device driver problem never stops configuration.
			try
			{
				// set OS language
				string geoLocale = "";
				// Geo class 16 asks for the nation; the id is formatted as hex so it can be
				// compared as "0X7A".
				int iGeoClass = 16;
				geoLocale = "0X" + GetUserGeoID(iGeoClass).ToString("X2");

				// Locale ids: 1033 is US English, 1041 is Japanese; only the Japan check switches
				// away from the default.
				int uiResult = 1033; // US
				if (geoLocale.ToUpper() == "0X7A" || geoLocale.ToUpper() == "JPN" || geoLocale.ToUpper() == "JP")
				{
					// Japan
					uiResult = 1041;
				}

				// A TLO id or attribute id of 0 means the variable was not found, and the value is
				// then left unset.
				short TLOId = ((IAttributeIDTable)this.DeviceDriver).GetTLOId(c_strLocaleVarName);
				if (TLOId != 0)
				{
					int VarIndex = ((IAttributeIDTable)this.DeviceDriver).GetTLOAttributeId(TLOId, (short)Types.eTLOAttributes.attrValue);
					if (VarIndex != 0)
					{
						((IControlManagement)this.DeviceDriver).ValueMenuItemSetValue(VarIndex, Types.eOnOfflineIdx.ON_OFRE_DEV_VAL, uiResult, null);
					}
				}
			}
			catch
			{
				// ignore exception
			}

			// any HostResource specific settings.
			this._HostResource.DeviceDriver = this.DeviceDriver;

			// set timeout
			string timeOutValue = RegistryKeyParameterRead("TimeOutToForceShutdown");
			// ReleaseTimeOut changes only when the registry holds a value that converts to an
			// integer; otherwise the default stays and a trace is written.
			if (timeOutValue != null)
			{
				try
				{
					this.Configuration.ReleaseTimeOut = Convert.ToInt32(timeOutValue);
				}
				catch
				{
					this.Tracer.Trace(TRACE_MODULE.TM_CONFIG, TRACE_LEVEL.DEBUG, "+-> invalid value in Windows Registry Key '" + "TimeOutToForceShutdown" + "' !!");
				}
			}

			// The base call comes last so it runs with the locale, host resource and timeout
			// already in place.
			base.OnConfigured();
		}

		/// <summary>
		/// Reads a string parameter from the Windows Registry
		/// </summary>
		/// <param name="ParameterName">Name of the registry setting</param>
		/// <returns>value of the registry setting</returns>
		protected string RegistryKeyParameterRead(string ParameterName)
		{
			// Returns null when the key or value is absent or the value is not a string.
			string value = null;

			// try to read the parameter from the 'new' registry path for DTMs optimized for ProcDevDriver
			string strRegistryPath = _cstrRegistryKeyParameterRootPath + @"\" + _Comm.XMLConverter.SDKProtocolName + @"\" + _cstrProgId + @"\" + ((IDeviceType)this.DeviceDriver).SubDeviceType;

			this.Tracer.Trace(TRACE_MODULE.TM_CONFIG, TRACE_LEVEL.DEBUG, "check Windows Registry Key : '" + strRegistryPath + @"\" + ParameterName + "'");

			// The key is opened read-only from HKEY_LOCAL_MACHINE.
			Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(strRegistryPath, false);
			if (key != null)
			{
				try
				{
					// The value name is looked up in upper case, so it must be stored in the
					// registry in upper case.
					value = (string)key.GetValue(ParameterName.ToUpper());

					// trace message
					this.Tracer.Trace(TRACE_MODULE.TM_CONFIG, TRACE_LEVEL.DEBUG, "+-> Windows Registry Key found: '" + ParameterName + "' = '" + value + "'");

				}
				catch
				{
					// value not found or incorrect type
					this.Tracer.Trace(TRACE_MODULE.TM_CONFIG, TRACE_LEVEL.DEBUG, "+-> reading value from Windows Registry Key '" + ParameterName + "' failed !!");
				}
			}

			return value;
		}


		/// -----------------------------------------------------------------------------
		/// <summary>
		///     Releases all components.
		/// </summary>
		/// <remarks>
		///     Please remove all implemented code that was generated by the wizard in
		///     this function and implement your own release code.
		/// </remarks>
		/// -----------------------------------------------------------------------------
		protected override bool ReleaseComponents()
		{
			// release the license object.
			if (this._uLicense != null)
			{
				// The license is disposed first; UncheckLicense uses _uLicense without a null
				// check and must not run after this.
				this._uLicense.Dispose();
				this._uLicense = null;
			}

			//notify the shedulned job to stop
			_delJobExecuter = null;

			// release the modules because they are checked in the CBaseDeviceModule.Dispose()
			this._Comm = null;
			this._BO = null;

			// release the host resource.
			if (this._HostResource != null)
			{
				// release the host resource.
				this._HostResource.Release();
				this._HostResource = null;
			}

			// The base release runs last so it sees the already-released local objects.
			return base.ReleaseComponents();
		}


		/// -----------------------------------------------------------------------------
		/// <summary>
		///     Handles the IDtmInformation.GetInformation() call.
		/// </summary>
		/// <param name="DtmInfo">The DTM information class instance.</param>
		/// <remarks>
		///     Please remove all implemented code that was generated by the wizard in
		///     this function and implement your own code.
		/// </remarks>
		/// -----------------------------------------------------------------------------
		protected override void HandleIDtmInformation_GetInformation(ref CWGenericBase.InformationInfo DtmInfo)
		{
			// Initialize the DTM information
			DtmInfo.Initialize(this._DtmName, _cstrVendorName, DTMACCESS.READONLY, GetVersionString(), DTM_DATE);

			// check if the user is licensed to use the DTM at all
			CheckLicenseForCatalog(_DtmName);

			// Initialize the device type information
			ZenbeFen.BaseDefinitions.DeviceTypeInfo DevTypeInfo = new ZenbeFen.BaseDefinitions.DeviceTypeInfo(
				// Device name
				this._DtmName,
				// Device vendor
				((this._bIsLicensedForCatalog == true) ? _cstrVendorName : _cstrVendorName),
				// device type information
				String.Empty,
				// GSD ID
				string.Empty,
				// icons
				String.Empty,
				// access in online/offline mode
				DTMACCESS.READONLY,
				// DTM version
				GetVersionString(),
				// DTM date
				DTM_DATE
				);

			// add the languages which are supported by this DTM
			DevTypeInfo.AddLanguage(LANGUAGE_ID.LANGUAGE_ID_ENGLISH);

			// add the categories and channel types which are supported by this DTM:
			DevTypeInfo.AddBusCategory(BUSCATEGORIES.TELRALOR, COMMTYPE.SLAVE);

			// The icon is optional; without Device.ico in the data path the device type has no
			// icon.
			string strDtmIconFile = Path.Combine(this.DtmDataPath, "Device.ico");
			if (File.Exists(strDtmIconFile))
			{
				DevTypeInfo.SetIcon(strDtmIconFile);
			}

			// now add the assembly which contains this DTM
			AddDeviceTypeAssemblies(ref DtmInfo, DevTypeInfo);
		}


		/// -----------------------------------------------------------------------------
		/// <summary>
		///     Handles the IDtmParameter.CalculateParameters() call.
		/// </summary>
		/// <param name="ParamInfo">The ZenbeFen parameter information class
		///     instance.</param>
		/// <remarks>
		///     Please remove all implemented code that was generated by the wizard in
		///     this function and implement your own code.
		/// </remarks>
		/// -----------------------------------------------------------------------------
		protected override bool CalculateParameters(ref CWGenericBase.ParameterInfo ParamInfo)
		{
			// Initialize the DTM information like in GetInformation
			ParamInfo.Initialize(this.DtmDeviceName, this.ThisDeviceType.DeviceTypeVendor,
				DTMACCESS.READONLY, this.GetVersionString(), DTM_DATE);

			// now the languages what are supported by this DTM => ONLY THE SELCTED ONE, SEE ALSO GENERIC CONDITION 80.
			ParamInfo.AddLanguage(LANGUAGE_ID.LANGUAGE_ID_ENGLISH);

			// set the supported bus categories and channel types
			ParamInfo.AddBusCategory(BUSCATEGORIES.TELRALOR, COMMTYPE.SLAVE);

			// TELRALOR bus information has to accompany the TELRALOR bus category added just above.
			ParamInfo.BusInformation = new CWTelralorBusInformation();
			// no further parameter
			return true;
		}

		/// -----------------------------------------------------------------------------
		/// <summary>
		///     Handles checking and retrieving of a DTM license.
		/// </summary>
		/// <param name="strDtmDeviceName">The device name that is used to check the
		///     license.</param>
		/// <remarks>
		///     Please remove all implemented code that was generated by the wizard in
		///     this function and implement your own code.
		/// </remarks>
		/// -----------------------------------------------------------------------------
		protected override bool CheckLicense(string strDtmDeviceName)
		{
			return CheckLicenseImpl(strDtmDeviceName);
		}

		/// <summary>
		/// Deferred license consumption on application level
		/// </summary>
		protected override void UncheckLicense()
		{
			this._bIsLicensedForCatalog = false;

			// The flag is cleared before detaching so catalog naming falls back to the unlicensed
			// path at once.
			this._uLicense.DetachClient();
		}


		/// -----------------------------------------------------------------------------
		/// <summary>
		///     Performs actions if a protected operation was called but the DTM was
		///     not licensed.
		/// </summary>
		/// <param name="licenseOperation">The license operation that has been
		///     performed on an unlicensed DTM.
		/// </param>
		/// <remarks>
		///     Please remove all implemented code that was generated by the wizard in
		///     this function and implement your own code.
		/// </remarks>
		/// -----------------------------------------------------------------------------
		protected override void OperationNotLicensed(LICENSE_OPERATION licenseOperation)
		{
			switch (licenseOperation)
			{
				// Only catalog access raises a message; other unlicensed operations are left
				// silent.
				case LICENSE_OPERATION.ACCESS_TO_DEVIECE_CATALOG:
					{
						// do not put this message in the license object since
						// there is no way to forward this error to FieldCare
						this.Events.OnErrorMessage(this.Resource.GetResourceLabel("GLOBAL", "LabelInstantiationNotLicensedMsgEN", DATASET.APPLICATION));
						break;
					}

				default:
					{
						break;
					}
			}
		}


		/// -----------------------------------------------------------------------------
		/// <summary>
		///     Handles the IDtmFunction.CalculateFunctions() call.
		/// </summary>
		/// <param name="FuncInfo">The FDT function information class instance.</param>
		/// <remarks>
		///     Please remove all implemented code that was generated by the wizard in
		///     this function and implement your own code.
		/// </remarks>
		/// -----------------------------------------------------------------------------
		protected override bool CalculateFunctions(ref ZenbeFen.BaseDefinitions.FunctionInfo FuncInfo)
		{
			// call the function to add standard functions.
			bool bRetVal = base.CalculateFunctions(ref FuncInfo);

			// add experts + about function to funtion info so that they can be started by the container
			if (FuncInfo.GetFunctionEntry(20002) == null)
			{
				string strAbout1 = Resource.GetResourceLabel("__DTMFunctions", "LabelFunctionAboutDefault", DATASET.APPLICATION);
				string strAbout2 = Resource.GetResourceLabel("__DTMFunctions", "LabelFunctionAboutHelp", DATASET.APPLICATION);

				FuncInfo.AddUserFunction(strAbout1, _cstrFDTNameAbout, strAbout2, (int)Functions.About, STATUS.SETTINGS_EXPERT, FEATURE.PARAMETERIZATION, _cstrProgIdAboutBox, string.Empty, DATASET.APPLICATION);
			}

			return bRetVal;

		}


		/// -----------------------------------------------------------------------------
		/// <summary>
		///     Handles a function call by the container.
		/// </summary>
		/// <remarks>
		///     Please remove all implemented code that was generated by the wizard in
		///     this function and implement your own code.
		/// </remarks>
		/// -----------------------------------------------------------------------------
		protected override bool HandleIDtm_InvokeFunctionRequest(string invokeId, long functionId, string functionCall)
		{
			bool bRetVal = false;

			bRetVal = base.HandleIDtm_InvokeFunctionRequest(invokeId, functionId, functionCall);
			return bRetVal;
		}


		/// <summary>
		///     Generates the name of the device type in the catalog.
		/// </summary>
		/// <remarks>
		///     Please remove all implemented code that was generated by the wizard in
		///     this function and implement your own code.
		/// </remarks>
		/// -----------------------------------------------------------------------------
		protected override bool GenerateDeviceName(IDeviceType pDeviceType, ref string strDeviceName, ref string strDeviceTypeInformation)
		{
			bool bRetVal = false;

			// check if this DTM has been licensed
			if (this._bIsLicensedForCatalog == true)
			{
				// name the device type in the device type catalog
				strDeviceName = _cstrDeviceNamePrefix + pDeviceType.DeviceName + _cstrDeviceNamePostfix + pDeviceType.DeviceRevisionId + _cstrDeviceNameAddition;

				strDeviceTypeInformation = pDeviceType.Information;

				bRetVal = true;
			}
			else if (pDeviceType.DeviceName == null)
			{
				// show a deferred license dummy name
				strDeviceName = _cstrUnlicensedDeviceTypeNameInCatalog;
				strDeviceTypeInformation = _cstrUnlicensedDeviceTypeNameInCatalog;

				bRetVal = true;
			}
			else
			{
				// no license for the device type
				// process this DTMS's device type entries like the "usual" DTM'
				bRetVal = false;
			}

			return bRetVal;
		}

		/// <summary>
		/// Get the ActiveXProgId of the Function
		/// </summary>
		/// <param name="functionCall">function call</param>
		/// <param name="iFunctionId">function id</param>
		/// <param name="ProgId">ProgId</param>
		/// <returns>the result of the base implementation</returns>
		protected override bool HandleIDtmActiveXInformation_GetActiveXProgId(string functionCall, int iFunctionId, ref string ProgId)
		{
			bool bRetVal = base.HandleIDtmActiveXInformation_GetActiveXProgId(functionCall, iFunctionId, ref ProgId);

			// Function 20002 gets the simple container; every other function id gets the customer
			// container, overriding whatever the base call returned. The GUID method below must
			// keep the same mapping.
			if (iFunctionId == 20002)
			{
				ProgId = _cstrProgIdSimpleGUIContainer;
			}
			else
			{
				ProgId = _cstrProgIdCustomerGUIContainer;
			}
			return bRetVal;
		}

		/// <summary>
		/// Get the ActiveXGuid of the Function
		/// </summary>
		/// <param name="functionCall">function call</param>
		/// <param name="iFunctionId">function id</param>
		/// <param name="Guid">guid</param>
		/// <returns>the result of the base implementation</returns>
		protected override bool HandleIDtmActiveXInformation_GetActiveXGuid(string functionCall, int iFunctionId, ref string Guid)
		{

			bool bRetVal = base.HandleIDtmActiveXInformation_GetActiveXGuid(functionCall, iFunctionId, ref Guid);

			if (iFunctionId == 20002)
			{
				Guid = _cstrGUIDSimpleGUIContainer;
			}
			else
			{
				Guid = _cstrGUIDCustomerGUIContainer;
			}
			return bRetVal;
		}

		/// -----------------------------------------------------------------------------
		/// <summary>
		///     Gets the corrected name of the device type assembly.
		/// </summary>
		/// -----------------------------------------------------------------------------
		protected override string getCorrectedDeviceTypeAssemblyName(string assemblyName)
		{
			return CustomDefinitionsBase.OverrideDeviceTypeAssemblyName(assemblyName);
		}

		/// -----------------------------------------------------------------------------
		/// <summary>
		///     Gets the vendor name.
		/// </summary>
		/// -----------------------------------------------------------------------------
		protected override void GenerateVendorName(IDeviceType pDeviceType, ref string strVendorName)
		{
			// override the standard setting here.
			strVendorName = pDeviceType.VendorName + _cstrVendorNameSuffix;
		}


		/// @name IGuiModuleHostMember interface implementation

		/// -----------------------------------------------------------------------------
		/// <summary>
		///     <c>IGuiModuleHostMember</c> interface implementation
		///     <br/>Handles the IGuiModuleHostMember.GetGuiModuleHostProgID() call.
		/// </summary>
		/// -----------------------------------------------------------------------------
		public override string GetGuiModuleHostProgID()
		{
			return _cstrProgIdGUI;
		}


		/// -----------------------------------------------------------------------------
		/// <summary>
		///     Checks the license for the device type catalog.
		/// </summary>
		/// <remarks>
		///     Please remove all implemented code that was generated by the wizard in
		///     this function and implement your own code.
		/// </remarks>
		/// -----------------------------------------------------------------------------
		private void CheckLicenseForCatalog(string strDtmDeviceName)
		{
			this._bIsLicensedForCatalog = CheckLicenseImpl(strDtmDeviceName);
		}

		private bool CheckLicenseImpl(string strDtmDeviceName)
		{
			// CONDITION #200 not therm a DTM's license to its instantiation.
			// CONDITION #222 allow access to device types of any vendor licensed for the construction kit.
			bool bIsLicensed = false;
			string strServerMessageTest = null;

			// Only a successful attach is checked for IsLicensed; a failed attach always counts as
			// unlicensed.
			if (_uLicense.AttachClient(strDtmDeviceName, _cstrDeveloperKey, String.Empty, GetVersionString(), strServerMessageTest) == true)
			{
				bIsLicensed = _uLicense.IsLicensed;
			}

			return bIsLicensed;
		}


		/// -----------------------------------------------------------------------------
		/// <summary>
		///     Executes the given job.
		/// </summary>
		/// -----------------------------------------------------------------------------
		private bool ExecuteJob(clsAsyncJob uAsyncJob, bool bSynchronous)
		{
			bool bRetVal = false;
			return bRetVal;
		}

		#endregion

		#region private helper
		private string GetVersionString()
		{
			string tResult = null;
			// try the alternative way
			tResult = this.ParseConfigFileForSetting("DtmVersion");
			if (tResult == null)
			{
				// use this (less convenient) C# approach

				// extend version to the postfix in this case
				tResult = string.Format("{0}.{1:d2}.{2:d2}.{3:d2}", base.AssemblyVersion.Major, base.AssemblyVersion.Minor, base.AssemblyVersion.Build, base.AssemblyVersion.Revision);
			}

			return tResult;
		}

		/// <summary>
		/// Gets the configured date.
		/// </summary>
		private DateTime GetDtmDate()
		{
			string tResult = null;
			// get the DTM date from the config file
			tResult = this.ParseConfigFileForSetting("DtmDate");
			// A missing setting and an unparsable one both end in the compile date, so this method
			// never throws for a bad DtmDate value.
			if (tResult == null)
			{
				// fall back to compilation date
				return DtmCompileDate();
			}

			try
			{
				// DateTime.Parse uses the current culture, so the same configured text can parse
				// differently or fail on machines with other regional settings.
				return DateTime.Parse(tResult);
			}
			catch
			{
				return DtmCompileDate();
			}
		}

		/// <summary>
		/// Gets the configured DTM name
		/// </summary>
		private string GetDtmName()
		{
			string tResult = "DTM-TELRALOR";
			string tName = this.ParseConfigFileForSetting("DtmName");
			// An empty DtmName entry counts as absent and keeps the default "DTM-TELRALOR".
			if (tName != null && tName != string.Empty)
			{
				tResult = tName;
			}

			return tResult;
		}

		/// <summary>
		/// Returns the value attribute of the first Setting element whose name attribute equals the
		/// tag, or null if the tag is null or empty, no file is found, or no element matches. Any
		/// read or schema error is rethrown as InvalidOperationException.
		/// </summary>
		private string ParseConfigFileForSetting(string strTagname)
		{
			string tSettingValue = null;

			if (strTagname != null && strTagname != string.Empty)
			{
				string strFileName = null;
				string strSchema = null;
				string strPath = null;

				// content of configuration file is copied to subfolder DT by package alogorithm
				if (DtmDataPath != null && DtmDataPath != string.Empty && "DTM-Configuration" != string.Empty)
				{
					strFileName = Path.Combine(DtmDataPath, "DTM-Configuration.xml");
					strSchema = Path.Combine(DtmDataPath, "DTM-Configuration.xsd");
				}

				// In the case the file is not available in parent folder (aka "the old way")
				// try the new xml/xsd configuration file format. 
				if (strFileName == null || !File.Exists(strFileName))
				{
					// Set up a list of possible hierarchy levels
					strFileName = null;
					strSchema = null;

					// find the DTM directory
					strPath = DDDeviceDTM.GetDeviceTypePath(DtmDataPath, this);

					// gets all directories in DTM subfolder
					DirectoryInfo dir = new DirectoryInfo(strPath);
					//get all files that match the criteria in an array
					DirectoryInfo[] DTMYFiles = dir.GetDirectories("DT*");

					// Directory order decides which configuration is used when several "DT*"
					// folders hold one; if none does, strFileName is left pointing at a missing
					// file and the next step replaces it.
					foreach (DirectoryInfo uDir in DTMYFiles)
					{
						strFileName = Path.Combine(strPath, uDir.Name);
						// tweak!! config file is copiedhere to subfolder \DTM-specificFolder\DTM-specificFolder by packaging agorithm
						strFileName = Path.Combine(strFileName, uDir.Name);
						strSchema = Path.Combine(strFileName, "DTM-Configuration.xsd");
						strFileName = Path.Combine(strFileName, "DTM-Configuration.xml");

						if (File.Exists(strFileName))
						{
							// break if file is found
							break;
						}
					}
				}

				// try "in place" as a last resort
				if (strFileName == null || !File.Exists(strFileName))
				{
					// Set up a list of possible hierarchy levels
					strFileName = null;
					strSchema = null;

					// ToLower changes the whole path, and Replace removes every ".dll" in it, not
					// only the extension.
					strPath = System.Reflection.Assembly.GetExecutingAssembly().Location.ToLower().Replace(".dll", string.Empty);
					if ("DTM-Configuration" != string.Empty)
					{
						strFileName = Path.Combine(strPath, "DTM-Configuration.xml");
					}
					if ("DTM-Configuration" != string.Empty)
					{
						strSchema = Path.Combine(strPath, "DTM-Configuration.xsd");
					}
				}

				// get configuration file of more than one format is availble it has been taken from 
				// first valid set of the 3 alternatives above
				if (strFileName != null && File.Exists(strFileName))
				{
					System.Xml.XmlReader uValReader = null;
					try
					{
						System.Xml.XmlTextReader uTextReader = new System.Xml.XmlTextReader(strFileName);
						// Clearing the resolver keeps external entities and DTDs in the file from
						// being fetched.
						uTextReader.XmlResolver = null;
						uValReader = uTextReader;
						// The schema is applied only when its file exists beside the XML; without
						// it the file is read unvalidated.
						if (strSchema != null && File.Exists(strSchema))
						{
							StreamReader sr = null;
							try
							{
								// read the type information files
								sr = new System.IO.StreamReader(strSchema);
								System.Xml.Schema.XmlSchema uXsdSchema = System.Xml.Schema.XmlSchema.Read(sr, null);

								System.Xml.XmlValidatingReader uValData = new System.Xml.XmlValidatingReader(uValReader);
								uValData.XmlResolver = null;
								uValData.Schemas.Add(uXsdSchema);
								uValData.ValidationType = System.Xml.ValidationType.Schema;
								uValReader = uValData;
							}
							catch (Exception e)
							{
								// exception // file not readable
								throw new InvalidOperationException(String.Format("Failed to load configuration schema file {0}.", strSchema), e);
							}
							finally
							{
								if (sr != null)
									sr.Close();
							}
						}

						while (uValReader.Read())
						{
							// is expected xml element
							if (uValReader.IsStartElement() && uValReader.Name == "Setting" && uValReader.HasAttributes)
							{
								// parse all attributes
								string tName = null;
								string tValue = null;

								// Attributes are read by name, so their order in the element does
								// not matter; an element missing "value" yields null for a
								// matching tag.
								while (uValReader.MoveToNextAttribute())
								{
									if (uValReader.Name == "name")
									{
										tName = uValReader.Value;
									}
									else if (uValReader.Name == "value")
									{
										tValue = uValReader.Value;
									}
								}

								//Is this the Tag we are searching for?
								if (tName == strTagname)
								{
									// save the value and leave the methode if the tag is found
									tSettingValue = tValue;
									// Only the first matching Setting counts; later duplicates
									// with the same name are ignored.
									break;
								}
								else
								{
									// reset attribute-tag temporary memory log
									tName = null;
									tValue = null;
								}

							}
						}
					}
					catch (Exception e)
					{
						// exception // file not readable
						throw new InvalidOperationException(String.Format("Failed to load configuration file {0}.", strFileName), e);
					}
					finally
					{
						// Closing the outermost reader also closes the text reader it wraps, since
						// both end up referenced through uValReader.
						if (uValReader != null)
							uValReader.Close();
					}
				}
			}


			return tSettingValue;
		}

		/// <summary>
		/// Gets the requested TLO
		/// </summary>
		private void GetTLOIdAndLabel(CHostResource.Function func, out string strLabel, out short TLOId, out string strMenuName)
		{
			string aStrOrderedTlo;
			string strTLON;
			string strLabelIndex;
			DATASET usedDataset = DATASET.APPLICATION;
			switch (func)
			{
				case CHostResource.Function.Online: aStrOrderedTlo = "device_root_menu"; strTLON = "root_menu"; strLabelIndex = "LabelFunctionOnline"; usedDataset = DATASET.DEVICE; break;
				case CHostResource.Function.Offline: aStrOrderedTlo = "offline_root_menu"; strTLON = "root_menu"; strLabelIndex = "LabelFunctionOffline"; usedDataset = DATASET.APPLICATION; break;
				case CHostResource.Function.Observe: aStrOrderedTlo = "process_variables_root_menu"; strTLON = "process_variables"; strLabelIndex = "LabelFunctionObserve"; usedDataset = DATASET.DEVICE; break;
				case CHostResource.Function.Diagnosis: aStrOrderedTlo = "diagnostic_root_menu"; strTLON = "diag_service"; strLabelIndex = "LabelFunctionDiagnosis"; usedDataset = DATASET.DEVICE; break;
				// Unknown functions look up empty names and an empty label key.
				default: aStrOrderedTlo = strLabelIndex = strTLON = string.Empty; break;
			}

			// The ordered menu name is tried first; when its id is 0 the plain menu name is used,
			// and strMenuName reports which one was found.
			TLOId = ((IAttributeIDTable)this.DeviceDriver).GetTLOId(aStrOrderedTlo);
			strMenuName = aStrOrderedTlo;
			if (TLOId == 0)
			{
				TLOId = ((IAttributeIDTable)this.DeviceDriver).GetTLOId(strTLON);
				strMenuName = strTLON;
			}

			// get the label
			strLabel = this.Resource.GetResourceLabel("__DTMFunctions", strLabelIndex, usedDataset);

		}

		/// <summary>
		/// Falls back to the linker timestamp stored in this assembly's own file header, so the
		/// date tracks the build when no configuration value is present.
		/// </summary>
		private DateTime DtmCompileDate()
		{
			DateTime result;
			const int peHeaderOffset = 60;
			const int linkerTimestampOffset = 8;

			result = new DateTime();
			string tLocalFilePath = System.Reflection.Assembly.GetExecutingAssembly().Location;
			// The buffer is at least 4 bytes so the same array can first hold the 32-bit header
			// offset and then the whole file header.
			byte[] buffer = new byte[System.Math.Max(Marshal.SizeOf(typeof(_IMAGE_FILE_HEADER)), 4)];
			using (FileStream stream = new FileStream(tLocalFilePath, FileMode.Open, FileAccess.Read))
			{
				stream.Position = peHeaderOffset;
				stream.Read(buffer, 0, 4);
				// The 4 bytes read at offset 60 hold the file offset of the "PE\0\0" signature;
				// the COFF file header follows that signature directly.
				stream.Position = BitConverter.ToUInt32(buffer, 0); // COFF header offset
				stream.Read(buffer, 0, 4); // "PE\0\0"
				stream.Read(buffer, 0, buffer.Length);
			}

			// The buffer is pinned so its address stays fixed while Marshal.PtrToStructure copies
			// it into the struct; Free in finally releases the pin even if marshalling throws.
			GCHandle pinnedBuffer = GCHandle.Alloc(buffer, GCHandleType.Pinned);
			try
			{
				_IMAGE_FILE_HEADER coffHeader = (_IMAGE_FILE_HEADER)Marshal.PtrToStructure(pinnedBuffer.AddrOfPinnedObject(), typeof(_IMAGE_FILE_HEADER));
				// TimeDateStamp is seconds since 1970-01-01 UTC; the sum is treated as UTC and
				// shifted to local time, so a stamp of 86400 gives 1970-01-02 00:00 UTC before the
				// shift.
				result = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1) + new TimeSpan(coffHeader.TimeDateStamp * TimeSpan.TicksPerSecond));
			}
			finally
			{
				pinnedBuffer.Free();
			}

			return result;
		}

		/// <summary>
		/// Field order and widths must match the COFF file header layout read from disk, because
		/// the struct is filled byte for byte from the file; reordering fields moves TimeDateStamp.
		/// </summary>
		private struct _IMAGE_FILE_HEADER
		{
			public ushort Machine;
			public ushort NumberOfSections;
			public uint TimeDateStamp;
			public uint PointerToSymbolTable;
			public uint NumberOfSymbols;
			public ushort SizeOfOptionalHeader;
			public ushort Characteristics;
		}

		#endregion
	}

	#endregion
}
