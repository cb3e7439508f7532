/*
 * Holds a byte enum attribute value; GetValue uses Convert.ToByte, so any convertible number from
 * 0 to 255 works, others throw.
 */
using System;

using Types;

namespace TcpCommunication.Attributes
{
	[Serializable]
	public class CAttrValueEnum1 : CAttrValueSingleValueBase, IAttrValueEnum1
	{
		public CAttrValueEnum1(IAttrValueEnum1 value) : base (value.GetValueAnyType())
		{
		}

		public CAttrValueEnum1(byte value) :
			base (value)
		{
		}

		public byte GetValue()
		{
			return Convert.ToByte(this._value);
		}
	}
}
