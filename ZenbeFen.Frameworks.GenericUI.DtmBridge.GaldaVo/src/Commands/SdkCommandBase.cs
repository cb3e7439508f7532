/*
 * Runs an SDK operation asynchronously and finishes the command once the SDK reports a final
 * status. A subclass passes GetSdkAsyncStatus() into an SDK call. The status object is created
 * once per command, and its StatusChanged event is routed into OnSdkAsyncStatusChanged. That
 * method maps each status either to Finish with success or failure, or to no action while the SDK
 * is still working.
 */
using System;
using System.ComponentModel;
using ZenbeFen.Frameworks.GenericUI.Commands;
using ZenbeFen.Frameworks.GenericUI.Core;
using ZenbeFen.Frameworks.GenericUI.DtmBridge.GaldaVo.SdkLayer;
using ZenbeFen.Frameworks.GenericUI.DtmBridge.Commands;
using CoDIA.Infrastructure.DesignByContract;
using CoDIA.Infrastructure.Logging;
using SDKTYPELIBLib;

namespace ZenbeFen.Frameworks.GenericUI.DtmBridge.GaldaVo.Commands
{
	public abstract class SdkCommandBase : GuiCommandBase
	{
		/// <summary>
		/// The SDK status.
		/// </summary>
		/// <value>ISDKAsyncStatus</value>
		private SdkAsyncStatus _SdkAsyncStatus;

		#region Construcion
		protected SdkCommandBase(SdkDtmBridgeBase dtmBridge)
			:base(dtmBridge)
		{
		} 
		#endregion

		protected SdkDtmBridgeBase DtmBridge
		{
			// The 'as' cast yields null if the base bridge is not an SdkDtmBridgeBase.
			get { return base.DtmBridge as SdkDtmBridgeBase; }
		}

		protected ISDKDDProcessing SdkDDProcessing
		{
			get { return DtmBridge.SdkManager.DDProcessing; }
		}

		/// <summary>
		/// Called to create an instance of the ISDKAsyncStatus.
		/// </summary>
		/// <returns></returns>
		protected ISDKAsyncStatus GetSdkAsyncStatus()
		{
			// One status object per command: later calls reuse the same instance, so the
			// StatusChanged handler is attached only once.
			if (_SdkAsyncStatus == null)
			{
				// The disposal check runs only when the status object is first created.
				DbC.RequireNotDisposed(this, IsDisposed);
				_SdkAsyncStatus = new SdkAsyncStatus();
				// The 'as' cast passes null when the user interface does not implement
				// ISynchronizeInvoke.
				_SdkAsyncStatus.AssignSynchronizeInvokeProvider(DtmBridge.DtmUserInterface as ISynchronizeInvoke);
				_SdkAsyncStatus.StatusChanged += OnSdkAsyncStatusChanged;
			}

			return _SdkAsyncStatus;
		}

		/// <summary>
		/// A final status calls Finish exactly once; for example, Cancelled with empty
		/// ErrorInformation finishes with "The value of the ISDKAsyncStatus.Status is set to:
		/// SDKAsyncStatusCancelled."
		/// </summary>
		protected virtual void OnSdkAsyncStatusChanged(enumSDKAsyncStatus newStatus)
		{
			GuiException resultException = null;
			switch (newStatus)
			{
				case enumSDKAsyncStatus.SDKAsyncStatusCancelled:
				case enumSDKAsyncStatus.SDKAsyncStatusFailed:
				// SDKAsyncStatus_Nothing counts as a failure, like Cancelled and Failed.
				case enumSDKAsyncStatus.SDKAsyncStatus_Nothing:
					string message;
					if (!GuiHelper.IsNullOrEmptyString(_SdkAsyncStatus.ErrorInformation))
					{
						message = _SdkAsyncStatus.ErrorInformation;
					}
					else
					{
						message = string.Format("The value of the ISDKAsyncStatus.Status is set to: {0}.", newStatus);
					}
					resultException = new GuiException(message);
					Finish(new GuiCommandFinishedEventArgs(resultException));
					break;
				case enumSDKAsyncStatus.eSDKAS_InProgress:
				case enumSDKAsyncStatus.SDKAsyncStatus_Reaction:
					// Still in progresss.
					break;
				// Compound is treated as a success, the same as SDKAsyncStatusSuccess.
				case enumSDKAsyncStatus.SDKAsyncStatus_Compound:
				case enumSDKAsyncStatus.SDKAsyncStatusSuccess:
					Finish(GuiCommandFinishedEventArgs.Success);
					break;
				// Any status not listed above fails the command, and its value is put into the
				// message.
				default:
					resultException = new GuiException(String.Format("The value of the ISDKAsyncStatus.Status is unknown: {0}.", newStatus));
					Finish(new GuiCommandFinishedEventArgs(resultException));
					break;
			}
		}

		/// <summary>
		/// Reads the current Status from the field rather than from the sender; without a status
		/// object it does nothing.
		/// </summary>
		private void OnSdkAsyncStatusChanged(object sender, EventArgs e)
		{
			if (_SdkAsyncStatus != null)
			{
				OnSdkAsyncStatusChanged(_SdkAsyncStatus.Status);
			}
		}
	} // eof class
} // eof namespace
