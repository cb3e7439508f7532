// Stand-in for the vendor infrastructure library: the exception a broken contract throws.
using System;

namespace CoDIA.Infrastructure.Exceptions
{
    /// <summary>
    /// Thrown by <see cref="DesignByContract.DbC"/> when a precondition, postcondition or
    /// assertion does not hold.
    /// </summary>
    [Serializable]
    public class ContractException : Exception
    {
        /// <summary>Creates the exception with a message and an optional cause.</summary>
        public ContractException(string message, Exception innerException = null)
            : base(message, innerException)
        {
        }
    }
}
