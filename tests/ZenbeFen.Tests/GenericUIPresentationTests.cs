using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using DeviceDriverAccess;
using Types;
using XPComponent.DDSDK1Manager;
using Xunit;
using ZenbeFen.Frameworks.GenericUI.DtmBridge;
using ZenbeFen.Frameworks.GenericUI.DtmBridge.GaldaVo;
using ZenbeFen.Frameworks.GenericUI.EddDataTypes;
using ZenbeFen.Frameworks.GenericUI.Logic.EddEntities;
using ZenbeFen.Frameworks.GenericUI.Presentation;
using ZenbeFen.Frameworks.GenericUI.Presentation.DxControls;
using ZenbeFen.Frameworks.GenericUI.Presentation.DxControls.Controls;

namespace ZenbeFen.Tests
{
    /// <summary>
    /// The EDD user interface (the presentation layer's controls on the DevExpress stand-in) in a
    /// window under Xvfb, hosted by the SDK manager stand-in over the real driver (in-process) and
    /// the sample device description.
    /// </summary>
    [Collection("WinForms message loops")]
    public class GenericUIPresentationTests : IDisposable
    {
        /// <summary>The UI plug-ins (CALVANEX, VZL_ME_001, PRE_ME_001 old line; PF_ME_002, ZENRELIX
        /// new line) by the ProgIds that hosts know.</summary>
        private static readonly string[] PlugInProgIds =
        {
            "iDTM.TELRALOR.SDKMODULE.EDDUI.CALVANEX", "DTM.TELRALOR.SDKMODULE.EDDUI.VZL_ME_001", "iDTM.TELRALOR.SDKMODULE.EDDUI.PRE_ME_001",
            "DTM.TELRALOR.SDKMODULE.EDDUI.PF_ME_002", "DTM.TELRALOR.SDKMODULE.EDDUI.ZENRELIX"
        };

        private const string InitString = "RootMenu=_DA_ROOT_MENU|GuiLayout=Standard|AcessType=Online";

        /// <summary>
        /// Posts to the window's own thread. Mono's WindowsFormsSynchronizationContext posts to one
        /// control of the process, made on the thread that first made such a context, so the
        /// window's thread makes none: the other tests' contexts post to the tests' thread.
        /// </summary>
        internal class WindowContext : SynchronizationContext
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
        private Thread _thread;
        private Form _form;
        private DtmUserInterfaceBase _userInterface;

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
        }

        public void Dispose()
        {
            Close();
            Directory.Delete(_library, true);
        }

