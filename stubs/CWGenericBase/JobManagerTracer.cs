// Stand-in for the vendor's DTM framework job manager and tracer (ZenbeFen.JobManager,
// ZenbeFen.Tracer), which are not part of the repo. Only what the DTM and the framework
// stand-in use.

namespace ZenbeFen.JobManager
{
    /// <summary>
    /// A job that the frame runs for the DTM asynchronously.
    /// </summary>
    public class clsAsyncJob
    {
    }

    /// <summary>
    /// Runs a job; true when it is done.
    /// </summary>
    public delegate bool delAsyncJobExecute(clsAsyncJob uAsyncJob, bool bSynchronous);
}

namespace ZenbeFen.Tracer
{
    public enum TRACE_MODULE { TM_CONFIG }

    public enum TRACE_LEVEL { DEBUG }
}

namespace ZenbeFen.Tracer.Global
{
    using ZenbeFen.Tracer;

    /// <summary>
    /// The DTM's tracer: writes to System.Diagnostics.Trace.
    /// </summary>
    public class DtmTracer
    {
        public void Trace(TRACE_MODULE module, TRACE_LEVEL level, string text)
        {
            System.Diagnostics.Trace.WriteLine(string.Format("{0} {1}: {2}", module, level, text));
        }
    }
}
