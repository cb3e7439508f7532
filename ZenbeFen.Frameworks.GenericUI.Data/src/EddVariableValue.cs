/*
 * Holds one EDD variable value as an unchanging triple of native object, EDD type and format
 * settings, and derives from them the value code and the checks the UI needs. The constructor
 * replaces a null type or null settings with the Unknown and Default instances, so the members
 * read the fields without null checks. Text conversion goes to a converter built over this
 * instance, which CheckFormat and ToString both use. CheckRanges hands the native value to each
 * range, and CompareTo orders by type first, then by native value.
 */
using System;

using ZenbeFen.Frameworks.GenericUI.EddDataTypes;

namespace ZenbeFen.Frameworks.GenericUI.Data.EddDataTypes
{
    /// <summary>
    /// A variable's value: its native value, EDD type and date/time settings. VariableTypeCode is
    /// the value code (Vt*) that the type and the native value's CLR type give together; Convert
    /// turns the value into text and back.
    /// </summary>
    public class EddVariableValue : IEddVariableValue
    {
        /// <summary>
        /// Shared placeholder with no native value. Its VariableTypeCode falls through to VtNone,
        /// because Unknown matches no case and null matches no CLR type.
        /// </summary>
        public static readonly EddVariableValue Empty = new EddVariableValue(null, EddVariableType.Unknown, EddVariableValueFormatSettings.Default);

        public EddVariableValue(object nativeValue, IEddVariableType variableType, EddVariableValueFormatSettings formatSettings)
        {
            _NativeValue = nativeValue;
            _VariableType = variableType ?? EddVariableType.Unknown;
            _FormatSettings = formatSettings ?? EddVariableValueFormatSettings.Default;
        }

        public object NativeValue { get { return _NativeValue; } }
        public IEddVariableType VariableType { get { return _VariableType; } }
        public EddVariableValueFormatSettings FormatSettings { get { return _FormatSettings; } }

        /// <summary>
        /// A new converter wraps this instance on every read, so it always sees the current fields
        /// and keeps no state between calls.
        /// </summary>
        public IEddVariableValueConverter Convert
        {
            get { return new EddVariableValueConverter(this); }
        }

        /// <summary>
        /// The EDD type picks the code first, and for the integer families the native CLR type also
        /// picks the width. For example, an Integer type holding 5L gives VtINT64, and holding 5
        /// gives VtINT32.
        /// </summary>
        public EddVariableTypeCode VariableTypeCode
        {
            get
            {
                // Only long and ulong count as wide; byte, short and int native values stay on the
                // 32-bit codes.
                bool wide = _NativeValue is long || _NativeValue is ulong;
                switch (_VariableType.TypeCode)
                {
                    case EddVariableTypeCode.Integer:
                    case EddVariableTypeCode.ScaledInteger: return wide ? EddVariableTypeCode.VtINT64 : EddVariableTypeCode.VtINT32;
                    case EddVariableTypeCode.UnsignedInteger:
                    case EddVariableTypeCode.ScaledUnsignedInteger: return wide ? EddVariableTypeCode.VtUInt64 : EddVariableTypeCode.VtUInt32;
                    case EddVariableTypeCode.Float: return EddVariableTypeCode.VtFloat;
                    case EddVariableTypeCode.Double: return EddVariableTypeCode.VtDouble;
                    case EddVariableTypeCode.KFloat32: return EddVariableTypeCode.VtKSingle;
                    case EddVariableTypeCode.KFloat64: return EddVariableTypeCode.VtKFloat;
                    case EddVariableTypeCode.Enumerated: return EddVariableTypeCode.VtEnum;
                    case EddVariableTypeCode.BitEnumerated: return EddVariableTypeCode.VtBitEnum;
                    case EddVariableTypeCode.Index: return EddVariableTypeCode.VtIndex;
                    case EddVariableTypeCode.Date: return EddVariableTypeCode.VtDate;
                    case EddVariableTypeCode.DateTime: return EddVariableTypeCode.VtDateTime;
                    case EddVariableTypeCode.Time: return EddVariableTypeCode.VtTime;
                    case EddVariableTypeCode.Duration: return EddVariableTypeCode.VtDuration;
                    case EddVariableTypeCode.TimeValue: return EddVariableTypeCode.VtTimeValue;
                    case EddVariableTypeCode.String: return EddVariableTypeCode.VtString;
                    case EddVariableTypeCode.Password: return EddVariableTypeCode.VtPasswordAscii;
                    case EddVariableTypeCode.Bitstring: return EddVariableTypeCode.VtBlob;
                    case EddVariableTypeCode.IP4Address: return EddVariableTypeCode.VtIP4Address;
                }
                // No type yet: the native value's CLR type decides.
                if (_NativeValue is double) return EddVariableTypeCode.VtDouble;
                if (_NativeValue is float) return EddVariableTypeCode.VtFloat;
                if (_NativeValue is string) return EddVariableTypeCode.VtString;
                // Smaller signed types map to the 32-bit signed code and smaller unsigned types to
                // the 32-bit unsigned code. A null or any other type ends at VtNone.
                if (_NativeValue is sbyte || _NativeValue is short || _NativeValue is int) return EddVariableTypeCode.VtINT32;
                if (_NativeValue is byte || _NativeValue is ushort || _NativeValue is uint) return EddVariableTypeCode.VtUInt32;
                if (_NativeValue is long) return EddVariableTypeCode.VtINT64;
                if (_NativeValue is ulong) return EddVariableTypeCode.VtUInt64;
                return EddVariableTypeCode.VtNone;
            }
        }

