// Stand-in for the native DD interpreter of the device driver (the native half of DT_DTMHART that
// Module*.cs is a decompiled fragment of). It does no HART or Modbus communication and no real
// interpretation: it reads a small device description of its own (format and example in
// SampleDevice.xml beside this file) from the DD library folder or, once the driver has set up its
// DD library zips, from them; it keeps the variable values of each device instance in memory,
// stores a written value and runs a method by showing its prompts in the method dialog of the
// driver. It provides the native types and the Module functions that the managed driver code
// uses, and nothing more.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Xml;
using DeviceDriver;

/// <summary>
/// A vector of a grid: its label and the variables it lists.
/// </summary>
internal sealed class DDGroup
{
    public string Label;
    public List<string> Items = new List<string>();
}

/// <summary>
/// One item of a device description: a variable, a menu, a method, a chart, a graph, a waveform or
/// a grid.
/// </summary>
internal sealed class DDItem
{
    public string Name;
    public uint Id;
    public int Kind;
    public string Label;
    public string Help;
    public string Unit;
    public string Type;
    public string Value;
    public bool Readable;
    public bool Writable;
    public double Min = double.NegativeInfinity;
    public double Max = double.PositiveInfinity;
    public uint Length;
    public bool Dynamic;
    public int CycleTime;
    public List<string> Prompts = new List<string>();
    public List<KeyValuePair<uint, string>> Enums = new List<KeyValuePair<uint, string>>();
    public List<string> EnumHelps = new List<string>();
    public List<KeyValuePair<string, uint>> MenuItems = new List<KeyValuePair<string, uint>>();
    public List<DDGroup> Groups = new List<DDGroup>();
    public double[] X, Y;
}

/// <summary>
/// A device description file: the device type it describes and its items.
/// </summary>
internal sealed class DDDescription
{
    /// <summary>Item kinds as Module.GetItemType reports them.</summary>
    public const int KindVariable = 1, KindMenu = 3, KindMethod = 5, KindChart = 20, KindGraph = 21, KindWaveForm = 23, KindGrid = 26;

    private static readonly string[] _KindNames = { "Variable", "Menu", "Method", "Chart", "Graph", "WaveForm", "Grid" };
    private static readonly int[] _Kinds = { KindVariable, KindMenu, KindMethod, KindChart, KindGraph, KindWaveForm, KindGrid };

    public uint ManufacturerId, DeviceTypeId, DeviceRevision, DDRevision;
    public string Vendor, DeviceName, Classification, Information;
    public DateTime CompileDate;
    public List<DDItem> Items = new List<DDItem>();

    /// <summary>The collections, in their order: name and the item each member refers to.</summary>
    public List<KeyValuePair<string, Dictionary<string, string>>> Collections = new List<KeyValuePair<string, Dictionary<string, string>>>();

