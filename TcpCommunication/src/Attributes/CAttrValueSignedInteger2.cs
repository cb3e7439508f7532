using System;

using Types;

namespace TcpCommunication.Attributes
{
    /*
    ///  This type represents a signed numeric in the range -32,768 to +32,767.
     */
    [Serializable]
    public class CAttrValueSignedInteger2 : CAttrValueSingleValueBase, IAttrValueSignedInteger2
    {
        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="value"></param>
        public CAttrValueSignedInteger2(IAttrValueSignedInteger2 value)
            : base(value.GetValueAnyType())
        {
        }

        public CAttrValueSignedInteger2(Int16 value)
            : base(value)
        {
        }
        #region IAttrValueSignedInteger2 Members

        public Int16 GetValue()
        {
            return Convert.ToInt16(_value);
        }
        #endregion
    }
}
