using System;
using System.IO;
using System.Xml;

namespace DeviceDriver
{
	public partial class CDTMConfiguration
	{
		/// <summary>
		/// The file and schema names and the tags of the configuration file. Tags of elements other
		/// than the root are compared in lower case.
		/// </summary>
		static CDTMConfiguration()
		{
			_cstrConfigFileName = "configurationSettings.xml";
			_cstrConfigFileSchema = "DeviceDriver.Resources.configuration.xsd";
			_cstrConfigSchemaNamespace = string.Empty;
			_cstrDeviceTypesFolder = "DeviceTypes";
			_cstrXmlTagConfiguration = "Configuration";
			_cstrXmlTagSetting = "setting";
			_cstrXmlTagManufacturer = "manufacturer";
			_cstrXmlTagDeviceType = "devicetype";
			_cstrXmlTagDeviceRevision = "devicerevision";
			_cstrXmlAttributeName = "name";
			_cstrXmlAttributeValue = "value";
			_cstrXmlAttributeId = "Id";
			_cstrXmlTagDtmVersion = "DtmVersion";
			_cstrXmlTagDeviceVersion = "DeviceVersion";
			_cstrXmlTagDeviceDate = "DeviceDate";
			_cstrXmlTagSiUnitWhitelist = "SiUnitWhitelist";
			_cstrXmlTagDynamicRefreshTime = "DynamicRefreshTime";
			_cstrXmlTagRetriesOnBusy = "RetriesOnBusy";
			_cstrXmlTagAllTelralorRevisions = "AllTelralorRevisions";
			_cstrXmlTagUploadDownloadVersion = "UploadDownloadVersion";
		}

		/// <summary>
		/// The configuration file of the DTM data path; null if there is none.
		/// </summary>
		private Stream GetConfigurationXML(String dtmDataPath)
		{
			String strPath = Path.Combine(dtmDataPath, CDTMConfiguration._cstrConfigFileName);
			return File.Exists(strPath) ? new FileStream(strPath, FileMode.Open, FileAccess.Read) : null;
		}

		/// <summary>
		/// Stores the name and value of a setting element; a later setting of the same name wins.
		/// </summary>
		private void ParseAttributes(XmlTextReader pReader)
		{
			_dtmConfigurationSettings[pReader.GetAttribute(CDTMConfiguration._cstrXmlAttributeName)] =
				pReader.GetAttribute(CDTMConfiguration._cstrXmlAttributeValue);
		}

		/// <summary>
		/// A manufacturer, device type or revision element whose id is not the given one is
		/// skipped with all it holds; otherwise ParseElement goes on into it, so its settings
		/// override the general ones.
		/// </summary>
		private void ParseDeviceSpecificSetting(XmlTextReader pReader, String strId, String strManufacturerId,
												String strDeviceTypeId, String strDeviceRevision)
		{
			if (String.Compare(pReader.GetAttribute(CDTMConfiguration._cstrXmlAttributeId), strId, true,
				System.Globalization.CultureInfo.InvariantCulture) != 0 && !pReader.IsEmptyElement)
			{
				int iDepth = pReader.Depth;
				while (pReader.Read() && pReader.Depth > iDepth)
				{
				}
			}
		}
	}
}
