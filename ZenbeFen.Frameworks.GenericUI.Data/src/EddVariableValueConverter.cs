/*
 * Converts one wrapped EDD variable value between its native form and what the UI shows or
 * accepts: printf-formatted strings, enum and flag labels, plain or rounded numbers, DateTime and
 * TimeSpan, and back from user input to a new IEddVariableValue. Each public method passes the
 * wrapped NativeValue to a protected virtual overload, so subclasses can replace single
 * conversions. The type code of the wrapped value picks the branch when formatting, labelling,
 * rounding or parsing, so input is parsed according to the type of the value the converter was
 * built around. An optional entity calculation callback adjusts the native value before it is
 * displayed and after input is parsed. The static symbols for infinities, NaN, passwords and flag
 * separators are written on output and read back on input, and are shared by all instances.
 */
using System;
using System.Collections;
using System.Text;
using System.Text.RegularExpressions;

using CoDIA.Infrastructure.DesignByContract;
using CoDIA.Infrastructure.Logging;

using System.Globalization;
using ZenbeFen.EddCustomStyle;
using ZenbeFen.Frameworks.GenericUI;
using ZenbeFen.Frameworks.GenericUI.Core;
using ZenbeFen.Frameworks.GenericUI.EddDataTypes;
using ZenbeFen.Frameworks.GenericUI.EddEntities;
using ZenbeFen.Frameworks.GenericUI.Data.EddEntities;

using EddDate = ZenbeFen.EddDataTypes.EddDate;
using EddDateTime = ZenbeFen.EddDataTypes.EddDateTime;
using EddDuration = ZenbeFen.EddDataTypes.EddDuration;
using EddTime = ZenbeFen.EddDataTypes.EddTime;
using EddTimeValue = ZenbeFen.EddDataTypes.EddTimeValue;

namespace ZenbeFen.Frameworks.GenericUI.Data.EddDataTypes
{
	public class EddVariableValueConverter : IEddVariableValueConverter
	{
		/// <summary>
		/// Holds a float together with the number of decimal digits that were typed, so the value
		/// can be shown again with the same precision.
		/// </summary>
		public struct GuiKFloat32
		{
			private readonly float _Value;
			private readonly byte _Precision;

			public GuiKFloat32(float value, byte precision)
			{
				_Value = value;
				// Precision is clamped to 99, e.g. 150 becomes 99, which keeps the "%.Nf" and "fN"
				// format strings to at most two digits.
				_Precision = precision > 99 ? (byte)99 : precision;
			}

			/// <summary>
			/// Parses as a double first so the digit counting in GuiKFloat64.Parse is shared, then
			/// narrows the result to float.
			/// </summary>
			public static GuiKFloat32 Parse(string value)
			{
				GuiKFloat64 floatValue = GuiKFloat64.Parse(value);
				return new GuiKFloat32(Convert.ToSingle(floatValue.Value), floatValue.Precision);
			}

			/// <summary>
			/// The parsed number is divided by scalingFactor, but the precision still comes from
			/// the typed text, e.g. "12.50" with factor 10 gives 1.25f with precision 2.
			/// </summary>
			public static GuiKFloat32 Parse(string value, double scalingFactor)
			{
				GuiKFloat64 floatValue = GuiKFloat64.Parse(value);
				return new GuiKFloat32(Convert.ToSingle(floatValue.Value / scalingFactor), floatValue.Precision);
			}

			public float Value
			{
				get { return _Value; }
			}

			public byte Precision
			{
				get { return _Precision; }
			}

			/// <summary>
			/// Builds a C printf format from the stored precision, e.g. precision 3 gives "%.3f";
			/// ToString(string, object) uses it in place of the caller's format.
			/// </summary>
			public string GetANSICprintfFormatString()
			{
				return string.Format("%.{0}f", Precision);
			}

			public override string ToString()
			{
				// Uses the .NET fixed-point format with the current culture, e.g. 1.5 with
				// precision 3 gives "1.500".
				return Value.ToString(string.Format("f{0}", Precision));
			}
		}

		/// <summary>
		/// Holds a double together with the number of decimal digits that were typed when it was
		/// parsed.
		/// </summary>
		public struct GuiKFloat64
		{
			private readonly double _Value;
			private readonly byte _Precision;

			public GuiKFloat64(double value, byte precision)
			{
				_Value = value;
				_Precision = precision > 99 ? (byte)99 : precision;
			}

			/// <summary>
			/// double.Parse uses the current culture and throws on text that is not a number or on
			/// null; the precision is counted only after the parse succeeds.
			/// </summary>
			public static GuiKFloat64 Parse(string value)
			{
				double doubleValue = double.Parse(value);
				byte precision = 0;

				// Looks for the last culture decimal separator. The substring kept still starts
				// with that separator, which the pattern skips as leading non-digits. For example
				// "3.140" leaves ".140", the group captures "140" and the precision is 3. For
				// "1.5E+10" there are two digit runs after the separator, so the match fails and
				// the precision stays 0. Text without a separator, such as "42", also gets
				// precision 0.
				int idx = value.LastIndexOf(NumberFormatInfo.CurrentInfo.NumberDecimalSeparator);
				if (idx != -1)
				{
					string remainingSubstring = value.Substring(idx);
					Match match = Regex.Match(remainingSubstring, @"^[^\d]*(\d+)[^\d]*$", RegexOptions.Singleline | RegexOptions.IgnorePatternWhitespace);
					// Group 1 is the single run of digits after the separator, and its length
					// becomes the precision; a length above 99 is clamped by the constructor.
					if (match.Success && match.Groups.Count == 2 && match.Groups[1].Success)
						precision = Convert.ToByte(match.Groups[1].Value.Length);
				}
				return new GuiKFloat64(doubleValue, precision);
			}

