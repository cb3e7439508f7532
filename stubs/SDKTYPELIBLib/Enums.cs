// Stand-in for the enums of the SDK's COM type library (SDKTYPELIBLib), which is not part of the
// repo. Members are the names the repo's code uses; where the code spells one value several ways,
// the majority's name is declared and a few others are aliases of equal value.
namespace SDKTYPELIBLib
{
    /// <summary>
    /// State of an asynchronous call, set by the callee.
    /// </summary>
    public enum enumSDKAsyncStatus
    {
        SDKAsyncStatus_Nothing = 0,
        eSDKAS_Started,
        eSDKAS_InProgress,
        SDK_ASYNC_STATUS_DATA_TO_SEND,
        SDKAsyncStatus_Reaction,
        SDKAsyncStatusSuccess,
        SDKAsyncStatusSuccessWithErrorMessage,
        SDKAsyncStatus_Compound,
        SDKAsyncStatusFailed,
        SDKAsyncStatusCancelled,
        SDKAsyncStatusTimeout,
        eAsyncREJECTED
    }

    /// <summary>
    /// Connection state of the DTM to its device.
    /// </summary>
    public enum enumSDKConnectionState
    {
        SDKConnectionStateDisconnected = 0,
        SDKConnectionStateConnected = 1,
        enumSDK_DTMConnectionStateConnecting = 2,
        CONNECTION_ONLINE = SDKConnectionStateConnected,
        eSDKConnectionState_Online = SDKConnectionStateConnected,
        enumSDKSDConnected = SDKConnectionStateConnected
    }

    /// <summary>
    /// A module's answer when the host wants to disconnect or destroy it.
    /// </summary>
    public enum enumSDKQueryDisconnectResult
    {
        sdkQDRCanDisconnect = 0,
        sdkQDRCannotDisconnect,
        sdkQDRForceDisconnect,
        enSDKQueryDisConnectError,
        enumSDKNoDisconnectClose,
        SDK_QUERY_RESULT_NOT_KNOWN,
        SDKQueryDisconnectResultAllowAlways = sdkQDRCanDisconnect
    }

    /// <summary>
    /// Which data set or access a device description object id refers to.
    /// </summary>
    public enum enumSDKAccessType
    {
        SDKAccessTypeRead = 0,
        SDKAccessType_READ_WRITE,
        sdkaccessOnlineDD,
        sdkaccessOfflineDD
    }

    /// <summary>
    /// Icon of a host message box.
    /// </summary>
    public enum enumSDKMessageBoxTypes
    {
    }

    /// <summary>
    /// Buttons offered by a host message box.
    /// </summary>
    public enum enumSDKMessageBoxButtonGroup
    {
    }

    /// <summary>
    /// A message box button.
    /// </summary>
    public enum enumSDKMessageBoxButton
    {
        SDK_MSG_BUTTON_CANCEL = 2
    }

    /// <summary>
    /// Standard attributes a module can observe on a device description object.
    /// </summary>
    public enum enumSDKStdAttributeObserver
    {
        sdkobsMax,
        sdkobsMin,
        sdkobsVarRef,
        sdkobsCmdAxisRef,
        sdkobsAxisScaling,
        sdkobsVarType,
        sdkobsProcCycletime,
        sdkobsVarDispformat,
        sdkobsVarDispitems,
        sdkobsVarEditformat,
        sdkobsEmphasisEmphasis,
        sdkobsVarEnumitems,
        sdkobsGridOrientation,
        sdkobsGridGridCtrl,
        sdkobsVarHandlingflag,
        sdkobsCommonHelp,
        sdkobsImageRef,
        sdkobsImageData,
        sdkobsCommonLabel,
        sdkobsVarLength,
        sdkobsGraphLinecolor,
        sdkobsGraphLinetype,
        sdkobsProcCollMembers,
        sdkobsProcMenuitems,
        sdkobsVarRanges,
        sdkobsCommonSize1,
        sdkobsCommonSize2,
        sdkobsVarState,
        sdkobsCommonStyle,
        sdkobsVarUnit,
        sdkobsItemValid,
        sdkobsVarValue,
        sdkobsGraphKeypoints,
        enumSDKStdAttributeObserver_Caption,
        enumSDKStdAttributeObserver_DDItemNameVariable,
        enumSDKStdAttributeObserver_LabelNumber,
        enumSDKStdAttributeObserver_Minimum,
        enumSDKStdAttributeObserver_Direction,
        enumSDKStdAttributeObserver_ShowAsTime,
        enumSDKStdAttributeObserver_YAxisRef,
        enumSDKStdAttributeObserver_NumberOfPoints,
        enumSDKStdAttributeObserver_Waveform_X_Repeats,
        enumSDKStdAttributeObserver_MinimumNamedSize,
        enumSDKStdAttributeObserver_NamedSize,
        enumSDKStdAttributeObserver_Legacy_Label,
        enumSDKStdAttributeObserver_Contained_By,
        enumSDKStdAttributeObserver_ExpressionElements,
        enumSDKStdAttributeObserver_NamespaceCategory,
        enumSDKStdAttributeObserver_NamespaceScope,
        enumSDKStdAttributeObserver_NamespaceType,
        enumSDKStdAttributeObserver_ScalarRef,
        enumSDKStdAttributeObserver_ValidTargetObjectClasses,
        enumSDKStdAttributeObserver_ValidTargetObjectScopes,
        sdkDisplayVariableData,
        sdkDisplayVariableWaveFormType,
        daqUserLevel,
        daqChartType,
        CMM_ATTR_DD_ENUMSHORTLIST,
        enumSDK_DD_ITEM_STRING_VALUE,
        SDKStdAttributeObserverValueValidity,
        SDKStdAttributeObserverValueAvailability,
        SDKStdAttributeObserverLabelsHintsMask
    }