    public static DDDescription Load(Stream file, DateTime compileDate)
    {
        XmlDocument document = new XmlDocument();
        document.Load(file);
        XmlElement root = document.DocumentElement;
        DDDescription description = new DDDescription();
        description.ManufacturerId = Number(root, "ManufacturerId");
        description.DeviceTypeId = Number(root, "DeviceTypeId");
        description.DeviceRevision = Number(root, "DeviceRevision");
        description.DDRevision = Number(root, "DDRevision");
        description.Vendor = root.GetAttribute("Vendor");
        description.DeviceName = root.GetAttribute("DeviceName");
        description.Classification = root.GetAttribute("Classification");
        description.Information = root.GetAttribute("Information");
        description.CompileDate = compileDate;
        foreach (XmlElement element in root.SelectNodes("Variable|Menu|Method|Chart|Graph|WaveForm|Grid"))
        {
            DDItem item = new DDItem();
            item.Name = element.GetAttribute("Name");
            item.Id = Number(element, "Id");
            item.Kind = _Kinds[Array.IndexOf(_KindNames, element.Name)];
            item.Label = element.HasAttribute("Label") ? element.GetAttribute("Label") : item.Name;
            item.Help = element.GetAttribute("Help");
            item.Unit = element.GetAttribute("Unit");
            item.Type = element.HasAttribute("Type") ? element.GetAttribute("Type") : "Float";
            item.Value = element.HasAttribute("Value") ? element.GetAttribute("Value") : (item.Type == "Ascii" ? string.Empty : "0");
            string handling = element.HasAttribute("Handling") ? element.GetAttribute("Handling") : "ReadWrite";
            item.Readable = handling.IndexOf("Read", StringComparison.OrdinalIgnoreCase) >= 0;
            item.Writable = handling.IndexOf("Write", StringComparison.OrdinalIgnoreCase) >= 0;
            if (element.HasAttribute("Min"))
            {
                item.Min = double.Parse(element.GetAttribute("Min"), CultureInfo.InvariantCulture);
            }
            if (element.HasAttribute("Max"))
            {
                item.Max = double.Parse(element.GetAttribute("Max"), CultureInfo.InvariantCulture);
            }
            item.Length = Number(element, "Length");
            item.Dynamic = element.GetAttribute("Class") == "Dynamic";
            item.CycleTime = (int)Number(element, "CycleTime");
            foreach (XmlElement child in element.SelectNodes("Prompt"))
            {
                item.Prompts.Add(child.GetAttribute("Text"));
            }
            foreach (XmlElement child in element.SelectNodes("Enum"))
            {
                item.Enums.Add(new KeyValuePair<uint, string>(Number(child, "Value"), child.GetAttribute("Label")));
                item.EnumHelps.Add(child.GetAttribute("Help"));
            }
            foreach (XmlElement child in element.SelectNodes("Item"))
            {
                item.MenuItems.Add(new KeyValuePair<string, uint>(child.GetAttribute("Name"), Number(child, "Qualifier")));
            }
            item.X = Numbers(element.GetAttribute("X"));
            item.Y = Numbers(element.GetAttribute("Y"));
            foreach (XmlElement child in element.SelectNodes("Vector"))
            {
                DDGroup group = new DDGroup();
                group.Label = child.GetAttribute("Label");
                foreach (XmlElement member in child.SelectNodes("Item"))
                {
                    group.Items.Add(member.GetAttribute("Name"));
                }
                item.Groups.Add(group);
            }
            description.Items.Add(item);
        }
        foreach (XmlElement element in root.SelectNodes("Collection"))
        {
            Dictionary<string, string> members = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (XmlElement member in element.SelectNodes("Member"))
            {
                members[member.GetAttribute("Name")] = member.GetAttribute("Item");
            }
            description.Collections.Add(new KeyValuePair<string, Dictionary<string, string>>(element.GetAttribute("Name"), members));
        }
        return description;
    }

    /// <summary>Reads numbers separated by blanks (invariant culture).</summary>
    private static double[] Numbers(string text)
    {
        return Array.ConvertAll(text.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries),
            number => double.Parse(number, CultureInfo.InvariantCulture));
    }

    /// <summary>
    /// Reads a decimal or 0x-prefixed hexadecimal attribute; a missing one is 0.
    /// </summary>
    private static uint Number(XmlElement element, string name)
    {
        string text = element.GetAttribute(name);
        if (text.StartsWith("0x", StringComparison.OrdinalIgnoreCase))
        {
            return uint.Parse(text.Substring(2), NumberStyles.HexNumber, CultureInfo.InvariantCulture);
        }
        return text.Length == 0 ? 0u : uint.Parse(text, CultureInfo.InvariantCulture);
    }
}

/// <summary>
/// One device instance over a description (the driver keeps one online and one offline): its
/// values, the validity of its online values and the native item objects handed out.
/// </summary>
internal sealed unsafe class DDDevice
{
    private static readonly List<DDDevice> _devices = new List<DDDevice>();

    public readonly DDDescription Description;
    public readonly string[] Values;
    public readonly bool[] Valid;
    public int Mode;
    public int State;
    public readonly hCddbDevice* Native;
    private readonly hCitemBase*[] _items;
    private readonly Dictionary<int, IntPtr> _menuItems = new Dictionary<int, IntPtr>();

    private DDDevice(DDDescription description)
    {
        Description = description;
        Values = new string[description.Items.Count];
        Valid = new bool[description.Items.Count];
        _items = new hCitemBase*[description.Items.Count];
        for (int i = 0; i < Values.Length; i++)
        {
            Values[i] = description.Items[i].Value;
            Valid[i] = true;
        }
        lock (_devices)
        {
            _devices.Add(this);
            Native = (hCddbDevice*)Marshal.AllocHGlobal(sizeof(hCddbDevice));
            Native->_device = _devices.Count - 1;
        }
    }

