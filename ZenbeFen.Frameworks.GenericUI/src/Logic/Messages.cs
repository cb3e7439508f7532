using System.Collections;

using ZenbeFen.Frameworks.GenericUI.Presentation;

namespace ZenbeFen.Frameworks.GenericUI.Logic.Messages
{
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
