using System;
using System.Xml;
using System.Reflection;
using System.Text.RegularExpressions;

using DMMCommunication;

namespace DMMCommunication.Command
{
    /// <summary>
    /// Base class for all commands
    /// </summary>
    public abstract class BaseCommand
    {
        //prefix and namespace
        private const string _xmlPrefix = "dmm";
        private const string _xmlVersion = "1.0";
        private const string _xmlEncoding = "UTF-8";
        //namespace for DMM commands and replies
        public const string _xmlNamespaceUri = "http://www.zenbefen.biz/2013/DeviceModelManager_1_0";

        private const string _xmlTransactionElement = "DmmTransaction";

        private const string _xsiPrefix = "xsi";
        private const string _xmlnsXsiValue = "http://www.w3.org/2001/XMLSchema-instance";

        private const string _schemaLocationName = "schemaLocation";
        //schemaLocation - namespace matched with path to schema
        private const string _schemaLocationValue = "http://www.zenbefen.biz/2013/DeviceModelManager_1_0 " +
                                                    "DeviceModelManager_schema_1_0.xsd";
        private const string _transactionVersionName = "version";
        private const string _transactionVersionValue = "1.0";

        private const string _xmlCommandElement = "Command";

        private const string _xmlCommandVersionName = "commandVersion";
        private const string _xmlCommandVersionValue = "1.0";

        int _connectionId = 0;  // identifies connection on which command should be sent

        public BaseCommand() { }

        public int ConnectionId
        {
            get
            {
                return _connectionId;
            }
            set
            {
                _connectionId = value;
            }
        }

        /// <summary>
        /// Convert command object into well formed Xml command
        /// </summary>
        /// <returns> String of well formed Xml command. </returns>
        /// <remarks> This function must be overridden for all command and reply derived objects. </remarks>
        public abstract string ToXmlString();

        /// <summary>
        /// Add well formed command element to xml document
        /// </summary>
        /// <returns> Xml element of command for further extension </returns>
        protected XmlNode NewXmlCommand()
        {
            //create document
            XmlDocument doc = new XmlDocument();

            //add xml declaration
            XmlNode decl = doc.CreateXmlDeclaration(_xmlVersion, _xmlEncoding, String.Empty);
            // The declaration must be appended first so that it precedes the root element;
            // XmlDocument rejects a declaration placed after the document element.
            doc.AppendChild(decl);

            //add DMM transaction wrapper element
            XmlElement tran = doc.CreateElement(_xmlPrefix, _xmlTransactionElement, _xmlNamespaceUri);
            // The transaction version written here is what CheckVersions later matches against
            // "1.0" on the receiving side; changing one without the other makes every message
            // parse to null.
            tran.SetAttribute(_transactionVersionName, _transactionVersionValue);

            //namespace and schema location
            XmlAttribute attr = doc.CreateAttribute(_xsiPrefix, _schemaLocationName, _xmlnsXsiValue);
            attr.Value = _schemaLocationValue;
            tran.Attributes.Append(attr);
            // The transaction element becomes the document element, so it must be appended after
            // the declaration and before any child is added to it.
            doc.AppendChild(tran);

            //add command wrapper element
            XmlElement comm = doc.CreateElement(_xmlCommandElement);
            // CheckVersions looks for commandVersion on the element directly following
            // DmmTransaction, so Command must remain the first child.
            comm.SetAttribute(_xmlCommandVersionName, _xmlCommandVersionValue);
            tran.AppendChild(comm);

            // Returns the Command element rather than the document; callers recover the document
            // through GetXmlDocument and append exactly one command-specific child.
            return comm;
        }

        /// <summary>
        /// Convenience method to find document when we only have node
        /// </summary>
        /// <param name="node">XmlNode that we want to get the document of</param>
        /// <returns>XmlDocument of node</returns>
        protected XmlDocument GetXmlDocument(XmlNode node)
        {
            // Walks ParentNode up to the top; for a node attached to a document the top is the
            // XmlDocument itself, so the cast below holds only for attached nodes.
            XmlNode parent;

            while ((parent = node.ParentNode) != null)
            {
                node = parent;
            }

            // Throws InvalidCastException if the node was never attached, because the topmost
            // ancestor is then an element rather than the document.
            return (XmlDocument)node;
        }
    }

