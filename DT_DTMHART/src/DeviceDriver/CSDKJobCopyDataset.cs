/*
 * Describes a dataset copy between online and offline data as a job. It holds an optional list of
 * ids, a direction and a completion event. A waiting thread calls WaitForDatasetCopied, and the
 * side doing the copy reports the outcome through SetDatasetCopiedComplete. After that, Result
 * holds the reported success flag, which is false until a result is set.
 */
using Types;
using System.Threading;
using System.Collections;

namespace DeviceDriver
{
    public class CSDKJobCopyDataset : CSDKJobBase
    {
        public enum enDirection
        {
            OnlineToOffline = 0,
            OfflineToOnline = 1
        };

        AutoResetEvent _datasetCopyCompleteEvent;
        IList _tloIds;
        volatile bool _CopyResult;
        enDirection _direction;

        #region "initialization methods"
        public CSDKJobCopyDataset( IList tloIds, enDirection direction )
        {
            InitializeJob( tloIds, direction );
        }

        /// <summary>
        /// This form leaves TloIds null, so readers of TloIds must handle a missing list.
        /// </summary>
        public CSDKJobCopyDataset( enDirection direction )
        {
            InitializeJob( null, direction );
        }

        void InitializeJob( IList tloIds, enDirection direction )
        {
            _datasetCopyCompleteEvent = new AutoResetEvent( false );
            _tloIds = tloIds;
            _CopyResult = false;
            _direction = direction;
        }
        #endregion

        #region "public methods"
        public void WaitForDatasetCopied()
        {
            _datasetCopyCompleteEvent.WaitOne();
        }
        /// <summary>
        /// The result is stored before the event is set, so the waiter woken by Set reads the final
        /// value through Result; the field is volatile for that read on another thread.
        /// </summary>
        public void SetDatasetCopiedComplete(bool result)
        {
            _CopyResult = result;
            _datasetCopyCompleteEvent.Set();
        }
        #endregion

        #region "properties"
        public IList TloIds
        {
            get
            {
                return this._tloIds;
            }
        }
        public bool Result
        {
            get
            {
                return this._CopyResult;
            }
        }
        public enDirection Direction
        {
            get
            {
                return this._direction;
            }
        }
        #endregion
    }    
}