        /// <summary>Whether the text reads as a value of this variable with the format (which describes the expected form).</summary>
        public bool CheckFormat(string format, object text, out string formatDescription)
        {
            // The format itself is handed back as the description, whether or not the text parses.
            formatDescription = format;
            // Success means only that ToNativeValue did not throw. The parsed value is discarded,
            // and an exception of any type counts as a failed format.
            try
            {
                Convert.ToNativeValue(text, format);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>Whether the value lies in one of the ranges (no ranges: any value).</summary>
        public bool CheckRanges(IEddRangeInterval[] ranges)
        {
            // Null or empty ranges put no limit on the value.
            if (ranges == null || ranges.Length == 0)
            {
                return true;
            }
            // Ranges are alternatives: the first one that holds the value ends the search.
            foreach (IEddRangeInterval range in ranges)
            {
                if (range.IsValueInRange(_NativeValue))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Another IEddVariableValue sorts by type, then by native value. Anything else, including
        /// null, makes this value sort after it, with result 1.
        /// </summary>
        public int CompareTo(object obj)
        {
            IEddVariableValue other = obj as IEddVariableValue;
            if (other == null)
            {
                return 1;
            }
            if (_VariableType.CompareTo(other.VariableType) != 0)
            {
                return _VariableType.CompareTo(other.VariableType);
            }
            // Equal native values give 0. Otherwise the invariant-culture texts plus the CLR type
            // names are compared ordinally, and OR with 1 keeps the sign but turns a 0 into 1, so
            // values that are not Equals never compare as 0. For example, int 5 and long 5 compare
            // "5|Int32" with "5|Int64" and give a negative result.
            return Equals(_NativeValue, other.NativeValue) ? 0 : string.CompareOrdinal(
                System.Convert.ToString(_NativeValue, System.Globalization.CultureInfo.InvariantCulture) + "|" + (_NativeValue == null ? null : _NativeValue.GetType().Name),
                System.Convert.ToString(other.NativeValue, System.Globalization.CultureInfo.InvariantCulture) + "|" + (other.NativeValue == null ? null : other.NativeValue.GetType().Name)) | 1;
        }

        public override string ToString()
        {
            // Delegates to the converter, so ToString and the checks share the same conversion
            // rules.
            return Convert.ToString();
        }

        private readonly object _NativeValue;
        private readonly IEddVariableType _VariableType;
        private readonly EddVariableValueFormatSettings _FormatSettings;
    }
}
