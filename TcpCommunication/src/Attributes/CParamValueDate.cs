using System;

using Types;

namespace TcpCommunication.Attributes
{
    /*
    /// This type represents a calendar date. The implementation is as a
    /// packed 32-bit integer field. This packing is as follows:
    /// { F_UInt1 D, F_UInt2 M, F_UInt2 Y };
    /// 
    /// Y is the number of years that have passed since 1900.
    /// 1900 would be represented as Y = 00. The year 2000 would be Y = 100.
    /// D and M are values corresponding to a day and month, respectively.
    */
    [Serializable]
    public class CParamValueDate : CAttrValueSingleValueBase, IParamValueDate
    {
        /// <summary>
        /// Years are packed as an offset from 1900.
        /// </summary>
        const int _ciYear1900 = 1900;
        const int _ciDayShift = 16;
        const int _ciMonthShift = 8;
        /// <summary>
        /// Packed layout: year in bits 0-7, month in bits 8-15, day in bits 16-23.
        /// </summary>
        const int _ciItemShift = 8;
        const int _ciItemMask = 0xFF;

        public CParamValueDate(IParamValueDate value)
            : base(0)
        {
            // Any failure while reading the driver value falls back to 1 January 1900.
            try
            {
                _value = value.GetDateValue();
            }
            catch
            {
                _value = new DateTime(_ciYear1900, 1, 1);
            }
        }

        /// <summary>
        /// Takes .NET DateTime ticks.
        /// </summary>
        public CParamValueDate(long dateTimeTicks)
            : base(0)
        {
            _value = new DateTime(dateTimeTicks);
        }
        #region IParamValueDate Members

        public DateTime GetDateValue()
        {
            return (DateTime)_value;
        }

        /// <summary>
        /// The bytes are day, month and years since 1900, in the order the driver's date value
        /// gives them.
        /// </summary>
        public byte[] GetValueBytes()
        {
            byte day, month, year;
            GetValueParts(out day, out month, out year);
            return new byte[] { day, month, year };
        }

        public void SetValueParts(byte dayOfMonth, byte month, byte yearsSince1900)
        {
            // Throws when the parts do not form a valid date, e.g. month 13.
            _value = new DateTime(yearsSince1900 + _ciYear1900, month, dayOfMonth);
        }

        public void GetValueParts(out byte dayOfMonth, out byte month, out byte yearsSince1900)
        {
            dayOfMonth = (byte)(((DateTime)_value).Day);
            month = (byte)(((DateTime)_value).Month);
            // Years outside 1900 to 2155 wrap through the 8-bit mask, e.g. 2160 gives 260 & 0xFF =
            // 4.
            yearsSince1900 = (byte)((((DateTime)_value).Year - _ciYear1900) & _ciItemMask);
        }

        public override ValueType GetValueAnyType()
        {
            uint dayMonthYear;
            byte day, month, year;

            GetValueParts(out day, out month, out year);
            // E.g. 15 March 2024 gives year 124, month 3, day 15: 124 | (3 << 8) | (15 << 16) =
            // 983932.
            dayMonthYear = ((uint)year | ((uint)month << _ciMonthShift) | ((uint)day << _ciDayShift));
            return dayMonthYear;
        }

        public override string GetValueString()
        {
            // The string is the packed number, not a formatted date.
            return GetValueAnyType().ToString();
        }
        #endregion
    }
}
