// Stand-in for the value interfaces of the DeviceDriverAccess type library, which are not part of
// the repo. Written from their implementers (the wire copies in TcpCommunication.Attributes and
// the driver's values) and from the type tests in CAttributeValueBase.Serialize, whose order
// gives the inheritance. Members are those that callers use or that both implementers provide.
using System;
using DeviceDriverAccess;

namespace Types
{
    /// <summary>
    /// Any attribute value handed out by a driver.
    /// </summary>
    public interface IAttributeValueBase
    {
    }

    /// <summary>
    /// A value with a single boxed value and its text.
    /// </summary>
    public interface IAttrValueSingleValueBase : IAttributeValueBase
    {
        ValueType GetValueAnyType();

        string GetValueString();
    }

    /// <summary>An index of 1 byte.</summary>
    public interface IAttrValueIndex1 : IAttrValueSingleValueBase
    {
        byte GetValue();
    }

    /// <summary>An index of 2 bytes.</summary>
    public interface IAttrValueIndex2 : IAttrValueSingleValueBase
    {
        ushort GetValue();
    }

    /// <summary>An index of 3 bytes.</summary>
    public interface IAttrValueIndex3 : IAttrValueSingleValueBase
    {
        uint GetValue();
    }

    /// <summary>An index of 4 bytes.</summary>
    public interface IAttrValueIndex4 : IAttrValueSingleValueBase
    {
        uint GetValue();
    }

    /// <summary>A bit enumeration of 1 byte.</summary>
    public interface IAttrValueBitEnum1 : IAttrValueSingleValueBase
    {
        byte GetValue();
    }

    /// <summary>A bit enumeration of 2 bytes.</summary>
    public interface IAttrValueBitEnum2 : IAttrValueSingleValueBase
    {
        ushort GetValue();
    }

    /// <summary>A bit enumeration of 3 bytes.</summary>
    public interface IAttrValueBitEnum3 : IAttrValueSingleValueBase
    {
        uint GetValue();
    }

    /// <summary>A bit enumeration of 4 bytes.</summary>
    public interface IAttrValueBitEnum4 : IAttrValueSingleValueBase
    {
        uint GetValue();
    }

    /// <summary>An enumeration of 1 byte.</summary>
    public interface IAttrValueEnum1 : IAttrValueSingleValueBase
    {
        byte GetValue();
    }

    /// <summary>An enumeration of 2 bytes.</summary>
    public interface IAttrValueEnum2 : IAttrValueSingleValueBase
    {
        ushort GetValue();
    }

    /// <summary>An enumeration of 3 bytes.</summary>
    public interface IAttrValueEnum3 : IAttrValueSingleValueBase
    {
        uint GetValue();
    }

    /// <summary>An enumeration of 4 bytes.</summary>
    public interface IAttrValueEnum4 : IAttrValueSingleValueBase
    {
        uint GetValue();
    }

    /// <summary>An unsigned integer of 1 byte.</summary>
    public interface IAttrValueUnsignedInteger1 : IAttrValueSingleValueBase
    {
        byte GetValue();
    }

    /// <summary>An unsigned integer of 2 bytes.</summary>
    public interface IAttrValueUnsignedInteger2 : IAttrValueSingleValueBase
    {
        ushort GetValue();
    }

    /// <summary>An unsigned integer of 3 bytes.</summary>
    public interface IAttrValueUnsignedInteger3 : IAttrValueSingleValueBase
    {
        uint GetValue();
    }

    /// <summary>An unsigned integer of 4 bytes.</summary>
    public interface IAttrValueUnsignedInteger4 : IAttrValueSingleValueBase
    {
        uint GetValue();
    }

    /// <summary>A signed integer of 1 byte.</summary>
    public interface IAttrValueSignedInteger1 : IAttrValueSingleValueBase
    {
        sbyte GetValue();
    }

    /// <summary>A signed integer of 2 bytes.</summary>
    public interface IAttrValueSignedInteger2 : IAttrValueSingleValueBase
    {
        short GetValue();
    }

    /// <summary>A signed integer of 3 bytes.</summary>
    public interface IAttrValueSignedInteger3 : IAttrValueSingleValueBase
    {
        int GetValue();
    }

