using System;
using System.Threading;

namespace DeviceDriver
{
    public partial class CSDKJobBase
    {
        private int _iExecutedDispose;

        public CSDKJobBase()
        {
            _iExecutedDispose = 0;
        }

        /// <summary>
        /// A job holds no resources of its own; derived jobs release theirs here.
        /// </summary>
        protected virtual bool Release(bool bDisposing)
        {
            return true;
        }

        public void Dispose()
        {
            // CompareExchange lets only the first Dispose call go on to Release, even when calls
            // race on several threads. The finalizer is suppressed only when Release returns true.
            if (Interlocked.CompareExchange(ref _iExecutedDispose, 1, 0) == 0 && Release(true))
            {
                GC.SuppressFinalize(this);
            }
        }
    }
}
