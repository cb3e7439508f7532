/*
 * Converts attribute values to and from a byte stream in which a type tag byte from the private
 * AttributeType enum is followed by that type's payload. Serialize picks the tag by testing the
 * value against a fixed sequence of interfaces. It encodes simple values directly through
 * BaseConverter and hands composite ones to their own wrapper classes, which may need the device
 * driver and the online/offline index. Deserialize reads the tag, advances the shared position and
 * rebuilds the matching class, reading the payload fields in the same order Serialize wrote them.
 * Both ends must agree on the tag numbers and on each payload's field order.
 */
using System;

using DeviceDriverAccess;
using Types;

namespace TcpCommunication.Attributes
{
	/// <summary>
	/// Holds no state of its own; every class Deserialize can build is assigned to it as the common
	/// result type.
	/// </summary>
	[Serializable]
	public class CAttributeValueBase : IAttributeValueBase
	{
		public CAttributeValueBase()
		{
		}

		/// <summary>
		/// Tag byte written ahead of each payload. These numbers are the values on the wire, so
		/// renumbering or reusing one makes existing streams decode as a different type; 0 marks a
		/// null or unrecognised value and decodes to null.
		/// </summary>
		private enum AttributeType : byte
		{
			UnknownOrNull		= 0,
			Handling			= 1,
			Index1				= 2,
			Index2				= 3,
			Index3				= 4,
			Index4				= 5,
			Real4				= 6,
			Real8				= 7,

			VariableType		= 8,

			Boolean				= 9,
			StringPackedAscii	= 10,	
			ImageData			= 11,	
			ImagePath			= 12,
			StringPassword		= 13,
			String				= 14,
			StringAscii			= 15,
			StringId            = 16,

			BitEnum1			= 17,
			BitEnum2			= 18,
			BitEnum3			= 19,
			BitEnum4			= 20,

			Enum1				= 21,
			Enum2				= 22,
			Enum3				= 23,
			Enum4				= 24,

			UInt1				= 25,
			UInt2				= 26,
			UInt3				= 27,
			UInt4				= 28,

			Int1				= 29,
			Int2				= 30,
			Int3				= 31,
			Int4				= 32,

			EnumList			= 33,
			MenuItems			= 34,
			Range				= 35,

			NamedSize           = 36,
			ChartType           = 37,
			ValueReference      = 38,
			ValueDate           = 39, 
			ValueTimeValue      = 40,
			Orientation         = 41,
			GridVectors			= 42,
			SingleValueList		= 43,
			LineType			= 44,
			Scaling				= 45,
			ValueReferenceList  = 46,
			WaveFormType		= 47,
			WaveFormHorizontalData = 48,
			WaveFormVerticalData = 49,
			WaveFormXYData      = 50,
			WaveFormYTData      = 51,
			ValueNamedMembers   = 52,
		}

