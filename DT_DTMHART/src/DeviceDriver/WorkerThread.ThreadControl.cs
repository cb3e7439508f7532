using System;
using System.Threading;

using SDKTYPELIBLib;

namespace DeviceDriver
{
	public partial class WorkerThread
	{
		#region "public methods"
		/// <summary>
		/// StartMainWorkerThread - starts the main worker thread for the given online device
		/// </summary>
		public unsafe void StartMainWorkerThread ( hCddbDevice* onlineDev ) 
		{
			_onlineDev = onlineDev;
			StartWorkerThread();
		}

		/// <summary>
		/// StartWorkerThread - starts one more worker thread; it runs the loop until a stop is requested for it or for all
		/// </summary>
		public void StartWorkerThread () 
		{
			CManagedWorkerThread pWorkerThread = new CManagedWorkerThread( string.Format( "DeviceDriver worker {0}", _instanceId ), new ThreadStart( Run ) );
			Monitor.Enter(_WorkerThreads.SyncRoot);
			try
			{
				_WorkerThreads.Add( pWorkerThread );
			}
			finally
			{
				Monitor.Exit(_WorkerThreads.SyncRoot);
			}
		}

		/// <summary>
		/// StopMainWorkerThread - requests all worker threads to stop and waits for them
		/// </summary>
		public void StopMainWorkerThread () 
		{
			Monitor.Enter(_WorkerThreads.SyncRoot);
			try
			{
				_doStopRequest = true;
			}
			finally
			{
				Monitor.Exit(_WorkerThreads.SyncRoot);
			}
			foreach ( CManagedWorkerThread pWorkerThread in _WorkerThreads.ToArray() ) 
			{
				_NewJobQueued.Set();
				pWorkerThread.Join();
			}
			Release();
		}

		/// <summary>
		/// RequestStopActiveWorkerThread - marks the newest worker thread to stop; the main worker thread is never stopped this way
		/// <returns>the worker thread to stop, null if only the main worker thread runs</returns>
		/// </summary>
		public CManagedWorkerThread RequestStopActiveWorkerThread () 
		{
			CManagedWorkerThread pWorkerThread = null;
			Monitor.Enter(_WorkerThreads.SyncRoot);
			try
			{
				if ( _WorkerThreads.Count > 1 ) 
				{
					pWorkerThread = ( CManagedWorkerThread )_WorkerThreads[ _WorkerThreads.Count - 1 ];
					_stopRequestByThreadId = pWorkerThread.ThreadId;
				}
			}
			finally
			{
				Monitor.Exit(_WorkerThreads.SyncRoot);
			}
			return pWorkerThread;
		}
		#endregion

		#region "private methods"
		/// <summary>
		/// Run - the loop of a worker thread: waits for a job or the timeout of the connection state, runs the queued jobs,
		/// reads the critical parameters once the online connection exists and refreshes the dynamic variables when their refresh time has passed
		/// </summary>
		private unsafe void Run () 
		{
			while ( !IsStopRequested() ) 
			{
				_NewJobQueued.WaitOne( SelectTimeout( IsCommunicationPending ) );
				CSDKJobBase pSDKJob = DequeueSDKJob();
				while ( pSDKJob != null && !IsStopRequested() ) 
				{
					_deviceDriver.SDKJobExecutor( pSDKJob );
					pSDKJob = DequeueSDKJob();
				}
				if ( _currentConnectionState == enumSDKConnectionState.eSDKConnectionState_Online
					&& _deviceDriver.GetDTMCommSupport() != null && _deviceDriver.GetDTMCommSupport()->IsConnected()
					&& !IsStopRequested() ) 
				{
					if ( _requestToReadCriticalParameters ) 
					{
						_requestToReadCriticalParameters = false;
						_deviceDriver.HandleAdditionalCriticalParameters();
					}
					else 
					{
						HandleDynamicVariables();
					}
				}
			}
		}

		private CSDKJobBase DequeueSDKJob () 
		{
			CSDKJobBase pSDKJob = null;
			lock( _pSDKJobs.SyncRoot )
			{
				if ( _pSDKJobs.Count > 0 ) 
				{
					pSDKJob = ( CSDKJobBase )_pSDKJobs.Dequeue();
				}
			}
			return pSDKJob;
		}
		#endregion
	}
}
