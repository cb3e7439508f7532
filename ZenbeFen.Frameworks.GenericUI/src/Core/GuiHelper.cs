/*
 * Collects shared helpers: string and number tests, posting calls to the GUI thread, turning
 * language ids into cultures, logging, and a small C printf engine. SinglePrintf scans the format
 * once and copies literal text. For the one conversion it reads flags, width, precision and length
 * letters, then Convert renders the value and Pad fits it to the width. Convert uses the invariant
 * culture throughout, so the output never depends on the machine's locale.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Text;

using CoDIA.Infrastructure.Logging;

namespace ZenbeFen.Frameworks.GenericUI.Core
{
    /// <summary>
    /// A call without arguments, marshalled to the GUI thread.
    /// </summary>
    public delegate void GuiMethodInvoker();

    /// <summary>
    /// Helpers shared by the framework's layers.
    /// </summary>
    public static class GuiHelper
    {
        public static bool IsNullOrEmptyString(string value)
        {
            return string.IsNullOrEmpty(value);
        }

        /// <summary>Whether every character of the text is a 7-bit ASCII character.</summary>
        public static bool IsAsciiString(string value)
        {
            foreach (char c in value ?? string.Empty)
            {
                if (c > 0x7f)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>Compares two numbers of any numeric type by their value.</summary>
        public static int CompareNumerics(object first, object second)
        {
            // Two integers are compared as decimal, which holds every long and ulong exactly. Huge
            // values that a double would round to the same number therefore still compare as
            // different.
            if (IsInteger(first) && IsInteger(second))
            {
                return System.Convert.ToDecimal(first).CompareTo(System.Convert.ToDecimal(second));
            }
            return System.Convert.ToDouble(first).CompareTo(System.Convert.ToDouble(second));
        }

        public static bool IsInteger(object value)
        {
            return value is sbyte || value is byte || value is short || value is ushort
                || value is int || value is uint || value is long || value is ulong;
        }

        public static bool IsNumeric(object value)
        {
            return IsInteger(value) || value is float || value is double || value is decimal;
        }

        /// <summary>
        /// Hands the call to the synchronizing object's thread when the caller is on another one.
        /// Returns true when the call was posted there (the caller then does nothing more), false
        /// when there is no synchronizing object or the caller is already on its thread.
        /// </summary>
        public static bool SafeBeginInvoke(ISynchronizeInvoke synchronizingObject, Delegate method, params object[] args)
        {
            if (synchronizingObject == null || !synchronizingObject.InvokeRequired)
            {
                return false;
            }
            // BeginInvoke does not wait, so when this returns true the method may not have started
            // yet.
            synchronizingObject.BeginInvoke(method, args);
            return true;
        }

        /// <summary>
        /// The culture of a language identifier given as a name ("de-DE") or an LCID ("1031");
        /// the current UI culture when the identifier is empty or unknown.
        /// </summary>
        public static CultureInfo ConvertLanguageIdToCultureInfo(string languageId)
        {
            try
            {
                int lcid;
                // An id made only of digits is read as an LCID first, so "1031" never reaches the
                // lookup by name.
                if (int.TryParse(languageId, out lcid))
                {
                    return new CultureInfo(lcid);
                }
                if (!IsNullOrEmptyString(languageId))
                {
                    return new CultureInfo(languageId);
                }
            }
            catch (ArgumentException ex)
            {
                // An unknown LCID or name throws an ArgumentException, or
                // CultureNotFoundException, which derives from it. The failure is logged, and the
                // method falls through to the current UI culture.
                Log.Warn(typeof(GuiHelper).Name, "Unknown language identifier " + languageId, ex);
            }
            return CultureInfo.CurrentUICulture;
        }

        public static void LogUnexpectedFinalizerWarning(object instance)
        {
            Log.Warn(instance, string.Format("{0} was finalized without being disposed.", instance.GetType()));
        }

        /// <summary>
        /// Formats one value with a C printf format: literal text around a single conversion
        /// %[flags][width][.precision][h|l|ll|L]{d,i,u,o,x,X,f,F,e,E,g,G,c,s}, and "%%". Without a
        /// format (a variable whose description gives none) the value is shown in its plain form.
        /// </summary>
        public static string SinglePrintf(string format, object value)
        {
            if (string.IsNullOrEmpty(format))
            {
                // With a null or empty format the value's invariant string is returned, for
                // example 1.5 gives "1.5".
                return System.Convert.ToString(value, CultureInfo.InvariantCulture);
            }
            StringBuilder result = new StringBuilder();
            int i = 0;
            while (i < format.Length)
            {
                char c = format[i++];
                if (c != '%')
                {
                    result.Append(c);
                    continue;
                }
                if (i < format.Length && format[i] == '%')
                {
                    result.Append('%');
                    i++;
                    continue;
                }
                string flags = string.Empty;
                while (i < format.Length && "-+ #0".IndexOf(format[i]) >= 0)
                {
                    flags += format[i++];
                }
                int width = ReadNumber(format, ref i);
                int precision = -1;
                if (i < format.Length && format[i] == '.')
                {
                    i++;
                    // A bare "." with no digits gets -1 from ReadNumber, clamped to 0, so "%.f"
                    // means precision zero as in C.
                    precision = Math.Max(0, ReadNumber(format, ref i));
                }
                // Length modifiers such as l or ll are skipped, because the value's own .NET type
                // decides how it is converted.
                while (i < format.Length && "hlLqjzt".IndexOf(format[i]) >= 0)
                {
                    i++;
                }
                if (i >= format.Length)
                {
                    throw new FormatException("Incomplete printf conversion in " + format);
                }
                // Example: "%-6.2f|" with 3.14159 gives flags "-", width 6 and precision 2. That
                // yields the text "3.14", padded on the right to "3.14  |".
                result.Append(Pad(Convert(format[i++], flags, precision, value), flags, width));
            }
            return result.ToString();
        }

        private static int ReadNumber(string format, ref int i)
        {
            int start = i;
            while (i < format.Length && char.IsDigit(format[i]))
            {
                i++;
            }
            // Returns -1 when there is no digit. Pad treats that as no width, because every text
            // length is at least 0.
            return i == start ? -1 : int.Parse(format.Substring(start, i - start), CultureInfo.InvariantCulture);
        }

        private static string Convert(char conversion, string flags, int precision, object value)
        {
            CultureInfo ci = CultureInfo.InvariantCulture;
            string text;
            switch (conversion)
            {
                case 'd':
                case 'i':
                    // Integers are rounded as decimal with banker's rounding, so %d of 2.5 prints
                    // 2. A negative value is printed as sign plus magnitude.
                    decimal n = Math.Round(System.Convert.ToDecimal(value, ci));
                    // Precision sets a minimum digit count after the sign: %.3d of -7 gives
                    // "-007".
                    return Sign(n < 0, flags) + ZeroExtend(Math.Abs(n).ToString(ci), precision);
                case 'u':
                    return ZeroExtend(ToUnsigned(value).ToString(ci), precision);
                case 'o':
                    // Octal is printed through long, whose bit pattern matches the ulong, so
                    // values above long.MaxValue still come out as their unsigned octal digits.
                    return ZeroExtend(System.Convert.ToString((long)ToUnsigned(value), 8), precision);
                case 'x':
                case 'X':
                    text = ZeroExtend(ToUnsigned(value).ToString(conversion == 'x' ? "x" : "X", ci), precision);
                    // The # flag adds 0x or 0X except for zero: %#x of 255 gives "0xff".
                    return flags.IndexOf('#') >= 0 && text != "0" ? "0" + conversion + text : text;
                case 'c':
                    // A string yields its first character, and a number is taken as a character
                    // code, so 65 gives "A".
                    return value is string ? ((string)value).Substring(0, 1) : ((char)System.Convert.ToInt32(value, ci)).ToString();
                case 's':
                    text = System.Convert.ToString(value, ci);
                    // Precision cuts strings short: %.3s of "abcdef" gives "abc".
                    return precision >= 0 && precision < text.Length ? text.Substring(0, precision) : text;
            }
            // Every letter not handled above is read as a floating conversion, so the value is
            // taken as a double first. An unknown letter reaches the default case of the switch
            // below.
            double d = System.Convert.ToDouble(value, ci);
            if (double.IsNaN(d) || double.IsInfinity(d))
            {
                text = double.IsNaN(d) ? "nan" : "inf";
                // NaN and infinity print as nan and inf, or NAN and INF for upper-case letters,
                // and ignore precision. Negative infinity keeps its minus sign.
                return Sign(d < 0, flags) + (char.IsUpper(conversion) ? text.ToUpperInvariant() : text);
            }
            if (precision < 0)
            {
                precision = 6;
            }
            double a = Math.Abs(d);
            switch (conversion)
            {
                case 'f':
                case 'F':
                    text = a.ToString("F" + precision, ci);
                    break;
                case 'e':
                case 'E':
                    text = Exponential(a, precision, conversion);
                    break;
                case 'g':
                case 'G':
                    int p = precision == 0 ? 1 : precision;
                    // %g first rounds to p significant digits, so the exponent test sees the
                    // rounded value. For example, 9.9999996 with p 6 rounds to 10, its exponent is
                    // 1, and the output is "10".
                    double rounded = double.Parse(a.ToString("e" + (p - 1), ci), ci);
                    int exponent = rounded == 0 ? 0 : (int)Math.Floor(Math.Log10(rounded));
                    // Exponential form is used below 1e-4 or from 10^p upwards; otherwise fixed
                    // form keeps p significant digits. For example, 123.456 with p 6 uses F3 and
                    // gives "123.456".
                    text = exponent < -4 || exponent >= p
                        ? Exponential(a, p - 1, conversion == 'g' ? 'e' : 'E')
                        : a.ToString("F" + Math.Max(0, p - 1 - exponent), ci);
                    if (flags.IndexOf('#') < 0)
                    {
                        // Without #, trailing zeros and a bare point are removed from the mantissa
                        // only, so 1.50000e+10 becomes 1.5e+10.
                        text = TrimZeros(text);
                    }
                    break;
                default:
                    throw new FormatException("Unsupported printf conversion %" + conversion);
            }
            // The 1 / d test catches negative zero, which d < 0 misses, so %f of -0.0 prints
            // "-0.000000".
            return Sign(d < 0 || (d == 0 && 1 / d < 0), flags) + text;
        }

        private static string Exponential(double a, int precision, char e)
        {
            string text = a.ToString((e == 'e' ? "e" : "E") + precision, CultureInfo.InvariantCulture);
            // .NET prints three exponent digits ("e+005"), C prints at least two ("e+05").
            int at = text.IndexOfAny(new char[] { 'e', 'E' });
            // The letter and sign are skipped, leading zeros are dropped and at least two digits
            // are kept. So "e+005" becomes "e+05", and "e+123" stays as it is.
            string digits = text.Substring(at + 2).TrimStart('0').PadLeft(2, '0');
            return text.Substring(0, at + 2) + digits;
        }

        private static string TrimZeros(string text)
        {
            int at = text.IndexOfAny(new char[] { 'e', 'E' });
            string mantissa = at < 0 ? text : text.Substring(0, at);
            if (mantissa.IndexOf('.') >= 0)
            {
                mantissa = mantissa.TrimEnd('0').TrimEnd('.');
            }
            return at < 0 ? mantissa : mantissa + text.Substring(at);
        }

        private static ulong ToUnsigned(object value)
        {
            if (value is float || value is double || value is decimal)
            {
                // Floating values are rounded and cast through long without overflow checks, so
                // -1.0 becomes ulong.MaxValue.
                return unchecked((ulong)System.Convert.ToInt64(Math.Round(System.Convert.ToDouble(value, CultureInfo.InvariantCulture))));
            }
            if (value is sbyte || value is short || value is int || value is long)
            {
                long l = System.Convert.ToInt64(value, CultureInfo.InvariantCulture);
                // A negative signed value keeps only its own type's width of two's-complement
                // bits: int -1 gives 0xFFFFFFFF, and sbyte -1 gives 0xFF.
                return l >= 0 ? (ulong)l : unchecked((ulong)l) & (value is sbyte ? 0xFFUL : value is short ? 0xFFFFUL : value is int ? 0xFFFFFFFFUL : ulong.MaxValue);
            }
            return System.Convert.ToUInt64(value, CultureInfo.InvariantCulture);
        }

        private static string ZeroExtend(string digits, int precision)
        {
            return precision > digits.Length ? digits.PadLeft(precision, '0') : digits;
        }

        private static string Sign(bool negative, string flags)
        {
            return negative ? "-" : flags.IndexOf('+') >= 0 ? "+" : flags.IndexOf(' ') >= 0 ? " " : string.Empty;
        }

        private static string Pad(string text, string flags, int width)
        {
            if (text.Length >= width)
            {
                return text;
            }
            if (flags.IndexOf('-') >= 0)
            {
                return text.PadRight(width);
            }
            // The 0 flag pads after the sign only for text that ends in a digit or contains a
            // point. Text such as "nan" or "inf" falls through to padding with spaces.
            if (flags.IndexOf('0') >= 0 && text.Length > 0 && (char.IsDigit(text[text.Length - 1]) || text.IndexOf('.') >= 0))
            {
                int signLength = text.Length > 0 && "+- ".IndexOf(text[0]) >= 0 ? 1 : 0;
                // Example: %08.2f of -3.14159 gives the text "-3.14" with a sign length of 1,
                // padded to "-0003.14".
                return text.Substring(0, signLength) + text.Substring(signLength).PadLeft(width - signLength, '0');
            }
            return text.PadLeft(width);
        }
    }

    /// <summary>
    /// The last resort for an exception that nothing can handle: it is logged as fatal.
    /// </summary>
    /// <summary>String helpers as extension methods.</summary>
    public static class StringExtensions
    {
        public static bool IsNullOrEmptyString(this string value)
        {
            return GuiHelper.IsNullOrEmptyString(value);
        }
    }

    public static class ErrorHelper
    {
        public static void UnrecoverableError(object source, Exception exception)
        {
            // The message goes into the log text and the exception is attached, so both the
            // summary and the stack trace reach the log.
            Log.Fatal(source, "Unrecoverable error: " + exception.Message, exception);
        }
    }

    /// <summary>
    /// An object that tells whether it is disposed.
    /// </summary>
    public interface IDisposedProperty
    {
        bool IsDisposed { get; }
    }
}
