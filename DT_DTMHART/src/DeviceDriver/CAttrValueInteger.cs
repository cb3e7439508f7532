using System;
using Types;

namespace DeviceDriver
{
    /// <summary>
    /// Implements AttrValueUnsignedInt with 1 Byte value
    /// </summary>
    public class CAttrValueUnsignedInt1Value : IAttrValueUnsignedInteger1   
    {
        #region Constructors
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="dwValue">the value</param>
        /// <param name="strValue">the value as string</param>
        public CAttrValueUnsignedInt1Value(byte dwValue, string strValue)
        {
            _dwValue = dwValue;            
            // The string form is stored exactly as given; it is not checked against the numeric
            // value.
            _strValue = strValue;
        }
        #endregion

        #region Class data
        private string  _strValue;
        private byte    _dwValue;
        #endregion 

        #region IAttrValueUnsignedInteger1 Members

        /// <summary>
        /// This method returns the attribute value 
        /// </summary>
        /// <returns></returns>
        public System.ValueType GetValueAnyType()
        {
            // Boxes the byte so callers can handle every attribute value type through one return
            // type.
            return (System.ValueType)(_dwValue);
        }

        public string GetValueString()
        {
            return _strValue;
        }

        public byte GetValue()
        {
            return _dwValue;
        }
		
        #endregion
    }

    /// <summary>
    /// Implements AttrValueSignedInt with 2 Byte value
    /// </summary>
    public class CAttrValueSignedInt2Value : IAttrValueSignedInteger2   
    {
        #region Constructors
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="dwValue">the value</param>
        /// <param name="strValue">the value as string</param>
        public CAttrValueSignedInt2Value(short dwValue, string strValue)
        {
            _dwValue = dwValue;            
            _strValue = strValue;
        }
        #endregion

        #region Class data
        private string  _strValue;
        private short   _dwValue;
        #endregion 

        #region IAttrValueSignedInteger2 Members

        /// <summary>
        /// This method returns the attribute value 
        /// </summary>
        /// <returns></returns>
        public System.ValueType GetValueAnyType()
        {
            // Boxes the short value for type-independent access.
            return (System.ValueType)(_dwValue);
        }

        public string GetValueString()
        {
            return _strValue;
        }

        public short GetValue()
        {
            return _dwValue;
        }

        #endregion
    }

    /// <summary>
    /// Implements AttrValueUnsignedInt with 2 Byte value
    /// </summary>
    public class CAttrValueUnsignedInt2Value : IAttrValueUnsignedInteger2   
    {
        #region Constructors
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="dwValue">the value</param>
        /// <param name="strValue">the value as string</param>
        public CAttrValueUnsignedInt2Value(ushort dwValue, string strValue)
        {
            // The ushort value is kept as passed; the caller is responsible for any range
            // conversion.
            _dwValue = dwValue;            
            _strValue = strValue;
        }
        #endregion

        #region Class data
        private string  _strValue;
        private ushort  _dwValue;
        #endregion 

        #region IAttrValueUnsignedInteger2 Members

        /// <summary>
        /// This method returns the attribute value 
        /// </summary>
        /// <returns></returns>
        public System.ValueType GetValueAnyType()
        {
            // Boxes the ushort value; callers must unbox it as ushort, not as int.
            return (System.ValueType)(_dwValue);
        }

        public string GetValueString()
        {
            return _strValue;
        }

        public ushort GetValue()
        {
            return _dwValue;
        }
		
        #endregion
    }

    /// <summary>
    /// Implements AttrValueEnumeration1 with 1 Byte value
    /// </summary>
    public class CAttrValueEnum1Value : IAttrValueEnum1   
    {
        #region Constructors
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="byValue">the value, UInt8</param>
        /// <param name="strValue">the string value</param>
        public CAttrValueEnum1Value(byte byValue, string strValue)
        {
            _byValue = byValue;            
            _strValue = strValue;
        }
        #endregion

        #region Class data
        private string  _strValue;
        private byte    _byValue;
        #endregion

        #region IAttrValueEnum1 Members

        /// <summary>
        /// This method returns the attribute value 
        /// </summary>
        /// <returns>the attribute value as object</returns>
        public System.ValueType GetValueAnyType()
        {
			// Boxed as byte; callers must unbox it as byte.
			return (System.ValueType)_byValue;            
        }

        /// <summary>
        /// This method returns the value text related to the value in human readable form.
        /// This value text may be language-dependent
        /// </summary>
        /// <returns>the string of the value</returns>
        public string GetValueString()
        {
            // Unlike the integer classes, the text is always derived from the number, so the
            // string passed to the constructor is ignored here.
            return _byValue.ToString();
        }

        /// <summary>
        /// This method returns the value directly. 
        /// </summary>
        /// <returns>the value as byte</returns>
        public byte GetValue()
        {
            return _byValue;
        }
        #endregion
    }
}
