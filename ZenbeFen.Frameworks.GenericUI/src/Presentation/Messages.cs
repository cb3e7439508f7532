using System;
using System.Drawing;
using System.Windows.Forms;

using ZenbeFen.Frameworks.GenericUI.EddDataTypes;
using ZenbeFen.Frameworks.GenericUI.Presentation.Components;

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
    /// What the method form shows. The bridge's method module writes what the device gives (bit
    /// masks of the visible elements and buttons, the icon as a number), the presentation layer's
    /// form reads it under its own names; each enum carries both name sets with agreed values, and
    /// 0 (what an update leaves unset) is Unspecified: the form keeps what it shows.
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

    /// <summary>Adds a menu tree to the navigation: the user interface shows its menu in the display area.</summary>
    public class GuiDtmNavigationAreaAddNavigationTreeMessage : IGuiMessage
    {
        public GuiDtmNavigationAreaAddNavigationTreeMessage(IEddManagedMenuItem rootMenuItem, bool selectRootMenu, string caption, Image image)
        {
            RootMenuItem = rootMenuItem;
            SelectRootMenu = selectRootMenu;
            Caption = caption;
            Image = image;
        }

        public IEddManagedMenuItem RootMenuItem { get; private set; }
        public bool SelectRootMenu { get; private set; }
        public string Caption { get; private set; }
        public Image Image { get; private set; }
    }

    /// <summary>Fills the identification area with the given content between two logos (either may be null).</summary>
    public class GuiDtmIdentificationAreaCustomUpdateContentMessage : IGuiMessage
    {
        public GuiDtmIdentificationAreaCustomUpdateContentMessage(IEddManagedMenuItem content, Image leftLogo, Image rightLogo)
        {
            Content = content;
            LeftLogo = leftLogo;
            RightLogo = rightLogo;
        }

        public IEddManagedMenuItem Content { get; private set; }
        public Image LeftLogo { get; private set; }
        public Image RightLogo { get; private set; }
    }

    /// <summary>Adds the configured identification menu of the device description to the identification area.</summary>
    public class GuiDtmIdentificationAreaUpdateContentMessage : IGuiMessage
    {
        public GuiDtmIdentificationAreaUpdateContentMessage(string menuName, EddAccessType accessType)
        {
            MenuName = menuName;
            AccessType = accessType;
        }

        public string MenuName { get; private set; }
        public EddAccessType AccessType { get; private set; }
    }

    /// <summary>A toolbar item that shows or hides the display area's images.</summary>
    public interface IDtmToolBarToggleDisplayAreaImagesVisibilityItem
    {
    }

    /// <summary>Removes the toolbar's special item of the given type.</summary>
    public class GuiDtmToolBarRemoveSpecialItemMessage : IGuiMessage
    {
        public GuiDtmToolBarRemoveSpecialItemMessage(Type itemType)
        {
            ItemType = itemType;
        }

        public Type ItemType { get; private set; }
    }

    /// <summary>Adds the toolbar items that the configuration names.</summary>
    public class GuiDtmToolBarAddItemsFromConfigurationMessage : IGuiMessage
    {
    }

    /// <summary>Adds the items of a menu of the device description to the toolbar.</summary>
    public class GuiDtmToolBarAddItemsFromMenuMessage : IGuiMessage
    {
        public GuiDtmToolBarAddItemsFromMenuMessage(string menuName, EddAccessType accessType)
        {
            MenuName = menuName;
            AccessType = accessType;
        }

        public string MenuName { get; private set; }
        public EddAccessType AccessType { get; private set; }
    }
}
