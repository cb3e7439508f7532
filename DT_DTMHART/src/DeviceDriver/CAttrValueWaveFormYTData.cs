using Types;

namespace DeviceDriver
{
	/// <summary>
	/// class CAttrValueWaveFormYTData - attribute value for yt wave forms ( x initial value, x increment and y values )
	/// </summary>
	public class CAttrValueWaveFormYTData : IAttrValueWaveFormYTData 
	{
      // member declaration
      private IAttributeValueBase _XInitial;
      private IAttributeValueBase _XIncrement;
      private CAttrValueSingleValueList _YValues;

		#region "constructors"
		/// <summary>
		/// The x axis is held only as a start value and a step, so point i sits at xInitial plus i
		/// times xIncrement, e.g. start 0 and step 5 put point 3 at 15.
		/// </summary>
		public CAttrValueWaveFormYTData ( IAttributeValueBase xInitial, IAttributeValueBase xIncrement ) 
		{
			_XInitial = xInitial;
			_XIncrement = xIncrement;
			_YValues = new CAttrValueSingleValueList();
		}
		#endregion

		#region "public methods / CAttrValueWaveFormYTData implementation"
		/// <summary>
		/// AddPoint - adds a new point to the yt wave form
		/// <param name="yValue">pointer to the item to add to the waveform as y value</param>
		/// </summary>
		public void AddPoint ( IAttributeValueBase yValue ) 
		{
			// Only the y value is stored; the x position follows from the point's index.
			_YValues.AddItem( yValue );
		}
		#endregion

		#region  "public methods / IAttrValueWaveFormYTData implementation"
		public virtual int GetNumberOfPoints() 
		{
			return _YValues.GetItemCount();
		}

		public virtual IAttributeValueBase GetXInitial() 
		{
			return _XInitial;
		}

		public virtual IAttributeValueBase GetXIncrement() 
		{
			return _XIncrement;
		}

		public virtual IAttrValueSingleValueList GetYValues() 
		{
			return _YValues;
		}
		#endregion
	}
}
