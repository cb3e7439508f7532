/*
 * Holds an eHandling value in the single-value base, either copied from another IAttrValueHandling
 * or given directly; GetValue casts the stored value back to eHandling.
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
    public class CAttrValueHandling : CAttrValueSingleValueBase, 
                 IAttrValueHandling
    {
        public CAttrValueHandling(IAttrValueHandling value)
            :
            base(value.GetValue())
        {
        }

        public CAttrValueHandling(eHandling value)
            :
            base(value)
        {
        }

        #region IAttrValueHandling Members

        public eHandling GetValue()
        {
            return (eHandling)_value;
        }

        #endregion
    }
}
