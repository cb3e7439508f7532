using System;

using System.Runtime.InteropServices;
using System.Threading;

using DeviceDriverAccess;
using XPComponent.DDSDK1Manager;
using SDKTYPELIBLib;

using CWGenericBase;

using ZenbeFen.Communication;
using ZenbeFen.BaseDefinitions;
using ZenbeFen.Communication.Telralor;

namespace DDFDTFrameWork
{
	/// <summary>
	/// Overview: This class is the DTM's communication module. It represents the
	/// communication module of a DTM and communicates with the DTM frame.
	/// Implements IDTMCommunication of the BaseDefinitions.
	/// </summary>
	public class DDFDTFrameWorkComm : CWBaseDeviceComm
	{
        //declare members
        private bool _UploadDownloadCancelled = false;
        /// <summary>
        /// Set by the Get*Transactions methods before the worker is queued and cleared by the
        /// worker when it finishes; cancel only reaches the driver while this flag is true.
        /// </summary>
        private bool _UploadDownloadActive = false;
        /// <summary>
        /// Guards both upload/download flags so that cancel and the finishing worker never
        /// interleave; all reads and writes of the flags take this lock.
        /// </summary>
        private object _UploadDownloadSyncObject = new object();

        #region constructor and destructor
        /// <summary>
        /// This is the constructor of the DTM's communication module.
        /// </summary>
        public DDFDTFrameWorkComm()
            : base()
        {
            // set DTM's communication module's members
            // e.g. bus address
            BusAddress = 0L;
        }

        protected override void OnInitialized()
        {
            // timeouts for TELRALOR transactions are longer than the transaction timeout FDT 1.2 defines
            // Therefore disable this automatism
            DTMModule.Delegates.DelegateStateChanged += OnStateChange;
            // Turned off because TELRALOR transactions can take longer than the host's transaction
            // timeout.
            Configuration.PerformTransactionsOnDisconnect = false;

            base.OnInitialized();
        }

        /// <summary>
        /// Call back method to set the XML converter object in the communication DTM once we know the right DTM-State
        /// </summary>
        private void OnStateChange(FDT_STATE oldState, FDT_STATE newState)
        {
            // The XML converter is only installed once the DTM reaches the received state, on
            // every transition into that state.
            if (newState == FDT_STATE.FDT_STATE_RECEIVED)
            {
                SetXMLConverter = new CWTelralorCommXmlConverter();
            }
        }
        #endregion

        #region implementation of IDtmTransactions

        #region validation
        /// <summary>
        /// This methods must be overridden by 
        /// device specific communication modules (like TELRALOR, PROFIBUS etc.)
        /// </summary>
        /// <param name="TValidation">transaction queue for validation</param>
        /// <param name="TCallback">pointer to an interface</param>
        /// <returns></returns>
        public override bool GetValidationTransactions(
            ref TransactionQueue TValidation, ref ITransactionCallback TCallback)
		{        
            // A fresh lower-case GUID gives every validation request its own transaction id.
            string strTInfoID = Guid.NewGuid().ToString().ToLower();
            // Only one validation transaction is queued, carrying command 0; OnTransactionResponse
            // parses its reply to check manufacturer, type and revision.
            TValidation.Enqueue(new TELRALORTransactionInfo(strTInfoID, DTMModule.CommModule.CommunicationReference, 0));

            return (true);
        }
        #endregion

        #region upload / download
        
