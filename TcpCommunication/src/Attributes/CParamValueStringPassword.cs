using System;

using Types;

namespace TcpCommunication.Attributes
{
    /*
    /// This is a restricted length string and it's used for displaying
    /// access protected strings to users. It will display identically with a
    /// string type. It should be suppressed when logging.
     */

    /// <summary>
    /// String id and packed string ids must be managed the same way. 
    /// They are both strings.
    /// </summary>
    [Serializable]
    public class CParamValueStringPassword : CParamValueStringAscii, IParamValueStringPassword
    {
        /// <summary>
        /// Behaves as the base ASCII string type; it only adds the password interface, so any
        /// special handling is up to callers.
        /// </summary>
        public CParamValueStringPassword(string value)
            : base(value)
        {
        }
    }
}
