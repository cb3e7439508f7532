// Stand-in for the vendor infrastructure library: the log file the logging writes to.
using System;
using System.IO;

namespace CoDIA.Infrastructure.Tracing
{
    /// <summary>
    /// Appends lines to "CoDIA.&lt;program&gt;.log" in the temporary folder. Write failures are
    /// ignored, so logging never breaks the caller.
    /// </summary>
    internal static class LogFile
    {
        private static readonly object _Lock = new object();
        private static StreamWriter _Writer;
        private static bool _Failed;

        /// <summary>Full path of the log file.</summary>
        public static readonly string Path = System.IO.Path.Combine(
            System.IO.Path.GetTempPath(),
            "CoDIA." + System.IO.Path.GetFileNameWithoutExtension(AppDomain.CurrentDomain.FriendlyName) + ".log");

        /// <summary>Appends one line.</summary>
        public static void WriteLine(string line)
        {
            lock (_Lock)
            {
                if (_Failed)
                {
                    return;
                }
                try
                {
                    if (_Writer == null)
                    {
                        var stream = new FileStream(Path, FileMode.Append, FileAccess.Write, FileShare.ReadWrite | FileShare.Delete);
                        _Writer = new StreamWriter(stream) { AutoFlush = true };
                    }
                    _Writer.WriteLine(line);
                }
                catch (Exception)
                {
                    _Failed = true;
                }
            }
        }
    }
}
