/*
 * Keeps one boxed value that the typed subclasses cast back from _value; GetValueString returns
 * null when nothing is stored, else its ToString text.
 */
using System;

using Types;

namespace TcpCommunication.Attributes
{
	[Serializable]
	public class CAttrValueSingleValueBase : CAttributeValueBase, IAttrValueSingleValueBase
	{
		protected object _value = null;

		public CAttrValueSingleValueBase(object value) : base()
		{
			_value = value;
		}

		public virtual ValueType GetValueAnyType()
		{
			return (ValueType)_value;
		}

		public virtual string GetValueString()
		{
			string retVal = null;
			if (_value != null)
			{
				retVal = _value.ToString();
			}
			return retVal;
		}
	}
}