        /// <summary>The UI plug-in's class: the one of the plug-in assemblies with that ProgId.</summary>
        private static Type PlugIn(string progId)
        {
            return Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory, "ZenbeFen.iDTM_TELRALOR_EddUI_*.dll").Select(Assembly.LoadFrom)
                .SelectMany(a => a.GetTypes()).Single(t => t.GetCustomAttributes(typeof(ProgIdAttribute), false).Cast<ProgIdAttribute>().Any(a => a.Value == progId));
        }

        /// <summary>
        /// Shows the plug-in in a window on a thread of its own and lets the SDK manager host it;
        /// returns once its bridge is initialized.
        /// </summary>
        private void Host(string progId, string initialization = InitString)
        {
            ManualResetEvent shown = new ManualResetEvent(false), initialized = new ManualResetEvent(false);
            _thread = new Thread(() =>
            {
                _form = new Form { Width = 700, Height = 520, Text = progId };
                WindowsFormsSynchronizationContext.AutoInstall = false;
                SynchronizationContext.SetSynchronizationContext(new WindowContext(_form));
                _userInterface = (DtmUserInterfaceBase)Activator.CreateInstance(PlugIn(progId));
                _userInterface.Dock = DockStyle.Fill;
                _userInterface.GetDtmBridge().Initialized += delegate { initialized.Set(); };
                _form.Controls.Add(_userInterface);
                _form.Shown += delegate { shown.Set(); };
                Application.Run(_form);
                WindowsFormsSynchronizationContext.AutoInstall = true;
            });
            _thread.SetApartmentState(ApartmentState.STA);
            _thread.Start();
            Assert.True(shown.WaitOne(10000));
            _manager.AddModule(progId, (SDKTYPELIBLib.ISDKModule)_userInterface, initialization);
            Assert.True(initialized.WaitOne(10000), progId);
        }

        private void Close()
        {
            if (_form != null)
            {
                OnUi(() => _form.Close());
                _thread.Join(5000);
                _form = null;
            }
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

        internal static IEnumerable<Control> All(Control control)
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

        /// <summary>
        /// The state of the variable that the editor edits: a value typed while the last write is
        /// still to be confirmed (Accepted) is not taken.
        /// </summary>
        private static EddEntityState EntityState(GuiVariableValueEditor editor)
        {
            object component = ((Delegate)typeof(GuiVariableValueEditor).GetField("AcceptValueChanges", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(editor)).Target;
            return ((EddVariable)component.GetType().GetProperty("Entity", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(component)).EntityState;
        }

        [Fact]
        public void EachPlugInIsFoundByItsProgIdAndShowsTheInitStringsRootMenuAndTheDevicesNameAndVendor()
        {
            Assert.NotEmpty(_manager.DtmDescription);
            Assert.NotEmpty(_manager.Manufacturer);
            foreach (string progId in PlugInProgIds)
            {
                Host(progId);
                Assert.Equal("_DA_ROOT_MENU", OnUi(() => _userInterface.DtmRootMenuManager.RootMenuItem.MenuItem.EntityRef.EntityName));
                ProxyChainTests.WaitUntil(() => OnUi(() => Row("Damping") != null));
                // The window comes to rest (a layout that asks for another one never lets it paint).
                ManualResetEvent idle = new ManualResetEvent(false);
                EventHandler onIdle = delegate { idle.Set(); };
                OnUi(() => Application.Idle += onIdle);
                Assert.True(idle.WaitOne(5000), progId);
                OnUi(() => Application.Idle -= onIdle);
                string[] identification = OnUi(() => All(_userInterface.IdentificationArea).OfType<EddStaticText>().Select(t => t.Text).ToArray());
                Assert.Equal(new[] { _manager.DtmDescription, _manager.Manufacturer }, identification);
                // Each text has its room on screen: inside its panel and as wide as it is written.
                Assert.True(OnUi(() => All(_userInterface.IdentificationArea).OfType<EddStaticText>().All(t => t.Parent.ClientRectangle.Contains(t.Bounds) && t.Width >= TextRenderer.MeasureText(t.Text, t.Font).Width)), progId);
                Close();
            }
        }

        [Fact]
        public void DisplayAreaShowsTheRootMenuWritesATypedValueAndShowsAnOutOfRangeOneAsSuch()
        {
            Host("DTM.TELRALOR.SDKMODULE.EDDUI.ZENRELIX");
            // The device is the process's one sample device; other tests may have written it before.
            string shown = DeviceValue("UPPER_RANGE").ToString(System.Globalization.CultureInfo.InvariantCulture);
            ProxyChainTests.WaitUntil(() => OnUi(() => { Control[] r = Row("Upper range value"); return r != null && r[3] is GuiEditorTextBox && (string)((GuiEditorTextBox)r[3]).Value == shown && r[4].Text == "bar"; }));
            Assert.True(OnUi(() => Row("Damping") != null && Row("Message") != null));

            string typed = shown == "42.5" ? "43.5" : "42.5";
            OnUi(() => Type((GuiEditorTextBox)Row("Upper range value")[3], typed));
            ProxyChainTests.WaitUntil(() => DeviceValue("UPPER_RANGE") == double.Parse(typed, System.Globalization.CultureInfo.InvariantCulture)
                && OnUi(() => EntityState((GuiEditorTextBox)Row("Upper range value")[3])) == EddEntityState.Ok);

            // A value above the variable's maximum (100) is refused: the row keeps it and shows the
            // out-of-range state with the variable's range; the device keeps its value.
            OnUi(() => Type((GuiEditorTextBox)Row("Upper range value")[3], "500"));
            ProxyChainTests.WaitUntil(() => OnUi(() => (string)((GuiEditorTextBox)Row("Upper range value")[3]).Value == "500"
                && ((GuiPictureBox)Row("Upper range value")[2]).ToolTip == "The value is out of range." + Environment.NewLine + "Valid range: [0..100]"));
            Assert.Equal(double.Parse(typed, System.Globalization.CultureInfo.InvariantCulture), DeviceValue("UPPER_RANGE"));
        }

        [Fact]
        public void AnEnumeratedRowShowsItsLabelsInAComboAndWritesTheChosenOnesValue()
        {
            Host("DTM.TELRALOR.SDKMODULE.EDDUI.ZENRELIX");
            ProxyChainTests.WaitUntil(() => OnUi(() => { Control[] r = Row("Transfer function"); return r != null && r[3] is GuiEditorComboBox; }));
            ComboBox combo = OnUi(() => All(Row("Transfer function")[3]).OfType<ComboBox>().Single());
            Assert.Equal(new[] { "Linear", "Square root" }, OnUi(() => combo.Items.Cast<object>().Select(i => i.ToString()).ToArray()));
            int chosen = DeviceValue("TRANSFER_FUNCTION") == 0 ? 1 : 0;
            OnUi(() => { combo.Focus(); combo.SelectedIndex = chosen; });
            ProxyChainTests.WaitUntil(() => DeviceValue("TRANSFER_FUNCTION") == chosen && OnUi(() => Convert.ToInt32(((GuiEditorComboBox)Row("Transfer function")[3]).Value) == chosen && combo.SelectedIndex == chosen));
        }

        /// <summary>The shown method dialog; null while none is shown.</summary>
        private static EddMetodForm MethodForm()
        {
            return Application.OpenForms.OfType<EddMetodForm>().FirstOrDefault(f => f.Visible);
        }

        /// <summary>A control of the shown method dialog: prompt, OK or Abort button.</summary>
        private static Control MethodFormControl(string field)
        {
            return (Control)typeof(EddMetodForm).GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(MethodForm());
        }

        private void RunMethodUntilItsPrompt(string prompt)
        {
            OnUi(() => All(_userInterface.DisplayArea).OfType<EddMethodButton>().Single(b => b.Text == "Zero trim").PerformClick());
            ProxyChainTests.WaitUntil(() => OnUi(() => MethodForm() != null && MethodFormControl("_MethodPromptMessage").Text == prompt));
        }

        private void WaitForTheMethodsEnd()
        {
            ProxyChainTests.WaitUntil(() => OnUi(() => MethodForm() == null) && DeviceValue("__DDC_ADDONS.0.__DDC__METHODGUI_METHODSTATUS_ENUM") == 8);
        }

        [Fact]
        public void MethodItemOpensTheMethodDialogWithItsPromptsUntilOkOrAbortEndsIt()
        {
            Host("DTM.TELRALOR.SDKMODULE.EDDUI.ZENRELIX");
            ProxyChainTests.WaitUntil(() => OnUi(() => All(_userInterface.DisplayArea).OfType<EddMethodButton>().Any(b => b.Text == "Zero trim")));
            // The method is a button of the menu, not a variable row.
            Assert.Null(OnUi(() => Row("Zero trim")));

            // OK goes on to the next prompt; OK on the last one ends the method and closes the dialog.
            RunMethodUntilItsPrompt("Apply the process pressure for zero.");
            OnUi(() => ((Button)MethodFormControl("_MethodDialogButton")).PerformClick());
            ProxyChainTests.WaitUntil(() => OnUi(() => MethodForm() != null && MethodFormControl("_MethodPromptMessage").Text == "Zero trim done."));
            OnUi(() => ((Button)MethodFormControl("_MethodDialogButton")).PerformClick());
            WaitForTheMethodsEnd();

            // Abort ends the method at its first prompt.
            RunMethodUntilItsPrompt("Apply the process pressure for zero.");
            OnUi(() => ((Button)MethodFormControl("_MethodAbortButton")).PerformClick());
            WaitForTheMethodsEnd();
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
            Host("DTM.TELRALOR.SDKMODULE.EDDUI.ZENRELIX", "RootMenu=calibration|AcessType=Online");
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
            Host("DTM.TELRALOR.SDKMODULE.EDDUI.ZENRELIX", "RootMenu=calibration|AcessType=Online");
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
            Host("DTM.TELRALOR.SDKMODULE.EDDUI.ZENRELIX");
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
