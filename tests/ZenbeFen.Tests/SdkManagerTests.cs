/*
 * Tests DDSDKManager over a real CDeviceDriver. The constructor starts the server, registers the
 * drivers catalog, copies the sample device description into the DDL library as TestDevice.xml and
 * sets the driver on a RecordingManager. The class is its own observer callback: Update records
 * each "cookie=value" string, the latest value per cookie and the calling thread, in synchronized
 * collections. Observe attaches and enables a standard attribute observer, and Run starts an
 * asynchronous call and polls until its status is final. OnFrameThread installs a Windows Forms
 * synchronization context, and the waits pump the message loop so that callbacks arrive on the
 * test thread.
 */
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using DeviceModelManager;
using SDKTYPELIBLib;
using SDKTYPELIBLib.Extension;
using XPComponent.DDSDK1Manager;
using Xunit;
using ZenbeFen.Frameworks.GenericUI.Presentation.DxControls;

namespace ZenbeFen.Tests
{
    /// <summary>
    /// The SDK manager stand-in over the real driver (through the proxy chain) and the sample
    /// device description, as the SDK modules use it from the frame's thread.
    /// </summary>
    public class SdkManagerTests : ISDKObserverCallback, IDisposable
    {
        private readonly ProxyChainTests _chain = new ProxyChainTests();
        private readonly Server _server = new Server();
        /// <summary>
        /// Because the manager also implements ISDKUserInteraction, the error texts it would show
        /// end up in Errors, where tests can read them.
        /// </summary>
        private readonly RecordingManager _manager = new RecordingManager();
        private readonly DeviceDriver.CDeviceDriver _proxy;
        /// <summary>
        /// Updates in arrival order; _values keeps only the latest value per cookie and _threads
        /// the thread of each call.
        /// </summary>
        private readonly ArrayList _updates = ArrayList.Synchronized(new ArrayList());
        private readonly ArrayList _threads = ArrayList.Synchronized(new ArrayList());
        private readonly Hashtable _values = Hashtable.Synchronized(new Hashtable());

        /// <summary>
        /// The manager, whose user interaction records the error messages that it would show.
        /// </summary>
        private class RecordingManager : DDSDKManager, ISDKUserInteraction
        {
            public readonly ArrayList Errors = ArrayList.Synchronized(new ArrayList());

            void ISDKUserInteraction.ErrorMessage(string moduleID, string bstrErrorText)
            {
                Errors.Add(bstrErrorText);
            }
        }

        public SdkManagerTests()
        {
            Assert.True(_server.Start());
            string data = TestSettings.NewDriversDirectory();
            TestSettings.Write(Config.DmmRegistryKeyDriversDirectory, ProxyChainTests.Catalog);
            string root = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", "..");
            File.Copy(Path.Combine(root, "stubs", "DDInterpreter", "SampleDevice.xml"),
                Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "HCF", "DDL", "Library", "TestDevice.xml"), true);
            _proxy = new DeviceDriver.CDeviceDriver();
            _manager.SetDeviceDriver(_proxy, data);
        }

        public void Dispose()
        {
            _proxy.Disconnect();
            _server.Stop();
            _chain.Dispose();
        }

        public void Update(int hObserver, object varNewValue)
        {
            // The invariant culture keeps the decimal point, so 20.5 becomes "42=20.5" in any
            // locale, matching the expected strings.
            _updates.Add(hObserver + "=" + Convert.ToString(varNewValue, CultureInfo.InvariantCulture));
            // Keyed by cookie, so a later update for the same cookie replaces the earlier value.
            _values[hObserver] = varNewValue;
            _threads.Add(Thread.CurrentThread.ManagedThreadId);
        }

        /// <summary>
        /// Runs the message loop until the observer has been called with the value.
        /// </summary>
        private void WaitForUpdate(string update)
        {
            // Without DoEvents, callbacks posted to this thread's message loop would never run
            // while polling.
            ProxyChainTests.WaitUntil(() =>
            {
                Application.DoEvents();
                return _updates.Contains(update);
            });
        }

        /// <summary>
        /// Runs a test on a thread with a message loop, as the frame's thread is.
        /// </summary>
        internal static void OnFrameThread(Action test)
        {
            // The previous context is restored in finally so that later code on this thread is
            // unaffected.
            SynchronizationContext previous = SynchronizationContext.Current;
            // Work posted to this context is queued to this thread's message loop, which runs only
            // while the test calls Application.DoEvents.
            SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
            try
            {
                test();
            }
            finally
            {
                SynchronizationContext.SetSynchronizationContext(previous);
            }
        }

