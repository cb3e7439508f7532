/*
 * Holds text in the single-value base, either copied from another IParamValueString through its
 * string form or given directly. The length, the string form and the untyped value are all derived
 * from the stored value's ToString.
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
    public class CParamValueString : CAttrValueSingleValueBase, 
                 IParamValueString
    {
        public CParamValueString(IParamValueString value)
            :
            base(value.GetValueString())
        {
        }

        public CParamValueString(String value)
            :
            base(value)
        {
        }

        #region IParamValueString Members

        public byte[] GetValue()
        {
            return null;
        }

        public int GetLength()
        {
            int len = 0;
            if (_value != null)
            {
                // Counts the UTF-16 characters of the string form, not its bytes; a null value
                // gives 0.
                len = _value.ToString().Length;
            }
            return len;
        }
        #endregion

        #region IAttrValueSingleValueBase Members
        public override ValueType GetValueAnyType()
        {
            int hashCode = 0;
            if (_value != null)
            {
                // The untyped value is the boxed hash code of the text, or 0 when nothing is
                // stored.
                hashCode = _value.ToString().GetHashCode();
            }            
            return hashCode;            
        }

        public override string GetValueString()
        {
            // Returns null, not an empty string, when nothing is stored.
            string value = null;
            if (_value != null)
            {
                value = _value.ToString();
            }
            return value; 
        }
        #endregion
    }
}