    /// <summary>
    /// Creates a device instance over a description and returns its native object.
    /// </summary>
    public static hCddbDevice* Create(DDDescription description)
    {
        return new DDDevice(description).Native;
    }

    public static DDDevice Get(int handle)
    {
        lock (_devices)
        {
            return _devices[handle];
        }
    }

    public DDItem Item(int index)
    {
        return Description.Items[index];
    }

    /// <summary>
    /// The native object of the item at the given index; null for an index out of range.
    /// </summary>
    public hCitemBase* NativeItem(int index)
    {
        if (index < 0 || index >= _items.Length)
        {
            return null;
        }
        lock (_items)
        {
            if (_items[index] == null)
            {
                hCitemBase* item = (hCitemBase*)Marshal.AllocHGlobal(sizeof(hCitemBase));
                item->_device = Native->_device;
                item->_index = index;
                item->_name = default(std.j);
                Module.AssignString(&item->_name, Description.Items[index].Name);
                _items[index] = item;
            }
            return _items[index];
        }
    }

    /// <summary>
    /// The native object of an entry of a menu.
    /// </summary>
    public hCmenuItem* NativeMenuItem(int menu, int position)
    {
        lock (_menuItems)
        {
            IntPtr native;
            if (!_menuItems.TryGetValue(menu * 0x10000 + position, out native))
            {
                KeyValuePair<string, uint> entry = Description.Items[menu].MenuItems[position];
                hCmenuItem* menuItem = (hCmenuItem*)Marshal.AllocHGlobal(sizeof(hCmenuItem));
                menuItem->pItem = NativeItem(IndexOf(entry.Key));
                menuItem->_qualifier._value = entry.Value;
                native = (IntPtr)menuItem;
                _menuItems.Add(menu * 0x10000 + position, native);
            }
            return (hCmenuItem*)native;
        }
    }

    public int IndexOf(string name)
    {
        return Description.Items.FindIndex(item => string.Equals(item.Name, name, StringComparison.OrdinalIgnoreCase));
    }

    public int IndexOf(uint id)
    {
        return Description.Items.FindIndex(item => item.Id == id);
    }
}

/// <summary>
/// A device instance of the interpreter (online or offline).
/// </summary>
[StructLayout(LayoutKind.Sequential)]
public unsafe struct hCddbDevice
{
    internal int _device;

    internal DDDescription Description
    {
        get { return DDDevice.Get(_device).Description; }
    }

    public uint GetManufacturerId() { return Description.ManufacturerId; }

    public uint GetDeviceTypeId() { return Description.DeviceTypeId; }

    public uint GetDeviceRevision() { return Description.DeviceRevision; }

    public uint GetDDRevision() { return Description.DDRevision; }

    public string GetVendorName() { return Description.Vendor; }

    public string GetDeviceName() { return Description.DeviceName; }

    /// <summary>The device family, e.g. PRESSURE.</summary>
    public string GetClassification() { return Description.Classification; }

    public string GetInformation() { return Description.Information; }

    public DateTime GetCompileDate() { return Description.CompileDate; }

    /// <summary>The item with the given name (case-insensitive); null if there is none.</summary>
    public hCitemBase* GetItemByName(string name)
    {
        DDDevice device = DDDevice.Get(_device);
        return device.NativeItem(device.IndexOf(name));
    }

    /// <summary>The item with the given id; null if there is none.</summary>
    public hCitemBase* GetItemById(uint id)
    {
        DDDevice device = DDDevice.Get(_device);
        return device.NativeItem(device.IndexOf(id));
    }

    /// <summary>
    /// The name of the item that a path collection.index.member refers to: the member of the
    /// index-th collection of that name in the description. Null if the path names none.
    /// </summary>
    public string GetMemberReference(string path)
    {
        string[] parts = path.Split('.');
        int index;
        string item = null;
        if ((parts.Length == 3) && int.TryParse(parts[1], NumberStyles.None, CultureInfo.InvariantCulture, out index))
        {
            List<KeyValuePair<string, Dictionary<string, string>>> collections = Description.Collections.FindAll(
                collection => string.Equals(collection.Key, parts[0], StringComparison.OrdinalIgnoreCase));
            if (index < collections.Count)
            {
                collections[index].Value.TryGetValue(parts[2], out item);
            }
        }
        return item;
    }

