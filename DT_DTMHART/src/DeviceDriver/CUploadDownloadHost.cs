/*
 * Connects an upload/download manager to a device driver by implementing the host interface that
 * the manager calls back into. Upload and Download lock the driver's GUI and run the manager's
 * transfer synchronously. During the transfer the manager calls the Notify, OnlineRequest, audit
 * and progress members, which mostly write integer stages into the driver's UploadProgress and
 * DownloadProgress. IsUploadActive and IsDownloadActive are derived from those two values, and the
 * audit members use DownloadProgress to choose which menu name to report. Cancel sets a flag that
 * the online wait loop polls, and it also forwards the cancel to the manager.
 */
using System;
using SDKTYPELIBLib;
using ZenbeFen.DeviceDriver.UploadDownload;
using DeviceDriverAccess;
using System.Windows.Forms;
namespace DeviceDriver
{
    public class CUploadDownloadHost : IUploadDownloadHost
    {
        /// <summary>
        /// Menu names handed to the manager through the interface; the audit trail methods also
        /// report them as the menu in which a change happened.
        /// </summary>
        private static string _UploadMenuName = "upload_variables";
        private static string _DownloadMenuName = "download_variables";
        private static string _PrintMenuName = "print_variables";
        /// <summary>
        /// Each WaitForOnlineInitialisation call in OnlineRequest's loop blocks this long, so the
        /// cancel flag and the connection state are rechecked about twice per second.
        /// </summary>
        private static int _WaitTimeout = 500; // in [ms]
        /// <summary>
        /// SetDatasetModified resolves this variable name to a TLO id through the driver.
        /// </summary>
        private static string _cstrVarNameDatasetModified = "TLO_DatasetModified";

        /// <summary>
        /// Milliseconds OnlineRequest waits for the worker thread to reach CONNECTION_ONLINE before
        /// giving up; once the worker has been seen online this limit no longer applies.
        /// </summary>
        private static int _ConnectTimeout = 30000;

        /// <summary>
        /// Holds the last value passed to OnlineRequest, exposed through IsOnlineRequired.
        /// </summary>
        private bool _IsOnlineRequired;
        /// <summary>
        /// Set by Cancel and cleared at the start of each Upload and Download, so a cancel from an
        /// earlier transfer does not end the next online wait.
        /// </summary>
        private bool _CancelRequest;
        protected CDeviceDriver _DeviceDriver;
        protected UploadDownloadManager _UploadDownloadManager;

        public CUploadDownloadHost(CDeviceDriver deviceDriver, UploadDownloadManager uploadDownloadManager)
        {
            _DeviceDriver = deviceDriver;
            _UploadDownloadManager = uploadDownloadManager;
            // Registering as the manager's host is what lets the manager call the interface
            // members below during a transfer.
            _UploadDownloadManager.Host = this;

            _IsOnlineRequired = false;
            _CancelRequest = false;
        }

        /// <summary>
        /// copyToOffline (true: the upload menu, false: the print menu) is passed on; the manager
        /// reads the menu names back through the interface.
        /// </summary>
        public bool Upload(bool copyToOffline)
        {
            bool result = false;

            _CancelRequest = false;

            // The GUI stays locked for the whole synchronous transfer; UnlockGUI runs only after
            // the manager returns.
            this._DeviceDriver.LockGUI();
            result = this._UploadDownloadManager.PerformUploadFromDevice(copyToOffline);
            this._DeviceDriver.UnlockGUI();

            return result;
        }

        public bool Download()
        {
            this._CancelRequest = false;

            this._DeviceDriver.LockGUI();
            bool result = this._UploadDownloadManager.PerformDownloadToDevice();
            this._DeviceDriver.UnlockGUI();

            return result;
        }

        public void Cancel()
        {
            // OnlineRequest's wait loop polls this flag, so a cancel while waiting for the
            // connection ends the loop at its next check.
            _CancelRequest = true;
            _UploadDownloadManager.CancelAction();
        }

        public bool IsOnlineRequired
        {
            get { return _IsOnlineRequired; }
        }

        public bool IsUploadActive
        {
            // Any stage of 1 or more counts as active; NotifyUploadBegin sets 1 and later steps
            // raise it (2, 20), while only NotifyUploadEnd returns it to 0.
            get { return (_DeviceDriver.UploadProgress >= 1); }
        }

