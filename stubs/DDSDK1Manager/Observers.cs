// Part of the stand-in for the vendor's SDK manager component (XPComponent.DDSDK1Manager, see
// DDSDKManager.cs): the object ids and attribute observers it hands to the modules, over the
// device driver's TLO table and observe API.
using System.Collections;
using System.Threading;
using DeviceDriverAccess;
using SDKTYPELIBLib;
using Types;

namespace XPComponent.DDSDK1Manager
{
    /// <summary>
    /// A TLO of the driver, with the dataset it is addressed in.
    /// </summary>
    internal sealed class DDObjectID : ISDKDDObjectID
    {
        public DDObjectID(enumSDKAccessType accessMode, int id)
        {
            AccessMode = accessMode;
            ID = id;
        }

        public enumSDKAccessType AccessMode { get; set; }

        public int ID { get; set; }
    }

    /// <summary>
    /// Hands out the observers of the standard attributes of one object that the driver answers.
    /// </summary>
    internal sealed class DDObjectObserver : ISDKObjectObserver
    {
        private readonly IDeviceDriver _driver;
        private readonly ISDKDDObjectID _id;

        public DDObjectObserver(IDeviceDriver driver, ISDKDDObjectID id)
        {
            _driver = driver;
            _id = id;
        }

        /// <summary>
        /// An observer of the driver's attribute that holds the standard attribute; null for one the
        /// driver has not.
        /// </summary>
        public ISDKObserver GetStdAttributeObserver(enumSDKStdAttributeObserver idStdAttributeObserver)
        {
            int attribute;
            switch (idStdAttributeObserver)
            {
                case enumSDKStdAttributeObserver.sdkobsVarValue:
                case enumSDKStdAttributeObserver.sdkobsProcMenuitems:
                case enumSDKStdAttributeObserver.sdkobsProcCollMembers:
                case enumSDKStdAttributeObserver.sdkobsGridGridCtrl:
                case enumSDKStdAttributeObserver.sdkobsImageData:
                    attribute = (int)eTLOAttributes.attrValue;
                    break;
                case enumSDKStdAttributeObserver.sdkobsVarType:
                    // The type of a chart; an enumerated variable's type is told by its value object.
                    eTLOKind kind = _driver.GetTLOKind((short)_id.ID);
                    if (kind != eTLOKind.TLO_CHART && kind != eTLOKind.eTLO_Variable)
                    {
                        return null;
                    }
                    attribute = (int)((kind == eTLOKind.TLO_CHART) ? eTLOAttributes.attrVarType : eTLOAttributes.attrValue);
                    break;
                case enumSDKStdAttributeObserver.sdkobsGridOrientation:
                    attribute = (int)eTLOAttributes.attrVarType;
                    break;
                case enumSDKStdAttributeObserver.sdkobsCommonLabel:
                case enumSDKStdAttributeObserver.CMM_ATTR_DD_ENUMSHORTLIST:
                    attribute = (int)eTLOAttributes.attrLabel;
                    break;
                case enumSDKStdAttributeObserver.sdkobsCommonHelp:
                    attribute = (int)eTLOAttributes.attrToolTip;
                    break;
                case enumSDKStdAttributeObserver.sdkobsVarUnit:
                    attribute = (int)eTLOAttributes.attrFormat;
                    break;
                case enumSDKStdAttributeObserver.sdkobsVarHandlingflag:
                case enumSDKStdAttributeObserver.SDKStdAttributeObserverValueAvailability:
                    attribute = (int)eTLOAttributes.attrHandling;
                    break;
                case enumSDKStdAttributeObserver.sdkobsVarEnumitems:
                case enumSDKStdAttributeObserver.SDKStdAttributeObserverLabelsHintsMask:
                case enumSDKStdAttributeObserver.sdkobsVarRanges:
                    attribute = (int)eTLOAttributes.attrRange;
                    break;
                case enumSDKStdAttributeObserver.sdkobsItemValid:
                case enumSDKStdAttributeObserver.sdkobsVarState:
                case enumSDKStdAttributeObserver.SDKStdAttributeObserverValueValidity:
                    // The validity of the value.
                    attribute = 14;
                    break;
                default:
                    return null;
            }
            return new DDAttributeObserver(_driver, _id, (short)attribute, idStdAttributeObserver);
        }

        /// <summary>
        /// The driver has no attributes by name.
        /// </summary>
        public ISDKObserver GetAttributeObserver(string strProgID)
        {
            return null;
        }
    }

