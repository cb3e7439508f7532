/*
 * Closes the DTM user interface by destroying the SDK module held by the bridge, and reports
 * success directly instead of waiting on the asynchronous SDK status that its base class offers.
 */
using ZenbeFen.Frameworks.GenericUI.Commands;
using ZenbeFen.Frameworks.GenericUI.Core;
using ZenbeFen.Frameworks.GenericUI.DtmBridge.GaldaVo.SdkLayer;
using SDKTYPELIBLib;

namespace ZenbeFen.Frameworks.GenericUI.DtmBridge.GaldaVo.Commands
{
	public class SdkDtmCloseUserInterfaceCommand : SdkCommandBase, IDtmCloseUserInterfaceCommand
	{
		#region Construcion
		internal SdkDtmCloseUserInterfaceCommand(SdkDtmBridgeBase dtmBridge)
			: base(dtmBridge)
		{
		}
		#endregion

		#region GuiCommandBase Memebers
		protected override void ExecuteImpl()
		{
			DtmBridge.SdkManager.DestroyModule(DtmBridge.SdkModuleID);
			// Finish is reached only if DestroyModule returns without throwing.
			Finish(GuiCommandFinishedEventArgs.Success);
		}
		#endregion
	} // eof class
} // eof namespace
