using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ZenbeFen.Frameworks.GenericUI.Presentation.Controls;

namespace ZenbeFen.Frameworks.GenericUI.Presentation.DxControls.Controls.Internal
{
    /// <summary>
    /// Lays out a control when asked. An embedded controller hands a request to its parent; the
    /// top controller lays out once for all requests pending: with the controls' layout suspended
    /// it raises PerformLayout on itself and then on each child controller. Requests are posted to
    /// the synchronizing control's thread; while that control has no window (before it is shown,
    /// after it is closed) they are served at once.
    /// </summary>
    public class LayoutController : IGuiLayoutController
    {
        private readonly Control _Control;
        private readonly Control[] _Containers;
        private readonly List<LayoutController> _Children = new List<LayoutController>();
        private readonly List<Control> _Suspended = new List<Control>();
        private LayoutController _Parent;
        private ISynchronizeInvoke _SynchronizingObject;
        private bool _Performing;
        private bool _Pending;

        public LayoutController(Control control) : this(control, new Control[] { control })
        {
        }

        public LayoutController(Control control, Control[] containers)
        {
            _Control = control;
            _Containers = containers;
            IsEmbedded = true;
            IsContainer = true;
        }

        public LayoutController(Control control, Form form) : this(control, new Control[] { control, form })
        {
        }

        public event EventHandler PerformLayout;

        /// <summary>Whether requests go to the parent controller (when there is one).</summary>
        public bool IsEmbedded { get; set; }

        /// <summary>Whether the control's layout is suspended while this controller lays out.</summary>
        public bool IsContainer { get; set; }

        public void SetParent(LayoutController parent)
        {
            if (_Parent != null)
            {
                _Parent._Children.Remove(this);
            }
            _Parent = parent;
            if (_Parent != null)
            {
                _Parent._Children.Add(this);
                RequestLayoutUpdate();
            }
        }

        public void SetConsumerSynchronizingObject(object synchronizingObject)
        {
            _SynchronizingObject = synchronizingObject as ISynchronizeInvoke;
        }

        /// <summary>Keeps the control's layout suspended until this layout pass ends.</summary>
        public void SuspendContainer(Control control)
        {
            control.SuspendLayout();
            _Suspended.Add(control);
        }

        public void RequestLayoutUpdate()
        {
            if (IsEmbedded && _Parent != null)
            {
                _Parent.RequestLayoutUpdate();
            }
            else if (_SynchronizingObject != null && (!(_SynchronizingObject is Control) || ((Control)_SynchronizingObject).IsHandleCreated))
            {
                // Requests made until the pass runs (also during a pass) are served by one later pass.
                if (!_Pending)
                {
                    _Pending = true;
                    _SynchronizingObject.BeginInvoke(new MethodInvoker(PerformPending), null);
                }
            }
            else if (!_Performing)
            {
                PerformPending();
            }
        }

        private void PerformPending()
        {
            _Pending = false;
            _Performing = true;
            try
            {
                Perform();
            }
            finally
            {
                _Performing = false;
            }
        }

        private void Perform()
        {
            if (_Control.IsDisposed)
            {
                return;
            }
            if (IsContainer)
            {
                foreach (Control container in _Containers)
                {
                    container.SuspendLayout();
                }
            }
            try
            {
                EventHandler handler = PerformLayout;
                if (handler != null)
                {
                    handler(this, EventArgs.Empty);
                }
                foreach (LayoutController child in _Children.ToArray())
                {
                    child.Perform();
                }
            }
            finally
            {
                foreach (Control control in _Suspended.ToArray())
                {
                    control.ResumeLayout(true);
                }
                _Suspended.Clear();
                if (IsContainer)
                {
                    foreach (Control container in _Containers)
                    {
                        container.ResumeLayout(true);
                    }
                }
            }
        }
    }
}

namespace ZenbeFen.Frameworks.GenericUI.Presentation.DxControls.Controls
{
    using ZenbeFen.Frameworks.GenericUI.Presentation.DxControls.Controls.Layout;

