/*
 * Tests the EDD user interface's logic layer (menus, variables, the menu manager, the icon
 * manager, the action area and the interaction manager) over a bridge attached to DDSDKManager and
 * the real driver. The constructor builds a temporary library holding the sample description and a
 * copy of the shipped GUI configuration whose control factory is switched to the local
 * ControlFactory. It creates the manager while a FrameContext is current, then adds the bridge as
 * a module and waits for Initialized. Menu and UpperRange build entities on the user interface's
 * thread and record every completed state transition in _transitions as "signal>state". The tests
 * then drive enter, edit, cancel and click, and compare the recorded transitions or probe the
 * driver's menu scope with ExitMenu.
 */
using System;
using System.Collections;
using System.Drawing;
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
using ZenbeFen.Frameworks.GenericUI.DtmBridge;
using ZenbeFen.Frameworks.GenericUI.DtmBridge.GaldaVo;
using ZenbeFen.Frameworks.GenericUI.EddDataTypes;
using ZenbeFen.Frameworks.GenericUI.Logic.Components;
using ZenbeFen.Frameworks.GenericUI.Logic.Controls;
using ZenbeFen.Frameworks.GenericUI.Logic.EddEntities;
using ZenbeFen.Frameworks.GenericUI.Presentation;
using ZenbeFen.Frameworks.GenericUI.Presentation.Controls;

namespace ZenbeFen.Tests
{
    /// <summary>
    /// The EDD user interface's logic layer over a bridge hosted by the SDK manager
    /// stand-in and the real driver (in-process) with the sample device description.
    /// </summary>
    public class GenericUILogicTests : IDisposable
    {
        private class Bridge : SdkDtmBridge
        {
            public Bridge(IDtmUserInterface userInterface) : base(userInterface) { }
        }

        /// <summary>The presentation layer's control factory, as the configuration names it: it makes buttons.</summary>
        public class ControlFactory : IGuiControlFactory
        {
            /// <summary>
            /// Only buttons can be made; every other factory method throws, so a test that reaches
            /// another control fails with NotSupportedException instead of building it.
            /// </summary>
            public IGuiButton CreateButton() { return new Button(); }
            public IEddMethodForm CreateEddMethodForm() { throw new NotSupportedException(); }
            public IEddEditDisplayForm CreateEddEditDisplayForm() { throw new NotSupportedException(); }
            public IGuiLabel CreateLabel() { throw new NotSupportedException(); }
            public IGuiPictureBox CreatePictureBox() { throw new NotSupportedException(); }
            public IEddVariableTextValueEditor CreateEddTextBox() { throw new NotSupportedException(); }
            public IEddVariableBitEnumeratedValueEditor CreateEddCheckListBox() { throw new NotSupportedException(); }
            public IEddVariableEnumeratedValueEditor CreateEddComboBox() { throw new NotSupportedException(); }
            public IEddVariableUnknownValuePresenter CreateEddUnknownValuePresenter() { throw new NotSupportedException(); }
            public IEddVariableValueEditorPlugin CreateEddVariableValueEditorPlugin() { throw new NotSupportedException(); }
            public IEddMenuControl CreateEddMenuPanel() { throw new NotSupportedException(); }
            public IEddMenuButton CreateEddMenuButton() { throw new NotSupportedException(); }
            public IEddMethodButton CreateEddMethodButton() { throw new NotSupportedException(); }
            public IEddImagePictureBox CreateEddImagePictureBox() { throw new NotSupportedException(); }
            public IEddStaticText CreateEddStaticText() { throw new NotSupportedException(); }
            public IEddGridControl CreateEddGrid() { throw new NotSupportedException(); }
            public IGuiControl CreateEddChart(IDtmBridge dtmBridge) { throw new NotSupportedException(); }
            public IGuiControl CreateEddGraph(IDtmBridge dtmBridge) { throw new NotSupportedException(); }
        }

        /// <summary>
        /// A plain property bag whose handle always counts as created and never disposed. Only
        /// Click keeps its handlers; the other events discard theirs.
        /// </summary>
        private class Button : IGuiButton
        {
            public string Name { get; set; }
            public bool Enabled { get; set; }
            public bool Visible { get; set; }
            public string Text { get; set; }
            public bool AutoSize { get; set; }
            public bool IsHandleCreated { get { return true; } }
            public bool IsDisposed { get { return false; } }
            public event EventHandler Click;
            public event EventHandler EnabledChanged { add { } remove { } }
            public event EventHandler VisibleChanged { add { } remove { } }
            public event EventHandler TextChanged { add { } remove { } }
            /// <summary>
            /// Raises Click on the calling thread, so the handlers the logic attached run inside
            /// PerformClick.
            /// </summary>
            public void PerformClick() { Click(this, EventArgs.Empty); }
        }

