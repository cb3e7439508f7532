/*
 * Turns the SDK's variable-type attribute into an EddVariableType and keeps it current as native
 * values or allowed ranges change. The constructor registers ParseNativeValueToEddVariableType
 * with the base class as its parse callback; the callback receives ParseNativeValueMethodArgs
 * holding the raw NativeValue and the current Value, and writes a new Value only when the mapped
 * type differs. An optional ranges observer feeds OnRangesChanged, which copies the first allowed
 * range into the type for bit-enumerated-8 and password types. Dispose unhooks and disposes that
 * ranges observer before the base cleanup runs.
 */
using System;
using System.ComponentModel;

using ZenbeFen.Frameworks.GenericUI.Observers;
using ZenbeFen.Frameworks.GenericUI.EddDataTypes;
using ZenbeFen.Frameworks.GenericUI.Data.EddDataTypes;
using ZenbeFen.Frameworks.GenericUI.DtmBridge.Observers;
using ZenbeFen.EddDataTypes;

using SDKTYPELIBLib;
using CoDIA.Infrastructure.DesignByContract;
using CoDIA.Infrastructure.Logging;
using ZenbeFen.Frameworks.GenericUI.Core;

namespace ZenbeFen.Frameworks.GenericUI.DtmBridge.GaldaVo.Observers
{
	/// <summary>
	/// Implementation of <see cref="SdkObserver"/> for <see cref="EddVariableType"/> attributes.
	/// </summary>
	public class SdkVariableTypeObserver : SdkObserver
	{
		/// <summary>
		/// Optional source of allowed ranges; it stays null when the shorter constructor is used,
		/// and then OnRangesChanged is never subscribed.
		/// </summary>
		private IEddRangesObserver _RangesObserver = null;
		/// <summary>
		/// Read only when a DATE_AND_TIME native value is mapped, where its CenturyFormat and
		/// DateTimeKind are read directly, so it must be non-null whenever that type can arrive.
		/// </summary>
		private EddVariableValueFormatSettings _FormatSettings = null;

		/// <summary>
		/// Constructor without allowed ranges observer.
		/// </summary>
		/// <param name="manager">&lt;ManagedObserverBase&gt; key that allows the observer to change the value.</param>
		/// <param name="sdkTypeObserver">&lt;ISDKObserver&gt; object for the referenced variable type DTM attribute.</param>
		/// <param name="initialValue">The initial value (in some cases it is possible to get a NULL value).</param>
		/// <param name="synchronizeInvokeProvider">&lt;ISynchronizeInvoke&gt; object for synchronize invocations.</param>
		/// <param name="formatSettings">&lt;EddVariableValueFormatSettings&gt; contains how the native value is formated for GUI.</param>
		internal SdkVariableTypeObserver(ObserverManagerBase manager, ISDKObserver sdkTypeObserver, object initialValue, ISynchronizeInvoke synchronizeInvokeProvider, EddVariableValueFormatSettings formatSettings)
			: this(manager, sdkTypeObserver, initialValue, null, synchronizeInvokeProvider, formatSettings)
		{}

		/// <include file="IManagedObserver.cs.xml" path='managedObserverDoc/managedObserverMembers/constructorDeclaration/constructor[@name="constructor_1"]/*' />
		internal SdkVariableTypeObserver(ObserverManagerBase manager, ISDKObserver sdkTypeObserver, object initialValue, IEddRangesObserver rangesObserver, ISynchronizeInvoke synchronizeInvokeProvider, EddVariableValueFormatSettings formatSettings)
			: base(manager, enumSDKStdAttributeObserver.sdkobsVarType, sdkTypeObserver, initialValue, synchronizeInvokeProvider)
		{
			// From here on the base class turns raw SDK values into EddVariableType instances
			// through this method instead of passing them through unchanged.
			base.AssingParseNativeValueMethod(new ParseNativeValueMethod(ParseNativeValueToEddVariableType));

			_RangesObserver = rangesObserver;
			_FormatSettings = formatSettings;

			// The handler is attached before Enabled is set, so any change the ranges observer
			// reports once enabled reaches OnRangesChanged.
			if (_RangesObserver != null)
			{
				_RangesObserver.ValueChanged += new EventHandler(OnRangesChanged);
				_RangesObserver.Enabled = true;
			}
		}

