/*
 * Wraps a tab page in a GUI message about a column size change; the page is set once at
 * construction and is only read afterwards.
 */
namespace ZenbeFen.Frameworks.GenericUI.Logic.Messages
{
    public class EddColumnSizeChangedMessage : GuiMessageBase
    {
        private readonly GenericUI.Presentation.IEddMenuTabPage _TabPage;

        public EddColumnSizeChangedMessage(GenericUI.Presentation.IEddMenuTabPage tabPage)
        {
            _TabPage = tabPage;
        }

        /// <summary>
        /// Returns whatever page the constructor received, including null, since nothing checks it.
        /// </summary>
        public GenericUI.Presentation.IEddMenuTabPage SelectedTabPage
        {
            get { return _TabPage; }
        }
    }
}
