/*
 * Opens SDK modules through the manager's DD processing or OpenModule, with the frame's message
 * loop running on a dedicated STA thread, and then checks the windows and controls that result.
 * The constructor starts that thread, waits for the frame to be shown, and connects the manager to
 * the sample device in a temporary library folder. Dispose closes the frame, joins the thread and
 * deletes the folder. Every form access goes through OnFrame, which marshals onto the frame
 * thread. Asynchronous outcomes are polled with ProxyChainTests.WaitUntil until a status or window
 * state changes.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using DDFDTFrameWork;
using Galleza.SDKModule.NE107Control;
using SDKTYPELIBLib;
using SDKTYPELIBLib.Extension;
using XPComponent.DDSDK1Manager;
using Xunit;
using ZenbeFen.Frameworks.GenericUI.Commands;
using ZenbeFen.Frameworks.GenericUI.DtmBridge.GaldaVo.SdkLayer;
using ZenbeFen.Frameworks.GenericUI.Presentation;
using ZenbeFen.Frameworks.GenericUI.Presentation.DxControls.Controls;

namespace ZenbeFen.Tests
{
    /// <summary>
    /// SDK modules that the SDK manager stand-in opens by ProgId in windows of their own, on the
    /// frame's thread (a window thread under Xvfb, set up as in GenericUIPresentationTests), over the
    /// real driver (in-process) and the sample device description.
    /// </summary>
    [Collection("WinForms message loops")]
    public class SdkModuleWindowTests : IDisposable
    {
        /// <summary>
        /// A fresh folder for each test instance means runs never share a library; Dispose deletes
        /// it recursively.
        /// </summary>
        private readonly string _library = Path.Combine(Path.GetTempPath(), "wt14-library-" + Guid.NewGuid().ToString("N"));
        private readonly Thread _thread;
        /// <summary>
        /// _frame and _manager are assigned on the frame thread, and the constructor reads them
        /// only after waiting for the Shown signal.
        /// </summary>
        private Form _frame;
        private DDSDKManager _manager;

        public SdkModuleWindowTests()
        {
            // Constructs a WindowsFormsSynchronizationContext on the test thread; GC.KeepAlive
            // keeps the otherwise unused instance reachable until this point.
            GC.KeepAlive(new WindowsFormsSynchronizationContext());
            ManualResetEvent shown = new ManualResetEvent(false);
            _thread = new Thread(() =>
            {
                _frame = new Form { Text = "Frame" };
                // AutoInstall is off so that Application.Run does not replace the WindowContext
                // installed next; it is restored once the loop ends.
                WindowsFormsSynchronizationContext.AutoInstall = false;
                SynchronizationContext.SetSynchronizationContext(new GenericUIPresentationTests.WindowContext(_frame));
                // The manager is created on the frame thread, with the frame's context already
                // current.
                _manager = new DDSDKManager();
                _frame.Shown += delegate { shown.Set(); };
                Application.Run(_frame);
                WindowsFormsSynchronizationContext.AutoInstall = true;
            });
            // WinForms needs a single-threaded apartment for its message loop and for the
            // COM-based modules it hosts.
            _thread.SetApartmentState(ApartmentState.STA);
            _thread.Start();
            // Construction fails if the frame is not shown within 10 seconds.
            Assert.True(shown.WaitOne(10000));
            GenericUIBridgeTests.ConnectToSampleDevice(_manager, _library);
        }

        public void Dispose()
        {
            // Close runs on the frame thread and ends Application.Run. The join is capped at 5
            // seconds before the library folder is removed.
            OnFrame(() => _frame.Close());
            _thread.Join(5000);
            Directory.Delete(_library, true);
        }

        /// <summary>
        /// Control.Invoke blocks the caller until the delegate has run on the frame thread,
        /// rethrows its exception, and returns its result boxed, which is cast back to T.
        /// </summary>
        private T OnFrame<T>(Func<T> call) { return (T)_frame.Invoke(call); }

        private void OnFrame(Action call) { _frame.Invoke(call); }

        private Form Window(string title)
        {
            // Returns null when no open form has this title, and throws if more than one does.
            return OnFrame(() => Application.OpenForms.Cast<Form>().SingleOrDefault(f => f.Text == title));
        }

        /// <summary>Runs a menu entry's invoke data through DD processing, as the bridge's execute
        /// command does.</summary>
        private SdkCompletedAsyncStatus Execute(SdkMenuModuleInvokeData data)
        {
            SdkCompletedAsyncStatus status = new SdkCompletedAsyncStatus();
            // The menu object is resolved as online access to device_setup. The call does not wait
            // for the module, so callers poll the returned status.
            _manager.DDProcessing.ExecuteMenuObject(null, _manager.GetObjectID(enumSDKAccessType.sdkaccessOnlineDD, "device_setup"), data, status);
            return status;
        }

        [Fact]
        public void DtmsUserInterfaceOpensFromAMenuEntryInAWindowThatItsCloseCommandCloses()
        {
            // The DTM names its user interface (ZENRELIX) by ProgId.
            SynchronizationContext context = SynchronizationContext.Current;
            // The DTM is built with no synchronization context current, and the test thread's
            // context is then restored. Only its GUI module ProgId is needed, after which it is
            // released.
            SynchronizationContext.SetSynchronizationContext(null);
            DDFDTFrameWorkMain dtm = new DDFDTFrameWorkMain();
            SynchronizationContext.SetSynchronizationContext(context);
            string progId = dtm.GetGuiModuleHostProgID();
            dtm.Release();

            // Module Dtm, window title Setup, not modal; the menu settings travel as
            // pipe-separated key=value pairs.
            SdkCompletedAsyncStatus status = Execute(new SdkMenuModuleInvokeData("Dtm", "Setup", false, progId, "RootMenu=device_setup|AcessType=Online|GuiLayout=Standard"));
            ProxyChainTests.WaitUntil(() => status.Status == enumSDKAsyncStatus.SDKAsyncStatusSuccess);
            Form window = Window("Setup");
            // Single throws unless the window holds exactly one user interface control of this
            // type.
            DtmUserInterfaceBase userInterface = OnFrame(() => window.Controls.OfType<ZenbeFen.iDTM_TELRALOR_EddUI_ZENRELIX.DtmUserInterface>().Single());
            // The submenu is its root menu.
            ProxyChainTests.WaitUntil(() => OnFrame(() => GenericUIPresentationTests.All(userInterface.DisplayArea).Any(c => c.Text == "Polling address")));

            bool? succeeded = null;
            // The close command is created and run on the frame thread. Finished stores its
            // outcome for the check made after the window is disposed.
            OnFrame(() =>
            {
                IGuiCommand close = userInterface.DtmBridge.DtmCommandFactory.CreateDtmCloseUserInterfaceCommand();
                close.Finished += (sender, e) => succeeded = e.Succeeded;
                close.Execute();
            });
            ProxyChainTests.WaitUntil(() => OnFrame(() => window.IsDisposed));
            // Assert.True on a bool? fails for null as well, so a command that never finished
            // fails here too.
            Assert.True(succeeded);
            Assert.True(userInterface.IsDisposed);
        }

        [Fact]
        public void ModalWindowShowsTheModuleAloneAndDestroyModuleClosesIt()
        {
            // The true argument requests a modal window, and the empty string passes no menu
            // settings.
            SdkCompletedAsyncStatus status = Execute(new SdkMenuModuleInvokeData("Frame", "Status", true, NE107ControlMain.ProgId, string.Empty));
            // The window may not exist yet, so Visible is read only after the first lookup finds
            // it.
            ProxyChainTests.WaitUntil(() => Window("Status") != null && OnFrame(() => Window("Status").Visible));
            Form window = Window("Status");
            Assert.True(OnFrame(() => window.Modal));
            Assert.IsType<NE107ControlMain>(OnFrame(() => window.Controls.Cast<Control>().Single()));
            // A modal window's status completes when it is closed.
            Assert.Equal(SdkCompletedAsyncStatus.DefaultAsyncStatus, status.Status);

            // Destroying module Frame.1 must report AllowAlways. Only then does the status
            // complete with success and the window get disposed.
            Assert.Equal(enumSDKQueryDisconnectResult.SDKQueryDisconnectResultAllowAlways, _manager.DestroyModule("Frame.1"));
            ProxyChainTests.WaitUntil(() => status.Status == enumSDKAsyncStatus.SDKAsyncStatusSuccess);
            Assert.True(OnFrame(() => window.IsDisposed));
        }

        [Fact]
        public void OnlineProtectorStandsInForTheDisplayAreaWhileTheDeviceCannotBeReached()
        {
            // With the device unreachable, OpenModule still returns the user interface, but its
            // online connection cannot be made.
            _manager.DeviceReachable = false;
            DtmUserInterfaceBase userInterface = (DtmUserInterfaceBase)OnFrame(() => _manager.OpenModule("Dtm",
                "DTM.TELRALOR.SDKMODULE.EDDUI.ZENRELIX", "RootMenu=_DA_ROOT_MENU|AcessType=Online|GuiLayout=Standard", "Online", false));
            // The protector counts as shown only when the single GuiPictureBox is visible and
            // holds an image; both reads run on the frame thread.
            Func<bool> protecting = () => OnFrame(() => userInterface.Controls.OfType<GuiPictureBox>().Single().Visible
                && userInterface.Controls.OfType<GuiPictureBox>().Single().Image != null);
            ProxyChainTests.WaitUntil(protecting);
            // The driver's own request for the connection (its online observers) fails meanwhile.
            Thread.Sleep(500);
            // After the wait, the protector must still be shown.
            Assert.True(protecting());

            _manager.DeviceReachable = true;
            // Once the device is reachable, a new online request from Frame lets the connection
            // succeed, and the picture box must hide or lose its image.
            _manager.RequestOnlineConnection("Frame", true, null);
            ProxyChainTests.WaitUntil(() => !protecting());
            // Destroys the module before Dispose closes the frame.
            _manager.DestroyModule("Dtm");
        }

        [Fact]
        public void MenuEntryOfAProgIdThatNoAssemblyHoldsFails()
        {
            // No assembly holds this ProgId, so the status must end as Failed and no window titled
            // Nothing may open.
            SdkCompletedAsyncStatus status = Execute(new SdkMenuModuleInvokeData("Frame", "Nothing", false, "NO.SUCH.SDKMODULE", string.Empty));
            ProxyChainTests.WaitUntil(() => status.Status == enumSDKAsyncStatus.SDKAsyncStatusFailed);
            Assert.Null(Window("Nothing"));
        }
    }
}