        /// <summary>
        /// This methods may be overridden by device specific DTM's
        /// communication modules.
        /// </summary>
        /// <param name="invokeID">transaction queue for upload</param>
        /// <param name="TUpload">transaction queue for upload</param>
        /// <param name="TCallback">pointer to an interface</param>
        /// <returns></returns>
        public override void GetUploadTransactions(
            string invokeID,
            ref TransactionQueue TUpload,
            ref ITransactionCallback TCallback)
		{
            lock (_UploadDownloadSyncObject)
            {
                // Marked active before the work item is queued, so a cancel that arrives before
                // the worker starts still reaches the driver.
                _UploadDownloadActive = true;
            }
            CallUpDownloadContainer container = new CallUpDownloadContainer(this, invokeID);
            // The upload runs on a pool thread so this host call returns at once; the result is
            // reported later through OnUploadFinished.
            ThreadPool.QueueUserWorkItem(new WaitCallback(execPerformUpload), container);
            // we dont queue TUpload because DDBase will queue transactions that this driver forgot to remove
        }
   		/// <summary>
   		/// Runs on a pool thread. A blocking driver upload, then the result report and flag reset
   		/// under the lock, so that a concurrent cancel sees a consistent state.
   		/// </summary>
   		private static void execPerformUpload(object o)
		{
			CallUpDownloadContainer container = (CallUpDownloadContainer) o;
			bool bSuccessful = false;
			try
			{
				bSuccessful = container.GetDeviceDriver().PerformUploadFromDevice();
            }
			catch (Exception)
			{
				// An exception is shown in a dialog and the upload ends as failed.
				System.Windows.Forms.MessageBox.Show("The iDTM TELRALOR is not working anymore. Please restart the iDTM.","iDTM TELRALOR fatal exception");
			}
                lock (container.CommModule._UploadDownloadSyncObject)
                {
                    // After a cancel the result is not reported, because the host ignores results
                    // for an invoke id it has already dropped.
                    if (!container.CommModule._UploadDownloadCancelled)
                    {
                        container.DtmModule.Events.OnUploadFinished(container.InvokeID, bSuccessful);
                    }
                    // Both flags are reset inside the same lock, so the next upload or download
                    // starts uncancelled.
                    container.CommModule._UploadDownloadCancelled = false;
                    container.CommModule._UploadDownloadActive = false;
                }
		}
   		
        /// <summary>
        /// This methods may be overridden by device specific DTM's communication modules.
        /// </summary>
        /// <param name="invokeID">transaction queue for download</param>
        /// <param name="TDownload">transaction queue for download</param>
        /// <param name="TCallback">pointer to an interface</param>
        /// <returns></returns>
        public override void GetDownloadTransactions(
            string invokeID,
            ref TransactionQueue TDownload,
            ref ITransactionCallback TCallback)
		{
            lock (_UploadDownloadSyncObject)
            {
                _UploadDownloadActive = true;
            }
            CallUpDownloadContainer container = new CallUpDownloadContainer(this, invokeID);
            // Queued to the pool because download writes rely on long-running driver callbacks;
            // running it on the calling thread would deadlock.
            ThreadPool.QueueUserWorkItem(new WaitCallback(execPerformDownload), container);
            // we dont queue TUpload because DDBase will queue transactions that this driver forgot to remove
        }

        /// <summary>
        /// runs synchronously in the background, if you don't do that you get in a deadlock because writing transaction depends on long running DK-call-back functions
        /// </summary>
        /// <param name="o"></param>
		private static void execPerformDownload(object o)
		{
			CallUpDownloadContainer container = (CallUpDownloadContainer) o;
			bool bSuccessful = false;
			try
			{
				bSuccessful = container.GetDeviceDriver().PerformDownloadToDevice();
            }
			catch (Exception)
			{
				System.Windows.Forms.MessageBox.Show("The iDTM TELRALOR is not working anymore. Please restart the iDTM.","iDTM TELRALOR fatal exception");
			}
                lock (container.CommModule._UploadDownloadSyncObject)
                {
                    // A cancelled download reports nothing, matching the upload path.
                    if (!container.CommModule._UploadDownloadCancelled)
                    {
                        container.DtmModule.Events.OnDownloadFinished(container.InvokeID, bSuccessful);
                    }
                    container.CommModule._UploadDownloadCancelled = false;
                    container.CommModule._UploadDownloadActive = false;
                }
		}
        #endregion

        #endregion

        #region HandleX methods

