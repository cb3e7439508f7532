/*
 * Supplies a fixed, built-in configuration for hosts that do not provide their own. Callers get it
 * through Instance, which creates one object on first use because the constructor is private. The
 * constructor builds the four settings objects once from hard-coded values. Both path properties
 * resolve to the folder holding this assembly, and the file name properties return the constants
 * declared here. Help file lookup hands the name back unchanged.
 */
using System;
using System.Collections.Specialized;
using System.Drawing;
using System.IO;

using ZenbeFen.Frameworks.GenericUI.Core;
using ZenbeFen.Frameworks.GenericUI.DtmDataTypes;
using ZenbeFen.Frameworks.GenericUI.EddDataTypes;
using ZenbeFen.Frameworks.GenericUI.Presentation;

namespace ZenbeFen.Frameworks.GenericUI.Configuration
{
    /// <summary>
    /// This class provides a default configuration. This is used when the 
    /// host application does not implement its own DtmConfigurator object.
    /// </summary>
    public sealed class DefaultGuiConfiguration : IGuiConfiguration
    {
        /// <summary>
        /// Culture passed to DtmSettings as the default language. Being static readonly, it is
        /// created once when the class is first used, before the instance.
        /// </summary>
        public static readonly System.Globalization.CultureInfo DefaultLanguageId = new System.Globalization.CultureInfo("en-US");

        /// <summary>
        /// These constants are returned by the file name properties. As public consts, their values
        /// are copied into any assembly that references them when that assembly is built.
        /// </summary>
        public const string CONFIGURATIONSCHEMAFILENAME = "DtmGuiConfiguration.xsd";
        public const string CONFIGURATIONFILENAME = "DtmGuiConfiguration.xml";

        /// <summary>
        /// Holds the one shared configuration and stays null until Instance is first read.
        /// </summary>
        static IGuiConfiguration _Instance = null;

        private readonly IDtmHelpSettings _DtmHelpSettings;
        private readonly IDtmSettings _DtmSettings;
        private readonly IPresentationSettings _PresentationSettings;
        private readonly IParameterPresentationSettings _ParameterPresentationSettings;

        /// <summary>Provides the ready-to-use default configuration object.</summary>  

        public static IGuiConfiguration Instance
        {
            get
            {
                // The object is created on the first read, and every later read returns the same
                // reference, so all callers share one set of settings.
                if (_Instance == null)
                {
                    _Instance = new DefaultGuiConfiguration();
                }
                return _Instance;
            }
        }

        private DefaultGuiConfiguration()
        {
            // The product ID, both menu names, the toolbar menu and the root menu style are empty.
            // Access is NORMAL, edit mode is ONLINE, direct editing is DIRECT_COMMAND and the
            // language is en-US.
            _DtmSettings = new DtmSettings(
                String.Empty,
                String.Empty,
                String.Empty,
                EddAccessType.NORMAL,
                DtmEditMode.ONLINE,
                DtmDirectEditModeType.DIRECT_COMMAND,
                DefaultLanguageId,
                String.Empty,
                String.Empty );

            // No help file is set for either the DTM or the device, so GetHelpFile returns an
            // empty string for both.
            _DtmHelpSettings = new DtmHelpSettings
            (
                HelpContextMode.DD_ITEMNAME,
                    String.Empty,
                    String.Empty
            );

            // The layout argument is the enum member's name as text, not the enum value. The
            // remaining values are matched to the PresentationSettings constructor purely by
            // position, so reordering them silently changes their meaning.
            _PresentationSettings = new PresentationSettings
            (
                DtmUserInterfaceLayoutType.IE_MDI.ToString(),
                DynamicReference.Empty,
                false,
                false,
                false,
                Color.White,
                Color.Black,
                String.Empty,
                IdentificationAreaStyle.TEXT,
                String.Empty,
                false,
                false,
                200,
                true,
                true,
                0,
                false,
                false,
                true,
                true,
                true,
                true,
                false,
                true,
                true,
                String.Empty,
                String.Empty
            );

            // The padded data type list comes from the property below, which builds a fresh
            // collection for this single call.
            _ParameterPresentationSettings = new ParameterPresentationSettings
            (
                400,
                100,
                100,
                false,
                true,
                true,
                false,
                true,
                false,
                false,
                true,
                false,
                true,
                false,
                DefaultPaddedEddDataTypes
            );
        }

        #region IGuiConfiguration Member
        /// <summary>The directory to read from.</summary>

        public string ModulePath
        {
            get
            {
                // Resolves to the directory of the assembly that defines this class, not the
                // host's working directory. ConfigurationDataPath uses the same expression and so
                // gives the same folder.
                return Path.GetDirectoryName(typeof(DefaultGuiConfiguration).Assembly.Location);
            }
        }

        /// <summary>Identify the path to use for configuration usage.</summary>  

        public string ConfigurationDataPath
        {
            get
            {
                return Path.GetDirectoryName(typeof(DefaultGuiConfiguration).Assembly.Location);
            }
        }

        /// <summary>The name of the schema file for configuration XML files.</summary>  

        public string ConfigurationSchemaFileName
        {
            get
            {
                return DefaultGuiConfiguration.CONFIGURATIONSCHEMAFILENAME;
            }
        }

        /// <summary>The configuration file.</summary>  

        public string ConfigurationFileName
        {
            get
            {
                return DefaultGuiConfiguration.CONFIGURATIONFILENAME;
            }
        }

        /// <summary>Gets DtmSettings.</summary>
        ///
        /// <value>DtmSettings are used for EDD-Parameter-Menu(s).</value>        

        public IDtmSettings DtmSettings
        {
            get
            {
                return _DtmSettings;
            }
        }

        /// <summary>Gets DtmHelpSettings.</summary>
        ///
        /// <value>regulates the help-file behaviour for EDDL-help</value>        

        public IDtmHelpSettings DtmHelpSettings
        {
            get
            {
                return _DtmHelpSettings;
            }
        }

        /// <summary>Gets PresentationSettings.</summary>
        /// 
        /// <value>PresentationSettings regulates general settings for DtmToolkit-UI(s).</value>        

        public IPresentationSettings PresentationSettings
        {
            get
            {
                return _PresentationSettings;
            }
        }

        /// <summary>Gets ParameterPresentationSettings, which is used from the ParameterHelper.</summary>

        public IParameterPresentationSettings ParameterPresentationSettings
        {
            get
            {
                return _ParameterPresentationSettings;
            }
        }

        /// <summary>
        /// Performs no lookup: the given name comes back as it is, even if it is null or a bare
        /// name without a folder.
        /// </summary>
        public string LocateHelpFile( string fileName )
        {
            return fileName;
        }
        #endregion

        /// <summary>Padded EDD data types, only used in Parameter Help.</summary>

        private StringCollection DefaultPaddedEddDataTypes
        {
            get
            {
                // A new collection is built each time the getter runs, so changing one returned
                // instance never affects another read.
                StringCollection result = new StringCollection();
                result.AddRange(new String[] 
                {
                "PACKED_ASCII", 
                "OCTET", 
                "VISIBLE"
                } );
                return result;
            }
        }
    }
}
