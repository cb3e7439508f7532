using System;
using System.Collections;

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

    /// <summary>
    /// The DTM's user interface control as the bridge sees it (the host's control; usually also an
    /// ISynchronizeInvoke for its GUI thread).
    /// </summary>
    public interface IDtmUserInterface : IGuiInteractionManager
    {
        int GuiLockLevel { get; }
        event EventHandler GuiLockLevelChanged;
        void BeginGuiLock();
        void EndGuiLock();
        void InitializeUserInterface();
        bool IsDisposed { get; }
    }

    public enum DtmUserInterfaceLayoutType { IE_MDI }

    public enum IdentificationAreaStyle { TEXT }

    /// <summary>
    /// Asks the navigation area to open the menu reached through the given labels.
    /// </summary>
    public class GuiDtmNavigationAreaOpenMenuMessage : IGuiMessage
    {
        public GuiDtmNavigationAreaOpenMenuMessage(ArrayList menuPath)
        {
            _MenuPath = menuPath;
        }

        public ArrayList MenuPath { get { return _MenuPath; } }

        private readonly ArrayList _MenuPath;
    }
}
