/*
 * A text label built on GuiLabel that sizes itself to its content and exposes the framework's
 * label, control and disposal contracts. Each explicit interface member forwards straight to the
 * inherited control member. Callers using the interfaces therefore read and change the same state,
 * and get the same events, as code using the control directly.
 */
using System;
using ZenbeFen.Frameworks.GenericUI.Presentation.DxControls.Controls;
using DevExpress.XtraEditors;
using ZenbeFen.Frameworks.GenericUI.Presentation.Controls;
using ZenbeFen.Frameworks.GenericUI.Core;

namespace ZenbeFen.Frameworks.GenericUI.Presentation.DxControls
{
    public class EddStaticText : GuiLabel, IEddStaticText
    {
        #region Constructor

        public EddStaticText()
        {
            InitializeComponent();
        }

        #endregion //Constructor

        #region Public Properties

        public int PreferredMinWidth
        {
            get { return MinimumSize.Width; }
            set
            {
                // Assigns only when the width changes and keeps the current height, so 40x20 with
                // a value of 60 becomes 60x20.
                if (MinimumSize.Width != value)
                    MinimumSize = new System.Drawing.Size(value, MinimumSize.Height);
            }
        }

        #endregion //Public Properties

        #region Private Methods

        /// <summary>
        /// Layout is suspended while both autosize settings are applied, so the control lays out
        /// once on resume.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.AutoSize = true;
            this.ResumeLayout();
        }

        #endregion //Private Methods

        #region IEddStaticText Members

        /// <summary>
        /// Subscribers through IGuiLabel attach to the base TextChanged event, so removing one
        /// needs the same delegate instance.
        /// </summary>
        event EventHandler IGuiLabel.TextChanged
        {
            add { base.TextChanged += value; }
            remove { base.TextChanged -= value; }
        }

        #endregion


        #region IGuiControl Members

        /// <summary>
        /// Name, Enabled and Visible read and write the base properties, so these values are never
        /// stored separately.
        /// </summary>
        string IGuiControl.Name
        {
            get
            {
                return base.Name;
            }
            set
            {
                base.Name = value;
            }
        }

        bool IGuiControl.Enabled
        {
            get
            {
                return base.Enabled;
            }
            set
            {
                base.Enabled = value;
            }
        }

        bool IGuiControl.Visible
        {
            get
            {
                return base.Visible;
            }
            set
            {
                base.Visible = value;
            }
        }

        bool IGuiControl.IsHandleCreated
        {
            get
            {
                return base.IsHandleCreated;
            }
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

        /// <summary>
        /// Read-only: disposal state comes only from the base control.
        /// </summary>
        bool IDisposedProperty.IsDisposed
        {
            get
            {
                return base.IsDisposed;
            }
        }

        #endregion
    }
}
