/*
 * Holds a two-byte bit-enum attribute value; GetValue unboxes it, so the stored object must be a
 * boxed ushort.
 */
using System;

using Types;

namespace TcpCommunication.Attributes
{
	[Serializable]
	public class CAttrValueBitEnum2 : CAttrValueSingleValueBase, IAttrValueBitEnum2
	{
		public CAttrValueBitEnum2(IAttrValueBitEnum2 value) : base (value.GetValueAnyType())
		{
		}

		public CAttrValueBitEnum2(ushort value) :
			base (value)
		{
		}

		public ushort GetValue()
		{
			return (ushort) this._value;
		}
	}
}