        public bool IsDownloadActive
        {
            // The same rule holds for downloads: stages 1, 2, 4, 8, 16, 256 and 1024 all count as
            // active, and NotifyDownloadEnd resets the value to 0.
            get { return (this._DeviceDriver.DownloadProgress >= 1); }
        }
        /// <summary>
        /// The driver object serves as this and the following interfaces, so each property hands
        /// back the same instance.
        /// </summary>
        IDeviceDriver IUploadDownloadHost.DeviceDriver
        {
            get { return this._DeviceDriver; }
        }

        IAttributeIDTable IUploadDownloadHost.AttributeTable
        {
            get
            {
                return this._DeviceDriver;
            }
        }
        ISimpleObserve IUploadDownloadHost.SimpleObserve
        {
            get
            {
                return this._DeviceDriver;
            }
        }
        IControlManagement IUploadDownloadHost.ControlManagement  //control management of device driver communcation
        {
            get {return this._DeviceDriver;}
        }

        string IUploadDownloadHost.UploadMenuName
        {
            get { return _UploadMenuName; }
        }

        string IUploadDownloadHost.DownloadMenuName
        {
            get { return _DownloadMenuName; }
        }

        string IUploadDownloadHost.PrintMenuName
        {
            get { return _PrintMenuName; }
        }

        /// <summary>
        /// checks if the online connection is broken, when the online connection is broken this
        /// is the result that the worker thread went offline.
        /// </summary>
        bool IUploadDownloadHost.IsConnectionBroken
        {
            get
            {
                WorkerThread workerThread = null;
                bool isOnlinecheckOK = false;

                workerThread = _DeviceDriver.GetWorkerThread();

                // The property returns true when no worker thread exists or its state is anything
                // other than CONNECTION_ONLINE, and false only while the worker is online.
                bool isConnected = (workerThread != null &&
                    workerThread.currentConnectionState == SDKTYPELIBLib.enumSDKConnectionState.CONNECTION_ONLINE);
                if (!isConnected)
                {
                    isOnlinecheckOK = true;
                }

                return isOnlinecheckOK;
            }
        }


        /// <summary>
        /// Does nothing here; CUploadDownloadHost2 overrides it to pass messages to the manager
        /// during a transfer.
        /// </summary>
        public virtual void ShowFdtErrorMessage(string fdtMessage)
        {
            // nobody is interested
        }

        void IUploadDownloadHost.NotifyUploadBegin()
        {
            this._DeviceDriver.UploadProgress = 1;           // upload started
            // The dataset's command states are reset at the start of each upload.
            this._DeviceDriver.GetDataset().ResetCommandStates();
        }

        void IUploadDownloadHost.NotifyUploadEnd()
        {
            this._DeviceDriver.UploadProgress = 0;        // upload ends.
        }

        void IUploadDownloadHost.NotifyDownloadBegin()
        {
            this._DeviceDriver.DownloadProgress = 1;
        }

        void IUploadDownloadHost.NotifyDownloadEnd()
        {
            this._DeviceDriver.DownloadProgress = 0;
            this._DeviceDriver.GetDataset().InvalidateAllVariables();
        }

        void IUploadDownloadHost.NotifyVariableDownloaded(int tloId)
        {
        }

        void IUploadDownloadHost.DisableAutomaticRefreshs()
        {
            // The stage goes to whichever transfer is running, judged by the download flag alone;
            // when no download is active the upload stage is set to 20, which also makes
            // IsUploadActive true.
            if (IsDownloadActive)
            {
                this._DeviceDriver.DownloadProgress = 4;
            }
            else
            {
                this._DeviceDriver.UploadProgress = 20;
            }
        }

