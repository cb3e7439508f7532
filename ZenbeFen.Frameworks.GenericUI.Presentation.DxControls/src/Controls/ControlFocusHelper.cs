using System;
using System.Windows.Forms;
using CoDIA.Infrastructure.DesignByContract;
using ZenbeFen.Frameworks.GenericUI.Core;

namespace ZenbeFen.Frameworks.GenericUI.Presentation.DxControls.Controls
{
    /// <summary>
    /// Helper for capturing whether a control or one of its child controls has focus; can be used 
    /// e.g. to restore the focus to the control when the application returns from inactivity
    /// </summary>
    public sealed class ControlFocusHelper : IDisposable
    {   
        #region Constructors & Destructors
        /// <summary>
        /// Initializes the helper to monitor focus changes for a control (including its child controls)
        /// </summary>
        /// <param name="control">The top-level control whose focus changes should be monitored</param>
        public ControlFocusHelper(Control control)
        {
            DbC.RequireParameterNotNull(this, control);

            _Control = control;
            _FocusChangesBuffered = true;
            _Disposing = false;

            // This is a Windows Forms timer, so its Tick runs on the UI thread. It starts
            // disabled.
            _FocusChangesBufferingTimer = new Timer();
             _FocusChangesBufferingTimer.Tick += OnFocusChangesBufferingTimerElapsed;

            SubscribeControlEvents(control);

            // The initial value is taken without raising ControlFocusedChanged.
            _ControlFocused = control.Focused || control.ContainsFocus;
        }
        ~ControlFocusHelper()
        {
            // The finalizer only sets the flag and leaves the timer and the control alone.
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        private void Dispose(bool disposing)
        {
            // This is set right after the control events are unsubscribed, so focus updates
            // arriving during the rest of disposal are dropped by UpdateControlFocused.
            if (disposing)
            {
                UnsubscribeControlEvents(_Control);
            }
            _Disposing = true;

            if (disposing)
            {
                _LastFocused = null;
                ControlFocusedChanged = null;

                if (_FocusChangesBufferingTimer != null)
                {
                    // The timer is disabled before disposal so that no Tick fires afterwards.
                    _FocusChangesBufferingTimer.Enabled = false;
                    _FocusChangesBufferingTimer.Dispose();
                    _FocusChangesBufferingTimer = null;
                }
            }
        }
        #endregion //Constructors & Destructors

        #region Properties

        /// <summary>
        /// The top-level control whose focus changes are monitored
        /// </summary>
        public Control Control
        {
            get { return _Control; }
        }

        /// <summary>
        /// Indicates whether the (top-level) control has focus
        /// (or its child controls have focus)
        /// </summary>
        public bool ControlFocused
        {
            get { return _ControlFocused; }
        }

        /// <summary>
        /// Sets the focus to the last control that had focus
        /// </summary>
        public void RestoreFocus()
        {
            if (_LastFocused != null && CanAccessControl(_LastFocused))
            {
                _LastFocused.Focus();
            }
        }

        /// <summary>
        /// Indicates whether to buffer/delay changes to the ControlFocused property when the
        /// focus changes between child controls
        /// (default value is true; see FocusChangesBufferingDelay property)
        /// </summary>
        public bool FocusChangesBuffered
        {
            get { return _FocusChangesBuffered; }
            set { _FocusChangesBuffered = value; }
        }

        /// <summary>
        /// Delay (in ms) for buffering changes to the ControlFocused property when the
        /// focus changes between child controls (see FocusChangesBuffered; by default = 150ms)
        /// </summary>
        public static int FocusChangesBufferingDelay = 150;
        #endregion //Properties

        #region Event Handlers
        /// <summary>
        /// Occurs when the control's focus changes
        /// </summary>
        public event EventHandler ControlFocusedChanged;
        #endregion  //Event Handlers

        #region Private Methods
        #region Focus/Control-Events
        private bool CanAccessControl(Control control)
        {
            return !_Disposing && control != null && !control.Disposing && !control.IsDisposed;
        }

        private void SubscribeControlEvents(Control control)
        {
            if (CanAccessControl(control))
            {
                control.Enter += OnControlFocusChanged;
                control.Leave += OnControlFocusChanged;
                // Enter/Leave and GotFocus/LostFocus overlap, but buffering merges the repeated
                // updates into one check.
                control.GotFocus += OnControlFocusChanged;
                control.LostFocus += OnControlFocusChanged;
                control.ControlAdded += OnControlAdded;
                control.ControlRemoved += OnControlRemoved;

                if (control.Focused)
                {
                    _LastFocused = control;
                }

                if (control.Controls.Count > 0)
                {
                    // The recursion walks this snapshot of the children, not the live Controls
                    // collection.
                    Control[] childList = new Control[control.Controls.Count];
                    control.Controls.CopyTo(childList, 0);

                    foreach (Control child in childList)
                    {
                        SubscribeControlEvents(child);
                    }
                }
            }
        }

        private void UnsubscribeControlEvents(Control control)
        {
            if (CanAccessControl(control))
            {
                control.Enter -= OnControlFocusChanged;
                control.Leave -= OnControlFocusChanged;
                control.GotFocus -= OnControlFocusChanged;
                control.LostFocus -= OnControlFocusChanged;
                control.ControlAdded -= OnControlAdded;
                control.ControlRemoved -= OnControlRemoved;

                if (control.Controls.Count > 0)
                {
                    Control[] childList = new Control[control.Controls.Count];
                    control.Controls.CopyTo(childList, 0);

                    foreach (Control child in childList)
                    {
                        UnsubscribeControlEvents(child);
                    }
                }
            }
        }

        private void OnControlAdded(object sender, ControlEventArgs e)
        {
            SubscribeControlEvents(e.Control);
            // An added or removed subtree may hold the focused control, so the state is
            // re-evaluated.
            UpdateControlFocused();
        }
        private void OnControlRemoved(object sender, ControlEventArgs e)
        {
            UnsubscribeControlEvents(e.Control);
            UpdateControlFocused();
        }
        private void OnControlFocusChanged(object sender, EventArgs e)
        {
            Control control = sender as Control;

            // Leave and LostFocus also arrive here. Only a control that actually holds focus
            // becomes the restore target.
            if (control != null && CanAccessControl(control) && control.Focused)
            {
                _LastFocused = control;
            }
            UpdateControlFocused();
        }
        #endregion //Focus/Control-Events

        #region ControlFocusedChanged
        private void UpdateControlFocused()
        {
            if (_Disposing)
            {
                // do not send any updates whilst disposing
                return;
            }

            if (FocusChangesBuffered)
            {
                // buffer to avoid effect of temporarily no-control-focus when focus switches between controls
                if (_FocusChangesBufferingTimer != null)
                {
                    // use the timer to buffer control focus changes
                    _FocusChangesBufferingTimer.Enabled = false;
                    // Each focus event restarts the timer, so only the state after the last event
                    // in a burst is evaluated. For example, leaving child A at 0 ms and entering
                    // child B at 5 ms gives one check at about 155 ms, and because focus is still
                    // inside, no event is raised.
                    _FocusChangesBufferingTimer.Interval = FocusChangesBufferingDelay;
                    _FocusChangesBufferingTimer.Enabled = true;
                }
            }
            else
            {
                // no buffering
                OnFocusChangesBufferingTimerElapsed(_FocusChangesBufferingTimer, EventArgs.Empty);
            }
        }
        private void OnFocusChangesBufferingTimerElapsed(object sender, EventArgs e)
        {
            try
            {
                if (_FocusChangesBufferingTimer != null)
                {
                    // This is a one-shot timer. It stays off until the next focus change restarts
                    // it.
                    _FocusChangesBufferingTimer.Enabled = false;
                }
                if (CanAccessControl(Control))
                {
                    // The state is read from the top-level control when the timer ticks, not taken
                    // from the event that triggered it, so events arriving out of order cannot
                    // leave a stale value.
                    SetControlFocused(Control.Focused || Control.ContainsFocus);
                }
            }
            catch (Exception ex)
            {
                // ControlFocusedChanged subscribers run inside this try, so exceptions they throw
                // also end up here.
                ErrorHelper.UnrecoverableError(this, ex);
            }
        }
        private void SetControlFocused(bool value)
        {
            // The event is raised only when the value actually changes, so repeated ticks with the
            // same state stay silent.
            if (_ControlFocused != value)
            {
                _ControlFocused = value;
                OnControlFocusedChanged();
            }
        }
        private void OnControlFocusedChanged()
        {
            // The handler is copied to a local so it cannot change between the null check and the
            // call.
            EventHandler handler = ControlFocusedChanged;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
        #endregion //ControlFocusedChanged
        #endregion // Private Methods

        #region Fields
        private readonly Control _Control;
        private Control _LastFocused;
        private bool _ControlFocused;
        private bool _FocusChangesBuffered;
        private Timer _FocusChangesBufferingTimer;
        private bool _Disposing;
        #endregion //Fields
    }
}
