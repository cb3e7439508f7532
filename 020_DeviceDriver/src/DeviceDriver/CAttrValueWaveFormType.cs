using System;
using Types;

namespace DeviceDriver
{
	/// <summary>
	/// class CAttrValueWaveFormType - attribute value for the wave form type 
	///                                 (y-yt-, xy-, horizontal- and vertical-waveforms)
	/// </summary>
	public class CAttrValueWaveFormType : IAttrValueWaveFormType 
	{
      // member declaration
      private eWaveFormType _WaveFormType;

		#region "public methods / IAttrValueWaveFormType implementation"
		/// <summary>
		/// No constructor or setter assigns the field, so every instance reports the enum's default
		/// value.
		/// </summary>
		public virtual System.ValueType GetValueAnyType() 
		{
			return ( ValueType ) _WaveFormType;
		}
        
		public virtual string GetValueString() 
		{
			return _WaveFormType.ToString();
		}
        
		public virtual eWaveFormType GetValue() 
		{
			return _WaveFormType;
		}
		#endregion
	}
}
