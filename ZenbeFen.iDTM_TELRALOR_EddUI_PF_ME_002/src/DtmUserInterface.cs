namespace ZenbeFen.iDTM_TELRALOR_EddUI_PF_ME_002
{
	#region Using Directives
	using System;
	using System.Drawing;
	using System.Reflection;

	using System.ComponentModel;
	using System.Runtime.InteropServices;

	using ZenbeFen.iDTM.EddUserInterface.Core;

	using ZenbeFen.Frameworks.GenericUI.Presentation.Components;

	using ZenbeFen.Frameworks.GenericUI.Logic.Components;
	using ZenbeFen.Frameworks.GenericUI.DtmBridge;
	
	using CwLauncherExt = ZenbeFen.Frameworks.GenericUI.DtmBridge.GaldaVo;
	#endregion //Using Directives

	#region Class Definition
	/// <summary>
	/// This class is the entry point for the iDTM UserInterface.
	///
	/// It is a custom implementation of the default iDTM UserInterface exposed from the iDTM UserInterface.Core
	/// See "iDTMUserInterfaceBase" class for more info about available methods/events.
	/// </summary>
	[ComVisible( true )]
	[ProgId( DtmIdentity.ProgId )]
	[Guid( DtmIdentity .ClassId )]
	public sealed class DtmUserInterface : iDTMUserInterfaceBase
	{
		#region Container
		/// <summary>
		/// Container to hold non-visible forms
		/// </summary>
		private Container components = null;

		#endregion //Container

		#region Constructor
		/// <summary>
		/// This class is the entry point for the iDTM UserInterface.
		///
		/// It is a custom implementation of the default iDTM UserInterface exposed from the iDTM UserInterface.Core
		/// See "iDTMUserInterfaceBase" class for more info about available methods/events.
		/// </summary>
		public DtmUserInterface()
		{
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}
		#endregion //Constructor
		#region Resources
		/// <summary>
		/// This method will be called automatically by the DtmBridge to add all the Strings/Images which will be needed in the "Online Connection Protector".
		/// To ensure that, resources are not created multiple times.
		/// </summary>
		protected override void RegisterResources()
		{
			// Base resources are registered first, then this DTM's own image file is added.
			base.RegisterResources();

			AssemblyName assemblyName = typeof( DtmResources ).Assembly.GetName();
			// The namespace appears twice in the file name, e.g.
			// "ZenbeFen.iDTM_TELRALOR_EddUI_PF_ME_002.ZenbeFen.iDTM_TELRALOR_EddUI_PF_ME_002.Images.resources".
			// The cast throws if the bridge is not an SdkDtmBridge.
			string rootNamespace = typeof( DtmResources ).Namespace;

			( (CwLauncherExt.SdkDtmBridge)DtmBridge ).RegisterResourceFile( assemblyName, rootNamespace + ".ZenbeFen.iDTM_TELRALOR_EddUI_PF_ME_002.Images.resources" );

		}
		#endregion

		#region Identification Area
		/// <summary>
		/// This method will be called automatically by the DtmBridge if the user is entering Connection Mode
		/// to create all the controls/areas shown in "IdentificationArea" menu.
		/// </summary>
		/// <returns>Root Item for the IdentificationArea</returns>
		protected override IEddManagedMenuItem CreateIdentificationAreaContent()
		{
			// The manager is given both this interface and the bridge before any content items are
			// created.
			DtmIdentificationAreaContentManager manager = new DtmIdentificationAreaContentManager();
			manager.Initialize( this );
			manager.Initialize( DtmBridge );



			// Name and vendor are read from the bridge each time this method runs.
			return manager.CreateDefaultTELRALORContentItems(
					DtmBridge.GetDeviceName(),
					DtmBridge.GetDeviceVendor()
				);

		}
		/// <summary>
		/// This method will be called automatically by the DtmBridge to create the clickable image on the right side of the Identification Header.
		/// This will only happen in Connection Mode.
		/// </summary>
		/// <returns> A FreeSpace Image which should be in the png format. Standard Size is 32x32 PixelFormat.Format32bppPArgb </returns>
		protected override Image GetIdentificationAreaLogoRightSide()
		{
			// Returns null, so no right-side image is supplied.
			return null;
		}

		/// <summary>
		/// This method will be called automatically by the DtmBridge to create the clickable image on the left side of the Identification Header.
		/// This will only happen in Connection Mode.
		/// </summary>
		/// <returns> A FreeSpace image which should be in the png format. Standard Size is 43x32 PixelFormat.Format32bppPArgb </returns>
		protected override Image GetIdentificationAreaLogoLeftSide()
		{
			// Returns null, so no left-side image is supplied.
			return null;
		}
		#endregion //Identification Area

		#region Online Connection Protector


		/// <summary>
		/// This method will be called automatically by the DtmBridge to get the Image which will be shown
		/// while the Mouse is over the device, that is not connected through FDT FrameApplication.
		/// 
		/// The Image is returned in the form of a ILocalizedResource Object to work well in cases in which different Language is selected.
		/// </summary> 
		/// <returns>Image specifying that DTM is not connected.</returns>
		public override Image GetContentForOnlineProtector()
		{
			// The descriptor is looked up through the bridge's resource manager, which needs the
			// Images file added in RegisterResources.
			return this.DtmBridge.ResourceManager.GetImage( DtmResources.Common.ConnectionNotEstabilished );
		}
		#endregion //Online Connection Protector

		/// <summary>
		/// This hides the base member. Because of "as", it is null when the bridge is not an
		/// iDTMBridgeBase, and every member access on it then throws NullReferenceException.
		/// </summary>
		private new ZenbeFen.iDTM.EddUserInterface.Core.iDTMBridgeBase DtmBridge
		{
			get
			{
				return base.GetDtmBridge() as ZenbeFen.iDTM.EddUserInterface.Core.iDTMBridgeBase;
			}
		}
	}
	#endregion //Class Definition
}