        protected override bool HandleIDtmOnlineParameter_CancelAction(string invokeId)
        {
            // The base class gets the first chance to cancel. Local cancel is only tried when the
            // base did not handle it.
            bool uploadDownloadCancelled = base.HandleIDtmOnlineParameter_CancelAction(invokeId);
            if (!uploadDownloadCancelled)
            {
                lock (_UploadDownloadSyncObject)
                {
                    // Returns true only if an upload or download was in progress; otherwise
                    // nothing is cancelled.
                    uploadDownloadCancelled = _UploadDownloadActive;
                    if (_UploadDownloadActive)
                    {
                        _UploadDownloadCancelled = true;
                        // Called while holding the lock, so the worker cannot report a result
                        // between setting the flag and stopping the driver.
                        GetDeviceDriver().CancelUpDownload();
                    }
                }
            }
            return uploadDownloadCancelled;
            // in async mode it might seem natural to call OnUploadFinished / OnDownloadFinished in order to abort the transaction procedure.
            // But: The actual result of the transaction procedure is ignored when the invoke id is unknown.
            // Thus we don't call anything.
        }

        /// <summary>
        /// Handles the IFdtCommunication.OnConnectResponse event.
        /// Provides the result parameters of the asynchronous Connect method.
        /// </summary>
        /// <param name="bConnectSuccessful">
        /// connect state of the communication DTM
        /// <para>true - the communication DTM is connected to the communication system
        /// false - the communication DTM is not connected to the communication system</para>
        /// </param>
        /// <param name="CInfo">data container with informations for Bus and Device address</param>
        protected override void HandleIFdtCommunicationEvent_OnConnectResponse(bool bConnectSuccessful, BaseCommConnectInfo CInfo)
		{
            base.HandleIFdtCommunicationEvent_OnConnectResponse(bConnectSuccessful, CInfo);
            if (!bConnectSuccessful)
            {
                DTMModule.Events.OnErrorMessage("Connection to device couldn't be established");
            }
	    }
        /// <summary>
        /// Allows the communication module to modify "Transaction" results of "Validation" transactions.
        /// This is used for validation in order to see if device ID, etc is ok
        /// </summary>
        /// <param name="TInfo"></param>
        public override void OnTransactionResponse(BaseTransactionInfo TInfo)
		{		
			// Only validation replies are checked; all other transaction types pass through
			// untouched.
			if (TInfo.TBlock.Type != TRANSACTION_TYPE.TT_VALIDATION)
				return;

			if(!(TInfo is TELRALORTransactionInfo))
			{		
				TInfo.TBlock.BlockResult = BLOCK_RESULT.STATE_ERROR;
                DTMModule.Events.OnErrorMessage("Connection to device couldn't be established");
                return;
			}
			
			TELRALORTransactionInfo hInfo = (TELRALORTransactionInfo) TInfo;

			// A non-zero command response or any communication error rejects the device.
			if ((hInfo.CommandResponse != 0) ||(hInfo.CommError!=COMM_ERROR.COMM_OK))
			{
				TInfo.TBlock.BlockResult = BLOCK_RESULT.STATE_ERROR;
                DTMModule.Events.OnErrorMessage("Connection to device couldn't be established");
                return;
			}	

			// The index reads below need at least 9 bytes, and 19 when byte 4 is 7 (bytes 17 and 18).
			if ((hInfo.DataResponse == null) ||(hInfo.DataResponse.Length <= 8) || ((hInfo.DataResponse[4] == 7) && (hInfo.DataResponse.Length <= 18)))
			{
				TInfo.TBlock.BlockResult = BLOCK_RESULT.STATE_ERROR;
                DTMModule.Events.OnErrorMessage("Connection to device couldn't be established");
                return;
			}

			//Obtain Manufacture Id
			int iManufactureIdFromDTMCatalog = -1;
			int iManufactureIdFromDevice = -1;
            // Byte 4 picks the layout of the reply. A value of 7 means the manufacturer id is 16
            // bits wide in bytes 17 and 18; any other value uses the single byte 1.
            int iSizeOfExceptionRespone = hInfo.DataResponse[4];
            if (iSizeOfExceptionRespone <= 6)
            {
                iManufactureIdFromDevice = hInfo.DataResponse[1];
            }
            else if (iSizeOfExceptionRespone == 7)
            {
                // Example: bytes 0x60 and 0x1A give 0x601A.
                iManufactureIdFromDevice = hInfo.DataResponse[17] << 8 | hInfo.DataResponse[18];
            }
            else
            {
                iManufactureIdFromDevice = hInfo.DataResponse[1];
            }

            try
            {
                // A catalogue value that cannot be converted becomes -1, which never matches the
                // device, so the connect is rejected.
                iManufactureIdFromDTMCatalog = Convert.ToInt32(DTMModule.ThisDeviceType.ManufacturerId);
            }
            catch
            {
                iManufactureIdFromDTMCatalog = -1;
            }

            // A catalogue manufacturer of 0x26 accepts any manufacturer read from the device.
            if ((iManufactureIdFromDevice != iManufactureIdFromDTMCatalog) && (iManufactureIdFromDTMCatalog != 0x26))
            {
                TInfo.TBlock.BlockResult = BLOCK_RESULT.STATE_ERROR;
                DTMModule.Events.OnErrorMessage(string.Format("Connection to device couldn't be established\n\nManufacture Id: DTM expects={0}, read={1}"
                    , iManufactureIdFromDTMCatalog, iManufactureIdFromDevice));
                return;
            } 

            //Obtain Device Type Id
			int iDeviceTypeIdFromDTMCatalog = -1;
			int iDeviceTypeIdFromDevice = -1;
            // Up to 6 uses byte 2 alone; anything else combines bytes 1 and 2 into a 16-bit type
            // id.
            if (iSizeOfExceptionRespone <= 6)
            {
                iDeviceTypeIdFromDevice = hInfo.DataResponse[2];
            }
            else if (iSizeOfExceptionRespone == 7)
            {
                iDeviceTypeIdFromDevice = hInfo.DataResponse[1] << 8 | hInfo.DataResponse[2];
            }
            else
            {
                iDeviceTypeIdFromDevice = hInfo.DataResponse[1] << 8 | hInfo.DataResponse[2];
            }

            try
            {
				iDeviceTypeIdFromDTMCatalog = Convert.ToInt32(DTMModule.ThisDeviceType.DeviceTypeId);
            }
            catch 
            {
                iDeviceTypeIdFromDTMCatalog = -1;
            }
			
            // OLI DTM lies about the device ID. It is maintained as Manufacturer=0x26, Device Type ID=0x80
			bool specialCaseOLI = (iManufactureIdFromDTMCatalog == 0x26) && (iDeviceTypeIdFromDTMCatalog == 0x80);
			
			// The special case skips both this type check and the revision check below.
			if ((iDeviceTypeIdFromDevice != iDeviceTypeIdFromDTMCatalog) && !specialCaseOLI)
			{
				 TInfo.TBlock.BlockResult = BLOCK_RESULT.STATE_ERROR;
                 DTMModule.Events.OnErrorMessage(string.Format("Connection to device couldn't be established\n\nDeviceType Id: DTM expects={0}, read={1}"
                    , iDeviceTypeIdFromDTMCatalog, iDeviceTypeIdFromDevice));
                 return;
            }
			
            // Versions in the eddy are specififed as binary coded decimals, e.g. Version 2.3.4 is stored as 0x2304
            int iVersionInEddyFile = -1;
            {
                // Stays at -1 when the SDK manager is missing or of another type, so the revision
                // check then accepts any device.
                object SDKObj = DTMModule.Components.GetComponent("SDKManager");
                if (SDKObj is DDSDKManager)
                {
                    iVersionInEddyFile = ((ISDKManager)SDKObj).DDInformation.DeviceVersion;
                }
            }
            
			// Compared as a plain byte against the eddy's BCD-coded version. Devices at or above
			// the eddy revision pass.
			int iVersionInDevice = hInfo.DataResponse[5];

            // Unlike the earlier checks this one does not return; it is the last step, so control
            // just falls out.
            if (iVersionInDevice < iVersionInEddyFile && !specialCaseOLI)
            {
				 TInfo.TBlock.BlockResult = BLOCK_RESULT.STATE_ERROR;
                 DTMModule.Events.OnErrorMessage(string.Format("Connection to device couldn't be established\n\nDeviceRevision Id: DTM expects={0}, read={1}"
                    , iVersionInEddyFile, iVersionInDevice));
            }
        } // OnTransactionResponse
        #endregion

