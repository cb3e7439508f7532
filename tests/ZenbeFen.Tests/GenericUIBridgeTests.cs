/*
 * Tests the SDK DTM bridge of the EDD user interface when it is hosted by DDSDKManager over the
 * real driver assembly, loaded in-process. The constructor builds a temporary DD library holding
 * the sample device description, hands the manager a driver created over that library, and then
 * makes the bridge on the test user interface; Dispose disposes the user interface and deletes the
 * library. The test adds the bridge as a module, waits for Initialized, requests value and label
 * observers on the user interface's thread, and records each change together with a check of the
 * thread it arrived on. ConnectToSampleDevice is internal and static so that other test classes
 * can set up the same device.
 */
using System;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Threading;
using DeviceDriverAccess;
using DMMCommunication;
using SDKTYPELIBLib;
using XPComponent.DDSDK1Manager;
using Xunit;
using ZenbeFen.Frameworks.GenericUI.Configuration;
using ZenbeFen.Frameworks.GenericUI.Data.EddDataTypes;
using ZenbeFen.Frameworks.GenericUI.Data.EddEntities;
using ZenbeFen.Frameworks.GenericUI.DtmBridge.GaldaVo;
using ZenbeFen.Frameworks.GenericUI.EddDataTypes;
using ZenbeFen.Frameworks.GenericUI.Logic.EddEntities;
using ZenbeFen.Frameworks.GenericUI.Observers;
using ZenbeFen.Frameworks.GenericUI.Presentation;

namespace ZenbeFen.Tests
{
    /// <summary>
    /// An EDD user interface's bridge hosted by the SDK manager stand-in over the real driver
    /// (in-process) and the sample device description.
    /// </summary>
    public class GenericUIBridgeTests : IDisposable
    {
        private class Bridge : SdkDtmBridge
        {
            public Bridge(IDtmUserInterface userInterface) : base(userInterface) { }
        }

        private class RootMenu : EddMenuBase
        {
            /// <summary>
            /// Serves only as the parent of the variable under test. Its access is set to Online,
            /// matching the access the observers are requested with.
            /// </summary>
            public RootMenu() : base(new EddEntityRef("_DA_ROOT_MENU", EddEntityType.Menu), EddMenuItemQualifiers.None, null) { Access = EddAccessType.Online; }
            public override void Enter() { }
            public override void Leave() { }
        }

        /// <summary>
        /// A fresh directory under the temp path for every test instance, so runs never share a
        /// library. Dispose deletes it recursively.
        /// </summary>
        private readonly string _library = Path.Combine(Path.GetTempPath(), "wt11-library-" + Guid.NewGuid().ToString("N"));
        private readonly TestUserInterface _userInterface = new TestUserInterface();
        /// <summary>
        /// Field initializers run before the constructor body, so the manager already exists when
        /// ConnectToSampleDevice hands it the driver.
        /// </summary>
        private readonly DDSDKManager _manager = new DDSDKManager();
        private readonly Bridge _bridge;

        public GenericUIBridgeTests()
        {
            ConnectToSampleDevice(_manager, _library);
            // The bridge is created after the manager has its driver, but it is attached to the
            // manager only when a test calls AddModule.
            _bridge = new Bridge(_userInterface);
        }

        /// <summary>Hands the manager the real driver (in-process) over a DD library that holds the sample device.</summary>
        internal static IDeviceDriver ConnectToSampleDevice(DDSDKManager manager, string library)
        {
            // Four levels up from the test output directory is taken as the root that holds the
            // stubs folder.
            string root = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", "..");
            // The description must lie under HCF/DDL/Library inside the library path the driver is
            // given; CreateDirectory makes every missing level.
            Directory.CreateDirectory(Path.Combine(library, "HCF", "DDL", "Library"));
            File.Copy(Path.Combine(root, "stubs", "DDInterpreter", "SampleDevice.xml"), Path.Combine(library, "HCF", "DDL", "Library", "SampleDevice.xml"));
            Assembly driver = Assembly.LoadFrom(Path.Combine(ProxyChainTests.Catalog, "TELRALOR", "1.0.0.0", "DT_DTMHART.dll"));
            // CreateInstance finds DeviceDriver.CDeviceDriver by its exact name and calls the
            // constructor that takes the library path and a DeviceDriverConfig.
            IDeviceDriver realDriver = (IDeviceDriver)driver.CreateInstance("DeviceDriver.CDeviceDriver", false, BindingFlags.CreateInstance,
                null, new object[] { library, new DeviceDriverConfig("", "", false, false, false, true) }, null, null);
            // The manager gets the same library path the driver was built over.
            manager.SetDeviceDriver(realDriver, library);
            return realDriver;
        }