    /// <summary>
    /// Observes one attribute through the driver for each attached client and calls the client's
    /// Update with its cookie, the current value and each change, on the thread that attached
    /// (through its synchronization context; without one on a pool thread).
    /// </summary>
    internal sealed class DDAttributeObserver : ISDKObserver
    {
        private static int _lastHandle;

        private readonly IDeviceDriver _driver;
        private readonly int _attributeId;
        private readonly eOnOfflineIdx _dataset;
        private readonly enumSDKStdAttributeObserver _attribute;
        private readonly Hashtable _clients = Hashtable.Synchronized(new Hashtable());

        private sealed class Client
        {
            public tObserverCallBack Observer;
            public bool Enabled;
        }

        public DDAttributeObserver(IDeviceDriver driver, ISDKDDObjectID id, short attribute, enumSDKStdAttributeObserver stdAttribute)
        {
            _driver = driver;
            _attributeId = driver.GetTLOAttributeId((short)id.ID, attribute);
            _dataset = DDProcessing.Dataset(id);
            _attribute = stdAttribute;
        }

        public int Attach(int hClient, ISDKObserverCallback pCallback)
        {
            int handle = Interlocked.Increment(ref _lastHandle);
            SynchronizationContext context = SynchronizationContext.Current;
            Client client = new Client();
            client.Observer = delegate(IAttributeValueBase value, tAttributeFlags attributeFlags, tParamFlags paramFlags, int attr, eOnOfflineIdx dataset)
            {
                DDSDKManager.Post(context, delegate
                {
                    if (client.Enabled)
                    {
                        pCallback.Update(hClient, Native(value));
                    }
                });
            };
            _clients[handle] = client;
            return handle;
        }

        public void Enable(int hObserver)
        {
            Client client = (Client)_clients[hObserver];
            if (client != null && !client.Enabled)
            {
                tAttributeFlags attributeFlags;
                tParamFlags paramFlags;
                client.Enabled = true;
                _driver.StartObserve(_attributeId, _dataset, client.Observer, out attributeFlags, out paramFlags);
            }
        }

        public void Disable(int hObserver)
        {
            Client client = (Client)_clients[hObserver];
            if (client != null && client.Enabled)
            {
                client.Enabled = false;
                _driver.StopObserve(_attributeId, _dataset, client.Observer);
            }
        }

        public void Detach(int hObserver)
        {
            Disable(hObserver);
            _clients.Remove(hObserver);
        }

        /// <summary>
        /// The value as the SDK gives it: the plain value (text, number, flag), the handling flags,
        /// a menu's entries (name, qualifiers, item type), an enumeration's entries (value,
        /// label, help; the labels/hints mask gives each bit as a ulong) and a range's intervals
        /// (minimum, maximum) as two-dimensional arrays, the status of a value, the members of a
        /// chart or graph, a waveform's points, a grid's vectors, and a chart type or grid
        /// orientation or a variable's type as its number.
        /// </summary>
        private object Native(IAttributeValueBase value)
        {
            if (value == null)
            {
                return null;
            }
            switch (_attribute)
            {
                case enumSDKStdAttributeObserver.sdkobsProcMenuitems:
                    return MenuItems((IAttrValueMenuItems)value);
                case enumSDKStdAttributeObserver.sdkobsProcCollMembers:
                    return Members((IAttrValueReferenceList)value);
                case enumSDKStdAttributeObserver.sdkobsImageData:
                    return WaveForm((IAttrValueWaveFormXYData)value);
                case enumSDKStdAttributeObserver.sdkobsGridGridCtrl:
                    return GridVectors((IAttrValueGridVectors)value);
                case enumSDKStdAttributeObserver.sdkobsVarEnumitems:
                case enumSDKStdAttributeObserver.SDKStdAttributeObserverLabelsHintsMask:
                    return (value is IAttrValueEnumList) ? EnumItems((IAttrValueEnumList)value) : null;
                case enumSDKStdAttributeObserver.sdkobsVarRanges:
                    return (value is IAttrValueRange) ? Ranges(_driver, _dataset, (IAttrValueRange)value) : null;
                case enumSDKStdAttributeObserver.sdkobsVarHandlingflag:
                    return (int)((IAttrValueHandling)value).GetValue();
                case enumSDKStdAttributeObserver.SDKStdAttributeObserverValueAvailability:
                    return (((IAttrValueHandling)value).GetValue() & eHandling.Read) != 0;
                case enumSDKStdAttributeObserver.sdkobsVarType:
                    // A variable's type: that of an enumeration; another's value the bridge takes by its own type.
                    if (!(value is IAttrValueChartType))
                    {
                        return (value is IAttrValueEnum4) ? (object)(int)enumSDKVariableType.enumSDKVariableTypeEnum32 : null;
                    }
                    break;
                case enumSDKStdAttributeObserver.sdkobsVarState:
                    return (int)(((IAttrValueBoolean)value).GetValue()
                        ? enumSDKObserverStatusType.enumSDKObserverStatusType_Valid : enumSDKObserverStatusType.enumSDKObserverStatusType_Obsolete);
            }
            if (value is IAttrValueChartType || value is IAttrValueOrientation)
            {
                return System.Convert.ToInt32(((IAttrValueSingleValueBase)value).GetValueAnyType());
            }
            if (value is IAttrValueStringId)
            {
                return ((IAttrValueStringId)value).GetValue();
            }
            if (value is IParamValueString)
            {
                return ((IParamValueString)value).GetValueString();
            }
            return (value is IAttrValueSingleValueBase) ? ((IAttrValueSingleValueBase)value).GetValueAnyType() : null;
        }

