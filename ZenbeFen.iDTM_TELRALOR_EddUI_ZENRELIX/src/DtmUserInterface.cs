using System;
using System.Reflection;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.Drawing;
using ZenbeFen.Frameworks.GenericUI.DtmBridge;
using ZenbeFen.Frameworks.GenericUI.Logic.Components;
using ZenbeFen.iDTM.EddUserInterface.Core;

namespace ZenbeFen.iDTM_TELRALOR_EddUI_ZENRELIX
{
	/// <summary>
	/// User Interface for iDTM_TELRALOR_EddUI_ZENRELIX.
	/// </summary>
	[Guid (DtmIdentity.ClassId)]
	[ProgId (DtmIdentity.ProgId)]
	[ComVisible (true)]
	public sealed class DtmUserInterface : iDTMUserInterfaceBase
	{
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Constructor.
		/// </summary>
		public DtmUserInterface()
		{
			// This call is required by the COM Designer.
			InitializeComponent();
		}

		/// <summary>
		/// This method is required by the COM Designer
		/// Do not modify this method. 
		/// Manual change to this method may result the Designer to stop working properly.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}

		/// <summary>
		/// Registers the resources.
		/// </summary>
		protected override void RegisterResources()
		{
			// Base resources are registered first, then this assembly's image file.
			base.RegisterResources();

			AssemblyName commonResourceAssemblyName = typeof (DtmResources).Assembly.GetName();
			string commonResourceNamespace = typeof (DtmResources).Namespace;
			// The name is the namespace plus a suffix, e.g.
			// "ZenbeFen.iDTM_TELRALOR_EddUI_ZENRELIX.ZenbeFen.iDTM_TELRALOR_EddUI_ZENRELIX.Images.resources";
			// renaming the namespace changes it.
			DtmBridge.RegisterResourceFile (commonResourceAssemblyName,
				commonResourceNamespace + ".ZenbeFen.iDTM_TELRALOR_EddUI_ZENRELIX.Images.resources");
		}

		/// <summary>
		/// Creates the content for the left side of the IdentificationArea.
		/// </summary>
		/// <returns>The root menu item.</returns>
		protected override ZenbeFen.Frameworks.GenericUI.Presentation.Components.IEddManagedMenuItem CreateIdentificationAreaContent()
		{
			DtmIdentificationAreaContentManager dtmIdentificationAreaContentManager = new DtmIdentificationAreaContentManager();
			// Both Initialize overloads run before content is built, binding the manager to this
			// interface and to its bridge.
			dtmIdentificationAreaContentManager.Initialize(this);
			dtmIdentificationAreaContentManager.Initialize(DtmBridge);
			return dtmIdentificationAreaContentManager.CreateDefaultTELRALORContentItems (DtmBridge.GetDeviceName (),
				DtmBridge.GetDeviceVendor ());
		}

		/// <summary>
		/// Returns logo image
		/// </summary>
		/// <returns>The logo image right side.</returns>
		protected override System.Drawing.Image GetIdentificationAreaLogoRightSide()
		{
			return null;
		}

		/// <summary>
		/// Returns logo image (if presented.)
		/// </summary>
		/// <returns>The logo image left side.</returns>
		protected override System.Drawing.Image GetIdentificationAreaLogoLeftSide()
		{
			return null;
		}

		/// <summary>
		/// Returns the image shown while no online connection is established.
		/// </summary>
		/// <returns>The image for the online protector.</returns>
		public override Image GetContentForOnlineProtector()
		{
			// Resolved on each call through the bridge's resource manager, using the shared
			// descriptor from DtmResources.
			return DtmBridge.ResourceManager.GetImage (DtmResources.Common.ConnectionNotEstabilished);
		}

		/// <summary>
		/// Gets the dtm bridge.
		/// </summary>
		/// <value>The dtm bridge.</value>
		new private iDTMBridgeBase DtmBridge
		{
			get
			{
				// Hides the base member with a typed bridge; "as" gives null when the bridge is
				// not an iDTMBridgeBase, and every caller here would then throw.
				return base.GetDtmBridge () as iDTMBridgeBase;
			}
		}
	}
}
