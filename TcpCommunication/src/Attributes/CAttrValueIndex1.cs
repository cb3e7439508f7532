/*
 * Holds a one-byte index in the single-value base. The first constructor copies another
 * IAttrValueIndex1 through its untyped value, the second takes a Byte, and GetValue casts the
 * stored value back to Byte.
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
    public class CAttrValueIndex1 : CAttrValueSingleValueBase,
                 IAttrValueIndex1
   {
       public CAttrValueIndex1(IAttrValueIndex1 value)
            :
            base(value.GetValueAnyType())
        {

        }

       public CAttrValueIndex1(Byte value)
            :
            base(value)
        {

        }

        #region IAttrValueIndex1 Members

        public Byte GetValue()
        {
            return (Byte)_value;
        }

        #endregion
    }
}
