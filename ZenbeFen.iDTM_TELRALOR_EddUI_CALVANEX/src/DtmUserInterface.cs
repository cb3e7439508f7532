/*
 * COM-visible device user interface control that overrides hooks of DtmUserInterfaceControl.
 * CreateDtmBridge supplies the DtmBridge that the other overrides use through the DtmBridge
 * property. RegisterResources adds this assembly's image resource file to that bridge, and
 * GetContentForOnlineProtector later reads the no-connection image through the bridge's
 * ResourceManager. The identification area gets default content built from the device name and
 * vendor, and no logos.
 */
using System;
using ZenbeFen.Frameworks.GenericUI.Logic.Components;
using ZenbeFen.Frameworks.GenericUI.Presentation.Components;
using ZenbeFen.Frameworks.GenericUI.DtmBridge;
using ZenbeFen.Frameworks.GenericUI.Presentation.GaldaVo;
using System.Runtime.InteropServices;
using System.Drawing;

namespace ZenbeFen.iDTM_TELRALOR_EddUI_CALVANEX
{
	/// <summary>
	/// The Guid equals DtmIdentity.ClassId, and the ProgId comes from DtmIdentity, so COM registers
	/// the control under those identities.
	/// </summary>
	[Guid("3F108E7C-BC18-40E6-9C0D-C9B9CF83ED0F")]
	[ComVisible(true)]
	[ProgId(DtmIdentity.ProgId)]
    public sealed class DtmUserInterface 
        : DtmUserInterfaceControl
	{
		private System.ComponentModel.Container components = null;

		public DtmUserInterface()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

        private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}

		protected override void RegisterResources()
		{
            // Base resources are registered first, and then this assembly's image file is added.
            base.RegisterResources();

            // The file name is built from the namespace, for example
            // "ZenbeFen.iDTM_TELRALOR_EddUI_CALVANEX" +
            // ".ZenbeFen.iDTM_TELRALOR_EddUI_CALVANEX.Images.resources".
            System.Reflection.AssemblyName asmName = typeof(DtmResources).Assembly.GetName();
            string resourcePath = typeof(DtmResources).Namespace;
            base.DtmBridge.RegisterResourceFile(
                asmName,
                resourcePath + @".ZenbeFen.iDTM_TELRALOR_EddUI_CALVANEX.Images.resources");
        }


		protected override IEddManagedMenuItem CreateIdentificationAreaContent()
		{
			// The manager is given both this control and the bridge before it builds items from
			// the device name and vendor.
			DtmIdentificationAreaContentManager identAreaMgr = new DtmIdentificationAreaContentManager();
			identAreaMgr.Initialize(this);
			identAreaMgr.Initialize(DtmBridge);

			return identAreaMgr.CreateDefaultTELRALORContentItems(DtmBridge.GetDeviceName(),
															  DtmBridge.GetDeviceVendor());
		}

		/// <summary>
		/// No logo is supplied for either side of the identification area.
		/// </summary>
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
			// The lookup depends on the image resource file added in RegisterResources.
			return DtmBridge.ResourceManager.GetImage(DtmResources.Common.ConnectionNotEstabilished);
		}

		protected override IDtmBridge CreateDtmBridge()
		{
			// The bridge receives this control as its user interface.
			return new DtmBridge(this);
		}
	}

	// ProgId must be unique
	// ProgId needs to be aligned for all DTM DLLs in the project, to enable device specific casting  
	public struct DtmIdentity
	{
		public const string ProgId = "iDTM.TELRALOR.SDKMODULE.EDDUI.CALVANEX";
		/// <summary>
		/// Holds the same value as the Guid attribute on DtmUserInterface, so changing one without
		/// the other makes them disagree.
		/// </summary>
		public const string ClassId = "3F108E7C-BC18-40E6-9C0D-C9B9CF83ED0F";
	}
}