			/// <summary>
			/// Same digit counting as Parse(string), with the value divided by scalingFactor
			/// afterwards.
			/// </summary>
			public static GuiKFloat64 Parse(string value, double scalingFactor)
			{
				GuiKFloat64 floatValue = Parse(value);
				return new GuiKFloat64(floatValue.Value / scalingFactor, floatValue.Precision);
			}

			public double Value
			{
				get { return _Value; }
			}

			public byte Precision
			{
				get { return _Precision; }
			}

			public string GetANSICprintfFormatString()
			{
				return string.Format("%.{0}f", Precision);
			}

			public override string ToString()
			{
				return Value.ToString(string.Format("f{0}", Precision));
			}
		}

		/// <summary>
		/// Stores four octets. Arrays are cloned going in and coming out, so callers never share
		/// the stored bytes. A default instance has a null array and reads as 0.0.0.0.
		/// </summary>
		public struct GuiIP4Address
		{
			private readonly byte[] _IP4Address;

			public GuiIP4Address(byte octet1, byte octet2, byte octet3, byte octet4)
			{
				_IP4Address = new byte[4] { octet1, octet2, octet3, octet4 };
			}

			public GuiIP4Address(byte[] octets)
			{
				if (octets != null && octets.Length == 4)
					_IP4Address = (byte[])octets.Clone();
				else
					_IP4Address = new byte[4] { 0, 0, 0, 0 };
			}

			public static GuiIP4Address TryParse(string ip4Address, out bool succeeded)
			{
				GuiIP4Address result = new GuiIP4Address();
				succeeded = false;

				Match match = Regex.Match(ip4Address, @"^\s*(\d{1,3})\s*\.\s*(\d{1,3})\s*\.\s*(\d{1,3})\s*\.\s*(\d{1,3})\s*$", RegexOptions.Singleline | RegexOptions.IgnorePatternWhitespace);
				if (match.Success && match.Groups.Count == (4 + 1))
				{
					ArrayList octets = new ArrayList(4);
					for (int i = 0; i < 4; i++)
					{
						Group group = match.Groups[i + 1];
						if (!group.Success)
							break;

						int octet = int.Parse(group.Value);
						if (octet < 0 || octet > 255)
							break;

						octets.Add(Convert.ToByte(octet));
					}
					// Success requires that all four octets passed the checks.
					if (octets.Count == 4)
					{
						result = new GuiIP4Address((byte[])octets.ToArray(typeof(byte)));
						succeeded = true;
					}
				}
				return result;
			}

			/// <summary>
			/// Returns a copy each time, so changing the returned array does not affect the
			/// address.
			/// </summary>
			public byte[] Address
			{
				get
				{
					if (_IP4Address != null)
						return (byte[])_IP4Address.Clone();
					else
						return new byte[4] { 0, 0, 0, 0 };
				}
			}

			public override string ToString()
			{
				byte[] addr = Address;
				return string.Format("{0}.{1}.{2}.{3}", addr[0], addr[1], addr[2], addr[3]);
			}
		}

		/// <summary>
		/// These static symbols are shared by every converter. Changing one affects both formatting
		/// and parsing, because PreParseFloatingPointSymbols maps the same strings back to the
		/// culture symbols.
		/// </summary>
		private static string _BitEnumFlagsSeparator = " | ";
		private static string _NegativeInfinitySymbol = "<<<";
		private static string _PositiveInfinitySymbol = ">>>";
		private static string _NaNSymbol = "-/-";
		private static string _NaNString = "NaN";
		/// <summary>
		/// Each character of a password value is replaced by this string when the value is
		/// displayed.
		/// </summary>
		private static string _PasswordSymbol = "*";

		public static string BitEnumFlagsSeparator
		{
			get { return _BitEnumFlagsSeparator; }
			set { _BitEnumFlagsSeparator = value; }
		}

		public static string NegativeInfinitySymbol
		{
			get { return _NegativeInfinitySymbol; }
			set { _NegativeInfinitySymbol = value; }
		}

		public static string PositiveInfinitySymbol
		{
			get { return _PositiveInfinitySymbol; }
			set { _PositiveInfinitySymbol = value; }
		}

		public static string NaNSymbol
		{
			get { return _NaNSymbol; }
			set { _NaNSymbol = value; }
		}

		public static string NaNString
		{
			get { return _NaNString; }
			set { _NaNString = value; }
		}
		public static string PasswordSymbol
		{
			get { return _PasswordSymbol; }
			set { _PasswordSymbol = value; }
		}

		/// <summary>
		/// This is the value whose type code, variable type and format settings drive every
		/// conversion. The constructor ensures it is not null.
		/// </summary>
		private readonly IEddVariableValue _Value;
		/// <summary>
		/// The callback and its variable are only set together, in SetEntityCalculationCallback,
		/// and only when the callback is not null.
		/// </summary>
		private IEntityCalculationCallback _EntityCalculationCallback;
		private IEddVariable _EntityVariableForCallback;

		public EddVariableValueConverter(IEddVariableValue variableValue)
		{
			DbC.RequireParameterNotNull(this, variableValue);

			_Value = variableValue;
		}

