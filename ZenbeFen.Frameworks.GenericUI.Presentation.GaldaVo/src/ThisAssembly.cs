using System;

internal class ThisAssembly
{
    internal const string Version = "1.0.0.0";
    internal const string InformationalVersion = "1.0.0.0";
    internal const string Copyright = "© ZenbeFen GmbH.  All rights reserved.";
    internal const string Company = "ZenbeFen GmbH";
    internal const string Product = "ZenbeFen GenericUI Framework";
    /// <summary>
    /// Title, Description and DefaultAlias all carry the same DLL file name.
    /// </summary>
    internal const string Title = "ZenbeFen.Frameworks.GenericUI.Presentation.GaldaVo.dll";
    internal const string Description = "ZenbeFen.Frameworks.GenericUI.Presentation.GaldaVo.dll";
    internal const string DefaultAlias = "ZenbeFen.Frameworks.GenericUI.Presentation.GaldaVo.dll";
}