    /// <summary>
    /// Kind of a device description object.
    /// </summary>
    public enum enumSDKDDObjectType
    {
        enumSDKDDObjectType_VARIABLE,
        enumSDKDDObjectType_MENU,
        enumSDKDDObjectType_EDIT_DISPLAY,
        enumSDKDDObjectType_METHOD,
        enumSDKDDObjectType_BLOCK,
        enumSDKDDObjectType_PARAM,
        enumSDKDDObjectType_PARAM_LIST,
        enumSDKDDObjectType_RESP_CODES,
        enumSDKDDObjectType_UPDATE_ITEM,
        enumSDKDDObjectType_UPDATE_TABLE,
        enumSDKDDObjectType_DRAG_UPDATE_LIST,
        SDK_DD_OBJECT_BUILTIN_ENUM,
        SDK_DD_OBJECT_REF_VAR_NAME
    }

    /// <summary>
    /// Kind of a menu item.
    /// </summary>
    public enum enumSDKDDMenuItemType
    {
        enumSDKDDMenuItemType_Variable,
        enumSDK_DDMIT_MENU,
        enumSDK_DDMIT_RECORD,
        enumSDK_DDMIT_COLLECTION,
        enumSDK_DDMIT_ITEM_ARRAY,
        enumSDK_DDMIT_DATA_ARRAY,
        enumSDK_DDMIT_ENUMERATION,
        enumSDK_DDMIT_ENUMBIT,
        enumSDK_DDMIT_BIT,
        enumSDK_DDMIT_STRING,
        enumSDK_DDMIT_SEPARATOR,
        enumSDK_DDMIT_ROW_BREAK,
        enumSDK_DDMIT_COLUMN_BREAK,
        enumSDK_DDMIT_METHOD,
        enumSDK_DDMIT_CHART,
        enumSDK_DDMIT_GRAPH,
        enumSDK_DDMIT_GRID
    }

    /// <summary>
    /// Qualifier bits of a menu item.
    /// </summary>
    [System.Flags]
    public enum enumSDKDDMenuItemQualifiers
    {
        enumSDK_MENU_ITEM_QUALIFIERS_NONE = 0,
        enumSDK_MENU_ITEM_QUALIFIERS_READONLY = 1,
        enumSDK_MENU_ITEM_QUALIFIERS_DEFAULT = 2,
        enumSDK_MENU_ITEM_QUALIFIERS_DENY_WRITE = 4,
        enumSDK_MENU_ITEM_QUALIFIERS_LOCAL = 8,
        enumSDK_MENU_ITEM_QUALIFIERS_RESPONSE_CODE = 16,
        enumSDK_MENU_ITEM_QUALIFIERS_STANDARD = 32,
        enumSDK_MENU_ITEM_QUALIFIERS_INHIBIT = 64
    }

    /// <summary>
    /// Read/write handling of a variable.
    /// </summary>
    [System.Flags]
    public enum enumSDKHandlingFlags
    {
        enumSDKHandlingFlags_Read = 1,
        enumSDKHandlingFlags_Write = 2,
        enumSDKHandlingFlags_Read_Write = 3
    }

