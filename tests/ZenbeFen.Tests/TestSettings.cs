using System;
using System.IO;
using Microsoft.Win32;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ZenbeFen.Tests
{
    /// <summary>
    /// Writes the suite's registry settings (under Mono kept below MONO_REGISTRY_PATH) so that the
    /// programs under test talk on a loopback test port and find a test catalogue.
    /// </summary>
    internal static class TestSettings
    {
        public const string ManagerAddress = "127.0.0.1:27485";

        public static void Write(string name, object value)
        {
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(DMMCommunication.Config.DmmRegistryRoot))
            {
                key.SetValue(name, value);
            }
        }

        /// <summary>
        /// Points the manager at a new empty drivers directory and at the test port; no manager
        /// executable is set, so a client never starts one.
        /// </summary>
        public static string NewDriversDirectory()
        {
            string drivers = Path.Combine(Path.GetTempPath(), "zyntron-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(drivers);
            Write(DMMCommunication.Config.DmmRegistryKeyManagerServerUri, ManagerAddress);
            Write(DMMCommunication.Config.DmmRegistryKeyInstallPath, Path.Combine(drivers, "no-manager.exe"));
            Write(DeviceModelManager.Config.DmmRegistryKeyDriversDirectory, drivers);
            return drivers;
        }

        /// <summary>
        /// Adds a catalogue entry whose host executable is the given file content.
        /// </summary>
        public static string AddCatalogEntry(string drivers, string type, string version, string hostScript)
        {
            string folder = Path.Combine(drivers, type, version);
            Directory.CreateDirectory(folder);
            string host = Path.Combine(folder, DeviceModelManager.Config.DmmHostFileName);
            File.WriteAllText(host, hostScript);
            System.Diagnostics.Process.Start("chmod", "+x \"" + host + "\"").WaitForExit();
            return host;
        }
    }
}
