/*
 * Gives a WinForms control a layout element that passes the layout properties straight through to
 * the control and runs the control's core overrides through callbacks. A control implementing
 * IGuiArrangedElementSupport supplies its own element. Any other control gets one created on
 * demand and kept in a weak table keyed by the control, so the same element is returned on every
 * lookup while the control lives. The preferred size comes from the element's LayoutEngine, which
 * by default measures the far edges of the visible children and adds the element's padding.
 * GuiPadding converts to and from WinForms Padding for Margin and Padding.
 */
using System;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace ZenbeFen.Frameworks.GenericUI.Presentation.DxControls
{
    /// <summary>Space around or inside an element (left, top, right, bottom).</summary>
    public struct GuiPadding
    {
        public static readonly GuiPadding Empty = new GuiPadding(0);

        public GuiPadding(int all) : this(all, all, all, all)
        {
        }

        public GuiPadding(int left, int top, int right, int bottom)
        {
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
        }

        public int Left;
        public int Top;
        public int Right;
        public int Bottom;

        /// <summary>
        /// The total space taken on each axis. For example, left 3, right 5, top 2 and bottom 2
        /// give a size of 8 by 4.
        /// </summary>
        public Size Size { get { return new Size(Left + Right, Top + Bottom); } }

        internal Padding ToPadding() { return new Padding(Left, Top, Right, Bottom); }

        internal static GuiPadding FromPadding(Padding p) { return new GuiPadding(p.Left, p.Top, p.Right, p.Bottom); }
    }

    public enum GuiAutoSizeMode { GrowOnly, GrowAndShrink }
}

namespace ZenbeFen.Frameworks.GenericUI.Presentation.DxControls.Controls.Layout
{
    /// <summary>A control that keeps its own arranged element.</summary>
    public interface IGuiArrangedElementSupport
    {
        ArrangedElement ArrangedElementImpl { get; }
    }

    public delegate void SetBoundsCoreCallback(int x, int y, int width, int height, BoundsSpecified specified);
    public delegate void WndProcCallback(ref Message m);

    /// <summary>
    /// The layout side of a control: the layout properties (auto size, anchor, dock, margins,
    /// size limits) applied to the WinForms control, and the hooks its overrides pass through.
    /// </summary>
    public class ArrangedElement : IDisposable
    {
        /// <summary>
        /// Weak keys let a control be collected together with its element, and GetValue creates at
        /// most one element per control, even under concurrent calls.
        /// </summary>
        private static readonly ConditionalWeakTable<Control, ArrangedElement> _Elements = new ConditionalWeakTable<Control, ArrangedElement>();
        private readonly Control _Control;
        private GuiAutoSizeMode _AutoSizeMode = GuiAutoSizeMode.GrowOnly;

        public ArrangedElement(Control control)
        {
            _Control = control;
        }

        /// <summary>The element of a control: its own one, else one kept for it.</summary>
        public static ArrangedElement FromControl(Control control)
        {
            if (control == null)
            {
                return null;
            }
            IGuiArrangedElementSupport support = control as IGuiArrangedElementSupport;
            // A control's own element takes precedence, so this path adds no weak-table entry for
            // such a control.
            return support != null ? support.ArrangedElementImpl : Of(control);
        }

        internal static ArrangedElement Of(Control control)
        {
            return _Elements.GetValue(control, c => new ArrangedElement(c));
        }

        public Control Control { get { return _Control; } }

        public bool ExtendedLayoutEventsEnabled { get; set; }

        public virtual bool HasChildren { get { return _Control.HasChildren; } }

        public virtual bool AutoSize
        {
            get { return _Control.AutoSize; }
            set { _Control.AutoSize = value; }
        }

        public GuiAutoSizeMode AutoSizeMode
        {
            get { return _AutoSizeMode; }
            set
            {
                _AutoSizeMode = value;
                // Control itself declares no AutoSizeMode, so the mode is pushed only to the
                // listed control classes; for any other control it is only stored here.
                AutoSizeMode mode = value == GuiAutoSizeMode.GrowAndShrink ? System.Windows.Forms.AutoSizeMode.GrowAndShrink : System.Windows.Forms.AutoSizeMode.GrowOnly;
                if (_Control is Form) ((Form)_Control).AutoSizeMode = mode;
                else if (_Control is UserControl) ((UserControl)_Control).AutoSizeMode = mode;
                else if (_Control is Panel) ((Panel)_Control).AutoSizeMode = mode;
                else if (_Control is Button) ((Button)_Control).AutoSizeMode = mode;
                else if (_Control is GroupBox) ((GroupBox)_Control).AutoSizeMode = mode;
            }
        }

