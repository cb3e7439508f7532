using System;
using System.IO;
using System.Linq;
using System.Threading;
using DeviceDriverAccess;
using DeviceModelManager;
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

        public ProxyChainTests()
        {
            TestSettings.NewDriversDirectory();
            TestSettings.Write(Config.DmmRegistryKeyDriversDirectory, Catalog);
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
            _server.Stop();
        }

        /// <summary>
        /// Creates the proxy as a DTM does and hands it the frame's SDK manager.
        /// </summary>
        private static DeviceDriver.CDeviceDriver LoadProxy(TestSdkManager sdk)
        {
            DeviceDriver.CDeviceDriver proxy = new DeviceDriver.CDeviceDriver();
            proxy.Initialize("Dtm1", 0, "en", sdk);
            return proxy;
        }

        private static string Errors(TestSdkManager sdk)
        {
            return string.Join(";", sdk.Calls.ToArray().Where(c => ((string)c).StartsWith("ErrorMessage")));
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