		protected IEddVariableValue Value
		{
			get { return _Value; }
		}

		/// <summary>
		/// Returns an empty string for a null native value. Otherwise the text starts as
		/// nativeValue.ToString(), and that text is kept for string, enum, index, bit-enum and IP
		/// types, and for any branch that does not assign a result. Exceptions are logged rather
		/// than thrown, and the method then returns whatever text was built so far.
		/// </summary>
		protected virtual string ToString(string ansicFormat, object nativeValue)
		{
			string strValue = string.Empty;

			// The callback runs before scaling and formatting, so the displayed text reflects the
			// callback's output. If the callback returns null, the result is the empty string.
			if (_EntityCalculationCallback != null && nativeValue != null)
			{
				nativeValue = _EntityCalculationCallback.ConvertToDisplayedValue(_EntityVariableForCallback, nativeValue);
			}

			if (nativeValue != null)
			{
				// This is the fallback text, e.g. for VtDate when the value is neither an EddDate,
				// an integer nor a DateTime.
				strValue = nativeValue.ToString();
				try
				{
					switch (Value.VariableTypeCode)
					{
						case EddVariableTypeCode.VtDouble:
						case EddVariableTypeCode.VtINT64:
						case EddVariableTypeCode.VtUInt64:
						case EddVariableTypeCode.VtKFloat:
							double doubleValue;
							// A GuiKFloat64 brings its own precision, which replaces the caller's
							// format, e.g. a value parsed from "2.50" prints with "%.2f".
							if (nativeValue is GuiKFloat64)
							{
								doubleValue = ((GuiKFloat64)nativeValue).Value;
								ansicFormat = ((GuiKFloat64)nativeValue).GetANSICprintfFormatString();
							}
							else
							{
								doubleValue = Convert.ToDouble(nativeValue);
							}
							// Non-finite values are checked first, so they show as the
							// configurable symbols instead of being passed to printf or scaled.
							if (double.IsNaN(doubleValue))
								strValue = NaNSymbol;
							else if (double.IsPositiveInfinity(doubleValue))
								strValue = PositiveInfinitySymbol;
							else if (double.IsNegativeInfinity(doubleValue))
								strValue = NegativeInfinitySymbol;
							else if (Value.VariableType.ScalingFactorEnabled)
								strValue = GuiHelper.SinglePrintf(ansicFormat, doubleValue * Value.VariableType.ScalingFactor).Trim();
							else
								strValue = GuiHelper.SinglePrintf(ansicFormat, doubleValue).Trim();
							break;
						case EddVariableTypeCode.VtKSingle:
						case EddVariableTypeCode.VtFloat:
							float floatValue;
							// Same steps as the double branch, using float checks and the
							// GuiKFloat32 precision.
							if (nativeValue is GuiKFloat32)
							{
								floatValue = ((GuiKFloat32)nativeValue).Value;
								ansicFormat = ((GuiKFloat32)nativeValue).GetANSICprintfFormatString();
							}
							else
							{
								floatValue = Convert.ToSingle(nativeValue);
							}
							if (float.IsNaN(floatValue))
								strValue = NaNSymbol;
							else if (float.IsPositiveInfinity(floatValue))
								strValue = PositiveInfinitySymbol;
							else if (float.IsNegativeInfinity(floatValue))
								strValue = NegativeInfinitySymbol;
							else if (Value.VariableType.ScalingFactorEnabled)
								strValue = GuiHelper.SinglePrintf(ansicFormat, floatValue * Value.VariableType.ScalingFactor).Trim();
							else
								strValue = GuiHelper.SinglePrintf(ansicFormat, floatValue).Trim();
							break;
						case EddVariableTypeCode.VtINT32:
						case EddVariableTypeCode.VtUInt32:
							// A scaled integer is converted to double so a fractional scaled
							// result can still be formatted; an unscaled integer is passed to
							// printf as it is.
							if (Value.VariableType.ScalingFactorEnabled)
								strValue = GuiHelper.SinglePrintf(ansicFormat, (Convert.ToDouble(nativeValue) * Value.VariableType.ScalingFactor)).Trim();
							else
								strValue = GuiHelper.SinglePrintf(ansicFormat, nativeValue).Trim();
							break;
						case EddVariableTypeCode.VtDate:
							// A date may arrive as an EddDate, as its integer encoding, or as a
							// DateTime.
							if (nativeValue is ZenbeFen.EddDataTypes.EddDate)
								strValue = ((ZenbeFen.EddDataTypes.EddDate)nativeValue).ToString();
							else if (GuiHelper.IsInteger(nativeValue))
								strValue = (new ZenbeFen.EddDataTypes.EddDate(Convert.ToUInt32(nativeValue))).ToString();
							else if (nativeValue is DateTime)
								strValue = (new ZenbeFen.EddDataTypes.EddDate((DateTime)nativeValue)).ToString();
							break;
						case EddVariableTypeCode.VtDateTime:
							// Only the date-time conversions use the value's FormatSettings; date,
							// duration and time do not.
							if (nativeValue is ZenbeFen.EddDataTypes.EddDateTime)
								strValue = ((ZenbeFen.EddDataTypes.EddDateTime)nativeValue).ToString();
							else if (GuiHelper.IsInteger(nativeValue))
								strValue = (new ZenbeFen.EddDataTypes.EddDateTime(Convert.ToUInt64(nativeValue), _Value.FormatSettings)).ToString();
							else if (nativeValue is DateTime)
								strValue = (new ZenbeFen.EddDataTypes.EddDateTime((DateTime)nativeValue, _Value.FormatSettings)).ToString();
							break;
						case EddVariableTypeCode.VtDuration:
							if (nativeValue is ZenbeFen.EddDataTypes.EddDuration)
								strValue = ((ZenbeFen.EddDataTypes.EddDuration)nativeValue).ToString();
							else if (GuiHelper.IsInteger(nativeValue))
								strValue = (new ZenbeFen.EddDataTypes.EddDuration(Convert.ToUInt64(nativeValue))).ToString();
							else if (nativeValue is TimeSpan)
								strValue = (new ZenbeFen.EddDataTypes.EddDuration((System.TimeSpan)nativeValue)).ToString();
							break;
						case EddVariableTypeCode.VtTime:
							if (nativeValue is ZenbeFen.EddDataTypes.EddTime)
								strValue = ((ZenbeFen.EddDataTypes.EddTime)nativeValue).ToString();
							else if (GuiHelper.IsInteger(nativeValue))
								strValue = (new ZenbeFen.EddDataTypes.EddTime(Convert.ToUInt64(nativeValue))).ToString();
							else if (nativeValue is DateTime)
								strValue = (new ZenbeFen.EddDataTypes.EddTime((DateTime)nativeValue)).ToString();
							break;
						case EddVariableTypeCode.VtTimeValue:
							if (nativeValue is ZenbeFen.EddDataTypes.EddTimeValue)
								strValue = ((ZenbeFen.EddDataTypes.EddTimeValue)nativeValue).ToString(_Value.FormatSettings);
							else if ((nativeValue is uint) || (nativeValue is ulong) || (nativeValue is int) || (nativeValue is long))
								strValue = (new ZenbeFen.EddDataTypes.EddTimeValue(nativeValue)).ToString(ansicFormat, _Value.FormatSettings);
							else if (nativeValue is float || nativeValue is double)
							{
								// A double is narrowed to float before the non-finite checks and
								// formatting.
								float floatTimeValue = Convert.ToSingle(nativeValue);

								if (float.IsNaN(floatTimeValue))
									strValue = NaNSymbol;
								else if (float.IsPositiveInfinity(floatTimeValue))
									strValue = PositiveInfinitySymbol;
								else if (float.IsNegativeInfinity(floatTimeValue))
									strValue = NegativeInfinitySymbol;
								else
									strValue = (new ZenbeFen.EddDataTypes.EddTimeValue(floatTimeValue)).ToString(ansicFormat, _Value.FormatSettings);
							}
							else
							{
								strValue = nativeValue.ToString();
							}
							break;
						case EddVariableTypeCode.VtPasswordAscii:
							// The "." pattern does not match line breaks, so "abc" becomes "***"
							// while any newline is kept.
							strValue = Regex.Replace(strValue, ".", PasswordSymbol);
							break;
						case EddVariableTypeCode.VtBitEnum:
						case EddVariableTypeCode.VtString:
						case EddVariableTypeCode.VtEnum:
						case EddVariableTypeCode.VtIndex:
						case EddVariableTypeCode.VtIP4Address:
							// These types keep the plain ToString text; labels for enums and flags
							// come from the enumItems overload.
							break;
						default:
							// An unknown type is logged, not thrown, and the fallback text is
							// returned.
							Log.Error(this, string.Format("Failed to convert native value to it's string representation: {0}.", Value), new GuiInvalidOperationException("The EDD Type of native value is unknown or not supported."));
							break;
					}
				}
				catch (Exception ex)
				{
					// Any failure inside the switch ends up here, so callers never see an
					// exception from formatting.
					Log.Error(this, string.Format("Failed to convert native value to it's string representation: {0}.", Value), ex);
				}
			}
			return strValue;
		}

