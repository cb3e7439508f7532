/*
 * Holds a ushort enum attribute value; GetValue uses Convert.ToUInt16, so numbers from 0 to 65535
 * convert, others throw.
 */
using System;

using Types;

namespace TcpCommunication.Attributes
{
	[Serializable]
	public class CAttrValueEnum2 : CAttrValueSingleValueBase, IAttrValueEnum2
	{
		public CAttrValueEnum2(IAttrValueEnum2 value) : base (value.GetValueAnyType())
		{
		}

		public CAttrValueEnum2(ushort value) :
			base (value)
		{
		}

		public ushort GetValue()
		{
			return Convert.ToUInt16(this._value);
		}
	}
}
