// import base assemblies
using System.Windows.Forms;

using SDKTYPELIBLib;
using XPComponent;

using DeviceDriverAccess;
using CWGenericBase;

using ZenbeFen.BaseDefinitions;
using ZenbeFen.Communication;
using ZenbeFen.Tracer.Global;

namespace DDFDTFrameWork
{
	/// <summary>
	/// Overview: This is the list of constants defining the DTM. This file may not
    /// be changed to be able to have binary compatible C# implementations.
	/// </summary>
	public class CustomDefinitionsBase
	{
        #region public constants

        /// <summary>
        /// This is the name of the configuration DTM
        /// </summary>
        public const string DTM_CONFIG_NAME = "DTM-Configuration";

        /// <summary>
        /// This is the help file of the configuration DTM (none implemented here)
        /// </summary>
        public const string DTM_CONFIG_FILE = "";

        /// <summary>
        /// This is the schema of the configuration DTM (none implemented here)
        /// </summary>
        public const string DTM_CONFIG_SCHEMA = "";

        // Typical attribute and tag names used in XML configuration manager

        /// <summary>
        /// This is the name of the attribute that defines the setting name
        /// </summary>
        public const string XML_NAME_ATTRIB_NAME = "name";
        
        /// <summary>
        /// This is the name of the attribute that defines the setting value
        /// </summary>
        public const string XML_VALUE_ATTRIB_NAME = "value";

        /// <summary>
        /// This is the xml tag that defines various parts of the DTM-Config framework
        /// </summary>
        public const string XML_TAG_SETTING = "Setting";

        /// <summary>
        /// This is the xml tag for the configuration DTM name
        /// </summary>
        public const string XML_TAG_DTM_NAME = "DtmName";

        /// <summary>
        /// This is the xml tag for the configuration DTM version
        /// </summary>
        public const string XML_TAG_DTM_VERSION = "DtmVersion";

        /// <summary>
        /// This is the xml tag for the creation date of the configuration DTM
        /// </summary>
        public const string XML_TAG_DTM_DATE = "DtmDate";

        /// <summary>
        /// This is the xml tag for the device firmware eddy version
        /// </summary>
        public const string XML_TAG_DEVICE_VERSION = "DeviceTypeVersion";

        /// <summary>
        /// This is the xml tag for the flag that enables the use of custom device names
        /// </summary>
        public const string XML_TAG_CUSTOMDEVICENAME = "UseCustomDeviceName";

        #endregion public constants

        /// <summary>
        /// enable the generation of the Audit Trail log file
        /// </summary>
        public const bool ENABLE_AUDIT_TRAIL_LOG = false;

        /// <summary>
        /// number of allowed subsequent failed transactions, before the communication is disconnected.
        /// If the value is set to -1, the functionality will be switched off.
        /// </summary>
        public const int MAX_NUM_FAILED_TRANSACTIONS_FOR_DISCONNECT = -1;

		/// <summary>
		/// This method can be used to override the assembly name as saved in the device catalog.
		/// Therefore this could provide a backward compatibility regarding different versions
		/// of the same DTM with different assembly names.
		/// </summary>
		/// <param name="assemblyName">assembly name as saved in the device catalog</param>
		/// <returns>overridden assembly name</returns>
		public static string OverrideDeviceTypeAssemblyName(string assemblyName)
		{
			// Returns the catalogue name unchanged, so every device type resolves to the assembly
			// recorded in the catalogue. Any mapping added here runs for every lookup and must
			// return a non-null name.
			return (assemblyName);
		}
	} // CustomDefinitionsBase
} // namespace DDFDTFrameWork