    /// <summary>Number of items of the description.</summary>
    public int GetItemCount()
    {
        return DDDevice.Get(_device).Description.Items.Count;
    }

    /// <summary>The item at the given position of the description.</summary>
    public hCitemBase* GetItem(int index)
    {
        return DDDevice.Get(_device).NativeItem(index);
    }

    /// <summary>The stand-in never communicates.</summary>
    public bool IsCommunicationOngoing()
    {
        return false;
    }

    public bool HasWritableDirtyVariables()
    {
        return false;
    }

    public int GetPendingCommandCount()
    {
        return 0;
    }
}

/// <summary>
/// An item of a device (variable, menu or method). hCVar, hCmethod share its layout.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
public unsafe struct hCitemBase
{
    internal int _device;
    internal int _index;
    internal std.j _name;

    internal DDDevice Device
    {
        get { return DDDevice.Get(_device); }
    }

    internal DDItem Item
    {
        get { return Device.Item(_index); }
    }

    public string GetLabel()
    {
        return Item.Label;
    }

    public string GetHelp()
    {
        return Item.Help;
    }

    /// <summary>Number of entries of a menu.</summary>
    public int GetMenuItemCount()
    {
        return Item.MenuItems.Count;
    }

    /// <summary>
    /// The entry at the given position of a menu; its item is null when the name is not in the
    /// description.
    /// </summary>
    public hCmenuItem* GetMenuItem(int index)
    {
        return Device.NativeMenuItem(_index, index);
    }

    /// <summary>The type of a chart, the orientation of a grid (Vertical or Horizontal).</summary>
    public string GetTypeName()
    {
        return Item.Type;
    }

    /// <summary>Number of vectors of a grid.</summary>
    public int GetGroupCount()
    {
        return Item.Groups.Count;
    }

    public string GetGroupLabel(int group)
    {
        return Item.Groups[group].Label;
    }

    /// <summary>The variables of a vector; null for a name not in the description.</summary>
    public hCitemBase*[] GetGroupItems(int group)
    {
        List<string> names = Item.Groups[group].Items;
        hCitemBase*[] items = new hCitemBase*[names.Count];
        for (int i = 0; i < items.Length; i++)
        {
            int index = Device.IndexOf(names[i]);
            items[i] = index < 0 ? null : Device.NativeItem(index);
        }
        return items;
    }

    /// <summary>The points of a waveform: x and y values.</summary>
    public double[] GetX()
    {
        return Item.X;
    }

    public double[] GetY()
    {
        return Item.Y;
    }
}

/// <summary>
/// A variable item.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
public unsafe struct hCVar
{
    internal hCitemBase _base;

    internal DDItem Item
    {
        get { return _base.Item; }
    }

    public string GetUnit()
    {
        return Item.Unit;
    }

    /// <summary>Type of the variable: Float, Double, Integer, Unsigned, Enum, BitEnum or Ascii.</summary>
    public string GetTypeName()
    {
        return Item.Type;
    }

    public bool IsReadable()
    {
        return Item.Readable;
    }

    public bool IsWritable()
    {
        return Item.Writable;
    }

    public uint GetStringLength()
    {
        return Item.Length;
    }

    /// <summary>The enumeration entries (value, label) of an Enum variable, the bits of a BitEnum.</summary>
    public List<KeyValuePair<uint, string>> GetEnumerations()
    {
        return Item.Enums;
    }

    /// <summary>The help text of each enumeration entry, in their order (empty for none).</summary>
    public List<string> GetEnumerationHelps()
    {
        return Item.EnumHelps;
    }

    /// <summary>A new range list of the variable; null when the description gives no range.</summary>
    public hCRangeList* GetRangeList()
    {
        if (double.IsInfinity(Item.Min) && double.IsInfinity(Item.Max))
        {
            return null;
        }
        hCRangeList* range = (hCRangeList*)Marshal.AllocHGlobal(sizeof(hCRangeList));
        range->_min = Item.Min;
        range->_max = Item.Max;
        return range;
    }

