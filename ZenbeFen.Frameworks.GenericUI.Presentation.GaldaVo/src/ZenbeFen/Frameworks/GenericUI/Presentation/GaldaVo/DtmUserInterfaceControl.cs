namespace ZenbeFen.Frameworks.GenericUI.Presentation.GaldaVo
{
    using System;
    using System.Drawing;

    using ZenbeFen.Frameworks.GenericUI.Configuration;
    using ZenbeFen.Frameworks.GenericUI.DtmBridge.GaldaVo;
    using ZenbeFen.Frameworks.GenericUI.Presentation.Components;
    using ZenbeFen.Frameworks.GenericUI.Presentation.Messages;
    using SDKTYPELIBLib;

    /// <summary>
    /// The old-line DTM user interface (the UI plug-ins CALVANEX, VZL_ME_001 and PRE_ME_001 derive
    /// from it): an SDK module over its own SDK bridge. Once the bridge is initialized it registers
    /// the resources, initializes the user interface, shows the configured root menu and fills the
    /// identification area with its content and logos.
    /// </summary>
    public abstract class DtmUserInterfaceControl : SdkDtmUserInterfaceBase
    {
        private IEddManagedMenuItem _IdentificationAreaContent;

        protected DtmUserInterfaceControl()
        {
            GetDtmBridge().Initialized += OnDtmBridgeInitialized;
            UserInterfaceInitialized += OnDtmUserInterfaceInitialized;
        }

        public new SdkDtmBridge DtmBridge
        {
            get { return (SdkDtmBridge)GetDtmBridge(); }
        }

        protected sealed override ISDKModule SdkModuleInternal
        {
            get { return DtmBridge; }
        }

        /// <summary>Registers the resources of the user interface with the bridge.</summary>
        protected virtual void RegisterResources()
        {
        }

        /// <summary>The content of the identification area; none leaves the area hidden.</summary>
        protected virtual IEddManagedMenuItem CreateIdentificationAreaContent()
        {
            return null;
        }

        protected virtual Image GetIdentificationAreaLogoLeftSide()
        {
            return null;
        }

        protected virtual Image GetIdentificationAreaLogoRightSide()
        {
            return null;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && _IdentificationAreaContent != null)
            {
                IEddMenuManager manager = _IdentificationAreaContent.Manager;
                _IdentificationAreaContent.Dispose();
                manager.Dispose();
                _IdentificationAreaContent = null;
            }
            base.Dispose(disposing);
        }

        private void OnDtmBridgeInitialized(object sender, EventArgs e)
        {
            RegisterResources();
            InitializeUserInterface();
        }

        private void OnDtmUserInterfaceInitialized(object sender, EventArgs e)
        {
            IDtmSettings dtmSettings = DtmBridge.GuiConfiguration.DtmSettings;
            DtmRootMenuManager.SetRootMenuByName(dtmSettings.RootMenu, dtmSettings.RootMenuAccess);
            SendMessage(new GuiDtmNavigationAreaAddNavigationTreeMessage(DtmRootMenuManager.RootMenuItem, true, null, null));
            _IdentificationAreaContent = CreateIdentificationAreaContent();
            if (_IdentificationAreaContent != null)
            {
                SendMessage(new GuiDtmIdentificationAreaCustomUpdateContentMessage(
                    _IdentificationAreaContent, GetIdentificationAreaLogoLeftSide(), GetIdentificationAreaLogoRightSide()));
            }
        }
    }
}
