using System;
using System.Threading;
using System.Collections;

using Types;
using SDKTYPELIBLib;
using DeviceDriverAccess;
using System.Collections.Generic;


namespace DeviceDriver
{
	/// <summary>
	/// class WorkerThread - worker thread handling the SDK notifications e.g. value changes, sdk queries, SDC status changes etc.
	/// </summary>
	public partial class WorkerThread
	{
		// constants
		public const Types.tParamFlags _cParamFlagsNonSet = Types.tParamFlags.DEFAULT;
		/// <summary>
		/// Retry delays in ms, indexed by error count; the array must hold
		/// _ciMaxCountForErrorOnHandleCritParams + 1 entries, and index 4 uses _ciBodyTimeout,
		/// which is 100.
		/// </summary>
		private static int [] _ciDelayForErrorOnHandleCriticalParams = new int[ _ciMaxCountForErrorOnHandleCritParams + 1 ] { 1, 5, 10, 10, _ciBodyTimeout, 200, 200, 200, 200, 500 };
        private const int _ciMaxCountForErrorOnHandleCritParams = 9;
		private const int _ciWaitBeforeAbort = 4000; //maximum time in ms before trying an abort call
        private const int _ciBodyTimeout = 100;
        
		// member declaration
		private static int _instanceCounter = 0;
		/// <summary>
		/// Holds the id of the thread that ran dispose, so a repeated call can be recognised.
		/// </summary>
		private int _executedDispose = 0; // contains the execution id from the thread calling dispose() if run more than once
		private int _instanceId = 0; // the unique id of this instance (caller id)
		private bool _doStopRequest = false;
		/// <summary>
		/// Zero means no targeted stop is pending; IsStopRequested compares thread ids against it.
		/// </summary>
		private int _stopRequestByThreadId = 0; // for SA only. the thread id which called RequestStopActiveWorkerThread()
		private System.Collections.ArrayList _WorkerThreads;
		private unsafe hCddbDevice* _onlineDev;
		private CDeviceDriver _deviceDriver;
		private System.Collections.Queue _pSDKJobs;
		/// <summary>
		/// Volatile because the setter runs on other threads while the worker reads the state in
		/// its wait loop.
		/// </summary>
		private volatile enumSDKConnectionState _currentConnectionState;
        private bool _requestToReadCriticalParameters = true;
        private bool _requestProgressBar = false;
		private AutoResetEvent _NewJobQueued;
        private bool _IsWriteRequested = false;

		#region "constructors"
        public WorkerThread(CDeviceDriver pDeviceDriver, enumSDKConnectionState enConnectionState)
        {
            // Interlocked gives each instance a distinct id even when instances are built on
            // several threads at once.
            _instanceId = Interlocked.Increment(ref _instanceCounter);
            CAssertion.Assert( pDeviceDriver != null );
            _deviceDriver = pDeviceDriver;
            _currentConnectionState = enConnectionState;
            _WorkerThreads = new ArrayList();
            _pSDKJobs = new System.Collections.Queue();
			// Auto-reset, so each Set wakes one wait and then clears; several jobs queued before
			// the wait cause only one wake-up.
			_NewJobQueued = new AutoResetEvent( false );
        }
		#endregion

		#region "public methods"
		/// <summary>
		/// StopActiveWorkerThread - allows a thread (not worker thread) stopping the executing worker thread
		/// </summary>
		public void StopActiveWorkerThread ( AutoResetEvent syncSuspendEvent ) 
		{
			CManagedWorkerThread pWorkerThreadStopFlag = null;
         
			// Returns null when no worker thread can be stopped, and then nothing is signaled or
			// joined.
			pWorkerThreadStopFlag = RequestStopActiveWorkerThread();
			if ( pWorkerThreadStopFlag != null ) 
			{
				// unblock the thread if blocked and wait until the thread has finished
				_NewJobQueued.Set();
            
				// unblock the thread in the WaitForSDKNotification section
				syncSuspendEvent.Set();
				// The join must come after both Set calls; otherwise a thread blocked in either
				// wait would never see the stop and Join would hang.
				pWorkerThreadStopFlag.Join();
            
				// remove it from the managed worker threads
					Monitor.Enter(_WorkerThreads.SyncRoot);
					try
					{
						CAssertion.Assert( ( _stopRequestByThreadId == pWorkerThreadStopFlag.ThreadId ), "Class WorkerThread - Unexpected runtime behaviour: The StopLastWorkerThread() method is called subsequently." );
						_WorkerThreads.Remove( pWorkerThreadStopFlag );
						// Clearing the id lets later threads that reuse that id run without being
						// told to stop.
						_stopRequestByThreadId = 0;
					}
					finally
					{
						Monitor.Exit(_WorkerThreads.SyncRoot);
					}
			}
		}

