using System;

using Types;

namespace TcpCommunication.Attributes
{
    /*
    ///  This type represents a signed numeric in the range -8,388,608 to +8,388,607.
     */
    [Serializable]
    public class CAttrValueSignedInteger3 : CAttrValueSingleValueBase, IAttrValueSignedInteger3
    {
        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="value"></param>
        public CAttrValueSignedInteger3(IAttrValueSignedInteger3 value)
            : base(value.GetValueAnyType())
        {
        }

        public CAttrValueSignedInteger3(Int32 value)
            : base(value)
        {
        }
        #region IAttrValueSignedInteger3 Members

        public Int32 GetValue()
        {
            return Convert.ToInt32(_value);
        }
        #endregion
    }
}
