using System;

using Types;

namespace TcpCommunication.Attributes
{
    /*
    ///  This type represents an unsigned numeric in the range 0 to 65535.
     */
    [Serializable]
    public class CAttrValueUnsignedInteger2 : CAttrValueSingleValueBase, IAttrValueUnsignedInteger2
    {
        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="value"></param>
        public CAttrValueUnsignedInteger2(IAttrValueUnsignedInteger2 value)
            : base(value.GetValue())
        {
        }

        /// <summary>
        /// Stores the UInt16 boxed in the base value.
        /// </summary>
        public CAttrValueUnsignedInteger2(UInt16 value)
            : base(value)
        {
        }
        #region IAttrValueUnsignedInteger2 Members

        /// <summary>
        /// The unboxing cast needs the stored value to be a boxed ushort.
        /// </summary>
        public UInt16 GetValue()
        {
            return (ushort)_value;
        }
        #endregion
    }
}
