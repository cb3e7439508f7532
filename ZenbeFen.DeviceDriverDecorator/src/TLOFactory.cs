/*
 * Builds the online and offline custom attribute lists from a decorator configuration, using the
 * router to resolve ids while a ConfigurationParser fills both lists. Callers must set Router,
 * call Initialize once with an existing configuration file, call GenerateAttributeList, and only
 * then request a list by on/offline mode. Each step checks its preconditions through DbC.
 */
using ZenbeFen.DeviceDriverDecorator.Configuration;
using CoDIA.Infrastructure.DesignByContract;
using CoDIA.Infrastructure.Logging;
using ZenbeFen.DeviceDriverDecorator.Interface;
using System.IO;
using Types;

namespace ZenbeFen.DeviceDriverDecorator
{
    public class TLOFactory
    {
        private DeviceDriverDecoratorConfiguration _DeviceDriverDecoratorConfiguration;
        private IRouter _Router;
        private CustomTlo.CustomAttributeList _CustomAttributeListOnline;
        private CustomTlo.CustomAttributeList _CustomAttributeListOffline;

        public TLOFactory()
        {
            _DeviceDriverDecoratorConfiguration = null;
            _Router = null;
            _CustomAttributeListOnline = null;
            _CustomAttributeListOffline = null;
        }

        #region Properties

        /// <summary>
        /// Write-only; a null value is rejected.
        /// </summary>
        public IRouter Router
        {
            set
            {
                DbC.RequireParameterNotNull(this, value);
                _Router = value;
            }
        }

        #endregion

        /// <summary>
        /// Allowed only once, while no configuration is set; a missing file raises
        /// FileNotFoundException carrying its full path.
        /// </summary>
        public void Initialize(System.IO.FileInfo configurationFileInfo)
        {
            DbC.Require(this, _DeviceDriverDecoratorConfiguration == null, "Initialize was already called.");
            DbC.RequireParameterNotNull(this, configurationFileInfo);
            if (!File.Exists(configurationFileInfo.FullName))
            {
                throw new FileNotFoundException(
                    string.Format("Cannot load configuration file {0}. The specified file does not exist.", configurationFileInfo.FullName),
                    configurationFileInfo.FullName);
            }
            ConfigurationLoader loader = new ConfigurationLoader();
            // Requires the configuration field to be set by the time the method returns.
            DbC.Ensure(this, _DeviceDriverDecoratorConfiguration != null, "DeviceDriverDecoratorConfiguration could not be loaded.");
        }

        /// <summary>
        /// Each call replaces both lists with new empty ones and fills them in a single parse, so
        /// lists returned earlier are not updated.
        /// </summary>
        public void GenerateAttributeList()
        {
            DbC.Require(this, _Router != null, "The router must be set before the attribute lists can be generated.");
            DbC.Require(this, _DeviceDriverDecoratorConfiguration != null, "The factory must be initialized before the attribute lists can be generated.");
            
            _CustomAttributeListOnline = new CustomTlo.CustomAttributeList();
            _CustomAttributeListOffline = new CustomTlo.CustomAttributeList();

            ConfigurationParser parser = new ConfigurationParser(_Router, _CustomAttributeListOnline, _CustomAttributeListOffline);

            parser.Parse(_DeviceDriverDecoratorConfiguration);

        }

        /// <summary>
        /// IS_ONLINECURRENT selects the online list and IS_OFFLINEEDITED the offline list; any
        /// other mode returns null.
        /// </summary>
        public CustomTlo.CustomAttributeList GetCustomAttributeList(eOnOfflineIdx onOfflineMode)
        {
            DbC.Require(this, (!(_CustomAttributeListOnline == null) && !(_CustomAttributeListOffline == null)), "You must call GenerateAttributeList() before requesting a list.");

            CustomTlo.CustomAttributeList list = null;
            if (onOfflineMode == eOnOfflineIdx.IS_ONLINECURRENT)
            {
                return _CustomAttributeListOnline;
            }
            if (onOfflineMode == eOnOfflineIdx.IS_OFFLINEEDITED)
            {
                return _CustomAttributeListOffline;
            }
            return list;
        }
    }
}
