using System.Reflection;
using System.Runtime.InteropServices;

/*
 * Product information
 */
[assembly: AssemblyTitle("GaldaVo")]
[assembly: AssemblyDescription("")]
[assembly: AssemblyProduct("ZenbeFen.Frameworks.GenericUI.DtmBridge.GaldaVo")]
[assembly: AssemblyCompany("ZenbeFen a.s.")]

[assembly: ComVisible(false)]
