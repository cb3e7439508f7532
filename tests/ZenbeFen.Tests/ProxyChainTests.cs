using System;
using System.IO;
using System.Linq;
using System.Threading;
using DeviceDriverAccess;
using DeviceModelManager;
using Types;
using Xunit;

namespace ZenbeFen.Tests
{
    /// <summary>
    /// The whole load chain as a DTM starts it: the proxy asks the manager for a driver, the manager
    /// starts the host from the drivers catalogue (out/Drivers), the host loads DT_DTMHART.
    /// </summary>
    public class ProxyChainTests : IDisposable
    {
        /// <summary>The catalogue the build lays out beside the repo's root.</summary>
        public static readonly string Catalog = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", "..", "out", "Drivers"));

        private Server _server;
        private readonly AutoResetEvent _usageChanged = new AutoResetEvent(false);
        private Server.ServerUsage _usage = Server.ServerUsage.Idle;

        /// <summary>
        /// A device description of the DD interpreter stand-in, read from the DD library below the
        /// proxy's folder (the library path the proxy hands to the driver).
        /// </summary>
        public const string Description = @"<DeviceDescription ManufacturerId='0x26' DeviceTypeId='0x1234' DeviceRevision='1' DDRevision='1'
    Vendor='Test Vendor' DeviceName='Test Transmitter' Classification='PRESSURE' Information='For tests'>
  <Variable Name='PV' Id='1' Label='|en|Primary value|de|Primaerwert' Unit='bar' Type='Float' Value='1.25' Handling='Read' />
  <Variable Name='UPPER_RANGE' Id='2' Label='Upper range value' Unit='bar' Type='Float' Value='10' Min='0' Max='100' />
  <Variable Name='DAMPING' Id='3' Label='Damping' Unit='s' Type='Double' Value='0.5' Min='0' Max='32' />
  <Variable Name='LOOP_CURRENT' Id='7' Label='Loop current' Unit='mA' Type='Float' Value='4.2' Handling='Read' CycleTime='500' />
  <Menu Name='_DA_ROOT_MENU' Id='100' Label='Device'>
    <Item Name='PV' Qualifier='1' />
    <Item Name='UPPER_RANGE' Qualifier='3' />
    <Item Name='zero_trim' />
  </Menu>
  <Menu Name='upload_variables' Id='101' Label='Upload'>
    <Item Name='UPPER_RANGE' />
    <Item Name='DAMPING' />
  </Menu>
  <Menu Name='download_variables' Id='102' Label='Download'>
    <Item Name='UPPER_RANGE' />
    <Item Name='DAMPING' />
  </Menu>
  <Method Name='zero_trim' Id='200' Label='Zero trim'>
    <Prompt Text='Apply the process pressure for zero.' />
    <Prompt Text='Zero trim done.' />
  </Method>
</DeviceDescription>";

        public ProxyChainTests()
        {
            TestSettings.NewDriversDirectory();
            TestSettings.Write(Config.DmmRegistryKeyDriversDirectory, Catalog);
            TestSettings.Write(Config.DmmRegistryKeyHostLimitDeviceDriverInstances, Config.HostLimitDeviceDriverInstancesDefault);
            string library = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "HCF", "DDL", "Library");
            Directory.CreateDirectory(library);
            File.WriteAllText(Path.Combine(library, "TestDevice.xml"), Description);
        }

        /// <summary>
        /// The ids of the running hosts started from the test's catalogue.
        /// </summary>
        public static int[] HostProcesses()
        {
            return Processes(Catalog);
        }

