using System;
using System.Xml;
using System.IO;
using System.Resources;
using CoDIA.Infrastructure; 
using System.Text;
using System.Collections;
using System.Reflection;

namespace DeviceDriver
{
	/// <summary>
	/// This class manages access to the configizable settings asscoiated with
	/// the TELRALOR DTM.  Each of these settings can have a global default value
	/// and a device type specific value.
	/// </summary>
	public partial class CDTMConfiguration
	{
		/// <summary>
		/// This is the path to the XML file that contains device-specific
		/// configuration settings.
		/// </summary>
		public static string _cstrConfigFileName;
		public static string _cstrConfigFileSchema;
		public static string _cstrConfigSchemaNamespace;


		/// <summary>
		/// This is the name of the directory containing the device type specific DLLs
		/// which provide the function override capability.
		/// Name is also defined in the DD-Manager.
		/// </summary>
		public static string _cstrDeviceTypesFolder;


		/// <summary>
		/// Various XML tags found in the configuration file.
		/// </summary>
		public static string _cstrXmlTagConfiguration;
		public static string _cstrXmlTagSetting;
		public static string _cstrXmlTagManufacturer;
		public static string _cstrXmlTagDeviceType;
		public static string _cstrXmlTagDeviceRevision;

		/// <summary>
		/// Various XML attribute source elements found in the configuration file.
		/// </summary>
		public static string _cstrXmlAttributeName;
		public static string _cstrXmlAttributeValue;
		public static string _cstrXmlAttributeId;
		public static string _cstrXmlTagDtmVersion;
		public static string _cstrXmlTagDeviceVersion;
		public static string _cstrXmlTagDeviceDate;
		public static string _cstrXmlTagSiUnitWhitelist;
		public static string _cstrXmlTagDynamicRefreshTime;
		public static string _cstrXmlTagRetriesOnBusy;
		public static string _cstrXmlTagAllTelralorRevisions;
		public static string _cstrXmlTagUploadDownloadVersion;

		private int _ValidationErrorsCount;
		private StringBuilder _ValidationErrorMessages;
		//////////////////////////////////////////////////////////////////////////
		//
		// Class data
		
		// HashTable containing all general (i.e. device type independent) configuration settings
		private Hashtable _dtmConfigurationSettings;
		
		// Path to the data store for the cache
		private string _dtmDataPath;
		//**************************************************************************

		//##########################################################################
		//
		// DTM configuration settings class constructor
		//
		// This constructor opens and parses the configuration file to extract the 
		// name and value for each configuration setting.  Each of these general
		// configuration settings is stored in the class as a name/value pair.
		//
		// This class is expected to be used in a static fashion.  Only one instance
		// is created for all of DTM configuration setting access.
		//
		//	INPUT: dtmDataPath		Path to the DTM data cache directory specifed in
		//							the desiredConfiguration.xml file.
		//
		//	OUTPUT: none
		//
		//	NOTE: Configuration setting names must be unique.
		//
		public CDTMConfiguration(String dtmDataPath)
		{
			//--------------------------------------------------------------
			// Create the object that will hold all the name/value pairs
			// for the general DTM configuration settings
			//
			_dtmConfigurationSettings = new Hashtable();

			_dtmDataPath = dtmDataPath;

			//--------------------------------------------------------------
			// Now parse (an XML object that represents the structure of the ) 
			// configurationSettings.xml document into the settings object 
			// to extract all the general configuration settings
			//
			ParseXml(dtmDataPath, String.Empty, String.Empty, String.Empty);
		}

		//##########################################################################
		//
		// GetConfigurationSetting
		//
		//	This function returns the value of the specified DTM configuration setting
		//	as a string, or null if the setting was not found in the configuration file.
		//
		public string GetConfigurationSetting(String name)
		{
			//-----------------------------------------------------
			// Declare local variables
			string			strValue;

			//-----------------------------------------------------
			// Initialize local variables
			//
			strValue = null;
			
			//-----------------------------------------------------
			// Retrieve the configuration setting from the hash
			// table containing the DTM global settings
			//
			strValue = (this._dtmConfigurationSettings[name] as string); 
	 
			// Returns null both for an unknown name and for a stored value that is not a string.
			return strValue;
		}		// End of CDTMConfiguration::GetConfigurationSetting


