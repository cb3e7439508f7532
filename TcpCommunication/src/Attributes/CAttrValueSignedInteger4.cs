using System;

using Types;

namespace TcpCommunication.Attributes
{
    /*
    ///  This type represents a signed numeric in the range -2,147,483,648 to +2,147,483,647.
     */
    [Serializable]
    public class CAttrValueSignedInteger4 : CAttrValueSingleValueBase, IAttrValueSignedInteger4
    {
        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="value"></param>
        public CAttrValueSignedInteger4(IAttrValueSignedInteger4 value)
            : base(value.GetValueAnyType())
        {
        }

        public CAttrValueSignedInteger4(Int32 value)
            : base(value)
        {
        }
        #region IAttrValueSignedInteger4 Members

        public Int32 GetValue()
        {
            return Convert.ToInt32(_value);
        }
        #endregion
    }
}
