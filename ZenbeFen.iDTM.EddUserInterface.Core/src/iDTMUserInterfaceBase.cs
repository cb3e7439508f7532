using System.Drawing;
using CoDIA.Infrastructure;
using CoDIA.Infrastructure.DesignByContract;
using CoDIA.Infrastructure.Exceptions;
using ZenbeFen.Frameworks.GenericUI.DtmBridge;
using ZenbeFen.Frameworks.GenericUI.DtmBridge.GaldaVo;
using ZenbeFen.Frameworks.GenericUI.Configuration;
using ZenbeFen.Frameworks.GenericUI.Presentation;
using ZenbeFen.Frameworks.GenericUI.Presentation.GaldaVo;
using ZenbeFen.Frameworks.GenericUI.Presentation.Components;
using ZenbeFen.Frameworks.GenericUI.Presentation.Messages;
using ZenbeFen.Frameworks.GenericUI.Logic.Messages;


namespace ZenbeFen.iDTM.EddUserInterface.Core
{
    /// <summary>
    /// 	The base type that declares the basic structural object of the iDTM
    /// 	user interface. 
    /// </summary>
    public abstract class iDTMUserInterfaceBase : SdkDtmUserInterfaceBase, CWBASEINTERFACESLib.ICWGUIInformer
    {
        #region Methods

        /// <summary>
        /// Creates the identification area content object.
        /// </summary>
        /// <returns>The identification area content object.</returns>
        protected abstract IEddManagedMenuItem CreateIdentificationAreaContent();


        /// <summary>
        /// 	Get the right image to put on the right side of the application 
        ///     identification area.
        /// </summary>
        protected abstract Image GetIdentificationAreaLogoRightSide();


        #endregion

        #region Variables

        /// <summary>
        /// 	Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;


        /// <summary>
        /// 	Backing field for property <see cref="DtmBridge"/>.
        /// </summary>
        private iDTMBridgeBase _DtmBridge;


        /// <summary>
        /// 	The content shown in the application identification area.
        /// </summary>
        private IEddManagedMenuItem _IdentificationAreaContent;

        #endregion


        #region --- iDTM User Interface [PUBLIC] ---

        #region Constructors

        /// <summary>
        /// 	Constructor
        /// </summary>
        protected iDTMUserInterfaceBase()
        {
            // The designer container must exist before anything else, since Dispose releases it
            // whenever it is not null.
            this.InitializeComponent();

            // Create an iDTM Bridge object.
            _DtmBridge = this.CreateiDTMBridge();
            // Every later step dereferences the bridge, so a derived CreateiDTMBridge that returns
            // null is stopped here rather than failing inside an event handler.
            DbC.Assert( this, _DtmBridge != null,
                "Failed to create the iDTMBridgeBase instance." );

            // Null marks that no identification content exists yet; Dispose relies on this to skip
            // releasing content that was never created.
            _IdentificationAreaContent = null;

            // Wait for the Dtm Bridge and UI to be initialized.
            _DtmBridge.Initialized += this.OnDtmBridgeInitialized;
            // Both handlers are attached in the constructor so they are in place before either
            // initialization can raise its event; the bridge handler starts the interface
            // initialization, which in turn raises this one.
            this.UserInterfaceInitialized += this.OnDtmUserInterfaceInitialized;
        }

        #endregion


        #region Methods

        /// <summary>
        /// 	Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // Managed members are released only on an explicit dispose, not from the finalizer
            // path.
            if ( disposing )
            {
                if ( _IdentificationAreaContent != null )
                {
                    // The manager is read before the content is disposed, because the content is
                    // no longer a safe source for it afterwards; the content goes first and its
                    // manager second.
                    var menuManager = _IdentificationAreaContent.Manager;
                    _IdentificationAreaContent.Dispose();
                    menuManager.Dispose();

                    _IdentificationAreaContent = null;
                }

                // When the bridge is set to dispose this user interface itself, it is left alone
                // here so the two objects do not dispose each other in a loop.
                if ( _DtmBridge != null && !_DtmBridge.ShouldDisposeDtmUserInterface )
                {
                    // Dispose it here only if the Dtm Bridge has not yet been
                    // disposed.
                    _DtmBridge.Dispose();
                }

                if ( components != null )
                {
                    components.Dispose();
                }
            }

