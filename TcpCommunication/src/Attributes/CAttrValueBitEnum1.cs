/*
 * Holds a one-byte bit-enum attribute value; GetValue unboxes it, so the stored object must be a
 * boxed byte.
 */
using System;

using Types;

namespace TcpCommunication.Attributes
{
	[Serializable]
	public class CAttrValueBitEnum1 : CAttrValueSingleValueBase, IAttrValueBitEnum1
	{
		public CAttrValueBitEnum1(IAttrValueBitEnum1 value) : base (value.GetValueAnyType())
		{
		}

		public CAttrValueBitEnum1(byte value) :
			base (value)
		{
		}

		public byte GetValue()
		{
			return (byte) this._value;
		}
	}
}