		////////////////////////////////////////////////////////////////////////
		///	
		/// Function :  ParseXml
		/// 
		///  Description : Function that navigates to the appropriate location
		///                 where the reading of the XML document must be started
		///                 
		/// 
		///     Input :  dtmDataPath  - Location of the configuration data file
		///              manufacturerId - device manufacturer Id
		///              deviceTypeId - device type Id
		///              deviceRevision -  device revision tracking no.
		/// 
		///     Output: none
		/// 
		////////////////////////////////////////////////////////////////////////
		private void ParseXml(String dtmDataPath, String manufactureId,
								String deviceTypeId, String deviceRevision)
		{
		
			XmlTextReader pXmlDocumentReader = null;
			Stream		  pConfigurationXML	 = null;

			//--------------------------------------------------------------
			// Convert the configuration XML file to a stream object
			// that can be processed
			//
			pXmlDocumentReader = null;
			// The stream comes back null when no configuration data is available; in that case
			// nothing is parsed and the settings table stays empty.
			pConfigurationXML = GetConfigurationXML(dtmDataPath);				
			
			try
			{
				if (pConfigurationXML != null)
				{
					 pXmlDocumentReader = new XmlTextReader(pConfigurationXML);
					 // External entities and DTDs are not resolved, so only the given stream is
					 // read.
					 pXmlDocumentReader.XmlResolver = null;

					 // First validate the XML document with the configuration.xsd file
					 ValidateXml(pXmlDocumentReader);
					 
					 // Now, bring the stream to the beginning
					 pConfigurationXML.Seek(0, SeekOrigin.Begin);
					 // A second reader is needed because validation has already consumed the first
					 // one to the end of the document. The underlying stream is rewound first so
					 // this reader starts at the root.
					 pXmlDocumentReader = new XmlTextReader(pConfigurationXML);
					 pXmlDocumentReader.XmlResolver = null;

					 //--------------------------------------------------------------
					 // Iterate through the configuration.xml document to load all the settings
					 //
					 // Ignore white spaces
					 pXmlDocumentReader.WhitespaceHandling = WhitespaceHandling.None;

					 // Navigate to the start of the configuration element
					 while (!pXmlDocumentReader.IsStartElement()
						|| String.Compare(pXmlDocumentReader.Name, CDTMConfiguration._cstrXmlTagConfiguration, true,
						System.Globalization.CultureInfo.InvariantCulture) != 0)
					 {
						   // This skips the declaration, comments and other elements until the
						   // configuration start tag is reached; the tag name is compared ignoring
						   // case.
						   pXmlDocumentReader.Read();
					 }
					 
					 // Settings parsed here are stored under their names. With the empty ids
					 // passed by the constructor, this fills only the general settings.
					 ParseElement(pXmlDocumentReader, manufactureId, deviceTypeId, deviceRevision);
					
				}		// End of if 
			}
			catch (Exception e)
			{
				// Validation and parse failures are logged rather than thrown. The instance then
				// keeps whatever settings were read before the failure, possibly none.
				CoDIA.Infrastructure.Logging.Log.Error(this, "Failed to parse XML configuration file.", e);
			}
			finally  // In case any exceptions are thrown
			{
				if (pConfigurationXML != null)
					pConfigurationXML.Close();
			}

		}


