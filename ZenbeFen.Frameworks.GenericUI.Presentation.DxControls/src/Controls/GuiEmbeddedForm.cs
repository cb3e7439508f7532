/*
 * Configures itself as a fixed tool window without a control box or taskbar entry, and each focus
 * change reported by its helper sends a window message to its own handle carrying the helper's
 * focus value.
 */
namespace ZenbeFen.Frameworks.GenericUI.Presentation.DxControls.Controls
{
    using System.Windows.Forms;

    public class GuiEmbeddedForm : GuiForm, IGuiEmbeddedForm
    {
        private ControlFocusHelper _FocusHelper;

        public GuiEmbeddedForm()
        {
            _FocusHelper = new ControlFocusHelper(this);
            _FocusHelper.ControlFocusedChanged += OnControlFocusedChanged;
           
            // Emulation is on by default, and callers may switch it off later.
            IsEmulatedFormFocusEnabled = true;
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            // Clearing the field makes a second Dispose harmless and makes EmulateFormFocus skip
            // afterwards.
            if (disposing && _FocusHelper != null)
            {
                _FocusHelper.Dispose();
                _FocusHelper = null;
            }

            base.Dispose(disposing);
        }

        protected void EmulateFormFocus()
        {
            // Top-level forms and forms with emulation switched off send nothing.
            if (IsEmulatedFormFocusEnabled && !TopLevel && _FocusHelper != null)
            {
                GuiUnsafeNativeMethods.SendMessage(new System.Runtime.InteropServices.HandleRef(this, this.Handle), 0x86, _FocusHelper.ControlFocused, 0);
            }
        }
        
        public bool IsEmulatedFormFocusEnabled { get; set; }

        void OnControlFocusedChanged(object sender, System.EventArgs e)
        {
            EmulateFormFocus();
        }

        void InitializeComponent()
        {
            this.SuspendLayout();

            this.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.AutoSize = true;
            ControlBox = false;
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            MaximizeBox = false;
            MinimizeBox = false;
            this.Name = "GuiEmbeddedForm";
            ShowInTaskbar = false;
            SizeGripStyle = SizeGripStyle.Hide;
            this.Text = "";

            this.ResumeLayout();
        }
    }
}
