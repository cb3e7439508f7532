/*
 * Adapts the generic DTM user interface to an SDK-hosted device module, and receives host status
 * calls through ICWGUIInformer. Initialize stores the SDK settings and runs the base
 * initialization sequence; the Create overrides supply the SDK-specific configuration, command
 * factories, observer manager, info object, resource manager and plugin connectors.
 * CreateResourceManager registers a device type and an instance with the shared resource manager
 * and keeps both keys in fields. RegisterResourceFile needs the device type key, and Dispose uses
 * both keys to unregister.
 */
using System;
using System.Reflection;

using ZenbeFen.Frameworks.GenericUI.Commands;
using ZenbeFen.Frameworks.GenericUI.Configuration;
using ZenbeFen.Frameworks.GenericUI.Data.Resources;
using ZenbeFen.Frameworks.GenericUI.DtmBridge.GaldaVo.Commands;
using ZenbeFen.Frameworks.GenericUI.DtmBridge.GaldaVo.Data;
using ZenbeFen.Frameworks.GenericUI.DtmBridge.GaldaVo.Observers;
using ZenbeFen.Frameworks.GenericUI.DtmBridge.GaldaVo.SdkLayer;
using ZenbeFen.Frameworks.GenericUI.DtmDataTypes;
using ZenbeFen.Frameworks.GenericUI.GenericInterfaces.Common;
using ZenbeFen.Frameworks.GenericUI.Observers;
using ZenbeFen.Frameworks.GenericUI.Presentation;

using CoDIA.Infrastructure.DesignByContract;
using CoDIA.Infrastructure.Localization;
using CoDIA.Infrastructure.Logging;

using SDKTYPELIBLib;

namespace ZenbeFen.Frameworks.GenericUI.DtmBridge.GaldaVo
{
	public abstract class SdkDtmBridge : SdkLayer.SdkDtmBridgeBase, CWBASEINTERFACESLib.ICWGUIInformer
	{
		protected SdkDtmBridge(IDtmUserInterface dtmUserInterface)
			: base(dtmUserInterface)
		{
			_InitSettings = null;

			_DeviceTypeId = null;
			_InstanceId = null;
		}

		#region IDtmBridge Implementation ========================================================== 

		public override Boolean ShouldDisposeDtmUserInterface
		{
			get { return true; }
		}

		#endregion ================================================================================

		#region Dispose ============================================================================

		protected override void Dispose(Boolean disposing)
		{
			// Both keys are set only by CreateResourceManager, so a bridge that never built its
			// resource manager skips unregistering; clearing them makes a repeated Dispose(true)
			// skip this block.
			if (disposing && _DeviceTypeId != null && _InstanceId != null)
			{
				CodiaResourceManager.UnregisterDeviceType(_DeviceTypeId, _InstanceId);

				_DeviceTypeId = null;
				_InstanceId = null;
			}

			base.Dispose(disposing);
		}

		#endregion ================================================================================

		#region Initialize =========================================================================

		public override void Initialize(IDtmBridgeInitSettings settings)
		{
			// A bridge is initialized once, and the settings must be the SDK variant because
			// GetInitSettings hands them back typed as SdkDtmBridgeInitSettings.
			DbC.Assert(this, !IsInitialized, "The SdkDtmBridge is already initialized.");
			DbC.Require(this, settings is SdkDtmBridgeInitSettings, "The 'settings' must be initialized with the SdkDtmBridgeInitSettings class instance.");

			_InitSettings = settings as SdkDtmBridgeInitSettings;

			// Settings are stored before the sequence runs, so code reached from it can already
			// call GetInitSettings.
			InitializeSequence();
		}

		protected override IGuiConfiguration CreateGuiConfiguration()
		{
			// The configuration gets its own settings object, built from the device description
			// data path and the SDK init string, not the object passed to Initialize.
			return new SdkGuiConfiguration(new SdkDtmBridgeInitSettings(SdkManager.DDInformation.DataPath, SdkInitString));
		}

		protected override IEddCommandFactory CreateEddCommandFactory()
		{
			return new SdkEddCommandFactory(this);
		}

		protected override IDtmCommandFactory CreateDtmCommandFactory()
		{
			return new SdkDtmCommandFactory(this);
		}

		protected override IObserverManager CreateObserverManager()
		{
			// The user interface is passed as ISynchronizeInvoke only when it implements that
			// interface; otherwise the as cast yields null.
			return new SdkObserverManager(this, SdkManager, DtmUserInterface as System.ComponentModel.ISynchronizeInvoke);
		}

		protected override IDtmInfo CreateDtmInfo()
		{
			return new SdkDtmInfo(this);
		}