		#region ManagedObserverBase

		/// <summary>
		/// <copydoc cref="ManagedObserverBase.Dispose(bool)"/>
		/// </summary>
		/// <param name="disposing">&lt;true&gt; to release managed and unmanaged resources; &lt;false&gt; to release only unmanaged resources.</param>
		protected override void Dispose(bool disposing)
		{
			// Owned observers are released only on explicit disposal; the base call below runs in
			// both cases.
			if (disposing)
			{
				if (_RangesObserver != null)
				{
					// An already disposed ranges observer is neither unsubscribed nor disposed
					// again, but the reference is still dropped below.
					if (_RangesObserver.IsDisposed == false)
					{
						_RangesObserver.ValueChanged -= new EventHandler(OnRangesChanged);
						// IEddRangesObserver does not itself require IDisposable, so disposal
						// happens only when the concrete object supports it.
						if (_RangesObserver is IDisposable)
						{
							((IDisposable) _RangesObserver).Dispose();
						}
					}
					_RangesObserver = null;
				}
			}
			base.Dispose(disposing);
		}

		#endregion

		#region Value parses

		/// <summary>
		/// Parses the native value (e.g. enumSDK_VARIANT_TYPE) to an EddVariableType if necessary.
		/// </summary>
		private void ParseNativeValueToEddVariableType(ParseNativeValueMethodArgs arguments)
		{
			// A null native value leaves arguments.Value untouched, so the current type is kept.
			if (arguments.NativeValue != null)
			{
				// A value that is already a variable type is taken as-is, with no mapping and no
				// comparison to the old type.
				if (arguments.NativeValue is IEddVariableType)
				{
					arguments.Value = arguments.NativeValue;
				}
				else
				{
					try
					{
						// The native value may be any boxed number convertible to Int32; a value
						// that cannot be converted throws and lands in the catch below.
						enumSDKVariableType sdkDatatype = (enumSDKVariableType) Convert.ToInt32(arguments.NativeValue);
						EddVariableType eddType;

						// Each SDK code maps to one EddVariableType; all four scaled signed widths
						// collapse to ScaledInteger and all four scaled unsigned widths to
						// ScaledUnsignedInteger.
						switch (sdkDatatype)
						{
							case enumSDKVariableType.enumSDKVariableTypeFloat:
								eddType = EddVariableType.Float;
								break;
							case enumSDKVariableType.enumSDKVariableTypeDouble:
								eddType = EddVariableType.Double;
								break;
							case enumSDKVariableType.enumSDKVariableTypeIndex:
								eddType = EddVariableType.Index;
								break;
							case enumSDKVariableType.enumSDKVariableTypeInt8:
								eddType = EddVariableType.Integer8;
								break;
							case enumSDKVariableType.enumSDKVariableTypeInt16:
								eddType = EddVariableType.Integer16;
								break;
							case enumSDKVariableType.enumSDKVariableTypeInt24:
								eddType = EddVariableType.Integer24;
								break;
							case enumSDKVariableType.enumSDKVariableTypeInt32:
								eddType = EddVariableType.Integer32;
								break;
							case enumSDKVariableType.enumSDKVariableTypeUint8:
								eddType = EddVariableType.UnsignedInteger8;
								break;
							case enumSDKVariableType.enumSDKVariableTypeUint16:
								eddType = EddVariableType.UnsignedInteger16;
								break;
							case enumSDKVariableType.enumSDKVariableTypeUint24:
								eddType = EddVariableType.UnsignedInteger24;
								break;
							case enumSDKVariableType.enumSDKVariableTypeUint32:
								eddType = EddVariableType.UnsignedInteger32;
								break;
							case enumSDKVariableType.enumSDKVariableTypeUint64:
								eddType = EddVariableType.UnsignedInteger64;
								break;
							case enumSDKVariableType.enumSDKVariableTypeEnum8:
								eddType = EddVariableType.Enumerated8;
								break;
							case enumSDKVariableType.enumSDKVariableTypeEnum16:
								eddType = EddVariableType.Enumerated16;
								break;
							case enumSDKVariableType.enumSDKVariableTypeEnum24:
								eddType = EddVariableType.Enumerated24;
								break;
							case enumSDKVariableType.enumSDKVariableTypeEnum32:
								eddType = EddVariableType.Enumerated32;
								break;
							case enumSDKVariableType.enumSDKVariableTypeBitEnum8:
								eddType = EddVariableType.BitEnumerated8;
								break;
							case enumSDKVariableType.enumSDKVariableTypeBitEnum16:
								eddType = EddVariableType.BitEnumerated16;
								break;
							case enumSDKVariableType.enumSDKVariableTypeBitEnum24:
								eddType = EddVariableType.BitEnumerated24;
								break;
							case enumSDKVariableType.enumSDKVariableTypeBitEnum32:
								eddType = EddVariableType.BitEnumerated32;
								break;
							case enumSDKVariableType.enumSDKVariableTypeDate:
								eddType = EddVariableType.Date;
								break;
							case enumSDKVariableType.enumSDKVariableTypeTime:
								eddType = EddVariableType.Time;
								break;
							case enumSDKVariableType.enumSDKVariableTypeDate_And_Time:
								{
									// DATE_AND_TIME is the only case that builds a fresh type,
									// because its range depends on the format settings; the
									// default bounds are the starting point.
									DateTime min = (DateTime) EddVariableType.DateTimeDefault.TypeRange.Min;
									DateTime max = (DateTime) EddVariableType.DateTimeDefault.TypeRange.Max;

									// The Current century format replaces both bounds with those
									// of DateTimeCurrent.
									if (_FormatSettings.CenturyFormat == EddVariableValueFormatSettings.EddCenturyFormat.Current)
									{
										min = (DateTime) EddVariableType.DateTimeCurrent.TypeRange.Min;
										max = (DateTime) EddVariableType.DateTimeCurrent.TypeRange.Max;
									}

									// With the Local kind both bounds go through
									// DateTime.ToLocalTime, which treats a bound of Unspecified
									// kind as UTC and shifts it by the machine's offset.
									if (_FormatSettings.DateTimeKind == EddVariableValueFormatSettings.EddDateTimeKind.Local)
									{
										min = min.ToLocalTime();
										max = max.ToLocalTime();
									}

									eddType = new EddVariableType(EddVariableTypeCode.DateAndTime, "DATE_AND_TIME", new EddRangeInterval(min, max));
								} break;
							case enumSDKVariableType.enumSDKVariableTypeDuration:
								eddType = EddVariableType.Duration;
								break;
							case enumSDKVariableType.enumSDKVariableTypeTimeValue:
								eddType = EddVariableType.TimeValue;
								break;
							case enumSDKVariableType.enumSDKVariableTypeBitString:
								eddType = EddVariableType.BitString;
								break;
							case enumSDKVariableType.enumSDKVariableTypeVisibleString:
								eddType = EddVariableType.VisibleString;
								break;
							case enumSDKVariableType.enumSDKVariableTypeASCII:
								eddType = EddVariableType.AsciiString;
								break;
							case enumSDKVariableType.enumSDKVariableTypeOctetString:
								eddType = EddVariableType.OctetString;
								break;
							case enumSDKVariableType.enumSDKVariableTypePacked_ASCII:
								eddType = EddVariableType.PackedAsciiString;
								break;
							case enumSDKVariableType.enumSDKVariableTypeEUC:
								eddType = EddVariableType.EucString;
								break;
							case enumSDKVariableType.enumSDKVariableTypeScaled_Integer_1:
							case enumSDKVariableType.enumSDKVariableTypeScaled_Integer_2:
							case enumSDKVariableType.enumSDKVariableTypeScaled_Integer_3:
							case enumSDKVariableType.enumSDKVariableTypeScaled_Integer_4:
								eddType = EddVariableType.ScaledInteger;
								break;
							case enumSDKVariableType.enumSDKVariableTypeScaled_Uint_1:
							case enumSDKVariableType.enumSDKVariableTypeScaled_Uint_2:
							case enumSDKVariableType.enumSDKVariableTypeScaled_Uint_3:
							case enumSDKVariableType.enumSDKVariableTypeScaled_Uint_4:
								eddType = EddVariableType.ScaledUnsignedInteger;
								break;
							case enumSDKVariableType.enumSDKVariableTypePassword:
								eddType = EddVariableType.PasswordString;
								break;
							// Any SDK code not listed is rejected here, and the exception is
							// handled by the catch below.
							default:
								throw new InvalidOperationException(string.Format("Unknown native value is received: {0}.", sdkDatatype));
						}

						// The current value must be an EddVariableType; any other type makes this
						// cast throw into the catch.
						EddVariableType oldType = (EddVariableType) arguments.Value;

						// if code is the same (DATE, TIME or DATE_AND_TIME) and the oldType has valid range, 
						// then take besides the NativeTypeCode also the TYPE_RANGE (e.g. DateTimePicker valid range)
						if (oldType.TypeCode == eddType.TypeCode &&
							oldType.TypeRange != null && oldType.TypeRange != EddRangeInterval.Empty)
						{
							// always take new native code to make a difference between STRING, ASCII, VISIBLE, PACKED_ASCII, OCTET, EUC, PASSWORD
							eddType = new EddVariableType(eddType.TypeCode, GetEddTypeString(sdkDatatype), oldType.TypeRange, eddType.ScalingFactor,
								eddType.ScalingFactorEnabled);
						}

						// An equal type leaves arguments.Value holding the previous type object;
						// only a differing type replaces it.
						if (oldType.CompareTo(eddType) != 0)
						{
							arguments.Value = eddType;
						}
					}
					catch (Exception ex)
					{
						// Conversion, mapping and cast failures all end here with the exception
						// passed to DbC.Fail; arguments.Value is not assigned on this path.
						DbC.Fail(this, "Failed to parse variable type attribute value.", ex);
					}
				}
			}
		}

