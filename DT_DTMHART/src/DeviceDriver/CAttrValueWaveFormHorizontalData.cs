using Types;

namespace DeviceDriver
{
	/// <summary>
	/// class CAttrValueWaveFormHorizontalData - attribute value for horizontal wave forms ( y values )
	/// </summary>
	public class CAttrValueWaveFormHorizontalData : IAttrValueWaveFormHorizontalData 
	{
      // member declaration
      private CAttrValueSingleValueList _YValues;

		#region "constructors"
		/// <summary>
		/// A horizontal wave form holds only y values, with no x axis.
		/// </summary>
		public CAttrValueWaveFormHorizontalData () 
		{
			_YValues = new CAttrValueSingleValueList();
		}
		#endregion

		#region "public methods / CAttrValueWaveFormHorizontalData implementation"
		/// <summary>
		/// AddPoint - adds a new point to the horizontal wave form
		/// <param name="yValue">pointer to the item to add to the waveform as y value</param>
		/// </summary>
		public void AddPoint ( IAttributeValueBase yValue ) 
		{
			// The order of the y values sets the order of the points.
			_YValues.AddItem( yValue );
		}
		#endregion

		#region  "public methods / IAttrValueWaveFormHorizontalData implementation"
		public virtual int GetNumberOfPoints() 
		{
			// The point count equals the number of y values added so far.
			return _YValues.GetItemCount();
		}

		public virtual IAttrValueSingleValueList GetYValues() 
		{
			return _YValues;
		}
		#endregion
	}
}