        /// <summary>An action area: the control that its logic feeds; it records the messages it receives.</summary>
        private class ActionArea : IDtmActionArea
        {
            /// <summary>
            /// ReceiveMessage appends here in arrival order, and the interaction test compares this
            /// list as an array.
            /// </summary>
            public readonly ArrayList Received = ArrayList.Synchronized(new ArrayList());
            public string Name { get; set; }
            public bool Enabled { get; set; }
            public bool Visible { get; set; }
            public bool IsHandleCreated { get { return true; } }
            public bool IsDisposed { get { return false; } }
            public IDtmBridge DtmBridge { get { return null; } }
            public bool IsInitialized { get { return false; } }
            public event EventHandler Click { add { } remove { } }
            public event EventHandler EnabledChanged { add { } remove { } }
            public event EventHandler VisibleChanged { add { } remove { } }
            public event EventHandler Initialized { add { } remove { } }
            public void Initialize(IDtmBridge dtmBridge) { }
            public void Initialize(IGuiInteractionManager manager) { }
            /// <summary>
            /// Empty here, because in the tests messages are sent through DtmActionAreaLogic, never
            /// through the area itself.
            /// </summary>
            public void SendMessage(IGuiMessage message) { }
            public void ReceiveMessage(IGuiMessage message) { Received.Add(message); }
        }

        /// <summary>
        /// An empty message type; the interaction test tells instances apart by reference only.
        /// </summary>
        private class Message : IGuiMessage
        {
        }

        /// <summary>
        /// The frame's thread as the SDK manager finds it: what is posted there runs on the pool,
        /// or while held (an error message box that nobody would close) is only kept.
        /// </summary>
        internal class FrameContext : SynchronizationContext
        {
            /// <summary>
            /// Read on every Post, so setting it affects only posts made afterwards; a test sets it
            /// before the action whose posts must be kept.
            /// </summary>
            public bool Hold;
            /// <summary>
            /// Only the callbacks are kept and their state arguments are dropped, so a held post
            /// can be counted but is never run.
            /// </summary>
            public readonly ArrayList Held = ArrayList.Synchronized(new ArrayList());

            public override void Post(SendOrPostCallback d, object state)
            {
                if (Hold)
                {
                    Held.Add(d);
                }
                else
                {
                    // Unheld posts run on a thread-pool thread, never synchronously on the posting
                    // thread.
                    ThreadPool.QueueUserWorkItem(delegate { d(state); });
                }
            }
        }

        /// <summary>
        /// A fresh temp library for every test instance, deleted recursively in Dispose.
        /// </summary>
        private readonly string _library = Path.Combine(Path.GetTempPath(), "wt12-library-" + Guid.NewGuid().ToString("N"));
        private readonly TestUserInterface _userInterface = new TestUserInterface();
        private readonly FrameContext _frame = new FrameContext();
        private readonly DDSDKManager _manager;
        private readonly Bridge _bridge;
        /// <summary>
        /// Synchronized because the state machines record transitions on whatever thread they
        /// complete on while the test thread polls Count and the contents.
        /// </summary>
        private readonly ArrayList _transitions = ArrayList.Synchronized(new ArrayList());