		/// <summary>
		/// Turns enum, index and bit-enum values into labels. Every other type code throws inside
		/// the try, and that exception, like a null enumItems, is passed to DbC.Fail.
		/// </summary>
		protected virtual string ToString(IEddEnumItem[] enumItems, object nativeValue)
		{
			string strValue = string.Empty;
			if (nativeValue != null)
			{
				try
				{
					switch (Value.VariableTypeCode)
					{
						case EddVariableTypeCode.VtNone:
						case EddVariableTypeCode.VtDouble:
						case EddVariableTypeCode.VtFloat:
						case EddVariableTypeCode.VtINT32:
						case EddVariableTypeCode.VtINT64:
						case EddVariableTypeCode.VtUInt32:
						case EddVariableTypeCode.VtUInt64:
						case EddVariableTypeCode.VtDate:
						case EddVariableTypeCode.VtDateTime:
						case EddVariableTypeCode.VtDuration:
						case EddVariableTypeCode.VtTime:
						case EddVariableTypeCode.VtTimeValue:
						case EddVariableTypeCode.VtBlob:
						case EddVariableTypeCode.VtString:
						case EddVariableTypeCode.VtPasswordAscii:
						case EddVariableTypeCode.VtKSingle:
						case EddVariableTypeCode.VtKFloat:
						case EddVariableTypeCode.VtIP4Address:
							throw new GuiInvalidOperationException("The EDD Type of native value is not supported by this method.");
						case EddVariableTypeCode.VtBitEnum:
							StringBuilder builder = new StringBuilder();
							// An item is listed when all of its bits are set in the value, in
							// enumItems order. For example, value 5 with items 1 "A", 2 "B" and 4
							// "C" gives "A | C". An item with value 0 always matches.
							ulong nativeEnumBitValue = Convert.ToUInt64(nativeValue);
							foreach (IEddEnumItem item in enumItems)
							{
								ulong itemValue = Convert.ToUInt64(item.Value);
								if ((nativeEnumBitValue & itemValue) == itemValue)
								{
									if (builder.Length > 0)
										builder.Append(BitEnumFlagsSeparator);
									builder.Append(item.Label);
								}
							}
							strValue = builder.ToString();
							break;
						case EddVariableTypeCode.VtEnum:
						case EddVariableTypeCode.VtIndex:
							// The label of the first item with an equal value is used; if no item
							// matches, the result is the empty string.
							long nativeEnumValue = Convert.ToInt64(nativeValue);
							foreach (IEddEnumItem item in enumItems)
							{
								long itemValue = Convert.ToInt64(item.Value);
								if (nativeEnumValue == itemValue)
								{
									strValue = item.Label;
									break;
								}
							}
							break;
						default:
							throw new GuiInvalidOperationException("The EDD Type of native value is unknown.");
					}
				}
				catch (Exception ex)
				{
					DbC.Fail(this, string.Format("Failed to convert native value to it's string representation: {0}.", Value), ex);
				}
			}
			return strValue;
		}

