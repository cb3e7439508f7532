using System;

using Types;

namespace TcpCommunication.Attributes
{
    /*
    /// This is a type with defined bit lengths. This type identifies
    /// the properties of a 8-byte (64-bit) IEEE 754-1985 Double Precision
    /// Floating Point Number. An F_Real8 is identical to an IEEE 754-1985.
    /// The number can contain a decimal point and an exponent.
     */
    [Serializable]
    public class CAttrValueReal8 : CAttrValueSingleValueBase, IAttrValueReal8
    {
        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="value"></param>
        public CAttrValueReal8(IAttrValueReal8 value)
            : base(value.GetValue())
        {
        }

        /// <summary>
        /// Stores the double boxed in the base value.
        /// </summary>
        public CAttrValueReal8(double value)
            : base(value)
        {
        }
        #region IAttrValueReal4/8 Members

        /// <summary>
        /// This public GetValue returns a float, so callers through the class or an
        /// IAttrValueReal4-typed reference lose double precision.
        /// </summary>
        public float GetValue()
        {
            return Convert.ToSingle(_value);
        }

        /// <summary>
        /// Explicit implementation: only a caller holding an IAttrValueReal8 reference gets the
        /// full double.
        /// </summary>
        double IAttrValueReal8.GetValue()
        {
            return Convert.ToDouble(_value);
        }
        #endregion
    }
}