		/// <summary>
		/// IsWorkerThreadId - determines if the given id is a registered worker thread
		/// </summary>
		public bool IsWorkerThreadId ( int threadId ) 
		{
			int iIndex;
			CManagedWorkerThread pWorkerThread = null;
			bool bResult = false;       
         
				Monitor.Enter(_WorkerThreads.SyncRoot);
				try
				{
					// The scan runs from newest to oldest, which finds recently started worker
					// threads first.
					for( iIndex = _WorkerThreads.Count - 1; iIndex >= 0; --iIndex ) 
					{
						pWorkerThread = (CManagedWorkerThread)_WorkerThreads[ iIndex ];
						CAssertion.Assert ( pWorkerThread != null, "couldn't find worker thread" );
						if ( pWorkerThread.ThreadId == threadId ) 
						{
							bResult = true;
							break;
						}
					}
				}
				finally
				{
					Monitor.Exit(_WorkerThreads.SyncRoot);
				}
			return bResult;
		}

		/// <summary>
		/// IsMainWorkerThreadId - determines if the given id is the main worker thread
		/// </summary>
		public bool IsMainWorkerThreadId ( int threadId ) 
		{
			CManagedWorkerThread pWorkerThread = null;
			bool bResult = false;
         
				Monitor.Enter(_WorkerThreads.SyncRoot);
				try
				{
					if ( _WorkerThreads.Count > 0 ) 
					{
						// Index 0 is treated as the main worker thread, so the first thread added
						// must stay first.
						pWorkerThread = ( CManagedWorkerThread ) _WorkerThreads[ 0 ];
						CAssertion.Assert ( pWorkerThread != null, "couldn't find worker thread" );
						bResult = ( pWorkerThread.ThreadId == threadId );
					}
				}
					finally
				{
					Monitor.Exit(_WorkerThreads.SyncRoot);
				}
			return bResult;
		}

		/// <summary>
		/// IsOnlyMainWorkerThreadActive - determines if the this object is running only with the main worker thread
		/// </summary>
		public bool IsOnlyMainWorkerThreadActive () 
		{
			// Read without the lock, so the answer can be stale if threads are being added or
			// removed.
			return ( _WorkerThreads.Count == 1 );
		}

		/// <summary>
		/// IsStopRequested - binding for worker threads checking if someone requested the worker threads to stop
		/// <param name="threadId">the thread owning the worker thread</param>
		/// <returns>true if stop is requested, false otherwise</returns>
		/// </summary>
		public bool IsStopRequested ( int threadId ) 
		{
			bool bStopped = false;
         
				Monitor.Enter(_WorkerThreads.SyncRoot);
				try
				{
					// True for a stop of all threads, or for a stop aimed at just this thread id.
					bStopped = ( _doStopRequest || ( _stopRequestByThreadId == threadId ) );
				}
				finally
				{
					Monitor.Exit(_WorkerThreads.SyncRoot);
				}
			return bStopped;
		}

		/// <summary>
		/// IsStopRequested - checks if the stop of all running worker threads is requested
		/// <returns>true if stop is requested, false otherwise</returns>
		/// </summary>
		public bool IsStopRequested ( ) 
		{
			// AppDomain.GetCurrentThreadId gives the OS thread id, so registered thread ids must
			// use the same kind of id.
			int iThreadId = AppDomain.GetCurrentThreadId();
			bool bStopped = IsStopRequested( iThreadId );
			return bStopped;
		}

		/// <summary>
		/// AddSDKJob - add a new SDK job
		/// <param name="pSDKJobBase">the SDK request as SDK job</param>
		/// </summary>
		public void AddSDKJob ( CSDKJobBase pSDKJobBase ) 
		{
			CAssertion.Assert( pSDKJobBase != null );
			CAssertion.Assert( _pSDKJobs != null );
			
			// The queue is locked because jobs arrive from other threads while the worker takes
			// them out.
			lock( _pSDKJobs.SyncRoot )
			{
				_pSDKJobs.Enqueue( pSDKJobBase );			
			}
				
			// The signal is sent after the enqueue so a woken worker always finds the job.
			_NewJobQueued.Set(); // unblock the blocked worker thread with the blocking wait in SelectTimeoutAndRequestSDKJob()
		}

		/// <summary>
		/// ChangeValueHandler - forwards a change value request to the ChangeValueHandler of the device driver
		/// <param name="itemNumber">the item number of the item to change its value</param>
		/// <param name="enOnOffline">the so offline marker to address the corresponding tlo tree</param>
		/// </summary>
		public void ChangeValueHandler ( uint itemNumber, eOnOfflineIdx enOnOffline ) 
		{
			CAssertion.Assert( _deviceDriver != null );
			_deviceDriver.ChangeValueHandler( (int)itemNumber, enOnOffline, _cParamFlagsNonSet );
		}