        void IUploadDownloadHost.OnlineRequest(bool onlineRequired)
        {
            WorkerThread workerThread = null;
            WorkerThread priorWorkerThread = null;
            bool isOnlinecheckOK = false;

            // Note: no online check required when the device is logged in.

            if (!onlineRequired)
            {// when we go offline we need to get the extended device status CDEX001365
                // Called before RequestOnlineConnection(false), so the status is fetched while the
                // connection is still in its former state.
                this._DeviceDriver.GetExtendedDeviceStatus();
            }

            // Stored before the request is made, so IsOnlineRequired already reflects it while the
            // driver is connecting.
            _IsOnlineRequired = onlineRequired;
            this._DeviceDriver.RequestOnlineConnection(onlineRequired);

            if (onlineRequired)
            {
                // wait for the online connection, the device driver will show a 
                // dialog to prompt the user. This takes quite some time.
                isOnlinecheckOK = true;
                // The flag stays true when the device is already online; inside the loop it is set
                // false only by the two break paths that detect a failed or lost connection.
                if (!this._DeviceDriver.IsOnlineDevOnline())
                {
                    bool isConnectionCheckDone = false;
                    // Deadline in TickCount milliseconds: started at tick 1,000,000, the loop
                    // fails at 1,030,000 if the worker thread is still not online.
                    int startTime = _ConnectTimeout + Environment.TickCount;
                    // Each pass blocks for up to _WaitTimeout. The loop ends when the wait reports
                    // that initialisation is done, when Cancel sets the flag, or at one of the
                    // breaks below.
                    while (!this._DeviceDriver.WaitForOnlineInitialisation(_WaitTimeout) &&
                           !_CancelRequest)
                    {
                        // Once the worker thread has been seen online, each pass checks whether
                        // the device itself is online (success) or whether the worker has dropped
                        // out of CONNECTION_ONLINE again (failure).
                        if (isConnectionCheckDone)
                        {
                            // is the device online yet?
                            if (this._DeviceDriver.IsOnlineDevOnline())
                            {
                                isOnlinecheckOK = true;
                                break;
                            }
                            else
                            {
                                workerThread = _DeviceDriver.GetWorkerThread();
                                isConnectionCheckDone =
                                    (workerThread != null &&
                                    workerThread.currentConnectionState == SDKTYPELIBLib.enumSDKConnectionState.CONNECTION_ONLINE);
                                if (!isConnectionCheckDone)
                                {
                                    isOnlinecheckOK = false;
                                    break;
                                }
                            }
                        }
                        else
                        {
                            // Before the worker is online, only the 30 s deadline can end the loop
                            // with failure.
                            priorWorkerThread = this._DeviceDriver.GetWorkerThread();
                            isConnectionCheckDone = (priorWorkerThread != null &&
                                priorWorkerThread.currentConnectionState == SDKTYPELIBLib.enumSDKConnectionState.CONNECTION_ONLINE);

                            if (Environment.TickCount >= startTime && !isConnectionCheckDone)
                            {
                                isOnlinecheckOK = false;
                                break;
                            }
                        }
                    }
                }

                // Stage 2 marks the connection as established for whichever transfer is running.
                if (isOnlinecheckOK)
                {
                    if (this.IsDownloadActive)
                    {// download
                        this._DeviceDriver.DownloadProgress = 2;
                    }
                    else
                    {// upload
                        this._DeviceDriver.UploadProgress = 2;
                    }
                }
                else
                {
                    // A failed connection cancels the manager's current action instead of
                    // returning an error.
                    this._UploadDownloadManager.CancelAction();
                }

                // This check also runs after a failed connection, as long as a download stage is
                // set.
                if (this.IsDownloadActive)
                {
                    // Loop Warnings CDEX001124
                    enumSDKMessageBoxButton res = _DeviceDriver.CheckLoopWarningVariablesInDownloadMenu(((IUploadDownloadHost)this).DownloadMenuName);
                    if (res == enumSDKMessageBoxButton.SDK_MSG_BUTTON_CANCEL)
                    {
                        _UploadDownloadManager.CancelAction();
                    }
                }
            }

        }

        void IUploadDownloadHost.SendProgressMessage(string message, int percent)
        {
            bool installAutoUpdater = true;

            // Out-of-range percentages are clamped to 0–100 and turn off the auto updater for that
            // message: 150 gives 100 and false, -5 gives 0 and false, and 42 stays 42 with true.
            if (percent > 100)
            {
                installAutoUpdater = false;
                percent = 100;
            }
            else if (percent < 0)
            {
                installAutoUpdater = false;
                percent = 0;
            }

            // The clamp keeps the Int16 conversion in range.
            this._DeviceDriver.UpdateProgressBar(message, Convert.ToInt16(percent), installAutoUpdater);
        }

