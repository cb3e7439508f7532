/*
 * Reads the configuration file once, during construction, and turns its elements into settings
 * objects each time a Create method is called. Without a file every group comes from
 * DefaultGuiConfiguration, but a file whose schema cannot be found, or that breaks the schema,
 * makes construction throw. Create pairs a settings class's constructor parameters with attributes
 * and default properties by name, and Read turns each attribute's text into the parameter's type.
 */
using System;
using System.Collections.Specialized;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Xml;
using System.Xml.Schema;

using ZenbeFen.Frameworks.GenericUI.Configuration.Common;
using ZenbeFen.Frameworks.GenericUI.Core;
using ZenbeFen.Frameworks.GenericUI.DtmBridge;

using CoDIA.Infrastructure.DesignByContract;
using CoDIA.Infrastructure.Logging;

namespace ZenbeFen.Frameworks.GenericUI.Configuration
{
    /// <summary>
    /// Builds the settings of a GuiConfigurationBase from the configuration file named by the init
    /// settings (DtmGuiConfiguration.xml, validated against DtmGuiConfiguration.xsd). The files are
    /// looked up in the configuration data path, then beside this assembly. Each element of the
    /// file sets the settings of its name; an attribute sets the constructor argument of its name,
    /// and a value the file leaves out is the one of DefaultGuiConfiguration.
    /// </summary>
    public class GuiConfigurationBuilder
    {
        public GuiConfigurationBuilder(IDtmBridgeInitSettings settings)
        {
            DbC.RequireParameterNotNull(this, settings);
            // _InitSettings must be set before Load, which reads the folder and file names through
            // it.
            _InitSettings = settings;
            // Load searches with its own locator over the data path and the assembly folder; this
            // one, from the init settings, is only handed out through FileLocator.
            _FileLocator = settings.FileLocator;
            _Document = Load();
            // Without a file the global section stays null, and GlobalConfigurationSection returns
            // null.
            if (_Document != null)
            {
                _GlobalConfigurationSection = new Section(_Document.DocumentElement);
            }
        }

        public string ConfigurationDataPath { get { return _InitSettings.DtmConfigurationPath; } }

        public string ConfigurationFileName { get { return _InitSettings.DtmConfigurationFileName; } }

        public string ConfigurationSchemaFileName { get { return _InitSettings.DtmConfigurationSchemaFileName; } }

        public string ModulePath { get { return _InitSettings.ModulePath; } }

        public FileLocator FileLocator { get { return _FileLocator; } }

        public Section GlobalConfigurationSection { get { return _GlobalConfigurationSection; } }

        public virtual IDtmSettings CreateDtmSettings()
        {
            return (IDtmSettings)Create(typeof(DtmSettings), DefaultGuiConfiguration.Instance.DtmSettings);
        }

        public virtual IDtmHelpSettings CreateDtmHelpSettings()
        {
            // Built by hand rather than through Create: the two help file defaults come from
            // GetHelpFile, not from properties Create could find by name.
            IDtmHelpSettings defaults = DefaultGuiConfiguration.Instance.DtmHelpSettings;
            XmlElement element = GetElement("DtmHelpSettings");
            return new DtmHelpSettings(
                (HelpContextMode)Read(element, "HelpContextMode", typeof(HelpContextMode), defaults.HelpContextMode),
                (string)Read(element, "DtmHelpFile", typeof(string), defaults.GetHelpFile(HelpOrigin.InstantiatedDtm)),
                (string)Read(element, "DeviceHelpFile", typeof(string), defaults.GetHelpFile(HelpOrigin.Device)));
        }

        public virtual IPresentationSettings CreatePresentationSettings()
        {
            return (IPresentationSettings)Create(typeof(PresentationSettings), DefaultGuiConfiguration.Instance.PresentationSettings);
        }

        public virtual IParameterPresentationSettings CreateParameterPresentationSettings()
        {
            return (IParameterPresentationSettings)Create(typeof(ParameterPresentationSettings), DefaultGuiConfiguration.Instance.ParameterPresentationSettings);
        }

        protected IDtmBridgeInitSettings GetInitSettings()
        {
            return _InitSettings;
        }