		/// <summary>
		/// Returns the tag byte followed by the payload. A null value, or one that matches none of
		/// the tested interfaces, leaves data null and yields the single byte 0, which Deserialize
		/// turns back into null. deviceDriver and onOffline are used only by the composite wrappers
		/// in the outer branches. Example: a CAttrValueBoolean holding true gives tag 9 followed by
		/// the SerializeBool bytes.
		/// </summary>
		public static byte[] Serialize(IAttributeValueBase value,
			DeviceDriverAccess.IDeviceDriver deviceDriver,
			eOnOfflineIdx onOffline)
		{
            byte[] retVal = null;
			byte[] data = null;

			AttributeType attributeType = AttributeType.UnknownOrNull;

			if (value != null)
			{
				// Single-value types are tested first. A value implementing
				// IAttrValueSingleValueBase that matches no inner test never reaches the composite
				// tests below and ends up as tag 0. In each chain the first matching interface
				// wins, so an object implementing several gets the earliest tag.
				if (value is IAttrValueSingleValueBase)
				{
					if (value is IAttrValueHandling)
					{
						attributeType = AttributeType.Handling;
						// Handling is narrowed to a byte here and cast back to eHandling in
						// Deserialize.
						data = BaseConverter.SerializeUInt8((byte) ((IAttrValueHandling)value).GetValue());
					}
					else if (value is IAttrValueIndex4)
					{
						attributeType = AttributeType.Index4;
						// Index4 and Index3 share the UInt32 encoding, and only the tag tells them
						// apart; the same holds for the 3 and 4 variants of BitEnum, Enum and
						// UInt, and for Int3 and Int4 with Int32.
						data = BaseConverter.SerializeUInt32(((IAttrValueIndex4)value).GetValue());
					}
					else if (value is IAttrValueIndex3)
					{
						attributeType = AttributeType.Index3;
						data = BaseConverter.SerializeUInt32(((IAttrValueIndex3)value).GetValue());
					}
					else if (value is IAttrValueIndex2)
					{
						attributeType = AttributeType.Index2;
						data = BaseConverter.SerializeUInt16(((IAttrValueIndex2)value).GetValue());
					}
					else if (value is IAttrValueIndex1)
					{
						attributeType = AttributeType.Index1;
						data = BaseConverter.SerializeUInt8(((IAttrValueIndex1)value).GetValue());
					}
					else if (value is IAttrValueReal4)
					{
						attributeType = AttributeType.Real4;
						data = BaseConverter.SerializeFloat(((IAttrValueReal4)value).GetValue());
					}
					else if (value is IAttrValueReal8)
					{
						attributeType = AttributeType.Real8;
						data = BaseConverter.SerializeDouble(((IAttrValueReal8)value).GetValue());
					}
					else if (value is IAttrVariableType)
					{
						attributeType = AttributeType.VariableType;
						// Two parts are merged in this order: the serialized type, then the base
						// type narrowed to a byte and written as an Int32. Deserialize reads them
						// back in the same order.
						byte[][] typeArrays = new byte[2][];

						typeArrays[0] = BaseConverter.SerializeType(((IAttrVariableType)value).GetType());
						typeArrays[1] = BaseConverter.SerializeInt32((byte)((IAttrVariableType)value).GetBaseType());

						data = BaseConverter.MergeByteArrays(typeArrays);
					}
					else if (value is IAttrValueBoolean)
					{
						attributeType = AttributeType.Boolean;
						data = BaseConverter.SerializeBool(((IAttrValueBoolean)value).GetValue());
					}
					else if (value is IAttrValueImageData)
					{
						attributeType = AttributeType.ImageData;
						data = BaseConverter.SerializeBytes(((IAttrValueImageData)value).GetValue());
					}
					else if (value is IAttrValueImagePath)
					{
						attributeType = AttributeType.ImagePath;
						data = BaseConverter.SerializeString(((IAttrValueImagePath)value).GetValueString());
					}
					else if (value is IParamValueStringPackedAscii)
					{
						// The specialised string interfaces are tested before IParamValueString.
						// Each one emits its own tag, although all of them use SerializeString on
						// the text.
						attributeType = AttributeType.StringPackedAscii;
						data = BaseConverter.SerializeString(((IParamValueStringPackedAscii)value).GetValueString());
					}
					else if (value is IParamValueStringPassword)
					{
						attributeType = AttributeType.StringPassword;
						data = BaseConverter.SerializeString(((IParamValueStringPassword)value).GetValueString());
					}
					else if (value is IParamValueStringAscii)
					{
						attributeType = AttributeType.StringAscii;
						data = BaseConverter.SerializeString(((IParamValueStringAscii)value).GetValueString());
					}
					else if (value is IParamValueString)
					{
						attributeType = AttributeType.String;
						data = BaseConverter.SerializeString(((IParamValueString)value).GetValueString());
					}
					else if (value is IAttrValueStringId)
					{
						attributeType = AttributeType.StringId;
						data = BaseConverter.SerializeString(((IAttrValueStringId)value).GetValue());
					}
					else if (value is IAttrValueBitEnum1)
					{
						attributeType = AttributeType.BitEnum1;
						data = BaseConverter.SerializeUInt8(((IAttrValueBitEnum1)value).GetValue());
					}
					else if (value is IAttrValueBitEnum2)
					{
						attributeType = AttributeType.BitEnum2;
						data = BaseConverter.SerializeUInt16(((IAttrValueBitEnum2)value).GetValue());
					}
					else if (value is IAttrValueBitEnum3)
					{
						attributeType = AttributeType.BitEnum3;
						data = BaseConverter.SerializeUInt32(((IAttrValueBitEnum3)value).GetValue());
					}
					else if (value is IAttrValueBitEnum4)
					{
						attributeType = AttributeType.BitEnum4;
						data = BaseConverter.SerializeUInt32(((IAttrValueBitEnum4)value).GetValue());
					}
					else if (value is IAttrValueEnum1)
					{
						attributeType = AttributeType.Enum1;
						data = BaseConverter.SerializeUInt8(((IAttrValueEnum1)value).GetValue());
					}
					else if (value is IAttrValueEnum2)
					{
						attributeType = AttributeType.Enum2;
						data = BaseConverter.SerializeUInt16(((IAttrValueEnum2)value).GetValue());
					}
					else if (value is IAttrValueEnum3)
					{
						attributeType = AttributeType.Enum3;
						data = BaseConverter.SerializeUInt32(((IAttrValueEnum3)value).GetValue());
					}
					else if (value is IAttrValueEnum4)
					{
						attributeType = AttributeType.Enum4;
						data = BaseConverter.SerializeUInt32(((IAttrValueEnum4)value).GetValue());
					}
					else if (value is IAttrValueUnsignedInteger1)
					{
						attributeType = AttributeType.UInt1;
						data = BaseConverter.SerializeUInt8(((IAttrValueUnsignedInteger1)value).GetValue());
					}
					else if (value is IAttrValueUnsignedInteger2)
					{
						attributeType = AttributeType.UInt2;
						data = BaseConverter.SerializeUInt16(((IAttrValueUnsignedInteger2)value).GetValue());
					}
					else if (value is IAttrValueUnsignedInteger3)
					{
						attributeType = AttributeType.UInt3;
						data = BaseConverter.SerializeUInt32(((IAttrValueUnsignedInteger3)value).GetValue());
					}
					else if (value is IAttrValueUnsignedInteger4)
					{
						attributeType = AttributeType.UInt4;
						data = BaseConverter.SerializeUInt32(((IAttrValueUnsignedInteger4)value).GetValue());
					}
					else if (value is IAttrValueSignedInteger1)
					{
						attributeType = AttributeType.Int1;
						data = BaseConverter.SerializeInt8(((IAttrValueSignedInteger1)value).GetValue());
					}
					else if (value is IAttrValueSignedInteger2)
					{
						attributeType = AttributeType.Int2;
						data = BaseConverter.SerializeInt16(((IAttrValueSignedInteger2)value).GetValue());
					}
					else if (value is IAttrValueSignedInteger3)
					{
						attributeType = AttributeType.Int3;
						data = BaseConverter.SerializeInt32(((IAttrValueSignedInteger3)value).GetValue());
					}
					else if (value is IAttrValueSignedInteger4)
					{
						attributeType = AttributeType.Int4;
						data = BaseConverter.SerializeInt32(((IAttrValueSignedInteger4)value).GetValue());
					}
					else if (value is IAttrValueNamedSize)
					{
						attributeType = AttributeType.NamedSize;
						// Enum-valued attributes such as NamedSize, ChartType, Orientation,
						// Scaling and WaveFormType are written as their Int32 value and cast back
						// to the enum when read.
						data = BaseConverter.SerializeInt32((int)((IAttrValueNamedSize)value).GetValue());
					}
					else if (value is IAttrValueChartType)
					{
						attributeType = AttributeType.ChartType;
						data = BaseConverter.SerializeInt32((int)((IAttrValueChartType)value).GetValue());
					}
					else if (value is IParamValueDate)
					{
						attributeType = AttributeType.ValueDate;
						// Stored as DateTime ticks in an Int64; Deserialize passes those ticks
						// straight to the CParamValueDate constructor.
						data = BaseConverter.SerializeInt64(((IParamValueDate)value).GetDateValue().Ticks);

					}
					else if (value is IParamValueTimeValue)
					{
						attributeType = AttributeType.ValueTimeValue;
						// The cast unboxes the result of GetValueAnyType, so it succeeds only when
						// the boxed value is a uint.
						data = BaseConverter.SerializeUInt32((uint)((IParamValueTimeValue)value).GetValueAnyType());
					}
					else if (value is IAttrValueOrientation)
					{
						attributeType = AttributeType.Orientation;
						data = BaseConverter.SerializeInt32((int)((IAttrValueOrientation)value).GetValue());
					}
					else if (value is IAttrValueLineType)
					{
						attributeType = AttributeType.LineType;
						// Written as two Int32 values, the line type followed by the qualifier;
						// Deserialize reads them in that order.
						byte[][] typeArrays = new byte[2][];

						typeArrays[0] = BaseConverter.SerializeInt32((int)((IAttrValueLineType)value).GetValue());
						typeArrays[1] = BaseConverter.SerializeInt32(((IAttrValueLineType)value).GetDataLineTypeQualifier());

						data = BaseConverter.MergeByteArrays(typeArrays);
					}
					else if (value is IAttrValueScaling)
					{
						attributeType = AttributeType.Scaling;
						data  = BaseConverter.SerializeInt32 ((int)((IAttrValueScaling)value).GetValue());
					}
					else if (value is IAttrValueWaveFormType)
					{
						attributeType = AttributeType.WaveFormType;
						data  = BaseConverter.SerializeInt32 ((int)((IAttrValueWaveFormType)value).GetValue());
					}
				}
				else if (value is IAttrValueMenuItems)
				{
					attributeType = AttributeType.MenuItems;
					// Composite values are copied into their concrete wrapper, which writes its
					// own layout; the driver and the online/offline index go to the wrapper
					// constructor.
					CAttrValueMenuItems menuItems = new CAttrValueMenuItems((IAttrValueMenuItems)value, deviceDriver, onOffline);
					data  = menuItems.SerializeMenuItems ();
				}
				else if (value is IAttrValueEnumList)
				{
					attributeType = AttributeType.EnumList;
					CAttrValueEnumList enumList = new CAttrValueEnumList((IAttrValueEnumList)value, deviceDriver, onOffline);
					data  = enumList.SerializeEnumList ();
				}
				else if (value is IAttrValueRange)
				{
					attributeType = AttributeType.Range;
					CAttrValueRange range = new CAttrValueRange((IAttrValueRange)value, deviceDriver, onOffline);
					data  = range.SerializeRange ();
				}
				else if (value is IAttrValueReference)
				{
					// IAttrValueReference has to be before IAttrValueSingleValueList, because
					// IAttrValueReference is a specialization of IAttrValueSingleValueList.
					attributeType = AttributeType.ValueReference;
					// Unlike the other composites, the reference wrapper is built without the
					// driver or the online/offline index.
					CAttrValueReference valueReference = new CAttrValueReference((IAttrValueReference)value);
					data = valueReference.SerializeValueReference();
				}
				else if (value is IAttrValueSingleValueList)
				{
					attributeType = AttributeType.SingleValueList;
					CAttrValueSingleValueList singleValueList = new CAttrValueSingleValueList((IAttrValueSingleValueList)value,
						deviceDriver, onOffline);
					// The single-value list serializer takes the driver again, in addition to the
					// one given to its constructor.
					data = singleValueList.SerializeSingleValueList(deviceDriver);
				}
				else if (value is IAttrValueGridVectors)
				{
					attributeType = AttributeType.GridVectors;
					CAttrValueGridVectors attrValueGridVectors = new CAttrValueGridVectors((IAttrValueGridVectors)value, deviceDriver, onOffline);
					data = attrValueGridVectors.SerializeGridVectors(deviceDriver);
				}
				else if (value is IAttrValueNamedMembers)
				{
					attributeType = AttributeType.ValueNamedMembers;
					CAttrValueNamedMembers namedMembers = new CAttrValueNamedMembers((IAttrValueNamedMembers)value, deviceDriver, onOffline);

					data = namedMembers.SerializeValueNamedMembers();
				}
				else if (value is IAttrValueReferenceList)
				{
					attributeType = AttributeType.ValueReferenceList;
					CAttrValueReferenceList valueReferenceList = new CAttrValueReferenceList((IAttrValueReferenceList)value, deviceDriver, onOffline);
					data  = valueReferenceList.SerializeValueReferenceList ();
				}
				else if (value is IAttrValueWaveFormHorizontalData)
				{
					attributeType = AttributeType.WaveFormHorizontalData;
					CAttrValueWaveFormHorizontalData attrValueWaveFormHorizontalData = new CAttrValueWaveFormHorizontalData((IAttrValueWaveFormHorizontalData)value, deviceDriver, onOffline);
					data = attrValueWaveFormHorizontalData.SerializeWaveFormHorizontalData(deviceDriver);
				}
				else if (value is IAttrValueWaveFormVerticalData)
				{
					attributeType = AttributeType.WaveFormVerticalData;
					CAttrValueWaveFormVerticalData attrValueWaveFormVerticalData = new CAttrValueWaveFormVerticalData((IAttrValueWaveFormVerticalData)value, deviceDriver, onOffline);
					data = attrValueWaveFormVerticalData.SerializeWaveFormVerticalData(deviceDriver);
				}
				else if (value is IAttrValueWaveFormXYData)
				{
					attributeType = AttributeType.WaveFormXYData;
					CAttrValueWaveFormXYData attrValueWaveFormXYData = new CAttrValueWaveFormXYData((IAttrValueWaveFormXYData)value, deviceDriver, onOffline);
					data = attrValueWaveFormXYData.SerializeWaveFormXYData(deviceDriver);
				}
				else if (value is IAttrValueWaveFormYTData)
				{
					attributeType = AttributeType.WaveFormYTData;
					CAttrValueWaveFormYTData attrValueWaveFormYTData = new CAttrValueWaveFormYTData((IAttrValueWaveFormYTData)value, deviceDriver, onOffline);
					// The YT wave-form serializer is the only one here that also receives
					// onOffline.
					data = attrValueWaveFormYTData.SerializeWaveFormYTData(deviceDriver, onOffline);
				}
			}

			// The tag is always encoded, but it is kept only when a payload exists.
			byte[] typeArray = BaseConverter.SerializeUInt8((byte) attributeType);

			// With no payload the tag is dropped and a lone 0 is returned instead, so a matched
			// tag is never sent without data.
			if (data != null)
			{
				// One buffer sized for both parts: the tag at offset 0 and the payload right after
				// it.
				retVal = new byte [typeArray.Length + data.Length];
				typeArray.CopyTo(retVal, 0);
				data.CopyTo(retVal, typeArray.Length);
			}
			else
				retVal = BaseConverter.SerializeUInt8(0); // CAttributeValueBase.AttributeType.UnknownOrNull

			return retVal;
		}

