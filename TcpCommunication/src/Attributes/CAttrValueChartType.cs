/*
 * Holds an attribute value boxed as an eChartType; GetValue unboxes it, so the stored object must
 * be that enum type.
 */
using System;

using Types;

namespace TcpCommunication.Attributes
{
	[Serializable]
	public class CAttrValueChartType : CAttrValueSingleValueBase, IAttrValueChartType
	{
		public CAttrValueChartType(IAttrValueChartType value) : base(value.GetValueAnyType())
		{}

		public CAttrValueChartType(eChartType value) : base(value)
		{}

		public eChartType GetValue()
		{
			return (eChartType) this._value;
		}
	}
}
