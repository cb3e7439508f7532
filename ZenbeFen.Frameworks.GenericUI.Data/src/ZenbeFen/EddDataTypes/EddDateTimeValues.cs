/*
 * Converts the EDD date and time types between their packed device integers and .NET DateTime or
 * TimeSpan values, and between those values and text in the current culture. Each struct decodes
 * in one constructor, takes a .NET value in another, and packs back in ToUInt32 or ToUInt64; Parse
 * and ToString handle the text. EddDateTime and EddTimeValue also take format settings, which pick
 * the year base, the UTC handling and the time value epoch. EddTimeValue shows its date form
 * through EddDateTime.
 */
using System;
using System.Globalization;

using ZenbeFen.Frameworks.GenericUI.Core;
using ZenbeFen.Frameworks.GenericUI.EddDataTypes;

namespace ZenbeFen.EddDataTypes
{
    // The EDD date and time types in their device encodings, with their text in the current culture.

    /// <summary>DATE: three bytes day, month, year since 1900 (0x DD MM YY).</summary>
    public struct EddDate
    {
        public EddDate(uint encoded)
        {
            // The low byte is the year after 1900, byte 1 the month and byte 2 the day, so the
            // year byte covers 1900 to 2155. A zero month or day byte makes the DateTime
            // constructor throw.
            _Value = new DateTime(1900 + (int)(encoded & 0xFF), (int)((encoded >> 8) & 0xFF), (int)((encoded >> 16) & 0xFF));
        }

        public EddDate(DateTime value)
        {
            // Drops the time of day, so only the date is packed.
            _Value = value.Date;
        }

        public DateTime Value { get { return _Value; } }

        public uint ToUInt32()
        {
            // Packs back in the same layout; only years 1900 to 2155 fit in the low byte.
            return (uint)(_Value.Day << 16 | _Value.Month << 8 | (_Value.Year - 1900));
        }

        public static EddDate Parse(string text)
        {
            // Parse and ToString both use the current culture, so text round-trips only within one
            // culture.
            return new EddDate(DateTime.Parse(text, CultureInfo.CurrentCulture));
        }

        public override string ToString()
        {
            return _Value.ToString("d", CultureInfo.CurrentCulture);
        }

        private readonly DateTime _Value;
    }

    /// <summary>
    /// DATE_AND_TIME: seven bytes milliseconds of the minute (2), minute, hour, day, month, year;
    /// the year byte counts from 1900 (IEC 61158) or from the current century. A device in UTC is
    /// shown in local time.
    /// </summary>
    public struct EddDateTime
    {
        public EddDateTime(ulong encoded, EddVariableValueFormatSettings settings)
        {
            _Settings = settings ?? EddVariableValueFormatSettings.Default;
            // The year byte is added to 1900, or to the first year of the current century by the
            // clock. For example, a byte of 25 gives 1925 with the 1900 base.
            int year = (int)(encoded & 0xFF) + (_Settings.CenturyFormat == EddVariableValueFormatSettings.EddCenturyFormat.CurrentCentury ? DateTime.Now.Year / 100 * 100 : 1900);
            // Bits 40 to 55 hold the milliseconds of the minute, split below into seconds and
            // milliseconds: 59999 gives 59 s and 999 ms.
            int milliseconds = (int)((encoded >> 40) & 0xFFFF);
            // The masks keep five bits of the day and hour bytes and six bits of the minute byte,
            // so the upper bits of those bytes are ignored.
            DateTime value = new DateTime(year, (int)((encoded >> 8) & 0xFF), (int)((encoded >> 16) & 0x1F),
                (int)((encoded >> 24) & 0x1F), (int)((encoded >> 32) & 0x3F), milliseconds / 1000, milliseconds % 1000,
                IsUtc(_Settings) ? DateTimeKind.Utc : DateTimeKind.Local);
            // A UTC device value is converted to local time here, so Value is local in both modes.
            _Value = IsUtc(_Settings) ? value.ToLocalTime() : value;
        }

        public EddDateTime(DateTime value, EddVariableValueFormatSettings settings)
        {
            _Settings = settings ?? EddVariableValueFormatSettings.Default;
            _Value = value;
        }

        /// <summary>The local date and time.</summary>
        public DateTime Value { get { return _Value; } }

        public ulong ToUInt64()
        {
            // In UTC mode the value goes through ToUniversalTime before packing, undoing the
            // constructor's conversion.
            DateTime device = IsUtc(_Settings) ? _Value.ToUniversalTime() : _Value;
            // With the current-century setting, the base comes from the value's own year, not from
            // the clock; a year of 2025 packs as 25.
            int yearBase = _Settings.CenturyFormat == EddVariableValueFormatSettings.EddCenturyFormat.CurrentCentury ? device.Year / 100 * 100 : 1900;
            ulong milliseconds = (ulong)(device.Second * 1000 + device.Millisecond);
            return milliseconds << 40 | (ulong)device.Minute << 32 | (ulong)device.Hour << 24 | (ulong)device.Day << 16
                | (ulong)device.Month << 8 | (ulong)(device.Year - yearBase);
        }

        public static EddDateTime Parse(string text, EddVariableValueFormatSettings settings)
        {
            return new EddDateTime(DateTime.Parse(text, CultureInfo.CurrentCulture), settings);
        }

        public override string ToString()
        {
            return _Value.ToString("G", CultureInfo.CurrentCulture);
        }

        private static bool IsUtc(EddVariableValueFormatSettings settings)
        {
            return settings.DateTimeKind == EddVariableValueFormatSettings.EddDateTimeKind.Utc;
        }