    /// <summary>The value as text in the invariant culture.</summary>
    public string GetValue()
    {
        return _base.Device.Values[_base._index];
    }

    /// <summary>Stores a value given as text in the invariant culture.</summary>
    public void SetValue(string value)
    {
        _base.Device.Values[_base._index] = value;
        _base.Device.Valid[_base._index] = true;
    }

    /// <summary>False after the device was invalidated until the value is read or written again.</summary>
    public bool IsValid()
    {
        return _base.Device.Valid[_base._index];
    }

    /// <summary>
    /// Stands in for reading the value from the device: marks it valid again.
    /// </summary>
    public void Read()
    {
        _base.Device.Valid[_base._index] = true;
    }

    /// <summary>True for a variable of the class Dynamic (its value changes in the device).</summary>
    public bool IsDynamic()
    {
        return Item.Dynamic;
    }

    /// <summary>The refresh cycle of the variable in ms; 0 if the description gives none.</summary>
    public int GetCycleTime()
    {
        return Item.CycleTime;
    }
}

/// <summary>A method item.</summary>
[StructLayout(LayoutKind.Sequential)]
public struct hCmethod
{
    internal hCitemBase _base;

    /// <summary>
    /// Runs the method: shows its prompts one after the other in the method dialog (the method-GUI
    /// variables of the driver) and waits for OK or Abort after each. True when every prompt was
    /// confirmed; a method without prompts is done at once. The method status tells the dialog
    /// the method's start (1), a wait for the user (4), its end (7) and completion (8); the
    /// visible elements are the prompt message and the OK button (1 + 32) while a prompt is shown,
    /// else none (0).
    /// </summary>
    public unsafe bool Execute(CMethodGUIOperation* pMethodGUIOperation)
    {
        MethodDialogResult result = MethodDialogResult.Confirmed;
        Module.SetMethodGUIValue(pMethodGUIOperation, CMethodGUIConsts._cstrVarName_MethodGUI_MethodStatus, 1);
        Module.SetMethodGUIValue(pMethodGUIOperation, CMethodGUIConsts._cstrVarName_MethodGUI_MethodName, Module.Localize(pMethodGUIOperation, _base.Item.Label));
        foreach (string prompt in _base.Item.Prompts)
        {
            Module.SetMethodGUIValue(pMethodGUIOperation, CMethodGUIConsts._cstrVarName_MethodGUI_PromptMessage, Module.Localize(pMethodGUIOperation, prompt));
            Module.SetMethodGUIValue(pMethodGUIOperation, CMethodGUIConsts._cstrVarName_MethodGUI_VisibleDialogElements, 1 + 32);
            Module.SetMethodGUIValue(pMethodGUIOperation, CMethodGUIConsts._cstrVarName_MethodGUI_MethodStatus, 4);
            Module.SetButtons(pMethodGUIOperation, 1);
            result = pMethodGUIOperation->Callback.Wait(pMethodGUIOperation, 0);
            Module.SetButtons(pMethodGUIOperation, 0);
            CMethodGUIOperation.State_Set(pMethodGUIOperation, 0);
            if (result != MethodDialogResult.Confirmed)
            {
                break;
            }
        }
        Module.SetMethodGUIValue(pMethodGUIOperation, CMethodGUIConsts._cstrVarName_MethodGUI_PromptMessage, string.Empty);
        Module.SetMethodGUIValue(pMethodGUIOperation, CMethodGUIConsts._cstrVarName_MethodGUI_VisibleDialogElements, 0);
        Module.SetMethodGUIValue(pMethodGUIOperation, CMethodGUIConsts._cstrVarName_MethodGUI_MethodStatus, 7);
        Module.SetMethodGUIValue(pMethodGUIOperation, CMethodGUIConsts._cstrVarName_MethodGUI_MethodStatus, 8);
        return result == MethodDialogResult.Confirmed;
    }
}

/// <summary>An entry of a menu: the item and its qualifier.</summary>
[StructLayout(LayoutKind.Sequential)]
public unsafe struct hCmenuItem
{
    public hCitemBase* pItem;
    internal hCbitString _qualifier;

    public hCbitString* GetQualifier()
    {
        fixed (hCbitString* qualifier = &_qualifier)
        {
            return qualifier;
        }
    }
}

