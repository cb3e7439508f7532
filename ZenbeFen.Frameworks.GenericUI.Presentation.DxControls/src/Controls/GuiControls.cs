/*
 * Adapts WinForms and DevExpress controls to the framework's control interfaces, and each control
 * exposes its ArrangedElement to the layout layer. The enumeration editors turn a list of
 * enumeration items into entries and map EditValue between an item's value and the entry shown.
 * They match values with GuiHelper's numeric comparison rather than by type. Also here are the
 * status bar pieces, a group box that folds under its caption, a hand-painted legend marker, and
 * palette and line-style helpers that cycle through fixed sets. A SendMessage wrapper skips the
 * native call under Mono.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraTab;
using ZenbeFen.Frameworks.GenericUI.Core;
using ZenbeFen.Frameworks.GenericUI.EddDataTypes;
using ZenbeFen.Frameworks.GenericUI.Presentation.Controls;
using ZenbeFen.Frameworks.GenericUI.Presentation.DxControls.Controls.Layout;

namespace ZenbeFen.Frameworks.GenericUI.Presentation.DxControls.Controls
{
    // The framework's controls on the DevExpress stand-in; each keeps an arranged element for the
    // layout layer.

    public class GuiForm : Form, IGuiArrangedElementSupport
    {
        /// <summary>
        /// Looked up through ArrangedElement.Of on every read; the other controls below expose
        /// theirs the same way.
        /// </summary>
        public ArrangedElement ArrangedElementImpl { get { return ArrangedElement.Of(this); } }
    }

    public class GuiUserControl : XtraUserControl, IGuiArrangedElementSupport
    {
        public ArrangedElement ArrangedElementImpl { get { return ArrangedElement.Of(this); } }
    }

    public class GuiPanel : PanelControl, IGuiArrangedElementSupport
    {
        public ArrangedElement ArrangedElementImpl { get { return ArrangedElement.Of(this); } }
    }

    public class GuiFlowLayoutPanel : FlowLayoutPanel
    {
    }

    public class GuiScrollableControl : ScrollableControl, IGuiArrangedElementSupport
    {
        public GuiScrollableControl()
        {
            // Scroll bars appear once the children reach past the visible area.
            AutoScroll = true;
            // Without this style WinForms refuses a BackColor that has transparency.
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
        }

        public ArrangedElement ArrangedElementImpl { get { return ArrangedElement.Of(this); } }
    }

    public class GuiButton : SimpleButton, IGuiButton, IGuiArrangedElementSupport
    {
        public ArrangedElement ArrangedElementImpl { get { return ArrangedElement.Of(this); } }
    }

    /// <summary>A label; with LinkEnabled it is drawn and clicked as a link.</summary>
    public class GuiLabel : LabelControl, IGuiLabel, IGuiArrangedElementSupport
    {
        private bool _LinkEnabled;

        public ArrangedElement ArrangedElementImpl { get { return ArrangedElement.Of(this); } }

        public event EventHandler LinkClicked;

        public bool LinkEnabled
        {
            get { return _LinkEnabled; }
            set
            {
                _LinkEnabled = value;
                // The cursor and the underline both follow the flag. The new Font is built from
                // the current one with only the underline bit changed, so the size and the other
                // styles stay.
                Cursor = value ? Cursors.Hand : Cursors.Default;
                Font = new Font(Font, value ? Font.Style | FontStyle.Underline : Font.Style & ~FontStyle.Underline);
            }
        }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            // Click still reaches its usual subscribers; LinkClicked fires in addition, and only
            // while the label is a link.
            if (_LinkEnabled && LinkClicked != null)
            {
                LinkClicked(this, e);
            }
        }
    }

    public class GuiPictureBox : PictureBox, IGuiPictureBox, IGuiArrangedElementSupport
    {
        private string _ToolTip;

        public ArrangedElement ArrangedElementImpl { get { return ArrangedElement.Of(this); } }

        public string ToolTip
        {
            get { return _ToolTip; }
            set
            {
                _ToolTip = value;
                // Registered with the shared DevExpress tool-tip controller, which then shows the
                // text on hover.
                ToolTipController.DefaultController.SetToolTip(this, value);
            }
        }

        GuiPictureBoxSizeMode IGuiPictureBox.SizeMode
        {
            // The two enums are mapped by member name, so every name must exist in both; otherwise
            // Enum.Parse throws ArgumentException.
            get { return (GuiPictureBoxSizeMode)Enum.Parse(typeof(GuiPictureBoxSizeMode), SizeMode.ToString()); }
            set { SizeMode = (PictureBoxSizeMode)Enum.Parse(typeof(PictureBoxSizeMode), value.ToString()); }
        }
    }

    public class GuiAnimatedPictureBox : GuiPictureBox
    {
        public GuiAnimatedPictureBox()
        {
            // AutoSize gives the box the image's own size, so the image is shown unscaled.
            SizeMode = PictureBoxSizeMode.AutoSize;
        }
    }

    /// <summary>An entry of an enumeration shown in a list: its label, compared by its value.</summary>
    internal sealed class GuiEnumEntry
    {
        public GuiEnumEntry(IEddEnumItem item)
        {
            Item = item;
        }

        public readonly IEddEnumItem Item;

        public override string ToString() { return Item.Label; }

        /// <summary>
        /// Two entries are equal when their item values compare equal as numbers, whatever their
        /// labels.
        /// </summary>
        public override bool Equals(object obj)
        {
            GuiEnumEntry other = obj as GuiEnumEntry;
            return other != null && GuiHelper.CompareNumerics(Item.Value, other.Item.Value) == 0;
        }

        /// <summary>
        /// A constant hash stays consistent with Equals, because numerically equal values of
        /// different types could hash differently.
        /// </summary>
        public override int GetHashCode() { return 0; }

        public static GuiEnumEntry Find(IList entries, object value)
        {
            foreach (object entry in entries)
            {
                GuiEnumEntry e = entry as GuiEnumEntry;
                // A null or non-numeric value never matches, so Find returns null and the caller
                // keeps the raw value.
                if (e != null && value != null && GuiHelper.IsNumeric(value) && GuiHelper.CompareNumerics(e.Item.Value, value) == 0)
                {
                    return e;
                }
            }
            return null;
        }
    }

    /// <summary>A drop-down of enumeration items (DataSource); EditValue is the chosen item's value.</summary>
    public class GuiComboBox : ComboBoxEdit, IGuiArrangedElementSupport
    {
        private object _DataSource;

        public ArrangedElement ArrangedElementImpl { get { return ArrangedElement.Of(this); } }

        public object DataSource
        {
            get { return _DataSource; }
            set
            {
                // EditValue is saved before the items are replaced and set again afterwards, so
                // the same value is chosen among the new entries when one matches.
                object editValue = EditValue;
                _DataSource = value;
                Properties.Items.Clear();
                if (value is IEnumerable)
                {
                    // Every element of the enumerable must be an IEddEnumItem, or the foreach cast
                    // throws InvalidCastException. A value that is not enumerable leaves the list
                    // empty.
                    foreach (IEddEnumItem item in (IEnumerable)value)
                    {
                        Properties.Items.Add(new GuiEnumEntry(item));
                    }
                }
                EditValue = editValue;
            }
        }

        public override object EditValue
        {
            get
            {
                GuiEnumEntry entry = base.EditValue as GuiEnumEntry;
                // Readers get the item's value rather than the entry, and a value with no entry
                // comes back as it was set.
                return entry != null ? entry.Item.Value : base.EditValue;
            }
            set
            {
                // The items are copied into a list for Find. Example: with entries of values 0 and
                // 1, setting 1 selects the entry of value 1 and reading gives back its value,
                // while setting 7 stores 7 itself.
                ArrayList entries = new ArrayList();
                foreach (object item in Properties.Items) entries.Add(item);
                GuiEnumEntry entry = GuiEnumEntry.Find(entries, value);
                base.EditValue = entry != null ? (object)entry : value;
            }
        }
    }

    /// <summary>A list of check boxes (or, as a radio group, of choices) of enumeration items.</summary>
    public class GuiCheckListBox : CheckedListBoxControl, IGuiArrangedElementSupport
    {
        private object _DataSource;
        private bool _ReadOnly;

        public ArrangedElement ArrangedElementImpl { get { return ArrangedElement.Of(this); } }

        /// <summary>As a radio group one item is checked at a time and EditValue is its value.</summary>
        public bool IsRadioGroup { get; set; }

        public bool ReadOnly
        {
            get { return _ReadOnly; }
            set { _ReadOnly = value; }
        }

        public object DataSource
        {
            get { return _DataSource; }
            set
            {
                _DataSource = value;
                Items.Clear();
                if (value is IEnumerable)
                {
                    foreach (IEddEnumItem item in (IEnumerable)value)
                    {
                        // Each item is stored with its value as the check item's Value and its
                        // label as the description, so EditValue works on item values directly.
                        Items.Add(new CheckedListBoxItem(item.Value, item.Label));
                    }
                }
            }
        }

        public override object EditValue
        {
            get
            {
                if (IsRadioGroup)
                {
                    // As a radio group, the value is that of the first checked item, or null when
                    // none is checked.
                    return CheckedIndices.Count > 0 ? ((CheckedListBoxItem)Items[CheckedIndices[0]]).Value : null;
                }
                return base.EditValue;
            }
            set
            {
                if (IsRadioGroup)
                {
                    // Checks exactly the items whose value equals the given one numerically and
                    // unchecks all the others; a null value unchecks them all.
                    for (int i = 0; i < Items.Count; i++)
                    {
                        SetItemChecked(i, value != null && GuiHelper.CompareNumerics(((CheckedListBoxItem)Items[i]).Value, value) == 0);
                    }
                    // base.EditValue is not set on this path, so the change is announced here.
                    OnEditValueChanged();
                    return;
                }
                base.EditValue = value;
            }
        }

        protected override void OnItemCheck(ItemCheckEventArgs ice)
        {
            if (_ReadOnly)
            {
                // Setting NewValue back to CurrentValue turns the user's click into no change, and
                // the base handling is skipped for it.
                ice.NewValue = ice.CurrentValue;
                return;
            }
            if (IsRadioGroup && ice.NewValue == CheckState.Checked)
            {
                for (int i = 0; i < Items.Count; i++)
                {
                    // Unchecking the others re-enters OnItemCheck with Unchecked, which does not
                    // take this branch again, so it cannot loop.
                    if (i != ice.Index) SetItemChecked(i, false);
                }
            }
            base.OnItemCheck(ice);
        }
    }

    public enum GuiBarBehaviour { Standard }

    public enum GuiBarStaticTexAutoSizeStyle { None, FitContent, Spring }

    /// <summary>A status bar.</summary>
    public class GuiBarControl : Bar, IGuiArrangedElementSupport
    {
        public GuiBarControl(GuiBarBehaviour behaviour)
        {
            // The items wrapper adds items straight to this bar.
            Items = new GuiBarItemCollection(this);
        }

        public ArrangedElement ArrangedElementImpl { get { return ArrangedElement.Of(this); } }

        public GuiBarItemCollection Items { get; private set; }
    }

    public class GuiBarItemCollection
    {
        private readonly Bar _Bar;

        internal GuiBarItemCollection(Bar bar)
        {
            _Bar = bar;
        }

        public void Add(BarItem item) { _Bar.AddItem(item); }
    }

    /// <summary>A text of a status bar.</summary>
    public class GuiBarStaticTextItem : BarStaticItem
    {
        private bool _TextVisible = true;
        private string _Text = string.Empty;

        public string Text
        {
            get { return _Text; }
            set
            {
                // A null text is kept as empty. Caption shows the text only while TextVisible is
                // set, and the text is kept while hidden.
                _Text = value ?? string.Empty;
                Caption = _TextVisible ? _Text : string.Empty;
            }
        }

        public bool TextVisible
        {
            get { return _TextVisible; }
            set
            {
                _TextVisible = value;
                // Reassigning the text refreshes Caption under the new flag.
                Text = _Text;
            }
        }

        public new GuiBarStaticTexAutoSizeStyle AutoSize
        {
            get { return (GuiBarStaticTexAutoSizeStyle)base.AutoSize; }
            // FitContent maps to Content, Spring maps to Spring, and any other value maps to None.
            set { base.AutoSize = value == GuiBarStaticTexAutoSizeStyle.FitContent ? BarStaticItemSize.Content : value == GuiBarStaticTexAutoSizeStyle.Spring ? BarStaticItemSize.Spring : BarStaticItemSize.None; }
        }
    }

    /// <summary>A group box whose content can be folded away under its caption.</summary>
    public class GuiGroupBox : GroupControl, IGuiArrangedElementSupport
    {
        private bool _Expanded = true;
        private bool _ExpandButtonVisible;
        private Size _ExpandedSize;

        public ArrangedElement ArrangedElementImpl { get { return ArrangedElement.Of(this); } }

        public event EventHandler ExpandedChanged;

        public bool ExpandButtonVisible
        {
            get { return _ExpandButtonVisible; }
            // Invalidate repaints the box, so the [+]/[-] marker appears or disappears.
            set { _ExpandButtonVisible = value; Invalidate(); }
        }

        public bool Expanded
        {
            get { return _Expanded; }
            set
            {
                if (_Expanded != value)
                {
                    _Expanded = value;
                    // Folding hides every child and leaves only the caption; the event fires only
                    // on an actual change.
                    foreach (Control child in Controls)
                    {
                        child.Visible = value;
                    }
                    Invalidate();
                    if (ExpandedChanged != null)
                    {
                        ExpandedChanged(this, EventArgs.Empty);
                    }
                }
            }
        }

        public override Size GetPreferredSize(Size proposedSize)
        {
            // The header is the caption with room for the marker, padded by 16 in width and 8 in
            // height. Folded, the box is just this header. Expanded, it is at least as wide as the
            // base preference, and its height adds the content height the layout engine asks for.
            Size size = TextRenderer.MeasureText(Text + " [+]", Font) + new Size(16, 8);
            return _Expanded ? new Size(Math.Max(size.Width, base.GetPreferredSize(proposedSize).Width), size.Height + ArrangedElementImpl.LayoutEngine.GetPreferredSize(ArrangedElementImpl, proposedSize).Height) : size;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (_ExpandButtonVisible)
            {
                // The marker is drawn 28 pixels in from the right edge and 3 pixels from the top,
                // and it shows the folded state.
                TextRenderer.DrawText(e.Graphics, _Expanded ? "[-]" : "[+]", Font, new Point(Width - 28, 3), ForeColor);
            }
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            // Only a click in the caption band toggles: with a 13-pixel font, a click with Y below
            // 19, anywhere across the width.
            if (_ExpandButtonVisible && e.Y < Font.Height + 6)
            {
                Expanded = !Expanded;
            }
        }
    }

    public enum GuiMarkerStyle { Square, Circle, Diamond, Triangle, Cross }

    /// <summary>A small legend marker: a shape in its back colour, or a line in its line style.</summary>
    public class GuiMarkerControl : Control, IGuiArrangedElementSupport
    {
        public static readonly GuiMarkerStyle DefaultStyle = GuiMarkerStyle.Square;

        public GuiMarkerControl()
        {
            SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.SupportsTransparentBackColor, true);
            // The default size is 16 by 12; the marker shape is always 8 by 8 and centred.
            Size = new Size(16, 12);
        }

        public ArrangedElement ArrangedElementImpl { get { return ArrangedElement.Of(this); } }

        public GuiMarkerStyle Style { get; set; }

        public DashStyle LineStyle { get; set; }

        public bool UseLineStyle { get; set; }

        public static GuiMarkerStyle GetNextStyle(GuiMarkerStyle style)
        {
            // Cycles through the styles in declaration order, so Cross, the last, wraps to Square.
            // This relies on the enum values running from 0 to 4.
            return (GuiMarkerStyle)(((int)style + 1) % Enum.GetValues(typeof(GuiMarkerStyle)).Length);
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            if (Parent != null)
            {
                // The background takes the parent's colour, because BackColor serves as the marker
                // colour.
                e.Graphics.Clear(Parent.BackColor);
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // A centred 8-by-8 box: at the default size of 16 by 12, r = (4, 2, 8, 8), and the
            // diamond's corners are (8, 2), (12, 6), (8, 10) and (4, 6).
            Rectangle r = new Rectangle(Width / 2 - 4, Height / 2 - 4, 8, 8);
            using (Brush brush = new SolidBrush(BackColor))
            using (Pen pen = new Pen(BackColor, 2) { DashStyle = LineStyle })
            {
                if (UseLineStyle)
                {
                    // With UseLineStyle, a 2-pixel line in LineStyle runs across the middle, and
                    // the shape is drawn over it.
                    e.Graphics.DrawLine(pen, 0, Height / 2, Width, Height / 2);
                }
                switch (Style)
                {
                    case GuiMarkerStyle.Circle: e.Graphics.FillEllipse(brush, r); break;
                    case GuiMarkerStyle.Diamond: e.Graphics.FillPolygon(brush, new[] { new Point(r.X + 4, r.Y), new Point(r.Right, r.Y + 4), new Point(r.X + 4, r.Bottom), new Point(r.X, r.Y + 4) }); break;
                    case GuiMarkerStyle.Triangle: e.Graphics.FillPolygon(brush, new[] { new Point(r.X + 4, r.Y), new Point(r.Right, r.Bottom), new Point(r.X, r.Bottom) }); break;
                    case GuiMarkerStyle.Cross: e.Graphics.DrawLine(pen, r.Left, r.Top, r.Right, r.Bottom); e.Graphics.DrawLine(pen, r.Left, r.Bottom, r.Right, r.Top); break;
                    default: e.Graphics.FillRectangle(brush, r); break;
                }
            }
        }
    }

    public class GuiTabPage : XtraTabPage, IGuiTabPage, IGuiArrangedElementSupport
    {
        public ArrangedElement ArrangedElementImpl { get { return ArrangedElement.Of(this); } }
    }

    public class GuiTabPageCollection : XtraTabPageCollection, IGuiTabPageCollection
    {
        public GuiTabPageCollection(XtraTabControl tabControl) : base(tabControl)
        {
        }

        /// <summary>
        /// Every page must be an IGuiTabPage, or the cast throws InvalidCastException.
        /// </summary>
        IGuiTabPage IGuiTabPageCollection.this[int index] { get { return (IGuiTabPage)this[index]; } }
    }

    public class GuiToolTipController : ToolTipController
    {
    }

    public static class ClientUtils
    {
        private static readonly Color[] _Colors = { Color.RoyalBlue, Color.Firebrick, Color.ForestGreen, Color.DarkOrange, Color.DarkViolet, Color.Teal, Color.SaddleBrown, Color.DeepPink };

        public static readonly Color CaramelBackColor = Color.FromArgb(247, 245, 241);

        /// <summary>The colour after the given one in the palette (the first after Color.Empty).</summary>
        public static Color GetNextColor(Color color)
        {
            // IndexOf gives -1 for a colour outside the palette, so Color.Empty or any other
            // foreign colour leads to the first entry. After DeepPink, the last, it wraps to
            // RoyalBlue.
            int index = Array.IndexOf(_Colors, color);
            return _Colors[(index + 1) % _Colors.Length];
        }

        public static DashStyle ConvertDataLineIndexToStyle(int dataLineIndex)
        {
            // Cycles through the five DashStyle values Solid, Dash, Dot, DashDot and DashDotDot,
            // so index 6 gives Dash. A negative index uses its absolute value, so -2 gives Dot.
            return (DashStyle)(Math.Abs(dataLineIndex) % 5);
        }
    }

    internal static class GuiUnsafeNativeMethods
    {
        [DllImport("user32.dll", EntryPoint = "SendMessage", CharSet = CharSet.Auto)]
        private static extern IntPtr SendMessageNative(HandleRef hWnd, int msg, bool wParam, int lParam);

        /// <summary>Sends a window message; does nothing but return under Mono, which has no user32.</summary>
        public static IntPtr SendMessage(HandleRef hWnd, int msg, bool wParam, int lParam)
        {
            // The Mono.Runtime type exists only under Mono, so there the native call is skipped
            // and IntPtr.Zero is returned.
            if (Type.GetType("Mono.Runtime") != null)
            {
                return IntPtr.Zero;
            }
            return SendMessageNative(hWnd, msg, wParam, lParam);
        }
    }
}
