using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using DeviceDriverAccess;
using Types;
using XPComponent.DDSDK1Manager;
using Xunit;
using ZenbeFen.Frameworks.GenericUI.DtmBridge;
using ZenbeFen.Frameworks.GenericUI.DtmBridge.GaldaVo;
using ZenbeFen.Frameworks.GenericUI.Presentation;
using ZenbeFen.Frameworks.GenericUI.Presentation.DxControls;
using ZenbeFen.Frameworks.GenericUI.Presentation.DxControls.Controls;

namespace ZenbeFen.Tests
{
    /// <summary>
    /// The EDD user interface (004/008 controls on the DevExpress stand-in) in a window under Xvfb,
    /// hosted by the SDK manager stand-in over the real driver (020, in-process) and the sample
    /// device description.
    /// </summary>
    [Collection("WinForms message loops")]
    public class GenericUIPresentationTests : IDisposable
    {
        private class UserInterface : DtmUserInterfaceControl
        {
            protected override IDtmBridge CreateDtmBridge() { return new Bridge(this); }
        }

        private class Bridge : SdkDtmBridge
        {
            public Bridge(IDtmUserInterface userInterface) : base(userInterface) { }
        }

        /// <summary>
        /// Posts to the window's own thread. Mono's WindowsFormsSynchronizationContext posts to one
        /// control of the process, made on the thread that first made such a context, so the
        /// window's thread makes none: the other tests' contexts post to the tests' thread.
        /// </summary>
        private class WindowContext : SynchronizationContext
        {
            private readonly Control _window;

            public WindowContext(Control window)
            {
                _window = window;
                Assert.NotEqual(IntPtr.Zero, window.Handle);
            }

            public override void Post(SendOrPostCallback d, object state) { _window.BeginInvoke(d, state); }

            public override void Send(SendOrPostCallback d, object state) { _window.Invoke(d, state); }
        }

        private readonly string _library = Path.Combine(Path.GetTempPath(), "wt13-library-" + Guid.NewGuid().ToString("N"));
        private readonly DDSDKManager _manager;
        private readonly IDeviceDriver _driver;
        private readonly Thread _thread;
        private Form _form;
        private UserInterface _userInterface;

        public GenericUIPresentationTests()
        {
            // The manager shows the frame's error messages (a refused write's) where it was made:
            // here they are held, as a message box that nobody closes would stop the tests.
            SynchronizationContext previous = SynchronizationContext.Current;
            SynchronizationContext.SetSynchronizationContext(new GenericUILogicTests.FrameContext { Hold = true });
            _manager = new DDSDKManager();
            SynchronizationContext.SetSynchronizationContext(previous);
            _driver = GenericUIBridgeTests.ConnectToSampleDevice(_manager, _library);
            GC.KeepAlive(new WindowsFormsSynchronizationContext());
            ManualResetEvent shown = new ManualResetEvent(false);
            _thread = new Thread(() =>
            {
                _form = new Form { Width = 700, Height = 520, Text = "EDD user interface" };
                WindowsFormsSynchronizationContext.AutoInstall = false;
                SynchronizationContext.SetSynchronizationContext(new WindowContext(_form));
                _userInterface = new UserInterface { Dock = DockStyle.Fill };
                _form.Controls.Add(_userInterface);
                _form.Shown += delegate { shown.Set(); };
                Application.Run(_form);
                WindowsFormsSynchronizationContext.AutoInstall = true;
            });
            _thread.SetApartmentState(ApartmentState.STA);
            _thread.Start();
            Assert.True(shown.WaitOne(10000));
        }

        public void Dispose()
        {
            OnUi(() => _form.Close());
            _thread.Join(5000);
            Directory.Delete(_library, true);
        }

        /// <summary>The device's (online) value of a variable, as the driver reads it.</summary>
        private double DeviceValue(string name)
        {
            tAttributeFlags attributeFlags;
            tParamFlags paramFlags;
            IAttributeValueBase value = _driver.TriggerObserve(_driver.GetTLOAttributeId(_driver.GetTLOId(name), 7), eOnOfflineIdx.Online, out attributeFlags, out paramFlags);
            return Convert.ToDouble(((IAttrValueSingleValueBase)value).GetValueString(), System.Globalization.CultureInfo.InvariantCulture);
        }

        private T OnUi<T>(Func<T> call) { return (T)_form.Invoke(call); }

        private void OnUi(Action call) { _form.Invoke(call); }