    /// <summary>A signed integer of 4 bytes.</summary>
    public interface IAttrValueSignedInteger4 : IAttrValueSingleValueBase
    {
        int GetValue();
    }

    /// <summary>A 4-byte floating point number.</summary>
    public interface IAttrValueReal4 : IAttrValueSingleValueBase
    {
        float GetValue();
    }

    /// <summary>An 8-byte floating point number.</summary>
    public interface IAttrValueReal8 : IAttrValueSingleValueBase
    {
        double GetValue();
    }

    /// <summary>A boolean.</summary>
    public interface IAttrValueBoolean : IAttrValueSingleValueBase
    {
        bool GetValue();
    }

    /// <summary>A string id, held as its text.</summary>
    public interface IAttrValueStringId : IAttrValueSingleValueBase
    {
        string GetValue();
    }

    /// <summary>Access rights of a variable.</summary>
    public interface IAttrValueHandling : IAttrValueSingleValueBase
    {
        eHandling GetValue();
    }

    /// <summary>A named size.</summary>
    public interface IAttrValueNamedSize : IAttrValueSingleValueBase
    {
        eNamedSize GetValue();
    }

    /// <summary>A chart type.</summary>
    public interface IAttrValueChartType : IAttrValueSingleValueBase
    {
        eChartType GetValue();
    }

    /// <summary>An orientation.</summary>
    public interface IAttrValueOrientation : IAttrValueSingleValueBase
    {
        eOrientation GetValue();
    }

    /// <summary>An axis scaling.</summary>
    public interface IAttrValueScaling : IAttrValueSingleValueBase
    {
        eScaling GetValue();
    }

    /// <summary>A wave form type.</summary>
    public interface IAttrValueWaveFormType : IAttrValueSingleValueBase
    {
        eWaveFormType GetValue();
    }

    /// <summary>
    /// Line type of a graph source and its data line qualifier.
    /// </summary>
    public interface IAttrValueLineType : IAttrValueSingleValueBase
    {
        eLineType GetValue();

        int GetDataLineTypeQualifier();
    }

    /// <summary>
    /// Type of a variable: its runtime type and its base parameter type.
    /// </summary>
    public interface IAttrVariableType : IAttrValueSingleValueBase
    {
        Type GetType();

        tParamType GetBaseType();

        int GetByteSize();
    }

    /// <summary>
    /// A string parameter as bytes.
    /// </summary>
    public interface IParamValueString : IAttrValueSingleValueBase
    {
        byte[] GetValue();

        int GetLength();
    }

    /// <summary>An ASCII string parameter.</summary>
    public interface IParamValueStringAscii : IParamValueString
    {
    }

    /// <summary>A packed ASCII string parameter.</summary>
    public interface IParamValueStringPackedAscii : IParamValueStringAscii
    {
    }

    /// <summary>A password string parameter.</summary>
    public interface IParamValueStringPassword : IParamValueStringAscii
    {
    }

    /// <summary>An octet string parameter.</summary>
    public interface IParamValueStringOctet : IParamValueString
    {
    }

    /// <summary>The path of an image.</summary>
    public interface IAttrValueImagePath : IParamValueStringAscii
    {
    }

    /// <summary>The bytes of an image.</summary>
    public interface IAttrValueImageData : IParamValueStringOctet
    {
    }

    /// <summary>
    /// A date (day, month, years since 1900).
    /// </summary>
    public interface IParamValueDate : IAttrValueSingleValueBase
    {
        DateTime GetDateValue();

        byte[] GetValueBytes();

        void SetValueParts(byte dayOfMonth, byte month, byte yearsSince1900);
    }

    /// <summary>
    /// A time value counted in 1/32 milliseconds.
    /// </summary>
    public interface IParamValueTimeValue : IAttrValueSingleValueBase
    {
        TimeSpan GetTimeSpanValue();

        byte[] GetValueBytes();

        void SetValueParts(long NumberOfMillisecondsDiv32);
    }

    /// <summary>
    /// A relation between parameters (the driver only).
    /// </summary>
    public interface IAttrValueRelationInfo : IAttrValueSingleValueBase
    {
        eRelationType GetRelationType();

        IAttrValueReferenceList GetCauseParameterList();

        IAttrValueReferenceList GetAffectedParameterList();
    }

