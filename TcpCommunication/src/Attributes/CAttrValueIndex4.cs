/*
 * Holds a 32-bit unsigned index in the single-value base. The first constructor copies another
 * IAttrValueIndex4 through its untyped value, the second takes a UInt32, and GetValue casts the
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
    public class CAttrValueIndex4 : CAttrValueSingleValueBase,
                 IAttrValueIndex4
    {
       public CAttrValueIndex4(IAttrValueIndex4 value)
            :
            base(value.GetValueAnyType())
        {

        }

       public CAttrValueIndex4(UInt32 value)
            :
            base(value)
        {

        }

        #region IAttrValueIndex4 Members

        public UInt32 GetValue() 
        {
            return (UInt32)_value; 
        }

        #endregion
    }
}
