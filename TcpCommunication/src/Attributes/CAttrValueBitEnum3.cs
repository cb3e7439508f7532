/*
 * Holds a bit-enum attribute value as a uint; GetValue unboxes it, so the stored object must be a
 * boxed uint.
 */
using System;

using Types;

namespace TcpCommunication.Attributes
{
	[Serializable]
	public class CAttrValueBitEnum3 : CAttrValueSingleValueBase, IAttrValueBitEnum3
	{
		public CAttrValueBitEnum3(IAttrValueBitEnum3 value) : base (value.GetValueAnyType())
		{
		}

		public CAttrValueBitEnum3(uint value) :
			base (value)
		{
		}

		public uint GetValue()
		{
			return (uint) this._value;
		}
	}
}
