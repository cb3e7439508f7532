/*
 * Wraps a scaling choice made once from a boolean and returns it three ways: as the enum, boxed as
 * a value type, or as the enum member's name.
 */
using System;
using Types;

namespace DeviceDriver
{
	/// <summary>
	/// class CAttrValueScaling - attribute value for scaling attributes (linear or logarithmic scale)
	/// </summary>
	public class CAttrValueScaling : IAttrValueScaling 
	{
      // member declaration
      private eScaling _Scaling;
		
		#region "constructors"
		/// <summary>
		/// True selects logarithmic and false linear; no other scaling value can be set through
		/// this constructor.
		/// </summary>
		public CAttrValueScaling ( bool isLogarithmic ) 
		{
			if ( isLogarithmic ) 
			{
				_Scaling = eScaling.eScaling_Logarithmic;
			}
			else 
			{
				_Scaling = eScaling.eScaling_Linear;      
			}
		}
		#endregion

		#region "public methods / IAttrValueScaling implementation"
		public virtual System.ValueType GetValueAnyType() 
		{
			// The cast boxes the enum, so each call returns a new boxed copy.
			return ( ValueType ) _Scaling;
		}

		public virtual string GetValueString() 
		{
			return _Scaling.ToString();
		}

		public virtual eScaling GetValue() 
		{
			return _Scaling;
		}
		#endregion
	}
}