    /// <summary>
    /// Status of an observed object.
    /// </summary>
    public enum enumSDKObserverStatusType
    {
        enumSDKObserverStatusType_None,
        enumSDKObserverStatusType_Valid,
        enumSDKObserverStatusType_Error,
        enumSDKObserverStatusType_Obsolete,
        enumSDKObserverStatusType_DescriptionIncomplete,
        enumSDKObserverStatusType_DeviceValid,
        enumSDKObserverStatusType_DeviceObsolete,
        enumSDKObserverStatusType_DeviceUnknown,
        enumSDKObserverStatusType_Available,
        enumSDKObserverStatusType_Available_Incomplete,
        enumSDKObserverStatusType_Unavailable,
        enumSDKObserverStatusType_Unavailable_Incomplete
    }

    /// <summary>
    /// Data type of a variable.
    /// </summary>
    public enum enumSDKVariableType
    {
        enumSDKVariableTypeFloat,
        enumSDKVariableTypeDouble,
        enumSDKVariableTypeIndex,
        enumSDKVariableTypeInt8,
        enumSDKVariableTypeInt16,
        enumSDKVariableTypeInt24,
        enumSDKVariableTypeInt32,
        enumSDKVariableTypeUint8,
        enumSDKVariableTypeUint16,
        enumSDKVariableTypeUint24,
        enumSDKVariableTypeUint32,
        enumSDKVariableTypeUint64,
        enumSDKVariableTypeEnum8,
        enumSDKVariableTypeEnum16,
        enumSDKVariableTypeEnum24,
        enumSDKVariableTypeEnum32,
        enumSDKVariableTypeBitEnum8,
        enumSDKVariableTypeBitEnum16,
        enumSDKVariableTypeBitEnum24,
        enumSDKVariableTypeBitEnum32,
        enumSDKVariableTypeDate,
        enumSDKVariableTypeTime,
        enumSDKVariableTypeDate_And_Time,
        enumSDKVariableTypeDuration,
        enumSDKVariableTypeTimeValue,
        enumSDKVariableTypeBitString,
        enumSDKVariableTypeVisibleString,
        enumSDKVariableTypeASCII,
        enumSDKVariableTypeOctetString,
        enumSDKVariableTypePacked_ASCII,
        enumSDKVariableTypeEUC,
        enumSDKVariableTypeScaled_Integer_1,
        enumSDKVariableTypeScaled_Integer_2,
        enumSDKVariableTypeScaled_Integer_3,
        enumSDKVariableTypeScaled_Integer_4,
        enumSDKVariableTypeScaled_Uint_1,
        enumSDKVariableTypeScaled_Uint_2,
        enumSDKVariableTypeScaled_Uint_3,
        enumSDKVariableTypeScaled_Uint_4,
        enumSDKVariableTypePassword
    }

    /// <summary>
    /// Named size of a chart, graph or image.
    /// </summary>
    public enum enumSDKDDNamedSize
    {
        enumSDKDDNamedSize_XSmall,
        enumSDKDDNamedSize_Small,
        enumSDKDDNamedSize_Medium,
        enumSDKDDNamedSize_Standard,
        enumSDKDDNamedSize_Large,
        enumSDKDDNamedSize_XLarge,
        enumSDKDDNamedSize_XXLarge
    }

    /// <summary>
    /// Type of a chart.
    /// </summary>
    public enum enumSDKDDChartType
    {
        enumSDK_DDNoChart,
        enumSDK_DDLineChart,
        enumSDK_DDBarChart,
        enumSDK_DDPieChart,
        enumSDK_DDScatterChart,
        enumSDK_DDPercentStackChart
    }

    /// <summary>
    /// Type of a graph line.
    /// </summary>
    public enum enumSDKDDLineType
    {
        enumSDKDDLineType_NO_DATA,
        enumSDKDDLineType_GOOD,
        enumSDKDDLineType_BAD,
        enumSDKDDLineType_HALF_LINE,
        enumSDKDDLineType_SECTION_BEGIN,
        enumSDKDDLineType_PERIODIC
    }

    /// <summary>
    /// Orientation of a grid.
    /// </summary>
    public enum enumSDKDDOrientation
    {
        enumSDKDDOrientation_Horizontal,
        enumSDKDDOrientation_Vertical
    }

    /// <summary>
    /// Scaling of an axis.
    /// </summary>
    public enum enumSDKDDScaling
    {
        e_LINEAR,
        e_LOG
    }

    /// <summary>
    /// Type of a waveform.
    /// </summary>
    public enum enumSDKDDWaveFormType
    {
        sdkWaveFormTypeSimple,
        sdkWaveFormTypeEnumTypeString,
        sdkWaveFormTypeCommandTypeString,
        sdkWaveFormTypeComplexTypeString
    }

    /// <summary>
    /// Kind of a MODBUS command.
    /// </summary>
    public enum enumSDKModBusCommandType
    {
    }

    /// <summary>
    /// A MODBUS function code.
    /// </summary>
    public enum enumSDKModBusFunctionCode
    {
    }
}
