using System;

using Types;

namespace TcpCommunication.Attributes
{
    /*
    ///  This type represents an unsigned numeric in the range 0 to 4,294,967,295.
     */
    [Serializable]
    public class CAttrValueUnsignedInteger4 : CAttrValueSingleValueBase, IAttrValueUnsignedInteger4
    {
        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="value"></param>
        public CAttrValueUnsignedInteger4(IAttrValueUnsignedInteger4 value)
            : base(value.GetValue())
        {
        }

        /// <summary>
        /// Stores the UInt32 boxed in the base value.
        /// </summary>
        public CAttrValueUnsignedInteger4(UInt32 value)
            : base(value)
        {
        }

        #region IAttrValueUnsignedInteger4 Members

        /// <summary>
        /// The unboxing cast needs the stored value to be a boxed UInt32.
        /// </summary>
        public UInt32 GetValue()
        {
            return (UInt32)_value;
        }
        #endregion
    }
}
