/*
 * Builds the fixed frame of a DTM user interface in code. The frame holds a hidden identification
 * strip on top (logos around the identification content, with a menu on the right), the display
 * area filling the middle, the action area and status bar at the bottom, and a picture that can
 * cover the display area. The derived class supplies the bridge through CreateDtmBridge the first
 * time it is asked for. InitializeUserInterface wires every area, both menu managers and the
 * connection-state display to that bridge. Later content arrives as messages through the
 * interaction manager, with which this control registers itself.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ZenbeFen.Frameworks.GenericUI.Core;
using ZenbeFen.Frameworks.GenericUI.DtmBridge;
using ZenbeFen.Frameworks.GenericUI.DtmBridge.GaldaVo.SdkLayer;
using ZenbeFen.Frameworks.GenericUI.DtmDataTypes;
using ZenbeFen.Frameworks.GenericUI.EddDataTypes;
using ZenbeFen.Frameworks.GenericUI.Logic.Components;
using ZenbeFen.Frameworks.GenericUI.Presentation.Components;
using ZenbeFen.Frameworks.GenericUI.Presentation.Controls;
using ZenbeFen.Frameworks.GenericUI.Presentation.Messages;
using ZenbeFen.Frameworks.GenericUI.Presentation.DxControls;
using ZenbeFen.Frameworks.GenericUI.Presentation.DxControls.Controls;

namespace ZenbeFen.Frameworks.GenericUI.Presentation
{
    /// <summary>
    /// The user interface of a DTM: a user control that creates its bridge (CreateDtmBridge, on
    /// first use) and, once told (InitializeUserInterface), joins its identification area, display
    /// area, action area and status bar to the bridge. What the areas show arrives as messages: the
    /// navigation tree's root menu fills the display area, the identification content (with its
    /// logos) the identification area. It counts the GUI locks.
    /// </summary>
    public abstract class DtmUserInterfaceBase : GuiUserControl, IDtmUserInterface, IGuiInteractionClient
    {
        /// <summary>
        /// Routes IGuiMessage instances between registered clients; the constructor registers this
        /// control, so ReceiveMessage gets the navigation and identification messages.
        /// </summary>
        private readonly GuiInteractionManagerComponent _InteractionManager = new GuiInteractionManagerComponent();
        private readonly EddMenuManager _RootMenuManager = new EddMenuManager();
        /// <summary>
        /// Resolves the menu named in an identification update message into the root item shown by
        /// _IdentificationMenuArea.
        /// </summary>
        private readonly EddMenuManager _IdentificationMenuManager = new EddMenuManager();
        private readonly GuiPanel _IdentificationPanel = new GuiPanel();
        private readonly PictureBox _LeftLogo = new PictureBox();
        private readonly PictureBox _RightLogo = new PictureBox();
        private readonly DtmDisplayArea _IdentificationArea = new DtmDisplayArea();
        private readonly DtmDisplayArea _IdentificationMenuArea = new DtmDisplayArea();
        private readonly DtmDisplayArea _DisplayArea = new DtmDisplayArea();
        private readonly DtmActionArea _ActionArea = new DtmActionArea();
        private readonly GuiBarControl _StatusBar = new GuiBarControl(GuiBarBehaviour.Standard);
        private readonly GuiBarStaticTextItem _ConnectionState = new GuiBarStaticTextItem();
        private readonly GuiPictureBox _OnlineProtector = new GuiPictureBox();
        private IDtmBridge _DtmBridge;
        /// <summary>
        /// The number of BeginGuiLock calls not yet matched by EndGuiLock; the public methods never
        /// take it below zero.
        /// </summary>
        private int _GuiLockLevel;

        protected DtmUserInterfaceBase()
        {
            Name = "DtmUserInterface";
            Size = new Size(640, 480);
            _IdentificationPanel.Dock = DockStyle.Top;
            _IdentificationPanel.Height = 64;
            // Stays hidden until an identification content or menu message arrives.
            _IdentificationPanel.Visible = false;
            _LeftLogo.Dock = DockStyle.Left;
            _RightLogo.Dock = DockStyle.Right;
            _LeftLogo.SizeMode = _RightLogo.SizeMode = PictureBoxSizeMode.AutoSize;
            _IdentificationArea.Dock = DockStyle.Fill;
            _IdentificationMenuArea.Dock = DockStyle.Right;
            _IdentificationMenuArea.Visible = false;
            // Docking runs from the last control added to the first: the right logo docks right,
            // then the left logo docks left, then the menu area docks right inside the right logo,
            // and the identification content fills the space between them.
            _IdentificationPanel.Controls.AddRange(new Control[] { _IdentificationArea, _IdentificationMenuArea, _LeftLogo, _RightLogo });
            _DisplayArea.Dock = DockStyle.Fill;
            _ActionArea.Dock = DockStyle.Bottom;
            _ConnectionState.AutoSize = GuiBarStaticTexAutoSizeStyle.FitContent;
            _StatusBar.Items.Add(_ConnectionState);
            _OnlineProtector.Dock = DockStyle.Fill;
            _OnlineProtector.SizeMode = PictureBoxSizeMode.CenterImage;
            _OnlineProtector.Visible = false;
            // Docking runs in reverse order of this list. The status bar takes the bottom edge
            // first, the action area sits above it, and the identification panel takes the top.
            // Both fill controls then share the remaining rectangle, with the online protector,
            // added first, in front of the display area.
            Controls.AddRange(new Control[] { _OnlineProtector, _DisplayArea, _IdentificationPanel, _ActionArea, _StatusBar });
            _InteractionManager.RegisterClient(this);
        }

        public event EventHandler UserInterfaceInitialized;
        public event EventHandler GuiLockLevelChanged;

        public IDtmBridge DtmBridge { get { return GetDtmBridge(); } }

        /// <summary>The bridge, created on first use (a derived class may make it in its own constructor).</summary>
        public IDtmBridge GetDtmBridge()
        {
            // Created lazily so a derived class can prepare what its bridge needs; if
            // CreateDtmBridge returns null, it is called again on the next access.
            if (_DtmBridge == null)
            {
                _DtmBridge = CreateDtmBridge();
            }
            return _DtmBridge;
        }

        public DtmDisplayArea DisplayArea { get { return _DisplayArea; } }

        /// <summary>The identification area (the content between the logos).</summary>
        public DtmDisplayArea IdentificationArea { get { return _IdentificationArea; } }

        public EddMenuManager DtmRootMenuManager { get { return _RootMenuManager; } }

        IEddMenuManager IDtmUserInterface.DtmRootMenuManager { get { return _RootMenuManager; } }

        public int GuiLockLevel { get { return _GuiLockLevel; } }

        public void BeginGuiLock() { SetGuiLockLevel(_GuiLockLevel + 1); }

        /// <summary>
        /// Extra EndGuiLock calls stop at zero and still raise GuiLockLevelChanged.
        /// </summary>
        public void EndGuiLock() { SetGuiLockLevel(Math.Max(0, _GuiLockLevel - 1)); }

        /// <summary>The picture shown over the user interface while the device is not connected.</summary>
        public virtual Image GetContentForOnlineProtector() { return null; }

        public IDtmUserInterfaceBuilder CreateDtmUserInterfaceBuilder() { return null; }

        /// <summary>Joins the areas and the root menu manager to the initialized bridge.</summary>
        public virtual void InitializeUserInterface()
        {
            IDtmBridge bridge = GetDtmBridge();
            // Each display area gets the bridge first and then this control; the action area
            // follows the same order.
            foreach (IDtmDisplayArea area in new IDtmDisplayArea[] { _IdentificationArea, _IdentificationMenuArea, _DisplayArea })
            {
                area.Initialize(bridge);
                area.Initialize(this);
            }
            _ActionArea.Initialize(bridge);
            _ActionArea.Initialize(this);
            _RootMenuManager.Initialize(bridge);
            _IdentificationMenuManager.Initialize(bridge);
            // Each call adds another handler, so InitializeUserInterface is meant to run once. The
            // state is also shown right away so that the status bar is filled before any change.
            bridge.DtmInfo.ConnectionStateChanged += delegate { ShowConnectionState(); };
            ShowConnectionState();
            if (UserInterfaceInitialized != null)
            {
                UserInterfaceInitialized(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Shows the connection state in the status bar and, while a user interface of online
        /// access is not connected, the online protector's picture in place of the display area.
        /// </summary>
        private void ShowConnectionState()
        {
            IDtmBridge bridge = GetDtmBridge();
            _ConnectionState.Text = bridge.DtmInfo.ConnectionState.ToString();
            // Read again on every connection change, so an override may return a different picture
            // per state.
            _OnlineProtector.Image = GetContentForOnlineProtector();
            // The protector shows only when the state is not Connected and the root menu access is
            // Online. For example, Connected hides it for any access type, and an Offline root
            // menu never shows it.
            _OnlineProtector.Visible = bridge.DtmInfo.ConnectionState != DtmConnectionState.Connected
                && bridge.GuiConfiguration.DtmSettings.RootMenuAccess == EddAccessType.Online;
        }

        /// <summary>
        /// The control must derive from WinForms Control; otherwise the cast throws
        /// InvalidCastException.
        /// </summary>
        public void AddControl(IGuiControl control) { Controls.Add((Control)control); }

        public void RegisterClient(IGuiInteractionClient client) { _InteractionManager.RegisterClient(client); }

        public void UnregisterClient(IGuiInteractionClient client) { _InteractionManager.UnregisterClient(client); }

        public void SendMessage(IGuiMessage message) { _InteractionManager.SendMessage(message); }

        /// <summary>Shows what the navigation and identification messages carry.</summary>
        public void ReceiveMessage(IGuiMessage message)
        {
            // Only the first matching message type below is handled per call; any other message
            // type leaves the user interface unchanged.
            GuiDtmNavigationAreaAddNavigationTreeMessage tree = message as GuiDtmNavigationAreaAddNavigationTreeMessage;
            GuiDtmIdentificationAreaCustomUpdateContentMessage content = message as GuiDtmIdentificationAreaCustomUpdateContentMessage;
            GuiDtmIdentificationAreaUpdateContentMessage menu = message as GuiDtmIdentificationAreaUpdateContentMessage;
            if (tree != null)
            {
                _DisplayArea.RootItem = tree.RootMenuItem;
            }
            else if (content != null)
            {
                _IdentificationArea.RootItem = content.Content;
                _LeftLogo.Image = content.LeftLogo;
                _RightLogo.Image = content.RightLogo;
                // A missing logo hides its picture box, so the identification content widens into
                // that space.
                _LeftLogo.Visible = content.LeftLogo != null;
                _RightLogo.Visible = content.RightLogo != null;
                _IdentificationPanel.Visible = true;
            }
            else if (menu != null && !GuiHelper.IsNullOrEmptyString(menu.MenuName) && IsKnownMenu(menu.MenuName, menu.AccessType))
            {
                _IdentificationMenuManager.SetRootMenuByName(menu.MenuName, menu.AccessType);
                _IdentificationMenuArea.RootItem = _IdentificationMenuManager.RootMenuItem;
                // Showing the menu also shows the identification panel, even when no
                // identification content has arrived.
                _IdentificationMenuArea.Visible = _IdentificationPanel.Visible = true;
            }
        }

        protected abstract IDtmBridge CreateDtmBridge();

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The areas let go of their root items before the menu managers are disposed.
                _DisplayArea.RootItem = null;
                _IdentificationArea.RootItem = null;
                _IdentificationMenuArea.RootItem = null;
                _IdentificationMenuManager.Dispose();
                _RootMenuManager.Dispose();
                // A bridge that disposes its user interface is not disposed again from here.
                if (_DtmBridge != null && !(_DtmBridge is DtmBridgeBase && ((DtmBridgeBase)_DtmBridge).Disposing))
                {
                    _DtmBridge.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>Whether the device description (through the SDK) holds a menu of that name.</summary>
        private bool IsKnownMenu(string menuName, EddAccessType accessType)
        {
            // Without an SDK-based bridge every name counts as known. Otherwise the name is looked
            // up in the online or offline device description, chosen by the access type, and a
            // null object ID means not found.
            SdkDtmBridgeBase bridge = _DtmBridge as SdkDtmBridgeBase;
            return bridge == null || bridge.SdkManager.GetObjectID(accessType == EddAccessType.Online ?
                SDKTYPELIBLib.enumSDKAccessType.sdkaccessOnlineDD : SDKTYPELIBLib.enumSDKAccessType.sdkaccessOfflineDD, menuName) != null;
        }

        private void SetGuiLockLevel(int level)
        {
            // Every change raises GuiLockLevelChanged, even when the level stays the same at zero.
            _GuiLockLevel = level;
            if (GuiLockLevelChanged != null)
            {
                GuiLockLevelChanged(this, EventArgs.Empty);
            }
        }
    }
}

