using System;
using System.Collections;
using System.Drawing;

using ZenbeFen.Frameworks.GenericUI.Core;
using ZenbeFen.Frameworks.GenericUI.Presentation.Controls;

namespace ZenbeFen.Frameworks.GenericUI.Presentation
{
    /// <summary>A message sent to the user interface's clients.</summary>
    public interface IGuiMessage
    {
    }

    public interface IGuiInteractionClient
    {
        void ReceiveMessage(IGuiMessage message);
    }

    public interface IGuiInteractionManager
    {
        void RegisterClient(IGuiInteractionClient client);
        void UnregisterClient(IGuiInteractionClient client);
        void SendMessage(IGuiMessage message);
    }

    /// <summary>A component that holds controls.</summary>
    public interface IGuiComponent
    {
        void AddControl(IGuiControl control);
    }

    /// <summary>
    /// The DTM's user interface control as the bridge sees it (the host's control; usually also an
    /// ISynchronizeInvoke for its GUI thread).
    /// </summary>
    public interface IDtmUserInterface : IGuiInteractionManager, IGuiComponent, IGuiControl
    {
        int GuiLockLevel { get; }
        event EventHandler GuiLockLevelChanged;
        void BeginGuiLock();
        void EndGuiLock();
        Image GetContentForOnlineProtector();
        void InitializeUserInterface();
        event EventHandler UserInterfaceInitialized;
        IDtmUserInterfaceBuilder CreateDtmUserInterfaceBuilder();
        IEddMenuManager DtmRootMenuManager { get; }
    }

    /// <summary>Builds the areas of a DTM user interface.</summary>
    public interface IDtmUserInterfaceBuilder
    {
    }

    /// <summary>Manages the menus of a user interface, starting at its root menu.</summary>
    public interface IEddMenuManager : IDisposable
    {
    }

    public enum DtmUserInterfaceLayoutType { IE_MDI }

    public enum IdentificationAreaStyle { TEXT }
}

namespace ZenbeFen.Frameworks.GenericUI.Presentation.Controls
{
    /// <summary>A control of the user interface.</summary>
    public interface IGuiControl : IDisposedProperty
    {
        string Name { get; set; }
        bool Enabled { get; set; }
        bool Visible { get; set; }
        bool IsHandleCreated { get; }
        event EventHandler Click;
        event EventHandler EnabledChanged;
        event EventHandler VisibleChanged;
    }
}

namespace ZenbeFen.Frameworks.GenericUI.Presentation.Components
{
    /// <summary>The module that runs an EDD method's dialog; its form answers through ProcessMessage.</summary>
    public interface IEddMethodModule
    {
        ZenbeFen.Frameworks.GenericUI.DtmBridge.IDtmBridge DtmBridge { get; }
        ZenbeFen.Frameworks.GenericUI.EddDataTypes.EddAccessType ParametersAccessType { get; }
        void ProcessMessage(IGuiMessage message);
    }
}
