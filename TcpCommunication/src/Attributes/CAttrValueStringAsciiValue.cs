using System;

using Types;

// So far String Id deliver a string and a hash value for the attribute value
// and the length is set to ((Hasvalue + 1) * size_of(char)). But some servers (OPC-UA)
// cannot use this hash for a location defining key. In this case we need to save the
// string and point the value to that by a new location key (defined by the server).

namespace TcpCommunication.Attributes
{
    /// <summary>
    /// String id and packed string ids must be managed the same way. 
    /// They are both strings.
    /// </summary>
    [Serializable]
    public class CAttrValueStringAsciiValue : CAttrValueSingleValueBase, IParamValueStringAscii
    {
        /// <summary>
        /// Stores the string itself; GetValueAnyType and GetLength derive their numbers from it.
        /// </summary>
        public CAttrValueStringAsciiValue(string value)
            : base(value)
        {
        }

        #region IParamValueStringAscii Members
        /// <summary>
        /// Returns no bytes; the text is available through GetValueString.
        /// </summary>
        public byte[] GetValue()
        {
            return null; // Only to return a string type. With GetValueString() we get the true value.
        }

        /// <summary>
        /// Counts characters, not bytes; 0 when no value is set.
        /// </summary>
        public int GetLength()
        {
            int length = 0;
            if (_value != null)
            {
                length = _value.ToString().Length;
            }

            return length;
        }

        /// <summary>
        /// Yields the string's hash code as the numeric value, 0 when no value is set. The .NET
        /// string hash is not guaranteed stable between processes or runtimes.
        /// </summary>
        public override ValueType GetValueAnyType()
        {
            int hash = 0;

            if (_value != null)
            {
                hash = _value.ToString().GetHashCode();
            }

            return hash;
        }

        /// <summary>
        /// Returns null when no value is set.
        /// </summary>
        public override string GetValueString()
        {
            string s = null;

            if (_value != null)
            {
                s = _value.ToString();
            }

            return s;
        }
        #endregion
    }
}
