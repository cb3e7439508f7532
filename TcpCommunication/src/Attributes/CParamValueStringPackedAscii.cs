using System;

using Types;

namespace TcpCommunication.Attributes
{
    /// <summary>
    /// String id and packed string ids must be managed the same way. 
    /// They are both strings.
    /// </summary>
    [Serializable]
    public class CParamValueStringPackedAscii : CParamValueStringAscii, IParamValueStringPackedAscii
    {
        /// <summary>
        /// Behaves as the base ASCII string type; it only adds the packed-ASCII interface.
        /// </summary>
        public CParamValueStringPackedAscii(string value)
            : base(value)
        {
        }
    }
}
