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

		public CAttrValueWaveFormType() 
		{
		}

		public CAttrValueWaveFormType( eWaveFormType waveFormType ) 
		{
			_WaveFormType = waveFormType;
		}

		#region "public methods / IAttrValueWaveFormType implementation"
		/// <summary>
		/// Returns the wave form type given at construction, or the enum's default value if none
		/// was given.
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