		/// <summary>
		/// Reads one tag byte at position, then that type's payload, and leaves position just past
		/// what was consumed so the caller can read the next item from the same array. Tag 0, or
		/// any byte that is not a defined AttributeType value, matches no payload case and returns
		/// null after consuming only the tag. Example: tag 22 followed by a UInt16 of 300 gives a
		/// CAttrValueEnum2 whose GetValue returns 300.
		/// </summary>
		public static CAttributeValueBase Deserialize (byte[] data, ref int position)
		{
			CAttributeValueBase retVal = null;

			AttributeType attributeType;
			attributeType = (AttributeType) BaseConverter.DeserializeUInt8(data, ref position);

			switch(attributeType)
			{
				case AttributeType.Handling:
					// The byte written from the Handling value is cast back to eHandling.
					retVal = new	CAttrValueHandling((eHandling)BaseConverter.DeserializeUInt8(data, ref position));
					break;
				case AttributeType.Index1:
					retVal = new CAttrValueIndex1(BaseConverter.DeserializeUInt8(data, ref position));
					break;
				case AttributeType.Index2:
					retVal = new CAttrValueIndex2(BaseConverter.DeserializeUInt16(data, ref position));
					break;
				case AttributeType.Index3:
					retVal = new CAttrValueIndex3(BaseConverter.DeserializeUInt32(data, ref position));
					break;
				case AttributeType.Index4:
					// Reads the same UInt32 encoding as Index3; the tag alone picks the class.
					retVal = new CAttrValueIndex4(BaseConverter.DeserializeUInt32(data, ref position));
					break;
				case AttributeType.Real4:
					retVal = new CAttrValueReal4(BaseConverter.DeserializeFloat(data, ref position));
					break;
				case AttributeType.Real8:
					retVal = new CAttrValueReal8(BaseConverter.DeserializeDouble(data, ref position));
					break;
				case AttributeType.VariableType:
					// Reads the type first, then the Int32 base type, which is narrowed to a byte
					// before the cast to tParamType, mirroring Serialize.
					retVal = new CAttrVariableType(BaseConverter.DeserializeType(data, ref position), (tParamType)(byte)BaseConverter.DeserializeInt32(data, ref position));
					break; 
				case AttributeType.Boolean:
					retVal = new CAttrValueBoolean(BaseConverter.DeserializeBool(data, ref position));
					break;
				case AttributeType.ImageData:
					retVal = new CAttrValueImageData(BaseConverter.DeserializeBytes(data, ref position));
					break;
				case AttributeType.ImagePath:
					retVal = new CAttrValueImagePath(BaseConverter.DeserializeString(data, ref position));
					break;
				case AttributeType.StringAscii:
					retVal = new CAttrValueStringAsciiValue(BaseConverter.DeserializeString(data, ref position));
					break;
				case AttributeType.StringPackedAscii:
					retVal = new CParamValueStringPackedAscii(BaseConverter.DeserializeString(data, ref position));
					break;
				case AttributeType.StringPassword:
					retVal = new CParamValueStringPassword(BaseConverter.DeserializeString(data, ref position));
					break;
				case AttributeType.StringId:
					retVal = new CAttrValueStringId(BaseConverter.DeserializeString(data, ref position));
					break;
				case AttributeType.String:
					retVal = new CParamValueString(BaseConverter.DeserializeString(data, ref position));
					break;
				case AttributeType.BitEnum1:
					retVal = new CAttrValueBitEnum1(BaseConverter.DeserializeUInt8(data, ref position));
					break;
				case AttributeType.BitEnum2:
					retVal = new CAttrValueBitEnum2(BaseConverter.DeserializeUInt16(data, ref position));
					break;
				case AttributeType.BitEnum3:
					retVal = new CAttrValueBitEnum3(BaseConverter.DeserializeUInt32(data, ref position));
					break;
				case AttributeType.BitEnum4:
					retVal = new CAttrValueBitEnum4(BaseConverter.DeserializeUInt32(data, ref position));
					break;
				case AttributeType.Enum1:
					retVal = new CAttrValueEnum1(BaseConverter.DeserializeUInt8(data, ref position));
					break;
				case AttributeType.Enum2:
					retVal = new CAttrValueEnum2(BaseConverter.DeserializeUInt16(data, ref position));
					break;
				case AttributeType.Enum3:
					retVal = new CAttrValueEnum3(BaseConverter.DeserializeUInt32(data, ref position));
					break;
				case AttributeType.Enum4:
					retVal = new CAttrValueEnum4(BaseConverter.DeserializeUInt32(data, ref position));
					break;
				case AttributeType.UInt1:
					retVal = new CAttrValueUnsignedInteger1(BaseConverter.DeserializeUInt8(data, ref position));
					break;
				case AttributeType.UInt2:
					retVal = new CAttrValueUnsignedInteger2(BaseConverter.DeserializeUInt16(data, ref position));
					break;
				case AttributeType.UInt3:
					retVal = new CAttrValueUnsignedInteger3(BaseConverter.DeserializeUInt32(data, ref position));
					break;
				case AttributeType.UInt4:
					retVal = new CAttrValueUnsignedInteger4(BaseConverter.DeserializeUInt32(data, ref position));
					break;
				case AttributeType.Int1:
					retVal = new CAttrValueSignedInteger1(BaseConverter.DeserializeInt8(data, ref position));
					break;
				case AttributeType.Int2:
					retVal = new CAttrValueSignedInteger2(BaseConverter.DeserializeInt16(data, ref position));
					break;
				case AttributeType.Int3:
					retVal = new CAttrValueSignedInteger3(BaseConverter.DeserializeInt32(data, ref position));
					break;
				case AttributeType.Int4:
					retVal = new CAttrValueSignedInteger4(BaseConverter.DeserializeInt32(data, ref position));
					break;
				case AttributeType.MenuItems:
					// Composite tags hand the array and position to the type's static reader,
					// which must consume exactly the layout its serializer wrote, or every later
					// read from this array is misaligned.
					retVal = CAttrValueMenuItems.DeserializeMenuItems(data, ref position);
					break;
				case AttributeType.EnumList:
					retVal = CAttrValueEnumList.DeserializeEnumList(data, ref position);
					break;
				case AttributeType.Range:
					retVal = CAttrValueRange.DeserializeRange(data, ref position);
					break;
				case AttributeType.ValueReference:
					retVal = CAttrValueReference.DeserializeValueReference(data, ref position);
					break;
				case AttributeType.SingleValueList:
					retVal = CAttrValueSingleValueList.DeserializeSingleValueList(data, ref position);
					break;
				case AttributeType.GridVectors:
					retVal = CAttrValueGridVectors.DeserializeGridVectors(data, ref position);
					break;
				case AttributeType.NamedSize:
					retVal = new CAttrValueNamedSize((eNamedSize)BaseConverter.DeserializeInt32(data, ref position));
					break;
				case AttributeType.ChartType:
					retVal = new CAttrValueChartType((eChartType)BaseConverter.DeserializeInt32(data, ref position));
					break;
				case AttributeType.ValueDate:
					// The Int64 read here is the DateTime ticks value written by Serialize.
					retVal = new CParamValueDate(BaseConverter.DeserializeInt64(data, ref position));
					break;
				case AttributeType.ValueTimeValue:
					// Reads the uint that Serialize unboxed from the time value.
					retVal = new CParamValueTimeValue(BaseConverter.DeserializeUInt32(data, ref position));
					break;
				case AttributeType.Orientation:
					retVal = new CAttrValueOrientation((eOrientation) BaseConverter.DeserializeInt32(data, ref position));
					break;
				case AttributeType.LineType:
					// C# evaluates arguments left to right, so the first Int32 read is the line
					// type and the second is the qualifier, matching the write order.
					retVal = new CAttrValueLineType((eLineType) BaseConverter.DeserializeInt32(data, ref position), BaseConverter.DeserializeInt32(data, ref position));
					break;
				case AttributeType.Scaling:
					retVal = new CAttrValueScaling((eScaling)BaseConverter.DeserializeInt32(data, ref position));
					break;
				case AttributeType.ValueReferenceList:
					retVal = CAttrValueReferenceList.DeserializeValueReferenceList(data, ref position);
					break;
				case AttributeType.ValueNamedMembers:
					retVal = CAttrValueNamedMembers.DeserializeValueNamedMembers(data, ref position);
					break;
				case AttributeType.WaveFormType:
					retVal = new CAttrValueWaveFormType((eWaveFormType)BaseConverter.DeserializeInt32(data, ref position));
					break;
				case AttributeType.WaveFormHorizontalData:
					retVal = CAttrValueWaveFormHorizontalData.DeserializeWaveFormHorizontalData(data, ref position);
					break;
				case AttributeType.WaveFormVerticalData:
					retVal = CAttrValueWaveFormVerticalData.DeserializeWaveFormVerticalData(data, ref position);
					break;
				case AttributeType.WaveFormXYData:
					retVal = CAttrValueWaveFormXYData.DeserializeWaveFormXYData(data, ref position);
					break;
				case AttributeType.WaveFormYTData:
					retVal = CAttrValueWaveFormYTData.DeserializeWaveFormYTData(data, ref position);
					break;
				// Tag 0 leaves retVal null; no payload follows it.
				case AttributeType.UnknownOrNull:
					break;
			}

			return retVal;
		}
	}
}