        private readonly DateTime _Value;
        private readonly EddVariableValueFormatSettings _Settings;
    }

    /// <summary>TIME: milliseconds since midnight (4 bytes) and days since 1984-01-01 (2 bytes).</summary>
    public struct EddTime
    {
        public static readonly DateTime Epoch = new DateTime(1984, 1, 1);

        public EddTime(ulong encoded)
        {
            // The low 16 bits count days from Epoch and the bits above count milliseconds, so both
            // the date and the time of day come back.
            _Value = Epoch.AddDays(encoded & 0xFFFF).AddMilliseconds(encoded >> 16);
        }

        public EddTime(DateTime value)
        {
            _Value = value;
        }

        public DateTime Value { get { return _Value; } }

        public ulong ToUInt64()
        {
            // The cast cuts off fractions of a millisecond; the day count goes into the low 16
            // bits.
            return (ulong)_Value.TimeOfDay.TotalMilliseconds << 16 | (ulong)(_Value.Date - Epoch).Days;
        }

        public static EddTime Parse(string text)
        {
            return new EddTime(DateTime.Parse(text, CultureInfo.CurrentCulture));
        }

        public override string ToString()
        {
            return _Value.ToString("G", CultureInfo.CurrentCulture);
        }

        private readonly DateTime _Value;
    }

    /// <summary>DURATION (time difference): milliseconds (4 bytes) and days (2 bytes).</summary>
    public struct EddDuration
    {
        public EddDuration(ulong encoded)
        {
            // Same layout as EddTime but with no epoch: days in the low 16 bits, milliseconds
            // above them.
            _Value = TimeSpan.FromDays(encoded & 0xFFFF) + TimeSpan.FromMilliseconds(encoded >> 16);
        }

        public EddDuration(TimeSpan value)
        {
            _Value = value;
        }

        public TimeSpan Value { get { return _Value; } }

        public ulong ToUInt64()
        {
            // Splits off the whole days. For example, 1 day 2 hours leaves 7,200,000 ms and packs
            // as 7200000 << 16 | 1.
            TimeSpan dayPart = _Value - TimeSpan.FromDays(_Value.Days);
            return (ulong)dayPart.TotalMilliseconds << 16 | (ulong)_Value.Days;
        }

        public static EddDuration Parse(string text)
        {
            // Parses with the current culture, while ToString uses TimeSpan's culture-invariant
            // constant format.
            return new EddDuration(TimeSpan.Parse(text, CultureInfo.CurrentCulture));
        }

        public override string ToString()
        {
            return _Value.ToString();
        }

        private readonly TimeSpan _Value;
    }

    /// <summary>
    /// TIME_VALUE: an 8-byte count of 1/32 ms since the epoch of the settings (a date and time), or
    /// another count (4 bytes, a float) shown through the variable's format.
    /// </summary>
    public struct EddTimeValue
    {
        public enum TimeValueSubType { Other, DateAndTime }

        public EddTimeValue(object value)
        {
            _Value = value;
        }

        public object Value { get { return _Value; } }

        public TimeValueSubType SubType
        {
            // The subtype comes from the CLR type of the stored value, not from settings: only
            // long or ulong count as a date and time.
            get { return _Value is ulong || _Value is long ? TimeValueSubType.DateAndTime : TimeValueSubType.Other; }
        }

        public static DateTime GetEpoch(EddVariableValueFormatSettings settings)
        {
            // The IEC 61158 setting selects the 1984 epoch; any other setting, or null settings,
            // selects 1972.
            return settings != null && settings.TimeValueDateFormat == EddVariableValueFormatSettings.EddTimeValueDateFormat.IEC_61158_6_1_May_2001
                ? new DateTime(1984, 1, 1) : new DateTime(1972, 1, 1);
        }

        public string ToString(EddVariableValueFormatSettings settings)
        {
            return ToString(null, settings);
        }

        public string ToString(string ansicFormat, EddVariableValueFormatSettings settings)
        {
            if (SubType == TimeValueSubType.DateAndTime)
            {
                // TicksPerMillisecond / 32 is integer division and gives 312 ticks per count, so
                // 32 counts add 9984 ticks. The result goes through EddDateTime with no UTC
                // conversion and is shown in the current culture.
                DateTime value = GetEpoch(settings).AddTicks(Convert.ToInt64(_Value) * (TimeSpan.TicksPerMillisecond / 32));
                return new EddDateTime(value, settings).ToString();
            }
            // Without a format, the value gets current-culture text; otherwise
            // GuiHelper.SinglePrintf formats it with the C-style format.
            return GuiHelper.IsNullOrEmptyString(ansicFormat) ? Convert.ToString(_Value, CultureInfo.CurrentCulture) : GuiHelper.SinglePrintf(ansicFormat, _Value);
        }

        public static EddTimeValue Parse(string text, TimeValueSubType subType, string format, EddVariableValueFormatSettings settings)
        {
            if (subType == TimeValueSubType.DateAndTime)
            {
                DateTime value = DateTime.Parse(text, CultureInfo.CurrentCulture);
                // The reverse of ToString: the ticks since the epoch are divided by 312 and stored
                // as ulong, which gives the DateAndTime subtype again.
                return new EddTimeValue((ulong)((value - GetEpoch(settings)).Ticks / (TimeSpan.TicksPerMillisecond / 32)));
            }
            // The other subtype is always stored as a double, whatever the format is.
            return new EddTimeValue(double.Parse(text, CultureInfo.CurrentCulture));
        }

        public override string ToString()
        {
            // With no settings, the 1972 epoch and the default date and time settings apply.
            return ToString(null, null);
        }

        private readonly object _Value;
    }
}
