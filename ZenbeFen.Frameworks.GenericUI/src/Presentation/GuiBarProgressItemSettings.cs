namespace ZenbeFen.Frameworks.GenericUI.Presentation.Controls
{
    /// <summary>How the status bar shows communication progress.</summary>
    public class GuiBarProgressItemSettings
    {
    }
}