		/// <summary>
		/// Converts the native value to the CLR type of the first enum item's value, so values can
		/// be compared with the items. The result is null for a null value, a null item list or an
		/// empty item list, and also when the conversion fails, after DbC.Fail is called.
		/// </summary>
		protected virtual object ToCompatibleValue(IEddEnumItem[] enumItems, object nativeValue)
		{
			object otherValue = null;
			if (nativeValue != null && enumItems != null && enumItems.Length > 0)
			{
				Type typeCompatibleWithEnumValues = enumItems[0].Value.GetType();
				if (nativeValue.GetType() != typeCompatibleWithEnumValues)
				{
					try
					{
						otherValue = Convert.ChangeType(nativeValue, typeCompatibleWithEnumValues);
					}
					catch (Exception ex)
					{
						DbC.Fail(this, string.Format("Failed to convert native value to type compatible with enum item value: {0}.", Value), ex);
					}
				}
				else
				{
					otherValue = nativeValue;
				}
			}
			return otherValue;
		}

		/// <summary>
		/// Unwraps GuiKFloat32 and GuiKFloat64, then returns the value only if GuiHelper.IsNumeric
		/// accepts it, otherwise null.
		/// </summary>
		protected virtual object ToNumeric(object nativeValue)
		{
			if (nativeValue is GuiKFloat32)
				nativeValue = ((GuiKFloat32)nativeValue).Value;
			else if (nativeValue is GuiKFloat64)
				nativeValue = ((GuiKFloat64)nativeValue).Value;

			if (GuiHelper.IsNumeric(nativeValue))
				return nativeValue;
			return null;
		}

		/// <summary>
		/// Formats the value and parses the text back, so the returned number carries the rounding
		/// of the format. For example, 3.14159 as VtDouble with "%.2f" gives "3.14" and then 3.14.
		/// Because the text comes from ToString, callback output and scaling apply, and the parse
		/// does not divide by the factor.
		/// </summary>
		protected virtual object ToFormattedNumeric(string ansicFormat, object nativeValue, out string formattedValueText)
		{
			object formattedNumeric = null;
			formattedValueText = string.Empty;

			// Unwrapping first means ToString gets a plain float or double, so the caller's format
			// is used rather than the stored precision.
			if (nativeValue is GuiKFloat32)
				nativeValue = ((GuiKFloat32)nativeValue).Value;
			else if (nativeValue is GuiKFloat64)
				nativeValue = ((GuiKFloat64)nativeValue).Value;

			if (GuiHelper.IsNumeric(nativeValue))
			{
				formattedValueText = ToString(ansicFormat, nativeValue);
				// With no format, the unwrapped value is returned unrounded, while the formatted
				// text is still passed out.
				if (GuiHelper.IsNullOrEmptyString(ansicFormat))
				{
					formattedNumeric = nativeValue;
				}
				else if (!GuiHelper.IsNullOrEmptyString(formattedValueText))
				{
					try
					{
						switch (Value.VariableTypeCode)
						{
							case EddVariableTypeCode.VtNone:
								throw new GuiInvalidOperationException("The EDD Variable value type is unknown.");
							case EddVariableTypeCode.VtDouble:
								// Configured symbols such as ">>>" are mapped back to the
								// culture's symbols so that Parse accepts them.
								formattedNumeric = double.Parse(PreParseFloatingPointSymbols(formattedValueText, NumberFormatInfo.CurrentInfo));
								break;
							case EddVariableTypeCode.VtKFloat:
								formattedNumeric = GuiKFloat64.Parse(PreParseFloatingPointSymbols(formattedValueText, NumberFormatInfo.CurrentInfo)).Value;
								break;
							case EddVariableTypeCode.VtFloat:
								formattedNumeric = float.Parse(PreParseFloatingPointSymbols(formattedValueText, NumberFormatInfo.CurrentInfo));
								break;
							case EddVariableTypeCode.VtKSingle:
								formattedNumeric = GuiKFloat32.Parse(PreParseFloatingPointSymbols(formattedValueText, NumberFormatInfo.CurrentInfo)).Value;
								break;
							case EddVariableTypeCode.VtINT64:
							case EddVariableTypeCode.VtINT32:
								// Integer types are parsed as long or ulong, so text with
								// decimals, as scaling can produce, makes the parse throw.
								formattedNumeric = long.Parse(formattedValueText);
								break;
							case EddVariableTypeCode.VtUInt64:
							case EddVariableTypeCode.VtUInt32:
								formattedNumeric = ulong.Parse(formattedValueText);
								break;
							default:
								throw new GuiInvalidOperationException(string.Format("The EDD Variable value type isn't supported: {0}.", Value.VariableTypeCode));
						}
						// Converts back to the runtime type of the unwrapped native value, e.g. an
						// int value parsed as long is returned as an int.
						formattedNumeric = Convert.ChangeType(formattedNumeric, nativeValue.GetType());
					}
					catch (Exception ex)
					{
						// Unlike ToString, failures here are thrown to the caller, with the
						// original exception kept as the inner exception.
						throw new GuiInvalidOperationException("Failed to parse an EDD Variable value from a formatted value string.", ex);
					}
				}
			}
			return formattedNumeric;
		}

