/*
 * Runs the whole chain: it starts a Server, writes a new drivers directory and the catalogue
 * registry setting, then creates a DeviceDriver.CDeviceDriver proxy, initialises and starts it
 * against a TestSdkManager that records the calls made to the frame. Tests use only the proxy's
 * DTM-facing members: TLO lookup, observing, setting values, methods, persistency and
 * upload/download. They check the results through callbacks, the recorded SDK calls or later
 * reads. Callbacks arrive on other threads, so results go into synchronized ArrayLists and waits
 * have timeouts of a few seconds. xUnit creates a new instance for each test, and Dispose tears
 * everything down.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using ICSharpCode.SharpZipLib.Zip;
using System.Threading;
using DeviceDriverAccess;
using DeviceModelManager;
using SDKTYPELIBLib;
using Types;
using Xunit;

namespace ZenbeFen.Tests
{
    /// <summary>
    /// The real driver (DT_DTMHART in the host the manager starts), called through the proxy as a
    /// DTM calls it, over the device description of ProxyChainTests.
    /// </summary>
    public class DeviceDriverChainTests : IDisposable
    {
        /// <summary>
        /// Supplies the catalogue path and device description that the driver loads, and is
        /// disposed last in Dispose.
        /// </summary>
        private readonly ProxyChainTests _chain = new ProxyChainTests();
        private readonly Server _server = new Server();
        private readonly TestSdkManager _sdk = new TestSdkManager();
        private DeviceDriver.CDeviceDriver _proxy;
        /// <summary>
        /// Written by Observer on callback threads while the test thread reads it, hence the
        /// synchronized wrapper.
        /// </summary>
        private readonly ArrayList _observed = ArrayList.Synchronized(new ArrayList());
        /// <summary>
        /// Shared by Observer and by the set-value answer in one test. Because it is an
        /// AutoResetEvent, each WaitOne uses up one signal.
        /// </summary>
        private readonly AutoResetEvent _callback = new AutoResetEvent(false);

        public DeviceDriverChainTests()
        {
            // The server, the drivers directory and the catalogue registry setting are all in
            // place before LoadProxy starts the driver that depends on them.
            Assert.True(_server.Start());
            _sdk.Data = TestSettings.NewDriversDirectory();
            TestSettings.Write(Config.DmmRegistryKeyDriversDirectory, ProxyChainTests.Catalog);
            LoadProxy();
        }

        /// <summary>
        /// Closes the proxy and loads a new one at once, as when a DTM is closed and opened.
        /// </summary>
        private void ReloadProxy()
        {
            // The same _sdk is kept, so any files written into its Data directory before the
            // reload are seen by the new proxy.
            _proxy.Disconnect();
            LoadProxy();
        }

        private void LoadProxy()
        {
            // Initialize must come before StartDeviceDriver, and every helper and test assumes
            // both have already run.
            _proxy = new DeviceDriver.CDeviceDriver();
            _proxy.Initialize("Dtm1", 0, "en", _sdk);
            _proxy.StartDeviceDriver();
        }

        private int ValueOf(string name)
        {
            // Builds the id for attribute 7 of the named TLO, which is (TLO id << 16) + 7. For
            // example, TLO 1 gives 0x10007.
            return _proxy.GetTLOAttributeId(_proxy.GetTLOId(name), 7);
        }

        private string Get(string name, eOnOfflineIdx onOffline)
        {
            tAttributeFlags attributeFlags;
            tParamFlags paramFlags;
            // The flags are thrown away. Only the value's string form is returned, so the caller
            // gets "10" and not 10.0f.
            return ((IAttrValueSingleValueBase)_proxy.TriggerObserve(ValueOf(name), onOffline, out attributeFlags, out paramFlags)).GetValueString();
        }

        private void Set(string name, eOnOfflineIdx onOffline, object value)
        {
            // A new event for each call means a signal left over from an earlier set cannot end
            // this wait too early. The call fails if there is no callback within 5 seconds.
            AutoResetEvent done = new AutoResetEvent(false);
            _proxy.ValueMenuItemSetValue(ValueOf(name), onOffline, value, delegate { done.Set(); });
            Assert.True(done.WaitOne(5000));
        }

        /// <summary>
        /// The name of a method dialog variable, as the driver declares it.
        /// </summary>
        private static string MethodGui(string field)
        {
            System.Reflection.Assembly driver = System.Reflection.Assembly.LoadFrom(
                System.IO.Path.Combine(ProxyChainTests.Catalog, "TELRALOR", "1.0.0.0", "DT_DTMHART.dll"));
            return (string)driver.GetType("DeviceDriver.CMethodGUIConsts").GetField(field).GetValue(null);
        }

        public void Dispose()
        {
            // The proxy is disconnected before the server it talks through is stopped.
            _proxy.Disconnect();
            _server.Stop();
            _chain.Dispose();
        }

        private void Observer(IAttributeValueBase value, tAttributeFlags attributeFlags, tParamFlags paramFlags, int attributeId, eOnOfflineIdx onOffline)
        {
            // Stores entries such as "20007=10": the attribute id in hex, then the value string,
            // or nothing after "=" when the value is not a single value.
            _observed.Add(attributeId.ToString("X") + "=" + (value is IAttrValueSingleValueBase ? ((IAttrValueSingleValueBase)value).GetValueString() : null));
            _callback.Set();
        }

        private void WaitForCallback()
        {
            Assert.True(_callback.WaitOne(5000));
            // The pause lets callbacks that follow the signalled one arrive before the caller
            // reads _observed.
            Thread.Sleep(100);
        }

        [Fact]
        public void DeviceTypeAndDeviceListComeFromTheDescription()
        {
            Assert.Equal("Test Transmitter", _proxy.DeviceName);
            Assert.Equal(0x26u, _proxy.ManufacturerId);
            Assert.Equal(0x1234u, _proxy.DeviceTypeId);
            Assert.Equal("Test Vendor", _proxy.VendorName);
            // Casting the proxy to IEnumerable lists the device types it knows, and the described
            // device must be among them.
            Assert.Contains("Test Transmitter", ((IEnumerable)_proxy).Cast<IDeviceType>().Select(t => t.DeviceName));
            // The driver asked the frame's SDK manager about the device through the host.
            Assert.Contains("DDInformation", _sdk.Calls.ToArray());
        }

        [Fact]
        public void TloTableNamesDescriptionItemsAndDriverExtensions()
        {
            Assert.Equal(1, _proxy.GetTLOId("PV"));
            Assert.Equal(2, _proxy.GetTLOId("upper_range"));
            Assert.Equal("zero_trim", _proxy.GetTLOName(200));
            Assert.Equal(eTLOKind.eTLO_Variable, _proxy.GetTLOKind(1));
            Assert.Equal(eTLOKind.TLO_MENU_REF, _proxy.GetTLOKind(100));
            Assert.Equal(eTLOKind.eTLO_Method, _proxy.GetTLOKind(200));
            Assert.Equal(0x10007, _proxy.GetTLOAttributeId(1, 7));
            // An unknown name gives 0 rather than throwing.
            Assert.Equal(0, _proxy.GetTLOId("NO_SUCH_ITEM"));

            // Extension TLOs get generated ids (0x8000 and up) that stay the same and match any case.
            short userLevel = _proxy.GetTLOId("TLO_UserLevel");
            // Ids from 0x8000 upward do not fit in a positive short, which is why the check below
            // looks for negative values. 0x8000 is -32768 as a short.
            short lockState = _proxy.GetTLOId("tlo_datasetlockstate");
            Assert.True(userLevel < 0 && lockState < 0 && userLevel != lockState);
            Assert.Equal(userLevel, _proxy.GetTLOId("tlo_userlevel"));
            Assert.Equal("TLO_UserLevel", _proxy.GetTLOName(userLevel));
            // The same (id << 16) + 7 rule applies to negative ids, so the resulting attribute id
            // is negative too.
            Assert.Equal((userLevel << 16) + 7, _proxy.GetTLOAttributeId(userLevel, 7));
        }

        [Fact]
        public void ObserverGetsTheValueAndItsChangesUntilStopped()
        {
            tAttributeFlags attributeFlags;
            tParamFlags paramFlags;
            // TLO 2 (upper_range), attribute 7.
            int upperRange = 0x20007;
            _proxy.StartObserve(upperRange, eOnOfflineIdx.Offline, Observer, out attributeFlags, out paramFlags);
            WaitForCallback();
            // The current value, 10, arrives as soon as StartObserve is called, before anything
            // has changed.
            Assert.Equal(new object[] { "20007=10" }, _observed.ToArray());

            _proxy.ValueMenuItemSetValue(upperRange, eOnOfflineIdx.Offline, 20.5, null);
            WaitForCallback();
            Assert.Equal("20007=20.5", _observed[_observed.Count - 1]);

            IAttributeValueBase value = _proxy.TriggerObserve(upperRange, eOnOfflineIdx.Offline, out attributeFlags, out paramFlags);
            Assert.Equal(20.5f, ((IAttrValueReal4)value).GetValue());
            // A read through TriggerObserve reports the value as both copied and normalised.
            Assert.Equal(tAttributeFlags.OPFLAG_COPIED | tAttributeFlags.OPFLAG_NORMALIZED, attributeFlags);

            _proxy.StopObserve(upperRange, eOnOfflineIdx.Offline, Observer);
            _observed.Clear();
            _proxy.ValueMenuItemSetValue(upperRange, eOnOfflineIdx.Offline, 30.0, null);
            // If nothing arrives within 500 ms, the observer counts as removed. This negative
            // check depends on that timing.
            Thread.Sleep(500);
            Assert.Empty(_observed);
        }

        [Fact]
        public void SetValueStoresOrRefusesAsTheVariableAllows()
        {
            ArrayList answers = ArrayList.Synchronized(new ArrayList());
            tSetValueCallBack answer = delegate(IAttributeValueBase value, tParamFlags flags, int attributeId, eOnOfflineIdx onOffline)
            {
                answers.Add(((IAttrValueSingleValueBase)value).GetValueString());
                _callback.Set();
            };
            // 42 is inside the allowed range, so it is stored and reported back.
            _proxy.ValueMenuItemSetValue(0x20007, eOnOfflineIdx.Offline, 42.0, answer);
            WaitForCallback();
            // Out of its range (0..100): refused, the old value comes back and the frame is told.
            _proxy.ValueMenuItemSetValue(0x20007, eOnOfflineIdx.Offline, 200.0, answer);
            WaitForCallback();
            // Read-only: refused.
            _proxy.ValueMenuItemSetValue(0x10007, eOnOfflineIdx.Offline, 3.0, answer);
            WaitForCallback();
            // The answers are the accepted 42, the kept 42 after the out-of-range 200, and PV's
            // unchanged 1.25 after the refused write.
            Assert.Equal(new object[] { "42", "42", "1.25" }, answers.ToArray());
            Assert.Contains(_sdk.Calls.ToArray(), c => ((string)c).StartsWith("ErrorMessage"));

            short modified = _proxy.GetTLOId("TLO_DatasetModified");
            tAttributeFlags attributeFlags;
            tParamFlags paramFlags;
            // The accepted write of 42 has marked the dataset as modified.
            Assert.True(((IAttrValueBoolean)_proxy.TriggerObserve(_proxy.GetTLOAttributeId(modified, 7), eOnOfflineIdx.Offline, out attributeFlags, out paramFlags)).GetValue());
        }

        [Fact]
        public void MenuScopeAndOnlineObserversReachTheFrame()
        {
            ArrayList scopes = ArrayList.Synchronized(new ArrayList());
            tChangeScopeCallback scope = delegate(eChangeScopeStatus status) { scopes.Add(status); };
            _proxy.AnyMenuItemEnterScope(100, eOnOfflineIdx.Offline, scope);
            _proxy.AnyMenuItemExitScope(100, eOnOfflineIdx.Offline, scope);
            // A second exit with no scope left to leave is reported as Error, the third entry in
            // the expected list.
            _proxy.AnyMenuItemExitScope(100, eOnOfflineIdx.Offline, scope);
            // Scope callbacks come asynchronously and without an event, so the test waits a fixed
            // time.
            Thread.Sleep(300);
            Assert.Equal(new object[] { eChangeScopeStatus.inScope, eChangeScopeStatus.outOfScope, eChangeScopeStatus.Error }, scopes.ToArray());

            // The first online observer asks the frame for the online connection, the last one ends it.
            tAttributeFlags attributeFlags;
            tParamFlags paramFlags;
            _proxy.StartObserve(0x10007, eOnOfflineIdx.Online, Observer, out attributeFlags, out paramFlags);
            WaitForCallback();
            Assert.Contains("RequestOnlineConnection:True", _sdk.Calls.ToArray());
            _observed.Clear();
            // Reporting the connection makes the driver send the online value to the observer that
            // is already registered.
            _proxy.OnConnectionStatusChange("bus", enumSDKConnectionState.SDKConnectionStateConnected);
            WaitForCallback();
            Assert.Equal("10007=1.25", _observed[_observed.Count - 1]);
            _proxy.OnConnectionStatusChange("bus", enumSDKConnectionState.SDKConnectionStateDisconnected);
            _proxy.StopObserve(0x10007, eOnOfflineIdx.Online, Observer);
            Thread.Sleep(300);
            // Stopping the last online observer gives up the connection after the disconnect.
            Assert.Contains("RequestOnlineConnection:False", _sdk.Calls.ToArray());

            // A finish with no request outstanding counts for nothing: the next request's finish ends the connection.
            const string request = "__DDC_ADDONS.0.__DDC__REQUEST_DATASET_INITIALIZATION";
            // This lone finish comes before any request, and the recorded calls are cleared after
            // it so only the next pair is counted.
            Set(request, eOnOfflineIdx.Offline, 2u);
            _sdk.Calls.Clear();
            Set(request, eOnOfflineIdx.Offline, 1u);
            Set(request, eOnOfflineIdx.Offline, 2u);
            Thread.Sleep(300);
            Assert.Equal(new object[] { "RequestOnlineConnection:True", "RequestOnlineConnection:False" },
                _sdk.Calls.ToArray().Where(call => ((string)call).StartsWith("RequestOnlineConnection")).ToArray());
        }
   
        [Fact]
        public void MethodShowsItsPromptsAndEndsOnOkOrAbort()
        {
            string status = MethodGui("_cstrVarName_MethodGUI_GUIStatus");
            // The dialog variable names are read from the driver's own constants, so the test
            // cannot drift from them.
            string prompt = MethodGui("_cstrVarName_MethodGUI_PromptMessage");
            string ok = MethodGui("_cstrVarName_MethodGUI_DialogButton1");
            ArrayList results = ArrayList.Synchronized(new ArrayList());
            tMethodExecCallBack done = delegate(eMethodExecStatus result) { results.Add(result); };

            // 200 << 16 is the zero_trim method, TLO 200.
            _proxy.MethodMenuItemExecute(200 << 16, eOnOfflineIdx.Offline, done);
            // The method runs asynchronously. WaitUntil polls the dialog status, read online,
            // until it is 4, and only then is the prompt checked.
            ProxyChainTests.WaitUntil(() => Get(status, eOnOfflineIdx.Online) == "4");
            Assert.Equal("Apply the process pressure for zero.", Get(prompt, eOnOfflineIdx.Online));
            // The first press moves the dialog on to its second prompt, and the method has not
            // finished yet. The second press ends it with cmpTRUE.
            Set(ok, eOnOfflineIdx.Online, 2);
            ProxyChainTests.WaitUntil(() => Get(prompt, eOnOfflineIdx.Online) == "Zero trim done.");
            Assert.Empty(results);
            Set(ok, eOnOfflineIdx.Online, 2);
            ProxyChainTests.WaitUntil(() => results.Count == 1);
            Assert.Equal(eMethodExecStatus.cmpTRUE, results[0]);

            _proxy.MethodMenuItemExecute(200 << 16, eOnOfflineIdx.Offline, done);
            ProxyChainTests.WaitUntil(() => Get(status, eOnOfflineIdx.Online) == "4");
            // Pressing the abort button ends the second run with cmpFALSE instead.
            Set(MethodGui("_cstrVarName_MethodGUI_ButtonBarAbort"), eOnOfflineIdx.Online, 2);
            ProxyChainTests.WaitUntil(() => results.Count == 2);
            Assert.Equal(eMethodExecStatus.cmpFALSE, results[1]);

            // A variable is no method.
            _proxy.MethodMenuItemExecute(1 << 16, eOnOfflineIdx.Offline, done);
            // 1 << 16 is PV, TLO 1. It is a variable, so execution is refused with Rejected.
            ProxyChainTests.WaitUntil(() => results.Count == 3);
            Assert.Equal(eMethodExecStatus.Rejected, results[2]);
        }

        [Fact]
        public void OfflineValuesSurviveThePersistency()
        {
            Set("UPPER_RANGE", eOnOfflineIdx.Offline, 42.5);
            // The snapshot is taken before the reload, so it holds 42.5 while the new proxy starts
            // again from the description's 10.
            object data = _proxy.CreatePersistency();
            ReloadProxy();
            Assert.Equal("10", Get("UPPER_RANGE", eOnOfflineIdx.Offline));
            Assert.True(_proxy.ReadPersistency(data));
            Assert.Equal("42.5", Get("UPPER_RANGE", eOnOfflineIdx.Offline));
            // Reading the persistency changes only the offline dataset. The online value stays at
            // 10.
            Assert.Equal("10", Get("UPPER_RANGE", eOnOfflineIdx.Online));

            // Data of another persistency version is not read.
            byte[] other = (byte[])((byte[])data).Clone();
            other[0] = 99;
            Set("UPPER_RANGE", eOnOfflineIdx.Offline, 11.0);
            _proxy.SetPersistentData(other);
            // The value stays at 11, which shows SetPersistentData ignored the altered data.
            Assert.Equal("11", Get("UPPER_RANGE", eOnOfflineIdx.Offline));
        }

        [Fact]
        public void UploadAndDownloadCopyBetweenDeviceAndDataset()
        {
            // The upload needs a connection, so one is reported before the online value is set.
            _proxy.OnConnectionStatusChange("bus", enumSDKConnectionState.SDKConnectionStateConnected);
            Set("UPPER_RANGE", eOnOfflineIdx.Online, 55.0);
            Assert.True(((IDriverManagement)_proxy).PerformUploadFromDevice(), "upload");
            Assert.Equal("55", Get("UPPER_RANGE", eOnOfflineIdx.Offline));
            // The upload marks the dataset as modified, just as a set does.
            Assert.Equal("True", Get("TLO_DatasetModified", eOnOfflineIdx.Offline));

            Set("DAMPING", eOnOfflineIdx.Offline, 3.5);
            // The upload gave up the online connection; the frame connects again for the download.
            _proxy.OnConnectionStatusChange("bus", enumSDKConnectionState.SDKConnectionStateDisconnected);
            _proxy.OnConnectionStatusChange("bus", enumSDKConnectionState.SDKConnectionStateConnected);
            // The download copies the offline DAMPING value of 3.5 to the device side.
            Assert.True(_proxy.PerformDownloadToDevice(), "download");
            Assert.Equal("3.5", Get("DAMPING", eOnOfflineIdx.Online));

            // Without a connection the upload waits for it; a cancel ends it with nothing copied.
            _proxy.OnConnectionStatusChange("bus", enumSDKConnectionState.SDKConnectionStateDisconnected);
            Set("UPPER_RANGE", eOnOfflineIdx.Online, 77.0);
            bool uploaded = true;
            // The upload blocks while it waits for a connection, so it runs on its own thread. The
            // test cancels it after 700 ms and expects it to return false within 5 seconds.
            Thread upload = new Thread(() => uploaded = ((IDriverManagement)_proxy).PerformUploadFromDevice());
            upload.Start();
            Thread.Sleep(700);
            _proxy.CancelUpDownload();
            Assert.True(upload.Join(5000));
            Assert.False(uploaded);
            // The offline value is still 55 from the first upload. The online 77 was never copied.
            Assert.Equal("55", Get("UPPER_RANGE", eOnOfflineIdx.Offline));
        }

        [Fact]
        public void LibraryZipsAndConfigurationFilesChangeWhatTheDriverReports()
        {
            // The zips are encrypted with the passwords of the proxy's configuration.
            DeviceDriverProxy.CustomDefinitions settings = new DeviceDriverProxy.CustomDefinitions();
            // The zips are written next to the test assembly, and the finally block always deletes
            // them.
            string library = AppDomain.CurrentDomain.BaseDirectory;
            string[] zips = { Path.Combine(library, "HCFLibrary.zip"), Path.Combine(library, "CustomLibrary.zip") };
            try
            {
                WriteZip(zips[0], settings.DdConfiguration.ZipLibPassword, ProxyChainTests.Description.Replace("Test Transmitter", "Zipped Transmitter"));
                WriteZip(zips[1], settings.DdConfiguration.CustomZipLibPassword, ProxyChainTests.Description.Replace("Test Transmitter", "Custom Transmitter"));
                File.WriteAllText(Path.Combine(_sdk.Data, "DeviceNameOverride.xml"),
                    "<DeviceOverride><Manufacturer ManufacturerId='38' NewManufacturerName='Renamed Vendor' /></DeviceOverride>");
                // Reloading makes a new proxy read the zips and the override file. Of the two
                // zips, the device name from CustomLibrary.zip is the one reported.
                ReloadProxy();
                Assert.Equal("Custom Transmitter", _proxy.DeviceName);
                Assert.Equal("Renamed Vendor", _proxy.VendorName);
            }
            finally
            {
                Array.ForEach(zips, File.Delete);
            }
        }

        private static void WriteZip(string file, string password, string description)
        {
            // Disposing the stream writes the end of the archive. The description is stored under
            // a single entry path inside the zip.
            using (ZipOutputStream zip = new ZipOutputStream(File.Create(file)))
            {
                zip.Password = password;
                zip.PutNextEntry(new ZipEntry("HCF/DDL/Library/TestDevice.xml"));
                byte[] data = System.Text.Encoding.UTF8.GetBytes(description);
                zip.Write(data, 0, data.Length);
                zip.CloseEntry();
            }
        }

        [Fact]
        public void ObservedCyclicVariableIsRefreshedOnItsCycle()
        {
            ArrayList refreshed = ArrayList.Synchronized(new ArrayList());
            tAttributeFlags attributeFlags;
            tParamFlags paramFlags;
            _proxy.OnConnectionStatusChange("bus", enumSDKConnectionState.SDKConnectionStateConnected);
            // Observing online after a connection is reported makes the driver refresh
            // LOOP_CURRENT on its own cycle.
            _proxy.StartObserve(ValueOf("LOOP_CURRENT"), eOnOfflineIdx.Online,
                delegate { refreshed.Add(DateTime.Now); }, out attributeFlags, out paramFlags);
            Thread.Sleep(2200);
            // Over 2.2 seconds, 3 to 6 refreshes are accepted, which leaves room for timing
            // jitter.
            Assert.InRange(refreshed.Count, 3, 6);
        }
    }
}