		//##########################################################################
		//
		// ParseElement
		//
		//	This function goes through all of the xml document.
		//	Element type is determined.
		//	If the element is a 'Setting' element, ParseAttributes() is called 
		//	to parse the name and value of this setting.
		//	There are two different types of elements: 
		//	-- 'Setting' type element which has the "name" and "value" as its attributes, 
		//		and 
		//	-- 'Manufacturer' Elements which have 'Id' and 'name' attributes. The 'device
		//		type' then belogs to the manufacturer. Similarly we have the 'deviceType' and 
		//	   'deviceRevision' elements.
		//	
		//
		//	INPUT: pReader			The reader positioned on the configuration element.
		//	
		//	OUTPUT: none			The settings found are stored in the settings
		//							hash table of this instance
		//
		private void ParseElement(XmlTextReader pReader, String manufactureId, 
								  String deviceTypeId, String deviceRevision)
		{
			// Iterate on the "Configuration" node's children - 
			// until the "Configuration" end tag reached
			while (pReader.Read())
			{
				// If the current node is of end tag "configuration", then we need to
				// break out of the loop
				// Hint: (Child) Attribute has no end tag
				if (String.Compare(pReader.Name, _cstrXmlTagConfiguration, true,
					System.Globalization.CultureInfo.InvariantCulture) == 0)
					break;

				// If the node is not an element, continue to parse
				// Meaning that the end tag for some element would be endpoint
				if (pReader.NodeType != XmlNodeType.Element)
					continue;
				
			
				// See if this node is a "setting" node
				if (pReader.Name.ToLower(System.Globalization.CultureInfo.InvariantCulture).Equals(_cstrXmlTagSetting))
				{
					// Yes, it is.
					// Read its "name" and "value" attributes,
					// and add to the creatd Hashtable
					ParseAttributes(pReader);                  

				}
				else if (pReader.Name.ToLower(System.Globalization.CultureInfo.InvariantCulture).Equals(_cstrXmlTagManufacturer))
				{
					// For a manufacturer element, the manufacturer id is matched first and the
					// device type id is passed on for the next level down.
					ParseDeviceSpecificSetting(pReader, manufactureId, string.Empty,
						deviceTypeId, deviceRevision);			

				}else if (pReader.Name.ToLower(System.Globalization.CultureInfo.InvariantCulture).Equals(_cstrXmlTagDeviceType))
				{
					// For a device type element, the device type id becomes the match key and only
					// the revision is passed on.
					ParseDeviceSpecificSetting(pReader, deviceTypeId, string.Empty,
						string.Empty, deviceRevision);			

				}else if (pReader.Name.ToLower(System.Globalization.CultureInfo.InvariantCulture).Equals(_cstrXmlTagDeviceRevision))
				{
					// A revision element is the innermost level, so nothing is passed on beyond
					// the revision id.
					ParseDeviceSpecificSetting(pReader, deviceRevision, string.Empty,
						string.Empty, string.Empty);			
				}
				
			}		//	End of while

		}//	End of ParseElement


		private void ValidateXml(XmlTextReader xmlDocument)
		{
			
			XmlValidatingReader pXml = null;
			XmlTextReader	   pSchemaStream = null;
			string			   strError = null;
			Stream			   pFile = null;

			// The counters are reset on every call because ValidationHandler appends to them
			// during the Read loop below.
			_ValidationErrorsCount = 0;
			_ValidationErrorMessages = new StringBuilder();

			pXml = new XmlValidatingReader(xmlDocument);
			// A resolver that resolves nothing outside: under Mono a validating reader without one
			// ignores its schemas.
			pXml.XmlResolver = new System.Xml.Resolvers.XmlPreloadedResolver();

			// -------------------------------------------------------
			// Open Schema document, from which to validate
			// -------------------------------------------------------
			pFile = GetType().Assembly.GetManifestResourceStream(CDTMConfiguration._cstrConfigFileSchema);
			// The schema is read from an embedded assembly resource, not from the data path.
			pSchemaStream = new XmlTextReader(pFile);

			// --- Put the Schema in the Reader
			pXml.Schemas.Add(CDTMConfiguration._cstrConfigSchemaNamespace,pSchemaStream);
			pXml.ValidationType = ValidationType.Schema;
			pXml.ValidationEventHandler += new System.Xml.Schema.ValidationEventHandler(this.ValidationHandler);

			// --- Validate complete Document
			while (pXml.Read()) 
			{
				// Reading the whole document is what triggers validation; each schema violation
				// calls ValidationHandler instead of throwing.
				;	
			}
		
			// --- XML document closed?
			pSchemaStream.Close();
			pSchemaStream = null;
			
			// If any errors occurred, raise exception with info string
			if (_ValidationErrorsCount > 0)
			{
				strError = String.Format("XML validation failed due to {0} errors:{1}",
					Convert.ToString(_ValidationErrorsCount), _ValidationErrorMessages.ToString());
				// All collected messages are reported in one exception, e.g. "XML validation
				// failed due to 2 errors:" followed by the two messages, each on a new line.
				throw new System.Xml.XmlException(strError);
			}

			_ValidationErrorMessages = null;
		}

		private void ValidationHandler(object sender, System.Xml.Schema.ValidationEventArgs args)
		{
			// The handler runs once per validation event, including warnings, so each warning also
			// counts as an error here.
			_ValidationErrorsCount += 1;
			_ValidationErrorMessages.Append(Environment.NewLine);
			_ValidationErrorMessages.Append(args.Message);
		}
	}		// End of CDTMConfiguration class
}