		/// <summary>
		/// Integers are decoded through EddDateTime using the value's FormatSettings; any other
		/// type, including null, throws GuiArgumentException.
		/// </summary>
		protected virtual DateTime ToDateTime(object nativeValue)
		{
			if (nativeValue is DateTime)
			{
				return (DateTime)nativeValue;
			}
			else if (GuiHelper.IsInteger(nativeValue))
			{
				ZenbeFen.EddDataTypes.EddDateTime ddtValue = new ZenbeFen.EddDataTypes.EddDateTime(Convert.ToUInt64(nativeValue), _Value.FormatSettings);
				return ddtValue.Value;
			}
			else
			{
				throw new GuiArgumentException(string.Format("Failed to convert nativeValue to DateTime. The nativeValue type isn't supported: {0}.", (nativeValue == null ? "Null-Reference" : nativeValue.GetType().ToString())));
			}
		}

		/// <summary>
		/// Only a boxed TimeSpan is accepted; null and every other type throw GuiArgumentException.
		/// </summary>
		protected virtual TimeSpan ToTimeSpan(object nativeValue)
		{
			if (nativeValue is TimeSpan)
			{
				return (TimeSpan)nativeValue;
			}
			else
			{
				throw new GuiArgumentException(string.Format("Failed to convert nativeValue to DateTime. The nativeValue type isn't supported: {0}.", (nativeValue == null ? "Null-Reference" : nativeValue.GetType().ToString())));
			}
		}

		/// <summary>
		/// Maps the configurable display symbols back to the culture's infinity and NaN symbols.
		/// NaNString is matched without regard to case, e.g. "nan" or "NAN", and it is used as a
		/// regex pattern.
		/// </summary>
		protected virtual string PreParseFloatingPointSymbols(string value, NumberFormatInfo numberFormatInfo)
		{
			value = value.Replace(NegativeInfinitySymbol, numberFormatInfo.NegativeInfinitySymbol);
			value = value.Replace(PositiveInfinitySymbol, numberFormatInfo.PositiveInfinitySymbol);
			value = value.Replace(NaNSymbol, numberFormatInfo.NaNSymbol);
			value = Regex.Replace(value, NaNString, numberFormatInfo.NaNSymbol, RegexOptions.IgnoreCase);

			return value;
		}

		/// <summary>
		/// EDD date and time types are first reduced to their integer encodings, and a time value
		/// to its Value. The result is then converted to the CLR type of the current native value,
		/// so the new value keeps the same type; if the current native value is null, the value is
		/// kept as it is. Convert.ChangeType needs an IConvertible value unless the value already
		/// has the target type.
		/// </summary>
		protected virtual IEddVariableValue CreateVariableValue(object value)
		{
			if (value is ZenbeFen.EddDataTypes.EddDate)
				value = ((ZenbeFen.EddDataTypes.EddDate)value).ToUInt32();
			else if (value is ZenbeFen.EddDataTypes.EddDateTime)
				value = ((ZenbeFen.EddDataTypes.EddDateTime)value).ToUInt64();
			else if (value is ZenbeFen.EddDataTypes.EddDuration)
				value = ((ZenbeFen.EddDataTypes.EddDuration)value).ToUInt64();
			else if (value is ZenbeFen.EddDataTypes.EddTime)
				value = ((ZenbeFen.EddDataTypes.EddTime)value).ToUInt64();
			else if (value is ZenbeFen.EddDataTypes.EddTimeValue)
				value = ((ZenbeFen.EddDataTypes.EddTimeValue)value).Value;

			object fixedValue = Value.NativeValue != null ? Convert.ChangeType(value, Value.NativeValue.GetType()) : value;
			// The new value reuses the wrapped value's VariableType and FormatSettings; the
			// wrapped value itself is left unchanged.
			IEddVariableValue fixedEddVarVal = new EddVariableValue(fixedValue, Value.VariableType, Value.FormatSettings);

			return fixedEddVarVal;
		}

		/// <summary>
		/// With an empty format, the float branches still use the stored precision of a GuiKFloat64
		/// or GuiKFloat32.
		/// </summary>
		public override string ToString()
		{
			return ToString(string.Empty, Value.NativeValue);
		}

		public string ToString(string ansicFormat)
		{
			return ToString(ansicFormat, Value.NativeValue);
		}