        public GenericUILogicTests()
        {
            string root = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", "..");
            // The shipped configuration and its schema are read from the folder of the assembly
            // that contains GuiConfigurationBuilder.
            string shipped = Path.GetDirectoryName(typeof(GuiConfigurationBuilder).Assembly.Location);
            Directory.CreateDirectory(Path.Combine(_library, "HCF", "DDL", "Library"));
            File.Copy(Path.Combine(root, "stubs", "DDInterpreter", "SampleDevice.xml"), Path.Combine(_library, "HCF", "DDL", "Library", "SampleDevice.xml"));
            File.Copy(Path.Combine(shipped, "DtmGuiConfiguration.xsd"), Path.Combine(_library, "DtmGuiConfiguration.xsd"));
            // The assembly-qualified name of the configured factory is replaced by
            // ControlFactory's, so the logic layer creates the test's buttons. The search string
            // must match the shipped file exactly, or the configured factory stays in place.
            File.WriteAllText(Path.Combine(_library, "DtmGuiConfiguration.xml"), File.ReadAllText(Path.Combine(shipped, "DtmGuiConfiguration.xml"))
                .Replace("ZenbeFen.Frameworks.GenericUI.Presentation.DxControls.GuiControlFactory, ZenbeFen.Frameworks.GenericUI.Presentation.DxControls", typeof(ControlFactory).AssemblyQualifiedName));
            // The previous context is restored right after construction, so only the manager's
            // constructor sees the FrameContext and the test thread is left as it was.
            SynchronizationContext previous = SynchronizationContext.Current;
            SynchronizationContext.SetSynchronizationContext(_frame);
            _manager = new DDSDKManager();
            SynchronizationContext.SetSynchronizationContext(previous);
            // The driver is set up as in GenericUIBridgeTests.ConnectToSampleDevice, but over this
            // class's own library.
            Assembly driver = Assembly.LoadFrom(Path.Combine(ProxyChainTests.Catalog, "TELRALOR", "1.0.0.0", "DT_DTMHART.dll"));
            _manager.SetDeviceDriver((IDeviceDriver)driver.CreateInstance("DeviceDriver.CDeviceDriver", false, BindingFlags.CreateInstance,
                null, new object[] { _library, new DeviceDriverConfig("", "", false, false, false, true) }, null, null), _library);
            _bridge = new Bridge(_userInterface);
            ManualResetEvent initialized = new ManualResetEvent(false);
            _bridge.Initialized += delegate { initialized.Set(); };
            _manager.AddModule("EddUserInterface", _bridge, "RootMenu=_DA_ROOT_MENU|AcessType=Online");
            // Initialization must finish within ten seconds, before any test body runs.
            Assert.True(initialized.WaitOne(10000));
        }

        public void Dispose()
        {
            _userInterface.Dispose();
            Directory.Delete(_library, true);
        }

        private void OnUserInterface(Action action)
        {
            // Runs the action on the user interface's thread, where the tests initialize, enter
            // and edit the entities.
            _userInterface.Invoke(action, null);
        }

        /// <summary>A menu of the device, entered online, whose transitions are recorded.</summary>
        private EddMenu Menu(string name)
        {
            EddMenu menu = new EddMenu(new EddEntityRef(name, EddEntityType.Menu));
            menu.Access = EddAccessType.Online;
            // Each completed transition is stored as signal and state joined by ">", for example
            // "BeginEdit>Editing", in the order the transitions completed.
            menu.EntityStateTransitionCompleted += (sender, e) => _transitions.Add(e.EntitySignal + ">" + e.EntityState);
            // Only initialized here; no test enters the menu until it calls Enter itself.
            OnUserInterface(() => menu.Initialize(_bridge));
            return menu;
        }

        [Fact]
        public void MenuEnteredThroughItsStateMachineReachesTheDriversScopeAndEndsInOk()
        {
            EddMenu menu = Menu("_DA_ROOT_MENU");
            OnUserInterface(menu.Enter);
            // Exactly two transitions are expected: entering leads to Reduced while the driver
            // works, then success leads to Ok.
            ProxyChainTests.WaitUntil(() => _transitions.Count == 2);
            Assert.Equal(new object[] { "EddMenu_EnterSignal>Reduced", "EddMenu_EnterFinishedWithSuccessSignal>Ok" }, _transitions.ToArray());
            Assert.Equal(EddEntityState.Ok, menu.EntityState);
            // The driver's scope of the menu was entered: it can be left once.
            ISDKDDObjectID id = _manager.GetObjectID(enumSDKAccessType.sdkaccessOnlineDD, "_DA_ROOT_MENU");
            // The first exit succeeds, which shows the menu's scope was entered in the driver and
            // was still open.
            Assert.Equal(enumSDKAsyncStatus.SDKAsyncStatusSuccess, SdkManagerTests.Run(s => _manager.DDProcessing.ExitMenu(id, s)));
            // The second exit fails because the first one already left the scope.
            Assert.Equal(enumSDKAsyncStatus.SDKAsyncStatusFailed, SdkManagerTests.Run(s => _manager.DDProcessing.ExitMenu(id, s)));
        }

