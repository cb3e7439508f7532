using System;
using System.Threading;

namespace DeviceDriver
{
    public partial class CDatasetRefreshActionExecutor
    {
        /// <summary>
        /// StopProcessing - stops the refresh thread and waits for it
        /// </summary>
        public void StopProcessing()
        {
            _stopRefreshThread = true;
            if (_RefreshThread != null)
            {
                _RefreshThread.Join();
                _RefreshThread = null;
            }
        }

        /// <summary>
        /// AddItem - registers an entity for its cyclic refresh; the first one starts the refresh thread
        /// <param name="entity">the entity to refresh</param>
        /// <param name="enOnOffline">the dataset of the entity</param>
        /// </summary>
        public unsafe void AddItem(hCitemBase* entity, Types.eOnOfflineIdx enOnOffline)
        {
            lock (_RefreshItems)
            {
                if (!_RefreshItems.Contains((IntPtr)entity))
                {
                    _RefreshItems.Add((IntPtr)entity, new CDatasetRefreshActionExecutorItem(entity, enOnOffline));
                    CalculateRefreshTime();
                }
            }
            if (_RefreshThread == null)
            {
                _stopRefreshThread = false;
                _RefreshThread = new Thread(new ThreadStart(Run));
                _RefreshThread.Name = "DeviceDriver refresh";
                _RefreshThread.IsBackground = true;
                _RefreshThread.Start();
            }
        }

        /// <summary>
        /// RemoveItem - ends the cyclic refresh of an entity; the refresh thread stops with the last one
        /// <param name="entity">the entity</param>
        /// </summary>
        public unsafe void RemoveItem(hCitemBase* entity)
        {
            bool bEmpty = false;
            lock (_RefreshItems)
            {
                _RefreshItems.Remove((IntPtr)entity);
                CalculateRefreshTime();
                bEmpty = (_RefreshItems.Count == 0);
            }
            if (bEmpty)
            {
                StopProcessing();
            }
        }

        /// <summary>
        /// Run - the loop of the refresh thread: each tick counts the time of every item and queues the refresh actions of
        /// an item whose cycle time has passed on the worker thread, unless they still run; online items wait while online
        /// operation is not allowed
        /// </summary>
        private unsafe void Run()
        {
            while (!_stopRefreshThread)
            {
                Thread.Sleep(_refreshSleepTime);
                lock (_RefreshItems)
                {
                    foreach (CDatasetRefreshActionExecutorItem pItem in _RefreshItems.Values)
                    {
                        pItem.customCounter += _refreshSleepTime;
                        if ((pItem.customCounter >= pItem.refreshTime) && !pItem.IsRunning && (_onlineOperationAllowed || !pItem.IsOnline))
                        {
                            pItem.customCounter = 0;
                            pItem.SetRunning();
                            _WorkerThread.AddSDKJob(new CSDKJobExecuteAction(pItem.Entity, CSDKJobExecuteAction.ActionType.RefreshActions,
                                new Types.tChangeScopeCallback(pItem.Callback)));
                        }
                    }
                }
            }
        }
    }

    public partial class CDatasetRefreshActionExecutorItem
    {
        /// <summary>
        /// The refresh cycle of the entity in ms, as the device description gives it.
        /// </summary>
        private unsafe int EnitiyCycleTime
        {
            get { return ((hCVar*)_entity)->GetCycleTime(); }
        }
    }
}
