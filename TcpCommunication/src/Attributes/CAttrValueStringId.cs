using System;

using Types;

// So far String Id deliver a string and a hash value for the attribute value
// and the length is set to ((Hasvalue + 1) * size_of(char)). But some servers (OPC-UA)
// cannot use this hash for a location defining key. In this case we need to save the
// string and point the value to that by a new location key (defined by the server).

namespace TcpCommunication.Attributes
{
    /// <summary>
    /// A string id held as its text; the numeric value is derived from the text's hash.
    /// </summary>
    [Serializable]
    public class CAttrValueStringId : CAttrValueSingleValueBase, IAttrValueStringId
    {
        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="value"></param>
        public CAttrValueStringId(IAttrValueStringId value)
            : base(value.GetValue())
        {
        }

        public CAttrValueStringId(string value)
            : base(value)
        {
        }

        #region IAttrValueStringId Members
        /// <summary>
        /// Throws on a null string, since GetHashCode is then called on a null reference.
        /// </summary>
        public override ValueType GetValueAnyType()
        {
            return GetValueString().GetHashCode();
        }

        public override string GetValueString()
        {
            return (string)_value;
        }

        public string GetValue()
        {
            return (string)_value;
        }
        #endregion
    }
}
