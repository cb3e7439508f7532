/*
 * Holds fixed texts, the host executable file name and registry key names with their paired
 * values, and reads four host settings from the registry once when an instance is created. The
 * readonly fields keep those values for the instance's lifetime, so picking up a changed registry
 * entry needs a new Config. DDCatalog uses DmmHostFileName to decide which version folders count
 * as drivers.
 */
using System;

namespace DeviceModelManager 
{
    public class Config
    {
        // for Copyright box
        public const string AboutVersion = "Zalrino Version: ";
        public const string AboutCopyright = "© 2013 ZenbeFen GmbH. All rights reserved.";
        public const string AboutProductName = "Zalrino";
        public const string AboutDmmName = "DeviceModelManager";
        public const string AboutDmsName = "DeviceModelServer";
        /// <summary>
        /// DDCatalog adds a version folder only if this exact file exists inside it, and stores its
        /// full path for DDHostProcess to start.
        /// </summary>
        public const string DmmHostFileName = "Zalrino.DeviceModelServer.exe";
        public const string DmmRegistryKeyDriversDirectory = "DriversDirectory";
        public const string ZenbeFenWebsiteURL = @"http://www.zenbefen.example";
        /// <summary>
        /// Shown as the tray icon tooltip while MainForm keeps the Exit item disabled.
        /// </summary>
        public const string ExitTemporarilyForbiddenHelp = "Exit not allowed at the moment. Wait for all DTMs to terminate.";

        #region Settings
        // Settings in the registry
        public const string DmmRegistryKeyHostLimitDeviceDriverInstances = "HostLimitDeviceDriverInstances";
        public const int HostLimitDeviceDriverInstancesDefault = 3;

        public const string DmmRegistryKeyHostLimitDeviceDriverMemory = "HostLimitDeviceDriverMemory";
        /// <summary>
        /// DDHostProcess.MemoryUsage divides the working set by 1,000,000, so it reports in the
        /// same unit as this value.
        /// </summary>
        public const int HostLimitDeviceDriverMemoryDefault = 500;  // in Megabyte

        public const string DmmRegistryKeyHostLimitDeviceDriverAllocations = "HostLimitDeviceDriverAllocations";
        public const int HostLimitDeviceDriverAllocationsDefault = 10;
        #endregion

        public readonly string DriversDirectory;
        public readonly int HostLimitDeviceDriverInstances;
        public readonly int HostLimitDeviceDriverMemory;
        public readonly int HostLimitDeviceDriverAllocations;

        public Config()
		{
            // The placeholder token is swapped for the machine's common program files folder,
            // producing a drivers path beneath it.
            string driversDirectory = @"@Common Program Files@\ZenbeFen\Zalrino\Drivers".Replace("@Common Program Files@", Environment.GetFolderPath(Environment.SpecialFolder.CommonProgramFiles));
            // Each setting is read under its registry key name, with the locally built or constant
            // value passed as the second argument.
            DriversDirectory = DMMCommunication.Config.GetDmmRegistry( DmmRegistryKeyDriversDirectory, driversDirectory );
            HostLimitDeviceDriverInstances = DMMCommunication.Config.GetDmmRegistry( DmmRegistryKeyHostLimitDeviceDriverInstances, 3 );
            HostLimitDeviceDriverMemory = DMMCommunication.Config.GetDmmRegistry( DmmRegistryKeyHostLimitDeviceDriverMemory, HostLimitDeviceDriverMemoryDefault );
            HostLimitDeviceDriverAllocations = DMMCommunication.Config.GetDmmRegistry( DmmRegistryKeyHostLimitDeviceDriverAllocations, HostLimitDeviceDriverAllocationsDefault );
        }
    }
    

}