        private static IEnumerable<Control> All(Control control)
        {
            return control.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c)));
        }

        /// <summary>The row of the display area whose label has the given text: label, editor, unit and status icon.</summary>
        private Control[] Row(string label)
        {
            Control labelControl = All(_userInterface.DisplayArea).FirstOrDefault(c => c is GuiLabel && c.Text == label && c.Parent is System.Windows.Forms.TableLayoutPanel);
            if (labelControl == null)
            {
                return null;
            }
            System.Windows.Forms.TableLayoutPanel table = (System.Windows.Forms.TableLayoutPanel)labelControl.Parent;
            int row = table.GetRow(labelControl);
            return Enumerable.Range(0, 6).Select(column => table.GetControlFromPosition(column, row)).ToArray();
        }

        private static void Type(GuiEditorTextBox editor, string text)
        {
            TextBox box = All(editor).OfType<TextBox>().Single();
            box.Focus();
            box.Text = text;
            typeof(Control).GetMethod("OnKeyDown", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(box, new object[] { new KeyEventArgs(Keys.Enter) });
        }

        [Fact]
        public void DisplayAreaShowsTheRootMenuWritesATypedValueAndTakesBackARefusedOne()
        {
            _manager.AddModule("EddUserInterface", (SDKTYPELIBLib.ISDKModule)_userInterface.DtmBridge, "RootMenu=_DA_ROOT_MENU|AcessType=Online");
            // The device is the process's one sample device; other tests may have written it before.
            string shown = DeviceValue("UPPER_RANGE").ToString(System.Globalization.CultureInfo.InvariantCulture);
            ProxyChainTests.WaitUntil(() => OnUi(() => { Control[] r = Row("Upper range value"); return r != null && r[3] is GuiEditorTextBox && (string)((GuiEditorTextBox)r[3]).Value == shown && r[4].Text == "bar"; }));
            Assert.True(OnUi(() => Row("Damping") != null && Row("Message") != null));

            string typed = shown == "42.5" ? "43.5" : "42.5";
            OnUi(() => Type((GuiEditorTextBox)Row("Upper range value")[3], typed));
            ProxyChainTests.WaitUntil(() => DeviceValue("UPPER_RANGE") == double.Parse(typed, System.Globalization.CultureInfo.InvariantCulture));

            // A value above the variable's maximum (100) is refused by the device: the old value comes back.
            OnUi(() => Type((GuiEditorTextBox)Row("Upper range value")[3], "500"));
            ProxyChainTests.WaitUntil(() => OnUi(() => (string)((GuiEditorTextBox)Row("Upper range value")[3]).Value == typed));
            Assert.Equal(double.Parse(typed, System.Globalization.CultureInfo.InvariantCulture), DeviceValue("UPPER_RANGE"));
        }
        /// <summary>Whether the control, drawn into a bitmap, shows a pixel of the colour.</summary>
        private static bool Draws(Control control, System.Drawing.Color color)
        {
            using (System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(control.Width, control.Height))
            {
                control.DrawToBitmap(bitmap, new System.Drawing.Rectangle(System.Drawing.Point.Empty, control.Size));
                for (int x = 0; x < bitmap.Width; x++)
                {
                    for (int y = 0; y < bitmap.Height; y++)
                    {
                        if (bitmap.GetPixel(x, y).ToArgb() == color.ToArgb())
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        [Fact]
        public void ChartAndGraphDrawTheirSourcesAndWaveFormsAndTheLegendButtonOpensTheLegend()
        {
            _manager.AddModule("EddUserInterface", (SDKTYPELIBLib.ISDKModule)_userInterface.DtmBridge, "RootMenu=calibration|AcessType=Online");
            Func<EddChartControl> chart = () => All(_userInterface.DisplayArea).OfType<EddChartControl>().FirstOrDefault();
            Func<EddGraphControl> graph = () => All(_userInterface.DisplayArea).OfType<EddGraphControl>().FirstOrDefault();
            // The chart's sources are its variables (first colour royal blue, second firebrick); the graph's lines are its waveforms.
            ProxyChainTests.WaitUntil(() => OnUi(() => chart() != null && chart().Data != null && chart().Data.Label == "Process values"
                && string.Join("|", chart().Data.Sources.Select(s => s.Label)) == "Primary value|Loop current"
                && Draws(chart(), System.Drawing.Color.RoyalBlue) && Draws(chart(), System.Drawing.Color.Firebrick)));
            ProxyChainTests.WaitUntil(() => OnUi(() => graph() != null && graph().Data != null && graph().Data.Label == "Calibration curve"
                && string.Join("|", graph().Data.WaveForms.Select(w => w.Label)) == "Output|Upper limit"
                && Draws(graph(), System.Drawing.Color.RoyalBlue) && Draws(graph(), System.Drawing.Color.Firebrick)));

            // The legend button opens the legend form in the display area: a row per source.
            // A click on the button (which takes no focus, so PerformClick would not reach it).
            OnUi(() => typeof(Control).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(chart().LegendButton, new object[] { EventArgs.Empty }));
            ProxyChainTests.WaitUntil(() => OnUi(() =>
            {
                EddLegendForm legend = All(_userInterface).OfType<EddLegendForm>().FirstOrDefault();
                return legend != null && legend.Visible && !chart().LegendButton.Enabled
                    && new[] { "Primary value", "Loop current" }.All(label => All(legend).Any(c => c is GuiLabel && c.Text == label));
            }));
        }

        [Fact]
        public void GridShowsItsVectorsAndACellEditReachesTheDevice()
        {
            _manager.AddModule("EddUserInterface", (SDKTYPELIBLib.ISDKModule)_userInterface.DtmBridge, "RootMenu=calibration|AcessType=Online");
            Func<GuiGrid> grid = () => All(_userInterface.DisplayArea).OfType<GuiGrid>().FirstOrDefault();
            string input2 = DeviceValue("CAL_INPUT_2").ToString(System.Globalization.CultureInfo.InvariantCulture);
            // The vectors are the columns, captioned with their labels; the cells show the values of their variables.
            ProxyChainTests.WaitUntil(() => OnUi(() => grid() != null && grid().Columns.Count == 2 && grid().Nodes.Count == 2
                && grid().Columns[0].Caption == "Input" && grid().Columns[1].Caption == "Output"
                && Equals(grid().Nodes[1][0], input2) && Equals(grid().Nodes[1][1], "20")));

            string typed = input2 == "12.5" ? "13.5" : "12.5";
            OnUi(() =>
            {
                GuiGrid g = grid();
                g.FocusedNode = g.Nodes[1];
                g.FocusedColumn = g.Columns[0];
                g.ShowEditor();
                All(g).OfType<GuiGridPopupContainerEditor>().Single().ShowPopup();
                Type(All(_form).OfType<EddPopupVariableEditor>().Single().Controls.Cast<Control>().SelectMany(All).OfType<GuiEditorTextBox>().Single(), typed);
            });
            ProxyChainTests.WaitUntil(() => DeviceValue("CAL_INPUT_2") == double.Parse(typed, System.Globalization.CultureInfo.InvariantCulture));
            ProxyChainTests.WaitUntil(() => OnUi(() => Equals(grid().Nodes[1][0], typed)));
        }

        [Fact]
        public void TabControlSwitchesPagesOnAKeyAndKeepsThePageWhenSelectingIsCancelled()
        {
            List<string> events = new List<string>();
            GuiTabControl tabs = OnUi(() =>
            {
                GuiTabControl control = new GuiTabControl { Dock = DockStyle.Fill };
                foreach (string text in new[] { "First", "Second" })
                {
                    GuiTabPage page = new GuiTabPage { Text = text };
                    page.Controls.Add(new Label { Text = text + " page" });
                    control.TabPages.Add(page);
                }
                control.Deselecting += (s, e) => events.Add("Deselecting " + ((Control)e.TabPage).Text);
                control.Selecting += (s, e) => { events.Add("Selecting " + ((Control)e.TabPage).Text + " " + e.TabPageIndex); e.Cancel = ((Control)e.TabPage).Text == "First"; };
                control.Deselected += (s, e) => events.Add("Deselected " + ((Control)e.TabPage).Text);
                control.Selected += (s, e) => events.Add("Selected " + ((Control)e.TabPage).Text + " " + e.TabPageIndex);
                _userInterface.Visible = false;
                _form.Controls.Add(control);
                return control;
            });
            Action<Keys> press = key => OnUi(() => typeof(Control).GetMethod("OnKeyDown", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(tabs, new object[] { new KeyEventArgs(key) }));
            Assert.Equal(0, OnUi(() => tabs.SelectedIndex));

            press(Keys.Right);
            Assert.Equal(new[] { "Deselecting First", "Selecting Second 1", "Deselected First", "Selected Second 1" }, events);
            Assert.True(OnUi(() => tabs.SelectedIndex == 1 && tabs.TabPages[1].Visible && !tabs.TabPages[0].Visible));

            // The handler cancels selecting the first page: the second stays.
            events.Clear();
            press(Keys.Left);
            Assert.Equal(new[] { "Deselecting Second", "Selecting First 0" }, events);
            Assert.True(OnUi(() => tabs.SelectedIndex == 1 && tabs.TabPages[1].Visible && !tabs.TabPages[0].Visible));
        }
    }
}
