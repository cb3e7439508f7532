/*
 * Shows an error message for the bridge's SDK module through the SDK manager's ISDKUserInteraction
 * and finishes with success straight away. No async status is involved. If the manager lacks that
 * interface, the command finishes with a failure whose inner exception carries the message.
 */
using ZenbeFen.Frameworks.GenericUI.Commands;
using ZenbeFen.Frameworks.GenericUI.DtmBridge.GaldaVo.SdkLayer;
using ZenbeFen.Frameworks.GenericUI.DtmBridge.Commands;
using CoDIA.Infrastructure.Logging;
using SDKTYPELIBLib;

namespace ZenbeFen.Frameworks.GenericUI.DtmBridge.GaldaVo.Commands 
{
	public sealed class SdkDtmShowErrorMessageCommand : SdkCommandBase, IDtmShowErrorMessageCommand
	{
		private readonly string _ErrorMessage;

		#region Construcion
		internal SdkDtmShowErrorMessageCommand(SdkDtmBridgeBase dtmBridge, string errorMessage)
			: base(dtmBridge)
		{
			// A null message becomes an empty string, so ErrorMessage is never null.
			_ErrorMessage = errorMessage != null ? errorMessage : string.Empty;
		}
		#endregion

		#region IDtmShowErrorMessageCommand Members
		public string ErrorMessage
		{
			get { return _ErrorMessage; }
		}
		#endregion

		#region IDtmCommand Memebers
		protected override void ExecuteImpl()
		{
			if (DtmBridge.SdkManager is ISDKUserInteraction)
			{
				ISDKUserInteraction sdkUserInteraction = ((ISDKUserInteraction)DtmBridge.SdkManager);
				sdkUserInteraction.ErrorMessage(DtmBridge.SdkModuleID, ErrorMessage);
				Finish(GuiCommandFinishedEventArgs.Success);
			}
			else
			{
				// The unshown message is kept as the inner exception, so its text is not lost.
				Finish(new GuiCommandFinishedEventArgs(
					new GuiCommandException("Unable perform IDtmShowErrorMessageCommand command. The SDK Manager doesn't implements the ISDKUserInteraction interface.", new System.Exception(ErrorMessage))));
			}
		}
		#endregion
	} // eof class
} // eof namespace