    /// <summary>
    /// Base class for all commands which are answers to other commands
    /// </summary>
    public class BaseReplyCommand : BaseCommand
    {
        public const string SuccessAttributeName = "success";
        public const string ErrorNumberAttributeName = "errorNumber";
        public const string ErrorInfoTextAttributeName = "errorInfoText";
        public const string DdIdAttributeName = "ddId";
        public const string HostUriAttributeName = "hostUri";

        public readonly bool Success;       //indicates success of processing
        public readonly int ErrorNumber;    //specific number for different kinds of errors
        public readonly string ErrorInfoText;  //short description of error
        public readonly int DdId;           //id of device driver object in host process
        public readonly string HostUri;     //uri = uniform resource identifier, url plus path; host me url

        protected readonly string _commandName;

        /// <summary>
        /// Base constructor.
        /// </summary>
        /// 
        /// <param name="success"> Indicates whether command progressed as expected, or failed. </param>
        /// <param name="errorNumber"> A device driver instance dependent numeric error code. </param>
        /// <param name="errorInfoText"> A text message that may contain additional information about the error. </param>
        /// <param name="ddId"> A the Id of a device driver instance on the DDHost process. 
        ///                     This Id is used thorughout the system to reference device driver instances. </param>
        /// <param name="hostUri"> A string containing a uri pointing to the location the DDHost sets up for communicating with device driver instances </param>
        /// <param name="commandName"> A unique string that serves as the command identifier. Required for the serializing code. </param>
        public BaseReplyCommand(bool success, int errorNumber, string errorInfoText, int ddId, string hostUri, string commandName)
        {
            Success = success;
            ErrorNumber = errorNumber;
            ErrorInfoText = errorInfoText;
            DdId = ddId;
            HostUri = hostUri;
            _commandName = commandName;
        }

        /// <summary>
        /// Convert command object into well formed Xml command
        /// </summary>
        /// <returns> String of well formed Xml command. </returns>
        public override string ToXmlString()
        {
            //add  command elements to document
            XmlNode comm = NewXmlCommand();
            XmlDocument doc = GetXmlDocument(comm);

            //add command specific elements:
            XmlElement elem = doc.CreateElement(_commandName);
            // Lower-casing turns "True"/"False" into "true"/"false"; GetAttrBool upper-cases
            // before comparing, so either casing reads back correctly.
            elem.SetAttribute(SuccessAttributeName, Success.ToString().ToLower());
            elem.SetAttribute(ErrorNumberAttributeName, ErrorNumber.ToString());
            // SetAttribute escapes the text when serialized, so quotes or angle brackets in the
            // error text do not break the message.
            elem.SetAttribute(ErrorInfoTextAttributeName, ErrorInfoText);
            elem.SetAttribute(DdIdAttributeName, DdId.ToString());
            elem.SetAttribute(HostUriAttributeName, HostUri);
            // Appended as the only child of Command; GetCommand on the receiving side selects just
            // the first child element.
            comm.AppendChild(elem);

            // OuterXml includes the declaration and the namespace declarations added in
            // NewXmlCommand.
            return doc.OuterXml;
        }
    }

    /// <summary>
    /// A command that is an answer to connection request by the client app
    /// </summary>
    public class CommunicationConnect : BaseCommand
    {
        public CommunicationConnect(int connectionId)
        {
            ConnectionId = connectionId;
        }

        public override string ToXmlString()
        {
            // Returns null; these connection commands exist only as in-process signals and are
            // never serialized.
            return null;
        }
    }

    /// <summary>
    /// A command signaling that the (client) app disconnects from DMM
    /// </summary>
    public class CommunicationDisconnect : BaseCommand
    {
        public CommunicationDisconnect(int connectionId)
        {
            ConnectionId = connectionId;
        }

        public override string ToXmlString()
        {
            return null;
        }
    }

    /// <summary>
    /// This command is issued by the DMM to instruct the DDHostProcess to load the
    /// device driver. The DDHost in turn issues a LoadConfirmDeviceDriver command, when
    /// the DDLibrary is loaded.
    /// </summary>
    public class ConfirmDeviceDriverLoad : BaseReplyCommand
    {
        public const string CommandName = "ConfirmDeviceDriverLoad";

        public ConfirmDeviceDriverLoad(bool success, int errorNumber, string errorInfoText, int ddId, string hostUri)
            : base(success, errorNumber, errorInfoText, ddId, hostUri, CommandName)
        { }

