using System;

using DeviceDriver;

using System.Runtime.CompilerServices;

namespace DeviceDriver
{
	public class CAttrValueEnum2Value : Types.IAttrValueEnum2
	{
		/// <summary>
		/// C-Ctor
		/// Parameters are provided by the plugin
		/// (e.g. by the Method interpreter) to the device driver
		/// in response to a call of CPluginCallback.CreateAttrValueEnum2Single.
		/// </summary>
		/// <param name="dwValue">enum value, i.e. an value of the 'enum' variable type</param>
		/// <param name="strValue">corresponding string of the enum value, e.g. item name</param>
		public CAttrValueEnum2Value( ushort dwValue, string strValue )
		{
			_dwValue = dwValue;
			_strValue = strValue;
		}

		/// <summary>
		/// Gets enum value, i.e. an value of the 'enum' variable type.
		/// </summary>
		/// <returns>enum value</returns>
		public virtual System.ValueType GetValueAnyType()
		{
			return _dwValue;
		}

		/// <summary>
		/// Gets corresponding string to enum value, e.g. item name.
		/// </summary>
		/// <returns>corresponding string to enum value</returns>
		public virtual string GetValueString()
		{
			return _strValue;
		}

		/// <summary>
		/// Gets enum value.
		/// </summary>
		/// <returns>enum value</returns>
		public virtual ushort GetValue()
		{
			return (ushort)_dwValue;
		}
		
		private string _strValue;
		
		/// <summary>
		/// Stored as uint but filled from a ushort, so GetValue's cast never loses bits.
		/// </summary>
		private uint _dwValue;
	}
}