        void IUploadDownloadHost.SendErrorMessage(string message)
        {
            _DeviceDriver.ShowErrorMessage(CDefinitions._sstrModuleId, message);
        }

        void IUploadDownloadHost.AuditTrailFunctionEvent(string tloName, string action)
        {
            string menuName = null;

            // Upload is the default; any nonzero download stage switches to the download menu
            // name.
            menuName = _UploadMenuName;
            if (_DeviceDriver.DownloadProgress != 0)
            {
                // This also advances the download stage. The first audited function moves any
                // stage below 16 (such as 2) to 16, and later calls move 16 or more to 256, where
                // it stays.
                if (_DeviceDriver.DownloadProgress < 16)
                {
                    _DeviceDriver.DownloadProgress = 16;
                }
                else
                {
                    _DeviceDriver.DownloadProgress = 256;
                }
                menuName = _DownloadMenuName;
            }

            _DeviceDriver.AuditTrailFunctionEvent(tloName, menuName, action);
        }

        void IUploadDownloadHost.AuditTrailVariableEvent(string tloName, string fromvalue, string tovalue)
        {
            string menuName = null;

            menuName = _UploadMenuName;
            if (_DeviceDriver.DownloadProgress != 0)
            {
                menuName = _DownloadMenuName;
            }
            _DeviceDriver.AuditTrailVariableEvent(tloName, menuName, tloName, fromvalue, tovalue);
        }

        void IUploadDownloadHost.AuditTrailVariableEvent(string tloName, string value)
        {
            string menuName = null;

            menuName = _UploadMenuName;
            if (_DeviceDriver.DownloadProgress != 0)
            {
                menuName = _DownloadMenuName;
            }
            // Passes an empty from value and the given value as the to value.
            _DeviceDriver.AuditTrailVariableEvent(tloName, menuName, tloName, string.Empty, value);
        }

        void IUploadDownloadHost.SetDatasetModified(Types.tMethodExecCallBack callback)
        {
            // The offline id packs the TLO id into the upper 16 bits and the attribute index into
            // the lower bits. Example: tloId 5 gives attrValue | 0x50000.
            int offlineTloId = (int)Types.eTLOAttributes.attrValue;
            short tloId = 0;
            bool methodExecStarted = false;
            bool ok = true;

            if (this._DeviceDriver != null)
            {
                tloId = this._DeviceDriver.GetTLOId(CUploadDownloadHost._cstrVarNameDatasetModified);
                // A zero TLO id means the variable was not found; then nothing is written and the
                // callback gets cmpFALSE.
                if (tloId != 0)
                {
                    offlineTloId = offlineTloId | tloId << 16;
                    // Writes true to the variable's offline value.
                    this._DeviceDriver.ValueMenuItemSetValue(offlineTloId, Types.eOnOfflineIdx.Offline, ok, null);
                    methodExecStarted = true;
                }
            }

            // A null callback is allowed; otherwise it reports whether the write was started.
            if (callback != null)
            {
                callback(methodExecStarted ? Types.eMethodExecStatus.cmpTRUE : Types.eMethodExecStatus.cmpFALSE);
            }
        }

        string IUploadDownloadHost.GetTLOInfo(int tloId)
        {
            string information = null;

            information = null;

            // The int id is narrowed to short for the driver lookup.
            information = this._DeviceDriver.GetTLOName((short)tloId);
            if (information == null)
            {
                // For tloId 7 with no known name this gives "Unknown parameter (TLO-Id: 7)", so
                // the caller always receives a non-null string.
                information = string.Format("Unknown parameter (TLO-Id: {0})", tloId);
            }

            return information;
        }
        void IUploadDownloadHost.SaveBlockModesAndSetOutOfService()
        {
            // Only the download stage changes here (to 8), and RestoreBlockModes sets 1024; both
            // values keep IsDownloadActive true.
            this._DeviceDriver.DownloadProgress = 8;
        }

        void IUploadDownloadHost.RestoreBlockModes()
        {
            this._DeviceDriver.DownloadProgress = 1024;
        }

        string IUploadDownloadHost.DictionaryLookupAndLocalize(string key)
        {
            string localizedKeyValue = this._DeviceDriver.Dict(key);
            return localizedKeyValue;
        }
    }
}
