/*
 * Hosts an edit display as an embedded form: a Close button docked at the bottom ends the form,
 * and Initialize only sets the caption from the display's entity name.
 */
using System;
using System.Windows.Forms;
using ZenbeFen.Frameworks.GenericUI.DtmBridge;
using ZenbeFen.Frameworks.GenericUI.EddEntities;
using ZenbeFen.Frameworks.GenericUI.Presentation.DxControls.Controls;

namespace ZenbeFen.Frameworks.GenericUI.Presentation.DxControls
{
    /// <summary>The window of an edit display, shown embedded in the display area; Close ends it.</summary>
    public class EddEditDisplayForm : GuiEmbeddedForm, IEddEditDisplayForm
    {
        private readonly GuiButton _CloseButton = new GuiButton();

        public EddEditDisplayForm()
        {
            _CloseButton.Text = "Close";
            _CloseButton.Dock = DockStyle.Bottom;
            // The handler ignores the sender and event arguments, so any click on the button
            // closes the form.
            _CloseButton.Click += delegate { Close(); };
            Controls.Add(_CloseButton);
        }

        public void Initialize(IDtmBridge dtmBridge, IEddEditDisplay editDisplay)
        {
            // A null display leaves the caption empty instead of throwing, and the bridge argument
            // is not used here.
            Text = editDisplay != null ? editDisplay.EntityName : string.Empty;
        }
    }
}