        /// <summary>
        /// The ids of the running processes whose command line names the given path, so that
        /// programs of other catalogues and folders are left alone.
        /// </summary>
        private static int[] Processes(string path)
        {
            System.Diagnostics.ProcessStartInfo start = new System.Diagnostics.ProcessStartInfo("pgrep", "-f \"" + path + "\"");
            start.UseShellExecute = false;
            start.RedirectStandardOutput = true;
            System.Diagnostics.Process pgrep = System.Diagnostics.Process.Start(start);
            string ids = pgrep.StandardOutput.ReadToEnd();
            pgrep.WaitForExit();
            return ids.Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries).Select(int.Parse).ToArray();
        }

        /// <summary>
        /// Ends the processes by their ids and waits until none of them runs.
        /// </summary>
        private static void End(Func<int[]> processes)
        {
            int[] ids = processes();
            if (ids.Length > 0)
            {
                System.Diagnostics.Process.Start("kill", string.Join(" ", ids)).WaitForExit();
            }
            WaitUntil(() => processes().Length == 0);
        }

        internal static void WaitUntil(Func<bool> condition)
        {
            for (int i = 0; i < 150 && !condition(); i++)
            {
                Thread.Sleep(100);
            }
            Assert.True(condition());
        }

        /// <summary>
        /// Starts the manager's server on the catalogue set in the settings.
        /// </summary>
        private void StartManager()
        {
            _server = new Server();
            _server.ServerUsageChange += delegate(Server.ServerUsage usage)
            {
                _usage = usage;
                _usageChanged.Set();
            };
            Assert.True(_server.Start());
        }

        public void Dispose()
        {
            End(HostProcesses);
            if (_server != null)
            {
                _server.Stop();
            }
        }

        /// <summary>
        /// Creates the proxy as a DTM does and hands it the frame's SDK manager.
        /// </summary>
        private static DeviceDriver.CDeviceDriver LoadProxy(TestSdkManager sdk)
        {
            DeviceDriver.CDeviceDriver proxy = new DeviceDriver.CDeviceDriver();
            proxy.Initialize("Dtm1", 0, "en", sdk);
            proxy.StartDeviceDriver();
            return proxy;
        }

        private static string Errors(TestSdkManager sdk)
        {
            return string.Join(";", sdk.Calls.ToArray().Where(c => ((string)c).StartsWith("ErrorMessage")));
        }

        [Fact]
        public void ProxiesShareAHostAndItsLastDisconnectEndsIt()
        {
            StartManager();
            TestSdkManager sdk = new TestSdkManager();
            DeviceDriver.CDeviceDriver first = LoadProxy(sdk);
            DeviceDriver.CDeviceDriver second = LoadProxy(sdk);
            Assert.Equal("", Errors(sdk));
            Assert.Equal(Server.ServerUsage.Busy, _usage);
            Assert.Equal(1, HostProcesses().Length);
            Assert.Equal("TLO_UserLevel", first.GetTLOName(first.GetTLOId("TLO_UserLevel")));
            Assert.Equal("TLO_UserLevel", second.GetTLOName(second.GetTLOId("TLO_UserLevel")));

            first.Disconnect();
            Assert.Equal(1, HostProcesses().Length);
            second.Disconnect();
            WaitUntil(() => HostProcesses().Length == 0);
            WaitUntil(() => _usage == Server.ServerUsage.Idle);
        }

        [Fact]
        public void ProxyReopenedAtOnceGetsItsDriver()
        {
            StartManager();
            TestSdkManager sdk = new TestSdkManager();
            DeviceDriver.CDeviceDriver proxy = LoadProxy(sdk);
            for (int round = 0; round < 5; round++)
            {
                // Closed and opened again without waiting for the old host to end.
                proxy.Disconnect();
                proxy = LoadProxy(sdk);
                Assert.True(Errors(sdk) == "", Errors(sdk));
                Assert.Equal(1, proxy.GetTLOId("PV"));
            }
            proxy.Disconnect();
        }

        [Fact]
        public void HostAtItsInstanceLimitIsNotReused()
        {
            TestSettings.Write(Config.DmmRegistryKeyHostLimitDeviceDriverInstances, 1);
            StartManager();
            TestSdkManager sdk = new TestSdkManager();
            DeviceDriver.CDeviceDriver first = LoadProxy(sdk);
            DeviceDriver.CDeviceDriver second = LoadProxy(sdk);
            Assert.Equal("", Errors(sdk));
            Assert.Equal(2, HostProcesses().Length);
            first.Disconnect();
            second.Disconnect();
            WaitUntil(() => HostProcesses().Length == 0);
        }

        [Fact]
        public void LostHostEndsCallsWithTheirDefaults()
        {
            StartManager();
            TestSdkManager sdk = new TestSdkManager();
            DeviceDriver.CDeviceDriver proxy = LoadProxy(sdk);
            Assert.NotEqual(0, proxy.GetTLOId("UPPER_RANGE"));
            End(HostProcesses);
            Assert.Equal(0, proxy.GetTLOId("PV"));
            Assert.Equal(0u, proxy.DeviceTypeId);
            Assert.Equal(eTLOKind.Unknown, proxy.GetTLOKind(1));
        }

        [Fact]
        public void ProxyStartsTheManagerWhenNoneAnswers()
        {
            string manager = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Zyntron.DeviceModelManager.exe");
            TestSettings.Write(DMMCommunication.Config.DmmRegistryKeyInstallPath, manager);
            try
            {
                TestSdkManager sdk = new TestSdkManager();
                DeviceDriver.CDeviceDriver proxy = LoadProxy(sdk);
                Assert.True(Errors(sdk) == "", Errors(sdk));
                proxy.Disconnect();
            }
            finally
            {
                End(() => Processes(manager));
            }
        }

        [Fact]
        public void MissingCatalogEntryOrDriverIsReportedToTheFrame()
        {
            // An empty catalogue: no host for the proxy's type and version.
            TestSettings.Write(Config.DmmRegistryKeyDriversDirectory, TestSettings.NewDriversDirectory());
            StartManager();
            TestSdkManager sdk = new TestSdkManager();
            DeviceDriver.CDeviceDriver proxy = LoadProxy(sdk);
            Assert.EndsWith("(100)", Errors(sdk));
            Assert.Equal(0, proxy.GetTLOId("TLO_UserLevel"));
            _server.Stop();

            // A catalogue entry whose host lacks the driver: the host cannot load it.
            string drivers = TestSettings.NewDriversDirectory();
            string version = Path.Combine(drivers, "TELRALOR", "1.0.0.0");
            Directory.CreateDirectory(version);
            foreach (string file in Directory.GetFiles(Path.Combine(Catalog, "TELRALOR", "1.0.0.0")))
            {
                if (Path.GetFileName(file) != "DT_DTMHART.dll")
                {
                    File.Copy(file, Path.Combine(version, Path.GetFileName(file)));
                }
            }
            StartManager();
            sdk = new TestSdkManager();
            LoadProxy(sdk);
            Assert.EndsWith("(202)", Errors(sdk));
            // The manager is idle again and answers the next load.
            sdk = new TestSdkManager();
            LoadProxy(sdk);
            Assert.EndsWith("(202)", Errors(sdk));
        }

    }
}
