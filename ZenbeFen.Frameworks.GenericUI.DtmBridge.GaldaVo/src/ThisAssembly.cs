/// <summary>
/// Groups the assembly's identity strings as internal compile-time constants. Code that reads a
/// const gets the value copied in when it compiles, so a change here needs those readers rebuilt.
/// </summary>
internal class ThisAssembly
{
	internal const string Version = "1.0.0.0";
	internal const string InformationalVersion = "1.0.0.0";
	internal const string Copyright = "© ZenbeFen GmbH.  All rights reserved.";
	internal const string Company = "ZenbeFen GmbH";
	internal const string Product = "ZenbeFen GenericUI Framework";
	internal const string Title = "ZenbeFen.Frameworks.GenericUI.DtmBridge.GaldaVo.dll";
	internal const string Description = "ZenbeFen.Frameworks.GenericUI.DtmBridge.GaldaVo.dll";
	internal const string DefaultAlias = "ZenbeFen.Frameworks.GenericUI.DtmBridge.GaldaVo.dll";
}
