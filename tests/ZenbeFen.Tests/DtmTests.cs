using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using CWGenericBase;
using DDFDTFrameWork;
using DeviceDriverAccess;
using DeviceModelManager;
using SDKTYPELIBLib;
using Types;
using XPComponent.DDSDK1Manager;
using Xunit;
using ZenbeFen.BaseDefinitions;
using ZenbeFen.Communication;
using ZenbeFen.Communication.Telralor;

namespace ZenbeFen.Tests
{
    /// <summary>
    /// The DTM. The licence server stand-in refuses every licence, so the frame's calls end at
    /// the licence check; behind it the tests call the DTM's own steps that the base takes once
    /// licensed, over the proxy chain and the sample device (stubs/DDInterpreter/SampleDevice.xml).
    /// </summary>
    public class DtmTests : IDisposable
    {
        private const string GuiProgId = "DTM.TELRALOR.SDKMODULE.EDDUI.ZENRELIX";
        private static readonly string SampleDevice = Path.Combine(AppDomain.CurrentDomain.BaseDirectory,
            "..", "..", "..", "..", "stubs", "DDInterpreter", "SampleDevice.xml");

        private readonly Dtm _dtm;
        private readonly ArrayList _events = ArrayList.Synchronized(new ArrayList());
        private ProxyChainTests _chain;
        private Server _server;

        /// <summary>
        /// The DTM with its steps behind the licence check at hand.
        /// </summary>
        private class Dtm : DDFDTFrameWorkMain
        {
            public FunctionInfo Functions()
            {
                FunctionInfo functions = new FunctionInfo();
                Assert.True(CalculateFunctions(ref functions));
                return functions;
            }

            public string ActiveXProgId(int functionId)
            {
                string progId = null;
                HandleIDtmActiveXInformation_GetActiveXProgId(string.Empty, functionId, ref progId);
                return progId;
            }

            public void Instantiate(DeviceTypeInfo deviceType)
            {
                Assert.True(InitDeviceType(deviceType));
            }
        }

        public DtmTests()
        {
            // Created on a frame thread without a message loop: the SDK manager calls back on pool
            // threads.
            SynchronizationContext context = SynchronizationContext.Current;
            SynchronizationContext.SetSynchronizationContext(null);
            _dtm = new Dtm();
            SynchronizationContext.SetSynchronizationContext(context);
            _dtm.Events.ErrorMessage += text => _events.Add("Error:" + text);
            _dtm.Events.UploadFinished += (id, successful) => _events.Add("Upload:" + id + ":" + successful);
            _dtm.Events.DownloadFinished += (id, successful) => _events.Add("Download:" + id + ":" + successful);
        }

        public void Dispose()
        {
            _dtm.Release();
            if (_server != null)
            {
                _server.Stop();
                _chain.Dispose();
            }
        }

        private static DeviceTypeInfo SampleDeviceType()
        {
            return new DeviceTypeInfo("", "", "", "", "", DTMACCESS.READONLY, "", DateTime.Now)
                .ForDeviceType("Sample Transmitter Rev 1", "Sample Vendor", "", 0x26, 0x1234, "DeviceDriverProxy");
        }

        /// <summary>
        /// Instantiates the DTM for the sample device as the base does once licensed: the driver
        /// proxy is loaded (the manager starts its host) and the DTM is configured.
        /// </summary>
        private void InstantiateForSampleDevice()
        {
            _chain = new ProxyChainTests();
            _server = new Server();
            Assert.True(_server.Start());
            File.Copy(SampleDevice, Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "HCF", "DDL", "Library", "TestDevice.xml"), true);
            _dtm.Instantiate(SampleDeviceType());
        }