        public static ConfirmDeviceDriverLoad CreateFromXml(XmlElement element)
        {
            bool success = XmlParser.GetAttrBool(element, SuccessAttributeName);
            int errorNumber = XmlParser.GetAttrInt(element, ErrorNumberAttributeName);
            // Indexing Attributes returns null for a missing attribute, so a message lacking
            // errorInfoText throws NullReferenceException here instead of defaulting, unlike the
            // numeric fields read through XmlParser.
            string errorInfoText = element.Attributes[ErrorInfoTextAttributeName].Value;
            int ddId = XmlParser.GetAttrInt(element, DdIdAttributeName);
            // Same as above: a missing hostUri throws rather than yielding an empty string.
            string hostUri = element.Attributes[HostUriAttributeName].Value;

            ConfirmDeviceDriverLoad cmd
                = new ConfirmDeviceDriverLoad(success, errorNumber, errorInfoText, ddId, hostUri);

            return cmd;
        }
    }

    // fire and forget command
    public class DeviceDriverFinished : BaseCommand
    {
        public const string CommandName = "DeviceDriverFinished";
        public const string DdIdAttributeName = "ddId";

        public readonly int DdId;

        public DeviceDriverFinished(int ddId)
        {
            DdId = ddId;
        }

        public override string ToXmlString()
        {
            //add  command elements to document
            XmlNode comm = NewXmlCommand();
            XmlDocument doc = GetXmlDocument(comm);

            //add command specific elements:
            XmlElement elem = doc.CreateElement(CommandName);
            // Integer rendered with the current culture's ToString; GetAttrInt parses it back with
            // Convert.ToInt32.
            elem.SetAttribute(DdIdAttributeName, DdId.ToString());
            comm.AppendChild(elem);

            return doc.OuterXml;
        }

        public static DeviceDriverFinished CreateFromXml(XmlElement element)
        {
            int ddId = XmlParser.GetAttrInt(element, DdIdAttributeName);

            DeviceDriverFinished cmd
                = new DeviceDriverFinished(ddId);

            return cmd;
        }
    }

    public class DeviceDriverLoadConfirmed : BaseCommand
    {
        public const string CommandName = "DeviceDriverLoadConfirmed";

        public DeviceDriverLoadConfirmed()
        { }

        public override string ToXmlString()
        {
            //add  command elements to document
            XmlNode comm = NewXmlCommand();
            XmlDocument doc = GetXmlDocument(comm);

            //add command specific elements:
            XmlElement elem = doc.CreateElement(CommandName);
            comm.AppendChild(elem);

            return doc.OuterXml;
        }

        /// <summary>
        /// The element carries no attributes, so the argument is unused and a fresh instance is
        /// returned.
        /// </summary>
        public static DeviceDriverLoadConfirmed CreateFromXml(XmlElement element)
        {
            DeviceDriverLoadConfirmed cmd = new DeviceDriverLoadConfirmed();

            return cmd;
        }
    }

    public class DeviceDriverLoaded : BaseReplyCommand
    {
        public const string CommandName = "DeviceDriverLoaded";

        public DeviceDriverLoaded(bool success, int errorNumber, string errorInfoText, int ddId, string hostUri)
            : base(success, errorNumber, errorInfoText, ddId, hostUri, CommandName)
        { }

        public static DeviceDriverLoaded CreateFromXml(XmlElement element)
        {
            bool success = XmlParser.GetAttrBool(element, SuccessAttributeName);
            int errorNumber = XmlParser.GetAttrInt(element, ErrorNumberAttributeName);
            // A missing errorInfoText or hostUri throws NullReferenceException here, while missing
            // numeric and boolean attributes silently read as 0 and false.
            string errorInfoText = element.Attributes[ErrorInfoTextAttributeName].Value; 
            int ddId = XmlParser.GetAttrInt(element, DdIdAttributeName);
            string hostUri = element.Attributes[HostUriAttributeName].Value;

            DeviceDriverLoaded cmd
                = new DeviceDriverLoaded(success, errorNumber, errorInfoText, ddId, hostUri);

            return cmd;
        }
    }

    public class DeviceDriverStarted : BaseReplyCommand
    {
        public const string CommandName = "DeviceDriverStarted";