        private object[,] MenuItems(IAttrValueMenuItems items)
        {
            object[,] result = new object[items.GetItemCount(), 3];
            for (ushort i = 0; i < items.GetItemCount(); i++)
            {
                eMenuItemQualifier qualifier = items.GetItemAttribute_Qualifier(i);
                bool readOnly = ((qualifier & eMenuItemQualifier.MENU_ITEM_ReadOnly) != 0)
                    || ((qualifier & (eMenuItemQualifier.MENU_ITEM_Display | eMenuItemQualifier.MENU_ITEM_Edit)) == eMenuItemQualifier.MENU_ITEM_Display);
                result[i, 0] = items.GetItemAttribute_Name(i);
                result[i, 1] = (int)(readOnly ? enumSDKDDMenuItemQualifiers.enumSDK_MENU_ITEM_QUALIFIERS_READONLY : enumSDKDDMenuItemQualifiers.enumSDK_MENU_ITEM_QUALIFIERS_NONE);
                result[i, 2] = (int)ItemType(items.GetItemAttribute_Kind(i));
            }
            return result;
        }

        private static enumSDKDDMenuItemType ItemType(eTLOKind kind)
        {
            switch (kind)
            {
                case eTLOKind.TLO_MENU_REF:
                    return enumSDKDDMenuItemType.enumSDK_DDMIT_MENU;
                case eTLOKind.eTLO_Method:
                    return enumSDKDDMenuItemType.enumSDK_DDMIT_METHOD;
                case eTLOKind.TLO_CHART:
                    return enumSDKDDMenuItemType.enumSDK_DDMIT_CHART;
                case eTLOKind.TLO_GRAPH:
                    return enumSDKDDMenuItemType.enumSDK_DDMIT_GRAPH;
                case eTLOKind.TLO_GRID:
                    return enumSDKDDMenuItemType.enumSDK_DDMIT_GRID;
            }
            return enumSDKDDMenuItemType.enumSDKDDMenuItemType_Variable;
        }

        private static object[] Members(IAttrValueReferenceList members)
        {
            object[] result = new object[members.GetItemCount()];
            for (ushort i = 0; i < result.Length; i++)
            {
                result[i] = new DDObjectReference(enumSDKDDObjectType.enumSDKDDObjectType_VARIABLE, members.GetItemAttribute_Name(i));
            }
            return result;
        }

        /// <summary>
        /// The vectors of a grid: the description names the static text of its label, the items
        /// name their variables.
        /// </summary>
        private static object[] GridVectors(IAttrValueGridVectors vectors)
        {
            object[] result = new object[vectors.GetItemCount()];
            for (ushort i = 0; i < result.Length; i++)
            {
                IAttrValueSingleValueList items = vectors.GetVector(i);
                object[] references = new object[items.GetItemCount()];
                for (ushort j = 0; j < references.Length; j++)
                {
                    references[j] = new DDObjectReference(enumSDKDDObjectType.SDK_DD_OBJECT_REF_VAR_NAME, ((IAttrValueReference)items.GetItem(j)).GetName());
                }
                result[i] = new DDGridVector(new DDObjectReference(enumSDKDDObjectType.SDK_DD_OBJECT_BUILTIN_ENUM, vectors.GetVectorDescription(i).GetName()), references);
            }
            return result;
        }

        /// <summary>The points of a waveform: its x and y values.</summary>
        private static object WaveForm(IAttrValueWaveFormXYData waveForm)
        {
            return new DDWaveFormXYData(Values(waveForm.GetXValues()), Values(waveForm.GetYValues()));
        }