        /// <summary>
        /// Runs the DTM's validation transactions against a channel with the device of a description.
        /// </summary>
        private static bool Validate(DDFDTFrameWorkComm comm, TelralorChannel channel)
        {
            TransactionQueue transactions = new TransactionQueue();
            ITransactionCallback callback = comm;
            Assert.True(comm.GetValidationTransactions(ref transactions, ref callback));
            Assert.Equal(1, transactions.Count);
            BaseTransactionInfo transaction = (BaseTransactionInfo)transactions.Dequeue();
            transaction.TBlock.Type = TRANSACTION_TYPE.TT_VALIDATION;
            channel.Transact(transaction);
            callback.OnTransactionResponse(transaction);
            return transaction.TBlock.BlockResult != BLOCK_RESULT.STATE_ERROR;
        }

        [Fact]
        public void LicenceIsRefusedAndTheCatalogueNamesTheDtmNotLicensed()
        {
            InformationInfo information = _dtm.GetInformation();
            // The DTM's name and version come from DTM-Configuration.xml beside it.
            Assert.Equal("DTM-TELRALOR", information.DeviceTypeName);
            Assert.Equal("1.00.00.00", information.Version);
            Assert.EndsWith("DTM-TELRALOR is not licensed",
                Assert.Single(information.DeviceTypes.Cast<DeviceTypeInfo>()).DeviceTypeName);
            Assert.Equal(new object[] { "Error:This DTM is not licensed: its device types cannot be used." }, _events.ToArray());

            // Every other operation of the frame is refused as well.
            Assert.False(_dtm.InitNew(SampleDeviceType()));
            Assert.Null(_dtm.GetFunctions());
            Assert.False(_dtm.InvokeFunctionRequest("1", (int)Functions.About, string.Empty));
            Assert.Null(_dtm.GetActiveXProgId(string.Empty, (int)Functions.Online));
            Assert.False(_dtm.Connect());
            Assert.False(_dtm.Upload("1"));
            Assert.Null(_dtm.DeviceDriver);
        }

        [Fact]
        public void FunctionsOpenTheEddUserInterfaceAndAboutInItsOwnContainer()
        {
            // The EDD user interface is ZENRELIX.
            Assert.Equal(GuiProgId, _dtm.GetGuiModuleHostProgID());
            FunctionInfo functions = _dtm.Functions();
            Assert.Equal(new[] { 1, 2, 3, 4, 20002 }, functions.Entries.Cast<FunctionEntry>().Select(f => f.Id));
            Assert.Equal(new[] { "Online parameterization", "Offline parameterization", "Observe", "Diagnosis", "About" },
                functions.Entries.Cast<FunctionEntry>().Select(f => f.Label));
            Assert.All(functions.Entries.Cast<FunctionEntry>().Take(4), f => Assert.Equal(GuiProgId, f.ProgId));
            Assert.Equal("RootMenu=offline_root_menu", functions.GetFunctionEntry((int)Functions.Offline).Initialization);
            Assert.Equal("ZenbeFen.AboutBox.CDTMHART_ZENRELIX_AboutBox", functions.GetFunctionEntry(20002).ProgId);

            Assert.Equal("CWGUICONTAINER.iDTMGUIContainer", _dtm.ActiveXProgId((int)Functions.Online));
            Assert.Equal("CWGC7SIMPLE.CWGC7SimpleCtrl.1", _dtm.ActiveXProgId(20002));
        }

        [Fact]
        public void ConfiguredDtmWritesTheHostLocaleThroughTheDriver()
        {
            string locale = Environment.GetEnvironmentVariable("LC_ALL");
            Environment.SetEnvironmentVariable("LC_ALL", "ja_JP.UTF-8");
            try
            {
                InstantiateForSampleDevice();
            }
            finally
            {
                Environment.SetEnvironmentVariable("LC_ALL", locale);
            }
            IDeviceDriver driver = _dtm.DeviceDriver;
            tAttributeFlags attributeFlags;
            tParamFlags paramFlags;
            IAttributeValueBase value = driver.TriggerObserve(driver.GetTLOAttributeId(driver.GetTLOId("TLO_LocaleId"), 7),
                eOnOfflineIdx.Offline, out attributeFlags, out paramFlags);
            // Japanese.
            Assert.Equal("1041", ((IAttrValueSingleValueBase)value).GetValueString());
        }

