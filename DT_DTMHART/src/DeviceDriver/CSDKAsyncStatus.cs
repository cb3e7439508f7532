using System;
using SDKTYPELIBLib;
using System.Threading;

namespace DeviceDriver
{
    /// <summary>
    /// This is an SDK necessary class. It provides an interface for async status
    /// </summary>
    public class CSDKAsyncStatus : ISDKAsyncStatus
    {
        #region class data
        private string                  _strErrorInformation;
        private Object                  _oResult;
        private enumSDKAsyncStatus          _enStatus;
        private Object                  _oWorkerData;

        // (AutoResetEvent) Transaction event, used in HTransactionTransmit
        private AutoResetEvent _pTransactionEvent;
        #endregion

        #region constructors
        /// <summary>
        /// Constructor
        /// </summary>
        public CSDKAsyncStatus()
            : base()
        {
            // The event starts unsignalled, so a waiter blocks until Status is set to a terminal
            // state.
            _pTransactionEvent = new AutoResetEvent(false);
        }
        #endregion

        #region public properties
        /// <summary>
        /// When a transacrion is being waited (see HTransactionTransmit)
        /// The AutoResetEvent is put into a wait state. When the transaction has completed
        /// the async status signals the transaction event
        /// </summary>
        /// <value></value>
        public AutoResetEvent TransactionEvent
        {
            get
            {
                return _pTransactionEvent;
            }
        }
        #endregion

        #region ISDKAsyncStatus implementation
        /// <summary>
        /// Owner data is not stored; the getter always returns null.
        /// </summary>
        public System.Object OwnerData
        {
            set
            {
            }
            get
            {
                return null;
            }
        }

        public enumSDKAsyncStatus Status
        {
            set
            {
                _enStatus = value;
                // If the transmit_event has been used, signal it.
                if ((_enStatus == enumSDKAsyncStatus.SDKAsyncStatusSuccess)
                    || (_enStatus == enumSDKAsyncStatus.SDKAsyncStatusFailed)
                    || (_enStatus == enumSDKAsyncStatus.SDKAsyncStatusCancelled))
                {
                    // Only the terminal states finish, error and cancel release the waiter. Because
                    // the event auto-resets, only one waiting thread is released per signal.
                    _pTransactionEvent.Set();
                }
            }
            get
            {
                return _enStatus;
            }
        }

        public string ErrorInformation
        {
            set
            {
                _strErrorInformation = value;
            }
            get
            {
                return _strErrorInformation;
            }
        }

        public System.Object WorkerData
        {
            set
            {
                _oWorkerData = value;
            }
            get
            {
                return _oWorkerData;
            }
        }

        public System.Object Result
        {
            set
            {
                _oResult = value;
            }
            get
            {
                return _oResult;
            }
        }
        #endregion
    }

    /// <summary>
    /// This is an SDK necessary class. It provides an interface for a TELRALOR Protocol object;
    /// The TELRALOR Protocol object is part of the ISDKCommand for transmission.
    /// </summary>
    public class CSDKHARTProtocol : ISDKHProtocol
    {
        #region private constants

        private const	int _ciCommand31 = 31;
        private const   int _ciCommandLimit255 = 0xFF;

        #endregion

        #region Constructors
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="pPkt">TELRALOR package</param>
        public unsafe CSDKHARTProtocol(hPkt* pPkt)
        {
            // Commands up to 255 fit in one byte and are sent as they are.
            if((int)pPkt->cmd <= _ciCommandLimit255)
		    {
			    _iCommand					= (int)pPkt->cmd;
			    _abRequestData				= null;
			    _abReplyData				= null;

			    if (pPkt->pReqData != null)
			    {
				    // Copies exactly reqCnt bytes into a managed array, so the packet buffer is
				    // not referenced after construction.
				    _abRequestData			= new byte[(pPkt->reqCnt)];
				    _abRequestData.Initialize();
				    // Hint: copy just the 'reqCnt' number of bytes
				    for(int i = 0; i < (pPkt->reqCnt); ++i)
				    {
					    _abRequestData[i] = pPkt->pReqData[i];
				    }
			    }
		    }
		    else // TELRALOR command is an extended 16bit command, sent via command 31
		    {
			    // Larger commands are sent as command 31, with the real 16-bit command number
			    // placed in front of the request data. For example, command 0x0203 gives the
			    // prefix bytes 0x02 and 0x03.
			    _iCommand = _ciCommand31;
			    if (pPkt->pReqData != null)
			    {
				    _abRequestData = new byte[(pPkt->reqCnt + 2)];
				    _abRequestData.Initialize();
				    _abRequestData[0] = (byte)((int)(pPkt->cmd)>>8);
				    _abRequestData[1] = (byte)((int)(pPkt->cmd)&_ciCommandLimit255);
				    // Hint: copy just the 'reqCnt' number of bytes
				    for(int i = 0; i < (pPkt->reqCnt); ++i)
				    {
					    _abRequestData[2+i] = (pPkt->pReqData[i]);
				    }
			    }
			    else
			    {
				    // With no request data, the payload is just the two command bytes.
				    _abRequestData = new byte[2];
				    _abRequestData.Initialize();
				    _abRequestData[0] = (byte)((int)(pPkt->cmd)>>8);
				    _abRequestData[1] = (byte)((int)(pPkt->cmd)&_ciCommandLimit255);
			    }
		    }
        }
        #endregion

        #region ISDKHProtocol implementation

        public int Command
        {
            get
            {
                return _iCommand;
            }
            set
            {
                _iCommand = value;
            }
        }

        public object RequestData
        {
            get
            {
                return _abRequestData;
            }
            set
            {
                // If the value is not a byte array, the field becomes null.
                _abRequestData = value as byte[];
            }
        }

        public object ReplyData
        {
            get
            {
                return _abReplyData;
            }
            set
            {
                _abReplyData = value as byte[];
            }
        }

        public int Status
        {
            get
            {
                // The status is not stored; the getter always returns 0 and the setter discards its
                // value.
                int status = 0;
                return status;
            }
            set
            {
            }
        }

        public object ErrorCode
        {
            get
            {
                return _pErrorCode;
            }
            set
            {
                _pErrorCode = value;
            }
        }

        public int DeviceStatus
        {
            get
            {
                return _iDeviceStatus;
            }
            set
            {
                _iDeviceStatus = value;
            }
        }
        #endregion

        #region public members

        /// <summary>
        /// This method returns the reply data length.
        /// </summary>
        /// <returns>the length of the reply data</returns>
        public int GetReplyDataLength()
        {
            int result = 0;
            if (null != _abReplyData)
            {
                result = _abReplyData.Length;
            }
            return result;
        }
        #endregion

        #region Class data
        private int     _iCommand;
        private byte[]       _abRequestData;
        private byte[]       _abReplyData;
        private int     _iStatus;
        private int     _iDeviceStatus;
        private System.Object   _pErrorCode;
        #endregion

    }
}
