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

    /// <summary>What the method form shows; the device writes the bit masks of the two flag sets.</summary>
    public class GuiEddMethodUpdateFormMessage : IGuiMessage
    {
        [Flags]
        public enum MethodElements
        {
            MethodNoItemSelected = 0, MethodPromptMessage = 1, MethodChoices = 2, MethodMultiChoices = 4, MethodDisplayMenu = 8
        }

        public enum MethodIcon
        {
            None = 0
        }

        [Flags]
        public enum MethodButtonsState
        {
            MethodNoButtonVisible = 0, MethodDialogButton1Enabled = 1, MethodDialogButton2Enabled = 2, MethodAbort = 4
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

    /// <summary>The state of a running EDD method, as the device reports it.</summary>
    public enum EddMethodExecutionStatus
    {
        MethodInitial, MethodStart, MethodRunningBusy, MethodRunningData, MethodRunningDisplay, MethodRunningLink,
        MethodRunningOk, MethodEnd, MethodComplete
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
