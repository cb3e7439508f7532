/*
 * Wraps one hosted input control in a user control and turns its changes, keys and focus into the
 * variable-editor events. Each subclass picks the hosted control, maps InnerValue onto that
 * control's value and calls OnInnerValueChanged from its change event. Setting Value writes
 * InnerValue while a flag is raised, so changes made in code do not raise ValueChanged but user
 * edits do. Enter raises AcceptValueChanges and Escape raises CancelValueChanges. Focus entering
 * or leaving the hosted control updates EditorFocused, and leaving also accepts when
 * AccepValueOnLostFocus is set. The combo box accepts as soon as a focused choice changes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using ZenbeFen.EddCustomStyle;
using ZenbeFen.Frameworks.GenericUI.DtmBridge;
using ZenbeFen.Frameworks.GenericUI.Presentation.Controls;

namespace ZenbeFen.Frameworks.GenericUI.Presentation.DxControls.Controls
{
    /// <summary>
    /// The value editor of a variable: it hosts the control that edits, reports the user's changes
    /// (ValueChanged), Enter as accept and Escape as cancel, and the focus entering and leaving.
    /// </summary>
    public abstract class GuiVariableValueEditor : GuiUserControl, IEddVariableValueEditor, IEddEditorLayout
    {
        /// <summary>
        /// The hosted control fills this editor, so its width follows the editor and the editor's
        /// height is taken from its preferred height.
        /// </summary>
        private readonly Control _Inner;
        /// <summary>
        /// True only while the Value setter runs; OnInnerValueChanged reads it so that changes made
        /// in code do not raise ValueChanged.
        /// </summary>
        private bool _Setting;
        private bool _EditorFocused;
        private bool _ShowingWrongValue;
        /// <summary>
        /// The hosted control's normal fore color, restored when ShowingWrongValue is cleared.
        /// </summary>
        private Color _ForeColor;

        protected GuiVariableValueEditor(Control inner)
        {
            _Inner = inner;
            // Captured before any wrong-value coloring can happen, so red is never stored as the
            // normal color.
            _ForeColor = inner.ForeColor;
            inner.Dock = DockStyle.Fill;
            inner.KeyDown += OnInnerKeyDown;
            inner.Enter += delegate { SetEditorFocused(true); };
            inner.Leave += delegate { SetEditorFocused(false); };
            Controls.Add(inner);
            // A single-line editor is as tall as its hosted control; GetPreferredSize reports the
            // same height.
            Height = inner.PreferredSize.Height;
            CanUpdateLayout = true;
        }

        public event EventHandler ValueChanged;
        public event EventHandler AcceptValueChanges;
        public event EventHandler CancelValueChanges;
        public event EventHandler EditorFocusedChanged;

        protected Control Inner { get { return _Inner; } }

        public object Value
        {
            get { return InnerValue; }
            set
            {
                // The flag is reset in finally, so an exception from the hosted control's setter
                // cannot leave ValueChanged suppressed afterwards.
                _Setting = true;
                try
                {
                    InnerValue = value;
                }
                finally
                {
                    _Setting = false;
                }
            }
        }

        public virtual bool ReadOnly { get; set; }
        public bool CanUpdateLayout { get; set; }
        public bool BrowseOnly { get; set; }
        public bool AccepValueOnLostFocus { get; set; }
        public bool EditorFocused { get { return _EditorFocused; } }
        public bool MultiLine { get { return false; } }

        public int PreferredMaxWidth
        {
            get { return MaximumSize.Width; }
            // A zero height in MaximumSize means no height limit in WinForms, so only the width is
            // capped.
            set { MaximumSize = new Size(value, 0); }
        }

        public int PreferredMinWidth
        {
            get { return MinimumSize.Width; }
            set { MinimumSize = new Size(value, 0); }
        }

        public bool ShowingWrongValue
        {
            get { return _ShowingWrongValue; }
            set
            {
                _ShowingWrongValue = value;
                // Red marks a rejected value; clearing the flag restores the color captured in the
                // constructor, not whatever color is current.
                _Inner.ForeColor = value ? Color.Red : _ForeColor;
            }
        }

        public void ShowStaticHint(string hint)
        {
            // Uses the shared DevExpress tool tip controller, so the hint appears when the pointer
            // rests on the hosted control itself.
            ToolTipController.DefaultController.SetToolTip(_Inner, hint);
        }

        public override Size GetPreferredSize(Size proposedSize)
        {
            // The width is never below 120, and the proposed size is ignored: a MinimumSize width
            // of 80 yields 120, and a width of 200 yields 200.
            return new Size(Math.Max(MinimumSize.Width, 120), _Inner.PreferredSize.Height);
        }

        protected abstract object InnerValue { get; set; }

        /// <summary>Called by subclasses when the hosted control's value changes.</summary>
        protected void OnInnerValueChanged()
        {
            // Changes raised while _Setting is true come from the Value setter and are dropped
            // here.
            if (!_Setting && ValueChanged != null)
            {
                ValueChanged(this, EventArgs.Empty);
            }
        }

        protected void RaiseAcceptValueChanges()
        {
            if (AcceptValueChanges != null)
            {
                AcceptValueChanges(this, EventArgs.Empty);
            }
        }

        private void OnInnerKeyDown(object sender, KeyEventArgs e)
        {
            // Enter is always marked handled, even when nothing listens to AcceptValueChanges;
            // Escape is marked handled only when CancelValueChanges has a listener, and otherwise
            // stays unhandled.
            if (e.KeyCode == Keys.Enter)
            {
                RaiseAcceptValueChanges();
                e.Handled = true;
            }
            else if (e.KeyCode == Keys.Escape && CancelValueChanges != null)
            {
                CancelValueChanges(this, EventArgs.Empty);
                e.Handled = true;
            }
        }

        private void SetEditorFocused(bool focused)
        {
            _EditorFocused = focused;
            // Accepting on focus loss happens before EditorFocusedChanged is raised, so
            // AcceptValueChanges listeners run before EditorFocusedChanged listeners.
            if (!focused && AccepValueOnLostFocus)
            {
                RaiseAcceptValueChanges();
            }
            if (EditorFocusedChanged != null)
            {
                EditorFocusedChanged(this, EventArgs.Empty);
            }
        }
    }

    /// <summary>A text box editor of numbers, strings, dates and the like.</summary>
    public class GuiEditorTextBox : GuiVariableValueEditor, IEddVariableTextValueEditor
    {
        public GuiEditorTextBox() : base(new TextEdit())
        {
            // Every EditValueChanged is passed on; changes caused by the Value setter are dropped
            // in OnInnerValueChanged.
            TextEdit.EditValueChanged += delegate { OnInnerValueChanged(); };
        }

        private TextEdit TextEdit { get { return (TextEdit)Inner; } }

        /// <summary>
        /// Requires the TextEdit's first child control to be a WinForms TextBox; otherwise the cast
        /// throws InvalidCastException.
        /// </summary>
        private TextBox TextBox { get { return (TextBox)TextEdit.Controls[0]; } }

        public bool AllowAcceptOutOfRangeValues { get; set; }

        public bool UsePasswordChar
        {
            get { return TextBox.UseSystemPasswordChar; }
            set { TextBox.UseSystemPasswordChar = value; }
        }

        public StringAlignment TextAlign
        {
            // Right maps to Far, Center to Center and anything else to Near; the setter maps back
            // the same way, turning Near into Left.
            get { return TextBox.TextAlign == HorizontalAlignment.Right ? StringAlignment.Far : TextBox.TextAlign == HorizontalAlignment.Center ? StringAlignment.Center : StringAlignment.Near; }
            set { TextBox.TextAlign = value == StringAlignment.Far ? HorizontalAlignment.Right : value == StringAlignment.Center ? HorizontalAlignment.Center : HorizontalAlignment.Left; }
        }

        public override bool ReadOnly
        {
            get { return TextEdit.Properties.ReadOnly; }
            set { TextEdit.Properties.ReadOnly = value; }
        }

        protected override object InnerValue
        {
            get { return TextEdit.EditValue; }
            set { TextEdit.EditValue = value; }
        }
    }

    /// <summary>Shows a value of a type that has no editor, read only.</summary>
    public class GuiEditorUnknownValuePresenter : GuiEditorTextBox, IEddVariableUnknownValuePresenter
    {
        public GuiEditorUnknownValuePresenter()
        {
            // Goes through the base property because this class's own ReadOnly setter ignores its
            // value.
            base.ReadOnly = true;
        }

        public override bool ReadOnly
        {
            // Always read only: assignments are ignored, so callers cannot make the presenter
            // editable.
            get { return true; }
            set { }
        }
    }

    /// <summary>A drop-down editor of an enumerated variable; choosing an item accepts it.</summary>
    public class GuiEditorComboBox : GuiVariableValueEditor, IEddVariableEnumeratedValueEditor
    {
        public GuiEditorComboBox() : base(new GuiComboBox())
        {
            ComboBox.EditValueChanged += delegate
            {
                OnInnerValueChanged();
                // Accepts only when the combo box or one of its children has focus, which marks a
                // choice made there; a change made while focus is elsewhere only raises
                // ValueChanged.
                if (ComboBox.Focused || ComboBox.ContainsFocus)
                {
                    RaiseAcceptValueChanges();
                }
            };
        }

        private GuiComboBox ComboBox { get { return (GuiComboBox)Inner; } }

        public object DataSource
        {
            get { return ComboBox.DataSource; }
            set { ComboBox.DataSource = value; }
        }

        public bool BestFitPopupForm { get; set; }

        public override bool ReadOnly
        {
            get { return ComboBox.Properties.ReadOnly; }
            set { ComboBox.Properties.ReadOnly = value; }
        }

        protected override object InnerValue
        {
            get { return ComboBox.EditValue; }
            set { ComboBox.EditValue = value; }
        }
    }

    /// <summary>A check-list editor of a bit-enumerated variable; Enter accepts the checked bits.</summary>
    public class GuiEditorCheckListBox : GuiVariableValueEditor, IEddVariableBitEnumeratedValueEditor
    {
        public GuiEditorCheckListBox() : base(new GuiCheckListBox())
        {
            CheckListBox.EditValueChanged += delegate { OnInnerValueChanged(); };
        }

        private GuiCheckListBox CheckListBox { get { return (GuiCheckListBox)Inner; } }

        public object DataSource
        {
            get { return CheckListBox.DataSource; }
            set
            {
                CheckListBox.DataSource = value;
                // Sizes the editor to show every item. For example, 4 items of height 18 give 18 *
                // 4 + 6 = 78, and an empty list still reserves one item's height.
                Height = CheckListBox.ItemHeight * Math.Max(1, CheckListBox.Items.Count) + 6;
            }
        }

        public override bool ReadOnly
        {
            get { return CheckListBox.ReadOnly; }
            set { CheckListBox.ReadOnly = value; }
        }

        public override Size GetPreferredSize(Size proposedSize)
        {
            // Reports the height derived from the item count instead of the hosted control's
            // preferred height, so layout keeps the whole list visible.
            return new Size(Math.Max(MinimumSize.Width, 120), Height);
        }

        protected override object InnerValue
        {
            get { return CheckListBox.EditValue; }
            set { CheckListBox.EditValue = value; }
        }
    }

    /// <summary>
    /// The editor of a variable whose style names a plug-in: it edits the value as text; the
    /// style's plug-in name is kept as its name.
    /// </summary>
    public class GuiEditorPlugin : GuiEditorTextBox, IEddVariableValueEditorPlugin
    {
        public void Initialize(IDtmBridge dtmBridge, object style, string entityName)
        {
            // Only the entity name is kept; the bridge and the style are not stored.
            Name = entityName;
        }

        public bool PluginControlSupportsEditorInterface { get { return true; } }
    }
}
