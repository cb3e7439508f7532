using System;
using System.Collections;




namespace DeviceDriver
{
	/// <summary>
	/// One entry per overridden device type, holding the replacement names and the classification.
	/// </summary>
	struct SDeviceNameOverrideEntry
	{
		public String DeviceName;
		public String ClassificationName;
		public String ManufacturerName;
		public int    ClassificationId;
	}

	/// <summary>
	/// This class provides access to a list of device types which have
	/// override DD files.  The overrides are provided in the
	/// DeviceNameOverride.xml file.
	/// </summary>
	public partial class CDeviceNameOverride
	{
		#region Class data

		// This is the master list of device types which are overridden.
		// The XML file containing the overrides is parsed by default
		// at application intialization.
		//
		// Each device instance object queries the list to detemine if
		// its overriden.
		//
		private Hashtable _htNewDeviceNames;

		// This is the master list of manufacturers that are overriden.
		// The XML file containing the overrides is parsed by default
		// at application intialization.
		//
		// Each device instance object queries the list to detemine if
		// its overriden.
		//
		private Hashtable _htNewManufacturerNames;

		// This is the path to the DeviceNameOverride XML file
		private String _DeviceNameXmlPath;

		private static String _DeviceNameOverrideXmlFile;

		//
		// This is the table of symbolic XML tag configurations as specified
		// in the device name ovverride file named in the desiredConfiguration
		// DeviceNameOverride.xml.
		//
		// Relationship is as follow:
		// <DeviceOverride>
		//		<Device ManufacturerId="111" ClassificationName="<anyClassification" DeviceTypeID="777" 
		//					
		//				-> optional:
		//				NewInformation=? 
		//				NewManufacturerName='xxx' 
		//				NewDeviceName='yyy' 
		//
		//	</DeviceOverride>		
		//
		private static String _DeviceOverrideRootElement;
		private static String _DeviceOverrideDeviceElement;
		private static String _ManufacturerIdAttribute;
		private static String _DeviceTypeIdAttribute;
		private static String _NewDeviceNameAttribute;
		private static String _ClassificationNameAttribute;
	
		private static String _ManufacturerOverrideElement;
		private static String _NewManufacturerNameAttribute;

		#endregion

		//##########################################################################
		//
		// Constructor
		//
		public CDeviceNameOverride(String dataPath)
		{

			//--------
			// Create the hashtable for storing the device type numbers
			// that we're overriding
			//
			_htNewDeviceNames = new Hashtable();

			//
			// Create the hashtable for storing the manufacturer numbers
			// that we're overriding
			//
			_htNewManufacturerNames  = new Hashtable();

			// Compose this path only once
			_DeviceNameXmlPath = System.IO.Path.Combine(dataPath, CDeviceNameOverride._DeviceNameOverrideXmlFile);

			ParseXml();
		}

		//##########################################################################
		//
		// IsPresent
		//
		// Test to see if the device of interest is on our list of device types to be
		// overridden
		//
		public bool IsPresent(uint manufacturerId, uint deviceTypeId)
		{
			Object oValue = null;

			// A key is present only when an override exists for this exact manufacturer and device
			// type pair.
			oValue = _htNewDeviceNames[BuildDeviceTypeHashKey(manufacturerId, deviceTypeId)];

			return (oValue != null ? true : false);
		}

		//##########################################################################
		//
		// BuildDeviceTypeHashKey
		//
		// Build a hashkey of the form "xxx--yyy" where xxx, and yyy are 
		// strings respresenting the device's manufacturer ID and device type ID
		//
		private String BuildDeviceTypeHashKey(uint manufacturerId, uint deviceTypeId)
		{
			return String.Format("{0}--{1}", manufacturerId, deviceTypeId);
		}

		private String BuildDeviceTypeHashKey(DeviceDriverAccess.IDeviceType deviceType)
		{
			String HashKeyString;

			// Delegates to the id-based overload so both build keys the same way.
			HashKeyString  = BuildDeviceTypeHashKey(deviceType.ManufacturerId, deviceType.DeviceTypeId);

			return HashKeyString; 
		}
	};
}