        private ISDKDDObjectID Id(enumSDKAccessType access, string name)
        {
            ISDKDDObjectID id = _manager.GetObjectID(access, name);
            // Fails at once when a name is unknown; GetObjectID returns null then, as the first
            // test shows for NO_SUCH_ITEM.
            Assert.NotNull(id);
            return id;
        }

        private void Observe(enumSDKAccessType access, string name, int cookie,
            enumSDKStdAttributeObserver attribute = enumSDKStdAttributeObserver.sdkobsVarValue)
        {
            ISDKObserver observer = _manager.GetObjectObserver(Id(access, name)).GetStdAttributeObserver(attribute);
            // Attach takes the cookie and returns what Enable needs; the cookie comes back as
            // hObserver in Update, as in "42=10".
            observer.Enable(observer.Attach(cookie, this));
        }

        internal static enumSDKAsyncStatus Run(Action<ISDKAsyncStatus> call)
        {
            SdkCompletedAsyncStatus status = new SdkCompletedAsyncStatus();
            call(status);
            // Returns the status, success or failure, once it differs from
            // SdkCompletedAsyncStatus.DefaultAsyncStatus.
            ProxyChainTests.WaitUntil(() => status.Status != SdkCompletedAsyncStatus.DefaultAsyncStatus);
            return status.Status;
        }

        [Fact]
        public void ObserverGetsTheValueAndItsNewValueOnTheThreadThatAttached()
        {
            OnFrameThread(() =>
            {
                Assert.Equal(0x26, _manager.DDInformation.ManufacturerID);
                Assert.Null(_manager.GetObjectID(enumSDKAccessType.sdkaccessOfflineDD, "NO_SUCH_ITEM"));

                Observe(enumSDKAccessType.sdkaccessOfflineDD, "UPPER_RANGE", 42);
                // The first update carries the value already held, 10, before anything is written.
                WaitForUpdate("42=10");
                ISDKDDObjectID menu = Id(enumSDKAccessType.sdkaccessOfflineDD, "_DA_ROOT_MENU");
                ISDKDDObjectID upperRange = Id(enumSDKAccessType.sdkaccessOfflineDD, "UPPER_RANGE");
                // Writes 20.5 through the root menu, after which the observer reports the new
                // value.
                Assert.Equal(enumSDKAsyncStatus.SDKAsyncStatusSuccess, Run(s => _manager.DDProcessing.ExecuteMenuObject(menu, upperRange, 20.5, s)));
                WaitForUpdate("42=20.5");
                // Exactly two updates in order: no repeat of the old value, nothing extra.
                Assert.Equal(new object[] { "42=10", "42=20.5" }, _updates.ToArray());
                // Every callback ran on the thread that attached the observer.
                Assert.All(_threads.ToArray(), thread => Assert.Equal(Thread.CurrentThread.ManagedThreadId, thread));
            });
        }

        [Fact]
        public void MenuItemsAndEnumerationComeAsTables()
        {
            OnFrameThread(() =>
            {
                // Cookies 1 and 2 keep the two tables apart in _values, and the wait ends when
                // both have arrived.
                Observe(enumSDKAccessType.sdkaccessOfflineDD, "_DA_ROOT_MENU", 1, enumSDKStdAttributeObserver.sdkobsProcMenuitems);
                Observe(enumSDKAccessType.sdkaccessOfflineDD, "TRANSFER_FUNCTION", 2, enumSDKStdAttributeObserver.sdkobsVarEnumitems);
                ProxyChainTests.WaitUntil(() =>
                {
                    Application.DoEvents();
                    return _values.Count == 2;
                });
                // Name, qualifiers (display only: read-only) and item type of each entry.
                object[,] items = (object[,])_values[1];
                // PV has qualifier 1 (read-only) and UPPER_RANGE has 0, both with item type 0.
                Assert.Equal(new object[] { "PV", 1, 0, "UPPER_RANGE", 0, 0 }, new object[] { items[0, 0], items[0, 1], items[0, 2], items[1, 0], items[1, 1], items[1, 2] });
                // The last root menu entry is zero_trim, the method the dialog test runs.
                Assert.Equal("zero_trim", items[items.GetLength(0) - 1, 0]);
                // Value, label and help of each entry.
                Assert.Equal(new object[,] { { 0u, "Linear", "" }, { 1u, "Square root", "" } }, (object[,])_values[2]);
            });
        }

