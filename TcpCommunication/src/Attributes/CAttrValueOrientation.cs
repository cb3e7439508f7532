/*
 * Holds an eOrientation in the single-value base, either copied from another IAttrValueOrientation
 * or given directly; GetValue casts the stored value back to eOrientation.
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
    public class CAttrValueOrientation : CAttrValueSingleValueBase,
                 IAttrValueOrientation
   {
       public CAttrValueOrientation(IAttrValueOrientation value)
            :
            base(value.GetValue())
        {
        }

       public CAttrValueOrientation(eOrientation value)
            :
            base(value)
        {
        }

        #region IAttrValueOrientation Members

        public eOrientation GetValue()
        {
            return (eOrientation)_value;
        }

        #endregion
    }
}
