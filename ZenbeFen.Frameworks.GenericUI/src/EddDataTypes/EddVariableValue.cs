using System;

using ZenbeFen.Frameworks.GenericUI.EddEntities;

namespace ZenbeFen.Frameworks.GenericUI.EddDataTypes
{
    /// <summary>
    /// A variable's value: the native value with its EDD type and the date/time settings that its
    /// text form follows. Convert turns it into text and back.
    /// </summary>
    public interface IEddVariableValue : IComparable
    {
        object NativeValue { get; }
        IEddVariableType VariableType { get; }
        EddVariableTypeCode VariableTypeCode { get; }
        EddVariableValueFormatSettings FormatSettings { get; }
        IEddVariableValueConverter Convert { get; }
        bool CheckFormat(string format, object text, out string formatDescription);
        bool CheckRanges(IEddRangeInterval[] ranges);
    }

    /// <summary>
    /// Value ⇄ text conversions of one variable value (implemented by EddVariableValueConverter).
    /// </summary>
    public interface IEddVariableValueConverter
    {
        string ToString();
        string ToString(string ansicFormat);
        string ToString(IEddEnumItem[] enumItems);
        object ToNumeric();
        object ToFormattedNumeric(string ansicFormat);
        object ToFormattedNumeric(string ansicFormat, out string formattedValueText);
        object ToCompatibleValue(IEddEnumItem[] enumItems);
        DateTime ToDateTime();
        TimeSpan ToTimeSpan();
        IEddVariableValueConverter SetEntityCalculationCallback(IEddVariable eddVariable);
        IEddVariableValue ToNativeValue(object value, string format, IEddVariable eddVariable);
        IEddVariableValue ToNativeValue(object value, string format);
        IEddVariableValue ToNativeValue(string value, string format);
        IEddVariableValue ToNativeValue(DateTime value);
        IEddVariableValue ToNativeValue(TimeSpan value);
    }

    /// <summary>
    /// Converts between a variable's device value and the value it displays.
    /// </summary>
    public interface IEntityCalculationCallback
    {
        object ConvertToDisplayedValue(IEddVariable variable, object nativeValue);
        object ConvertFromDisplayedValue(IEddVariable variable, object displayedValue);
    }

    /// <summary>
    /// How the device's date and time values are read: in UTC or local time, which century a
    /// two-digit year is in, and which epoch a TIME_VALUE counts from.
    /// </summary>
    public sealed class EddVariableValueFormatSettings
    {
        public enum EddDateTimeKind { Local, Utc }

        /// <summary>IEC61158: the year byte counts from 1900; CurrentCentury: it is the year within the current century.</summary>
        public enum EddCenturyFormat { IEC61158, CurrentCentury, Current = CurrentCentury }

        /// <summary>The TIME_VALUE epoch: 1984-01-01 (May 2001 edition) or 1972-01-01 (2006 edition).</summary>
        public enum EddTimeValueDateFormat { IEC_61158_6_1_2006_06_01, IEC_61158_6_1_May_2001 }

        public static readonly EddVariableValueFormatSettings Default = new EddVariableValueFormatSettings(EddDateTimeKind.Local, EddCenturyFormat.IEC61158, EddTimeValueDateFormat.IEC_61158_6_1_2006_06_01);

        public EddVariableValueFormatSettings(EddDateTimeKind dateTimeKind, EddCenturyFormat centuryFormat, EddTimeValueDateFormat timeValueDateFormat)
        {
            _DateTimeKind = dateTimeKind;
            _CenturyFormat = centuryFormat;
            _TimeValueDateFormat = timeValueDateFormat;
        }

        public EddDateTimeKind DateTimeKind { get { return _DateTimeKind; } }
        public EddCenturyFormat CenturyFormat { get { return _CenturyFormat; } }
        public EddTimeValueDateFormat TimeValueDateFormat { get { return _TimeValueDateFormat; } }

        private readonly EddDateTimeKind _DateTimeKind;
        private readonly EddCenturyFormat _CenturyFormat;
        private readonly EddTimeValueDateFormat _TimeValueDateFormat;
    }
}
