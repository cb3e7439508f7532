/*
 * Wraps the ActiveX web browser control so Navigate can be called before the underlying browser is
 * attached. Calls made before then store the URL. After AttachInterfaces, the control posts
 * OnNavigationAllowed to its message queue. That callback enables navigation and loads the stored
 * URL, unless the control was disposed first.
 */
using System;
using System.Windows.Forms;

using ZenbeFen.Frameworks.GenericUI.Presentation.Components;
using ZenbeFen.Frameworks.GenericUI.Presentation.Controls;

namespace ZenbeFen.Frameworks.GenericUI.Presentation.Web
{
    public class GuiWebBrowser : AxSHDocVw.AxWebBrowser, IGuiControl
    {
        private bool _CanNavigate = false;
        private bool _Disposed = false;
        /// <summary>
        /// The URL requested before navigation was allowed; each early call replaces it, so only
        /// the last one is loaded.
        /// </summary>
        private string _DelayedURL = null;

        #region Constructor

        public GuiWebBrowser()
        {
            this._DelayedURL = null;
            this._CanNavigate = false;
            this._Disposed = false;

            return;
        }

        #endregion

        #region Protected Overridables

        protected override void Dispose(bool disposing)
        {
            // Set before the base dispose so that an OnNavigationAllowed call still queued by
            // BeginInvoke does nothing.
            this._Disposed = true;
            this._CanNavigate = false;

            base.Dispose(disposing);

            return;
        }

        #endregion

        #region Public Methods

        public override void Navigate(string url)
        {
            if (this._CanNavigate)
            {
                base.Navigate(url);
            }
            else
            {
                this._DelayedURL = url;
            }

            return;
        }

        #endregion

        #region Protected Overrides

        protected override void AttachInterfaces()
        {
            base.AttachInterfaces();
            // BeginInvoke defers enabling navigation until the message queue is processed, instead
            // of navigating inside the attach step.
            this.BeginInvoke(new MethodInvoker(this.OnNavigationAllowed));

            return;
        }

        private void OnNavigationAllowed()
        {
            if (!this._Disposed)
            {
                this._CanNavigate = true;
                if (this._DelayedURL != null)
                {
                    base.Navigate(this._DelayedURL);
                }
            }

            return;
        }

        #endregion

        #region IGuiControl Implementation

        string IGuiControl.Name
        {
            get { return this.Name; }
            // The setter ignores the value, so the name cannot be changed through the interface.
            set { }
        }

        bool IGuiControl.Visible
        {
            get { return base.Visible; }
            set { base.Visible = value; }
        }

        event EventHandler IGuiControl.Click { add { base.Click += value; } remove { base.Click -= value; } }
        event EventHandler IGuiControl.EnabledChanged { add { base.EnabledChanged += value; } remove { base.EnabledChanged -= value; } }
        event EventHandler IGuiControl.VisibleChanged { add { base.VisibleChanged += value; } remove { base.VisibleChanged -= value; } }

        bool ZenbeFen.Frameworks.GenericUI.Core.IDisposedProperty.IsDisposed { get { return this.IsDisposed; } }

        #endregion
    }
}