        [Fact]
        public void MenuManagerEntersItsRootMenuAndLeavesItOnDispose()
        {
            EddMenuManager manager = new EddMenuManager();
            // The manager is initialized on the test thread, while the root menu is set on the
            // user interface's thread.
            manager.Initialize(_bridge);
            OnUserInterface(() => manager.SetRootMenuByName("_DA_ROOT_MENU", EddAccessType.Online));
            ProxyChainTests.WaitUntil(() => manager.RootMenuItem.Entity.EntityState == EddEntityState.Ok);
            // Entered: the driver's scope can be exited (and is entered again).
            ISDKDDObjectID id = _manager.GetObjectID(enumSDKAccessType.sdkaccessOnlineDD, "_DA_ROOT_MENU");
            Assert.Equal(enumSDKAsyncStatus.SDKAsyncStatusSuccess, SdkManagerTests.Run(s => _manager.DDProcessing.ExitMenu(id, s)));
            // Re-enters the scope, ignoring the status, so that the manager's Dispose has a scope
            // to leave.
            SdkManagerTests.Run(s => _manager.DDProcessing.StartMenu(id, s));
            OnUserInterface(manager.Dispose);
            // Left: the scope can no longer be exited.
            Assert.Equal(enumSDKAsyncStatus.SDKAsyncStatusFailed, SdkManagerTests.Run(s => _manager.DDProcessing.ExitMenu(id, s)));
        }

        [Fact]
        public void IconManagerCutsTheNineParameterStateIconsFromTheFrameworksStrip()
        {
            // The icon-set name given here is the one the test expects the manager not to find, so
            // the icons must come from the framework's own strip; only one 16 by 16 result is
            // checked.
            GuiIconManager icons = new GuiIconManager(_bridge, "NoSuchIconSet.png");
            Image icon = icons.GetIcon(ParameterStateIcons.Dynamic2);
            Assert.Equal(new Size(16, 16), icon.Size);
        }

        [Fact]
        public void MenuTheDeviceDoesNotKnowStaysReducedAndDisabled()
        {
            // A menu name that the sample description does not define.
            EddMenu menu = Menu("NO_SUCH_MENU");
            OnUserInterface(menu.Enter);
            ProxyChainTests.WaitUntil(() => _transitions.Count == 2);
            // Only the second transition is checked: entering finished with an error and the menu
            // stayed Reduced.
            Assert.Equal("EddMenu_EnterFinishedWithErrorSignal>Reduced", _transitions[1]);
            // The cleared Enabled parallel state is what keeps the unknown menu unusable.
            Assert.False(menu.StateMachine.ParallelStates.Enabled);
        }

        /// <summary>UPPER_RANGE (10 bar, range 0 to 100) of the root menu, initialized with its observers.</summary>
        private EddVariable UpperRange()
        {
            EddMenu menu = Menu("_DA_ROOT_MENU");
            // The variable's parent is the initialized root menu, which is never entered here.
            EddVariable variable = new EddVariable(new EddEntityRef("UPPER_RANGE", EddEntityType.Variable), EddMenuItemQualifiers.None, menu);
            variable.EntityStateTransitionCompleted += (sender, e) => _transitions.Add(e.EntitySignal + ">" + e.EntityState);
            OnUserInterface(() => variable.Initialize(_bridge));
            // Waits for the first read of the device value before checking it.
            ProxyChainTests.WaitUntil(() => variable.VariableValue.NativeValue != null);
            Assert.Equal(10.0, Convert.ToDouble(variable.VariableValue.NativeValue));
            // Clears whatever the menu and the variable recorded while initializing, so callers
            // see only the transitions their own edit causes.
            _transitions.Clear();
            return variable;
        }

        private void Edit(EddVariable variable, string text)
        {
            OnUserInterface(() =>
            {
                // BeginEdit moves the variable to Editing; the text is then parsed by the value's
                // own converter and assigned, and EndEdit submits it.
                variable.BeginEdit();
                variable.VariableValue = variable.VariableValue.Convert.ToNativeValue(text, null);
                Assert.Equal(EddEntityState.Editing, variable.EntityState);
                variable.EndEdit();
            });
        }

        [Fact]
        public void EditedVariableIsWrittenToTheDevice()
        {
            EddVariable variable = UpperRange();
            Edit(variable, "20.5");
            // Both the entity state and the observer's value must reflect the write before the
            // transitions are compared.
            ProxyChainTests.WaitUntil(() => variable.EntityState == EddEntityState.Ok && Convert.ToDouble(variable.VariableValueObserver.Value.NativeValue) == 20.5);
            // The expected order is Editing on BeginEdit, Accepted on Accept, then Ok once the
            // driver reports a successful write.
            Assert.Equal(new object[] { "BeginEdit>Editing", "Accept>Accepted", "EddVariable_WriteFinishedWithSuccessSignal>Ok" }, _transitions.ToArray());
        }

