// Stand-in for the DevExpress WinForms suite (commercial, not in the repo): labels, buttons, panels and editors on plain WinForms controls.
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    /// <summary>How a label sizes itself to its text.</summary>
    public enum LabelAutoSizeMode
    {
        /// <summary>As Horizontal.</summary>
        Default,
        /// <summary>Keeps its size; the text wraps inside it.</summary>
        None,
        /// <summary>Fits one line of text.</summary>
        Horizontal,
        /// <summary>Keeps its width and fits the height of the wrapped text.</summary>
        Vertical
    }

    /// <summary>Why a drop-down closes: Immediate is a close by focus loss.</summary>
    public enum PopupCloseMode
    {
        Normal,
        Cancel,
        Immediate
    }

    /// <summary>A control with a tooltip and an appearance that it paints with.</summary>
    public class BaseControl : Control
    {
        private string _ToolTip = string.Empty;
        private ToolTipController _ToolTipController;

        public BaseControl()
        {
            SetStyle(ControlStyles.SupportsTransparentBackColor | ControlStyles.OptimizedDoubleBuffer |
                ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.ResizeRedraw, true);
            Appearance = new AppearanceObject();
            Appearance.Changed += delegate { OnAppearanceChanged(); };
        }

        public AppearanceObject Appearance { get; private set; }

        /// <summary>The text shown when the mouse rests on the control.</summary>
        public string ToolTip
        {
            get { return _ToolTip; }
            set
            {
                _ToolTip = value ?? string.Empty;
                (ToolTipController ?? ToolTipController.DefaultController).SetToolTip(this, _ToolTip);
            }
        }

        /// <summary>The controller that shows the tooltip; the default one when null.</summary>
        public ToolTipController ToolTipController
        {
            get { return _ToolTipController; }
            set
            {
                (ToolTipController ?? ToolTipController.DefaultController).SetToolTip(this, null);
                _ToolTipController = value;
                ToolTip = _ToolTip;
            }
        }

        protected virtual void OnAppearanceChanged()
        {
            Appearance.ApplyTo(this);
            Invalidate();
        }
    }

    /// <summary>A label that paints its text with its appearance and sizes itself by its auto-size mode.</summary>
    public class LabelControl : BaseControl
    {
        private LabelAutoSizeMode _AutoSizeMode = LabelAutoSizeMode.Default;

        public LabelControl()
        {
            SetStyle(ControlStyles.Selectable, false);
            TabStop = false;
            AutoSize = true;
        }

        public LabelAutoSizeMode AutoSizeMode
        {
            get { return _AutoSizeMode; }
            set { _AutoSizeMode = value; AdjustSize(); Invalidate(); }
        }

        public override Size GetPreferredSize(Size proposedSize)
        {
            Size padding = Padding.Size;
            if (_AutoSizeMode == LabelAutoSizeMode.Vertical)
            {
                int width = proposedSize.Width > 0 && proposedSize.Width < int.MaxValue / 2 ? proposedSize.Width : Width;
                Size text = TextRenderer.MeasureText(Text, Font, new Size(Math.Max(1, width - padding.Width), int.MaxValue), TextFormatFlags.WordBreak);
                return new Size(width, text.Height + padding.Height);
            }
            return TextRenderer.MeasureText(Text, Font) + padding;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            TextFormatFlags flags = Appearance.GetTextFlags(HorzAlignment.Near, VertAlignment.Top);
            if (_AutoSizeMode == LabelAutoSizeMode.Vertical || _AutoSizeMode == LabelAutoSizeMode.None)
            {
                flags |= TextFormatFlags.WordBreak;
            }
            Rectangle bounds = new Rectangle(Padding.Left, Padding.Top, Width - Padding.Horizontal, Height - Padding.Vertical);
            TextRenderer.DrawText(e.Graphics, Text, Font, bounds, Enabled ? ForeColor : SystemColors.GrayText, flags);
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            AdjustSize();
            Invalidate();
        }

        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);
            AdjustSize();
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            if (_AutoSizeMode == LabelAutoSizeMode.Vertical)
            {
                AdjustSize();
            }
        }

        private void AdjustSize()
        {
            if (AutoSize && _AutoSizeMode != LabelAutoSizeMode.None)
            {
                Size = GetPreferredSize(new Size(Width, 0));
            }
        }
    }

    /// <summary>A push button with an appearance, a tooltip, and the choice not to take the focus on a click.</summary>
    public class SimpleButton : Button
    {
        private const int WM_LBUTTONDOWN = 0x201;
        private string _ToolTip = string.Empty;

        public SimpleButton()
        {
            FocusOnMouseDown = true;
            Appearance = new AppearanceObject();
            Appearance.Changed += delegate
            {
                Appearance.ApplyTo(this);
                TextAlign = ToContentAlignment(Appearance.GetTextFlags(HorzAlignment.Center, VertAlignment.Center));
            };
        }

        public AppearanceObject Appearance { get; private set; }

        /// <summary>False: a click does not move the focus to the button.</summary>
        public bool FocusOnMouseDown { get; set; }

        public string ToolTip
        {
            get { return _ToolTip; }
            set
            {
                _ToolTip = value ?? string.Empty;
                ToolTipController.DefaultController.SetToolTip(this, _ToolTip);
            }
        }

        protected override void WndProc(ref Message m)
        {
            if (m.Msg == WM_LBUTTONDOWN && !FocusOnMouseDown)
            {
                bool selectable = GetStyle(ControlStyles.Selectable);
                SetStyle(ControlStyles.Selectable, false);
                base.WndProc(ref m);
                SetStyle(ControlStyles.Selectable, selectable);
            }
            else
            {
                base.WndProc(ref m);
            }
        }

        private static ContentAlignment ToContentAlignment(TextFormatFlags flags)
        {
            int column = (flags & TextFormatFlags.HorizontalCenter) != 0 ? 1 : (flags & TextFormatFlags.Right) != 0 ? 2 : 0;
            int row = (flags & TextFormatFlags.VerticalCenter) != 0 ? 1 : (flags & TextFormatFlags.Bottom) != 0 ? 2 : 0;
            // ContentAlignment values: 1, 2, 4 for the top row, then 16, 32, 64, then 256, 512, 1024.
            return (ContentAlignment)((1 << column) << (4 * row));
        }
    }

    /// <summary>A container with an appearance and a border.</summary>
    public class PanelControl : Panel
    {
        private BorderStyles _BorderStyle = BorderStyles.Default;

        public PanelControl()
        {
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer, true);
            Appearance = new AppearanceObject();
            Appearance.Changed += delegate { Appearance.ApplyTo(this); Invalidate(); };
        }

        public AppearanceObject Appearance { get; private set; }

        public new BorderStyles BorderStyle
        {
            get { return _BorderStyle; }
            set { _BorderStyle = value; PerformLayout(); Invalidate(); }
        }

        /// <summary>The client area less the border.</summary>
        public override Rectangle DisplayRectangle
        {
            get
            {
                Rectangle rect = base.DisplayRectangle;
                if (_BorderStyle != BorderStyles.NoBorder)
                {
                    rect.Inflate(-1, -1);
                }
                return rect;
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (_BorderStyle != BorderStyles.NoBorder)
            {
                Color color = Appearance.Options.UseBorderColor && Appearance.BorderColor.A == 255 ? Appearance.BorderColor : SystemColors.ControlDark;
                ControlPaint.DrawBorder(e.Graphics, ClientRectangle, color, ButtonBorderStyle.Solid);
            }
        }
    }

    /// <summary>A panel with a caption bar that shows its text.</summary>
    public class GroupControl : PanelControl
    {
        private int CaptionHeight
        {
            get { return Font.Height + 6; }
        }

        public override Rectangle DisplayRectangle
        {
            get
            {
                Rectangle rect = base.DisplayRectangle;
                return new Rectangle(rect.X, rect.Y + CaptionHeight, rect.Width, Math.Max(0, rect.Height - CaptionHeight));
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Rectangle caption = new Rectangle(1, 1, Width - 2, CaptionHeight);
            e.Graphics.FillRectangle(SystemBrushes.ControlLight, caption);
            caption.Inflate(-4, 0);
            TextRenderer.DrawText(e.Graphics, Text, Font, caption, ForeColor, TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            Invalidate();
        }
    }

    /// <summary>The user control of the suite, with the appearance it takes its colours and font from.</summary>
    public class XtraUserControl : UserControl
    {
        public XtraUserControl()
        {
            Appearance = new AppearanceObject();
            Appearance.Changed += delegate { Appearance.ApplyTo(this); };
        }

        public AppearanceObject Appearance { get; private set; }
    }

    /// <summary>
    /// An editor of one value (EditValue), with the settings in its repository item (Properties).
    /// It hosts the WinForms control that does the editing.
    /// </summary>
    public class BaseEdit : BaseControl
    {
        private object _EditValue;
        private RepositoryItem _Properties;

        public BaseEdit()
        {
            AssignProperties(CreateRepositoryItem());
        }

        public RepositoryItem Properties
        {
            get { return _Properties; }
        }

        public virtual object EditValue
        {
            get { return _EditValue; }
            set
            {
                if (!Equals(_EditValue, value))
                {
                    _EditValue = value;
                    OnEditValueChanged();
                }
            }
        }

        public event EventHandler EditValueChanged;

        protected virtual RepositoryItem CreateRepositoryItem()
        {
            return new RepositoryItem();
        }

        /// <summary>Makes the editor follow a repository item, as a grid's cell editor does.</summary>
        internal void AssignProperties(RepositoryItem item)
        {
            if (_Properties != null)
            {
                _Properties.Changed -= OnPropertiesChanged;
            }
            _Properties = item;
            _Properties.Changed += OnPropertiesChanged;
            OnPropertiesChanged(item, EventArgs.Empty);
        }

        protected virtual void OnEditValueChanged()
        {
            EventHandler handler = EditValueChanged;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        /// <summary>Applies ReadOnly and the appearance of Properties.</summary>
        protected virtual void OnPropertiesChanged(object sender, EventArgs e)
        {
        }

        /// <summary>Lets the hosted control's keys reach the editor's KeyDown handlers.</summary>
        protected void HostControl(Control inner)
        {
            inner.Dock = DockStyle.Fill;
            inner.KeyDown += delegate(object sender, KeyEventArgs e) { OnKeyDown(e); };
            Controls.Add(inner);
            Height = inner.PreferredSize.Height;
        }
    }

    /// <summary>A one-line text editor; EditValue is the text once it is typed.</summary>
    public class TextEdit : BaseEdit
    {
        private readonly TextBox _TextBox = new TextBox();
        private bool _Updating;

        public TextEdit()
        {
            _TextBox.TextChanged += delegate
            {
                if (!_Updating)
                {
                    base.EditValue = _TextBox.Text;
                }
            };
            HostControl(_TextBox);
        }

        public override object EditValue
        {
            get { return base.EditValue; }
            set
            {
                _Updating = true;
                _TextBox.Text = Convert.ToString(value);
                _Updating = false;
                base.EditValue = value;
            }
        }

        protected override void OnPropertiesChanged(object sender, EventArgs e)
        {
            _TextBox.ReadOnly = Properties.ReadOnly;
            Properties.Appearance.ApplyTo(_TextBox);
        }

        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            _TextBox.Focus();
        }
    }

    /// <summary>A drop-down list of Properties.Items; EditValue is the chosen item.</summary>
    public class ComboBoxEdit : BaseEdit
    {
        private readonly ComboBox _ComboBox = new ComboBox();
        private bool _Updating;

        public ComboBoxEdit()
        {
            _ComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            _ComboBox.SelectedIndexChanged += delegate
            {
                if (!_Updating)
                {
                    base.EditValue = _ComboBox.SelectedItem;
                }
            };
            HostControl(_ComboBox);
        }

        public new RepositoryItemComboBox Properties
        {
            get { return (RepositoryItemComboBox)base.Properties; }
        }

        public override object EditValue
        {
            get { return base.EditValue; }
            set
            {
                base.EditValue = value;
                SelectEditValue();
            }
        }

        protected override RepositoryItem CreateRepositoryItem()
        {
            return new RepositoryItemComboBox();
        }

        protected override void OnPropertiesChanged(object sender, EventArgs e)
        {
            _Updating = true;
            _ComboBox.Items.Clear();
            foreach (object item in Properties.Items)
            {
                _ComboBox.Items.Add(item);
            }
            _Updating = false;
            SelectEditValue();
            _ComboBox.Enabled = !Properties.ReadOnly;
            Properties.Appearance.ApplyTo(_ComboBox);
        }

        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            _ComboBox.Focus();
        }

        private void SelectEditValue()
        {
            _Updating = true;
            // The item itself, as the list holds it (a derived EditValue may give another form of it).
            _ComboBox.SelectedIndex = Properties.Items.IndexOf(base.EditValue);
            _Updating = false;
        }
    }

    /// <summary>
    /// A list of check boxes. EditValue is the sum (bitwise or) of the checked items' integral
    /// values; setting it checks the items whose bits it holds.
    /// </summary>
    public class CheckedListBoxControl : CheckedListBox
    {
        private Type _ValueType = typeof(int);
        private bool _Updating;
        private int _CheckingIndex = -1;
        private CheckState _CheckingState;

        public CheckedListBoxControl()
        {
            CheckOnClick = true;
        }

        public virtual object EditValue
        {
            get { return Convert.ChangeType(GetMask(), _ValueType); }
            set
            {
                _ValueType = value != null ? value.GetType() : typeof(int);
                long mask = value != null ? Convert.ToInt64(value) : 0;
                _Updating = true;
                for (int i = 0; i < Items.Count; i++)
                {
                    long bits = GetItemBits(i);
                    SetItemChecked(i, bits != 0 && (mask & bits) == bits);
                }
                _Updating = false;
                OnEditValueChanged();
            }
        }

        public event EventHandler EditValueChanged;

        protected virtual void OnEditValueChanged()
        {
            EventHandler handler = EditValueChanged;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        protected override void OnItemCheck(ItemCheckEventArgs ice)
        {
            base.OnItemCheck(ice);
            if (!_Updating && ice.NewValue != ice.CurrentValue)
            {
                // ItemCheck comes before the state changes, so EditValue takes this item's new state from the event.
                _CheckingIndex = ice.Index;
                _CheckingState = ice.NewValue;
                OnEditValueChanged();
                _CheckingIndex = -1;
            }
        }

        private long GetMask()
        {
            long mask = 0;
            for (int i = 0; i < Items.Count; i++)
            {
                if (i == _CheckingIndex ? _CheckingState == CheckState.Checked : GetItemChecked(i))
                {
                    mask |= GetItemBits(i);
                }
            }
            return mask;
        }

        private long GetItemBits(int index)
        {
            CheckedListBoxItem item = Items[index] as CheckedListBoxItem;
            object value = item != null ? item.Value : Items[index];
            return value is IConvertible && !(value is string) ? Convert.ToInt64(value) : 0;
        }
    }

    /// <summary>The control that a popup container editor shows in its drop-down.</summary>
    public class PopupContainerControl : PanelControl
    {
        /// <summary>The editor whose drop-down shows this control, while it is shown.</summary>
        public PopupContainerEdit OwnerEdit { get; internal set; }
    }

    /// <summary>
    /// A text box with a drop-down button that shows Properties.PopupControl below it, on top of
    /// the form's other controls. Focus leaving the drop-down closes it (PopupCloseMode.Immediate).
    /// </summary>
    public class PopupContainerEdit : TextEdit
    {
        private Panel _PopupPanel;

        public PopupContainerEdit()
        {
            Button button = new Button();
            button.Text = "...";
            button.Dock = DockStyle.Right;
            button.Width = 22;
            button.TabStop = false;
            button.Click += delegate { ShowPopup(); };
            Controls.Add(button);
        }

        public new RepositoryItemPopupContainerEdit Properties
        {
            get { return (RepositoryItemPopupContainerEdit)base.Properties; }
        }

        public bool IsPopupOpen
        {
            get { return _PopupPanel != null; }
        }

        /// <summary>After the drop-down closed, for the grid that hosts the editor.</summary>
        internal event EventHandler PopupClosed;

        public void ShowPopup()
        {
            PopupContainerControl control = Properties.PopupControl;
            Form form = FindForm();
            if (_PopupPanel != null || control == null || form == null)
            {
                return;
            }
            _PopupPanel = new Panel();
            _PopupPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            _PopupPanel.Size = control.Size + new Size(2, 2);
            control.Dock = DockStyle.Fill;
            control.OwnerEdit = this;
            _PopupPanel.Controls.Add(control);
            if (Properties.ShowPopupCloseButton)
            {
                Button close = new Button();
                close.Text = "Close";
                close.Dock = DockStyle.Bottom;
                close.Click += delegate { ClosePopup(); };
                _PopupPanel.Controls.Add(close);
                _PopupPanel.Height += close.Height;
            }
            // Below the editor, or above it when there is no room below, inside the form.
            Point below = form.PointToClient(PointToScreen(new Point(0, Height)));
            int y = below.Y + _PopupPanel.Height <= form.ClientSize.Height ? below.Y : Math.Max(0, below.Y - Height - _PopupPanel.Height);
            _PopupPanel.Location = new Point(Math.Max(0, Math.Min(below.X, form.ClientSize.Width - _PopupPanel.Width)), y);
            form.Controls.Add(_PopupPanel);
            _PopupPanel.BringToFront();
            _PopupPanel.Leave += delegate { DoClosePopup(PopupCloseMode.Immediate); };
            if (!_PopupPanel.SelectNextControl(null, true, true, true, false))
            {
                _PopupPanel.Focus();
            }
        }

        public void ClosePopup()
        {
            DoClosePopup(PopupCloseMode.Normal);
        }

        /// <summary>Closes the drop-down; Immediate is a close by focus loss, which leaves the focus where it went.</summary>
        protected virtual void DoClosePopup(PopupCloseMode closeMode)
        {
            if (_PopupPanel != null)
            {
                ClosePopupPanel();
                if (closeMode != PopupCloseMode.Immediate)
                {
                    Focus();
                }
                if (PopupClosed != null)
                {
                    PopupClosed(this, EventArgs.Empty);
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && _PopupPanel != null)
            {
                ClosePopupPanel();
            }
            base.Dispose(disposing);
        }

        private void ClosePopupPanel()
        {
            Panel panel = _PopupPanel;
            _PopupPanel = null;
            // The popup control is kept for the next drop-down: it leaves the panel before the panel goes.
            PopupContainerControl control = Properties.PopupControl;
            if (control != null && control.Parent == panel)
            {
                panel.Controls.Remove(control);
                control.Dock = DockStyle.None;
                control.OwnerEdit = null;
            }
            if (panel.Parent != null)
            {
                panel.Parent.Controls.Remove(panel);
            }
            panel.Dispose();
        }
    }
}

namespace DevExpress.XtraEditors.Controls
{
    /// <summary>Border of a panel or a tab control.</summary>
    public enum BorderStyles
    {
        NoBorder,
        Simple,
        Default
    }

    /// <summary>An item of a check list: a value and the text shown for it.</summary>
    public class CheckedListBoxItem
    {
        public CheckedListBoxItem(object value, string description)
        {
            Value = value;
            Description = description;
        }

        public object Value { get; set; }

        public string Description { get; set; }

        public override string ToString()
        {
            return Description ?? Convert.ToString(Value);
        }
    }

    /// <summary>The items of a combo box; a change updates the editors.</summary>
    public class ComboBoxItemCollection : CollectionBase
    {
        private readonly RepositoryItem _Owner;

        internal ComboBoxItemCollection(RepositoryItem owner)
        {
            _Owner = owner;
        }

        public object this[int index]
        {
            get { return List[index]; }
            set { List[index] = value; }
        }

        public int Add(object item)
        {
            return List.Add(item);
        }

        public void AddRange(object[] items)
        {
            foreach (object item in items)
            {
                InnerList.Add(item);
            }
            _Owner.OnChanged();
        }

        public int IndexOf(object item)
        {
            return List.IndexOf(item);
        }

        protected override void OnInsertComplete(int index, object value)
        {
            _Owner.OnChanged();
        }

        protected override void OnRemoveComplete(int index, object value)
        {
            _Owner.OnChanged();
        }

        protected override void OnSetComplete(int index, object oldValue, object newValue)
        {
            _Owner.OnChanged();
        }

        protected override void OnClearComplete()
        {
            _Owner.OnChanged();
        }
    }
}

namespace DevExpress.XtraEditors.Repository
{
    /// <summary>The settings of an editor, shared by the editors that a grid creates from it.</summary>
    public class RepositoryItem
    {
        private bool _ReadOnly;

        public RepositoryItem()
        {
            Appearance = new AppearanceObject();
            Appearance.Changed += delegate { OnChanged(); };
        }

        public string Name { get; set; }

        public bool ReadOnly
        {
            get { return _ReadOnly; }
            set { _ReadOnly = value; OnChanged(); }
        }

        public AppearanceObject Appearance { get; private set; }

        internal event EventHandler Changed;

        /// <summary>Creates an editor for these settings.</summary>
        public virtual BaseEdit CreateEditor()
        {
            return new TextEdit();
        }

        internal void OnChanged()
        {
            EventHandler handler = Changed;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
    }

    /// <summary>The settings of a combo box.</summary>
    public class RepositoryItemComboBox : RepositoryItem
    {
        public RepositoryItemComboBox()
        {
            Items = new ComboBoxItemCollection(this);
        }

        public ComboBoxItemCollection Items { get; private set; }

        public override BaseEdit CreateEditor()
        {
            return new ComboBoxEdit();
        }
    }

    /// <summary>The settings of a popup container editor: the control to drop down, and how.</summary>
    public class RepositoryItemPopupContainerEdit : RepositoryItem
    {
        public RepositoryItemPopupContainerEdit()
        {
            PopupSizeable = true;
            ShowPopupCloseButton = true;
        }

        public PopupContainerControl PopupControl { get; set; }

        public bool PopupSizeable { get; set; }

        public bool ShowPopupCloseButton { get; set; }

        public override BaseEdit CreateEditor()
        {
            return new PopupContainerEdit();
        }
    }

    /// <summary>The repository items of a grid.</summary>
    public class RepositoryItemCollection : CollectionBase
    {
        public RepositoryItem this[int index]
        {
            get { return (RepositoryItem)List[index]; }
        }

        public int Add(RepositoryItem item)
        {
            return List.Add(item);
        }
    }
}

namespace DevExpress.XtraEditors.Container
{
    using DevExpress.XtraEditors.Repository;

    /// <summary>A control whose cells are edited by editors made from its repository items.</summary>
    public class EditorContainer : ScrollableControl
    {
        public EditorContainer()
        {
            RepositoryItems = new RepositoryItemCollection();
        }

        public RepositoryItemCollection RepositoryItems { get; private set; }
    }
}