        public DeviceDriverStarted(bool success, int errorNumber, string errorInfoText, int ddId, string hostUri)
            : base(success, errorNumber, errorInfoText, ddId, hostUri, CommandName)
        { }

        public static DeviceDriverStarted CreateFromXml(XmlElement element)
        {
            bool success = XmlParser.GetAttrBool(element, SuccessAttributeName);
            int errorNumber = XmlParser.GetAttrInt(element, ErrorNumberAttributeName);
            string errorInfoText = element.Attributes[ErrorInfoTextAttributeName].Value;
            int ddId = XmlParser.GetAttrInt(element, DdIdAttributeName);
            string hostUri = element.Attributes[HostUriAttributeName].Value;

            DeviceDriverStarted cmd
                = new DeviceDriverStarted(success, errorNumber, errorInfoText, ddId, hostUri);

            return cmd;
        }
    }

    public class HostProcessStarted : BaseCommand
    {
        public const string CommandName = "HostProcessStarted";
        public const string ProcessIdAttributeName = "processId";

        public readonly int ProcessId;

        public HostProcessStarted(int processId)
        {
            ProcessId = processId;
        }

        public override string ToXmlString()
        {
            //add  command elements to document
            XmlNode comm = NewXmlCommand();
            XmlDocument doc = GetXmlDocument(comm);

            //add command specific elements:
            XmlElement elem = doc.CreateElement(CommandName);
            elem.SetAttribute(ProcessIdAttributeName, ProcessId.ToString());
            comm.AppendChild(elem);

            return doc.OuterXml;
        }

        public static HostProcessStarted CreateFromXml(XmlElement element)
        {
            int processId = XmlParser.GetAttrInt(element, ProcessIdAttributeName);
            HostProcessStarted cmd = new HostProcessStarted(processId);

            return cmd;
        }
    }


    public class LoadDeviceDriver : BaseCommand
    {
        public const string CommandName = "LoadDeviceDriver";
        public const string ClientInfoAttributeName = "clientInfo";
        public const string DeviceDriverTypeAttributeName = "type";
        public const string DeviceDriverVersionAttributeName = "version";
        public const string DeviceDriverLibraryPathAttributeName = "libraryPath";
        public const string DeviceDriverConfigurationAttributeName = "configuration";

        // client specific data that will be echoed back to the device driver 
        // upon load completion
        public readonly string ClientInfo;    

        // device driver data
        public readonly string Type;
        public readonly string Version;
        public readonly string LibraryPath;

        // device driver configuration data
        public readonly string Configuration;

        public LoadDeviceDriver(string clientInfo, string ddType, string version, string libraryPath,
            string configuration)
        {
            ClientInfo = clientInfo;
            Type = ddType;
            Version = version;
            LibraryPath = libraryPath;
            Configuration = configuration;
        }

        public override string ToXmlString()
        {
            //add  command elements to document
            XmlNode comm = NewXmlCommand();
            XmlDocument doc = GetXmlDocument(comm);

            //add command specific elements:
            XmlElement elem = doc.CreateElement(CommandName);
            elem.SetAttribute(ClientInfoAttributeName, ClientInfo);
            elem.SetAttribute(DeviceDriverTypeAttributeName, Type);
            elem.SetAttribute(DeviceDriverVersionAttributeName, Version);
            elem.SetAttribute(DeviceDriverLibraryPathAttributeName, LibraryPath);
            elem.SetAttribute(DeviceDriverConfigurationAttributeName, Configuration);
            comm.AppendChild(elem);

            return doc.OuterXml;
        }

        public static LoadDeviceDriver CreateFromXml(XmlElement element)
        {
            // Every string attribute is mandatory; a missing one throws NullReferenceException
            // rather than producing null.
            string clientInfo = element.Attributes[ClientInfoAttributeName].Value;
            string ddType = element.Attributes[DeviceDriverTypeAttributeName].Value;
            string version = element.Attributes[DeviceDriverVersionAttributeName].Value;
            string libraryPath = element.Attributes[DeviceDriverLibraryPathAttributeName].Value;
            string configuration = element.Attributes[DeviceDriverConfigurationAttributeName].Value;

            LoadDeviceDriver cmd = new LoadDeviceDriver(clientInfo, ddType, version, libraryPath,
                configuration);

            return cmd;
        }
    }

