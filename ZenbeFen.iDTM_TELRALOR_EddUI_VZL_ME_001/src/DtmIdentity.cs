/*
 * Exposes a COM-visible device user interface control together with its installer.
 * DtmUserInterface extends the framework control, registers this assembly's image resources and
 * builds the identification area through a content manager fed by its bridge. It also creates a
 * DtmBridge bound to itself. DtmIdentity supplies the ProgId and class GUID used in its COM
 * attributes, and DtmInstallHelper registers or unregisters the assembly for COM during install
 * and uninstall.
 */
namespace ZenbeFen.iDTM_TELRALOR_EddUI_VZL_ME_001 {

	using System;
	using System.ComponentModel;
	using System.Configuration.Install;
	using System.Runtime.InteropServices;

	using ZenbeFen.Frameworks.GenericUI.DtmBridge;
	using ZenbeFen.Frameworks.GenericUI.DtmBridge.GaldaVo;
	using ZenbeFen.Frameworks.GenericUI.Presentation;
	using ZenbeFen.Frameworks.GenericUI.Presentation.GaldaVo;
	using ZenbeFen.Frameworks.GenericUI.Logic.Components;
	using ZenbeFen.Frameworks.GenericUI.Presentation.Components;
	using System.Drawing;

	#region .NET Settings

	[ComVisible(true), ProgId(DtmIdentity.ProgId), Guid(DtmIdentity.ClassId)]
	public sealed class DtmUserInterface : DtmUserInterfaceControl {
		private System.ComponentModel.Container components = null;

		public DtmUserInterface() {
			InitializeComponent();
		}

		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
		}

		/// <summary>
		/// Runs the base registration first, then registers a resource file whose name repeats the
		/// namespace: with namespace ZenbeFen.iDTM_TELRALOR_EddUI_VZL_ME_001 the name becomes that
		/// namespace, a dot, the namespace again and .Images.resources.
		/// </summary>
		protected override void RegisterResources() {
			base.RegisterResources();
			System.Reflection.AssemblyName assemblyName = typeof(DtmResources).Assembly.GetName();
			String namespaceName = typeof(DtmResources).Namespace;
			this.DtmBridge.RegisterResourceFile(assemblyName, namespaceName+".ZenbeFen.iDTM_TELRALOR_EddUI_VZL_ME_001.Images.resources");
		}

		/// <summary>
		/// Hands the manager this control and then its bridge before asking it for the default
		/// content, whose device name and vendor are read from the same bridge.
		/// </summary>
		protected override ZenbeFen.Frameworks.GenericUI.Presentation.Components.IEddManagedMenuItem CreateIdentificationAreaContent() {

			DtmIdentificationAreaContentManager identificationAreaManager = 
				new DtmIdentificationAreaContentManager();
				
			identificationAreaManager.Initialize(this);
			identificationAreaManager.Initialize(this.DtmBridge);

			return identificationAreaManager.CreateDefaultTELRALORContentItems
				(this.DtmBridge.GetDeviceName()
				,this.DtmBridge.GetDeviceVendor());
		}

		#region Logo

		/// <summary>
		/// Gets right side logo.
		/// </summary>
		protected override System.Drawing.Image GetIdentificationAreaLogoRightSide()
		{
			return null;
		}

		/// <summary>
		/// Gets left side logo.
		/// </summary>
		protected override System.Drawing.Image GetIdentificationAreaLogoLeftSide()
		{
			return null;
		}
		#endregion

		#region Online check protector
		public override System.Drawing.Image GetContentForOnlineProtector() {
			// Resolves the shared not-connected image descriptor through the bridge's resource
			// manager.
			return DtmBridge.ResourceManager.GetImage(DtmResources.Common.ConnectionNotEstabilished);
		}
		#endregion

		#region Custommization of standard Dtm.dll functionality.
		/// <summary>
		/// Overriden functions of DtmUserInterfaceControl
		/// </summary>
		#region Data binding and synchronization

		protected override IDtmBridge CreateDtmBridge() {
			// Supplies this namespace's DtmBridge subclass, constructed around this control.
			return new DtmBridge(this);
		}
		#endregion
		#endregion
	}
	#endregion

	public struct DtmIdentity {
		public const string ProgId = "DTM.TELRALOR.SDKMODULE.EDDUI.VZL_ME_001";
		public const string ClassId = "F6EFF049-2CB4-40E0-BEEE-A711FC1122CD";
	}

	
	#region .NET settings

	public class DtmBridge : SdkDtmBridge {
		public DtmBridge(IDtmUserInterface dtmUserInterface) : base(dtmUserInterface) {
		}
	}

	/// <summary>
	/// RunInstaller(true) lets installer tools such as InstallUtil discover and run this class.
	/// </summary>
	[RunInstaller(true)]
	public sealed class DtmInstallHelper : Installer {
		public DtmInstallHelper() {
		}

		public override void Install(System.Collections.IDictionary stateSaver)
		{
			base.Install(stateSaver);
    
			// SetCodeBase records the assembly's location in the COM registration; a false result
			// aborts the install with InstallException.
			RegistrationServices registrationServices = new RegistrationServices();
			if (!registrationServices.RegisterAssembly(this.GetType().Assembly,AssemblyRegistrationFlags.SetCodeBase)) {
				throw new InstallException("Failed To Register iDTM UserInterface for COM");
			}
		}

		public override void Uninstall(System.Collections.IDictionary savedState)
		{
			base.Uninstall(savedState);
			RegistrationServices registrationServices = new RegistrationServices();

			// As in Install, the base work runs first and a false result throws.
			if (!registrationServices.UnregisterAssembly(this.GetType().Assembly)) {
				throw new InstallException("Failed To Unregister iDTM UserInterface for COM");
			}
			
		}

	}
	#endregion

}