		public string ToString(IEddEnumItem[] enumItems)
		{
			return ToString(enumItems, Value.NativeValue);
		}

		public object ToNumeric()
		{
			return ToNumeric(Value.NativeValue);
		}

		public object ToFormattedNumeric(string ansicFormat)
		{
			string formattedValueText;
			return ToFormattedNumeric(ansicFormat, Value.NativeValue, out formattedValueText);
		}

		public object ToFormattedNumeric(string ansicFormat, out string formattedValueText)
		{
			return ToFormattedNumeric(ansicFormat, Value.NativeValue, out formattedValueText);
		}

		public object ToCompatibleValue(IEddEnumItem[] enumItems)
		{
			return ToCompatibleValue(enumItems, Value.NativeValue);
		}

		public DateTime ToDateTime()
		{
			return ToDateTime(Value.NativeValue);
		}

		public TimeSpan ToTimeSpan()
		{
			return ToTimeSpan(Value.NativeValue);
		}

		/// <summary>
		/// The variable is cast to EddVariableBase, so other implementations of IEddVariable cause
		/// an InvalidCastException. When the variable has no callback, any callback set earlier
		/// stays in place. Returns this so calls can be chained.
		/// </summary>
		public virtual IEddVariableValueConverter SetEntityCalculationCallback(ZenbeFen.Frameworks.GenericUI.EddEntities.IEddVariable eddVariable)
		{
			EddVariableBase eddVariableBase = (EddVariableBase)eddVariable;
			IEntityCalculationCallback callback = eddVariableBase.EntityCalculationCallback;
			if (callback != null)
			{
				_EntityCalculationCallback = callback;
				_EntityVariableForCallback = eddVariable;
			}

			return this;
		}

		/// <summary>
		/// Parses the input, lets the variable's callback convert the displayed value back to a
		/// native value, and converts that result again with no format. The callback is then
		/// attached to the new value's converter so that value displays through the same callback.
		/// </summary>
		public virtual IEddVariableValue ToNativeValue(object value, string format, IEddVariable eddVariable)
		{
			IEddVariableValue valueFromDisplayedValue = ToNativeValue(value, format);

			if (eddVariable != null)
			{
				EddVariableBase eddVariableBase = (EddVariableBase)eddVariable;
				IEntityCalculationCallback callback = eddVariableBase.EntityCalculationCallback;
				if (callback != null && valueFromDisplayedValue.NativeValue != null)
				{
					object convertedNativeValue = callback.ConvertFromDisplayedValue(eddVariable, valueFromDisplayedValue.NativeValue);
					valueFromDisplayedValue = ToNativeValue(convertedNativeValue, (string)null);
					valueFromDisplayedValue.Convert.SetEntityCalculationCallback(eddVariable);
				}
			}

			return valueFromDisplayedValue;
		}

		/// <summary>
		/// Strings, DateTime and TimeSpan go to their own overloads. Any other object, including
		/// null, goes straight to CreateVariableValue, and failures are wrapped in
		/// GuiInvalidOperationException.
		/// </summary>
		public virtual IEddVariableValue ToNativeValue(object value, string format)
		{
			if (value is string)
				return ToNativeValue((string)value, format);
			else if (value is DateTime)
				return ToNativeValue((DateTime)value);
			else if (value is TimeSpan)
				return ToNativeValue((TimeSpan)value);

			try
			{
				IEddVariableValue eddVariableValue = CreateVariableValue(value);
				return eddVariableValue;
			}
			catch (Exception ex)
			{
				throw new GuiInvalidOperationException(string.Format("Failed to parse an EDD Variable value from an object: {0}.", (value == null ? "Null-Reference" : value.GetType().ToString())), ex);
			}
		}

