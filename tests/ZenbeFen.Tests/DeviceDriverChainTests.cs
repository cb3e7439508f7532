using System;
using System.Collections;
using System.Linq;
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
        private readonly ProxyChainTests _chain = new ProxyChainTests();
        private readonly Server _server = new Server();
        private readonly TestSdkManager _sdk = new TestSdkManager();
        private readonly DeviceDriver.CDeviceDriver _proxy;
        private readonly ArrayList _observed = ArrayList.Synchronized(new ArrayList());
        private readonly AutoResetEvent _callback = new AutoResetEvent(false);

        public DeviceDriverChainTests()
        {
            Assert.True(_server.Start());
            _proxy = new DeviceDriver.CDeviceDriver();
            _proxy.Initialize("Dtm1", 0, "en", _sdk);
            _proxy.StartDeviceDriver();
        }

        public void Dispose()
        {
            _proxy.Disconnect();
            _server.Stop();
            _chain.Dispose();
        }

        private void Observer(IAttributeValueBase value, tAttributeFlags attributeFlags, tParamFlags paramFlags, int attributeId, eOnOfflineIdx onOffline)
        {
            _observed.Add(attributeId.ToString("X") + "=" + (value is IAttrValueSingleValueBase ? ((IAttrValueSingleValueBase)value).GetValueString() : null));
            _callback.Set();
        }

        private void WaitForCallback()
        {
            Assert.True(_callback.WaitOne(5000));
            Thread.Sleep(100);
        }

        [Fact]
        public void DeviceTypeAndDeviceListComeFromTheDescription()
        {
            Assert.Equal("Test Transmitter", _proxy.DeviceName);
            Assert.Equal(0x26u, _proxy.ManufacturerId);
            Assert.Equal(0x1234u, _proxy.DeviceTypeId);
            Assert.Equal("Test Vendor", _proxy.VendorName);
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
            Assert.Equal(0, _proxy.GetTLOId("NO_SUCH_ITEM"));

            // Extension TLOs get generated ids (0x8000 and up) that stay the same and match any case.
            short userLevel = _proxy.GetTLOId("TLO_UserLevel");
            short lockState = _proxy.GetTLOId("tlo_datasetlockstate");
            Assert.True(userLevel < 0 && lockState < 0 && userLevel != lockState);
            Assert.Equal(userLevel, _proxy.GetTLOId("tlo_userlevel"));
            Assert.Equal("TLO_UserLevel", _proxy.GetTLOName(userLevel));
            Assert.Equal((userLevel << 16) + 7, _proxy.GetTLOAttributeId(userLevel, 7));
        }

        [Fact]
        public void ObserverGetsTheValueAndItsChangesUntilStopped()
        {
            tAttributeFlags attributeFlags;
            tParamFlags paramFlags;
            int upperRange = 0x20007;
            _proxy.StartObserve(upperRange, eOnOfflineIdx.Offline, Observer, out attributeFlags, out paramFlags);
            WaitForCallback();
            Assert.Equal(new object[] { "20007=10" }, _observed.ToArray());

            _proxy.ValueMenuItemSetValue(upperRange, eOnOfflineIdx.Offline, 20.5, null);
            WaitForCallback();
            Assert.Equal("20007=20.5", _observed[_observed.Count - 1]);

            IAttributeValueBase value = _proxy.TriggerObserve(upperRange, eOnOfflineIdx.Offline, out attributeFlags, out paramFlags);
            Assert.Equal(20.5f, ((IAttrValueReal4)value).GetValue());
            Assert.Equal(tAttributeFlags.OPFLAG_COPIED | tAttributeFlags.OPFLAG_NORMALIZED, attributeFlags);

            _proxy.StopObserve(upperRange, eOnOfflineIdx.Offline, Observer);
            _observed.Clear();
            _proxy.ValueMenuItemSetValue(upperRange, eOnOfflineIdx.Offline, 30.0, null);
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
            _proxy.ValueMenuItemSetValue(0x20007, eOnOfflineIdx.Offline, 42.0, answer);
            WaitForCallback();
            // Out of its range (0..100): refused, the old value comes back and the frame is told.
            _proxy.ValueMenuItemSetValue(0x20007, eOnOfflineIdx.Offline, 200.0, answer);
            WaitForCallback();
            // Read-only: refused.
            _proxy.ValueMenuItemSetValue(0x10007, eOnOfflineIdx.Offline, 3.0, answer);
            WaitForCallback();
            Assert.Equal(new object[] { "42", "42", "1.25" }, answers.ToArray());
            Assert.Contains(_sdk.Calls.ToArray(), c => ((string)c).StartsWith("ErrorMessage"));

            short modified = _proxy.GetTLOId("TLO_DatasetModified");
            tAttributeFlags attributeFlags;
            tParamFlags paramFlags;
            Assert.True(((IAttrValueBoolean)_proxy.TriggerObserve(_proxy.GetTLOAttributeId(modified, 7), eOnOfflineIdx.Offline, out attributeFlags, out paramFlags)).GetValue());
        }

        [Fact]
        public void MenuScopeAndOnlineObserversReachTheFrame()
        {
            ArrayList scopes = ArrayList.Synchronized(new ArrayList());
            tChangeScopeCallback scope = delegate(eChangeScopeStatus status) { scopes.Add(status); };
            _proxy.AnyMenuItemEnterScope(100, eOnOfflineIdx.Offline, scope);
            _proxy.AnyMenuItemExitScope(100, eOnOfflineIdx.Offline, scope);
            _proxy.AnyMenuItemExitScope(100, eOnOfflineIdx.Offline, scope);
            Thread.Sleep(300);
            Assert.Equal(new object[] { eChangeScopeStatus.inScope, eChangeScopeStatus.outOfScope, eChangeScopeStatus.Error }, scopes.ToArray());

            // The first online observer asks the frame for the online connection, the last one ends it.
            tAttributeFlags attributeFlags;
            tParamFlags paramFlags;
            _proxy.StartObserve(0x10007, eOnOfflineIdx.Online, Observer, out attributeFlags, out paramFlags);
            WaitForCallback();
            Assert.Contains("RequestOnlineConnection:True", _sdk.Calls.ToArray());
            _observed.Clear();
            _proxy.OnConnectionStatusChange("bus", enumSDKConnectionState.SDKConnectionStateConnected);
            WaitForCallback();
            Assert.Equal("10007=1.25", _observed[_observed.Count - 1]);
            _proxy.OnConnectionStatusChange("bus", enumSDKConnectionState.SDKConnectionStateDisconnected);
            _proxy.StopObserve(0x10007, eOnOfflineIdx.Online, Observer);
            Thread.Sleep(300);
            Assert.Contains("RequestOnlineConnection:False", _sdk.Calls.ToArray());
        }
    }
}
