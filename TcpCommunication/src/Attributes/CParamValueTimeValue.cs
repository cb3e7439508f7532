/*
 * Holds a 32-bit time value in the single-value attribute base. It returns that value as a byte
 * array in reversed machine order, or as an Int64 masked to its low 32 bits.
 */
using System;
using Types;

namespace TcpCommunication.Attributes
{
  [Serializable]
  public class CParamValueTimeValue : CAttrValueSingleValueBase, IParamValueTimeValue
  {
    public CParamValueTimeValue(IParamValueTimeValue value)
      : base(value.GetValueAnyType())
    {
    }

    public CParamValueTimeValue(uint value) : base(value)
    {
    }

    /// <summary>
    /// Builds a new array with the bytes in reverse order and leaves the input unchanged. For
    /// example, {1,2,3,4} gives {4,3,2,1}, and an empty array gives an empty array.
    /// </summary>
    private byte[] RevertByteArray(byte[] ba)
    {
      var revertByteArray = new byte[ba.Length];
      int last = ba.Length;
      int higherBound = last - 1;
      for (int i = 0; i < last; i++)
      {
        revertByteArray[i] = ba[higherBound - i];
      }
      return revertByteArray;
    }

    #region IAttrValueTimeValue Members

    public TimeSpan GetTimeSpanValue()
    {
      return new TimeSpan();
    }

    public byte[] GetValueBytes()
    {
      // BitConverter gives bytes in machine order, so on a little-endian machine the reversal puts
      // the most significant byte first. Convert.ToUInt32 throws if the stored value is negative
      // or larger than UInt32.MaxValue.
      byte[] raw = BitConverter.GetBytes(Convert.ToUInt32(_value));
      return RevertByteArray(raw);
    }

    public void SetValueParts(Int64 NumberOfMillisecondsDiv32)
    {
    }

    public void GetValueParts(out Int64 NumberOfMillisecondsDiv32)
    {
      // The mask keeps only the low 32 bits. For example, an Int64 of -1 gives 4294967295. In the
      // other branch, Convert.ToUInt64 throws on a negative value.
      if (_value is Int64)
        NumberOfMillisecondsDiv32 = Convert.ToInt64(_value) & (Int64) UInt32.MaxValue;
      else
        NumberOfMillisecondsDiv32 = (Int64) Convert.ToUInt64(_value) & (Int64) UInt32.MaxValue;
    }

    #endregion
  }
}
