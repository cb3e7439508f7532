// Stand-in for the vendor infrastructure library: logging of unfinished code (LogDevelop).
using System;
using CoDIA.Infrastructure.Reflection;

namespace CoDIA.Infrastructure.Logging
{
    /// <summary>Marks code paths that are not implemented.</summary>
    public static class LogDevelop
    {
        /// <summary>Logs a warning that a member is not implemented and carries on.</summary>
        public static void NotImplementedPass(object source, string message)
        {
            Log.Warn(source, "Not implemented: " + message);
        }

        /// <summary>Logs an error that a member is not implemented and throws.</summary>
        public static void NotImplementedFail(object source, string message)
        {
            Log.Error(source, "Not implemented: " + message);
            throw new NotImplementedException(SourceName.Of(source) + ": " + message);
        }
    }
}
