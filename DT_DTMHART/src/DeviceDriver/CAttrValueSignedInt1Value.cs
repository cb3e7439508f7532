using System;

using DeviceDriver;

using System.Runtime.CompilerServices;

namespace DeviceDriver
{
	public class CAttrValueSignedInt1Value : Types.IAttrValueSignedInteger1
	{
		/// <summary>
		/// C-Ctor
		/// Parameters are provided by the plugin
		/// (e.g. by the Method interpreter) to the device driver
		/// in response to a call of CPluginCallback.CreateAttrValueSignedInteger1.
		/// </summary>
		/// <param name="dwValue">signed 1-byte integer value</param>
		/// <param name="strValue">corresponding string value</param>
		public CAttrValueSignedInt1Value( sbyte dwValue, string strValue )
		{
			_dwValue = dwValue;
			_strValue = strValue;
		}

		/// <summary>
		/// Gets signed 1-byte integer value.
		/// </summary>
		/// <returns>signed 1-byte integer value</returns>
		public virtual System.ValueType GetValueAnyType()
		{
			return _dwValue;
		}

		/// <summary>
		/// Gets corresponding string value.
		/// </summary>
		/// <returns>corresponding string value</returns>
		public virtual string GetValueString()
		{
			return _strValue;
		}

		/// <summary>
		/// Gets signed 1-byte integer value.
		/// </summary>
		/// <returns>signed 1-byte integer value</returns>
		public virtual sbyte GetValue()
		{
			return _dwValue;
		}
		
		private string _strValue;
		
		private sbyte _dwValue;
	}
}
