using System;
using System.Drawing;
using System.Windows.Forms;
using ZenbeFen.Frameworks.GenericUI.DtmBridge;
using ZenbeFen.Frameworks.GenericUI.Logic.Components;
using ZenbeFen.Frameworks.GenericUI.Presentation.Components;
using ZenbeFen.Frameworks.GenericUI.Presentation.Controls;
using ZenbeFen.Frameworks.GenericUI.Presentation.DxControls;
using ZenbeFen.Frameworks.GenericUI.Presentation.DxControls.Controls;

namespace ZenbeFen.Frameworks.GenericUI.Presentation
{
    /// <summary>
    /// The user interface of a DTM: a user control that creates its bridge (CreateDtmBridge) and,
    /// once the bridge is initialized, shows the identification area, the display area with the
    /// configured root menu, the action area and the status bar (InitializeUserInterface). It hands
    /// messages between its areas and counts the GUI locks.
    /// </summary>
    public abstract class DtmUserInterfaceBase : GuiUserControl, IDtmUserInterface
    {
        private readonly GuiInteractionManagerComponent _InteractionManager = new GuiInteractionManagerComponent();
        private readonly EddMenuManager _RootMenuManager = new EddMenuManager();
        private readonly DtmDisplayArea _IdentificationArea = new DtmDisplayArea();
        private readonly DtmDisplayArea _DisplayArea = new DtmDisplayArea();
        private readonly DtmActionArea _ActionArea = new DtmActionArea();
        private readonly GuiBarControl _StatusBar = new GuiBarControl(GuiBarBehaviour.Standard);
        private readonly GuiBarStaticTextItem _ConnectionState = new GuiBarStaticTextItem();
        private IDtmBridge _DtmBridge;
        private int _GuiLockLevel;

        protected DtmUserInterfaceBase()
        {
            Name = "DtmUserInterface";
            Size = new Size(640, 480);
            _IdentificationArea.Dock = DockStyle.Top;
            _IdentificationArea.Height = 64;
            _IdentificationArea.Visible = false;
            _DisplayArea.Dock = DockStyle.Fill;
            _ActionArea.Dock = DockStyle.Bottom;
            _ConnectionState.AutoSize = GuiBarStaticTexAutoSizeStyle.FitContent;
            _StatusBar.Items.Add(_ConnectionState);
            Controls.AddRange(new Control[] { _DisplayArea, _IdentificationArea, _ActionArea, _StatusBar });
            _DtmBridge = CreateDtmBridge();
            _DtmBridge.Initialized += delegate { InitializeUserInterface(); };
        }

        public event EventHandler UserInterfaceInitialized;
        public event EventHandler GuiLockLevelChanged;

        public IDtmBridge DtmBridge { get { return _DtmBridge; } }

        public IDtmBridge GetDtmBridge() { return _DtmBridge; }

        public DtmDisplayArea DisplayArea { get { return _DisplayArea; } }

        public IEddMenuManager DtmRootMenuManager { get { return _RootMenuManager; } }

        public int GuiLockLevel { get { return _GuiLockLevel; } }

        public void BeginGuiLock() { SetGuiLockLevel(_GuiLockLevel + 1); }

        public void EndGuiLock() { SetGuiLockLevel(Math.Max(0, _GuiLockLevel - 1)); }

        /// <summary>The picture shown over the user interface while the device is not connected.</summary>
        public virtual Image GetContentForOnlineProtector() { return null; }

        public IDtmUserInterfaceBuilder CreateDtmUserInterfaceBuilder() { return null; }

        /// <summary>Builds the areas over the initialized bridge and shows the root menu.</summary>
        public virtual void InitializeUserInterface()
        {
            RegisterResources();
            foreach (IDtmDisplayArea area in new IDtmDisplayArea[] { _IdentificationArea, _DisplayArea })
            {
                area.Initialize(_DtmBridge);
                area.Initialize(this);
            }
            _ActionArea.Initialize(_DtmBridge);
            _ActionArea.Initialize(this);
            IEddManagedMenuItem identification = CreateIdentificationAreaContent();
            _IdentificationArea.Visible = identification != null;
            _IdentificationArea.RootItem = identification;
            _RootMenuManager.Initialize(_DtmBridge);
            _RootMenuManager.SetRootMenuByName(_DtmBridge.GuiConfiguration.DtmSettings.RootMenu, _DtmBridge.GuiConfiguration.DtmSettings.RootMenuAccess);
            _DisplayArea.RootItem = _RootMenuManager.RootMenuItem;
            _ConnectionState.Text = _DtmBridge.DtmInfo.ConnectionState.ToString();
            if (UserInterfaceInitialized != null)
            {
                UserInterfaceInitialized(this, EventArgs.Empty);
            }
        }

        public void AddControl(IGuiControl control) { Controls.Add((Control)control); }

        public void RegisterClient(IGuiInteractionClient client) { _InteractionManager.RegisterClient(client); }

        public void UnregisterClient(IGuiInteractionClient client) { _InteractionManager.UnregisterClient(client); }

        public void SendMessage(IGuiMessage message) { _InteractionManager.SendMessage(message); }

        protected abstract IDtmBridge CreateDtmBridge();

        /// <summary>Registers the resources of the user interface with the bridge.</summary>
        protected virtual void RegisterResources() { }

        /// <summary>The item the identification area shows; none hides the area.</summary>
        protected virtual IEddManagedMenuItem CreateIdentificationAreaContent() { return null; }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _DisplayArea.RootItem = null;
                _IdentificationArea.RootItem = null;
                _RootMenuManager.Dispose();
                _DtmBridge.Dispose();
            }
            base.Dispose(disposing);
        }

        private void SetGuiLockLevel(int level)
        {
            _GuiLockLevel = level;
            if (GuiLockLevelChanged != null)
            {
                GuiLockLevelChanged(this, EventArgs.Empty);
            }
        }
    }

    /// <summary>The old-line name of the DTM user interface (the UI plug-ins derive from it), with its logos.</summary>
    public abstract class DtmUserInterfaceControl : DtmUserInterfaceBase
    {
        protected virtual Image GetIdentificationAreaLogoLeftSide() { return null; }

        protected virtual Image GetIdentificationAreaLogoRightSide() { return null; }
    }
}