    // fire and forget command, no confirmed command exists
    public class ShutDownDeviceDriver : BaseCommand
    {
        public const string CommandName = "ShutDownDeviceDriver";
        public const string DdIdAttributeName = "ddId";

        public readonly int DdId;

        public ShutDownDeviceDriver(int ddId)
        {
            DdId = ddId;
        }

        public override string ToXmlString()
        {
            //add  command elements to document
            XmlNode comm = NewXmlCommand();
            XmlDocument doc = GetXmlDocument(comm);

            //add command specific elements:
            XmlElement elem = doc.CreateElement(CommandName);
            elem.SetAttribute(DdIdAttributeName, DdId.ToString());
            comm.AppendChild(elem);

            return doc.OuterXml;
        }

        public static ShutDownDeviceDriver CreateFromXml(XmlElement element)
        {
            int ddId = XmlParser.GetAttrInt(element, DdIdAttributeName);

            ShutDownDeviceDriver cmd
                = new ShutDownDeviceDriver(ddId);

            return cmd;
        }
    }

    // fire and forget command, no confirmed command exists
    public class ShutDownHostProcess : BaseCommand
    {
        public const string CommandName = "ShutDownHostProcess";

        public ShutDownHostProcess()
        {}

        public override string ToXmlString()
        {
            //add  command elements to document
            XmlNode comm = NewXmlCommand();
            XmlDocument doc = GetXmlDocument(comm);

            //add command specific elements:
            XmlElement elem = doc.CreateElement(CommandName);
            comm.AppendChild(elem);

            return doc.OuterXml;
        }

        public static ShutDownHostProcess CreateFromXml(XmlElement element)
        {
            ShutDownHostProcess cmd = new ShutDownHostProcess();

            return cmd;
        }
    }

    public class StartDeviceDriver : BaseCommand
    {
        public const string CommandName = "StartDeviceDriver";
        public const string ClientInfoAttributeName = "clientInfo";
        public const string DeviceDriverTypeAttributeName = "type";
        public const string DeviceDriverVersionAttributeName = "version";
        public const string DeviceDriverLibraryPathAttributeName = "libraryPath";
        public const string DeviceDriverConfigurationAttributeName = "configuration";
        public const string DdIdAttributeName = "ddId";

        // client specific data that will be echoed back to the device driver 
        // upon load completion
        public readonly string ClientInfo;

        // device driver data
        public readonly string Type;
        public readonly string Version;
        public readonly string LibraryPath;

        // device driver configuration data
        public readonly string Configuration;

        // new id for started instance of device driver
        public readonly int DDId;

        public StartDeviceDriver(string clientInfo, string ddType, string version, string libraryPath,
            string configuration, int ddId)
        {
            ClientInfo = clientInfo;
            Type = ddType;
            Version = version;
            LibraryPath = libraryPath;
            Configuration = configuration;
            DDId = ddId;
        }

        public override string ToXmlString()
        {
            //add  command elements to document
            XmlNode comm = NewXmlCommand();
            XmlDocument doc = GetXmlDocument(comm);

            //add command specific elements:
            XmlElement elem = doc.CreateElement(CommandName);
            elem.SetAttribute(ClientInfoAttributeName, ClientInfo);
            elem.SetAttribute(DeviceDriverTypeAttributeName, Type);
            elem.SetAttribute(DeviceDriverVersionAttributeName, Version);
            elem.SetAttribute(DeviceDriverLibraryPathAttributeName, LibraryPath);
            elem.SetAttribute(DeviceDriverConfigurationAttributeName, Configuration);
            // The attribute is named "ddId" while the field is DDId; the reader below uses the
            // same constant, so the two stay in step.
            elem.SetAttribute(DdIdAttributeName, DDId.ToString());
            comm.AppendChild(elem);

            return doc.OuterXml;
        }

        public static StartDeviceDriver CreateFromXml(XmlElement element)
        {
            string clientInfo = element.Attributes[ClientInfoAttributeName].Value;
            string ddType = element.Attributes[DeviceDriverTypeAttributeName].Value;
            string version = element.Attributes[DeviceDriverVersionAttributeName].Value;
            string libraryPath = element.Attributes[DeviceDriverLibraryPathAttributeName].Value;
            string configuration = element.Attributes[DeviceDriverConfigurationAttributeName].Value;
            // A missing or non-numeric ddId yields 0 rather than an error.
            int ddId = XmlParser.GetAttrInt(element, DdIdAttributeName);

            StartDeviceDriver cmd = new StartDeviceDriver(clientInfo, ddType, version, libraryPath,
                configuration, ddId);

            return cmd;
        }
    }

