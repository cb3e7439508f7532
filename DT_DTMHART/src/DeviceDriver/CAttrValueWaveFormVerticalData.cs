using Types;

namespace DeviceDriver
{
	/// <summary>
	/// class CAttrValueWaveFormVerticalData - attribute value for vertical wave forms ( x values )
	/// </summary>
	public class CAttrValueWaveFormVerticalData : IAttrValueWaveFormVerticalData 
	{
      // member declaration
      private CAttrValueSingleValueList _XValues;

		#region "constructors"
		/// <summary>
		/// A vertical wave form holds only x values, with no y axis.
		/// </summary>
		public CAttrValueWaveFormVerticalData () 
		{
			_XValues = new CAttrValueSingleValueList();
		}
		#endregion

		#region "public methods / CAttrValueWaveFormVerticalData implementation"
		/// <summary>
		/// AddPoint - adds a new point to the vertical wave form
		/// <param name="xValue">pointer to the item to add to the waveform as x value</param>
		/// </summary>
		public void AddPoint ( IAttributeValueBase xValue ) 
		{
			// The order of the x values sets the order of the points.
			_XValues.AddItem( xValue );      
		}
		#endregion

		#region  "public methods / IAttrValueWaveFormVerticalData implementation"
		public virtual int GetNumberOfPoints() 
		{
			return _XValues.GetItemCount();
		}

		public virtual IAttrValueSingleValueList GetXValues() 
		{
			return _XValues;
		}
		#endregion
	}
}
