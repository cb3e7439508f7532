/*
 * Starts upload, download or cancel operations on the "DtmTriggerUDLManager" module and turns
 * their completion into a callback with a success flag and a text. Each public call stores its
 * callback in a field, creates a fresh TriggerUDLAsyncStatus, hooks the matching private handler
 * to its status changes, and sends the message through the mediator. When the receiver later sets
 * the status, the handler maps it to success or failure, calls the stored callback and detaches
 * itself.
 */
using System;

namespace SDKTYPELIBLib.Extension.TriggerUpDownload
{
	public sealed class TriggerUpDownloadHelper
	{
		/// <summary>
		/// Target id and message names read by the message classes' TargetModuleId and Name
		/// properties.
		/// </summary>
		public const string DtmTriggerUDLManagerModuleId = "DtmTriggerUDLManager";
		public const string TriggerUploadMessageName = "DtmTriggerUploadMessage";
		public const string TriggerDownloadMessageName = "DtmTriggerDownloadMessage";
		public const string CancelUDLMessageName = "DtmCancelUDLMessage";

		/// <summary>
		/// Define the delegate type of methods which used as the callback functions
		/// when a TriggerUpload does finished.
		/// </summary>
		/// <param name="success">Reporting whether the TriggerUpload function succeeded.</param>
		/// <param name="errorData">If success is False, error data can be get from this argument.</param>
		public delegate void TriggerUploadFinishedHandler(bool success, string errorData);

		/// <summary>
		/// Define the delegate type of methods which used as the callback functions
		/// when a TriggerDownload does finished.
		/// </summary>
		/// <param name="success">Reporting whether the TriggerDownload function succeeded.</param>
		/// <param name="errorData">If success is False, error data can be get from this argument.</param>
		public delegate void TriggerDownloadFinishedHandler(bool success, string errorData);

		/// <summary>
		/// Define the delegate type of methods which used as the callback functions
		/// when a CancelUDL does finished.
		/// </summary>
		/// <param name="success">Reporting whether the CancelUDL function succeeded.</param>
		/// <param name="errorData">If success is False, error data can be get from this argument.</param>
		public delegate void CancelUDLFinishedHandler(bool success, string errorData);

		private ISDKInteractionMessageMediator _MessageMediator;
		private string _SenderModuleId;
		/// <summary>
		/// One callback per operation kind. A second call before the first finishes overwrites it,
		/// so both completions go to the latest callback.
		/// </summary>
		private TriggerUpDownloadHelper.TriggerUploadFinishedHandler _TriggerUploadFinishedCallback;
		private TriggerUpDownloadHelper.TriggerDownloadFinishedHandler _TriggerDownloadFinishedCallback;
		private TriggerUpDownloadHelper.CancelUDLFinishedHandler _CancelUDLFinishedCallback;

		public TriggerUpDownloadHelper(string moduleId,
			ISDKInteractionMessageMediator messageMediator)
		{
			if ((null == moduleId) || (moduleId == string.Empty))
			{
				throw new System.ArgumentNullException ("moduleId"); 
			}
			if (null == messageMediator)
			{
				throw new System.ArgumentNullException ("messageMediator"); 
			}

			this._MessageMediator = messageMediator;
			this._SenderModuleId = moduleId;
		}

		public void TriggerUpload(TriggerUpDownloadHelper.TriggerUploadFinishedHandler
			finishedCallback)
		{
			// The callback is required and is checked before anything is created or sent.
			if (null != finishedCallback)
			{
				 this._TriggerUploadFinishedCallback = finishedCallback;
			}
			else
			{
				throw new System.ArgumentNullException ("finishedCallback"); 
			}

			TriggerUDLAsyncStatus asyncStatus = new TriggerUDLAsyncStatus();
			SdkTriggerUploadMessage message = 
				new SdkTriggerUploadMessage(this._SenderModuleId, asyncStatus);

			// The handler is attached before sending, so a status set synchronously during
			// SendMessage is still observed.
			asyncStatus.OnStatusChanged += 
				new TriggerUDLAsyncStatus.StatusChangedEventHandler(OnTriggerUploadFinished);

			this._MessageMediator.SendMessage(message);
		}

