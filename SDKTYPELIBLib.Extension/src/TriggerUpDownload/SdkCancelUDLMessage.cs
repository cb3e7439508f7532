/*
 * Fixed-target message asking the "DtmTriggerUDLManager" module to cancel an upload or download,
 * built by TriggerUpDownloadHelper.CancelUpDownload. Data is read on each access from the status's
 * OwnerData when that is a string, and the hint is always null. The same status object is exposed
 * so the receiver can report completion through it.
 */
namespace SDKTYPELIBLib.Extension.TriggerUpDownload
{
	internal class SdkCancelUDLMessage : ISDKInteractionMessage
	{
		public SdkCancelUDLMessage(string senderModuleId, TriggerUDLAsyncStatus asyncStatus)
		{
			this._SenderModuleId = senderModuleId;
			this._AsyncStatus = asyncStatus;
		}

		#region ISDKInteractionMessage Members

		public string TargetModuleId
		{
			get { return TriggerUpDownloadHelper.DtmTriggerUDLManagerModuleId; }
		}

		public string SenderModuleId
		{
			get { return this._SenderModuleId; }
		}

		public string Name
		{
			get { return TriggerUpDownloadHelper.CancelUDLMessageName; }
		}

		public string Data
		{
			get { return this._AsyncStatus.OwnerData as string; }
		}

		public string DataSerializationHint
		{
			get { return null; }
		}

		public ISDKAsyncStatus AsyncStatus
		{
			get { return this._AsyncStatus; }
		}

		#endregion

		private string _SenderModuleId;
		private TriggerUDLAsyncStatus _AsyncStatus;

	}
}