        public void Dispose()
        {
            _userInterface.Dispose();
            Directory.Delete(_library, true);
        }

        /// <summary>The observer's values as they arrive, with the thread each arrived on.</summary>
        private static ArrayList Record(IObserver observer, Thread consumer)
        {
            // Synchronized because ValueChanged may fire on another thread while the test thread
            // reads Count and Contains.
            ArrayList values = ArrayList.Synchronized(new ArrayList());
            observer.ValueChanged += delegate
            {
                // A value arriving on any thread other than the consumer's is replaced by a marker
                // string, so the test can assert at the end that none arrived on the wrong thread.
                values.Add(Thread.CurrentThread == consumer ? observer.Value : "(wrong thread)");
            };
            // The handler is attached before enabling, so a value delivered as a result of
            // enabling is recorded too.
            observer.Enabled = true;
            return values;
        }

        [Fact]
        public void BridgeInitializesAndObserversDeliverTheDeviceDataOnTheConsumerThread()
        {
            ManualResetEvent initialized = new ManualResetEvent(false);
            _bridge.Initialized += delegate { initialized.Set(); };
            // The module parameters are pipe-separated key=value pairs; the RootMenu value is read
            // back from DtmSettings below.
            _manager.AddModule("EddUserInterface", _bridge, "RootMenu=_DA_ROOT_MENU|AcessType=Online");
            Assert.True(initialized.WaitOne(10000));
            // The shipped configuration file was read (a section only exists for a file).
            Assert.NotNull(((GuiConfigurationBase)_bridge.GuiConfiguration).GlobalConfigurationSection);
            Assert.Equal("_DA_ROOT_MENU", _bridge.GuiConfiguration.DtmSettings.RootMenu);

            RootMenu menu = new RootMenu();
            EddVariable upperRange = new EddVariable(new EddEntityRef("UPPER_RANGE", EddEntityType.Variable), menu);
            IEddVariableValueObserver value = null;
            IEddLabelObserver label = null;
            ArrayList values = null, labels = null;
            // The user interface asks for its observers on its own thread.
            _userInterface.Invoke(new Action(delegate
            {
                // Both observers watch the same variable with the same access, one for its value
                // and one for its label.
                value = (IEddVariableValueObserver)_bridge.ObserverManager.GetObserver(typeof(IEddVariableValueObserver), upperRange, EddAccessType.Online);
                label = (IEddLabelObserver)_bridge.ObserverManager.GetObserver(typeof(IEddLabelObserver), upperRange, EddAccessType.Online);
                values = Record(value, _userInterface.Thread);
                labels = Record(label, _userInterface.Thread);
            }), null);
            // Waits until the label text from the description and a first non-null value have both
            // arrived.
            ProxyChainTests.WaitUntil(() => labels.Contains("Upper range value") && values.Count > 0 && value.Value.NativeValue != null);
            // 10.0 is the variable's value in the sample device before any write.
            Assert.Equal(10.0, Convert.ToDouble(value.Value.NativeValue));

            // The write goes through the bridge's command factory, and its effect is checked only
            // through the value observer.
            _bridge.EddCommandFactory.CreateEddWriteCommand(upperRange, 20.5).Execute();
            ProxyChainTests.WaitUntil(() => value.Value.NativeValue != null && Convert.ToDouble(value.Value.NativeValue) == 20.5);
            // Checked after the write, so notifications from both the initial read and the write
            // are covered.
            Assert.DoesNotContain("(wrong thread)", values.ToArray());
            Assert.DoesNotContain("(wrong thread)", labels.ToArray());
        }
    }
}
