using System;
using System.Drawing;

using ZenbeFen.Frameworks.GenericUI.Configuration;
using ZenbeFen.Frameworks.GenericUI.DtmBridge;
using ZenbeFen.Frameworks.GenericUI.EddDataTypes;
using ZenbeFen.Frameworks.GenericUI.Presentation.Controls;

namespace ZenbeFen.Frameworks.GenericUI.Presentation
{
    /// <summary>The nine parameter-state icons, in the order of the icon strip.</summary>
    public enum ParameterStateIcons
    {
        Modified, WriteFailed, ModifiedWrong, ModifiedOutOfRange, ModifiedInvalidFormat, Insecure, Invalid, Dynamic1, Dynamic2
    }

    public interface IGuiIconManager
    {
        Image GetIcon(ParameterStateIcons icon);
    }

    /// <summary>A tab page of a menu shown as tabs.</summary>
    public interface IEddMenuTabPage : IGuiTabPage
    {
    }
}

namespace ZenbeFen.Frameworks.GenericUI.Logic.Messages
{
    /// <summary>Base of the messages between the components of the user interface.</summary>
    public abstract class GuiMessageBase : ZenbeFen.Frameworks.GenericUI.Presentation.IGuiMessage
    {
    }
}

namespace ZenbeFen.Frameworks.GenericUI.Presentation.Controls
{
    /// <summary>A control fed by a logic component: it is initialized with the bridge and the interaction manager.</summary>
    public interface IGuiInteractiveDataControl : IGuiControl, IGuiInteractionClient
    {
        IDtmBridge DtmBridge { get; }
        void Initialize(IDtmBridge dtmBridge);
        void Initialize(IGuiInteractionManager manager);
        bool IsInitialized { get; }
        event EventHandler Initialized;
        void SendMessage(IGuiMessage message);
    }

    public interface IDtmActionArea : IGuiInteractiveDataControl
    {
    }

    public interface IDtmDisplayArea : IGuiInteractiveDataControl
    {
    }

    public interface IDtmDisplayAreaEx : IDtmDisplayArea
    {
        ZenbeFen.Frameworks.GenericUI.Presentation.Components.IEddManagedMenuItem RootItem { get; set; }
        bool ImagesVisible { get; }
        bool UseTabPagesNavigator { get; set; }
        IGuiLayoutController GetLayoutController();
    }
}

namespace ZenbeFen.Frameworks.GenericUI.Presentation.Components
{
    /// <summary>The presentation of one item of a menu: its controls, laid out by a layout controller.</summary>
    public interface IEddPresentationComponent : IDisposable
    {
        bool IsDisposed { get; }
        event EventHandler LayoutChanged;
        void AssignLayoutController(IGuiLayoutController layoutController);
    }

    public interface IEddVariablePresentationComponent : IEddPresentationComponent
    {
        IGuiLabel Label { get; }
        IGuiPictureBox StatusIcon { get; }
        IGuiPictureBox SourceIcon { get; }
        IEddVariableValueEditor Editor { get; }
        IGuiLabel Unit { get; }
        IParameterPresentationSettings Settings { get; set; }
    }

    public interface IEddMenuPresentationComponent : IEddPresentationComponent
    {
        IEddMenuControl MenuControl { get; }
        /// <summary>The control that pages through the menu's tab pages; null when it has none.</summary>
        IGuiControl PagesNavigator { get; }
        bool CanRenredPresentationElements { get; set; }
        /// <summary>The presentations of the menu's items, in their order.</summary>
        IEddPresentationComponent[] ItemPresentations { get; }
        event EventHandler LayoutControllerChanged;
    }

    public interface IEddMethodPresentationComponent : IEddPresentationComponent
    {
        IEddMethodButton Button { get; }
        event EventHandler LayoutControllerChanged;
    }

    public interface IEddEditDisplayPresentationComponent : IEddPresentationComponent
    {
        IEddEditDisplayButton Button { get; }
        event EventHandler LayoutControllerChanged;
    }

    public interface IEddImagePresentationComponent : IEddPresentationComponent
    {
        IEddImagePictureBox Image { get; }
        event EventHandler LayoutControllerChanged;
    }

    public interface IEddStaticTextPresentationComponent : IEddPresentationComponent
    {
        IEddStaticText StaticText { get; }
    }

    public interface IEddChartPresentationComponent : IEddPresentationComponent
    {
        IGuiControl Chart { get; }
    }

    public interface IEddGraphPresentationComponent : IEddPresentationComponent
    {
        IGuiControl Graph { get; }
    }

    public interface IEddGridPresentationComponent : IEddPresentationComponent
    {
        IGuiGrid Grid { get; }
    }

    public interface IEddSeparatorPresentationComponent : IEddPresentationComponent
    {
        IEddManagedItem Separator { get; }
    }

    /// <summary>An item of a menu as the user interface manages it: the menu's entry, its entity and presentation.</summary>
    public interface IEddManagedItem : IDisposable
    {
        IEddMenuItem MenuItem { get; }
        IEddPresentationComponent CreatePresentation();
    }

    public interface IEddManagedMenuItem : IEddManagedItem
    {
        /// <summary>The manager that made the item (it outlives the item and is disposed after it).</summary>
        IEddMenuManager Manager { get; }
    }

    public interface IEddManagedImageItem : IEddManagedItem
    {
    }
}
