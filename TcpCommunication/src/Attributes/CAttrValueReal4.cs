using System;

using Types;

namespace TcpCommunication.Attributes
{
    /*
    /// This is a type with defined bit lengths. This type identifies
    /// the properties of a 4-byte (32-bit) IEEE 754-1985 Single Precision
    /// Floating Point Number. An F_Real4 is identical to an IEEE 754-1985.
    /// The number can contain a decimal point and an exponent.
     */
    [Serializable]
    public class CAttrValueReal4 : CAttrValueSingleValueBase, IAttrValueReal4
    {
        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="value"></param>
        public CAttrValueReal4(IAttrValueReal4 value)
            : base(value.GetValue())
        {
        }

        /// <summary>
        /// Stores the float boxed in the base value.
        /// </summary>
        public CAttrValueReal4(float value)
            : base(value)
        {
        }

        #region IAttrValueReal4 Members

        /// <summary>
        /// The direct cast needs the stored value to be boxed as a float; another boxed numeric
        /// type would throw on unboxing.
        /// </summary>
        public float GetValue()
        {
            return (float)_value;
        }
        #endregion
    }
}
