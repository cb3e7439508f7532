/*
 * Abstract base for configurations assembled by a GuiConfigurationBuilder. The constructor copies
 * the builder's paths and file locator, asks it once for each of the four settings objects, and
 * keeps its global section. After that, the interface properties return the stored values, and
 * help file lookup is passed to the builder's file locator. Subclasses supply the concrete type
 * and can overwrite the four protected path fields, which the matching properties then report.
 */
using ZenbeFen.Frameworks.GenericUI.Configuration.Common;
using ZenbeFen.Frameworks.GenericUI.Core;

using CoDIA.Infrastructure.DesignByContract;

namespace ZenbeFen.Frameworks.GenericUI.Configuration
{
    /// <summary>
    /// Configuration object for use with generic user interface presentation layer.
    /// </summary>
    public abstract class GuiConfigurationBase : IGuiConfiguration
    {
        private readonly IDtmSettings _DtmSettings;
        private readonly IDtmHelpSettings _DtmHelpSettings;
        private readonly IPresentationSettings _PresentationSettings;
        private readonly IParameterPresentationSettings _ParameterPresentationSettings;

        /// <summary>
        /// These are protected and not readonly, so a subclass may replace them after the base
        /// constructor has filled them. The public properties read them on each call.
        /// </summary>
        protected string _ConfigurationDataPath;
        protected string _ConfigurationFileName;
        protected string _ConfigurationSchemaFileName;
        protected string _ModulePath;

        private FileLocator _FileLocator;
        private Section _GlobalConfigurationSection;

        /// <summary>
        /// Explicit created new configuration object from disk and/or global section
        /// </summary>
        protected GuiConfigurationBase( GuiConfigurationBuilder builder )
        {
            // The builder must be non-null, since every following line reads from it.
            DbC.RequireParameterNotNull(this, builder);
            
            _ConfigurationDataPath = builder.ConfigurationDataPath;
            _ConfigurationFileName = builder.ConfigurationFileName;
            _ConfigurationSchemaFileName = builder.ConfigurationSchemaFileName;
            _ModulePath = builder.ModulePath;

            _FileLocator = builder.FileLocator;
   
            // Each factory method is called exactly once here, so the configuration keeps these
            // four instances for its lifetime instead of asking the builder again.
            _DtmSettings = builder.CreateDtmSettings();
            _DtmHelpSettings = builder.CreateDtmHelpSettings();
            _PresentationSettings = builder.CreatePresentationSettings();
            _ParameterPresentationSettings = builder.CreateParameterPresentationSettings();
            // Kept beyond the IGuiConfiguration contract and exposed through
            // GlobalConfigurationSection for callers that need the raw section.
            _GlobalConfigurationSection = builder.GlobalConfigurationSection;
        }

        public Section GlobalConfigurationSection
        {
            get 
            {
                return _GlobalConfigurationSection;
            }
        }

        #region IGuiConfiguration Members
        public string ModulePath
        {
            get
            {
                return _ModulePath;
            }
        }
        
        public string ConfigurationDataPath
        {
            get
            {
                return _ConfigurationDataPath;
            }
        }

        public string ConfigurationFileName
        {
            get
            {
                return _ConfigurationFileName;
            }
        }

        public string ConfigurationSchemaFileName
        {
            get
            {
                return _ConfigurationSchemaFileName;
            }
        }

        public IDtmSettings DtmSettings
        {
            get
            {
                return _DtmSettings;
            }
        }

        public IDtmHelpSettings DtmHelpSettings
        {
            get
            {
                return _DtmHelpSettings;
            }
        }
        
        public IPresentationSettings PresentationSettings
        {
            get
            {
                return _PresentationSettings;
            }
        }

        public IParameterPresentationSettings ParameterPresentationSettings
        {
            get
            {
                return _ParameterPresentationSettings;
            }
        }

        public string LocateHelpFile( string fileName )
        {
            // The result depends entirely on the locator taken from the builder, since this class
            // does no path resolution itself.
            string result = _FileLocator.Locate( fileName );

            return result;
        }
        #endregion
    }
}
