// Stand-in for the vendor infrastructure library: design-by-contract checks (DbC).
using System;
using CoDIA.Infrastructure.Exceptions;
using CoDIA.Infrastructure.Logging;
using CoDIA.Infrastructure.Reflection;

namespace CoDIA.Infrastructure.DesignByContract
{
    /// <summary>
    /// Contract checks. A broken contract is logged as an error and throws a
    /// <see cref="ContractException"/>.
    /// </summary>
    public static class DbC
    {
        /// <summary>Requires a parameter to be non-null.</summary>
        public static void RequireParameterNotNull(object parameter)
        {
            if (parameter == null)
            {
                Break(typeof(DbC), "Precondition failed: a parameter is null.", null);
            }
        }

        /// <summary>Requires a parameter of <paramref name="source"/> to be non-null.</summary>
        public static void RequireParameterNotNull(object source, object parameter)
        {
            if (parameter == null)
            {
                Break(source, "Precondition failed: a parameter is null.", null);
            }
        }

        /// <summary>Requires two parameters of <paramref name="source"/> to be non-null.</summary>
        public static void RequireParameterNotNull(object source, object parameter1, object parameter2)
        {
            RequireParameterNotNull(source, parameter1);
            RequireParameterNotNull(source, parameter2);
        }

        /// <summary>Requires a member of <paramref name="source"/> to be non-null.</summary>
        public static void RequireMemberNotNull(object source, object member)
        {
            if (member == null)
            {
                Break(source, "Precondition failed: a member is null.", null);
            }
        }

        /// <summary>Requires <paramref name="source"/> not to be disposed.</summary>
        public static void RequireNotDisposed(object source, bool isDisposed)
        {
            if (isDisposed)
            {
                Break(source, "Precondition failed: the object is disposed.", null);
            }
        }

        /// <summary>Checks a precondition.</summary>
        public static void Require(object source, bool condition, string message)
        {
            if (!condition)
            {
                Break(source, "Precondition failed: " + message, null);
            }
        }

        /// <summary>Checks a postcondition.</summary>
        public static void Ensure(object source, bool condition, string message)
        {
            if (!condition)
            {
                Break(source, "Postcondition failed: " + message, null);
            }
        }

        /// <summary>Checks an assertion.</summary>
        public static void Assert(object source, bool condition, string message)
        {
            if (!condition)
            {
                Break(source, "Assertion failed: " + message, null);
            }
        }

        /// <summary>Reports an unconditional contract failure.</summary>
        public static void Fail(object source, string message)
        {
            Break(source, message, null);
        }

        /// <summary>Reports an unconditional contract failure caused by an exception.</summary>
        public static void Fail(object source, string message, Exception innerException)
        {
            Break(source, message, innerException);
        }

        private static void Break(object source, string message, Exception innerException)
        {
            Log.Error(source, message, innerException);
            throw new ContractException(SourceName.Of(source) + ": " + message, innerException);
        }
    }
}
