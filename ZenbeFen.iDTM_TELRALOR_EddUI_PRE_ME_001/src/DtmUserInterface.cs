/*
 * COM-visible user interface control for this module, registered under the ProgId and ClassId held
 * in DtmIdentity. It creates its own DtmBridge and registers the images resource file. It fills
 * the identification area with the default TELRALOR items built from the bridge's device name and
 * vendor, supplies no logos, and shows the connection-not-established image for the online
 * protector.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Runtime.InteropServices;
using ZenbeFen.Frameworks.GenericUI.DtmBridge;
using ZenbeFen.Frameworks.GenericUI.Logic.Components;
using ZenbeFen.Frameworks.GenericUI.DtmBridge.GaldaVo;
using ZenbeFen.Frameworks.GenericUI.Presentation.Components;
using ZenbeFen.Frameworks.GenericUI.Presentation.GaldaVo;

namespace ZenbeFen.iDTM_TELRALOR_EddUI_PRE_ME_001
{
	public struct DtmIdentity 
	{
		/// <summary>
		/// Both constants feed the class attributes below, so changing them changes the COM
		/// identity that clients use to create this control.
		/// </summary>
		public const string ProgId  = "iDTM.TELRALOR.SDKMODULE.EDDUI.PRE_ME_001";
		public const string ClassId = "5FBCB470-A8BE-4994-B5AE-DBA122657DAC";
	}

	[Guid(DtmIdentity.ClassId), ComVisible(true), ProgId(DtmIdentity.ProgId)]
	public sealed class DtmUserInterface : DtmUserInterfaceControl
	{	
		private System.ComponentModel.Container components;

		#region Construction

		public DtmUserInterface()
		{
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
		}

		#endregion

		#region Registration

		protected override void RegisterResources()
		{
			base.RegisterResources();
			AssemblyName assName = typeof(DtmResources).Assembly.GetName();
			string namespaceName = typeof(DtmResources).Namespace;

			// This name must match the embedded .resources manifest name, because the image in
			// DtmResources.Common is looked up from it.
			DtmBridge.RegisterResourceFile(assName, namespaceName + ".ZenbeFen.iDTM_TELRALOR_EddUI_PRE_ME_001.Images.resources");
		}

		#endregion

		#region DtmUserInterfaceControl

		protected override IEddManagedMenuItem CreateIdentificationAreaContent()
		{
			// The manager gets both the control and the bridge before it builds the default TELRALOR
			// identification items.
			DtmIdentificationAreaContentManager contentCreator = new DtmIdentificationAreaContentManager();
			contentCreator.Initialize(this);
			contentCreator.Initialize(this.DtmBridge);
			return contentCreator.CreateDefaultTELRALORContentItems(this.DtmBridge.GetDeviceName(), this.DtmBridge.GetDeviceVendor());
		}

		protected override Image GetIdentificationAreaLogoRightSide()
		{
			return null;
		}

		protected override Image GetIdentificationAreaLogoLeftSide()
		{
			return null;
		}

		public override Image GetContentForOnlineProtector()
		{
			return DtmBridge.ResourceManager.GetImage(DtmResources.Common.ConnectionNotEstabilished);
		}	

		protected override IDtmBridge CreateDtmBridge()
		{
			// Passing this control lets the bridge call back into it as its IDtmUserInterface.
			return new DtmBridge(this);
		}

		#endregion
	}
}
