using Types;

namespace DeviceDriver
{
	/// <summary>
	/// class CAttrValueWaveFormXYData - attribute value for xy wave forms ( x and y values )
	/// </summary>
	public class CAttrValueWaveFormXYData : IAttrValueWaveFormXYData 
	{
      // member declaration
      private CAttrValueSingleValueList _XValues;
      /// <summary>
      /// Both lists grow only through AddPoint, which keeps entry i of each list paired as one
      /// point.
      /// </summary>
      private CAttrValueSingleValueList _YValues;

		#region "constructors"
		public CAttrValueWaveFormXYData () 
		{
			_XValues = new CAttrValueSingleValueList();
			_YValues = new CAttrValueSingleValueList();
		}
		#endregion

		#region "public methods / CAttrValueWaveFormXYData implementation"
		/// <summary>
		/// AddPoint - adds a new point to the xy wave form
		/// <param name="xValue">pointer to the item to add to the waveform as x value</param>
		/// <param name="yValue">pointer to the item to add to the waveform as y value</param>
		/// </summary>
		public void AddPoint ( IAttributeValueBase xValue, IAttributeValueBase yValue ) 
		{
			// X and Y are added together so the two lists always stay the same length.
			_XValues.AddItem( xValue );
			_YValues.AddItem( yValue );
		}
		#endregion

		#region  "public methods / IAttrValueWaveFormXYData implementation"
		public virtual int GetNumberOfPoints() 
		{
			// The point count is read from the X list alone, which relies on both lists being
			// equal in length.
			return _XValues.GetItemCount();
		}

		public virtual IAttrValueSingleValueList GetXValues() 
		{
			return _XValues;
		}

		public virtual IAttrValueSingleValueList GetYValues() 
		{
			return _YValues;
		}
		#endregion
	}
}