/// <summary>A bit string attribute (the qualifier of a menu entry).</summary>
public struct hCbitString
{
    internal uint _value;

    public uint GetValue()
    {
        return _value;
    }
}

/// <summary>The range of a numeric variable (one minimum and one maximum).</summary>
public struct hCRangeList
{
    internal double _min;
    internal double _max;

    /// <summary>Number of ranges in the list.</summary>
    public uint GetRangeCount()
    {
        return 1;
    }

    public double GetMinimum()
    {
        return _min;
    }

    public double GetMaximum()
    {
        return _max;
    }
}

/// <summary>
/// The device manager of the interpreter: the device descriptions of one DD library folder.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
public unsafe struct hCDeviceManger
{
    private static readonly List<List<DDDescription>> _libraries = new List<List<DDDescription>>();

    internal int _library;

    /// <summary>
    /// Reads every description file (*.xml) of the DD library folder: through the zip access of the
    /// driver once it is set up (the custom zip first), else from the folder; a missing folder
    /// gives none.
    /// </summary>
    public static hCDeviceManger* Create(string libraryFolder)
    {
        List<DDDescription> descriptions = new List<DDDescription>();
        CZipFileAccessRedirectionProvider provider = CZipFileAccessRedirectionProvider.Instance;
        if (provider != null)
        {
            char* name = stackalloc char[260];
            int attributes = 0;
            void* search;
            fixed (char* pattern = Path.Combine(libraryFolder, "*.xml"))
            {
                search = provider.FindFirstFileRedirection(pattern, name, &attributes);
            }
            for (bool found = (long)search != -1; found; found = provider.FindNextFileRedirection(search, name, &attributes))
            {
                DDDescription description = ReadFromZip(provider, Path.Combine(libraryFolder, new string(name)));
                if (description != null)
                {
                    descriptions.Add(description);
                }
            }
            provider.FindCloseRedirection(search);
        }
        else if (Directory.Exists(libraryFolder))
        {
            foreach (string file in Directory.GetFiles(libraryFolder, "*.xml"))
            {
                using (FileStream stream = File.OpenRead(file))
                {
                    descriptions.Add(DDDescription.Load(stream, File.GetLastWriteTime(file)));
                }
            }
        }
        hCDeviceManger* manager = (hCDeviceManger*)Marshal.AllocHGlobal(sizeof(hCDeviceManger));
        lock (_libraries)
        {
            _libraries.Add(descriptions);
            manager->_library = _libraries.Count - 1;
        }
        return manager;
    }

    /// <summary>
    /// Reads a description file from the DD library zips; the archive's date stands for the
    /// compile date. Null when the file cannot be read (the zip access logs why).
    /// </summary>
    private static DDDescription ReadFromZip(CZipFileAccessRedirectionProvider provider, string file)
    {
        MemoryStream content = new MemoryStream();
        byte[] buffer = new byte[4096];
        _iobuf* stream;
        fixed (char* path = file)
        {
            stream = provider.fopenRedirection(path);
        }
        if (stream == null)
        {
            return null;
        }
        fixed (byte* pBuffer = buffer)
        {
            for (uint count; (count = provider.freadRedirection(pBuffer, 1, (uint)buffer.Length, stream)) > 0; )
            {
                content.Write(buffer, 0, (int)count);
            }
        }
        provider.fcloseRedirection(stream);
        content.Position = 0;
        return DDDescription.Load(content, File.GetLastWriteTime(provider.ZipLibPath));
    }

    private List<DDDescription> Descriptions
    {
        get
        {
            lock (_libraries)
            {
                return _libraries[_library];
            }
        }
    }

    /// <summary>Number of device types (descriptions) in the library.</summary>
    public int GetDeviceTypeCount()
    {
        return Descriptions.Count;
    }

    /// <summary>
    /// The position of the description of a device type; a number of 0 matches any. -1 if none.
    /// </summary>
    public int FindDeviceType(uint manufacturerId, uint deviceTypeId, uint deviceRevision)
    {
        return Descriptions.FindIndex(d => (manufacturerId == 0 || d.ManufacturerId == manufacturerId)
            && (deviceTypeId == 0 || d.DeviceTypeId == deviceTypeId)
            && (deviceRevision == 0 || d.DeviceRevision == deviceRevision));
    }

