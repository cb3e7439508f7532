// Stand-in for the vendor's DTM framework (CWGenericBase: CWBaseDeviceComm and its companions),
// which is not part of the repo. The communication module of a device DTM: it connects over the
// frame's channel and validates the device through the DTM's transactions, starts upload and
// download and hands on a cancel. Written from the DTM; only the members it uses.
using System;
using ZenbeFen.BaseDefinitions;
using ZenbeFen.Communication;
using ZenbeFen.Communication.Telralor;

namespace CWGenericBase
{
    /// <summary>
    /// Converts the TELRALOR transactions for the frame's communication; names the SDK's protocol.
    /// </summary>
    public class CWTelralorCommXmlConverter
    {
        public string SDKProtocolName
        {
            get { return "TELRALOR"; }
        }
    }

    /// <summary>
    /// The bus information of a TELRALOR device.
    /// </summary>
    public class CWTelralorBusInformation
    {
    }

    /// <summary>
    /// The business object of a DD based DTM.
    /// </summary>
    public class CWDDBusinessObject
    {
    }

    /// <summary>
    /// A job that documents the device online.
    /// </summary>
    public class CJobOnlineDocumentation
    {
        public CWBaseDTM DTMModule;
    }

    /// <summary>
    /// The communication module of a device DTM.
    /// </summary>
    public abstract class CWBaseDeviceComm : ITransactionCallback
    {
        private CWTelralorCommXmlConverter _xmlConverter;

        public CWBaseDTM DTMModule { get; internal set; }

        public long BusAddress { get; set; }

        /// <summary>The reference of the connection to the device; null while not connected.</summary>
        public string CommunicationReference { get; private set; }

        public DtmConfiguration Configuration
        {
            get { return DTMModule.Configuration; }
        }

        public CWTelralorCommXmlConverter XMLConverter
        {
            get { return _xmlConverter; }
        }

        protected CWTelralorCommXmlConverter SetXMLConverter
        {
            set { _xmlConverter = value; }
        }

        /// <summary>
        /// Called once the module is joined to its DTM.
        /// </summary>
        protected internal virtual void OnInitialized()
        {
        }

        /// <summary>
        /// Connects over the channel and runs the validation transactions; true when the device is
        /// connected and none of them failed.
        /// </summary>
        internal bool Connect(TelralorChannel channel)
        {
            BaseCommConnectInfo info = (channel != null) ? channel.Connect(BusAddress) : null;
            CommunicationReference = (info != null) ? info.CommunicationReference : null;
            HandleIFdtCommunicationEvent_OnConnectResponse(info != null, info);
            TransactionQueue validation = new TransactionQueue();
            ITransactionCallback callback = this;
            bool valid = (info != null) && GetValidationTransactions(ref validation, ref callback)
                && Run(channel, validation, callback, TRANSACTION_TYPE.TT_VALIDATION);
            if (!valid)
            {
                CommunicationReference = null;
            }
            return valid;
        }

        /// <summary>
        /// Starts an upload (or a download) and runs the transactions that the DTM queues for it.
        /// </summary>
        internal bool Upload(TelralorChannel channel, string invokeId, bool download)
        {
            TransactionQueue transactions = new TransactionQueue();
            ITransactionCallback callback = this;
            if (download)
            {
                GetDownloadTransactions(invokeId, ref transactions, ref callback);
            }
            else
            {
                GetUploadTransactions(invokeId, ref transactions, ref callback);
            }
            return Run(channel, transactions, callback, download ? TRANSACTION_TYPE.TT_DOWNLOAD : TRANSACTION_TYPE.TT_UPLOAD);
        }

        private static bool Run(TelralorChannel channel, TransactionQueue transactions, ITransactionCallback callback, TRANSACTION_TYPE type)
        {
            bool ok = true;
            while (transactions.Count > 0)
            {
                BaseTransactionInfo transaction = (BaseTransactionInfo)transactions.Dequeue();
                transaction.TBlock.Type = type;
                if (channel != null)
                {
                    channel.Transact(transaction);
                }
                else
                {
                    transaction.TBlock.BlockResult = BLOCK_RESULT.STATE_ERROR;
                }
                callback.OnTransactionResponse(transaction);
                ok &= (transaction.TBlock.BlockResult != BLOCK_RESULT.STATE_ERROR);
            }
            return ok;
        }

        internal bool CancelAction(string invokeId)
        {
            return HandleIDtmOnlineParameter_CancelAction(invokeId);
        }

        public virtual bool GetValidationTransactions(ref TransactionQueue TValidation, ref ITransactionCallback TCallback)
        {
            return true;
        }

        public virtual void GetUploadTransactions(string invokeID, ref TransactionQueue TUpload, ref ITransactionCallback TCallback)
        {
        }

        public virtual void GetDownloadTransactions(string invokeID, ref TransactionQueue TDownload, ref ITransactionCallback TCallback)
        {
        }

        /// <summary>
        /// The base runs the queued transactions at once, so none of its own is left to cancel.
        /// </summary>
        protected virtual bool HandleIDtmOnlineParameter_CancelAction(string invokeId)
        {
            return false;
        }

        protected virtual void HandleIFdtCommunicationEvent_OnConnectResponse(bool bConnectSuccessful, BaseCommConnectInfo CInfo)
        {
        }

        public virtual void OnTransactionResponse(BaseTransactionInfo TInfo)
        {
        }
    }
}