        [Fact]
        public void ValueTheDeviceRefusesBringsBadValueAndTheOldValueBack()
        {
            EddVariable variable = UpperRange();
            // Hold is set before the edit so that the driver's error message posted to the frame
            // is kept instead of run on the pool.
            _frame.Hold = true;
            // 150 lies outside the variable's 0 to 100 range, so the device refuses it.
            Edit(variable, "150");
            ProxyChainTests.WaitUntil(() => _transitions.Contains("BadValue>Editing"));
            // After BadValue the variable stays in Editing, while both its own value and the
            // observer's value return to the old 10.0.
            Assert.Equal(EddEntityState.Editing, variable.EntityState);
            Assert.Equal(10.0, Convert.ToDouble(variable.VariableValue.NativeValue));
            Assert.Equal(10.0, Convert.ToDouble(variable.VariableValueObserver.Value.NativeValue));
            // The driver told the user (an error message to the frame).
            Assert.Single(_frame.Held);
            // Cancelling from Editing returns to Ok, which is checked at once without waiting.
            OnUserInterface(variable.CancelEdit);
            Assert.Equal(EddEntityState.Ok, variable.EntityState);
        }

        [Fact]
        public void VariablesAreReadonlyAsTheirMenuItemsAndHandlingSay()
        {
            // The menu's items arrive after its variables exist, as a menu's items are shown.
            EddMenu menu = new EddMenu(new EddEntityRef("_DA_ROOT_MENU", EddEntityType.Menu)) { Access = EddAccessType.Online };
            EddVariable pv = new EddVariable(new EddEntityRef("PV", EddEntityType.Variable), EddMenuItemQualifiers.None, menu);
            EddVariable upperRange = new EddVariable(new EddEntityRef("UPPER_RANGE", EddEntityType.Variable), EddMenuItemQualifiers.None, menu);
            // The menu and both variables are initialized together on the user interface's thread,
            // before the menu's items have arrived.
            OnUserInterface(() =>
            {
                menu.Initialize(_bridge);
                pv.Initialize(_bridge);
                upperRange.Initialize(_bridge);
            });
            // PV is display-only in the menu (and read-only by its handling); UPPER_RANGE is writable.
            ProxyChainTests.WaitUntil(() => menu.MenuItems.Length > 0 && pv.StateMachine.ParallelStates.Readonly
                && upperRange.StateMachine.ParallelStates.Visible && upperRange.StateMachine.ParallelStates.Valid
                && !upperRange.StateMachine.ParallelStates.Readonly);
            // PV's qualifiers start as None and are expected to become Readonly once the menu's
            // items arrive.
            Assert.Equal(EddMenuItemQualifiers.Readonly, pv.MenuQualifiers);
        }

        [Fact]
        public void InteractionManagerHandsAMessageFromOneClientToAnother()
        {
            // No bridge is involved: the interaction manager and the logic are wired to each other
            // directly.
            GuiInteractionManagerComponent manager = new GuiInteractionManagerComponent();
            ActionArea sender = new ActionArea(), receiver = new ActionArea();
            DtmActionAreaLogic logic = new DtmActionAreaLogic(sender);
            // The sender's logic is initialized with the manager, so its SendMessage goes through
            // that manager to the registered clients.
            logic.Initialize(manager);
            manager.RegisterClient(receiver);
            Message message = new Message();
            logic.SendMessage(message);
            // The receiver gets the very same instance, exactly once.
            Assert.Equal(new object[] { message }, receiver.Received.ToArray());
            manager.UnregisterClient(receiver);
            logic.SendMessage(new Message());
            // After unregistering, the second message does not reach the receiver, so its list
            // still holds one entry.
            Assert.Single(receiver.Received);
        }

        [Fact]
        public void ActionAreaOnlineOffersOnlyCloseWhichClosesTheUserInterface()
        {
            ActionArea area = new ActionArea();
            DtmActionAreaLogic logic = new DtmActionAreaLogic(area);
            // The shipped configuration puts the bridge in online edit mode, which is the case
            // this test covers.
            Assert.Equal(ZenbeFen.Frameworks.GenericUI.DtmDataTypes.DtmEditMode.ONLINE, _bridge.GuiConfiguration.DtmSettings.EditMode);
            logic.Initialize(_bridge);
            Assert.True(logic.IsInitialized);
            Assert.True(area.Visible && area.Enabled);
            // The buttons are made through ControlFactory; a call to any of its other methods here
            // would throw.
            Assert.Equal(new[] { "CloseButton" }, Array.ConvertAll(logic.ActionButtons, button => button.Name));
            Assert.Equal("Close", logic.ActionButtons[0].Text);
            ((Button)logic.ActionButtons[0]).PerformClick();
            ProxyChainTests.WaitUntil(() => _bridge.IsDisposed);
        }
    }
}
