/*
 * Adds no behaviour to DtmShowHelpCommand; it only narrows the bridge parameter to
 * SdkDtmBridgeBase and passes the bridge, help origin and context through.
 */
using ZenbeFen.Frameworks.GenericUI.Configuration;
using ZenbeFen.Frameworks.GenericUI.DtmBridge.GaldaVo.SdkLayer;
using CoDIA.Infrastructure.Logging;
using SDKTYPELIBLib;

namespace ZenbeFen.Frameworks.GenericUI.DtmBridge.GaldaVo.Commands
{
	public sealed class SdkDtmShowHelpCommand : DtmShowHelpCommand
	{
		#region Construcion
		internal SdkDtmShowHelpCommand(SdkDtmBridgeBase dtmBridge, HelpOrigin helpOrigin, string helpContext)
			: base(dtmBridge, helpOrigin, helpContext)
		{
		} 
		#endregion
	} // eof class
} // eof namespace
