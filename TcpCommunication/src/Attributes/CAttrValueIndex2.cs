/*
 * Holds a two-byte index in the single-value base. The first constructor copies another
 * IAttrValueIndex2 through its untyped value, the second takes a UInt16, and GetValue casts the
 * stored value back to UInt16.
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
    public class CAttrValueIndex2 : CAttrValueSingleValueBase,
                 IAttrValueIndex2
   {
       public CAttrValueIndex2(IAttrValueIndex2 value)
            :
            base(value.GetValueAnyType())
        {

        }

       public CAttrValueIndex2(UInt16 value)
            :
            base(value)
        {

        }

        #region IAttrValueIndex2 Members

        public UInt16 GetValue()
        {
            return (UInt16)_value;
        }

        #endregion
    }
}
