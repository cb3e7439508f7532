/*
 * Holds a boolean attribute value; the copy constructor takes the other object's GetValue, and
 * GetValue unboxes the stored bool.
 */
using System;

using Types;

namespace TcpCommunication.Attributes
{
	[Serializable]
	public class CAttrValueBoolean : CAttrValueSingleValueBase, IAttrValueBoolean
	{
		public CAttrValueBoolean(IAttrValueBoolean value) : base (value.GetValue())
		{
		}

		public CAttrValueBoolean(bool value) :
			base (value)
		{
		}

		public bool GetValue()
		{
			return (bool) this._value;
		}
	}
}