    public static class LayoutUtils
    {
        /// <summary>
        /// Shows an embedded form inside the owner at the desired location (screen coordinates),
        /// below the control that asked for it and right-aligned with it, kept within the owner.
        /// </summary>
        public static void ShowEmbeddedForm(Control owner, Control locationContext, GuiEmbeddedForm form, bool modal, Point desiredLocation)
        {
            form.TopLevel = false;
            owner.Controls.Add(form);
            form.Show();
            Point location = owner.PointToClient(desiredLocation);
            if (locationContext != null)
            {
                location.Offset(locationContext.Width - form.Width, locationContext.Height);
            }
            form.Location = new Point(
                Math.Max(0, Math.Min(location.X, owner.ClientSize.Width - form.Width)),
                Math.Max(0, Math.Min(location.Y, owner.ClientSize.Height - form.Height)));
            form.BringToFront();
            form.Focus();
        }
    }

    public enum SizeType { AutoSize, Absolute, Percent }

    public class ColumnStyle : System.Windows.Forms.ColumnStyle
    {
        public ColumnStyle() { }
        public ColumnStyle(SizeType sizeType) : base((System.Windows.Forms.SizeType)sizeType) { }
        public ColumnStyle(SizeType sizeType, float width) : base((System.Windows.Forms.SizeType)sizeType, width) { }
    }

    public class RowStyle : System.Windows.Forms.RowStyle
    {
        public RowStyle() { }
        public RowStyle(SizeType sizeType) : base((System.Windows.Forms.SizeType)sizeType) { }
        public RowStyle(SizeType sizeType, float height) : base((System.Windows.Forms.SizeType)sizeType, height) { }
    }

    /// <summary>The framework's table: WinForms' table layout with an arranged element.</summary>
    public class TableLayoutPanel : System.Windows.Forms.TableLayoutPanel, IGuiArrangedElementSupport
    {
        public ArrangedElement ArrangedElementImpl { get { return ArrangedElement.Of(this); } }

        /// <summary>
        /// Mono sizes the auto-size columns without the controls that span several columns up to
        /// the last one: the table asks for the room that such a control needs (its preferred
        /// width, or its width when it does not size itself; its last column takes what the table
        /// has beyond its columns).
        /// </summary>
        public override Size GetPreferredSize(Size proposedSize)
        {
            Size size = base.GetPreferredSize(proposedSize);
            int[] widths = GetColumnWidths() ?? new int[0];
            foreach (Control control in Controls)
            {
                if (control.Visible && GetColumnSpan(control) > 1)
                {
                    int left = widths.Take(GetPositionFromControl(control).Column).Sum();
                    int width = control.AutoSize ? control.GetPreferredSize(Size.Empty).Width : control.Width;
                    size.Width = Math.Max(size.Width, SizeFromClientSize(Size.Empty).Width + Padding.Horizontal + left + width + control.Margin.Horizontal);
                }
            }
            return size;
        }
    }

    /// <summary>The framework's flow panel: WinForms' flow layout with an arranged element and a DevExpress border style.</summary>
    public class FlowLayoutPanel : System.Windows.Forms.FlowLayoutPanel, IGuiArrangedElementSupport
    {
        public ArrangedElement ArrangedElementImpl { get { return ArrangedElement.Of(this); } }

        public new DevExpress.XtraEditors.Controls.BorderStyles BorderStyle
        {
            get { return base.BorderStyle == System.Windows.Forms.BorderStyle.None ? DevExpress.XtraEditors.Controls.BorderStyles.NoBorder : DevExpress.XtraEditors.Controls.BorderStyles.Default; }
            set { base.BorderStyle = value == DevExpress.XtraEditors.Controls.BorderStyles.NoBorder ? System.Windows.Forms.BorderStyle.None : System.Windows.Forms.BorderStyle.FixedSingle; }
        }
    }
}