    /// <summary>A new device instance over the description at the given position.</summary>
    public hCddbDevice* NewDevice(int deviceType)
    {
        return DDDevice.Create(Descriptions[deviceType]);
    }
}

/// <summary>A list of messages.</summary>
public struct hCmsgList { }

/// <summary>A collection item.</summary>
public struct hCcollection { }

/// <summary>A member descriptor of a collection or array.</summary>
public struct hCgroupItemDescriptor { }

/// <summary>A TELRALOR packet: command number and request data.</summary>
public unsafe struct hPkt
{
    public ushort cmd;
    public byte reqCnt;
    public byte* pReqData;
}

/// <summary>A C runtime stream.</summary>
public struct _iobuf
{
    public int _file;
}

/// <summary>Communication support of the online device; the stand-in has a transaction flag only.</summary>
public struct CDTMCommSupport
{
    internal bool _open;

    /// <summary>True while a transaction is open (between Module.OpenTransaction and Module.CloseTransaction).</summary>
    public bool IsConnected()
    {
        return _open;
    }
}

/// <summary>Communication support of the offline device.</summary>
public struct CDTMCommSupportOffline { }

/// <summary>Method support of the interpreter.</summary>
public struct CDTMMethodSupport { }

/// <summary>Method support of one device; active while the device may run methods.</summary>
public struct CDTMMethodSupportProxy
{
    internal bool _active;
}

/// <summary>
/// A method dialog: its state and the driver whose method-GUI variables show it, with the callback
/// that waits for its buttons.
/// </summary>
public unsafe struct CMethodGUIOperation
{
    internal int _state;
    internal IntPtr _driver;
    internal IntPtr _callback;

    /// <summary>A new method dialog of the driver; it lives as long as the driver.</summary>
    public static CMethodGUIOperation* Create(CDeviceDriver driver, ParameterCallback callback)
    {
        CMethodGUIOperation* operation = (CMethodGUIOperation*)Marshal.AllocHGlobal(sizeof(CMethodGUIOperation));
        operation->_state = 0;
        operation->_driver = GCHandle.ToIntPtr(GCHandle.Alloc(driver));
        operation->_callback = GCHandle.ToIntPtr(GCHandle.Alloc(callback));
        return operation;
    }

    internal CDeviceDriver Driver
    {
        get { return (CDeviceDriver)GCHandle.FromIntPtr(_driver).Target; }
    }

    internal ParameterCallback Callback
    {
        get { return (ParameterCallback)GCHandle.FromIntPtr(_callback).Target; }
    }

    /// <summary>
    /// Sets the state of the dialog and shows it in the GUI status variable (4 while it waits for
    /// a button).
    /// </summary>
    public static void State_Set(CMethodGUIOperation* operation, int state)
    {
        operation->_state = state;
        Module.SetMethodGUIValue(operation, CMethodGUIConsts._cstrVarName_MethodGUI_GUIStatus, state);
    }
}

namespace std
{
    /// <summary>A wide string (wstring).</summary>
    public struct ar
    {
        internal IntPtr _text;
        internal uint _size;

        public uint size()
        {
            return _size;
        }
    }

    /// <summary>A narrow string (string).</summary>
    public struct j
    {
        internal IntPtr _text;
        internal uint _size;

        public uint size()
        {
            return _size;
        }
    }
}

/// <summary>
/// The functions of the interpreter that the managed driver code calls.
/// </summary>
internal static unsafe class Module
{
    /// <summary>The id of an item.</summary>
    public static uint GetItemId(hCitemBase* item)
    {
        return item->Item.Id;
    }

    /// <summary>The item type of an item: 1 variable, 3 menu, 5 method, 20 chart, 21 graph, 23 waveform, 26 grid.</summary>
    public static int GetItemType(hCitemBase* item)
    {
        return item->Item.Kind;
    }

    /// <summary>The name of an item.</summary>
    public static std.j* GetItemName(hCitemBase* item)
    {
        return &item->_name;
    }

    /// <summary>The characters of a narrow string.</summary>
    public static sbyte* GetStringChars(std.j* text)
    {
        return (sbyte*)text->_text;
    }

