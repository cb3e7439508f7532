using System.ComponentModel;

namespace ZenbeFen.Frameworks.GenericUI.Logic.Components
{
    /// <summary>Base of the framework's non-visual components.</summary>
    public class GuiComponent : Component
    {
    }
}