        [Fact]
        public void MenuIsStartedAndExitedThroughDDProcessing()
        {
            // Runs without the frame thread, since no observer is involved.
            ISDKDDObjectID menu = Id(enumSDKAccessType.sdkaccessOfflineDD, "_DA_ROOT_MENU");
            Assert.Equal(enumSDKAsyncStatus.SDKAsyncStatusSuccess, Run(s => _manager.DDProcessing.StartMenu(menu, s)));
            Assert.Equal(enumSDKAsyncStatus.SDKAsyncStatusSuccess, Run(s => _manager.DDProcessing.ExitMenu(menu, s)));
            // It is no longer entered.
            Assert.Equal(enumSDKAsyncStatus.SDKAsyncStatusFailed, Run(s => _manager.DDProcessing.ExitMenu(menu, s)));
        }

        [Fact]
        public void RefusedWriteIsToldInTheTextOfTheFramesDictionary()
        {
            // Out of the range (0..100): the driver in its host looks the message up through the proxy.
            ISDKDDObjectID menu = Id(enumSDKAccessType.sdkaccessOfflineDD, "_DA_ROOT_MENU");
            ISDKDDObjectID upperRange = Id(enumSDKAccessType.sdkaccessOfflineDD, "UPPER_RANGE");
            // 500.0 lies outside 0..100, so the write fails; the error text arrives through
            // ISDKUserInteraction on its own, so it is waited for separately.
            Assert.Equal(enumSDKAsyncStatus.SDKAsyncStatusFailed, Run(s => _manager.DDProcessing.ExecuteMenuObject(menu, upperRange, 500.0, s)));
            ProxyChainTests.WaitUntil(() => _manager.Errors.Count > 0);
            // Exactly one message is recorded for the one refused write.
            Assert.Equal(new object[] { "The value is out of range and was not written." }, _manager.Errors.ToArray());
        }

        [Fact]
        public void MethodDialogIsFoundByItsAddOnPaths()
        {
            OnFrameThread(() =>
            {
                // The prefix of the online add-on variables for a method's dialog; PROMPTMESSAGE
                // and DIALOGBUTTON1_ENUM are appended to it below.
                const string addOns = "__DDC_ADDONS.0.__DDC__METHODGUI_";
                Observe(enumSDKAccessType.sdkaccessOnlineDD, addOns + "PROMPTMESSAGE", 7);
                ISDKDDObjectID menu = Id(enumSDKAccessType.sdkaccessOfflineDD, "_DA_ROOT_MENU");
                ISDKDDObjectID ok = Id(enumSDKAccessType.sdkaccessOnlineDD, addOns + "DIALOGBUTTON1_ENUM");
                SdkCompletedAsyncStatus method = new SdkCompletedAsyncStatus();
                // Starts zero_trim without waiting, because the method keeps running while it
                // prompts and its status is final only at the end.
                _manager.DDProcessing.ExecuteMenuObject(menu, Id(enumSDKAccessType.sdkaccessOfflineDD, "zero_trim"), null, method);
                WaitForUpdate("7=Apply the process pressure for zero.");
                // Writing 2 to the button enumeration answers the current prompt; the first answer
                // leads to the next prompt, and the second lets the method finish.
                Run(s => _manager.DDProcessing.ExecuteMenuObject(menu, ok, 2, s));
                WaitForUpdate("7=Zero trim done.");
                Run(s => _manager.DDProcessing.ExecuteMenuObject(menu, ok, 2, s));
                ProxyChainTests.WaitUntil(() => method.Status != SdkCompletedAsyncStatus.DefaultAsyncStatus);
                Assert.Equal(enumSDKAsyncStatus.SDKAsyncStatusSuccess, method.Status);
                // The method's end closes its dialog.
                ProxyChainTests.WaitUntil(() =>
                {
                    Application.DoEvents();
                    // The wait ends once no EddMetodForm is left open.
                    return !Application.OpenForms.OfType<EddMetodForm>().Any();
                });
            });
        }
    }
}
