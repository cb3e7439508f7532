/*
 * Shows the action buttons supplied by a DtmActionAreaLogic as a single right-to-left row inside a
 * bordered panel. The constructor creates the logic, subscribes to its ActionButtonsChanged event
 * and then builds the layout container. The bridge, initialization and messaging members all
 * forward to the logic. Whenever the logic reports changed buttons, the row is cleared and rebuilt
 * from ActionButtons, and each button is given a minimum width and a margin. The explicit
 * IGuiControl and IDisposedProperty members expose the base control's own properties and events.
 */
using System;
using System.ComponentModel;
using System.Drawing;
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
using FlowLayoutPanel = ZenbeFen.Frameworks.GenericUI.Presentation.DxControls.Controls.FlowLayoutPanel;

namespace ZenbeFen.Frameworks.GenericUI.Presentation.DxControls
{
    public class DtmActionArea : GuiPanel, IDtmActionArea
    {
        /// <summary>
        /// A height of 0 leaves the minimum height unconstrained, so only the width is floored: a
        /// button with a short caption is still at least 75 pixels wide.
        /// </summary>
        private static readonly Size _ButtonMinSize = new Size(75, 0);
        /// <summary>
        /// 6 pixels left and right and 3 pixels top and bottom around each button in the row.
        /// </summary>
        private static readonly Padding _ButtonMargin = new Padding(6, 3, 6, 3);

        /// <summary>
        /// Created in the constructor, owned by this control and disposed in Dispose.
        /// </summary>
        private readonly DtmActionAreaLogic _ControlLogic;
        /// <summary>
        /// Assigned only in InitializeComponent.
        /// </summary>
        private GuiFlowLayoutPanel _LayoutContainer;

        public DtmActionArea()
        {
            // The logic receives this control as its owner, and its ActionButtonsChanged event
            // drives the rebuild in OnActionButtonsChanged.
            _ControlLogic = new DtmActionAreaLogic(this);
            _ControlLogic.ActionButtonsChanged +=
                new EventHandler(OnActionButtonsChanged);
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if(_ControlLogic != null) _ControlLogic.Dispose();
            }
            base.Dispose(disposing);
        }

        #region IDtmActionArea Members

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

        /// <summary>
        /// Handlers are attached directly to the logic's event, so the sender they receive is
        /// whatever the logic passes.
        /// </summary>
        public event EventHandler Initialized
        {
            add { ControlLogic.Initialized += value; }
            remove { ControlLogic.Initialized -= value; }
        }

        public void SendMessage(IGuiMessage message)
        {
            ControlLogic.SendMessage(message);
        }

        public void ReceiveMessage(IGuiMessage message)
        {
            ControlLogic.ReceiveMessage(message);
        }

        /// <summary>
        /// This overload takes an interaction manager instead of a bridge; both overloads only
        /// forward to the logic.
        /// </summary>
        public void Initialize(IGuiInteractionManager manager)
        {
            ControlLogic.Initialize(manager);
        }

        #endregion

        protected DtmActionAreaLogic ControlLogic
        {
            get { return _ControlLogic; }
        }

        /// <summary>
        /// Typed as the FlowLayoutPanel alias but holds the GuiFlowLayoutPanel created in
        /// InitializeComponent.
        /// </summary>
        protected FlowLayoutPanel LayoutContainer
        {
            get { return _LayoutContainer; }
        }

        /// <summary>
        /// Rebuilds the whole row on every change instead of diffing it. Existing buttons are
        /// removed, then every current ActionButtons entry is added in enumeration order; because
        /// the flow runs right to left, the first button ends up at the right edge. The outer
        /// ResumeLayout sits in finally, so layout resumes even if the assertion throws.
        /// </summary>
        private void OnActionButtonsChanged(object sender, EventArgs e)
        {
            LayoutContainer.SuspendLayout();
            try
            {
                    LayoutContainer.SuspendLayout();
                    // Clear only detaches the old buttons from the container; it does not dispose
                    // them.
                    LayoutContainer.Controls.Clear();
                    LayoutContainer.ResumeLayout(false);

                    foreach (IGuiButton btn in ControlLogic.ActionButtons)
                    {
                        // Every button must also be a Windows Forms Control, or it cannot be
                        // placed in the container.
                        DbC.Assert(this, btn is Control, "The ControlLogic.ActionButtons contains a button that couldn't be casted to the " + typeof(Control) + " type.");
                        Control ctrl = (Control)btn;

                        LayoutContainer.Controls.Add(ctrl);
                        ctrl.SuspendLayout();
                        ctrl.MinimumSize = _ButtonMinSize;
                        ctrl.Margin = _ButtonMargin;
                        ctrl.ResumeLayout();
                    }
            }
            finally
            {
                // With the default argument, this runs one layout pass over the complete new set
                // of buttons.
                LayoutContainer.ResumeLayout();
            }
        }

        #region Designer generated code

        /// <summary>
        /// The container fills the panel with 4 pixels of padding at the top and bottom;
        /// WrapContents is false, so every button stays on one line.
        /// </summary>
        private void InitializeComponent()
        {
            this._LayoutContainer = new GuiFlowLayoutPanel();
            this.SuspendLayout();

            this._LayoutContainer.SuspendLayout();
            this._LayoutContainer.Dock = DockStyle.Fill;
            this._LayoutContainer.Padding = new Padding(0, 4, 0, 4);
           
            this._LayoutContainer.FlowDirection = FlowDirection.RightToLeft;
            this._LayoutContainer.WrapContents = false;
            this._LayoutContainer.Name = "DtmActionAreaLayoutContainer";

            this.BorderStyle = BorderStyles.Default;
            
            this.Controls.Add(this._LayoutContainer);
            this.Name = "DtmActionArea";
            
            this._LayoutContainer.ResumeLayout();

            this.ResumeLayout();
        }

        #endregion Designer generated code

        #region IGuiControl Members

        /// <summary>
        /// The explicit interface members route to the base control's members.
        /// </summary>
        string IGuiControl.Name
        {
            get { return base.Name; }
            set { base.Name = value; }
        }

        bool IGuiControl.Enabled
        {
            get { return base.Enabled; }
            set { base.Enabled = value; }
        }

        bool IGuiControl.Visible
        {
            get { return base.Visible; }
            set { base.Visible = value; }
        }

        bool IGuiControl.IsHandleCreated
        {
            get { return base.IsHandleCreated; }
        }

        event EventHandler IGuiControl.Click
        {
            add { base.Click += value; }
            remove { base.Click -= value; }
        }

        event EventHandler IGuiControl.EnabledChanged
        {
            add { base.EnabledChanged += value; }
            remove { base.EnabledChanged -= value; }
        }

        event EventHandler IGuiControl.VisibleChanged
        {
            add { base.VisibleChanged += value; }
            remove { base.VisibleChanged -= value; }
        }

        #endregion

        #region IDisposedProperty Members

        bool IDisposedProperty.IsDisposed
        {
            get { return base.IsDisposed; }
        }

        #endregion
    }
}
