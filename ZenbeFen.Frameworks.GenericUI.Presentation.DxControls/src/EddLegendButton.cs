/*
 * Provides a legend button that sits in a strip along the top edge of a parent control and opens a
 * legend form through an interaction manager. UpdateLocation computes the position and the
 * SetBoundsCore override enforces it. The position is recomputed on size changes, on parent
 * changes and on every Layout of the tracked parent. A click creates the form, fills it from
 * LegendData and asks the interaction manager to show it embedded. OnLegendFormClosed disposes the
 * form and re-enables the button, so at most one form is open per button.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ZenbeFen.Frameworks.GenericUI.Data.Presentation;
using ZenbeFen.Frameworks.GenericUI.DtmBridge;
using ZenbeFen.Frameworks.GenericUI.Presentation.Controls;
using ZenbeFen.Frameworks.GenericUI.Presentation.Messages;

namespace ZenbeFen.Frameworks.GenericUI.Presentation.DxControls {

    public class EddLegendButton : Controls.GuiButton {
        private System.Windows.Forms.Control _ParentControl;
        private IGuiInteractionManager _InteractionManager;
        private EddLegendForm _LegendForm;
        private object _LegendData;
        private Point _Location;

        private readonly IDtmBridge _DtmBridge;

        #region Constructors

        public EddLegendButton(IDtmBridge dtmBridge) : base() {
            SetStyle(System.Windows.Forms.ControlStyles.CacheText, true);
            this._ParentControl = null;
            this._InteractionManager = null;
            this._LegendForm = null;
            this._LegendData = null;
            this._Location = Point.Empty;
            // Must be assigned before InitializeComponent, which reads its text and tooltip
            // resource strings through DtmBridge.
            this._DtmBridge = dtmBridge;
            InitializeComponent();
        }

        #endregion

        #region Disposable

        protected override void Dispose(bool disposing) {
            if (disposing) {
                // Closes any open legend form before the parent's layout subscription is dropped.
                OnLegendFormClosed();
                if (this._ParentControl != null) {
                    SubscribeParentEvents(false);
                    this._ParentControl = null;
                }
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Framework overrides

        protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified) {
            // The requested x and y are ignored and only _Location is used, so the position
            // changes only after UpdateLocation has stored a new value there.
            base.SetBoundsCore(this._Location.X, this._Location.Y, width, height, specified);
        }

        protected override void OnClick(EventArgs e) {
            base.OnClick(e);
            // Does nothing while a form is already open or no interaction manager is set.
            // Disabling the button blocks a second click until OnLegendFormClosed runs.
            if ((this._LegendForm == null) && (this._InteractionManager != null)) {
                this.Enabled = false;
                this._LegendForm = new EddLegendForm();
                this._LegendForm.Name = Name + "_LegendForm";
                this._LegendForm.LegendButton = this;
                AssignLegendDataToForm();
                // The form is requested at the button's top-left corner in screen coordinates,
                // with the button passed along as well.
                this._InteractionManager.SendMessage(new GuiDtmShowEmbeddedFormMessage(this._LegendForm, false, PointToScreen(Point.Empty), this));
            }
        }

        protected override void OnSizeChanged(EventArgs e) {
            base.OnSizeChanged(e);
            int regionHeight = this.FontHeight + 4;
            // Clips the button to a strip FontHeight + 4 pixels tall at its bottom edge, where the
            // bottom-aligned text is drawn. For example, FontHeight 13 and Height 25 keep rows 8
            // to 24.
            this.Region = new Region(new Rectangle(0, this.Height - regionHeight, this.Width, regionHeight));
            UpdateLocation();
        }

        protected override void OnParentChanged(EventArgs e) {
            base.OnParentChanged(e);
            // Unsubscribes from the previously tracked parent first, so the layout handler is
            // never attached twice. It then tracks the real Parent in place of any custom parent.
            SubscribeParentEvents(false);
            this._ParentControl = Parent;
            SubscribeParentEvents(true);
            UpdateLocation();
        }

        #endregion

        #region IEddLegendButton API

        public IGuiInteractionManager InteractionManager {
            get {
                return this._InteractionManager;
            }
            set {
                _InteractionManager = value;
            }
        }

        public IDtmBridge DtmBridge {
            get {
                return this._DtmBridge;
            }
        }

        public object LegendData {
            get {
                return this._LegendData;
            }
            set {
                this._LegendData = value;
                // Refreshes an open form at once; with no form open, the value waits until the
                // next click builds one.
                AssignLegendDataToForm();
            }
        }
        
        public void OnLegendFormClosed() {
            // With no form open this does nothing, so repeated calls and the call from Dispose
            // leave the button unchanged.
            if (this._LegendForm != null) {
                if (!this._LegendForm.IsDisposed) {
                    this._LegendForm.Dispose();
                }
                this._LegendForm = null;
                this.Enabled = true;
            }
        }

        public Control CustomParentControl {
            get {
                return this._ParentControl;
            }
            set {
                // Setting null only drops the old subscription. A non-null parent is tracked, the
                // button is repositioned and raised above its siblings.
                SubscribeParentEvents(false);
                this._ParentControl = value;
                if (this._ParentControl != null) {
                    SubscribeParentEvents(true);
                    UpdateLocation();
                    this.BringToFront();
                }
            }
        }

        #endregion

        #region Private methods

        private void AssignLegendDataToForm() {
            if (this._LegendForm != null) {
                if (this._LegendData == null) {
                    this._LegendForm.LegendData = null;
                } else if (this._LegendData is ChartData) {
                    this._LegendForm.LegendData = new EddLegendData((ChartData)this._LegendData, this.DtmBridge);
                } else if (this._LegendData is GraphData) {
                    this._LegendForm.LegendData = new EddLegendData((GraphData)this._LegendData, this.DtmBridge);
                }
            }
        }

        #endregion

        #region Control initialization

        private void InitializeComponent() {
            this.ArrangedElementImpl.SuspendLayout();

            this.ArrangedElementImpl.AutoSizeMode = GuiAutoSizeMode.GrowOnly;
            this.ArrangedElementImpl.Padding = GuiPadding.Empty;
            this.ArrangedElementImpl.MinimumSize = new Size(50, 25);

            this.AutoSize = true;
            this.Appearance.Options.UseTextOptions = true;
            this.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Bottom;
            SetStyle(System.Windows.Forms.ControlStyles.Selectable, false);
            this.FocusOnMouseDown = false;
            this.Name = "EddLegendButton";
            this.Text = this.DtmBridge.ResourceManager.GetString(Data.Resources.GuiResources.LegendGUI.LegendText);
            this.ToolTip = this.DtmBridge.ResourceManager.GetString(Data.Resources.GuiResources.LegendGUI.DetailedLegendShowHelpText);
            this.TabStop = false;

            this.ArrangedElementImpl.ResumeLayout();
        }

        #endregion

        #region Location support

        private void UpdateLocation() {
            if (this._ParentControl != null) {
                int regionHeight = this.FontHeight + 4;
                // yExtra is normally negative, pushing the button up so only its clipped bottom
                // strip shows inside the parent. Example: FontHeight 13, Height 25, parent width
                // 300 and button width 60 give y = 17 - 25 + 2 = -6 and x = 300 - 60 - 12 = 228. A
                // parent narrower than the button plus 12 pins x at 0.
                int yExtra = regionHeight - this.Height + 2;
                int x = Math.Max(0, this._ParentControl.Width - this.Width - 12);
                Point newLocation = new Point(x, yExtra);
                if (this._Location != newLocation) {
                    // _Location is set before Location so that the SetBoundsCore override applies
                    // the new point.
                    this._Location = newLocation;
                    this.Location = newLocation;
                }
            }
        }

        private void SubscribeParentEvents(bool subscribe) {
            if (this._ParentControl != null) {
                if (subscribe) {
                    this._ParentControl.Layout += new LayoutEventHandler(OnParentControlLayout);
                } else {
                    // Removing a new delegate for the same method and target detaches the one
                    // added earlier.
                    this._ParentControl.Layout -= new LayoutEventHandler(OnParentControlLayout);
                }
            }
        }

        private void OnParentControlLayout(object sender, LayoutEventArgs e) {
            if (this._ParentControl != null) {
                // Keeps the button at the parent's top right and in front of controls that the
                // layout may have moved over it.
                UpdateLocation();
                this.BringToFront();
            }
        }

        #endregion

    }

}