        [Fact]
        public void ConnectValidationAcceptsTheSampleDeviceAndRefusesAnotherDeviceType()
        {
            InstantiateForSampleDevice();
            DDFDTFrameWorkComm comm = (DDFDTFrameWorkComm)_dtm.CommModule;
            Assert.True(Validate(comm, new TelralorChannel(SampleDevice)));
            Assert.Empty(_events);

            string other = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".xml");
            File.WriteAllText(other, File.ReadAllText(SampleDevice).Replace("DeviceTypeId=\"0x1234\"", "DeviceTypeId=\"0x1235\""));
            Assert.False(Validate(comm, new TelralorChannel(other)));
            Assert.Contains("DeviceType Id: DTM expects=4660, read=4661", (string)_events[0]);

            // A revision-7 identity cut short is refused, not read beyond its end.
            TELRALORTransactionInfo shortIdentity = new TELRALORTransactionInfo("1", null, 0);
            shortIdentity.TBlock.Type = TRANSACTION_TYPE.TT_VALIDATION;
            shortIdentity.DataResponse = new byte[] { 254, 0x12, 0x34, 5, 7, 1, 0, 0, 0, 0, 0, 0 };
            comm.OnTransactionResponse(shortIdentity);
            Assert.Equal(BLOCK_RESULT.STATE_ERROR, shortIdentity.TBlock.BlockResult);
        }

        /// <summary>
        /// The connection state that the DTM's SDK manager last told its modules.
        /// </summary>
        private enumSDKConnectionState FrameConnectionState()
        {
            return (enumSDKConnectionState)typeof(DDSDKManager).GetField("_connectionState", BindingFlags.Instance | BindingFlags.NonPublic)
                .GetValue(_dtm.Components.GetComponent("SDKManager"));
        }

        /// <summary>
        /// Tells the driver that the frame has connected it to the device.
        /// </summary>
        private void ConnectDriver()
        {
            ((ISDKModule)_dtm.DeviceDriver).OnConnectionStatusChange("bus", enumSDKConnectionState.SDKConnectionStateConnected);
        }

        [Fact]
        public void UploadAndDownloadRunThroughTheDriverAndCancelEndsThem()
        {
            InstantiateForSampleDevice();
            DDFDTFrameWorkComm comm = (DDFDTFrameWorkComm)_dtm.CommModule;
            TransactionQueue transactions = new TransactionQueue();
            ITransactionCallback callback = comm;
            ConnectDriver();
            comm.GetUploadTransactions("up", ref transactions, ref callback);
            ProxyChainTests.WaitUntil(() => _events.Contains("Upload:up:True"));
            // Each transfer gives up the connection at its end.
            ConnectDriver();
            comm.GetDownloadTransactions("down", ref transactions, ref callback);
            ProxyChainTests.WaitUntil(() => _events.Contains("Download:down:True"));

            // Without a connection the upload waits for it; cancelled once the driver has asked the
            // frame for it (the driver's upload clears an earlier cancel), it is not reported, and
            // the next one is.
            ProxyChainTests.WaitUntil(() => FrameConnectionState() == enumSDKConnectionState.SDKConnectionStateDisconnected);
            comm.GetUploadTransactions("cancelled", ref transactions, ref callback);
            ProxyChainTests.WaitUntil(() => FrameConnectionState() == enumSDKConnectionState.SDKConnectionStateConnected);
            Assert.True(_dtm.CancelAction("cancelled"));
            Thread.Sleep(2000);
            ConnectDriver();
            comm.GetUploadTransactions("next", ref transactions, ref callback);
            ProxyChainTests.WaitUntil(() => _events.Contains("Upload:next:True"));
            Assert.DoesNotContain(_events.ToArray(), e => ((string)e).StartsWith("Upload:cancelled"));
            Assert.False(_dtm.CancelAction("next"));
        }
    }
}