        private XmlDocument Load()
        {
            string assemblyPath = Path.GetDirectoryName(typeof(GuiConfigurationBuilder).Assembly.Location);
            FileLocator locator = new FileLocator(new string[] { ConfigurationDataPath, assemblyPath });
            string file = locator.Locate(ConfigurationFileName);
            // A missing file is no error: null makes every later lookup fall back to the defaults.
            if (file == null)
            {
                Log.Info(this, string.Format("No {0}; the default configuration is used.", ConfigurationFileName));
                return null;
            }
            string schemaFile = locator.Locate(ConfigurationSchemaFileName);
            if (schemaFile == null)
            {
                throw new FileNotFoundException("The configuration schema is missing.", ConfigurationSchemaFileName);
            }
            XmlReaderSettings readerSettings = new XmlReaderSettings();
            readerSettings.ValidationType = ValidationType.Schema;
            // A null namespace lets the schema's own target namespace be used.
            readerSettings.Schemas.Add(null, schemaFile);
            XmlDocument document = new XmlDocument();
            // No ValidationEventHandler is set, so the first schema error throws out of Load.
            using (XmlReader reader = XmlReader.Create(file, readerSettings))
            {
                document.Load(reader);
            }
            return document;
        }

        private XmlElement GetElement(string name)
        {
            // The indexer gives the first child element of that name or null, so an element left
            // out of the file means all defaults for that group.
            return _Document == null ? null : _Document.DocumentElement[name];
        }

        private object Create(Type settingsType, object defaults)
        {
            XmlElement element = GetElement(settingsType.Name);
            // Arguments are passed by position to the first public constructor; GetConstructors
            // gives no guaranteed order, so each settings class should have exactly one.
            ConstructorInfo constructor = settingsType.GetConstructors()[0];
            ParameterInfo[] parameters = constructor.GetParameters();
            object[] arguments = new object[parameters.Length];
            for (int i = 0; i < parameters.Length; i++)
            {
                // The parameter name with its first letter raised names both the attribute and the
                // default property, e.g. maximumWidth reads attribute MaximumWidth and falls back
                // to defaults.MaximumWidth.
                string name = char.ToUpperInvariant(parameters[i].Name[0]) + parameters[i].Name.Substring(1);
                PropertyInfo property = defaults.GetType().GetProperty(name);
                // With no property of that name on the defaults the fallback is null, which Read
                // turns into the type's default, e.g. false for a bool.
                object fallback = property != null ? property.GetValue(defaults, null) : null;
                arguments[i] = Read(element, name, parameters[i].ParameterType, fallback);
            }
            return constructor.Invoke(arguments);
        }

        private static object Read(XmlElement element, string name, Type type, object fallback)
        {
            if (element == null || !element.HasAttribute(name))
            {
                return fallback ?? (type.IsValueType ? Activator.CreateInstance(type) : null);
            }
            string text = element.GetAttribute(name);
            if (type.IsEnum)
            {
                // Enum.Parse is case sensitive here and throws on an unknown name.
                return Enum.Parse(type, text);
            }
            if (type == typeof(Color))
            {
                // HTML notation, e.g. "#FF0000" or a named color such as "Red".
                return ColorTranslator.FromHtml(text);
            }
            if (type == typeof(CultureInfo))
            {
                return new CultureInfo(text);
            }
            if (type == typeof(DynamicReference))
            {
                return new DynamicReference(text);
            }
            if (type == typeof(StringCollection))
            {
                StringCollection result = new StringCollection();
                // Names are split on spaces and empty entries dropped, so "a  b" gives two items
                // and an empty attribute gives an empty collection.
                result.AddRange(text.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries));
                return result;
            }
            // bool goes through XmlConvert, which accepts the schema forms true, false, 1 and 0;
            // other types are converted with the invariant culture, so "1.5" reads the same in any
            // locale.
            return Convert.ChangeType(type == typeof(bool) ? (object)XmlConvert.ToBoolean(text) : text, type, CultureInfo.InvariantCulture);
        }

        private readonly IDtmBridgeInitSettings _InitSettings;
        private readonly FileLocator _FileLocator;
        private readonly XmlDocument _Document;
        private readonly Section _GlobalConfigurationSection;
    }
}
