using System.Threading;
using System.Collections.Specialized;

using Types;

namespace DeviceDriver
{
    /// <summary>
    /// class CDatasetRefreshActionExecutor - der Geraetedatensatz besitzt Parameter, die zyklisch aufgefrischt werden muessen
    /// Parameter zyklisch refreshen, der vom Geraet angefordert ist
    /// </summary>
    public partial class CDatasetRefreshActionExecutor
    {
        // constants
        public static int _cGranularity = 10; // the minimum cycle time
        /// <summary>
        /// Upper limit on the sleep between runs; also the sleep used when no items are registered.
        /// </summary>
        public static int _cResponceTime = 500; // the maximum cycle time after each run

        // member declaration
        private WorkerThread _WorkerThread;
        private Thread _RefreshThread;
        private HybridDictionary _RefreshItems;
        /// <summary>
        /// Volatile so the refresh thread sees a stop request set from another thread.
        /// </summary>
        private volatile bool _stopRefreshThread;
        private int _refreshSleepTime;
        private bool _onlineOperationAllowed;

        #region "constructors"
        public CDatasetRefreshActionExecutor(WorkerThread workerThread)
        {
            CAssertion.Assert(workerThread != null);
            _WorkerThread = workerThread;
            _refreshSleepTime = 10;
            _stopRefreshThread = false;
            _RefreshThread = null;
            _RefreshItems = new HybridDictionary();
            _onlineOperationAllowed = false;
        }
        #endregion

        #region "public methods"
        public void Release()
        {
            StopProcessing();
        }

        /// <summary>
        /// AllowOnlineOperation - is called from within the main worker thread and present the allowance of the online operation which is not allowed during the change values and the execute method process
        /// <param name="isAllowed">the state of the execution. true if allowed, false otherwise</param>
        /// </summary>
        public void AllowOnlineOperation(bool isAllowed)
        {
            _onlineOperationAllowed = isAllowed;
        }

        #endregion

        #region "priv methods"

        private void CalculateRefreshTime()
        {
            // With no items the sleep stays at 500 ms.
            int iTotal = _cResponceTime;
            CDatasetRefreshActionExecutorItem pDSRefreshExecItem = null;

            if (this._RefreshItems.Count > 0)
            {
                iTotal = 0;
                foreach (object value in this._RefreshItems.Values)
                {
                    pDSRefreshExecItem = value as CDatasetRefreshActionExecutorItem;
                    
                    if (iTotal == 0)
                    {
                        // The first item seeds the value, because a divisor taken against 0 would
                        // just return the other number.
                        iTotal = pDSRefreshExecItem.refreshTime;
                    }
                    else
                    {
                        // The sleep is the common divisor of all cycle times, so every item's
                        // cycle falls on a tick, e.g. 300 and 450 give 150 ms.
                        iTotal = CalculateGreatestCommonDivisor(iTotal, pDSRefreshExecItem.refreshTime);
                    }
                }

                if (iTotal > _cResponceTime)
                {
                    // Cuts a large divisor down to one that also divides 500, e.g. 600 becomes
                    // 100.
                    iTotal = CalculateGreatestCommonDivisor(iTotal, _cResponceTime);
                }

                if (iTotal < _cGranularity)
                {
                    // Floors the sleep at 10 ms, e.g. cycles 7 and 9 give 1 and are raised to 10.
                    iTotal = _cGranularity;
                }
            }

            _refreshSleepTime = iTotal;
        }

        /// <summary>
        /// CalculateGreatestCommonDivisor - calculates the greatest common divisor of the refresh time values
        /// <param name="Value1">first refresh time value</param>
        /// <param name="Value2">second refresh time value</param>
        /// <returns>the greatest common divisor</returns>
        /// </summary>
        private int CalculateGreatestCommonDivisor(int Value1, int Value2)
        {
            // Euclid's method by recursion; with Value2 zero it returns Value1, so two zeros give
            // 0.
            return (Value2 == 0) ? Value1 : this.CalculateGreatestCommonDivisor(Value2, Value1 % Value2);
        }
        #endregion
    }
}