		/// <summary>
		/// A null input is treated as an empty string, which the numeric parsers reject. The
		/// wrapped value's type code chooses the parser, and every failure is rethrown as
		/// GuiInvalidOperationException with the cause kept as the inner exception.
		/// </summary>
		public virtual IEddVariableValue ToNativeValue(string value, string format)
		{
			IEddVariableValue eddVariableValue = EddVariableValue.Empty;
			object parsedValue = null;

			try
			{
				if (value == null)
					value = String.Empty;
				switch (Value.VariableTypeCode)
				{
					case EddVariableTypeCode.VtNone:
						throw new GuiInvalidOperationException("The EDD Variable value type is unknown.");
					case EddVariableTypeCode.VtDouble:
						// Parsing inverts the display scaling by dividing by the factor, e.g. "25"
						// with factor 100 gives 0.25.
						if (Value.VariableType.ScalingFactorEnabled)
							parsedValue = double.Parse(PreParseFloatingPointSymbols(value, NumberFormatInfo.CurrentInfo)) / Value.VariableType.ScalingFactor;
						else
							parsedValue = double.Parse(PreParseFloatingPointSymbols(value, NumberFormatInfo.CurrentInfo));
						break;
					case EddVariableTypeCode.VtKFloat:
						if (Value.VariableType.ScalingFactorEnabled)
							parsedValue = GuiKFloat64.Parse(PreParseFloatingPointSymbols(value, NumberFormatInfo.CurrentInfo), Value.VariableType.ScalingFactor);
						else
							parsedValue = GuiKFloat64.Parse(PreParseFloatingPointSymbols(value, NumberFormatInfo.CurrentInfo));
						break;
					case EddVariableTypeCode.VtFloat:
						if (Value.VariableType.ScalingFactorEnabled)
							parsedValue = Convert.ToSingle(double.Parse(PreParseFloatingPointSymbols(value, NumberFormatInfo.CurrentInfo)) / Value.VariableType.ScalingFactor);
						else
							parsedValue = float.Parse(PreParseFloatingPointSymbols(value, NumberFormatInfo.CurrentInfo));
						break;
					case EddVariableTypeCode.VtKSingle:
						if (Value.VariableType.ScalingFactorEnabled)
							parsedValue = GuiKFloat32.Parse(PreParseFloatingPointSymbols(value, NumberFormatInfo.CurrentInfo), Value.VariableType.ScalingFactor);
						else
							parsedValue = GuiKFloat32.Parse(PreParseFloatingPointSymbols(value, NumberFormatInfo.CurrentInfo));
						break;
					case EddVariableTypeCode.VtINT64:
					case EddVariableTypeCode.VtINT32:
					case EddVariableTypeCode.VtEnum:
					case EddVariableTypeCode.VtIndex:
						// Enum and index values are parsed as numbers, not labels, and infinity
						// symbols are not mapped here. Convert.ToInt64 rounds to the nearest even
						// number, e.g. "250" with factor 100 gives 2.5 and then 2.
						if (Value.VariableType.ScalingFactorEnabled)
							parsedValue = Convert.ToInt64(double.Parse(value) / Value.VariableType.ScalingFactor);
						else
							parsedValue = long.Parse(value);
						break;
					case EddVariableTypeCode.VtUInt64:
					case EddVariableTypeCode.VtUInt32:
					// Negative input fails in both paths, because ulong.Parse and Convert.ToUInt64
					// both reject values below zero.
					case EddVariableTypeCode.VtBitEnum:
						if (Value.VariableType.ScalingFactorEnabled)
							parsedValue = Convert.ToUInt64(double.Parse(value) / Value.VariableType.ScalingFactor);
						else
							parsedValue = ulong.Parse(value);
						break;
					case EddVariableTypeCode.VtDate:
						parsedValue = ZenbeFen.EddDataTypes.EddDate.Parse(value);
						break;
					case EddVariableTypeCode.VtDateTime:
						parsedValue = ZenbeFen.EddDataTypes.EddDateTime.Parse(value, _Value.FormatSettings);
						break;
					case EddVariableTypeCode.VtDuration:
						parsedValue = ZenbeFen.EddDataTypes.EddDuration.Parse(value);
						break;
					case EddVariableTypeCode.VtTime:
						parsedValue = ZenbeFen.EddDataTypes.EddTime.Parse(value);
						break;
					case EddVariableTypeCode.VtTimeValue:
						// The time value subtype is taken from the currently wrapped native value,
						// so parsed input keeps the same subtype.
						ZenbeFen.EddDataTypes.EddTimeValue.TimeValueSubType subType = ZenbeFen.EddDataTypes.EddTimeValue.TimeValueSubType.Other;
						if (Value != null)
						{
							ZenbeFen.EddDataTypes.EddTimeValue nativeTimeValue = new ZenbeFen.EddDataTypes.EddTimeValue(Value.NativeValue);
							subType = nativeTimeValue.SubType;
						}
						parsedValue = ZenbeFen.EddDataTypes.EddTimeValue.Parse(value, subType, format, _Value.FormatSettings);
						break;
					case EddVariableTypeCode.VtIP4Address:
						bool succeeded;
						// A failed IPv4 parse becomes a GuiArgumentException, which the outer
						// catch then wraps.
						parsedValue = GuiIP4Address.TryParse(value, out succeeded);
						if (!succeeded)
							throw new GuiArgumentException(string.Format("The '{0} string isn't a valid IPv4 address.'", value), "value");
						break;
					case EddVariableTypeCode.VtString:
					case EddVariableTypeCode.VtPasswordAscii:
						// Strings and passwords pass through unchanged, including the empty
						// string.
						parsedValue = value;
						break;
					default:
						throw new GuiInvalidOperationException(string.Format("The EDD Variable value type isn't supported: {0}.", Value.VariableTypeCode));
				}

				// The parsed value is converted to the CLR type of the current native value before
				// it is wrapped.
				eddVariableValue = CreateVariableValue(parsedValue);
			}
			catch (Exception ex)
			{
				throw new GuiInvalidOperationException("Failed to parse an EDD Variable value from a string.", ex);
			}

			return eddVariableValue;
		}

		/// <summary>
		/// The DateTime is passed to CreateVariableValue without being converted, so it only works
		/// when Convert.ChangeType can turn it into the current native type.
		/// </summary>
		public virtual IEddVariableValue ToNativeValue(System.DateTime value)
		{
			try
			{
				return CreateVariableValue(value);
			}
			catch (Exception ex)
			{
				throw new GuiInvalidOperationException("Failed to parse an EDD Variable value from a DateTime.", ex);
			}
		}

		/// <summary>
		/// As with DateTime, the TimeSpan reaches Convert.ChangeType unchanged, and any failure is
		/// wrapped in GuiInvalidOperationException.
		/// </summary>
		public virtual IEddVariableValue ToNativeValue(System.TimeSpan value)
		{
			try
			{
				return CreateVariableValue(value);
			}
			catch (Exception ex)
			{
				throw new GuiInvalidOperationException("Failed to parse an EDD Variable value from a TimeSpan.", ex);
			}
		}
	}
}
