// Stand-in for the enums and callback delegates of the DeviceDriverAccess type library's value
// types, which are not part of the repo. Written from their users in the DTM, the driver, the
// proxy, the host and TcpCommunication; only the members they name. Numbers follow what the code
// implies (casts, flag tests, switches).
using DeviceDriverAccess;

namespace Types
{
    /// <summary>
    /// Called with the current value of an observed attribute.
    /// </summary>
    public delegate void tObserverCallBack(IAttributeValueBase value, tAttributeFlags enAttrflags,
        tParamFlags enParamflags, int Attr, eOnOfflineIdx enStatus);

    /// <summary>
    /// Called when a written value has been taken over.
    /// </summary>
    public delegate void tSetValueCallBack(IAttributeValueBase value, tParamFlags enFlags, int Attr,
        eOnOfflineIdx enStatus);

    /// <summary>
    /// Called when a menu scope has been entered or left.
    /// </summary>
    public delegate void tChangeScopeCallback(eChangeScopeStatus status);

    /// <summary>
    /// Called when a method execution ends.
    /// </summary>
    public delegate void tMethodExecCallBack(eMethodExecStatus status);

    /// <summary>
    /// Which dataset a call addresses; travels as one signed byte.
    /// </summary>
    public enum eOnOfflineIdx : sbyte
    {
        Online = 0,
        Offline = 1,

        /// <summary>Not tied to one dataset (host settings such as the locale).</summary>
        ON_OFRE_DEV_VAL = 2,

        enOnline = Online,
        DS_ONLINE_IDX = Online,
        idxOffline = Offline,
    }

    /// <summary>
    /// Flags sent with an observed value. UPDFLAG_VALUE lies in 48, the value the dataset sends.
    /// </summary>
    [System.Flags]
    public enum tAttributeFlags
    {
        OPFLAG_COPIED = 0x1,
        OPFLAG_NORMALIZED = 0x2,
        afRuleDirty = 0x20,
        afStateModified = 0x10,
        UPDFLAG_VALUE = 0x10,
    }

    /// <summary>
    /// Flags describing where a value comes from.
    /// </summary>
    [System.Flags]
    public enum tParamFlags
    {
        DEFAULT = 0,
        OnlineDatastore = 0x1,
        OfflineDatastore = 0x2,
        CriticalParameterReference = 0x4,
        paramSetByObserver = 0x8,
        paramSetByValueHandler = 0x10,
        ParamFlags_STRUCT_NOT_LOADED = 0x20,
    }

    /// <summary>
    /// Result of a scope change.
    /// </summary>
    public enum eChangeScopeStatus
    {
        inScope = 0,
        outOfScope = 1,
        Error = 2,
    }

    /// <summary>
    /// Result of a method execution.
    /// </summary>
    public enum eMethodExecStatus
    {
        cmpFALSE = 0,
        cmpTRUE = 1,
        Rejected = 2,
        method_exec_comm_error = 3,
    }

    /// <summary>
    /// Kind of a TLO. Values run from 0 to 20; the menu kinds are 1-3, 6, 7 and 10-17 and the
    /// image link kinds 2, 3 and 13 (the driver's CDefinitions).
    /// </summary>
    public enum eTLOKind
    {
        Unknown = 0,
        eTLO_Variable = 1,
        eTLO_Method = 2,
        TLO_MENU_REF = 3,
        TLO_COLLECTION = 6,
        TLO_CHART = 7,
        TLO_GRAPH = 8,
        TLO_GRID = 9,
        TLO_WAVEFORM = 10,

        /// <summary>Kind of a menu item that cannot be resolved.</summary>
        NoIconAvailable = 20,
    }

    /// <summary>
    /// Attribute index within a TLO (the low 16 bits of an attribute id); 11 is unused.
    /// </summary>
    public enum eTLOAttributes
    {
        attrFormat = 0,
        attrOrder = 1,
        attrHandling = 2,
        attrRange = 3,
        attrEmphasis = 4,
        attrToolTip = 5,
        attrLength = 6,
        attrValue = 7,
        attrLabel = 8,
        attrVarType = 9,
        attrStaticFlags = 10,
        attrDefaultValue = 12,
        attrInitialValue = 13,
    }

    /// <summary>
    /// Flags of a list item.
    /// </summary>
    public enum tListItemFlags
    {
        cVisible = 0x1,
    }

    /// <summary>
    /// Qualifiers of a menu item; travels as an unsigned 16-bit number.
    /// </summary>
    [System.Flags]
    public enum eMenuItemQualifier : ushort
    {
        Unknown = 0,
        MENU_ITEM_Display = 0x1,
        MENU_ITEM_Edit = 0x2,
        MENU_ITEM_Auto_Display = 0x4,
        MENU_ITEM_Graph_Axis = 0x8,
        MENU_ITEM_No_Summary = 0x10,
        MENU_ITEM_ReadOnly = 0x20,
    }

    /// <summary>
    /// Access rights of a variable; Read and Write are bits.
    /// </summary>
    [System.Flags]
    public enum eHandling : byte
    {
        Noaccess = 0,
        Read = 0x1,
        Write = 0x2,
        ReadWrite = Read | Write,
    }

    /// <summary>
    /// Base type of a variable.
    /// </summary>
    public enum tParamType : byte
    {
    }

    /// <summary>
    /// Scaling of an axis.
    /// </summary>
    public enum eScaling
    {
        eScaling_Linear = 0,
        eScaling_Logarithmic = 1,
    }

    /// <summary>
    /// Named size of a chart or graph.
    /// </summary>
    public enum eNamedSize
    {
    }

    /// <summary>
    /// Type of a chart.
    /// </summary>
    public enum eChartType
    {
        NoChart,
        LineChart,
        BarChart,
        PieChart,
        ScatterChart,
        PercentStackChart
    }

    /// <summary>
    /// Orientation of a menu or grid.
    /// </summary>
    public enum eOrientation
    {
        Horizontal,
        Vertical
    }

    /// <summary>
    /// Line type of a graph source.
    /// </summary>
    public enum eLineType
    {
    }

    /// <summary>
    /// Type of a wave form.
    /// </summary>
    public enum eWaveFormType
    {
    }

    /// <summary>
    /// Type of a relation between parameters.
    /// </summary>
    public enum eRelationType
    {
    }
}