            // The base is always called last, even when disposing is false.
            base.Dispose( disposing );
        }


        /// <summary>
        /// 	Create the bridge object which interacts with the managed DTM
        ///     object set.
        /// </summary>
        /// <returns>
        /// 	The bridge object instance to set and use for this user interface.
        /// </returns>
        protected sealed override IDtmBridge CreateDtmBridge()
        {
            // The bridge is created in the constructor and only handed back here, so the base
            // class and this class share one instance.
            return _DtmBridge;
        }


        #endregion

        #region Properties

        /// <summary>
        /// 	Get the SDK module object for the user interface.
        /// </summary>
        protected sealed override SDKTYPELIBLib.ISDKModule
            SdkModuleInternal
        {
            // The same bridge object serves as the SDK module; this holds only while the bridge
            // type implements ISDKModule.
            get { return _DtmBridge; }
        }

        #endregion

        #endregion


        #region --- Initialization [PRIVATE] ---

        /// <summary>
        /// 	Required method for Designer support - do not modify 
        /// 	the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            //
            // Components
            // 
            components = new System.ComponentModel.Container();
        }

        #endregion


        #region iDTM User Interface Customization [PROTECTED]

        #region Methods

        /// <summary>
        /// 	An opportunity for derived classes wishing to customize the
        ///     resource management to register any custom resources.
        /// </summary>
        /// <remarks>
        /// 	<para>
        /// 		NOTE: The default "iDTM Common Resources" are already
        ///         registered.
        /// 	</para>
        /// </remarks>
        protected virtual void RegisterResources()
        {
        }


        /// <summary>
        /// Gets the left identification area logo image
        /// </summary>
        /// <returns>The left identification area logo image.</returns>
        protected virtual Image GetIdentificationAreaLogoLeftSide()
        {
            // Get the default image for the left side of the identification
            // area from the resource manager.
            return DtmBridge.ResourceManager.GetImage( iDTMResources.iDTMLogo );
        }


        /// <summary>
        /// 	Creates the iDTM bridge object.
        /// </summary>
        /// <returns>A reference to the iDTM bridge object.</returns>
        protected virtual iDTMBridgeBase CreateiDTMBridge()
        {
            return new iDTMBridge( this );
        }

        #endregion

        #region Properties

        /// <summary>
        /// 	Get the DTM bridge object for the user interface.
        /// </summary>
        private SdkDtmBridge DtmBridge
        {
            // The narrower SdkDtmBridge type exposes GuiConfiguration and ResourceManager to this
            // class without naming the iDTM type.
            get { return _DtmBridge; }
        }

        #endregion
        #endregion


        #region --- Initialization [PRIVATE] ---

        #region Methods

        /// <summary>
        /// 	Runs after the bridge has been initialized
        /// </summary>
        private void OnDtmBridgeInitialized( object sender, System.EventArgs e )
        {
            // Register any additional resource files that may be used.
            this.RegisterResources();

            // Now we can initialize the gui.
            this.InitializeUserInterface();
        }


        /// <summary>
        /// 	Runs after the user interface initialization is complete and we
        ///     can load up the GUI with the content that it will use.
        /// </summary>
        private void OnDtmUserInterfaceInitialized( object sender, System.EventArgs e )
        {
            // Everything below reads configuration from the bridge, so a missing bridge is treated
            // as a contract failure here.
            DbC.RequireMemberNotNull( this, DtmBridge );
            IDtmSettings dtmSettings = DtmBridge.GuiConfiguration.DtmSettings;

            // Set the dtm root menu
            this.DtmRootMenuManager.SetRootMenuByName(
                dtmSettings.RootMenu, dtmSettings.RootMenuAccess );

            // Setup the menus.
            SendMessage(
                new GuiDtmNavigationAreaAddNavigationTreeMessage(
                    this.DtmRootMenuManager.RootMenuItem, true, null, null ) );

            // Send the message to the GUI presenter to fill up the application
            // identification area with the properly configured content for
            // iDTM.
            _IdentificationAreaContent = this.CreateIdentificationAreaContent();
            // The derived content is built only after the root menu is set, and it is kept in a
            // field so Dispose can release it and its manager.
            SendMessage(
                new GuiDtmIdentificationAreaCustomUpdateContentMessage(
                    _IdentificationAreaContent, this.GetIdentificationAreaLogoLeftSide(),
                    this.GetIdentificationAreaLogoRightSide() ) );


            // The configured identification menu is sent after the custom content, so it is
            // applied to the area that has just been filled.
            SendMessage(
                new GuiDtmIdentificationAreaUpdateContentMessage(
                    dtmSettings.DtmIdentificationAreaMenu,
                    dtmSettings.RootMenuAccess ) );

            // The display area image toggle is removed before the toolbar items are added, which
            // keeps that button out of this interface.
            SendMessage(
                new GuiDtmToolBarRemoveSpecialItemMessage(
                    typeof ( IDtmToolBarToggleDisplayAreaImagesVisibilityItem ) ) );


            // Setup the toolbar.
            SendMessage( new GuiDtmToolBarAddItemsFromConfigurationMessage() );
            // Configured toolbar items come first and menu-derived items follow, so the order of
            // these two messages sets the order of the buttons.
            SendMessage(
                new GuiDtmToolBarAddItemsFromMenuMessage(
                    dtmSettings.ToolbarMenu, dtmSettings.RootMenuAccess ) );
        }

        #endregion
        #endregion


        #region ICWGUIInformer members

        /// <summary>
        /// 	Update the GUI per the parameters specified.
        /// </summary>
        void CWBASEINTERFACESLib.ICWGUIInformer.SetStatusPart( int iPart, int idIcon, string bstrText )
        {
            // Calls from the host can arrive before the bridge exists or after it is gone, so each
            // forwarder quietly drops the call in that case instead of throwing.
            if ( DtmBridge != null )
            {
                ( (CWBASEINTERFACESLib.ICWGUIInformer) DtmBridge ).SetStatusPart( iPart, idIcon, bstrText );
            }
        }


        /// <summary>
        /// 	Update the GUI per the parameters specified.
        /// </summary>
        void CWBASEINTERFACESLib.ICWGUIInformer.OnStateChanged( int iState )
        {
            if ( DtmBridge != null )
            {
                ( (CWBASEINTERFACESLib.ICWGUIInformer) DtmBridge ).OnStateChanged( iState );
            }
        }


        /// <summary>
        /// 	Update the GUI per the parameters specified.
        /// </summary>
        void CWBASEINTERFACESLib.ICWGUIInformer.SetCustomStatusPart( int iPart, string bstrIconPath,
                                                                     string bstrText, int nWidth )
        {
            if ( DtmBridge != null )
            {
                ( (CWBASEINTERFACESLib.ICWGUIInformer) DtmBridge ).SetCustomStatusPart( iPart, bstrIconPath, bstrText, nWidth );
            }
        }


        /// <summary>
        /// 	Update the GUI per the parameters specified.
        /// </summary>
        void CWBASEINTERFACESLib.ICWGUIInformer.SetLock( bool bLock )
        {
            if ( DtmBridge != null )
            {
                ( (CWBASEINTERFACESLib.ICWGUIInformer) DtmBridge ).SetLock( bLock );
            }
        }


        /// <summary>
        /// 	Update the GUI per the parameters specified.
        /// </summary>
        void CWBASEINTERFACESLib.ICWGUIInformer.SetCustomLock( byte colBGRed, byte colBGGreen, byte colBGBlue,
                                                               string bstrImagePath, bool bTransparent )
        {
            if ( DtmBridge != null )
            {
                ( (CWBASEINTERFACESLib.ICWGUIInformer) DtmBridge ).SetCustomLock( colBGRed, colBGGreen, colBGBlue, bstrImagePath, bTransparent );
            }
        }

        #endregion
    }
}
