using System;
using System.Drawing;
using System.Windows.Forms;

using ZenbeFen.Frameworks.GenericUI.EddDataTypes;

namespace ZenbeFen.Frameworks.GenericUI.Presentation.Messages
{
    // Messages between the EDD method module and its form, and to the display area.

    public class GuiEddMethodShowFormMessage : IGuiMessage
    {
    }

    public class GuiEddMethodHideFormMessage : IGuiMessage
    {
    }

    /// <summary>The user's answer to a method dialog: the chosen value, or Abort.</summary>
    public class GuiEddMethodDialogResultMessage : IGuiMessage
    {
        public object Result { get; set; }
        public bool Abort { get; set; }
    }

    /// <summary>
    /// What the method form shows. The module (002) writes what the device gives (bit masks of the
    /// visible elements and buttons, the icon as a number), the form (004) reads it under its own
    /// names; each enum carries both name sets with agreed values, and 0 (what an update leaves
    /// unset) is Unspecified: the form keeps what it shows.
    /// </summary>
    public class GuiEddMethodUpdateFormMessage : IGuiMessage
    {
        [Flags]
        public enum MethodElements
        {
            MethodNoItemSelected = 0, MethodPromptMessage = 1, MethodChoices = 2, MethodMultiChoices = 4, MethodDisplayMenu = 8,
            Unspecified = MethodNoItemSelected, None = MethodNoItemSelected, PromptMessage = MethodPromptMessage,
            ComboBox = MethodChoices, CheckListBox = MethodMultiChoices, MenuDisplay = MethodDisplayMenu,
            Icon = 16, DialogButton = 32, VariablePresentation = 64
        }

        public enum MethodIcon
        {
            Unspecified = 0, None = 1, Question = 2, Warning = 3, Information = 4, Error = 5
        }

        [Flags]
        public enum MethodButtonsState
        {
            MethodNoButtonVisible = 0, MethodDialogButton1Enabled = 1, MethodDialogButton2Enabled = 2, MethodAbort = 4,
            Unspecified = MethodNoButtonVisible, DialogButtonEnabled = MethodDialogButton1Enabled, AbortButtonEnabled = MethodDialogButton2Enabled,
            Disabled = 8
        }

        public string FormCaption { get; set; }
        public string MethodName { get; set; }
        public string MethodPromptMessage { get; set; }
        public MethodElements VisibleElements { get; set; }
        public EddMethodExecutionStatus MethodStatus { get; set; }
        public MethodIcon Icon { get; set; }
        public MethodButtonsState ButtonsState { get; set; }
        public IEddEnumItem[] Choises { get; set; }
        public EddHandlingFlags CustomHandling { get; set; }
        public object ChoisesValue { get; set; }
        public IEddEnumItem[] MultiChoises { get; set; }
        public object MultiChoisesValue { get; set; }
        public string EditVariableName { get; set; }
    }

    /// <summary>
    /// The state of a running EDD method: the device's numbers under the module's names and, with
    /// the same values, under the form's names (Unspecified: the form keeps its status).
    /// </summary>
    public enum EddMethodExecutionStatus
    {
        MethodInitial = 0, MethodStart, MethodRunningBusy, MethodRunningData, MethodRunningDisplay, MethodRunningLink,
        MethodRunningOk, MethodEnd, MethodComplete,
        Unspecified = MethodInitial, Inactive = MethodInitial, BeginSequence = MethodStart, Running = MethodRunningBusy,
        WaitingIO = MethodRunningData, WaitingUserInput = MethodRunningDisplay, WaitingTime = MethodRunningLink,
        EndSequence = MethodEnd, Finished = MethodComplete, Aborting = 9
    }

    /// <summary>Asks the display area to show a form embedded at a location.</summary>
    public class GuiDtmShowEmbeddedFormMessage : IGuiMessage
    {
        public GuiDtmShowEmbeddedFormMessage(IGuiEmbeddedForm embeddedForm, bool modal, Point desiredLocation, Control locationContext)
        {
            EmbeddedForm = embeddedForm;
            Modal = modal;
            DesiredLocation = desiredLocation;
            LocationContext = locationContext;
        }

        public IGuiEmbeddedForm EmbeddedForm { get; private set; }
        public bool Modal { get; private set; }
        public Point DesiredLocation { get; private set; }
        public Control LocationContext { get; private set; }
    }
}