    /// <summary>
    /// The last communication error (the driver only).
    /// </summary>
    public interface IAttrValueErrorInfo : IAttributeValueBase
    {
        string GetErrorMessage();

        int GetErrorNumber();
    }

    /// <summary>
    /// A reference to one TLO.
    /// </summary>
    public interface IAttrValueReference : IAttributeValueBase
    {
        eTLOKind GetKind();

        short GetTLOId();

        string GetName();
    }

    /// <summary>
    /// A list of items, each with flags.
    /// </summary>
    public interface IAttrValueListValueBase : IAttributeValueBase
    {
        ushort GetItemCount();

        tListItemFlags GetItem_Flags(ushort ItemNo, IDeviceDriver me, eOnOfflineIdx Status);
    }

    /// <summary>
    /// A list of single values.
    /// </summary>
    public interface IAttrValueSingleValueList : IAttrValueListValueBase
    {
        IAttributeValueBase GetItem(ushort ItemNo);
    }

    /// <summary>
    /// The items of an enumeration.
    /// </summary>
    public interface IAttrValueEnumList : IAttrValueListValueBase
    {
        ulong GetItem_Value(ushort ItemNo);

        int GetItem_Label(ushort ItemNo);

        int GetItem_Help(ushort ItemNo);
    }

    /// <summary>
    /// Range limits, given as attribute ids.
    /// </summary>
    public interface IAttrValueRange : IAttrValueListValueBase
    {
        int GetMinimumAttributeId(ushort ItemNo);

        int GetMaximumAttributeId(ushort ItemNo);
    }

    /// <summary>
    /// A list of TLO references.
    /// </summary>
    public interface IAttrValueReferenceList : IAttrValueListValueBase
    {
        short GetItemAttribute_TLOId(ushort ItemNo);

        string GetItemAttribute_Name(ushort ItemNo);

        eTLOKind GetItemAttribute_Kind(ushort ItemNo);
    }

    /// <summary>
    /// The items of a menu.
    /// </summary>
    public interface IAttrValueMenuItems : IAttrValueReferenceList
    {
        int GetItemAttribute_Type(ushort ItemNo);

        int GetItemAttribute_Label(ushort ItemNo);

        int GetItemAttribute_Help(ushort ItemNo);

        int GetItemAttribute_Value(ushort ItemNo);

        int GetItemAttribute_Unit(ushort ItemNo);

        eMenuItemQualifier GetItemAttribute_Qualifier(ushort ItemNo);
    }

    /// <summary>
    /// The members of a collection or record, with their identifiers.
    /// </summary>
    public interface IAttrValueNamedMembers : IAttrValueReferenceList
    {
        string GetItemAttribute_Qualifier(ushort ItemNo);

        string GetItemAttribute_Identifier(ushort ItemNo);

        int GetItemAttribute_Label(ushort ItemNo);

        int GetItemAttribute_Help(ushort ItemNo);
    }

    /// <summary>
    /// Grid vectors, each with its description.
    /// </summary>
    public interface IAttrValueGridVectors : IAttrValueListValueBase
    {
        IAttrValueReference GetVectorDescription(ushort ItemNo);

        IAttrValueSingleValueList GetVector(ushort ItemNo);
    }

    /// <summary>A horizontal wave form (y values).</summary>
    public interface IAttrValueWaveFormHorizontalData : IAttributeValueBase
    {
        int GetNumberOfPoints();

        IAttrValueSingleValueList GetYValues();
    }

    /// <summary>A vertical wave form (x values).</summary>
    public interface IAttrValueWaveFormVerticalData : IAttributeValueBase
    {
        int GetNumberOfPoints();

        IAttrValueSingleValueList GetXValues();
    }

    /// <summary>A wave form of x and y values.</summary>
    public interface IAttrValueWaveFormXYData : IAttributeValueBase
    {
        int GetNumberOfPoints();

        IAttrValueSingleValueList GetXValues();

        IAttrValueSingleValueList GetYValues();
    }

    /// <summary>A wave form of y values over a start and an increment of x.</summary>
    public interface IAttrValueWaveFormYTData : IAttributeValueBase
    {
        int GetNumberOfPoints();

        IAttributeValueBase GetXInitial();

        IAttributeValueBase GetXIncrement();

        IAttrValueSingleValueList GetYValues();
    }
}
