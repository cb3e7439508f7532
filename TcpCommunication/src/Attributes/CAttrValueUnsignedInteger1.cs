using System;

using Types;

namespace TcpCommunication.Attributes
{
    /*
    ///  This type represents an unsigned numeric in the range 0 to 255.
     */
    [Serializable]
    public class CAttrValueUnsignedInteger1 : CAttrValueSingleValueBase, IAttrValueUnsignedInteger1
    {
        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="value"></param>
        public CAttrValueUnsignedInteger1(IAttrValueUnsignedInteger1 value)
            : base(value.GetValue())
        {
        }

        /// <summary>
        /// Stores the byte boxed in the base value.
        /// </summary>
        public CAttrValueUnsignedInteger1(Byte value)
            : base(value)
        {
        }
        #region IAttrValueUnsignedInteger1 Members

        /// <summary>
        /// The unboxing cast needs the stored value to be a boxed byte.
        /// </summary>
        public byte GetValue()
        {
            return (byte)_value;
        }
        #endregion
    }
}
