// Stand-in for the vendor infrastructure library: the static logger (Log).
using System;
using System.Diagnostics;
using System.Globalization;
using System.Threading;
using CoDIA.Infrastructure.Reflection;
using CoDIA.Infrastructure.Tracing;

namespace CoDIA.Infrastructure.Logging
{
    /// <summary>
    /// Writes log entries to <see cref="System.Diagnostics.Trace"/> and to a log file in the
    /// temporary folder. The source is an object, a type or a name. The level is set by the trace
    /// switch "CoDIA" in the program's configuration file (0 off … 4 verbose; default 3, info).
    /// </summary>
    public static class Log
    {
        private static readonly TraceSwitch _Switch = new TraceSwitch("CoDIA", "CoDIA.Infrastructure logging", "Info");

        /// <summary>Tells whether entries of a level are written.</summary>
        public static class IsEnabledFor
        {
            /// <summary>True when error entries are written.</summary>
            public static bool Error(object source)
            {
                return _Switch.TraceError;
            }

            /// <summary>True when trace entries are written.</summary>
            public static bool Trace(object source)
            {
                return _Switch.TraceVerbose;
            }
        }

        /// <summary>Logs a fatal error.</summary>
        public static void Fatal(object source, string message, Exception exception = null)
        {
            Write(TraceLevel.Error, "FATAL", source, message, exception);
        }

        /// <summary>Logs a critical error.</summary>
        public static void Critical(object source, string message, Exception exception = null)
        {
            Write(TraceLevel.Error, "CRITICAL", source, message, exception);
        }

        /// <summary>Logs an error.</summary>
        public static void Error(object source, string message, Exception exception = null)
        {
            Write(TraceLevel.Error, "ERROR", source, message, exception);
        }

        /// <summary>Logs a warning.</summary>
        public static void Warn(object source, string message, Exception exception = null)
        {
            Write(TraceLevel.Warning, "WARN", source, message, exception);
        }

        /// <summary>Logs a notice: a noteworthy but expected condition.</summary>
        public static void Notice(object source, string message, Exception exception = null)
        {
            Write(TraceLevel.Warning, "NOTICE", source, message, exception);
        }

        /// <summary>Logs an information.</summary>
        public static void Info(object source, string message, Exception exception = null)
        {
            Write(TraceLevel.Info, "INFO", source, message, exception);
        }

        /// <summary>Logs a debug message.</summary>
        public static void Debug(object source, string message, Exception exception = null)
        {
            Write(TraceLevel.Verbose, "DEBUG", source, message, exception);
        }

        /// <summary>Logs a trace message.</summary>
        public static void Trace(object source, string message, Exception exception = null)
        {
            Write(TraceLevel.Verbose, "TRACE", source, message, exception);
        }

        /// <summary>Logs a verbose message.</summary>
        public static void Verbose(object source, string message, Exception exception = null)
        {
            Write(TraceLevel.Verbose, "VERBOSE", source, message, exception);
        }

        private static void Write(TraceLevel level, string levelName, object source, string message, Exception exception)
        {
            if (_Switch.Level < level)
            {
                return;
            }

            string line = string.Format(
                CultureInfo.InvariantCulture,
                "{0:yyyy-MM-dd HH:mm:ss.fff} [{1}] {2} {3} - {4}",
                DateTime.Now, Thread.CurrentThread.ManagedThreadId, levelName, SourceName.Of(source), message);
            if (exception != null)
            {
                line += Environment.NewLine + exception;
            }

            System.Diagnostics.Trace.WriteLine(line);
            LogFile.WriteLine(line);
        }
    }
}
