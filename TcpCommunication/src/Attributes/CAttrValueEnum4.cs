/*
 * Holds a 32-bit unsigned enumeration value in the single-value base, either copied from another
 * IAttrValueEnum4 or given directly.
 */
using System;
using Types;
using DeviceDriverAccess;
using SDKTYPELIBLib;
#region Use namepsaces












#endregion
namespace TcpCommunication.Attributes
{
    [Serializable]
    public class CAttrValueEnum4 : CAttrValueSingleValueBase, 
                 IAttrValueEnum4
    {
        public CAttrValueEnum4(IAttrValueEnum4 value)
            :
            base(value.GetValueAnyType())
        {

        }

        public CAttrValueEnum4(UInt32 value)
            :
            base(value)
        {

        }

        #region IAttrValueEnum4 Members

        public UInt32 GetValue()
        {
            // Convert is used rather than an unboxing cast, so a boxed value of another numeric
            // type still yields a UInt32.
            return Convert.ToUInt32(_value);
        }

        #endregion
    }
}
