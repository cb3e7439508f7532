/*
 * Hosts the root menu item control produced by a DtmDisplayAreaLogic, together with an optional
 * pages navigator, and places both through a LayoutController. The logic's LayoutChanged event
 * does one of two things: it hands a new root control the layout controller, or it asks the
 * controller for a layout update. The controller's PerformLayout event then reparents the root
 * control so it fills this control and docks the navigator at the bottom. When the logic reports
 * it is initialized, the controller receives the synchronizing object from the bridge's observer
 * manager. Incoming messages go to the logic, except embedded-form requests, which are shown here
 * through LayoutUtils.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.Utils;

using CoDIA.Infrastructure;
using CoDIA.Infrastructure.DesignByContract;
using CoDIA.Infrastructure.Reflection;
using ZenbeFen.Frameworks.GenericUI.Core;
using ZenbeFen.Frameworks.GenericUI.Data;
using ZenbeFen.Frameworks.GenericUI.Data.Commands;
using ZenbeFen.Frameworks.GenericUI.DtmBridge;
using ZenbeFen.Frameworks.GenericUI.DtmBridge.DtmServiceProvider;
using ZenbeFen.Frameworks.GenericUI.Presentation.Components;
using ZenbeFen.Frameworks.GenericUI.Presentation.Messages;
using ZenbeFen.Frameworks.GenericUI.Logic.Components;
using ZenbeFen.Frameworks.GenericUI.Logic.Controls;
using ZenbeFen.Frameworks.GenericUI.Presentation.Controls;
using ZenbeFen.Frameworks.GenericUI.Presentation.DxControls.Controls;
using ZenbeFen.Frameworks.GenericUI.Presentation.DxControls.Controls.Internal;

namespace ZenbeFen.Frameworks.GenericUI.Presentation.DxControls
{
    public class DtmDisplayArea : GuiUserControl, IDtmDisplayArea
    {
        #region private attributes

        /// <summary>
        /// Created in the constructor, owned by this control and disposed in Dispose after its
        /// handlers are detached.
        /// </summary>
        private readonly DtmDisplayAreaLogic _ControlLogic;        
        /// <summary>
        /// Created as a non-embedded controller; its PerformLayout event drives
        /// OnLayoutControllerPerformLayout.
        /// </summary>
        private readonly LayoutController _LayoutController;

        #endregion private attributes        

        #region constructors

        public DtmDisplayArea()
        {
            // Text and AccessibleName are both set to the same fixed name.
            this.Text = "DtmDisplayArea";
            this.AccessibleName = "DtmDisplayArea";

            _ControlLogic = new DtmDisplayAreaLogic(this);

            _ControlLogic.Initialized += new EventHandler(OnControlLogicInitialized);
            _ControlLogic.LayoutChanged += new EventHandler(OnLayoutChanged);

            _LayoutController =
                new LayoutController(this) { IsEmbedded = false };
            _LayoutController.PerformLayout += new EventHandler(OnLayoutControllerPerformLayout);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Removing a freshly created delegate works because delegate equality compares the
                // target and the method, so the handler added in the constructor is the one
                // removed.
                _LayoutController.PerformLayout -= new EventHandler(OnLayoutControllerPerformLayout);

                _ControlLogic.Initialized -= new EventHandler(OnControlLogicInitialized);
                _ControlLogic.LayoutChanged -= new EventHandler(OnLayoutChanged);
                // The handlers are detached first, so any Initialized or LayoutChanged raised
                // during disposal no longer reaches this control.
                _ControlLogic.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion constructors

        #region IDtmDisplayArea Members

        public IDtmBridge DtmBridge
        {
            get { return ControlLogic.DtmBridge; }
        }

        public void Initialize(IDtmBridge dtmBridge)
        {
            ControlLogic.Initialize(dtmBridge);
        }

        public bool IsInitialized
        {
            get { return ControlLogic.IsInitialized; }
        }

        public event EventHandler Initialized
        {
            add    { ControlLogic.Initialized += value; }
            remove { ControlLogic.Initialized -= value; }
        }

        public void SendMessage(IGuiMessage message)
        {
            ControlLogic.SendMessage(message);
        }

        /// <summary>
        /// Messages of type GuiDtmShowEmbeddedFormMessage, including derived types, are handled
        /// here and are not passed on to the logic; every other message goes to the logic.
        /// </summary>
        public void ReceiveMessage(IGuiMessage message)
        {
            if(message is GuiDtmShowEmbeddedFormMessage)
            {
                OnGuiDtmShowEmbeddedFormMessage(message as GuiDtmShowEmbeddedFormMessage);
            }
            else
            {
                ControlLogic.ReceiveMessage(message);
            }
        }

        public void Initialize(IGuiInteractionManager manager)
        {
            ControlLogic.Initialize(manager);
        }

        #endregion

        #region IDtmDisplayAreaEx Members

        public IEddManagedMenuItem RootItem
        {
            get { return ControlLogic.RootItem; }
            set { ControlLogic.RootItem = value; }
        }

        public bool ImagesVisible
        {
            get { return ControlLogic.ImagesVisible; }
        }

        public bool UseTabPagesNavigator
        {
            get { return ControlLogic.UseTabPagesNavigator; }
            set { ControlLogic.UseTabPagesNavigator = value; }
        }

        /// <summary>
        /// Returns the same controller instance on every call, the one created in the constructor.
        /// </summary>
        public IGuiLayoutController GetLayoutController()
        {
            return _LayoutController;
        }
        #endregion IDtmDisplayAreaEx Members

        #region protected implementation

        protected DtmDisplayAreaLogic ControlLogic
        {
            get { return _ControlLogic; }
        }

        /// <summary>
        /// Show the embedded form aligned to the location of the provided location context.
        /// </summary>
        protected virtual void OnGuiDtmShowEmbeddedFormMessage(GuiDtmShowEmbeddedFormMessage msg)
        {
            // Precondition: msg is non-null and its EmbeddedForm is a GuiEmbeddedForm.
            // LocationContext is not checked, and it reaches LayoutUtils as null when it is not a
            // Control.
            DbC.Require(this, msg != null && msg.EmbeddedForm is GuiEmbeddedForm, "The 'msg' is not initialised or the 'msg.EmbeddedForm' cannot be casted to the GuiEmbeddedForm type.");
        
            LayoutUtils.ShowEmbeddedForm(
                this,
                msg.LocationContext as Control, 
                msg.EmbeddedForm as GuiEmbeddedForm,
                msg.Modal,
                msg.DesiredLocation);
        }
        #endregion protected implementation

        #region local logic

        /// <summary>
        /// A control counts as pending only if it exists and is not yet parented to this control.
        /// For example, the first pass after a new root item moves it here; later passes see Parent
        /// equal to this and change nothing. Each pending control is suspended through the
        /// controller before it is moved.
        /// </summary>
        private void OnLayoutControllerPerformLayout(object sender, EventArgs e)
        {
            {
                Control rootItemControl = ControlLogic.GetRootItemControl() as Control;
                Control rootItemPagesNavigator = ControlLogic.GetRootItemPagesNavigator() as Control;

                bool haveRootItemControl = rootItemControl != null && !object.ReferenceEquals(rootItemControl.Parent, this);
                bool haveRootItemPagesNavigator = rootItemPagesNavigator != null && !object.ReferenceEquals(rootItemPagesNavigator.Parent, this);
                if (haveRootItemControl || haveRootItemPagesNavigator)
                {
                    if (haveRootItemControl)
                    {
                        _LayoutController.SuspendContainer(rootItemControl);

                        {
                            EddMenuPanel menuPanel = rootItemControl as EddMenuPanel;
                            // A menu panel gets scrolling because Fill docking limits it to this
                            // control's client area.
                            if (menuPanel != null) (menuPanel).AutoScroll = true;
                        }

                        rootItemControl.Dock = DockStyle.Fill;

                        this.Controls.Add(rootItemControl);
                        // Windows Forms docks controls from the back of the z-order to the front.
                        // Keeping the fill control in front makes it take only the space left
                        // after the navigator's strip.
                        rootItemControl.BringToFront();
                    }

                    if (haveRootItemPagesNavigator)
                    {
                        _LayoutController.SuspendContainer(rootItemPagesNavigator);
                        
                        rootItemPagesNavigator.Dock = DockStyle.Bottom;
                        
                        this.Controls.Add(rootItemPagesNavigator);
                        // Sent to the back so that it is docked first and claims its bottom strip
                        // before the fill control is sized.
                        rootItemPagesNavigator.SendToBack();
                    }
                }
            }
        }

        /// <summary>
        /// With LayoutControllerChangedEventArgs, the new root control gets this controller as its
        /// parent layout controller, and no layout update is requested; if there is no root
        /// control, nothing happens. Any other event arguments request a layout update, which later
        /// raises PerformLayout.
        /// </summary>
        private void OnLayoutChanged(object sender, EventArgs e)
        {
            if(e is DtmDisplayAreaLogic.LayoutControllerChangedEventArgs)
            {
                IEddMenuControl newRootItemControl =
                    ControlLogic.GetRootItemControl();

                if(newRootItemControl != null)
                {
                    newRootItemControl.SetParentLayoutController(_LayoutController);
                    return;
                }
            }
            else
            {
                _LayoutController.RequestLayoutUpdate();
            }
        }

        private void OnControlLogicInitialized(object sender, EventArgs e)
        {
            // Skipped while the bridge is missing or already disposed, because ObserverManager is
            // reached through it.
            if(this.DtmBridge != null && !this.DtmBridge.IsDisposed)
            {
                _LayoutController.SetConsumerSynchronizingObject(this.DtmBridge.ObserverManager.GetObserverUpdatesConsumerSynchronizingObject());        
            }
        }

        #endregion local logic        

        #region IGuiControl Members

        /// <summary>
        /// These explicit interface members forward to this control's own members.
        /// </summary>
        string IGuiControl.Name
        {
            get { return Name; }
            set { Name = value; }
        }

        bool IGuiControl.Enabled
        {
            get { return Enabled; }
            set { Enabled = value; }
        }

        bool IGuiControl.Visible
        {
            get { return Visible; }
            set { Visible = value; }
        }

        bool IGuiControl.IsHandleCreated
        {
            get { return IsHandleCreated; }
        }

        event EventHandler IGuiControl.Click
        {
            add { Click += value; }
            remove { Click -= value; }
        }

        event EventHandler IGuiControl.EnabledChanged
        {
            add    { EnabledChanged += value;    }
            remove { EnabledChanged -= value; }
        }

        event EventHandler IGuiControl.VisibleChanged
        {
            add { VisibleChanged += value; }
            remove { VisibleChanged -= value; }
        }        

        #endregion

        #region IDisposedProperty Members

        /// <summary>
        /// Reports the control's own IsDisposed state.
        /// </summary>
        bool IDisposedProperty.IsDisposed
        {
            get { return IsDisposed; }
        }

        #endregion

    }
}
