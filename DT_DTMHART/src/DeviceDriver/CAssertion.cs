using System.Runtime.InteropServices;
using DeviceDriverAccess;
using CoDIA.Infrastructure.DesignByContract;

namespace DeviceDriver
{
    /// <summary>
    /// Assert and Fail are empty hooks, so a failed condition never throws or logs here and callers
    /// continue on the next line.
    /// </summary>
    public class CAssertion
    {
        /// <summary>
        /// Hook to check a condition
        /// </summary>
        /// <param name="bCondition"></param>
        public static void Assert([MarshalAs(UnmanagedType.U1)] bool bCondition)
        {
        }
        /// <summary>
        /// Hook to check a condition
        /// </summary>
        /// <param name="bCondition"></param>
        public static void Assert([MarshalAs(UnmanagedType.U1)] bool bCondition, string strMsg)
        {
        }
        /// <summary>
        /// Hook to report a failure
        /// </summary>
        /// <param name="strMsg"></param>
        public static void Fail(string strMsg)
        {
        }
    }
}
