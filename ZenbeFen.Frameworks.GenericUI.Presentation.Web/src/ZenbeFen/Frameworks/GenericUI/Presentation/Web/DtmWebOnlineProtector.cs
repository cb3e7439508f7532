/*
 * Shows web content in a browser control that fills its parent's client area, minus the height of
 * a sibling status bar. When the control gets a parent, it takes the first sibling that implements
 * IDtmStatusBar, subscribes to that control's SizeChanged event and resizes itself. Each later
 * resize of the status bar repeats that sizing. Setting Content to a string navigates through the
 * base class, which may hold the URL until the browser is ready. Reading Content returns the
 * current location URL.
 */
using System;
using System.Windows.Forms;

using ZenbeFen.Frameworks.GenericUI.Presentation.Controls;

namespace ZenbeFen.Frameworks.GenericUI.Presentation.Web
{
    public class DtmWebOnlineProtector : GuiWebBrowser, IDtmOnlineProtector
    {
        /// <summary>
        /// The status bar sibling whose height is taken off this control's height; null when the
        /// parent has no such control or after disposal.
        /// </summary>
        private Control _DtmStatusBar = null;

        #region Constructor

        public DtmWebOnlineProtector()
        {
            this._DtmStatusBar = null;
            this.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Bottom);

            return;
        }

        #endregion

        #region IDtmOnlineProtector Implementation

        public object Content
        {
            get { return this.LocationURL; }
            set
            {
                // Values that are not strings are ignored, so Content is left unchanged for them.
                if (value is string)
                {
                    string locationURL = (string)value;

                    this.Navigate(locationURL);
                }

                return;
            }
        }

        #endregion

        #region Protected Overrides

        protected override void Dispose(bool disposing)
        {
            // Unsubscribing stops the status bar from calling back into this control after it has
            // been disposed.
            if (disposing && this._DtmStatusBar != null)
            {
                this._DtmStatusBar.SizeChanged -= new EventHandler(this.OnDtmStatusBarSizeChanged);
                this._DtmStatusBar = null;
            }

            base.Dispose(disposing);

            return;
        }

        protected override void OnParentChanged(EventArgs e)
        {
            base.OnParentChanged(e);

            if (base.Parent != null)
            {
                // Drops the subscription to the previous parent's status bar so a move between
                // parents leaves only one handler attached.
                if (this._DtmStatusBar != null)
                {
                    this._DtmStatusBar.SizeChanged -= new EventHandler(this.OnDtmStatusBarSizeChanged);
                    this._DtmStatusBar = null;
                }

                // Walks a copy of the parent's controls; the break means only the first
                // IDtmStatusBar found is tracked.
                System.Collections.ArrayList controls = new System.Collections.ArrayList(base.Parent.Controls);

                foreach (Control control in controls)
                {
                    if (control is IDtmStatusBar)
                    {
                        this._DtmStatusBar = control;
                        this._DtmStatusBar.SizeChanged += new EventHandler(this.OnDtmStatusBarSizeChanged);
                        break;
                    }
                }

                this.UpdatePosition();
            }

            return;
        }

        #endregion
        #region Private Services

        /// <summary>
        /// Pins the control to the parent's top-left corner and sizes it to the client area minus
        /// the status bar. For example, an 800x600 client area with a 24-pixel bar gives 800x576,
        /// and a bar taller than the client area clamps the height to 0.
        /// </summary>
        private void UpdatePosition()
        {
            if (this.Parent != null)
            {
                this.Location = new System.Drawing.Point(0, 0);

                System.Drawing.Size size = this.Parent.ClientSize;

                if (this._DtmStatusBar != null)
                {
                    size = new System.Drawing.Size(size.Width, Math.Max(0, size.Height - this._DtmStatusBar.Height));
                }

                this.Size = size;
            }

            return;
        }

        private void OnDtmStatusBarSizeChanged(object sender, EventArgs e)
        {
            // Reacts only when the sender is the status bar that is tracked right now.
            if (object.ReferenceEquals(this._DtmStatusBar, sender))
            {
                this.UpdatePosition();
            }

            return;
        }

        #endregion
        #region IGuiControl Implementation

        /// <summary>
        /// Explicit interface members forward to the inherited Control members, so callers using
        /// the interface see the same state and events.
        /// </summary>
        bool ZenbeFen.Frameworks.GenericUI.Presentation.Controls.IGuiControl.Visible
        {
            get { return base.Visible; }
            set { base.Visible = value; }
        }

        event EventHandler ZenbeFen.Frameworks.GenericUI.Presentation.Controls.IGuiControl.Click { add { base.Click += value; } remove { base.Click -= value; } }
        event EventHandler ZenbeFen.Frameworks.GenericUI.Presentation.Controls.IGuiControl.EnabledChanged { add { base.EnabledChanged += value; } remove { base.EnabledChanged -= value; } }
        event EventHandler ZenbeFen.Frameworks.GenericUI.Presentation.Controls.IGuiControl.VisibleChanged { add { base.VisibleChanged += value; } remove { base.VisibleChanged -= value; } }

        /// <summary>
        /// Reports Control.IsDisposed.
        /// </summary>
        bool ZenbeFen.Frameworks.GenericUI.Core.IDisposedProperty.IsDisposed { get { return this.IsDisposed; } }

        #endregion
    }
}
