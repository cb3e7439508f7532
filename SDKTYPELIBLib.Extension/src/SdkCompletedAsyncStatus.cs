using System;
using System.Threading;
using SDKTYPELIBLib;

namespace SDKTYPELIBLib.Extension
{
	/// <summary>
	/// C# class to be used by application callback classes.
	/// 
	/// Requirement 000: To implement the <i>ISDKAsyncStatus</i> interface of
    /// the Object Manager Factory library.
    /// 
	/// Requirement 001: 
    ///     To provide a way to support any one waiting for us to complete our work.
    ///     
    /// Requirement 002: To provide a new method Wait().
	/// 
	/// Requirement 003: 
    ///    To ensure our implementation of Wait() is thread safe and supports
    ///    multiple waiters.
    ///    
	/// Requirement 013: Thread Safe.
    ///    Access to the Status data member is serialized.
    /// </summary>
    public sealed class SdkCompletedAsyncStatus : ISDKAsyncStatus
	{
		/// <summary>
		/// The default ISDKAsyncStatus Status property value.
		/// </summary>
        public const enumSDKAsyncStatus DefaultAsyncStatus =
            enumSDKAsyncStatus.eSDKAS_InProgress;

		/// <summary>
		/// Member variable corresponding to the OwnerData property.
		/// </summary>
		private object _OwnerData;

		/// <summary>
		/// Member variable corresponding to the Status property.
		/// </summary>
		private enumSDKAsyncStatus _Status;

		/// <summary>
		/// Member variable corresponding to the ErrorInformation property.
		/// </summary>
		private string _ErrorInformation;

		/// <summary>
		/// Member variable corresponding to the WorkerData property.
		/// </summary>
		private object _WorkerData;

		/// <summary>
		/// Member variable corresponding to the Result property.
		/// </summary>
		private object _Result;

        /// <summary>
        /// An object to be used exclusively for thread synchronization.
        /// </summary>
        private readonly object _StatusSyncObject;

        /// <summary>
        /// An event object to be used with the Wait() method.
        /// </summary>
        private ManualResetEvent _FinishStatusWaitEvent;

		/// <summary>
		/// Constructor.
		/// </summary>
		public SdkCompletedAsyncStatus()
		{
			_OwnerData = null;
            // Starts in progress, which IsStatusDone treats as the only not-done state, so a fresh
            // object makes Wait() block until Status changes.
            _Status = DefaultAsyncStatus;
            _ErrorInformation = String.Empty;
			_WorkerData = null;
			_Result = null;
            // Created once and never replaced, so every lock on it serializes the same Status and
            // event access.
            _StatusSyncObject = new object();
            // The event is created lazily by the first Wait() that must block; it stays null while
            // nobody waits.
            _FinishStatusWaitEvent = null;
		}

		// ISDKAsyncStatus.OwnerData properties:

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

		// ISDKAsyncStatus.Status properties:

		public enumSDKAsyncStatus Status
		{
			get
			{
                lock(_StatusSyncObject)
                {
                    return _Status;
                } // END lock 

			}

			set
			{
                lock(_StatusSyncObject)
                {
                    // Assigning while the lock is held means a waiter cannot create the event
                    // between this write and the check below and then miss the signal.
                    _Status = value;

                    // if we have reached an end state, and anyone is waiting for that to happen,
                    // let that thread or threads know about it.
                    if(IsStatusDone 
                        && (null != _FinishStatusWaitEvent) )
                    {
                        // Manual reset, so every thread blocked in Wait() is released, not just
                        // one.
                        _FinishStatusWaitEvent.Set();
                    } // END
                } // END lock
			}

		} // END Status


		// ISDKAsyncStatus.ErrorInformation properties:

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

		// ISDKAsyncStatus.WorkerData properties:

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

		// ISDKAsyncStatus.Result properties:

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

		} // END Result


        /// <summary>
        /// Blocks the calling thread until a "done" (Done, Cancelled or Error) status is reached.
        /// Returns immediately if "done" at time of call.
        /// </summary>
        public void Wait()
        {
            ManualResetEvent waitEvent;
            lock(_StatusSyncObject)
            {
                // When already done, no event is created and waitEvent stays null, so Wait()
                // returns without blocking.
                if( (null == _FinishStatusWaitEvent) 
                    && !IsStatusDone)
                {
                    // more than one waiter is possible
                    _FinishStatusWaitEvent = new ManualResetEvent(false);
                }
                // Copied to a local so the wait happens outside the lock; holding the lock here
                // would stop the Status setter from ever signalling.
                waitEvent = _FinishStatusWaitEvent;
            } // END lock 

            if(null != waitEvent)
            {
                waitEvent.WaitOne();
            } // END if some one needs to wait 

            // The first waiter to wake closes and clears the shared event; a later Wait() call
            // then sees null and either returns or creates a new event.
            lock(_StatusSyncObject)
            {
                if(null != _FinishStatusWaitEvent)
                {
                    _FinishStatusWaitEvent.Close();
                    _FinishStatusWaitEvent = null;
                }
            } // END lock 
        } // END Wait

        /// <summary>
        /// Whether _Status is in a "done" (finished) state.
        /// </summary>
        private bool IsStatusDone
        {
            get
            {
                bool doneState = false;

                // Read without locking; every caller already holds _StatusSyncObject.
                enumSDKAsyncStatus status = _Status;

                switch(status)
                {
                    case enumSDKAsyncStatus.SDKAsyncStatusSuccess:
                    case enumSDKAsyncStatus.SDKAsyncStatusCancelled:
                    case enumSDKAsyncStatus.SDKAsyncStatusFailed:
                        // done
                        doneState = true;
                        break;
                    case enumSDKAsyncStatus.SDKAsyncStatus_Nothing:
                    case enumSDKAsyncStatus.eSDKAS_Started:
                    case enumSDKAsyncStatus.eSDKAS_InProgress:
                        break;
                    // Any status value not listed here is treated as not done.
                    default:
                        break;
                } // END switch status

                return doneState;
            } // END get
        } // END IsStatusDone
	}
}
