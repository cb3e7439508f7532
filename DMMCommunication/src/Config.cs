using System;

namespace DMMCommunication
{   /// <summary>
    /// This holds all configuration values related to the communication with DMM. 
    /// On instantiation the registry is scanned for values to overwrite the default values.
    /// </summary>
    public class Config
    {
        /// <summary>
        /// A message about an unknown device driver name it too long for our UI.
        /// We therefore use a short code to indicate the end of a DD context:
        /// </summary>
        public const int DDLoadSucceeded = 0;
        /// <summary>
        /// Codes are grouped by hundreds: 1xx for loading through the manager, 2xx for the host
        /// process, 3xx for the proxy. 0 means success.
        /// </summary>
        public const int DDLoadNotInCatalog = 100;
        public const string DDLoadNotInCatalogText = "No device driver found with given type and version.";
        public const int DDLoadServerStartFailed = 101;
        public const string DDLoadServerStartFailedText = "Failed to start device model manager process.";
        public const int DDLoadStartDDinstanceFailed = 102;
        public const string DDLoadStartDDinstanceFailedText = "Failed to send start device driver command to DDhost.";

        public const int DDHostProcessDisconnected = 200;
        public const string DDHostProcessDisconnectedText = "The DDhost process connection disconnected during startup";
        public const int DDStartHostInstanceTwice = 201;
        public const string DDStartHostInstanceTwiceText = "Device driver Id not unique. Id already in use by DDhost.";
        public const int DDStartHostInstanceFailed = 202;
        public const string DDStartHostInstanceFailedText = "DDhost failed to instantiate Device Driver.";

        public const int DDProxySendConnect = 300;
        public const string DDProxySendConnectText = "Device driver proxy could not connect to host server.";
        public const int DDProxyServerConnect = 301;
        public const string DDProxyServerConnectText = "Device driver proxy could not send connect command to host.";

        /// Here the keys for information in the registry are declared.
        /*key / root infromation*/
        public const string DeviceModelManagerSchemaName = "DMMCommunication.Resources.DeviceModelManager_schema_1_0.xsd"; //Namespace. Resource. Name; do not change
        public const string DmmRegistryRoot = @"SOFTWARE\ZenbeFen\Zyntron"; // root of dmm key in registry
        public const string DmmRegistryKeyManagerServerUri = "ManagerServerAddress";
        public const string DmmRegistryKeyInstallPath = "ManagerServerLocation";
        public const string DmmRegistryLogEnabled = "LogEnabled";           // log enable key
        public const int DmmRegistryLogDefaultDisabled = 0;
        /// Here the default values for the registry keys are declared.
        public const string DefaultManagerServerUri = "127.0.0.1:17485";
        /// <summary>
        /// The placeholder is replaced at runtime by the Program Files folder, as in the
        /// constructor; it is not a valid path on its own.
        /// </summary>
        public const string CommonProgramFilesKey = "@Common Program Files@"; //the key is replaced by the program files folder
        public const string DmmDefaultRootPath = CommonProgramFilesKey + @"\ZenbeFen\Zyntron\"; //path to the root folder of all dmm realted stuff
        public const string DmmDefaultDriversPath = CommonProgramFilesKey + @"\ZenbeFen\Zyntron\Drivers"; // path to the root folder of all dmm realted stuff
        public const string DmmDefaultManagerServerLocation = CommonProgramFilesKey + @"\ZenbeFen\Zyntron" +
                                                            @"\Manager\Zyntron.DeviceModelManager.exe"; //default location of server executible

        // Connection timing and retry constants:

        public const int ServerConnectRetries = 10;
        public const int ServerStartUpToInitialConnectPause = 0;  // ms
        public const int ServerConnectRetryPause = 500; // ms
        /// <summary>
        /// At 2,000,000 ms this is about 33 minutes. ServerConnectRetries times
        /// ServerConnectRetryPause gives 10 × 500 ms = 5 s of pauses.
        /// </summary>
        public const int InitialConnectTimeout = 2000000;       // ms

        /// <summary>
        /// Here the instance variables for the config parameters are declared.
        /// </summary>
        public readonly bool LogEnabled = false; // Defines whether logging is enabled
        /// <summary>
        /// These initializers are overwritten by the constructor, so they show the defaults but are
        /// never the final values.
        /// </summary>
        public readonly string ManagerServerUri = "127.0.0.1:17485"; // Defines the uri to the device model manager server
        public readonly string ManagerServerLocation = CommonProgramFilesKey + @"\ZenbeFen\Zyntron" +
                                                            @"\Manager\Zyntron.DeviceModelManager.exe"; //Defines the location of the device model manager

        /// <summary>
        /// This scans the registry for dmm realted configuration information.
        /// </summary>
        public Config()
        {
            // get address of manager
            string ManagerServerLocDef = DmmDefaultManagerServerLocation.Replace(CommonProgramFilesKey,
                Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles));
            this.ManagerServerLocation = GetDmmRegistry(DmmRegistryKeyInstallPath, ManagerServerLocDef);
            this.ManagerServerUri = GetDmmRegistry(DmmRegistryKeyManagerServerUri, DefaultManagerServerUri);
            // Any nonzero registry value enables logging. A value that cannot be converted to an
            // integer leaves the default of 0, so logging stays off.
            this.LogEnabled = (GetDmmRegistry(DmmRegistryLogEnabled, DmmRegistryLogDefaultDisabled) != 0);
        }

        /// <summary>
        /// This function allows to read configuration data from the Registry in a more convenient way.
        /// </summary>
        /// <param name="key">Registry key string</param>
        /// <param name="defaultValue">Default value to use if key not found in registry</param>
        /// <returns>Configuration value string</returns>
        public static string GetDmmRegistry(string key, string defaultValue)
        {
            // default
            string value = defaultValue;

            Microsoft.Win32.RegistryKey rootKey = null;
            try
            {
                //open key
                rootKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(Config.DmmRegistryRoot);
            }
            catch { }

            if (rootKey != null)
            {
                try
                {
                    // get value
                    object regValue = rootKey.GetValue(key);
                    if (regValue != null)
                    {   
                        //deliver result
                        value = regValue.ToString();
                    }
                }
                catch { }
            }

            // The opened key is not closed here.
            return value;
        }

        /// <summary>
        /// This function allows a more convenient way to read configuration data from the Registry.
        /// </summary>
        /// <param name="key">Registry key string</param>
        /// <param name="defaultValue">Default value to use if key not found in registry</param>
        /// <returns>Configuration value integer</returns>
        public static int GetDmmRegistry(string key, int defaultValue)
        {
            // default
            int value = defaultValue;

            Microsoft.Win32.RegistryKey rootKey = null;
            try
            {
                //open key
                rootKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(Config.DmmRegistryRoot);
            }
            catch { }

            if (rootKey != null)
            {
                try
                {
                    // get value
                    object regValue = rootKey.GetValue(key);
                    if (regValue != null)
                    {
                        //deliver result
                        value = Convert.ToInt32(regValue);
                    }
                }
                catch { }
            }

            return value;
        }
    }
}