    /// <summary>The characters of a wide string.</summary>
    public static char* GetWideStringChars(std.ar* text)
    {
        return (char*)text->_text;
    }

    /// <summary>Assigns a zero-terminated narrow text to a string.</summary>
    public static void AssignString(std.j* text, sbyte* value)
    {
        AssignString(text, new string(value));
    }

    /// <summary>Assigns a text to a narrow string.</summary>
    internal static void AssignString(std.j* text, string value)
    {
        Marshal.FreeHGlobal(text->_text);
        text->_text = Marshal.StringToHGlobalAnsi(value);
        text->_size = (uint)value.Length;
    }

    /// <summary>Assigns a zero-terminated wide text to a wide string.</summary>
    public static void AssignWideString(std.ar* text, char* value)
    {
        string copy = new string(value);
        Marshal.FreeHGlobal(text->_text);
        text->_text = Marshal.StringToHGlobalUni(copy);
        text->_size = (uint)copy.Length;
    }

    /// <summary>Destroys a range list and, with flag 1, frees it.</summary>
    public static void DeleteRangeList(hCRangeList* range, uint flags)
    {
        if ((flags & 1) != 0)
        {
            Marshal.FreeHGlobal((IntPtr)range);
        }
    }

    /// <summary>Opens a communication transaction.</summary>
    public static void OpenTransaction(CDTMCommSupport* commSupport)
    {
        commSupport->_open = true;
    }

    /// <summary>Closes the communication transaction.</summary>
    public static void CloseTransaction(CDTMCommSupport* commSupport)
    {
        commSupport->_open = false;
    }

    /// <summary>Sets the mode of a device.</summary>
    public static void SetDeviceMode(hCddbDevice* device, int mode)
    {
        DDDevice.Get(device->_device).Mode = mode;
    }

    /// <summary>Sets the state of a device.</summary>
    public static void SetDeviceState(hCddbDevice* device, int state)
    {
        DDDevice.Get(device->_device).State = state;
    }

    /// <summary>Activates the method support of a device.</summary>
    public static void ActivateMethodSupport(CDTMMethodSupportProxy* methodSupport)
    {
        methodSupport->_active = true;
    }

    /// <summary>Deactivates the method support of a device.</summary>
    public static void DeactivateMethodSupport(CDTMMethodSupportProxy* methodSupport)
    {
        methodSupport->_active = false;
    }

    /// <summary>The id of the UI thread.</summary>
    internal static uint UIthreadID;

    /// <summary>Stores the id of the UI thread.</summary>
    public static void SetUIThreadId(uint threadId)
    {
        UIthreadID = threadId;
    }

    /// <summary>
    /// Writes the value of a method-GUI variable of the dialog's driver; a variable the driver
    /// does not know is skipped.
    /// </summary>
    internal static void SetMethodGUIValue(CMethodGUIOperation* operation, string strVarName, object value)
    {
        CDeviceDriver gui = operation->Driver;
        short tloId = gui.GetTLOId(strVarName);
        if (tloId != 0)
        {
            gui.ValueMenuItemSetValue(gui.GetTLOAttributeId(tloId, (short)Types.eTLOAttributes.attrValue), Types.eOnOfflineIdx.Online, value, null);
        }
    }

    /// <summary>Shows (1) or hides (0) the OK and Abort buttons of the dialog.</summary>
    internal static void SetButtons(CMethodGUIOperation* operation, int status)
    {
        SetMethodGUIValue(operation, CMethodGUIConsts._cstrVarName_MethodGUI_DialogButton1, status);
        SetMethodGUIValue(operation, CMethodGUIConsts._cstrVarName_MethodGUI_ButtonBarAbort, status);
    }

    /// <summary>A text of the description in the language of the dialog's driver.</summary>
    internal static string Localize(CMethodGUIOperation* operation, string text)
    {
        fixed (char* value = text)
        {
            return operation->Driver.Localize(value);
        }
    }

    /// <summary>Invalidates all variables of a device: each must be read again.</summary>
    public static void InvalidateDeviceVariables(hCddbDevice* device)
    {
        DDDevice instance = DDDevice.Get(device->_device);
        for (int i = 0; i < instance.Valid.Length; i++)
        {
            instance.Valid[i] = false;
        }
    }
}