		/// <summary>
		/// ChangeStructureHandler - forwards a change structure request to the ChangeStructureHandler of the device driver
		/// <param name="itemNumber">the item number of the item to change its structure</param>
		/// <param name="enOnOffline">the so offline marker to address the corresponding tlo tree</param>
		/// </summary>
		public void ChangeStructureHandler ( uint itemNumber, eOnOfflineIdx enOnOffline ) 
		{
			CAssertion.Assert( _deviceDriver != null );
			_deviceDriver.ChangeStructureHandler( ( int )itemNumber, enOnOffline, _cParamFlagsNonSet );
		}
		#endregion

		#region "public properties"
		public bool requestToReadCriticalParameters 
		{
			get { return _requestToReadCriticalParameters; }
		}
        public bool requestProgressBar
        {
            get { return _requestProgressBar; }
        }
		public enumSDKConnectionState currentConnectionState 
		{
			set 
			{
                // Every state but online marks the critical parameters to be read again, so they
                // are refreshed once online returns.
                if (value != enumSDKConnectionState.eSDKConnectionState_Online)
                {
                    _requestToReadCriticalParameters = true;
                }
				_currentConnectionState = value;
				// Wakes the worker so it picks a new timeout for the new state at once.
				_NewJobQueued.Set();
			}
			get 
			{
				return _currentConnectionState;
			}
		}

      public void RequestSDCWriteService() {
      _IsWriteRequested = true;
      }
      public string Dict(string key) {
         return _deviceDriver.Dict(key);
      }
        #endregion

        #region "protected methods"
		/// <summary>
		/// Release - release method of the worker thread is called from several threads. The parameters and the variables are released only once in the main worker thread
		/// <returns>true if the release is called in the main thread, false otherwise</returns>
		/// </summary>
		protected virtual unsafe bool Release () 
		{
            bool bReleaseInMainThread = false;
            _onlineDev = null;
			return bReleaseInMainThread;         
		}

        #endregion

        #region "private methods"

        /// <summary>
        /// Selects a timeout value depended on communication state
        /// </summary>
        /// <returns>Time out value in ms </returns>
        private unsafe int SelectTimeout(bool communicationPending)
        {
            // 100 ms is the base wait while online with nothing pending.
            int iTimeout = _ciBodyTimeout;

            if (_currentConnectionState != enumSDKConnectionState.eSDKConnectionState_Online
                || _deviceDriver == null
                || _deviceDriver.GetDTMCommSupport() == null || !(_deviceDriver.GetDTMCommSupport()->IsConnected())
                )
            {
                //no online connection existing
                iTimeout = Int32.MaxValue;
            }
            else if (communicationPending)
            {
                // A timeout of zero lets the worker poll without waiting while communication is
                // pending.
                iTimeout = 0;
            }
            else if (!_requestToReadCriticalParameters && _deviceDriver.GetDataset() != null)
            {
                //no pending communication operation
                //and Wait on atomatic refresh after reffeshing critical parameters
                iTimeout = iTimeout + _deviceDriver.GetDataset().DynamicRefreshTimeout;
            }
            return iTimeout;

        }

        private void HandleDynamicVariables()
        {
            // Dynamic variables are not handled until the critical parameters have been read.
            if (_requestToReadCriticalParameters == false)
            {
                CAssertion.Assert(_deviceDriver != null);
                _deviceDriver.HandleDynamicVariables();
            }
        }

        private unsafe bool IsCommunicationPending
        {
            get
            {
                bool bHasCommunicationPending = false;
                if (_deviceDriver != null && _onlineDev != null && _currentConnectionState == enumSDKConnectionState.eSDKConnectionState_Online)
                {
                    //is communication ongoing? (or already done?)
                    bHasCommunicationPending = _onlineDev->IsCommunicationOngoing();
                    // The dirty-variable check runs only when no write is yet requested and no
                    // menu display is active.
                    if (bHasCommunicationPending && !_IsWriteRequested && !_deviceDriver.IsMenuDisplayActive)
                    {
                        _IsWriteRequested = _onlineDev->HasWritableDirtyVariables(); // is at least one variable marked as dirty and can be written?
                    }
                    // Queued commands also count as pending even when the device reports no
                    // ongoing communication.
                    bHasCommunicationPending = bHasCommunicationPending || (_onlineDev->GetPendingCommandCount() > 0);
                }

                return bHasCommunicationPending;
            }
        }
        #endregion
    }
}
