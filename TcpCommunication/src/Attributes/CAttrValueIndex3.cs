/*
 * Holds a 32-bit unsigned index in the single-value base. The first constructor copies another
 * IAttrValueIndex3 through its untyped value, the second takes a UInt32, and GetValue casts the
 * stored value back to UInt32.
 */
using System;
using Types;
using DeviceDriverAccess;
using SDKTYPELIBLib;
#region Use namepsaces












#endregion
namespace TcpCommunication.Attributes
{
    [Serializable()]
    public class CAttrValueIndex3 : CAttrValueSingleValueBase,
                 IAttrValueIndex3
   {
       public CAttrValueIndex3(IAttrValueIndex3 value)
            :
            base(value.GetValueAnyType())
        {

        }

       public CAttrValueIndex3(UInt32 value)
            :
            base(value)
        {

        }

        #region IAttrValueIndex3 Members

        public UInt32 GetValue()
        {
            return (UInt32)_value;
        }

        #endregion
    }
}