    /// <summary>
    /// This class holds functions for parsing the various kinds of incoming xml "commands".
    /// </summary>
    public class XmlParser
    {
        // see http://www.regular-expressions.info for help with Regular Expressions

        // find the pair of version attributes of the DmmTransaction element and the Command element
        private const string _MatchTransactionVersion =
            "^\\s*<.*?<.*?DmmTransaction.*? version\\s*=\\s*\"\\s*(.*?)\\s*\"";

        /// <summary>
        /// Group 1 is again the transaction version and group 2 is commandVersion. The Command tag
        /// must be the next tag after the transaction start tag, with only whitespace between them.
        /// </summary>
        private const string _MatchCommandVersion =
            "^\\s*<.*?<.*?DmmTransaction.*? version\\s*=\\s*\"\\s*(.*?)\\s*\".*?>\\s*<\\s*Command.+?commandVersion\\s*=\\s*\"\\s*(.*?)\\s*\"";

        // valid versions for transaction and command
        private const string _ValidTransactionVersion = "1.0";
        private const string _ValidCommandVersion = "1.0";

        private const string _DefaultPraefix = "x";
        /// <summary>
        /// The x prefix is bound by InitializeXMLNSManager to the document's default namespace or
        /// the DMM namespace. Command and its child carry no prefix in the path, matching the
        /// unqualified elements that NewXmlCommand creates.
        /// </summary>
        private const string _XPathCommand = "//" + XmlParser._DefaultPraefix + ":DmmTransaction/Command/*";

        /// <summary>
        /// Boolean text is upper-cased before comparison, so "1", "0", "true", "TRUE", "False" and
        /// similar are accepted.
        /// </summary>
        private const string _BoolTrueNumber = "1";
        private const string _BoolTrueString = "TRUE";
        private const string _BoolFalseNumber = "0";
        private const string _BoolFalseString = "FALSE";

        /// <summary>
        /// The xml string is parsed according to the given schema namespace and transmitted command name.
        /// Any attribute found between element name and tag close is associated with the respective parameters 
        /// of the command constructor defined by the global _CommandName constant
        /// </summary>
        /// <param name="xmlDocument">xml document string</param>
        /// <param name="schemaName">unique xml namespace indicating schema to match with xml document</param>
        /// <returns>null if document and version ids of document and command irregular, otherwise Command object</returns>
        public static BaseCommand ParseCommand(string xmlDocument, string schemaName)
        {
            // create cmd var to basecommand
            BaseCommand cmd = null;

            // The regex version check runs before any XML parsing, so a document with the wrong
            // versions is never loaded or validated against the schema.
            if (CheckVersions(xmlDocument))
            {
                //use the schema string to identify the schema to match it up with the command to obtain the missing attribute values
                XmlDocument xDoc = ReadAndValidateXml(xmlDocument, schemaName);

                if (xDoc != null)
                {
                    // read single Command element
                    XmlElement elem = GetCommand(xDoc);

                    if (elem != null)
                    {//if an element exists

                        // allow for no match, than cmd is null
                        switch (elem.Name)
                        {
                            case LoadDeviceDriver.CommandName:
                                cmd = LoadDeviceDriver.CreateFromXml(elem);
                                break;
                            case DeviceDriverLoaded.CommandName:
                                cmd = DeviceDriverLoaded.CreateFromXml(elem);
                                break;
                            case StartDeviceDriver.CommandName:
                                cmd = StartDeviceDriver.CreateFromXml(elem);
                                break;
                            case DeviceDriverStarted.CommandName:
                                cmd = DeviceDriverStarted.CreateFromXml(elem);
                                break;
                            case ConfirmDeviceDriverLoad.CommandName:
                                cmd = ConfirmDeviceDriverLoad.CreateFromXml(elem);
                                break;
                            case HostProcessStarted.CommandName:
                                cmd = HostProcessStarted.CreateFromXml(elem);
                                break;
                            case DeviceDriverLoadConfirmed.CommandName:
                                cmd = DeviceDriverLoadConfirmed.CreateFromXml(elem);
                                break;
                            case DeviceDriverFinished.CommandName:
                                cmd = DeviceDriverFinished.CreateFromXml(elem);
                                break;
                            case ShutDownDeviceDriver.CommandName:
                                cmd = ShutDownDeviceDriver.CreateFromXml(elem);
                                break;
                            case ShutDownHostProcess.CommandName:
                                cmd = ShutDownHostProcess.CreateFromXml(elem);
                                break;
                        }
                    }
                }
            }

            return cmd;
        }

