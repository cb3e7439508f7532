using System;

using Types;

namespace TcpCommunication.Attributes
{
    /*
    /// This indicates the scale of the variable and is used only 
    /// with the numeric variable types. Valid values are:
    /// 0 nameNormal;
    /// 1 nameLogarithmic;
    /// 2 nameLog2;
    ///
    /// A normal scale (_Normal) is Cartesian with uniform increments.
    /// A logarithmic scale (_Logarithmic) is based on powers of ten.
    /// A Log2 scale is based on power of two.
    ///
    /// Note: scaling is relative to the data's internal
    /// representation, not the actual value.
    /// 
    */
    [Serializable]
    public class CAttrValueScaling : CAttrValueSingleValueBase, IAttrValueScaling
    {
        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="value"></param>
        public CAttrValueScaling(IAttrValueScaling value)
            : base(value.GetValue())
        {
        }

        public CAttrValueScaling(eScaling value)
            : base(value)
        {
        }
        #region IAttrValueScaling Members

        public eScaling GetValue()
        {
            return (eScaling)_value;
        }
        #endregion
    }
}
