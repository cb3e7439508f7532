using System;

namespace ZenbeFen.Frameworks.GenericUI.EddDataTypes
{
    // Enumerations of the EDD data types, with the member names that the framework's layers use.

    /// <summary>Which description (online device or offline data set) an entity is read from.</summary>
    public enum EddAccessType { Offline, Online, READ, NORMAL }

    /// <summary>The status of an entity's value.</summary>
    public enum EddEntityStatus
    {
        EntityUndefined, Good, Valid = Good, Modified, ValidModified = Modified, Insecure, Invalid, Dynamic, ShadowDynamic,
        Error, Obsolete, DescriptionIncomplete, Available, AvailableIncomplete, Unavailable
    }

    [Flags]
    public enum EddHandlingFlags
    {
        None = 0, Read = 1, HandlingRead = Read, Write = 2, HandlingWrite = Write, Mask = Read | Write,
        Writeonly = 4, Local = 8, Dynamic = 16, MethodMask = 32, Default = Read | Write, UniversalDefault = Default,
        BrowseMask = Mask, Unreadable = Write, ProvideFailure = 64
    }

    public enum EddGridOrientation { Unknown, Vertical, Horizontal }

    public enum EddChartType
    {
        Unknown, DdNoChart, DdLineChart, DdBarChart, DdPieChart, DdScatterChart, DdPercentStackChart,
        AutoRotatedColumnChart, HorizontalBarChart, VerticalBarChart
    }

    public enum EddAxisScalingType { Unknown, Linear, Log }

    public enum EddWaveFormType { Unknown, Simple, EnumBitmapString, CommandBitmapString, ComplexBitmapString }

    /// <summary>
    /// The named sizes of EDD, in the order of the data layer's EddSize's seven pixel entries (and
    /// of the SDK's named sizes); Char, the size observer's initial value, is the default Medium.
    /// </summary>
    public enum EddSizeType { ExtraSmall, Small, Medium, Standard, Large, ExtraLarge, ExtraExtraLarge, Char = Medium }

    public enum EddLineKind { None, HalfLine, SectionBegin, Periodic, Good, Bad, LoLoLimit, LoLimit, HiLimit, HiHiLimit }

    [Flags]
    public enum EddMenuItemQualifiers
    {
        None = 0, Default = None, Readonly = 1, Display_Only = Readonly, Hidden = 2, Inhibit = 4, Local = 8,
        CannotWrite = 16, ResponseCode = 32, Standard = 64
    }

    public enum EddMenuItemType { Unknown, Variable, Menu, Method, EditDisplay, Image, Chart, Graph, Grid, StaticText, Separator, RowBreak, ColumnBreak }

    /// <summary>
    /// Variable type codes: the EDD types that EddVariableType names (Unknown … IP4Address), the
    /// value codes that EddVariableValue derives from the type and the native value (Vt*), and the
    /// EDD type names of the waveform layer (Edd*Type), which name the same value codes.
    /// </summary>
    public enum EddVariableTypeCode
    {
        Unknown, Double, Float, Index, Integer, UnsignedInteger, Enumerated, BitEnumerated, Date, DateTime, Time,
        Duration, TimeValue, Bitstring, String, Password, ScaledInteger, ScaledUnsignedInteger, KFloat64, KFloat32,
        IP4Address,
        PasswordString = Password, BitEnumerated8 = BitEnumerated, DateAndTime = DateTime,
        VtNone = 100, VtINT32, VtUInt32, VtINT64, VtUInt64, VtFloat, VtDouble, VtKSingle, VtKFloat, VtEnum, VtBitEnum,
        VtIndex, VtDate, VtDateTime, VtTime, VtDuration, VtTimeValue, VtString, VtPasswordAscii, VtIP4Address, VtBlob,
        EddIntegerType = VtINT32, EddUnsignedType = VtUInt32, EddFloatType = VtFloat, EddDoubleType = VtDouble,
        EddEnumeratedType = VtEnum, EddBitEnumeratedType = VtBitEnum, EddIndexedStringType = VtIndex, EddDateType = VtDate,
        EddDateAndTimeType = VtDateTime, EddTimeType = VtTime, EddDurationType = VtDuration, EddTimeValueType = VtTimeValue,
        EddStringType = VtString, EddBlobType = VtBlob,
        EddVisibleStringType = 200, EddEncodedStringType, EddByteType, EddOpaqueType, EddBooleanType,
        Bit1 = 300, Bit2, Bit4, Bit7, StringWithoutUTF8, Unicode, TimeDifference, TelralorDate, Currency
    }
}