        #region access DevDriver
        /// <summary>
        /// Gets the current device driver object.
        /// </summary>
        private IDeviceDriver GetDeviceDriver()
        {
            return GetDeviceDriver(DTMModule);
        }

        /// <summary>
        /// Gets the current device driver object.
        /// </summary>
        internal static IDeviceDriver GetDeviceDriver(object dtmModule)
        {
            IDeviceDriver deviceDriver = null;
            // Returns null for any other module type; callers dereference the result without a
            // check.
            if (dtmModule is DDDeviceDTM)
            {
                deviceDriver = ((DDDeviceDTM)dtmModule).DeviceDriver;                    
            }
            else if (dtmModule is DDDeviceDTMWithoutOnlineDataDTM)
            {
                deviceDriver = ((DDDeviceDTMWithoutOnlineDataDTM)dtmModule).DeviceDriver;    
            }
            return deviceDriver;
        }
        #endregion

        #region helper methods

        /// <summary>
        /// Sets up the TInfo object for a buss initiation. You probably want to replace the null-return value
        /// with something of TInfo type.
        /// </summary>
        /// <param name="strPDTag">Not used yet.</param>
        private BaseTransactionInfo GetInitiateTransaction(string strPDTag)
        {      
            return null;
        }
        #endregion
	} // DDFDTFrameWorkComm
    /// <summary>
    /// Carries the module references and invoke id across the thread-pool boundary to the upload
    /// and download workers.
    /// </summary>
    [ComVisible(false)]
    internal class CallUpDownloadContainer
    {
        public readonly DDFDTFrameWorkComm CommModule;
        public readonly CJobOnlineDocumentation Job;
        public readonly CWBaseDTM DtmModule;
        public readonly string InvokeID;

