using System;

using Types;

namespace TcpCommunication.Attributes
{
    /*
    ///  This type represents a signed numeric in the range -128 to +127.
     */
    [Serializable]
    public class CAttrValueSignedInteger1 : CAttrValueSingleValueBase, IAttrValueSignedInteger1
    {
        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="value"></param>
        public CAttrValueSignedInteger1(IAttrValueSignedInteger1 value)
            : base(value.GetValueAnyType())
        {
        }

        public CAttrValueSignedInteger1(SByte value)
            : base(value)
        {
        }
        #region IAttrValueSignedInteger1 Members

        public sbyte GetValue()
        {
            return Convert.ToSByte(_value);
        }
        #endregion
    }
}
