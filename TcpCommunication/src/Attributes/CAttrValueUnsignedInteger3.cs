using System;

using Types;

namespace TcpCommunication.Attributes
{
    /*
    ///  This type represents an unsigned numeric in the range 0 to 16,777,215.
     */
    [Serializable]
    public class CAttrValueUnsignedInteger3 : CAttrValueSingleValueBase, IAttrValueUnsignedInteger3
    {
        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="value"></param>
        public CAttrValueUnsignedInteger3(IAttrValueUnsignedInteger3 value)
            : base(value.GetValue())
        {
        }

        /// <summary>
        /// Stores the UInt32 boxed; the three-byte range is not checked here.
        /// </summary>
        public CAttrValueUnsignedInteger3(UInt32 value)
            : base(value)
        {
        }
        #region IAttrValueUnsignedInteger3 Members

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