		protected override IResourceManager CreateResourceManager()
		{
			// Reads GuiConfiguration, so the configuration must exist before this runs. Example:
			// manufacturer 1, device 2, device version 3, DDL version 4 and product id P give
			// "iDTM DeviceType[1-2-3-4] P".
			_DeviceTypeId =
				String.Format("iDTM DeviceType[{0}-{1}-{2}-{3}] {4}", SdkManager.DDInformation.ManufacturerID,
				              SdkManager.DDInformation.DeviceID, SdkManager.DDInformation.DeviceVersion,
				              SdkManager.DDInformation.DDLVersion, GuiConfiguration.DtmSettings.CustomProductId);
			// Appending the hash code, e.g. "iDTM DeviceType[1-2-3-4] P Instance[12345]", gives
			// bridges of the same device type separate instance keys as long as their hash codes
			// differ.
			_InstanceId = String.Format("{0} Instance[{1}]", _DeviceTypeId, GetHashCode());

			// Registration must precede RegisterResourceFile, which needs _DeviceTypeId, and the
			// lookup at the end.
			CodiaResourceManager.RegisterDeviceType(_DeviceTypeId, _InstanceId);

			// Register common resources
			AssemblyName dataAssemblyName = typeof(GuiResources).Assembly.GetName();
			String resNameSpace = typeof(GuiResources).Namespace;

			// Each resource name is the namespace of GuiResources followed by the path of the
			// embedded resources file in that assembly.
			RegisterResourceFile(dataAssemblyName, resNameSpace + ".ZenbeFen.Frameworks.GenericUI.Resources.Images.resources");
			RegisterResourceFile(dataAssemblyName, resNameSpace + ".ZenbeFen.Frameworks.GenericUI.Resources.Strings.resources");

			return CodiaResourceManager.GetResourceManager(_DeviceTypeId, _InstanceId);
		}

		protected override IDtmPluginConnector CreatePluginConnectorInternal(String pluginName, Object plugin, String initString)
		{
			var connector = new SdkPluginConnector(this);
			connector.Initialize(pluginName, plugin, initString);

			return connector;
		}

		protected override IDtmFunction CreateDtmFunction(String name)
		{
			LogDevelop.NotImplementedFail(this, "The CreateDtmFunction not implemented.");
			return null;
		}

		/// <summary>
		/// Files are registered against the device type key, not the instance key, and only after
		/// CreateResourceManager has set it. A failing registration is logged as fatal and
		/// swallowed, so the caller goes on without that file.
		/// </summary>
		public void RegisterResourceFile(AssemblyName resourceAssembly, String resourceFileName)
		{
			DbC.RequireParameterNotNull(this, resourceAssembly);
			DbC.RequireParameterNotNull(this, resourceFileName);
			DbC.RequireMemberNotNull(this, _DeviceTypeId);

			try
			{
				CodiaResourceManager.RegisterResourceFile(_DeviceTypeId, resourceAssembly, resourceFileName);
			}
			catch (Exception ex)
			{
				Log.Fatal(this, String.Format("Failed to register resource file: {0}.", resourceFileName), ex);
			}
		}

		protected SdkDtmBridgeInitSettings GetInitSettings()
		{
			// Fails the contract if called before Initialize has stored the settings.
			DbC.RequireMemberNotNull(this, _InitSettings);
			return _InitSettings;
		}

		#endregion ================================================================================ 

		#region ICWGUIInformer Implementation ====================================================== 

		void CWBASEINTERFACESLib.ICWGUIInformer.SetStatusPart(Int32 iPart, Int32 idIcon, String bstrText)
		{
			// Status updates that arrive before initialization, after disposal, or when the info
			// object is not an SdkDtmInfo are dropped.
			if (!IsDisposed && IsInitialized && DtmInfo is SdkDtmInfo)
				((SdkDtmInfo)DtmInfo).UpdateDtmStatusInfo(iPart, idIcon, bstrText);
		}

		void CWBASEINTERFACESLib.ICWGUIInformer.OnStateChanged(Int32 iState)
		{
			// NOT IMPLEMENTED
		}

		void CWBASEINTERFACESLib.ICWGUIInformer.SetCustomStatusPart(Int32 iPart, String bstrIconPath, String bstrText, Int32 nWidth)
		{
			// NOT IMPLEMENTED
		}
		
		void CWBASEINTERFACESLib.ICWGUIInformer.SetLock(Boolean bLock)
		{
			// NOT IMPLEMENTED
		}

		void CWBASEINTERFACESLib.ICWGUIInformer.SetCustomLock(Byte colBGRed, Byte colBGGreen, Byte colBGBlue, String bstrImagePath, Boolean bTransparent)
		{
			// NOT IMPLEMENTED
		}

		#endregion ================================================================================ 

		private SdkDtmBridgeInitSettings _InitSettings;

		/// <summary>
		/// Keys for the shared resource manager; both are null until CreateResourceManager runs and
		/// again after Dispose.
		/// </summary>
		private string _DeviceTypeId;
		private string _InstanceId;
	}
}
