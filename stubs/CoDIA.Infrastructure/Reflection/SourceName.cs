// Stand-in for the vendor infrastructure library: names the source object of a log entry.
using System;

namespace CoDIA.Infrastructure.Reflection
{
    /// <summary>Turns a log or contract source into a readable name.</summary>
    internal static class SourceName
    {
        /// <summary>
        /// A string is taken as is, a type gives its full name, any other object the full name
        /// of its type.
        /// </summary>
        public static string Of(object source)
        {
            if (source == null)
            {
                return "(null)";
            }
            if (source is string name)
            {
                return name;
            }
            Type type = source as Type ?? source.GetType();
            return type.FullName;
        }
    }
}