        private static object[] Values(IAttrValueSingleValueList values)
        {
            object[] result = new object[values.GetItemCount()];
            for (ushort i = 0; i < result.Length; i++)
            {
                result[i] = ((IAttrValueSingleValueBase)values.GetItem(i)).GetValueAnyType();
            }
            return result;
        }

        private object[,] EnumItems(IAttrValueEnumList items)
        {
            object[,] result = new object[items.GetItemCount(), 3];
            for (ushort i = 0; i < items.GetItemCount(); i++)
            {
                result[i, 0] = (_attribute == enumSDKStdAttributeObserver.SDKStdAttributeObserverLabelsHintsMask)
                    ? (object)items.GetItem_Value(i) : (uint)items.GetItem_Value(i);
                result[i, 1] = Text(items.GetItem_Label(i));
                result[i, 2] = Text(items.GetItem_Help(i));
            }
            return result;
        }

        /// <summary>
        /// The intervals of a range, one row (minimum, maximum) each; a limit the driver does not
        /// publish is null.
        /// </summary>
        private static object[,] Ranges(IDeviceDriver driver, eOnOfflineIdx dataset, IAttrValueRange range)
        {
            object[,] result = new object[range.GetItemCount(), 2];
            for (ushort i = 0; i < range.GetItemCount(); i++)
            {
                result[i, 0] = Limit(driver, dataset, range.GetMinimumAttributeId(i));
                result[i, 1] = Limit(driver, dataset, range.GetMaximumAttributeId(i));
            }
            return result;
        }

        private static object Limit(IDeviceDriver driver, eOnOfflineIdx dataset, int attributeId)
        {
            tAttributeFlags attributeFlags;
            tParamFlags paramFlags;
            IAttrValueSingleValueBase limit = (attributeId != 0)
                ? driver.TriggerObserve(attributeId, dataset, out attributeFlags, out paramFlags) as IAttrValueSingleValueBase : null;
            return (limit != null) ? limit.GetValueAnyType() : null;
        }

        /// <summary>
        /// The text that the driver publishes under an attribute id; empty for none (0).
        /// </summary>
        private string Text(int attributeId)
        {
            tAttributeFlags attributeFlags;
            tParamFlags paramFlags;
            IAttrValueStringId text = (attributeId != 0)
                ? _driver.TriggerObserve(attributeId, _dataset, out attributeFlags, out paramFlags) as IAttrValueStringId : null;
            return (text != null) ? text.GetValue() : string.Empty;
        }
    }

    /// <summary>A reference to a DD object by name, also as a member of a chart.</summary>
    internal sealed class DDObjectReference : ISDKDDObjectReference, ISDKDDMember
    {
        public DDObjectReference(enumSDKDDObjectType type, string name)
        {
            Type = type;
            Name = name;
        }

        public enumSDKDDObjectType Type { get; private set; }

        public string Name { get; private set; }
    }

    /// <summary>A vector of a grid: its description and items.</summary>
    internal sealed class DDGridVector : ISDKDDGridVector
    {
        private readonly object[] _items;

        public DDGridVector(ISDKDDObjectReference description, object[] items)
        {
            Description = description;
            _items = items;
        }

        public ISDKDDObjectReference Description { get; private set; }

        public int Count { get { return _items.Length; } }

        public object GetItem(int index) { return _items[index]; }
    }

    /// <summary>Values of a waveform (x or y).</summary>
    internal sealed class DDWaveFormData : ISDKDDWaveFormData
    {
        private readonly object[] _values;

        public DDWaveFormData(object[] values) { _values = values; }

        public int Count { get { return _values.Length; } }

        public object GetItem(int index) { return _values[index]; }
    }

    /// <summary>A waveform of x and y values; as waveform data, its points' y values.</summary>
    internal sealed class DDWaveFormXYData : ISDKDDWaveFormXYData, ISDKDDWaveFormData
    {
        public DDWaveFormXYData(object[] x, object[] y)
        {
            XValues = new DDWaveFormData(x);
            YValues = new DDWaveFormData(y);
            NumberOfPoints = x.Length;
        }

        public ISDKDDWaveFormData XValues { get; private set; }

        public ISDKDDWaveFormData YValues { get; private set; }

        public int NumberOfPoints { get; private set; }

        public int Count { get { return NumberOfPoints; } }

        public object GetItem(int index) { return YValues.GetItem(index); }
    }
}