        /// <summary>
        /// Expects a doc and returns the single command element found in it
        /// </summary>
        /// <param name="doc">the xml document containing the command</param>
        /// <returns>null if no command found, otherwise the XmlElement of the command element</returns>
        private static XmlElement GetCommand(XmlDocument doc)
        {
            // create a new node manager and initialize it with the namespaces
            XmlNamespaceManager nsMgr = new XmlNamespaceManager(doc.NameTable);
            // InitializeXMLNSManager is called with the root element, which is where NewXmlCommand
            // places the namespace declarations.
            XmlParser.InitializeXMLNSManager(ref nsMgr, doc.DocumentElement);

            // Select the command
            XmlNode xnC = doc.SelectSingleNode(_XPathCommand, nsMgr);

            return xnC as XmlElement;
        }

        private static bool CheckVersions(string xmlDocument)
        {
            bool result = false;

            Match match = Regex.Match(xmlDocument, _MatchTransactionVersion, RegexOptions.Singleline);

            // The group counts are fixed by the patterns (whole match plus one or two captures),
            // so these checks pass whenever the match succeeds.
            if (match.Success && match.Groups.Count == 2)
            {
                // Compared as an exact string, so "1.00" or "1" is rejected even though it names
                // the same version.
                if (match.Groups[1].ToString() == _ValidTransactionVersion)
                {
                    match = Regex.Match(xmlDocument, _MatchCommandVersion, RegexOptions.Singleline);

                    if (match.Success && match.Groups.Count == 3)
                    {
                        // Only the command version in group 2 is compared; the transaction version
                        // was already checked by the first pattern.
                        if (match.Groups[2].ToString() == _ValidCommandVersion)
                        {
                            result = true;
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// This function checks if the xml string has the format as described by the given schema.
        /// </summary>
        /// <param name="xmlData">The xml string.</param>
        /// <param name="schemaName">The schema resource string.</param>
        /// <returns>Null if xml data not formatted according to schema, otherwise the Xml document.</returns>
        private static XmlDocument ReadAndValidateXml(string xmlData, string schemaName)
        {
            XmlDocument xmlDoc = null;

            System.Xml.Schema.XmlSchema schema;

            System.IO.Stream stream = null;

            bool success = true;

            try
            {
                // Returns null rather than throwing when no resource has this name; that case
                // fails inside the try below through XmlSchema.Read on a null stream and yields a
                // null document.
                stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(schemaName);
            }
            catch 
            {
                success = false;
            }

            if (success)
            {

                // Parsed as an element fragment with no parser context.
                System.Xml.XmlValidatingReader readerXmlDoc = new System.Xml.XmlValidatingReader(xmlData,
                                                                                                 XmlNodeType.Element,
                                                                                                 null);
                // With no resolver, external entities and schema locations in the incoming text
                // are not fetched; only the embedded schema is used.
                readerXmlDoc.XmlResolver = null;

                try
                {
                    // let XML parser do all the hard work :-)
                    schema = System.Xml.Schema.XmlSchema.Read(stream, null);

                    readerXmlDoc.Schemas.Add(schema);
                    // With schema validation on, any validation error makes Load throw, and the
                    // catch turns that into a null return.
                    readerXmlDoc.ValidationType = ValidationType.Schema;

                    xmlDoc = new XmlDocument();
                    xmlDoc.Load(readerXmlDoc);
                }
                catch (Exception) //any exception is fatal for this operation
                {
                    xmlDoc = null;
                }

                // The stream is closed whether or not loading succeeded; a null stream from a
                // missing resource is skipped.
                if (stream != null)
                {
                    stream.Close();
                }
            }

            return xmlDoc;
        }

        /// <summary>
        /// This function generates the xml namespaces to be used when parsing xml strings for dmm commands.
        /// </summary>
        /// <param name="nsMgr">The xml namespace name space manager</param>
        /// <param name="node">The document element of the document or the node to parse into</param>
        /// <returns>True if successful, otherwise false.</returns>
        private static bool InitializeXMLNSManager(ref XmlNamespaceManager nsMgr, XmlNode node)
        {
            return InitializeXMLNSManager(ref nsMgr, node, _DefaultPraefix);
        }

        /// <summary>
        /// /// This function generates the xml namespaces to be used when parsing xml strings for dmm commands.
        /// </summary>
        /// <param name="nsMgr"></param>
        /// <param name="node">The document element of the document or the node to parse into</param>
        /// <param name="DefaultAlias">Alias name to be used as otherwise predefined defalt alias</param>
        /// <returns>True if successful, otherwise false.</returns>
        /// <note>If DefaultAlias is the empty string, the predefined alias name of "x" is used to autorename the default namespace</note>
        private static bool InitializeXMLNSManager(ref XmlNamespaceManager nsMgr, XmlNode node, string DefaultAlias)
        {
            bool DefaultNamespaceFound = false;
            // An empty alias is replaced by the default prefix "x", so the XPath constant always
            // has a binding.
            if (DefaultAlias == String.Empty)
            {
                DefaultAlias = _DefaultPraefix;
            }
            foreach (XmlAttribute attr in node.Attributes)
            {
                // A prefixed declaration such as xmlns:xsi is registered under its own prefix.
                if (attr.Prefix == "xmlns")
                {
                    nsMgr.AddNamespace(attr.LocalName, attr.Value);
                }
                else if (attr.LocalName == "xmlns")
                {
                    DefaultNamespaceFound = true;
                    nsMgr.AddNamespace(DefaultAlias, attr.Value);
                }
            }
            // Without a default declaration on the root, the alias falls back to the DMM namespace
            // so "x:DmmTransaction" still resolves for documents built by NewXmlCommand, where the
            // root carries the dmm prefix.
            if (!DefaultNamespaceFound)
            {
                nsMgr.AddNamespace(DefaultAlias, DMMCommunication.Command.BaseCommand._xmlNamespaceUri);
            }
            return true;
        }

        /// <summary>
        /// This function attempts to find the given attribute in the given element. If
        /// found the corresponding value is used to convert the found value to an
        /// equivalent boolean value, if possible.
        /// </summary>
        /// <param name="elem">Xml element containing expected attribute.</param>
        /// <param name="attr">Name of expected attribute</param>
        /// <returns>False if the indicated attrubute does not exist, or
        /// its value does not indicate a boolean.
        /// Otherwise the boolean value indicated by the found attribute.</returns>
        public static bool GetAttrBool(XmlElement elem, string attr)
        {
            bool ret = false;

            if (elem != null && attr != null && attr != String.Empty)
            {
                XmlNode node = elem.Attributes.GetNamedItem(attr);
                if (node != null)
                {
                    string value = node.InnerText.ToUpper();
                    // Any other text, such as "yes", falls through and leaves false, so an
                    // unrecognized value is indistinguishable from an explicit false.
                    if (value == _BoolFalseNumber || value == _BoolFalseString)
                    {
                        ret = false;
                    }
                    else if (value == _BoolTrueNumber || value == _BoolTrueString)
                    {
                        ret = true;
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// This function attempts to find the given attribute in the given element. If
        /// found the corresponding value is used to convert the found value to an
        /// integer number, if possible.
        /// </summary>
        /// <param name="elem">Xml element containing expected attribute.</param>
        /// <param name="attr">Name of expected attribute</param>
        /// <returns>Zero if the indicated attrubute does not exist, or
        /// its value does not indicate a number.
        /// Otherwise the unsigned numeric value indicated by the found attribute.</returns>
        public static int GetAttrInt(XmlElement elem, string attr)
        {
            int ret = 0;

            if (elem != null && attr != null && attr != String.Empty)
            {
                XmlNode node = elem.Attributes.GetNamedItem(attr);
                if (node != null)
                {
                    try
                    {
                        // Convert.ToInt32 accepts a leading sign, so negative values come back as
                        // they are. Text that is empty, non-numeric or outside the Int32 range
                        // throws and is swallowed, leaving 0.
                        ret = Convert.ToInt32(node.InnerText);
                    }
                    catch
                    { }
                }
            }

            return ret;
        }
    }
}
