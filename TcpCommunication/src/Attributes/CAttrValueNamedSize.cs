/*
 * Holds an eNamedSize in the single-value base, either copied from another IAttrValueNamedSize as
 * an int or given directly as the enum.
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
    public class CAttrValueNamedSize : CAttrValueSingleValueBase,
                 IAttrValueNamedSize
    {
        public CAttrValueNamedSize(IAttrValueNamedSize value)
            :
            base((int)value.GetValue())
        {

        }

        public CAttrValueNamedSize(eNamedSize value)
            :
            base(value)
        {

        }

        #region IAttrValueNamedSize Members

        /// <summary>
        /// This is an explicit implementation, so GetValue can be called only through an
        /// IAttrValueNamedSize reference, not on the class itself.
        /// </summary>
        eNamedSize IAttrValueNamedSize.GetValue()
        {
            return (eNamedSize)_value;
        }

        #endregion
    }
}
