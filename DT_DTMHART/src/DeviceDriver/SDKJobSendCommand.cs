/*
 * Pairs a command number and a transaction number with an auto-reset event. One thread can wait
 * until another thread reports that the command was sent.
 */
using Types;
using System.Threading;

namespace DeviceDriver
{
    public class SDKJobSendCommand : CSDKJobBase
    {
        int _cmdNumber;
        int _transactionNumber;
        AutoResetEvent _commandSendEvent;
        #region Properties
        public int CmdNumber
        {
            get
            {
                return this._cmdNumber;
            }
        }
        public int TransactionNumber
        {
            get
            {
                return this._transactionNumber;
            }
        }
        #endregion
        #region Public Methods
        public void WaitForCommandSent()
        {
            // Waits without a timeout for SetCommandSent.
            _commandSendEvent.WaitOne();
        }
        public void SetCommandSent()
        {
            _commandSendEvent.Set();
        }
        #endregion
    }    
}
