// Stand-in for the vendor's DTM framework definitions (ZenbeFen.BaseDefinitions), which are not
// part of the repo: the enums under the member names the DTM uses, the description of a
// device type as the frame's catalogue holds it, and the DTM's function list. Only what the DTM and
// the framework stand-in (CWGenericBase) use.
using System;
using System.Collections;

namespace ZenbeFen.BaseDefinitions
{
    public enum DTMACCESS { READONLY }

    public enum LANGUAGE_ID { LANGUAGE_ID_ENGLISH }

    public enum BUSCATEGORIES { TELRALOR }

    public enum COMMTYPE { SLAVE }

    public enum DATASET { APPLICATION, DEVICE }

    public enum STATUS { SETTINGS_STANDARD, SETTINGS_EXPERT }

    public enum FEATURE { PARAMETERIZATION, OBSERVE, DIAGNOSIS }

    /// <summary>
    /// States of the DTM: created, and its data set received from the frame.
    /// </summary>
    public enum FDT_STATE { FDT_STATE_CREATED, FDT_STATE_RECEIVED }

    /// <summary>
    /// A device type as the frame's catalogue lists it: name, vendor, information, icon, access,
    /// version and date, languages and bus categories, and the ids and the device type assembly
    /// (the device driver) the DTM is instantiated with.
    /// </summary>
    public class DeviceTypeInfo
    {
        public string DeviceTypeName;
        public string DeviceTypeVendor;
        public string DeviceTypeInformation;
        public string GsdId;
        public string Icon;
        public DTMACCESS Access;
        public string Version;
        public DateTime Date;
        public ArrayList Languages = new ArrayList();
        public ArrayList BusCategories = new ArrayList();
        public uint ManufacturerId;
        public uint DeviceTypeId;
        public string AssemblyName;

        protected DeviceTypeInfo()
        {
        }

        public DeviceTypeInfo(string name, string vendor, string information, string gsdId, string icon,
            DTMACCESS access, string version, DateTime date)
        {
            Initialize(name, vendor, access, version, date);
            DeviceTypeInformation = information;
            GsdId = gsdId;
            Icon = icon;
        }

        public void Initialize(string name, string vendor, DTMACCESS access, string version, DateTime date)
        {
            DeviceTypeName = name;
            DeviceTypeVendor = vendor;
            Access = access;
            Version = version;
            Date = date;
        }

        public void AddLanguage(LANGUAGE_ID language)
        {
            Languages.Add(language);
        }

        /// <summary>
        /// Adds a bus category with the channel type the device takes on it.
        /// </summary>
        public void AddBusCategory(BUSCATEGORIES category, COMMTYPE type)
        {
            BusCategories.Add(new DictionaryEntry(category, type));
        }

        public void SetIcon(string iconFile)
        {
            Icon = iconFile;
        }

        /// <summary>
        /// A copy of this description for one device type of a device driver.
        /// </summary>
        public DeviceTypeInfo ForDeviceType(string name, string vendor, string information,
            uint manufacturerId, uint deviceTypeId, string assemblyName)
        {
            DeviceTypeInfo entry = (DeviceTypeInfo)MemberwiseClone();
            entry.DeviceTypeName = name;
            entry.DeviceTypeVendor = vendor;
            entry.DeviceTypeInformation = information;
            entry.ManufacturerId = manufacturerId;
            entry.DeviceTypeId = deviceTypeId;
            entry.AssemblyName = assemblyName;
            return entry;
        }
    }

    /// <summary>
    /// A function of the DTM that the frame offers: its user interface is the module of ProgId,
    /// started with Initialization on the data set.
    /// </summary>
    public class FunctionEntry
    {
        public string Label;
        public string FdtName;
        public string Help;
        public int Id;
        public STATUS Status;
        public FEATURE Feature;
        public string ProgId;
        public string Initialization;
        public DATASET DataSet;
    }

    /// <summary>
    /// The functions of a DTM.
    /// </summary>
    public class FunctionInfo
    {
        public readonly ArrayList Entries = new ArrayList();

        /// <summary>
        /// The function of that id; null if there is none.
        /// </summary>
        public FunctionEntry GetFunctionEntry(int id)
        {
            foreach (FunctionEntry entry in Entries)
            {
                if (entry.Id == id)
                {
                    return entry;
                }
            }
            return null;
        }

        public void AddUserFunction(string label, string fdtName, string help, int id, STATUS status,
            FEATURE feature, string progId, string initialization, DATASET dataSet)
        {
            FunctionEntry entry = new FunctionEntry();
            entry.Label = label;
            entry.FdtName = fdtName;
            entry.Help = help;
            entry.Id = id;
            entry.Status = status;
            entry.Feature = feature;
            entry.ProgId = progId;
            entry.Initialization = initialization;
            entry.DataSet = dataSet;
            Entries.Add(entry);
        }
    }
}
