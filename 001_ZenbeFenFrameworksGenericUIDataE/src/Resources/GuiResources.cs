namespace ZenbeFen.Frameworks.GenericUI.Data.Resources
{
    /// <summary>
    /// Marks the assembly and namespace of the framework's resources (images and strings), which
    /// the bridge registers with the resource manager.
    /// </summary>
    public static class GuiResources
    {
    }
}