        public AnchorStyles Anchor { get { return _Control.Anchor; } set { _Control.Anchor = value; } }
        public DockStyle Dock { get { return _Control.Dock; } set { _Control.Dock = value; } }
        /// <summary>
        /// GuiPadding is a struct and the getter builds a new value, so changing a field of the
        /// result does not change the control; assign a whole value instead.
        /// </summary>
        public GuiPadding Margin { get { return GuiPadding.FromPadding(_Control.Margin); } set { _Control.Margin = value.ToPadding(); } }
        public GuiPadding Padding { get { return GuiPadding.FromPadding(_Control.Padding); } set { _Control.Padding = value.ToPadding(); } }
        public Size MinimumSize { get { return _Control.MinimumSize; } set { _Control.MinimumSize = value; } }
        public Size MaximumSize { get { return _Control.MaximumSize; } set { _Control.MaximumSize = value; } }

        public void SuspendLayout() { _Control.SuspendLayout(); }

        /// <summary>
        /// Passing true performs any pending layout at once.
        /// </summary>
        public void ResumeLayout() { _Control.ResumeLayout(true); }

        public void InitLayout() { }

        public void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified, SetBoundsCoreCallback callback)
        {
            // The element adds no behaviour of its own here: the control's callback gets the same
            // arguments. SetVisibleCore, OnVisibleChanged and WndProc pass through the same way.
            callback(x, y, width, height, specified);
        }

        public void SetVisibleCore(bool value, Action<bool> callback) { callback(value); }

        public void OnVisibleChanged(EventArgs e, Action<EventArgs> callback) { callback(e); }

        public void WndProc(ref Message m, WndProcCallback callback) { callback(ref m); }

        /// <summary>Removes every child control.</summary>
        public void ClearChildren() { _Control.Controls.Clear(); }

        /// <summary>The size of the control around a client area of the given size.</summary>
        public Size SizeFromClientSize(Size clientSize)
        {
            // Adds the control's current non-client size to the requested client size. For
            // example, a 100 by 50 control with a 96 by 46 client area turns a client size of 200
            // by 100 into 204 by 104.
            return clientSize + (_Control.Size - _Control.ClientSize);
        }

        /// <summary>The engine that sizes the element to its children.</summary>
        public virtual LayoutEngine LayoutEngine { get { return LayoutEngine.Default; } }

        internal virtual Size GetPreferredSizeCore(Size proposedSize)
        {
            // Virtual so that a derived element can measure differently; the public
            // GetPreferredSize always goes through here.
            return LayoutEngine.GetPreferredSize(this, proposedSize);
        }

        public Size GetPreferredSize(Size proposedSize) { return GetPreferredSizeCore(proposedSize); }

        public void Dispose() { }
    }

    /// <summary>Sizes an element to hold its visible children.</summary>
    public class LayoutEngine
    {
        public static readonly LayoutEngine Default = new LayoutEngine();

        public virtual Size GetPreferredSize(ArrangedElement element, Size proposedSize)
        {
            Size result = Size.Empty;
            // Child positions are used as they stand, so each child adds its right or bottom edge
            // plus its right or bottom margin; left and top margins are not added separately.
            foreach (Control child in element.Control.Controls)
            {
                if (child.Visible)
                {
                    // Children that dock to fill or auto-size are measured with the same proposed
                    // size; all other children count at their current size.
                    Size size = child.Dock == DockStyle.Fill || child.AutoSize ? child.GetPreferredSize(proposedSize) : child.Size;
                    result.Width = Math.Max(result.Width, child.Left + size.Width + child.Margin.Right);
                    result.Height = Math.Max(result.Height, child.Top + size.Height + child.Margin.Bottom);
                }
            }
            // For example, one visible child at left 10 with width 50 and right margin 3, plus
            // padding 2 on every side, gives a width of 10 + 50 + 3 + 4 = 67. With no visible
            // children the result is the padding alone.
            return result + element.Padding.Size;
        }
    }

    public static class CommonProperties
    {
        /// <summary>
        /// Three pixels on every side.
        /// </summary>
        public static readonly GuiPadding DefaultMargin = new GuiPadding(3);
    }
}
