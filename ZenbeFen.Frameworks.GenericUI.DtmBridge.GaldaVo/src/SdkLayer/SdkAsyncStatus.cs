using System;
using System.ComponentModel;
using SDKTYPELIBLib;
using ZenbeFen.Frameworks.GenericUI.Core;

namespace ZenbeFen.Frameworks.GenericUI.DtmBridge.GaldaVo.SdkLayer
{
	/// <summary>
	/// This class describes an execution status object.
	/// </summary>
	/// <remarks>
	/// Implements the <b>ISDKAsyncStatus</b> interface.
	/// </remarks>
	public sealed class SdkAsyncStatus : ISDKAsyncStatus
	{
		#region Variables and Defaults

		/// <summary>
		/// A new status object always starts in SDKAsyncStatus_Nothing.
		/// </summary>
		private const enumSDKAsyncStatus _DefaultAsyncStatus = enumSDKAsyncStatus.SDKAsyncStatus_Nothing;

		private object _OwnerData;
		private enumSDKAsyncStatus _Status;
		private string _ErrorInformation;
		private object _WorkerData;
		private object _Result;
		private ISynchronizeInvoke _SynchronizeInvokeProvider;
		/// <summary>
		/// Guards Status and the invoke provider, so a status write and its notification happen
		/// under one lock.
		/// </summary>
		private readonly object _StatusSyncObject;

		#endregion

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the SdkAsyncStatus class.
		/// </summary>
		public SdkAsyncStatus()
		{
			_OwnerData = null;
			_Status = _DefaultAsyncStatus;
			_ErrorInformation = string.Empty;
			_WorkerData = null;
			_Result = null;
			_StatusSyncObject = new object();
		}

		#endregion

		#region ISDKAsyncStatus Implementation

		/// <summary>
		/// Gets or sets the owner data inside the status instance.
		/// </summary>
		/// <value>
		/// The owner data.
		/// </value>
		public object OwnerData
		{
			get
			{
				return _OwnerData;
			}
			set
			{
				_OwnerData = value;
			}
		}

		/// <summary>
		/// Returns or sets the current operation status on the asynchronous object.
		/// </summary>
		/// <value>
		/// The status.
		/// </value>
		public enumSDKAsyncStatus Status
		{
			get
			{
				lock( _StatusSyncObject )
				{
					return _Status;
				}
			}
			set
			{
				// OnStatusChanged runs while the lock is held, so a handler that runs on this
				// thread and reads Status re-enters the same lock.
				lock( _StatusSyncObject ) 
				{
					_Status = value;

					OnStatusChanged();
				}
			}
		}

		/// <summary>
		/// Returns or sets the error description in case of negative status.
		/// </summary>
		/// <value>
		/// The error information.
		/// </value>
		public string ErrorInformation
		{
			get
			{
				return _ErrorInformation;
			}
			set
			{
				_ErrorInformation = value;
			}
		}

		/// <summary>
		/// Gets or sets a worker data object.
		/// </summary>
		/// <value>
		/// The worker data.
		/// </value>
		public object WorkerData
		{
			get
			{
				return _WorkerData;
			}
			set
			{
				_WorkerData = value;
			}
		}

		/// <summary>
		/// Gets or sets operation result value.
		/// </summary>
		/// <value>
		/// The result.
		/// </value>
		public object Result
		{
			get
			{
				return _Result;
			}
			set
			{
				_Result = value;
			}
		}
		#endregion

		/// <summary>
		/// Sets the target used to marshal StatusChanged; without a provider the event is raised on
		/// the calling thread.
		/// </summary>
		public void AssignSynchronizeInvokeProvider( ISynchronizeInvoke synchronizeInvokeProvider )
		{
			lock( _StatusSyncObject )
			{
				_SynchronizeInvokeProvider = synchronizeInvokeProvider;
			}
		}

		#region StatusChanged Event

		public event EventHandler StatusChanged;

		private void OnStatusChanged()
		{
			try
			{
				// When the provider needs marshaling, this method queues itself on that thread and
				// returns, so the event below is raised only on the provider's thread.
				bool called = GuiHelper.SafeBeginInvoke( _SynchronizeInvokeProvider, new GuiMethodInvoker( OnStatusChanged ), null );
				if( !called )
				{
					if( this.StatusChanged != null )
					{
						this.StatusChanged.Invoke( this, EventArgs.Empty );
					}
				}
			}
			catch( Exception exc )
			{
				// An exception thrown by a handler is routed to the unrecoverable error path
				// instead of reaching the caller that set Status.
				ErrorHelper.UnrecoverableError( this, exc );
			}
		}

		#endregion
	}
}