        /// <summary>
        /// Leaves CommModule null. The upload and download workers dereference CommModule, so they
        /// need the DDFDTFrameWorkComm constructor.
        /// </summary>
        public CallUpDownloadContainer(CWBaseDTM dtmModule, string invokeID)
        {
            this.DtmModule = dtmModule;
            this.InvokeID = invokeID;
            this.CommModule = null;
            this.Job = null;
        }

        public CallUpDownloadContainer(DDFDTFrameWorkComm commModule, string invokeID)
        {
            this.CommModule = commModule;
            this.DtmModule = commModule.DTMModule;
            this.InvokeID = invokeID;
            this.Job = null;
        }

        public CallUpDownloadContainer(CJobOnlineDocumentation job, string invokeID)
        {
            this.Job = job;
            this.DtmModule = job.DTMModule;
            this.InvokeID = invokeID;
            this.CommModule = null;
        }

        public IDeviceDriver GetDeviceDriver()
        {
            IDeviceDriver dd = DDFDTFrameWorkComm.GetDeviceDriver(this.DtmModule);
            return dd; 
        }
    }

    /// <summary>
	/// This class provides a structure wrapper for Upload-and Download-Container
	/// </summary>
	[ComVisible(false)]	
	public class CallExportContainer
	{
		public CWBaseDTM m_DTMModule;
		public string m_invokeID;
		public string m_strFileName;

        public CallExportContainer(CWBaseDTM DTMModule, string invokeID, string strFileName)
		{
			m_DTMModule = DTMModule;
			m_invokeID = invokeID;
			m_strFileName = strFileName;
		}

  	}
} // DDFDTFrameWork