		/// <summary>
		/// Gives the native type-code string used when the old range is carried over; widths share
		/// one name, so for example Int24 and Scaled_Integer_3 both yield "INTEGER", while each
		/// string variant keeps its own name.
		/// </summary>
		private string GetEddTypeString(enumSDKVariableType sdkDatatype)
		{
			string eddTypeString;

			switch (sdkDatatype)
			{
				case enumSDKVariableType.enumSDKVariableTypeFloat:
					eddTypeString = "FLOAT";
					break;
				case enumSDKVariableType.enumSDKVariableTypeDouble:
					eddTypeString = "DOUBLE";
					break;
				case enumSDKVariableType.enumSDKVariableTypeIndex:
					eddTypeString = "INDEX";
					break;
				case enumSDKVariableType.enumSDKVariableTypeInt8:
				case enumSDKVariableType.enumSDKVariableTypeInt16:
				case enumSDKVariableType.enumSDKVariableTypeInt24:
				case enumSDKVariableType.enumSDKVariableTypeInt32:
				case enumSDKVariableType.enumSDKVariableTypeScaled_Integer_1:
				case enumSDKVariableType.enumSDKVariableTypeScaled_Integer_2:
				case enumSDKVariableType.enumSDKVariableTypeScaled_Integer_3:
				case enumSDKVariableType.enumSDKVariableTypeScaled_Integer_4:
					eddTypeString = "INTEGER";
					break;
				case enumSDKVariableType.enumSDKVariableTypeUint8:
				case enumSDKVariableType.enumSDKVariableTypeUint16:
				case enumSDKVariableType.enumSDKVariableTypeUint24:
				case enumSDKVariableType.enumSDKVariableTypeUint32:
				case enumSDKVariableType.enumSDKVariableTypeUint64:
				case enumSDKVariableType.enumSDKVariableTypeScaled_Uint_1:
				case enumSDKVariableType.enumSDKVariableTypeScaled_Uint_2:
				case enumSDKVariableType.enumSDKVariableTypeScaled_Uint_3:
				case enumSDKVariableType.enumSDKVariableTypeScaled_Uint_4:
					eddTypeString = "UNSIGNED_INTEGER";
					break;
				case enumSDKVariableType.enumSDKVariableTypeEnum8:
				case enumSDKVariableType.enumSDKVariableTypeEnum16:
				case enumSDKVariableType.enumSDKVariableTypeEnum24:
				case enumSDKVariableType.enumSDKVariableTypeEnum32:
					eddTypeString = "ENUMERATED";
					break;
				case enumSDKVariableType.enumSDKVariableTypeBitEnum8:
				case enumSDKVariableType.enumSDKVariableTypeBitEnum16:
				case enumSDKVariableType.enumSDKVariableTypeBitEnum24:
				case enumSDKVariableType.enumSDKVariableTypeBitEnum32:
					eddTypeString = "BIT_ENUMERATED";
					break;
				case enumSDKVariableType.enumSDKVariableTypeDate:
					eddTypeString = "DATE";
					break;
				case enumSDKVariableType.enumSDKVariableTypeTime:
					eddTypeString = "TIME";
					break;
				case enumSDKVariableType.enumSDKVariableTypeDate_And_Time:
					eddTypeString = "DATE_AND_TIME";
					break;
				case enumSDKVariableType.enumSDKVariableTypeDuration:
					eddTypeString = "DURATION";
					break;
				case enumSDKVariableType.enumSDKVariableTypeTimeValue:
					eddTypeString = "TIME_VALUE";
					break;
				case enumSDKVariableType.enumSDKVariableTypeBitString:
					eddTypeString = "BITSTRING";
					break;
				case enumSDKVariableType.enumSDKVariableTypeVisibleString:
					eddTypeString = "VISIBLE";
					break;
				case enumSDKVariableType.enumSDKVariableTypeASCII:
					eddTypeString = "ASCII";
					break;
				case enumSDKVariableType.enumSDKVariableTypeOctetString:
					eddTypeString = "OCTET";
					break;
				case enumSDKVariableType.enumSDKVariableTypePacked_ASCII:
					eddTypeString = "PACKED_ASCII";
					break;
				case enumSDKVariableType.enumSDKVariableTypeEUC:
					eddTypeString = "EUC";
					break;
				case enumSDKVariableType.enumSDKVariableTypePassword:
					eddTypeString = "PASSWORD";
					break;
				default:
					// The cases cover exactly the codes the mapping switch accepts, so a code that
					// got past that switch always finds a string here.
					throw new InvalidOperationException(string.Format("Unknown SDK datatype {0}", sdkDatatype));
			}
			return eddTypeString;
		}
		#endregion

