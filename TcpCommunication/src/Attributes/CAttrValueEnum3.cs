/*
 * Holds a uint enum attribute value; GetValue uses Convert.ToUInt32, so numbers from 0 to
 * 4294967295 convert, others throw.
 */
using System;

using Types;

namespace TcpCommunication.Attributes
{
	[Serializable]
	public class CAttrValueEnum3 : CAttrValueSingleValueBase, IAttrValueEnum3
	{
		public CAttrValueEnum3(IAttrValueEnum3 value) : base (value.GetValueAnyType())
		{
		}

		public CAttrValueEnum3(uint value) :
			base (value)
		{
		}

		public uint GetValue()
		{
			return Convert.ToUInt32(this._value);
		}
	}
}
