using System;
using System.Globalization;
using System.IO;
using System.Xml;

namespace DeviceDriver
{
	public partial class CDeviceNameOverride
	{
		//##########################################################################
		//
		// The file name and the XML tags of the device name override file
		//
		static CDeviceNameOverride()
		{
			_DeviceNameOverrideXmlFile = "DeviceNameOverride.xml";
			_DeviceOverrideRootElement = "DeviceOverride";
			_DeviceOverrideDeviceElement = "Device";
			_ManufacturerIdAttribute = "ManufacturerId";
			_DeviceTypeIdAttribute = "DeviceTypeID";
			_NewDeviceNameAttribute = "NewDeviceName";
			_ClassificationNameAttribute = "ClassificationName";
			_ManufacturerOverrideElement = "Manufacturer";
			_NewManufacturerNameAttribute = "NewManufacturerName";
		}

		//##########################################################################
		//
		// Override
		//
		// Gives the device type the names of its override: device name, classification
		// and manufacturer name of its Device element, else the manufacturer name of its
		// Manufacturer element. Names the override leaves empty stay as they are.
		//
		internal void Override(DeviceTypeInformation deviceType)
		{
			String strManufacturerName = _htNewManufacturerNames[deviceType.ManufacturerId] as String;

			if (IsPresent(deviceType.ManufacturerId, deviceType.DeviceTypeId))
			{
				SDeviceNameOverrideEntry entry = (SDeviceNameOverrideEntry)_htNewDeviceNames[BuildDeviceTypeHashKey(deviceType)];
				if (entry.DeviceName.Length > 0)
				{
					deviceType.DeviceName = entry.DeviceName;
				}
				if (entry.ClassificationName.Length > 0)
				{
					deviceType.ClassificationName = entry.ClassificationName;
					deviceType.ClassificationId = entry.ClassificationId;
				}
				if (entry.ManufacturerName.Length > 0)
				{
					strManufacturerName = entry.ManufacturerName;
				}
			}
			if ((strManufacturerName != null) && (strManufacturerName.Length > 0))
			{
				deviceType.VendorName = strManufacturerName;
			}
		}

		//##########################################################################
		//
		// ParseXml
		//
		// Fills the lists from the DeviceNameOverride.xml file (ids in decimal); without
		// the file nothing is overridden.
		//
		private void ParseXml()
		{
			if (File.Exists(_DeviceNameXmlPath))
			{
				XmlDocument document = new XmlDocument();
				document.Load(_DeviceNameXmlPath);
				XmlElement root = document.DocumentElement;
				if (root.Name == _DeviceOverrideRootElement)
				{
					foreach (XmlElement element in root.GetElementsByTagName(_DeviceOverrideDeviceElement))
					{
						SDeviceNameOverrideEntry entry = new SDeviceNameOverrideEntry();
						entry.DeviceName = element.GetAttribute(_NewDeviceNameAttribute);
						entry.ClassificationName = element.GetAttribute(_ClassificationNameAttribute);
						entry.ManufacturerName = element.GetAttribute(_NewManufacturerNameAttribute);
						entry.ClassificationId = DeviceListEnumerator.GetClassificationId(entry.ClassificationName);
						_htNewDeviceNames[BuildDeviceTypeHashKey(ParseId(element, _ManufacturerIdAttribute), ParseId(element, _DeviceTypeIdAttribute))] = entry;
					}
					foreach (XmlElement element in root.GetElementsByTagName(_ManufacturerOverrideElement))
					{
						_htNewManufacturerNames[ParseId(element, _ManufacturerIdAttribute)] = element.GetAttribute(_NewManufacturerNameAttribute);
					}
				}
			}
		}

		private static uint ParseId(XmlElement element, String strAttribute)
		{
			return UInt32.Parse(element.GetAttribute(strAttribute), CultureInfo.InvariantCulture);
		}
	}
}
