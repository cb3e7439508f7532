/*
 * Holds raw image bytes taken from an octet string or an array. It exposes them as the array
 * itself, its length, a Base64 string and that string's hash code.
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
    public class CAttrValueImageData : CAttributeValueBase,
                 IAttrValueImageData
    {
        private byte[] _rawImageData = null;

        public CAttrValueImageData(IParamValueStringOctet value)
        {
            // A null source leaves the data null, which GetLength reports as 0 and GetValueString
            // as an empty string.
            if (value != null)
            {
                _rawImageData = value.GetValue();
            }
        }

        public CAttrValueImageData(byte[] value)
        {
            _rawImageData = value;
        }

        public byte[] GetValue()
        {
            return _rawImageData;
        }

        public int GetLength()
        {
            int length = 0;
            if (_rawImageData != null)
            {
                length = _rawImageData.Length;
            }
            return length;
        }

        public ValueType GetValueAnyType()
        {
            // Returns the boxed hash code of the Base64 text, so equal bytes give equal results
            // within one process; with no data it hashes the empty string.
            ValueType valueAny = GetValueString().GetHashCode();
            return valueAny; 
        }

        public string GetValueString()
        {
            string result = string.Empty;
            if (_rawImageData != null)
            {
                result = Convert.ToBase64String(_rawImageData);
            }
            return result;
        }
    }
}
