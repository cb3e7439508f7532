/// <summary>
/// Holds the assembly's identity strings as compile-time constants, so code in the assembly can
/// read its product, title and alias without reflection.
/// </summary>
internal class ThisAssembly
{
    internal const string Company = "ZenbeFen GmbH";
    internal const string Product = "ZenbeFen GenericUI Framework";
    internal const string Title = "ZenbeFen.Frameworks.GenericUI.Presentation.Web.dll";
    internal const string Description = "ZenbeFen.Frameworks.GenericUI.Presentation.Web.dll";
    internal const string DefaultAlias = "ZenbeFen.Frameworks.GenericUI.Presentation.Web.dll";
}
