// Stand-in for the vendor infrastructure library: call tracing (LogTrace).
using System;

namespace CoDIA.Infrastructure.Logging
{
    /// <summary>Traces calls at the trace level of <see cref="Log"/>.</summary>
    public static class LogTrace
    {
        /// <summary>Method entry tracing.</summary>
        public static class Method
        {
            /// <summary>Traces the entry into a method with its arguments.</summary>
            public static void Enter(object source, string methodName, params object[] arguments)
            {
                if (!Log.IsEnabledFor.Trace(source))
                {
                    return;
                }

                string[] texts = Array.ConvertAll(arguments ?? new object[0], a => a == null ? "null" : a.ToString());
                Log.Trace(source, "--> " + methodName + "(" + string.Join(", ", texts) + ")");
            }
        }
    }
}