		#region EventHandler

		/// <summary>
		/// Called by <see cref="_RangesObserver"/> when the allowed ranges value changed.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"><see cref="EventArgs"/>Empty because &lt;ValueChanged&gt; does not have arguments.</param>
		private void OnRangesChanged(object sender, EventArgs e)
		{
			// The current Value is the last type this observer set; ranges are applied only to the
			// BitEnumerated8 and PasswordString codes, and other types ignore range changes.
			IEddVariableType value = (IEddVariableType) Value;
			if (value.TypeCode == EddVariableTypeCode.BitEnumerated8 || value.TypeCode == EddVariableTypeCode.PasswordString)
			{
				// An empty range list changes nothing; otherwise only the first interval is used
				// and any further intervals are ignored.
				if (_RangesObserver.Value.Length > 0)
				{
					IEddRangeInterval range = _RangesObserver.Value[0];
					// The type must already carry a non-null TypeRange for this comparison; when
					// the range differs, a new type keeps code, native code and scaling and swaps
					// in only the range, then goes through SetValueInternal.
					if (value.TypeRange.CompareTo(range) != 0)
					{
						SetValueInternal(
							new EddVariableType(value.TypeCode, value.NativeTypeCode, range, value.ScalingFactor, value.ScalingFactorEnabled));
					}
				}
			}
		}

		#endregion
	}
}
