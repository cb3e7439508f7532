/*
 * Drives the NE107 status control end to end. Each test starts the server, registers a fresh
 * drivers directory with the catalog of ProxyChainTests, and hosts the control in a form through
 * DDSDKManager over a CDeviceDriver. It then watches the control's label, tooltip and picture, or
 * the message boxes raised for the module. Hosting runs inside SdkManagerTests.OnFrameThread, and
 * every wait pumps the message loop so that observer updates and timer ticks get to run. Dispose
 * disconnects the driver only if a test hosted the control, then stops the server and disposes the
 * chain.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DeviceModelManager;
using Galleza.SDKModule.NE107Control;
using Galleza.SDKModule.NE107Control.UserControl;
using SDKTYPELIBLib;
using SDKTYPELIBLib.Extension;
using XPComponent.DDSDK1Manager;
using Xunit;

namespace ZenbeFen.Tests
{
    /// <summary>
    /// The NE107 status control hosted by the SDK manager stand-in on the frame's thread, over
    /// the real driver through the proxy chain.
    /// </summary>
    public class NE107ControlTests : IDisposable
    {
        /// <summary>
        /// The id under which the control is added, which is also the caption of the message boxes
        /// raised for it; the second test finds them by it.
        /// </summary>
        private const string ModuleId = "NE107";
        /// <summary>
        /// Held so that its Dispose runs from this class's Dispose.
        /// </summary>
        private readonly ProxyChainTests _chain = new ProxyChainTests();
        private readonly Server _server = new Server();
        private readonly string _data;
        /// <summary>
        /// Set only by Host, so it stays null in a test that never hosts, which is why Dispose
        /// checks it.
        /// </summary>
        private DeviceDriver.CDeviceDriver _proxy;
        private DDSDKManager _manager;

        public NE107ControlTests()
        {
            // A failed start fails the test in the constructor, before any driver exists.
            Assert.True(_server.Start());
            _data = TestSettings.NewDriversDirectory();
            TestSettings.Write(Config.DmmRegistryKeyDriversDirectory, ProxyChainTests.Catalog);
        }

        public void Dispose()
        {
            if (_proxy != null)
            {
                _proxy.Disconnect();
            }
            _server.Stop();
            _chain.Dispose();
        }

        /// <summary>
        /// Hosts the control in the frame as the frame does: the manager over the driver, the
        /// module added to it, and the connection reported.
        /// </summary>
        private NE107ControlMain Host(Form frame)
        {
            // The order follows how the frame hosts a module: the driver is set on the manager
            // first, the control is placed in a shown form, and only then is the module added and
            // its online connection requested.
            _proxy = new DeviceDriver.CDeviceDriver();
            _manager = new DDSDKManager();
            _manager.SetDeviceDriver(_proxy, _data);
            NE107ControlMain module = new NE107ControlMain();
            frame.Controls.Add(module);
            frame.Show();
            _manager.AddModule(ModuleId, module, string.Empty);
            _manager.RequestOnlineConnection(ModuleId, true, null);
            return module;
        }

        private static void WaitFor(Func<bool> condition)
        {
            ProxyChainTests.WaitUntil(() =>
            {
                // Pumps the message loop on every poll, so work posted to this thread's Windows
                // Forms context runs while waiting.
                Application.DoEvents();
                return condition();
            });
        }

        private void Write(uint status)
        {
            // Looks up the status variable by name and writes the bit pattern through
            // ExecuteMenuObject with no menu; the write is asynchronous, so the wait ends only
            // once it reports success.
            ISDKDDObjectID id = _manager.GetObjectID(enumSDKAccessType.SDKAccessTypeRead, "extended_fld_device_status");
            SdkCompletedAsyncStatus done = new SdkCompletedAsyncStatus();
            _manager.DDProcessing.ExecuteMenuObject(null, id, status, done);
            WaitFor(() => done.Status == enumSDKAsyncStatus.SDKAsyncStatusSuccess);
        }

        /// <summary>The colour of the embedded picture of a classification.</summary>
        private static Color Picture(string classification)
        {
            // The reference colour is the top-left pixel of the big picture embedded in the
            // control's own assembly for that classification, so no file path is involved.
            using (Bitmap picture = new Bitmap(typeof(NE107ControlMain).Assembly.GetManifestResourceStream(
                "Galleza.SDKModule.NE107Control.UserControl." + classification + "Big.png")))
            {
                // Color is a value type, so the returned pixel outlives the bitmap disposed at the
                // end of the using block.
                return picture.GetPixel(0, 0);
            }
        }

        [Fact]
        public void ShowsTheCategoryPictureAndTheLabelAndHelpOfTheHighestIndicatorBit()
        {
            // Four levels up from the output directory is the folder that holds the stubs; the
            // sample description is copied in as TestDevice.xml, overwriting any copy from an
            // earlier run.
            string root = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", "..");
            File.Copy(Path.Combine(root, "stubs", "DDInterpreter", "SampleDevice.xml"),
                Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "HCF", "DDL", "Library", "TestDevice.xml"), true);
            SdkManagerTests.OnFrameThread(() =>
            {
                using (Form frame = new Form())
                {
                    // The hosted module's first child is the NE107Control, and Single requires it
                    // to hold exactly one label and one picture box.
                    NE107Control control = (NE107Control)Host(frame).Controls[0];
                    LabelControl label = control.Controls.OfType<LabelControl>().Single();
                    PictureBox picture = control.Controls.OfType<PictureBox>().Single();

                    // 0x08 and 0x10 are single bits, and the expectations show each one mapping to
                    // its own label, help text and picture.
                    Write(0x08);
                    // Waits because the label changes only when the observer update arrives; Trim
                    // drops any padding around the label text.
                    WaitFor(() => label.Text.Trim() == "Failure");
                    Assert.Equal("The output signal is invalid because of a malfunction.", label.ToolTip);
                    Assert.Equal(Picture("Failure"), ((Bitmap)picture.Image).GetPixel(0, 0));

                    Write(0x10);
                    WaitFor(() => label.Text.Trim() == "Out of specification");
                    Assert.Equal("The device works outside its specified range.", label.ToolTip);
                    Assert.Equal(Picture("OutOfSpecification"), ((Bitmap)picture.Image).GetPixel(0, 0));
                    // The module is destroyed inside the using block, while the form still exists.
                    _manager.DestroyModule(ModuleId);
                }
            });
        }

        [Fact]
        public void FrameIsToldWhichAttributeOfWhichObjectCannotBeObserved()
        {
            // The description of ProxyChainTests has no extended_fld_device_status.
            const string LabelsMessage = "Initialization of observer for attribute SDKStdAttributeObserverLabelsHintsMask of object extended_fld_device_status failed.";
            // Filled from the Windows Forms timer's Tick, which runs on this thread during
            // DoEvents, so a plain ArrayList is enough.
            ArrayList messages = new ArrayList();
            SdkManagerTests.OnFrameThread(() =>
            {
                using (Form frame = new Form())
                using (Timer closer = new Timer())
                {
                    // Reads and closes the frame's message boxes (captioned with the module id); one
                    // may be read more than once before it has closed.
                    closer.Interval = 50;
                    closer.Tick += delegate
                    {
                        // ToArray takes a snapshot of the matching forms first, because closing a
                        // box changes Application.OpenForms while it is being enumerated.
                        foreach (Form box in Application.OpenForms.Cast<Form>().Where(form => form.Text == ModuleId).ToArray())
                        {
                            // The box's text is read by reflection from its non-public msgbox_text
                            // instance field.
                            messages.Add(box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box));
                            box.Close();
                        }
                    };
                    closer.Start();
                    Host(frame);
                    // Waits for the labels and hints observer message in particular; other
                    // observers of the same object may report failures as well.
                    WaitFor(() => messages.Contains(LabelsMessage));
                }
            });
            // Every collected message, including repeats read before a box closed, must concern
            // the same missing object.
            Assert.All(messages.ToArray(), message => Assert.EndsWith(" of object extended_fld_device_status failed.", (string)message));
        }
    }
}