		public void TriggerDownload(TriggerUpDownloadHelper.TriggerDownloadFinishedHandler
			finishedCallback)
		{
			if (null != finishedCallback)
			{
				 this._TriggerDownloadFinishedCallback = finishedCallback;
			}
			else
			{
				throw new System.ArgumentNullException ("finishedCallback"); 
			}

			TriggerUDLAsyncStatus asyncStatus = new TriggerUDLAsyncStatus();
			SdkTriggerDownloadMessage message = 
				new SdkTriggerDownloadMessage(this._SenderModuleId, asyncStatus);

			asyncStatus.OnStatusChanged += 
				new TriggerUDLAsyncStatus.StatusChangedEventHandler(OnTriggerDownloadFinished);

			this._MessageMediator.SendMessage(message);
		}

		public void CancelUpDownload(TriggerUpDownloadHelper.CancelUDLFinishedHandler
			finishedCallback)
		{
			if (null != finishedCallback)
			{
				 this._CancelUDLFinishedCallback = finishedCallback;
			}
			else
			{
				throw new System.ArgumentNullException ("finishedCallback"); 
			}

			// Each cancel request gets its own status object, separate from the status of the
			// operation being cancelled.
			TriggerUDLAsyncStatus asyncStatus = new TriggerUDLAsyncStatus();
			SdkCancelUDLMessage message = 
				new SdkCancelUDLMessage(this._SenderModuleId, asyncStatus);

			asyncStatus.OnStatusChanged += 
				new TriggerUDLAsyncStatus.StatusChangedEventHandler(OnCancelUpDownloadFinished);

			this._MessageMediator.SendMessage(message);
		}
		
		private void OnTriggerUploadFinished(TriggerUDLAsyncStatus sender)
		{
			// Success and success-with-error-message both count as success, and the upload
			// callback then receives ErrorInformation as its text.
			switch (sender.Status)
			{
				case enumSDKAsyncStatus.SDKAsyncStatusSuccess:
				case enumSDKAsyncStatus.SDKAsyncStatusSuccessWithErrorMessage:
					// Successed
                    _TriggerUploadFinishedCallback(true, sender.ErrorInformation);
					break;
				case enumSDKAsyncStatus.SDKAsyncStatusFailed:
				case enumSDKAsyncStatus.SDKAsyncStatusCancelled:
				case enumSDKAsyncStatus.SDKAsyncStatusTimeout:
					// Failed
                    _TriggerUploadFinishedCallback(false, sender.ErrorInformation);
					break;
			}

			// Removal runs for every status value, including values no case matches, so only the
			// first status change can reach the callback.
			sender.OnStatusChanged -= 
	            new TriggerUDLAsyncStatus.StatusChangedEventHandler(OnTriggerUploadFinished);
		}

		private void OnTriggerDownloadFinished(TriggerUDLAsyncStatus sender)
		{
			// On success the download callback receives Result as text, with Convert.ToString
			// giving an empty string for null. On failure, cancellation or timeout it receives
			// ErrorInformation.
			switch (sender.Status)
			{
				case enumSDKAsyncStatus.SDKAsyncStatusSuccess:
				case enumSDKAsyncStatus.SDKAsyncStatusSuccessWithErrorMessage:
					// Successed
                    _TriggerDownloadFinishedCallback(true, Convert.ToString(sender.Result));
					break;
				case enumSDKAsyncStatus.SDKAsyncStatusFailed:
				case enumSDKAsyncStatus.SDKAsyncStatusCancelled:
				case enumSDKAsyncStatus.SDKAsyncStatusTimeout:
					// Failed
					_TriggerDownloadFinishedCallback(false, sender.ErrorInformation);
					break;
			}

			sender.OnStatusChanged -= 
	            new TriggerUDLAsyncStatus.StatusChangedEventHandler(OnTriggerDownloadFinished);
		}

		private void OnCancelUpDownloadFinished(TriggerUDLAsyncStatus sender)
		{
			// Same mapping as for download: Result as text on success, ErrorInformation otherwise.
			switch (sender.Status)
			{
				case enumSDKAsyncStatus.SDKAsyncStatusSuccess:
				case enumSDKAsyncStatus.SDKAsyncStatusSuccessWithErrorMessage:
					// Successed
					_CancelUDLFinishedCallback(true, Convert.ToString(sender.Result));
					break;
				case enumSDKAsyncStatus.SDKAsyncStatusFailed:
				case enumSDKAsyncStatus.SDKAsyncStatusCancelled:
				case enumSDKAsyncStatus.SDKAsyncStatusTimeout:
					// Failed
					_CancelUDLFinishedCallback(false, sender.ErrorInformation);
					break;
			}

			sender.OnStatusChanged -= 
	            new TriggerUDLAsyncStatus.StatusChangedEventHandler(OnCancelUpDownloadFinished);
		}
	}
}
