/*
 * Bridges an SDK-hosted method run to a method dialog form. The host writes a fixed set of
 * internal parameters, and each value change raises a handler that either updates module state or
 * sends GuiEddMethodUpdateFormMessage instances to the form. Initialize creates those parameters
 * under one private menu and writes the module status back through a synchronous command executor.
 * ProcessMessage goes the other way, writing the user's choice and a button-press value into the
 * result and button parameters. A running status arms a one-shot WinForms timer, and the form is
 * created and shown only when that timer ticks or when visible elements are set; shutdown runs on
 * a pool thread that SdkModuleQueryDisconnect polls through a ManualResetEvent.
 */
namespace ZenbeFen.Frameworks.GenericUI.DtmBridge.GaldaVo
{
	using System;
	using ZenbeFen.Frameworks.GenericUI.Core;
	using CoDIA.Infrastructure.DesignByContract;
	using ZenbeFen.Frameworks.GenericUI.EddDataTypes;
	using ZenbeFen.Frameworks.GenericUI.EddEntities;
	using CoDIA.Infrastructure.Logging;
	using System.Collections;
	using ZenbeFen.Frameworks.GenericUI.Presentation;
	using ZenbeFen.Frameworks.GenericUI.Presentation.Controls;
	using ZenbeFen.Frameworks.GenericUI.Presentation.Messages;
	using System.Windows.Forms;
	using System.Drawing;
	using ZenbeFen.Frameworks.GenericUI.Commands;
	using System.Threading;
	using SDKTYPELIBLib;
	using System.ComponentModel;
	using ZenbeFen.Frameworks.GenericUI.Data.EddEntities;
	using ZenbeFen.Frameworks.GenericUI.Data.EddEntities.Properties;
	using ZenbeFen.Frameworks.GenericUI.Presentation.Components;
	using ZenbeFen.Frameworks.GenericUI.Logic.Components;
	using ZenbeFen.Frameworks.GenericUI.DtmBridge;
	using ZenbeFen.Frameworks.GenericUI.Data.EddDataTypes;
	using ZenbeFen.Frameworks.GenericUI.DtmBridge.Commands;
	using ZenbeFen.Frameworks.GenericUI.EddEntities.Properties;
	using ZenbeFen.Frameworks.GenericUI.Observers;



	public class SdkEddMethodModule : SdkDtmBridge, IEddMethodModule
	{
		#region Constructors

		/// <summary>
		/// The base bridge gets a hidden stub form as its user interface, and the executor below
		/// uses that same stub as its ISynchronizeInvoke target. The parameter table stays null
		/// until Initialize, so every handler that indexes it depends on Initialize having run
		/// first.
		/// </summary>
		public SdkEddMethodModule() : base(new DtmUserInterfaceStub())
		{
			_ParametersAccessType = EddAccessType.Offline;
			_ModuleStatus = EddMethodModuleStatus.NonExisting;
			_MethodForm = null;
			_IntenalParameters = null;
			// All internal parameters are created with this menu as their parent, so they share
			// one offline parent entity.
			_MethodMenu = new EddMethodMenu(_cstrMethodGUI_MainMenu);
			_MethodMenu.Access = EddAccessType.Offline;
			// The timer starts disabled and is enabled only by a running method status; as a
			// System.Windows.Forms.Timer, its Tick is raised on the thread that runs the message
			// loop.
			_ShowGuiTimer = new System.Windows.Forms.Timer();
			_ShowGuiTimer.Enabled = false;
			_ShowGuiTimer.Interval = _DefaultShowGuiTimerInterval;
			_ShowGuiTimer.Tick += new EventHandler(OnShowGuiTimerElapsed);
			// Both dialog buttons start enabled. The abort and dialog-button handlers clear or set
			// these bits, and the timer-tick handler overrides them on the form until the next
			// status update.
			_ButtonsState = GuiEddMethodUpdateFormMessage.MethodButtonsState.MethodDialogButton2Enabled |
				GuiEddMethodUpdateFormMessage.MethodButtonsState.MethodDialogButton1Enabled;
			_ButtonsStateModifiedByShowGuiTimer = false;
			_VisibleElements = GuiEddMethodUpdateFormMessage.MethodElements.MethodNoItemSelected;
			_SynchronousCommandExecutor = new GuiCommandSynchronousExecutor(DtmUserInterface as ISynchronizeInvoke);
			// Stays disabled until the shutdown worker enables it, just before it writes its final
			// commands.
			_SynchronousCommandExecutor.Enabled = false;
			_ShutdownCompleted = null;
		}

		#endregion

		#region Private Classes

		/// <summary>
		/// Internal parameter entity. Only the variable value and handling properties are backed by
		/// real property objects; every other property and event, and the edit and navigation
		/// members, throw NotSupportedException, so any caller touching them fails at once.
		/// </summary>
		internal class EddMethodParameter : EddEntity, IEddVariable
		{
			public EddMethodParameter(string entityName, EddAccessType accessType) :
				base(entityName, EddEntityType.Variable)
			{
				_VariableValueProperty = new EddVariableValueProperty(this);
				_HandlingProperty = new EddHandlingProperty(this);
				_AccessType = accessType;
			}

			public EddMethodParameter(string entityName, EddAccessType accessType, IEddMenu parent) :
				base(entityName, EddEntityType.Variable, parent)
			{
				_VariableValueProperty = new EddVariableValueProperty(this);
				_HandlingProperty = new EddHandlingProperty(this);
				_AccessType = accessType;
			}

			#region Attributes

			private readonly IEddVariableValueProperty _VariableValueProperty;
			private readonly IEddHandlingProperty _HandlingProperty;
			private readonly EddAccessType _AccessType;

			#endregion

			#region EddEntity Protected Methods

			/// <summary>
			/// Disposes each backed property only when it implements IDisposable, then lets the
			/// base entity finish.
			/// </summary>
			protected override void Dispose(bool disposing)
			{
				if (disposing)
				{
					if (VariableValueProperty is IDisposable)
						((IDisposable)VariableValueProperty).Dispose();
					if (HandlingProperty is IDisposable)
						((IDisposable)HandlingProperty).Dispose();
				}

				base.Dispose(disposing);
			}

			/// <summary>
			/// Only the value property is initialized here. The handling property stays
			/// uninitialized unless InitializeHandlingProperty is called, which
			/// AddInternalParameter does only for parameters created with enableHandling.
			/// </summary>
			protected override void OnInitialize()
			{
				base.InitializeObservableProperty(VariableValueProperty);
			}

			protected override void OnDeinitialize()
			{
				base.DeinitializeObservableProperty(VariableValueProperty);
				base.DeinitializeObservableProperty(HandlingProperty);
			}

			#endregion

			#region IEddEntity Public Methods

			public override EddAccessType GetAccessType()
			{
				return _AccessType;
			}

			#endregion

			#region IEddHandlingProperty Public Methods

			/// <summary>
			/// Called after Initialize for the two choice lists, so that handling changes reach the
			/// same handler as value changes.
			/// </summary>
			public void InitializeHandlingProperty()
			{
				base.InitializeObservableProperty(HandlingProperty);
			}

			#endregion

			#region IEddVariableValueProperty Members

			public virtual IEddVariableValue VariableValue
			{
				get { return VariableValueProperty.VariableValue; }
				set { VariableValueProperty.VariableValue = value; }
			}

			public event EventHandler VariableValueChanged
			{
				add { VariableValueProperty.VariableValueChanged += value; }
				remove { VariableValueProperty.VariableValueChanged -= value; }
			}

			public void PerformVariableValueChanged()
			{
				VariableValueProperty.PerformVariableValueChanged();
			}

			public IEddVariableValueObserver VariableValueObserver
			{
				get { return VariableValueProperty.VariableValueObserver; }
				set { VariableValueProperty.VariableValueObserver = value; }
			}

			public event EventHandler VariableValueTypeCodeChanged
			{
				add { VariableValueProperty.VariableValueTypeCodeChanged += value; }
				remove { VariableValueProperty.VariableValueTypeCodeChanged -= value; }
			}

			protected IEddVariableValueProperty VariableValueProperty
			{
				get { return _VariableValueProperty; }
			}

			#endregion

			#region IEddHandlingProperty Members

			public EddHandlingFlags Handling
			{
				get { return HandlingProperty.Handling; }
				set { HandlingProperty.Handling = value; }
			}

			public event EventHandler HandlingChanged
			{
				add { HandlingProperty.HandlingChanged += value; }
				remove { HandlingProperty.HandlingChanged -= value; }
			}

			public IEddHandlingObserver HandlingObserver
			{
				get { return HandlingProperty.HandlingObserver; }
				set { HandlingProperty.HandlingObserver = value; }
			}

			protected IEddHandlingProperty HandlingProperty
			{
				get { return _HandlingProperty; }
			}

			#endregion

			#region IEditableObject Members

			void IEditableObject.BeginEdit()
			{
				throw new NotSupportedException();
			}

			void IEditableObject.EndEdit()
			{
				throw new NotSupportedException();
			}

			void IEditableObject.CancelEdit()
			{
				throw new NotSupportedException();
			}

			#endregion

			#region IEddLabelProperty Members

			string IEddLabelProperty.Label
			{
				get { throw new NotSupportedException(); }
				set { throw new NotSupportedException(); }
			}

			event EventHandler IEddLabelProperty.LabelChanged
			{
				add { throw new NotSupportedException(); }
				remove { throw new NotSupportedException(); }
			}

			bool IEddLabelProperty.EnsureLabelEndsWithColon
			{
				get { throw new NotSupportedException(); }
				set { throw new NotSupportedException(); }
			}

			IEddLabelObserver IEddLabelProperty.LabelObserver
			{
				get { throw new NotSupportedException(); }
				set { throw new NotSupportedException(); }
			}

			#endregion

			#region IEddHelpProperty Members

			string IEddHelpProperty.Help
			{
				get { throw new NotSupportedException(); }
				set { throw new NotSupportedException(); }
			}

			event EventHandler IEddHelpProperty.HelpChanged
			{
				add { throw new NotSupportedException(); }
				remove { throw new NotSupportedException(); }
			}

			IEddHelpObserver IEddHelpProperty.HelpObserver
			{
				get { throw new NotSupportedException(); }
				set { throw new NotSupportedException(); }
			}

			#endregion

			#region IEddValidityProperty Members

			bool IEddValidityProperty.Validity
			{
				get { throw new NotSupportedException(); }
				set { throw new NotSupportedException(); }
			}

			event EventHandler IEddValidityProperty.ValidityChanged
			{
				add { throw new NotSupportedException(); }
				remove { throw new NotSupportedException(); }
			}

			IEddValidityObserver IEddValidityProperty.ValidityObserver
			{
				get { throw new NotSupportedException(); }
				set { throw new NotSupportedException(); }
			}

			#endregion

			#region IEddEntityStatusProperty Members

			EddEntityStatus IEddEntityStatusProperty.EntityStatus
			{
				get { throw new NotSupportedException(); }
				set { throw new NotSupportedException(); }
			}

			event EventHandler IEddEntityStatusProperty.EntityStatusChanged
			{
				add { throw new NotSupportedException(); }
				remove { throw new NotSupportedException(); }
			}

			IEddStatusObserver IEddEntityStatusProperty.EntityStatusObserver
			{
				get { throw new NotSupportedException(); }
				set { throw new NotSupportedException(); }
			}

			#endregion

			#region IEddRangesProperty Members

			IEddRangeInterval[] IEddRangesProperty.Ranges
			{
				get { throw new NotSupportedException(); }
				set { throw new NotSupportedException(); }
			}

			event EventHandler IEddRangesProperty.RangesChanged
			{
				add { throw new NotSupportedException(); }
				remove { throw new NotSupportedException(); }
			}

			IEddRangesObserver IEddRangesProperty.RangesObserver
			{
				get { throw new NotSupportedException(); }
				set { throw new NotSupportedException(); }
			}

			#endregion

			#region IEddEnumItemsProperty Members

			IEddEnumItem[] IEddEnumItemsProperty.EnumItems
			{
				get { throw new NotSupportedException(); }
				set { throw new NotSupportedException(); }
			}

			event EventHandler IEddEnumItemsProperty.EnumItemsChanged
			{
				add { throw new NotSupportedException(); }
				remove { throw new NotSupportedException(); }
			}

			IEddEnumItemsObserver IEddEnumItemsProperty.EnumItemsObserver
			{
				get { throw new NotSupportedException(); }
				set { throw new NotSupportedException(); }
			}

			#endregion

			#region IEddUnitProperty Members

			string IEddUnitProperty.Unit
			{
				get { throw new NotSupportedException(); }
				set { throw new NotSupportedException(); }
			}

			event EventHandler IEddUnitProperty.UnitChanged
			{
				add { throw new NotSupportedException(); }
				remove { throw new NotSupportedException(); }
			}

			IEddUnitObserver IEddUnitProperty.UnitObserver
			{
				get { throw new NotSupportedException(); }
				set { throw new NotSupportedException(); }
			}

			#endregion

			#region IEddDisplayFormatProperty Members

			string IEddDisplayFormatProperty.DisplayFormat
			{
				get { throw new NotSupportedException(); }
				set { throw new NotSupportedException(); }
			}

			event EventHandler IEddDisplayFormatProperty.DisplayFormatChanged
			{
				add { throw new NotSupportedException(); }
				remove { throw new NotSupportedException(); }
			}

			bool IEddDisplayFormatProperty.EnsureDisplayFormatStartsWithPercent
			{
				get { throw new NotSupportedException(); }
				set { throw new NotSupportedException(); }
			}

			IEddDisplayFormatObserver IEddDisplayFormatProperty.DisplayFormatObserver
			{
				get { throw new NotSupportedException(); }
				set { throw new NotSupportedException(); }
			}

			#endregion

			#region IEddEditFormatProperty Members

			string IEddEditFormatProperty.EditFormat
			{
				get { throw new NotSupportedException(); }
				set { throw new NotSupportedException(); }
			}

			event EventHandler IEddEditFormatProperty.EditFormatChanged
			{
				add { throw new NotSupportedException(); }
				remove { throw new NotSupportedException(); }
			}

			bool IEddEditFormatProperty.EnsureEditFormatStartsWithPercent
			{
				get { throw new NotSupportedException(); }
				set { throw new NotSupportedException(); }
			}

			IEddEditFormatObserver IEddEditFormatProperty.EditFormatObserver
			{
				get { throw new NotSupportedException(); }
				set { throw new NotSupportedException(); }
			}

			#endregion

			#region IEddStyleProperty Members

			string IEddStyleProperty.Style
			{
				get { throw new NotSupportedException(); }
				set { throw new NotSupportedException(); }
			}

			event EventHandler IEddStyleProperty.StyleChanged
			{
				add { throw new NotSupportedException(); }
				remove { throw new NotSupportedException(); }
			}

			IEddStyleObserver IEddStyleProperty.StyleObserver
			{
				get { throw new NotSupportedException(); }
				set { throw new NotSupportedException(); }
			}

			#endregion

			#region IEddMenuQualifiersProperty Members

			EddMenuItemQualifiers IEddMenuQualifiersProperty.MenuQualifiers
			{
				get { throw new NotSupportedException(); }
				set { throw new NotSupportedException(); }
			}

			#endregion

			#region IEddStatusHelpProperty Members

			string IEddStatusHelpProperty.StatusHelp
			{
				get { throw new NotSupportedException(); }
				set { throw new NotSupportedException(); }
			}

			event EventHandler IEddStatusHelpProperty.StatusHelpChanged
			{
				add { throw new NotSupportedException(); }
				remove { throw new NotSupportedException(); }
			}

			IEddStatusHelpObserver IEddStatusHelpProperty.StatusHelpObserver
			{
				get { throw new NotSupportedException(); }
				set { throw new NotSupportedException(); }
			}

			#endregion

			#region IEddHelpLinkProperty Members

			string IEddHelpLinkProperty.HelpLink
			{
				get { throw new NotSupportedException(); }
				set { throw new NotSupportedException(); }
			}

			event EventHandler IEddHelpLinkProperty.HelpLinkChanged
			{
				add { throw new NotSupportedException(); }
				remove { throw new NotSupportedException(); }
			}

			IEddHelpLinkObserver IEddHelpLinkProperty.HelpLinkObserver
			{
				get { throw new NotSupportedException(); }
				set { throw new NotSupportedException(); }
			}

			#endregion

			#region IEddParameterImageProperty Members

			Image IEddParameterImageProperty.ParameterImage
			{
				get { throw new NotSupportedException(); }
				set { throw new NotSupportedException(); }
			}

			event EventHandler IEddParameterImageProperty.ParameterImageChanged
			{
				add { throw new NotSupportedException(); }
				remove { throw new NotSupportedException(); }
			}

			IEddParameterImageObserver IEddParameterImageProperty.ParameterImageObserver
			{
				get { throw new NotSupportedException(); }
				set { throw new NotSupportedException(); }
			}

			#endregion

			#region IEddMenuQualifiersProperty Members

			event EventHandler IEddMenuQualifiersProperty.MenuQualifiersChanged
			{
				add { throw new NotSupportedException(); }
				remove { throw new NotSupportedException(); }
			}

			#endregion

			#region IEddNavigableEntity Members

			void IEddNavigableEntity.Enter()
			{
				throw new NotSupportedException();
			}

			void IEddNavigableEntity.Leave()
			{
				throw new NotSupportedException();
			}

			#endregion
		}

		/// <summary>
		/// Shared parent for the internal parameters; it is never navigated, so Enter and Leave
		/// throw.
		/// </summary>
		private class EddMethodMenu : EddMenuBase
		{
			public EddMethodMenu(string entityName)
				: base(new EddEntityRef(entityName, EddEntityType.Menu), EddMenuItemQualifiers.None, null)
			{
			}

			#region Members

			public override void Enter()
			{
				throw new NotSupportedException();
			}

			public override void Leave()
			{
				throw new NotSupportedException();
			}

			#endregion
		}

        /// <summary>
        /// Hidden form used as the bridge's user interface. It supplies a window handle and thread
        /// affinity, forwards interaction messages to a GuiInteractionManagerComponent, reports no
        /// GUI lock, and throws for builder and root-menu requests.
        /// </summary>
        private class DtmUserInterfaceStub : Form, IDtmUserInterface
		{
			public DtmUserInterfaceStub()
			{
				_InteractionManager = new GuiInteractionManagerComponent();
			}

			#region IDtmUserInterface Members

			public void InitializeUserInterface()
			{
				// Reading Handle forces the window handle to be created if it does not exist yet,
				// which ties the form to the calling thread; on repeat calls nothing happens.
				if (!this.IsHandleCreated)
				{
					IntPtr handle = Handle;
					Log.Info(this, string.Format("MethodGUI DtmUserInterfaceStub HANDLE=0x{0:X} created.", handle.ToInt32()));
				}
			}

			public event EventHandler UserInterfaceInitialized
			{
				add { throw new NotSupportedException(); }
				remove { throw new NotSupportedException(); }
			}

			public IDtmUserInterfaceBuilder CreateDtmUserInterfaceBuilder()
			{
				throw new NotSupportedException();
			}

			public IEddMenuManager DtmRootMenuManager
			{
				get { throw new NotSupportedException(); }
			}

			#endregion

			#region IGuiInteractionManager Members

			/// <summary>
			/// The stub never locks, so the level stays 0 and BeginGuiLock and EndGuiLock do
			/// nothing.
			/// </summary>
			public int GuiLockLevel
			{
				get { return 0; }
			}

			public event EventHandler GuiLockLevelChanged
			{
				// Subscriptions are logged and dropped, so handlers added here are never raised.
				add { LogDevelop.NotImplementedPass(this, "GuiLockLevelChanged event not supported."); }
				remove { LogDevelop.NotImplementedPass(this, "GuiLockLevelChanged event not supported."); }
			}

			public void BeginGuiLock()
			{
			}

			public void EndGuiLock()
			{
			}

			public Image GetContentForOnlineProtector()
			{
				throw new NotSupportedException();
			}

			#endregion

			#region IGuiComponent Members

			public void AddControl(IGuiControl control)
			{
				throw new NotSupportedException();
			}

			#endregion

			#region IGuiInteractionManager Members

			/// <summary>
			/// Registration, unregistration and message sending are all delegated to the
			/// interaction manager created in the constructor.
			/// </summary>
			public void RegisterClient(IGuiInteractionClient client)
			{
				_InteractionManager.RegisterClient(client);
			}

			public void UnregisterClient(IGuiInteractionClient client)
			{
				_InteractionManager.UnregisterClient(client);
			}

			public void SendMessage(IGuiMessage message)
			{
				_InteractionManager.SendMessage(message);
			}

			#endregion

			#region IGuiControl Members

			string IGuiControl.Name
			{
				get { return base.Name; }
				set { base.Name = value; }
			}

			bool IGuiControl.Enabled
			{
				get { return base.Enabled; }
				set { base.Enabled = value; }
			}

			bool IGuiControl.Visible
			{
				get { return base.Visible; }
				set { base.Visible = value; }
			}

			event EventHandler IGuiControl.Click
			{
				add { base.Click += value; }
				remove { base.Click -= value; }
			}

			event EventHandler IGuiControl.EnabledChanged
			{
				add { base.EnabledChanged += value; }
				remove { base.EnabledChanged -= value; }
			}

			event EventHandler IGuiControl.VisibleChanged
			{
				add { base.VisibleChanged += value; }
				remove { base.VisibleChanged -= value; }
			}

			bool IDisposedProperty.IsDisposed
			{
				get { return base.IsDisposed; }
			}

			#endregion

			#region Attributes

			private readonly GuiInteractionManagerComponent _InteractionManager;

			#endregion
		}

		#endregion

		#region Members

		/// <summary>
		/// The module itself is the bridge, so the IsInitialized check in ProcessMessage goes
		/// through this instance.
		/// </summary>
		public IDtmBridge DtmBridge
		{
			get { return this; }
		}

        /// <summary>
        /// Null until ShowMethodForm creates the form, and set back to null by ReleaseMethodForm;
        /// handlers check it before sending updates.
        /// </summary>
        public IEddMethodForm MethodForm
        {
			get { return _MethodForm; }
        }

		/// <summary>
		/// Starts Offline and is changed only by OnGuiAccessTypeChanged.
		/// </summary>
		public EddAccessType ParametersAccessType
		{
			get { return _ParametersAccessType; }
		}

		#endregion

		#region	Private Consts

		/// <summary>
		/// Delay in milliseconds before a running method's form is shown. OnGuiTimerIntervalChanged
		/// replaces it with any positive value the host writes.
		/// </summary>
		private static readonly int _DefaultShowGuiTimerInterval = 4000;
		/// <summary>
		/// Each name is used both as the key in the parameter table and as the entity name, so two
		/// equal names would make Hashtable.Add throw in Initialize.
		/// </summary>
		private static readonly string _cstrMethodGUI_PDTAG							= "__DDC_ADDONS.0.PD_TAG";
		private static readonly string _cstrMethodGUI_MethodStatus_Enum				= "__DDC_ADDONS.0.__DDC__METHODGUI_METHODSTATUS_ENUM";
		private static readonly string _cstrMethodGUI_VisibleDialogElements			= "__DDC_ADDONS.0.__DDC__METHODGUI_VISIBLEDIALOGELEMENTS";
		private static readonly string _cstrMethodGUI_GUIStatus						= "__DDC_ADDONS.0.__DDC__METHODGUI_GUISTATUS_ENUM";
		private static readonly string _cstrMethodGUI_GUITimerInterval				= "__DDC_ADDONS.0.__DDC__METHODGUI_GUITIMERINTERVAL";
		private static readonly string _cstrMethodGUI_MethodAccessMode_Enum			= "__DDC_ADDONS.0.__DDC__METHODGUI_METHOD_ACCESSMODE_ENUM";

		/// <summary>
		/// A byte equal to this makes the access mode Offline; any other byte means Online.
		/// </summary>
		private static readonly int _ciMethodGUI_MethodAccessMode_Enum_Offline		= 0;
		public static readonly string _cstrMethodGUI_MainMenu				        = "__DDC_ADDONS.0.__DDC__METHODGUI_MENU";
		private static readonly string _cstrMethodGUI_MethodName					= "__DDC_ADDONS.0.__DDC__METHODGUI_METHODNAME";
		private static readonly string _cstrMethodGUI_Icon_Enum						= "__DDC_ADDONS.0.__DDC__METHODGUI_ICON_ENUM";
		private static readonly string _cstrMethodGUI_PromptMessage					= "__DDC_ADDONS.0.__DDC__METHODGUI_PROMPTMESSAGE";
		private static readonly string _cstrMethodGUI_Choices						= "__DDC_ADDONS.0.__DDC__METHODGUI_CHOICES";
		private static readonly string _cstrMethodGUI_ChoicesResult					= "__DDC_ADDONS.0.__DDC__METHODGUI_CHOICESRESULT";
		private static readonly string _cstrMethodGUI_MultiChoices					= "__DDC_ADDONS.0.__DDC__METHODGUI_MULTI_CHOICES";
		private static readonly string _cstrMethodGUI_MultiChoicesResult			= "__DDC_ADDONS.0.__DDC__METHODGUI_MULTI_CHOICESRESULT";
		private static readonly string _cstrMethodGUI_EditField_VarName				= "__DDC_ADDONS.0.__DDC__METHODGUI_EDITFIELD_VARNAME";
		private static readonly string _cstrMethodGUI_ButtonBarAbort_Enum			= "__DDC_ADDONS.0.__DDC__METHODGUI_BUTTONBARABORT_ENUM";
		private static readonly string _cstrMethodGUI_DialogButton1_Enum				= "__DDC_ADDONS.0.__DDC__METHODGUI_DIALOGBUTTON1_ENUM";

		/// <summary>
		/// A button parameter holding 3 disables the matching button; 2 is the value ProcessMessage
		/// writes to report a press.
		/// </summary>
		private static readonly int _ciMethodButtonDisabled							= 3;
		private static readonly int _ciButtonPressed								= 2;

		/// <summary>
		/// Defaults written when the dialog returns no choice: 1 for a plain choice list, which is
		/// the number OnGuiMethodChoisesChanged gives the first item, and 0 when a menu is
		/// displayed.
		/// </summary>
		private static readonly int _ciDefaultChoiseResult							= 1;
		private static readonly int _ciDefaultChoiseResultForMenuDisplay			= 0;	

        /// <summary>
        /// Written as an int to the GUIStatus parameter by SetModuleStatus; for example,
        /// MethodRunningOpen is written as 3.
        /// </summary>
        public enum EddMethodModuleStatus
        {
            NonExisting = 0,            // method doesn't run
            NoMethodRunning,            // method is not running now
            MethodRunningClose,         // method is running but gui shouldn't be visible
            MethodRunningOpen,          // method is running and gui should be visible
        }

		#endregion

		#region Private Members

		/// <summary>
		/// Releases the form, then the timer, then the parameters, and closes the shutdown event if
		/// a disconnect created it. Each release method skips members that are already released, so
		/// this also works after a completed shutdown.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				ReleaseMethodForm();
				ReleaseShowGuiTimer();
				ReleaseInternalParameters();
				if (_ShutdownCompleted != null)
				{
					_ShutdownCompleted.Close();
					_ShutdownCompleted = null;
				}
			}

			base.Dispose(disposing);
		}

		/// <summary>
		/// InitializeUserInterface runs before base.Initialize so the stub's handle exists first.
		/// Parameters given a handler are initialized so their value changes are observed; the
		/// GUIStatus parameter has no handler, is never initialized, and is only written by
		/// SetModuleStatus.
		/// </summary>
		protected override void Initialize()
		{
			DtmUserInterface.InitializeUserInterface();
			base.Initialize();

			#region Create internal parameters

			// A new table is created on each call; ReleaseInternalParameters sets it back to null.
			_IntenalParameters = new Hashtable();
			AddInternalParameter(_cstrMethodGUI_GUIStatus, null);
			AddInternalParameter(_cstrMethodGUI_MethodStatus_Enum, new EventHandler(OnGuiSwitchStatusChanged));
			AddInternalParameter(_cstrMethodGUI_VisibleDialogElements, new EventHandler(OnGuiSwitchVisibleItemsChanged));
			AddInternalParameter(_cstrMethodGUI_GUITimerInterval, new EventHandler(OnGuiTimerIntervalChanged));
			AddInternalParameter(_cstrMethodGUI_MethodAccessMode_Enum, new EventHandler(OnGuiAccessTypeChanged));
			AddInternalParameter(_cstrMethodGUI_PDTAG, new EventHandler(OnGuiMethodCaptionChanged));
			AddInternalParameter(_cstrMethodGUI_MethodName, new EventHandler(OnGuiMethodNameChanged));
			AddInternalParameter(_cstrMethodGUI_Icon_Enum, new EventHandler(OnGuiMethodIconChanged));
			AddInternalParameter(_cstrMethodGUI_PromptMessage, new EventHandler(OnGuiMethodPromptMessageChanged));
			AddInternalParameter(_cstrMethodGUI_ButtonBarAbort_Enum, new EventHandler(OnGuiMethodAbortButtonChanged));
			AddInternalParameter(_cstrMethodGUI_DialogButton1_Enum, new EventHandler(OnGuiMethodDialogButtonChanged));
			// The two choice lists pass enableHandling, so a handling change also resends the list
			// with its new CustomHandling.
			AddInternalParameter(_cstrMethodGUI_Choices, new EventHandler(OnGuiMethodChoisesChanged), true);
			AddInternalParameter(_cstrMethodGUI_ChoicesResult, new EventHandler(OnGuiMethodChoisesResultChanged));
			AddInternalParameter(_cstrMethodGUI_EditField_VarName, new EventHandler(OnGuiMethodEditVariableChanged));
			AddInternalParameter(_cstrMethodGUI_MultiChoices, new EventHandler(OnGuiMethodMultiChoisesChanged), true);
			AddInternalParameter(_cstrMethodGUI_MultiChoicesResult, new EventHandler(OnGuiMethodMultiChoisesResultChanged));

			#endregion

			// Set MethodForm status
			SetModuleStatus(EddMethodModuleStatus.NoMethodRunning);
		}

		/// <summary>
		/// Disconnect is a polling handshake. The first call releases the timer and form on the
		/// calling thread, queues the shutdown worker and returns the error result. Each later call
		/// tests the event and defers to the base only once the worker has signalled, so the host
		/// must call again until the worker has finished.
		/// </summary>
		protected override enumSDKQueryDisconnectResult SdkModuleQueryDisconnect()
		{
			// queue worker thread
			if (_ShutdownCompleted == null)
			{
				_ShutdownCompleted = new ManualResetEvent(false);
				ReleaseShowGuiTimer();
				ReleaseMethodForm();
				ThreadPool.QueueUserWorkItem(new WaitCallback(SdkModuleQueryDisconnectInternal));
			}

			// WaitOne(0) only tests the event, so this call never blocks waiting for the worker.
			enumSDKQueryDisconnectResult result = enumSDKQueryDisconnectResult.enSDKQueryDisConnectError;
			if (_ShutdownCompleted.WaitOne(0, false))
				result = base.SdkModuleQueryDisconnect();

			return result;
		}

		/// <summary>
		/// Runs on a pool thread. SetDisposing is called before the abort and status writes.
		/// SetModuleStatus indexes the parameter table, so it must run before
		/// ReleaseInternalParameters sets that table to null.
		/// </summary>
		private void SdkModuleQueryDisconnectInternal(object state)
		{
			// The executor is enabled before any command below is executed.
			_SynchronousCommandExecutor.Enabled = true;

			try
			{
				base.SetDisposing();
				AbortDialog();
				SetModuleStatus(EddMethodModuleStatus.NonExisting);
				ReleaseInternalParameters();
			}
			catch (Exception ex)
			{
				Log.Error(this, "Failed to shutdown MedhotGUI module.", ex);
			}
			finally
			{
				// Set in finally, so even a failed shutdown lets SdkModuleQueryDisconnect proceed
				// to the base on its next call.
				_ShutdownCompleted.Set();
			}
		}

		protected override void OnSdkConnectionStateChanged()
		{
			base.OnSdkConnectionStateChanged();
		}

		/// <summary>
		/// Process message
		/// </summary>
		/// <param name="msg">Message for processing</param>
		public void ProcessMessage(IGuiMessage msg)
		{
			// Before initialization the parameter table does not exist, so messages are dropped
			// with a warning.
			if (!DtmBridge.IsInitialized)
			{
				// We don't have a form to process messages
				Log.Warn(this, "Failed to process message since the DtmBridge isn't initialized.");
				return;
			}

			#region GuiEddMethodDialogResultMessage

			// Only dialog results are handled; any other message type has no effect.
			if (msg is GuiEddMethodDialogResultMessage)
			{
				GuiEddMethodDialogResultMessage resultMsg = (GuiEddMethodDialogResultMessage)msg;

				if (!resultMsg.Abort)
				{
					#region Submit Dialog Result

					EddMethodParameter parameter = null;
					object result = null;
					// The result parameter is chosen from the elements last made visible. A
					// displayed menu or a choice list writes to the choice result, and a
					// multi-choice list writes to its own result. With none of these, no result is
					// written, only the button press.
					bool displayMenuGui = (_VisibleElements & GuiEddMethodUpdateFormMessage.MethodElements.MethodDisplayMenu) == GuiEddMethodUpdateFormMessage.MethodElements.MethodDisplayMenu;
					if (displayMenuGui ||
						(_VisibleElements & GuiEddMethodUpdateFormMessage.MethodElements.MethodChoices) == GuiEddMethodUpdateFormMessage.MethodElements.MethodChoices)
					{
						parameter = _IntenalParameters[_cstrMethodGUI_ChoicesResult] as EddMethodParameter;
						DbC.Assert(this, parameter != null, "Failed to get the MethodChoise parameter.");
						result = resultMsg.Result;
						if (result == null)
						{
							// For example, a displayed menu closed without a selection writes 0,
							// and a plain choice list writes 1.
							result = displayMenuGui ? _ciDefaultChoiseResultForMenuDisplay : _ciDefaultChoiseResult;
						}
					}
					else
						if ((_VisibleElements & GuiEddMethodUpdateFormMessage.MethodElements.MethodMultiChoices) == GuiEddMethodUpdateFormMessage.MethodElements.MethodMultiChoices)
						{
							parameter = _IntenalParameters[_cstrMethodGUI_MultiChoicesResult] as EddMethodParameter;
							DbC.Assert(this, parameter != null, "Failed to get the MethodMultiChoices parameter.");
							result = resultMsg.Result;
							if (result == null)
							{
								// With no selection from a multi-choice list, the parameter's
								// current value is written back unchanged.
								result = parameter.VariableValue.NativeValue;
							}
						}

					// An abort skips this whole block, so aborting never writes a result.
					if (parameter != null && result != null)
					{
						IEddWriteCommand cmd = EddCommandFactory.CreateEddWriteCommand(parameter, result);

						// The write runs through the synchronous executor, so the result is stored
						// before the button press below is written; a failure is only logged.
						GuiCommandFinishedEventArgs e =	_SynchronousCommandExecutor.Execute(cmd);
						if (e != null && !e.Succeeded)
							Log.Error(this, "Failed to write Method result.", e.Error);

						if (cmd is IDisposable)
							((IDisposable)cmd).Dispose();
					}

					#endregion
				}

				#region Submit Button Click

				// Runs for every dialog result. An abort presses the abort button parameter, and
				// any other result presses dialog button 1, each by writing 2.
				EddMethodParameter buttonParameter = _IntenalParameters[resultMsg.Abort ? _cstrMethodGUI_ButtonBarAbort_Enum : _cstrMethodGUI_DialogButton1_Enum] as EddMethodParameter;
				DbC.Assert(this, buttonParameter != null, "Failed to get internal button parameter.");

				// Create command and execute it
				IEddWriteCommand cmd2 = EddCommandFactory.CreateEddWriteCommand(buttonParameter, _ciButtonPressed);

				GuiCommandFinishedEventArgs e2 = _SynchronousCommandExecutor.Execute(cmd2);
				if (e2 != null && !e2.Succeeded)
					Log.Error(this, "Failed to write Method button click.", e2.Error);

				if (cmd2 is IDisposable)
					((IDisposable)cmd2).Dispose();

				#endregion

			}

			#endregion
		}

		#endregion

		#region Private or Protected Attributes

		/// <summary>
		/// Every internal parameter takes this access type when it is created, so an override must
		/// return its value before Initialize runs.
		/// </summary>
		protected virtual EddAccessType InternalParametersAccessType
		{
			get { return EddAccessType.Offline; }
		}

		#endregion

		#region Attributes

		private EddAccessType _ParametersAccessType;
		private ZenbeFen.Frameworks.GenericUI.Presentation.IEddMethodForm _MethodForm;
		/// <summary>
		/// Volatile because the shutdown worker also writes the status, from a pool thread.
		/// </summary>
		private volatile EddMethodModuleStatus _ModuleStatus;
		private System.Windows.Forms.Timer _ShowGuiTimer;
		private Hashtable _IntenalParameters;
        private EddMethodMenu _MethodMenu;
		private volatile GuiEddMethodUpdateFormMessage.MethodButtonsState _ButtonsState;
        /// <summary>
        /// Set when the timer tick replaced the form's buttons with the abort-only state, so the
        /// next status update sends _ButtonsState again and clears the flag.
        /// </summary>
        private bool _ButtonsStateModifiedByShowGuiTimer;
		/// <summary>
		/// Last value read from the visible-elements parameter. ProcessMessage and ShowMethodForm
		/// read it to pick result parameters and detect the menu case, and HideMethodForm resets
		/// it.
		/// </summary>
		private volatile GuiEddMethodUpdateFormMessage.MethodElements _VisibleElements;
		private readonly GuiCommandSynchronousExecutor _SynchronousCommandExecutor;
		private ManualResetEvent _ShutdownCompleted;
		/// <summary>
		/// Incremented by MethodStart and decremented by MethodEnd; MethodComplete is acted on only
		/// when the count is 0.
		/// </summary>
		private int _MethodSequenceCount = 0; //suppose the begin the first method in method sequence

		#endregion

		#region Members

		#region Parameter Help

		protected EddMethodModuleStatus ModuleStatus
		{
			get { return _ModuleStatus; }
		}

		/// <summary>
		/// Equal values are ignored, and a move from MethodRunningOpen to MethodRunningClose is
		/// refused, so a running status after the form is shown does not mark it closed again.
		/// Otherwise the new value is written to the GUIStatus parameter. The table must exist at
		/// this point, because indexing a null table throws.
		/// </summary>
		protected void SetModuleStatus(EddMethodModuleStatus value)
		{
			if (_ModuleStatus == value)
				return;

			if (_ModuleStatus == EddMethodModuleStatus.MethodRunningOpen && value == EddMethodModuleStatus.MethodRunningClose)
				return;

			_ModuleStatus = value;
			IEddWriteCommand cmd = EddCommandFactory.CreateEddWriteCommand((EddMethodParameter)_IntenalParameters[_cstrMethodGUI_GUIStatus], (int)value);

			GuiCommandFinishedEventArgs e = _SynchronousCommandExecutor.Execute(cmd);
			if (e != null && !e.Succeeded)
				Log.Error(this, "Failed to write Method status.", e.Error);

			if (cmd is IDisposable)
				((IDisposable)cmd).Dispose();
		}

		#endregion

        #region ShowGui/HideGui Methods

		/// <summary>
		/// The form is shown only while not disposing and while the SDK allows private dialogs. On
		/// first use it is created, subscribed for disposal, and every display handler is replayed.
		/// The replay is needed because those handlers do nothing while the form is null, and the
		/// current parameter values must reach the new form.
		/// </summary>
		protected virtual void ShowMethodForm()
		{
			if (!this.Disposing && ((SDKTYPELIBLib.ISDKUserInteraction)SdkManager).PrivateDialogEnabled())
			{
				if (_MethodForm == null)
				{
					_MethodForm = GuiControlFactory.CreateEddMethodForm();
					_MethodForm.Disposed += new EventHandler(OnMethodFormDisposed);
					_MethodForm.Initialize(this);
					OnGuiMethodCaptionChanged(this, EventArgs.Empty);
					OnGuiMethodNameChanged(this, EventArgs.Empty);
					OnGuiMethodIconChanged(this, EventArgs.Empty);
					OnGuiMethodPromptMessageChanged(this, EventArgs.Empty);
					OnGuiMethodAbortButtonChanged(this, EventArgs.Empty);
					OnGuiMethodDialogButtonChanged(this, EventArgs.Empty);
					OnGuiMethodChoisesChanged(this, EventArgs.Empty);
					OnGuiMethodChoisesResultChanged(this, EventArgs.Empty);
					OnGuiMethodEditVariableChanged(this, EventArgs.Empty);
					OnGuiMethodMultiChoisesChanged(this, EventArgs.Empty);
					OnGuiMethodMultiChoisesResultChanged(this, EventArgs.Empty);
				}

				// Show Method Form
				_MethodForm.ProcessMessage(new GuiEddMethodShowFormMessage());

				// Setting the status to open here also blocks later downgrades to
				// MethodRunningClose in SetModuleStatus.
				SetModuleStatus(EddMethodModuleStatus.MethodRunningOpen);
			}
			else
			{
				// When the form may not be shown, a pending menu display or a shutdown is answered
				// with an abort, so the method is not left waiting for an answer.
				bool displayMenuGui = (_VisibleElements & GuiEddMethodUpdateFormMessage.MethodElements.MethodDisplayMenu) == GuiEddMethodUpdateFormMessage.MethodElements.MethodDisplayMenu; 
				if (this.Disposing || displayMenuGui)
					AbortDialog();
			}
		}

		/// <summary>
		/// Hides the form without disposing it, resets the status to NoMethodRunning and clears the
		/// visible elements, so a later dialog result writes no choice.
		/// </summary>
		protected void HideMethodForm()
		{
			if (_MethodForm != null)
			{
				_MethodForm.ProcessMessage(new GuiEddMethodHideFormMessage());
			}

			SetModuleStatus(EddMethodModuleStatus.NoMethodRunning);
			_VisibleElements = GuiEddMethodUpdateFormMessage.MethodElements.MethodNoItemSelected;
		}

		/// <summary>
		/// The abort message goes through ProcessMessage, so it writes 2 to the abort button
		/// parameter and nothing else.
		/// </summary>
		protected void AbortDialog()
		{
			GuiEddMethodDialogResultMessage msg = new GuiEddMethodDialogResultMessage();
			msg.Abort = true;
			ProcessMessage(msg);
		}

		#endregion

		#region Internal Parameters Help Methods

		EddMethodParameter AddInternalParameter(string parameterName, EventHandler parameterValueChangedEventHandler)
		{
			return AddInternalParameter(parameterName, parameterValueChangedEventHandler, false);
		}

		/// <summary>
		/// The name must be non-empty and unique, since Hashtable.Add throws on a duplicate key. A
		/// parameter without a handler is neither subscribed nor initialized. With a handler, the
		/// handler is attached before Initialize; with enableHandling it also receives
		/// HandlingChanged.
		/// </summary>
		EddMethodParameter AddInternalParameter(string parameterName, EventHandler parameterValueChangedEventHandler, bool enableHandling)
		{
			DbC.RequireMemberNotNull(this, _IntenalParameters);
			DbC.Require(this, !GuiHelper.IsNullOrEmptyString(parameterName),
				"The 'parameterName' is an empty string.");

			EddMethodParameter parameter = new EddMethodParameter(parameterName, InternalParametersAccessType, _MethodMenu);
			_IntenalParameters.Add(parameterName, parameter);
			if (parameterValueChangedEventHandler != null)
			{
				parameter.VariableValueChanged += parameterValueChangedEventHandler;
				parameter.Initialize(this);
				if (enableHandling)
				{
					parameter.HandlingChanged += parameterValueChangedEventHandler;
					parameter.InitializeHandlingProperty();
				}
			}
			return parameter;
		}

		/// <summary>
		/// Disposes every parameter and drops the table; after this, handler calls or
		/// SetModuleStatus find no table.
		/// </summary>
		void ReleaseInternalParameters()
		{
			if (_IntenalParameters != null)
			{
				foreach (EddMethodParameter parameter in _IntenalParameters.Values)
				{
					if (parameter != null)
						parameter.Dispose();
				}

				_IntenalParameters = null;
			}
		}

		/// <summary>
		/// Disabling the timer before disposal stops further ticks. The field is then set to null,
		/// so handlers that test it skip the timer afterwards.
		/// </summary>
		void ReleaseShowGuiTimer()
		{
			if (_ShowGuiTimer != null)
			{
				_ShowGuiTimer.Enabled = false;
				_ShowGuiTimer.Dispose();
				_ShowGuiTimer = null;
			}
		}

		/// <summary>
		/// Unsubscribing first keeps this disposal from calling OnMethodFormDisposed, which would
		/// release the form again and abort the dialog.
		/// </summary>
		void ReleaseMethodForm()
		{
			if (_MethodForm != null)
			{
				_MethodForm.Disposed -= new EventHandler(OnMethodFormDisposed);
				_MethodForm.Dispose();
				_MethodForm = null;
			}
		}

		#endregion

		#region Event Handlers

        #region Module GUI

		/// <summary>
		/// Reached only when the form is disposed by something other than ReleaseMethodForm. The
		/// reference is dropped and the method is aborted, so it does not wait for an answer from a
		/// form that is gone.
		/// </summary>
		void OnMethodFormDisposed(object sender, EventArgs e)
		{
			ReleaseMethodForm();
            AbortDialog();
		}

		/// <summary>
		/// One-shot: the enabled check drops a tick that arrives after the timer was turned off,
		/// and the timer is disabled before showing the form, so it fires once each time it is
		/// armed. Any exception is reported as unrecoverable rather than escaping into the message
		/// loop.
		/// </summary>
		void OnShowGuiTimerElapsed(object sender, EventArgs e)
		{
			try
			{
                if (_ShowGuiTimer.Enabled)
                {
                    _ShowGuiTimer.Enabled = false;
                    // Computed before ShowMethodForm, which may create or show the form and so
                    // change the answer.
                    bool needPerformInitialMessage = (MethodForm == null || !MethodForm.Visible);

                    ShowMethodForm();

                    // When the form has just appeared and no elements have been chosen yet, it
                    // gets a busy status, only the prompt, and an abort-only button bar. The flag
                    // makes the next status update restore the real buttons.
                    if (needPerformInitialMessage && !this.Disposing && MethodForm != null &&
                        _VisibleElements == GuiEddMethodUpdateFormMessage.MethodElements.MethodNoItemSelected)
                    {
                        GuiEddMethodUpdateFormMessage msg = new GuiEddMethodUpdateFormMessage();
                        msg.MethodStatus = EddMethodExecutionStatus.MethodRunningBusy;
                        msg.ButtonsState = GuiEddMethodUpdateFormMessage.MethodButtonsState.MethodAbort;
                        msg.VisibleElements = GuiEddMethodUpdateFormMessage.MethodElements.MethodPromptMessage;
                        MethodForm.ProcessMessage(msg);
                        _ButtonsStateModifiedByShowGuiTimer = true;
                    }
                }
			}
			catch (Exception ex)
			{
				ErrorHelper.UnrecoverableError(this, ex);
			}
		}

		#endregion

        #region Method Parameters

		/// <summary>
		/// Reads the execution status from the parameter, acts on it, and then forwards it to the
		/// form if one exists.
		/// </summary>
		void OnGuiSwitchStatusChanged(object sender, EventArgs e)
		{
			EddMethodParameter parameter = _IntenalParameters[_cstrMethodGUI_MethodStatus_Enum] as EddMethodParameter;
			DbC.Assert(this, parameter != null, "Failed to cast 'sender' to the EddMethodParameter type.");

			EddMethodExecutionStatus status = (EddMethodExecutionStatus)(System.Convert.ToInt32(parameter.VariableValue.NativeValue));

			switch (status)
			{
                case EddMethodExecutionStatus.MethodStart:
                    // Example: MethodStart raises the count to 1, so a following MethodComplete is
                    // skipped; MethodEnd lowers it to 0, and the next MethodComplete hides and
                    // releases the form.
                    _MethodSequenceCount++;
                    break;
                case EddMethodExecutionStatus.MethodEnd:
                    _MethodSequenceCount--;
                    break;

                case EddMethodExecutionStatus.MethodComplete:
                    {
                        // During disposal the count is ignored, so the form is always closed.
                        if (_MethodSequenceCount != 0 && ! Disposing)
                        {
                            // Skip Complete Method, but still is sequence
                            break;
                        }

                        // Stopping the timer here means a method that completes before the delay
                        // elapses never shows its form.
                        if (_ShowGuiTimer != null)
                            _ShowGuiTimer.Enabled = false;
                        HideMethodForm();
                        // After release MethodForm is null, so the update below is not sent for a
                        // completed method.
                        ReleaseMethodForm();
                        break;
                    }
			    case EddMethodExecutionStatus.MethodRunningBusy:
                case EddMethodExecutionStatus.MethodRunningData:
                case EddMethodExecutionStatus.MethodRunningDisplay:
                case EddMethodExecutionStatus.MethodRunningLink:
                case EddMethodExecutionStatus.MethodRunningOk:
			    {
                    // With private dialogs disabled, a display request is answered at once with a
                    // non-abort result. As ProcessMessage shows, this writes the default result
                    // for the visible elements, if any, and presses dialog button 1.
                    if (status == EddMethodExecutionStatus.MethodRunningDisplay && !((SDKTYPELIBLib.ISDKUserInteraction)SdkManager).PrivateDialogEnabled())
                    {
                        ProcessMessage(new GuiEddMethodDialogResultMessage());
                        break; 
                    }

                    if (this.Disposing)
                        break;

					// Marks the method as running without a visible form; SetModuleStatus ignores
					// this if the form is already open.
					SetModuleStatus(EddMethodModuleStatus.MethodRunningClose);

					// A timer that is already running is left as is, so the show delay counts from
					// the first running status.
					if (_ShowGuiTimer == null || _ShowGuiTimer.Enabled)
						break;

					_ShowGuiTimer.Enabled = true;
                    break;
				}
                case EddMethodExecutionStatus.MethodInitial:
                    // no action
                    break;

				default:
					// Any status value not listed above fails the contract check.
					DbC.Fail(this, "Unhandled case in EddMethodExecutionStatus switch.");
					break;
			}

            if (MethodForm != null)
            {
                GuiEddMethodUpdateFormMessage msg = new GuiEddMethodUpdateFormMessage();
                msg.MethodStatus = status;

                // The tracked button state replaces the timer's abort-only state once, on the
                // first status update after the tick.
                if (_ButtonsStateModifiedByShowGuiTimer)
                {
                    _ButtonsStateModifiedByShowGuiTimer = false;
                    msg.ButtonsState = _ButtonsState;
                }

                MethodForm.ProcessMessage(msg);
            }
		}

		/// <summary>
		/// The value is stored before ShowMethodForm because that method reads the display-menu
		/// bit. Any non-zero value shows the form, which then receives the new element set.
		/// Convert.ToUInt16 throws OverflowException for values below 0 or above 65535.
		/// </summary>
		void OnGuiSwitchVisibleItemsChanged(object sender, EventArgs e)
		{
			EddMethodParameter parameter = _IntenalParameters[_cstrMethodGUI_VisibleDialogElements] as EddMethodParameter;
			DbC.Assert(this, parameter != null, "Failed to cast 'sender' to the EddMethodParameter type.");

			int visibleItems = System.Convert.ToUInt16(parameter.VariableValue.NativeValue);
			_VisibleElements = (GuiEddMethodUpdateFormMessage.MethodElements)visibleItems;
			if (visibleItems != 0)
				ShowMethodForm();

			if (MethodForm != null && !this.Disposing)
			{
				GuiEddMethodUpdateFormMessage msg = new GuiEddMethodUpdateFormMessage();
				msg.VisibleElements = (GuiEddMethodUpdateFormMessage.MethodElements)visibleItems;
				MethodForm.ProcessMessage(msg);
			}
		}

		void OnGuiTimerIntervalChanged(object sender, EventArgs e)
		{
			// Does nothing once the timer has been released.
			if (_ShowGuiTimer != null)
			{
				EddMethodParameter parameter = _IntenalParameters[_cstrMethodGUI_GUITimerInterval] as EddMethodParameter;
				DbC.Assert(this, parameter != null, "Failed to cast 'sender' to the EddMethodParameter type.");

				// The new interval applies to the next timer start; a timer that is already
				// running keeps counting but uses the new value. Before the device gives one (the
				// parameter reads 0 while its value is empty) the default interval stays.
				int interval = System.Convert.ToInt32(parameter.VariableValue.NativeValue);
				if (interval > 0)
					_ShowGuiTimer.Interval = interval;
			}
		}

		void OnGuiAccessTypeChanged(object sender, EventArgs e)
		{
			EddMethodParameter parameter = _IntenalParameters[_cstrMethodGUI_MethodAccessMode_Enum] as EddMethodParameter;
			DbC.Assert(this, parameter != null, "Failed to cast 'sender' to the EddMethodParameter type.");

			// Convert.ToByte throws for values outside 0 to 255; 0 maps to Offline and any other
			// byte to Online.
			EddAccessType accessMode = System.Convert.ToByte(parameter.VariableValue.NativeValue) == _ciMethodGUI_MethodAccessMode_Enum_Offline ? EddAccessType.Offline : EddAccessType.Online;
			if (_ParametersAccessType != accessMode)
			{
				_ParametersAccessType = accessMode;
			}
		}

		void OnGuiMethodCaptionChanged(object sender, EventArgs e)
		{
			// The caption, name, icon and prompt handlers do nothing while no form exists.
			// ShowMethodForm calls them after creating the form, so their current values still
			// reach it.
			if (MethodForm != null)
			{
				EddMethodParameter parameter = _IntenalParameters[_cstrMethodGUI_PDTAG] as EddMethodParameter;
				DbC.Assert(this, parameter != null, "Failed to cast 'sender' to the EddMethodParameter type.");

				GuiEddMethodUpdateFormMessage msg = new GuiEddMethodUpdateFormMessage();
				msg.FormCaption = System.Convert.ToString(parameter.VariableValue.NativeValue);
				MethodForm.ProcessMessage(msg);
			}
		}

		void OnGuiMethodNameChanged(object sender, EventArgs e)
		{
			if (MethodForm != null)
			{
				EddMethodParameter parameter = _IntenalParameters[_cstrMethodGUI_MethodName] as EddMethodParameter;
				DbC.Assert(this, parameter != null, "Failed to cast 'sender' to the EddMethodParameter type.");

				GuiEddMethodUpdateFormMessage msg = new GuiEddMethodUpdateFormMessage();
				msg.MethodName = System.Convert.ToString(parameter.VariableValue.NativeValue);
				MethodForm.ProcessMessage(msg);
			}
		}

		void OnGuiMethodIconChanged(object sender, EventArgs e)
		{
			if (MethodForm != null)
			{
				EddMethodParameter parameter = _IntenalParameters[_cstrMethodGUI_Icon_Enum] as EddMethodParameter;
				DbC.Assert(this, parameter != null, "Failed to cast 'sender' to the EddMethodParameter type.");

				GuiEddMethodUpdateFormMessage msg = new GuiEddMethodUpdateFormMessage();
				// The number is cast to MethodIcon without a range check.
				msg.Icon = (GuiEddMethodUpdateFormMessage.MethodIcon)System.Convert.ToInt32(parameter.VariableValue.NativeValue);
				MethodForm.ProcessMessage(msg);
			}
		}

		void OnGuiMethodPromptMessageChanged(object sender, EventArgs e)
		{
			if (MethodForm != null)
			{
				EddMethodParameter parameter = _IntenalParameters[_cstrMethodGUI_PromptMessage] as EddMethodParameter;
				DbC.Assert(this, parameter != null, "Failed to cast 'sender' to the EddMethodParameter type.");

				GuiEddMethodUpdateFormMessage msg = new GuiEddMethodUpdateFormMessage();
				// Trailing spaces are removed before display.
				msg.MethodPromptMessage = System.Convert.ToString(parameter.VariableValue.NativeValue).TrimEnd(' ');
				MethodForm.ProcessMessage(msg);
			}
		}

		void OnGuiMethodDialogButtonChanged(object sender, EventArgs e)
		{
			// _ButtonsState is updated only while a form exists; the call from ShowMethodForm
			// brings it up to date afterwards. Mode 3 clears the button 1 bit, and if what remains
			// equals MethodNoButtonVisible, the state falls back to MethodAbort. Any other mode
			// clears MethodAbort and sets the button 1 bit.
			if (MethodForm != null)
			{
				EddMethodParameter parameter = _IntenalParameters[_cstrMethodGUI_DialogButton1_Enum] as EddMethodParameter;
				DbC.Assert(this, parameter != null, "Failed to cast 'sender' to the EddMethodParameter type.");

				int buttonMode = System.Convert.ToInt32(parameter.VariableValue.NativeValue);
				if (buttonMode == _ciMethodButtonDisabled)
				{
					_ButtonsState &= ~GuiEddMethodUpdateFormMessage.MethodButtonsState.MethodDialogButton1Enabled;
					if (_ButtonsState == GuiEddMethodUpdateFormMessage.MethodButtonsState.MethodNoButtonVisible)
						_ButtonsState = GuiEddMethodUpdateFormMessage.MethodButtonsState.MethodAbort;
				}
				else
				{
					_ButtonsState &= ~GuiEddMethodUpdateFormMessage.MethodButtonsState.MethodAbort;
					_ButtonsState |= GuiEddMethodUpdateFormMessage.MethodButtonsState.MethodDialogButton1Enabled;
				}

				GuiEddMethodUpdateFormMessage msg = new GuiEddMethodUpdateFormMessage();
				msg.ButtonsState = _ButtonsState;
				MethodForm.ProcessMessage(msg);
			}
		}

		void OnGuiMethodAbortButtonChanged(object sender, EventArgs e)
		{
			// Same rules as the dialog button handler, applied to the button 2 bit. Example: from
			// both buttons enabled, mode 3 here leaves only button 1 enabled.
			if (MethodForm != null)
			{
				EddMethodParameter parameter = _IntenalParameters[_cstrMethodGUI_ButtonBarAbort_Enum] as EddMethodParameter;
				DbC.Assert(this, parameter != null, "Failed to cast 'sender' to the EddMethodParameter type.");

				int buttonMode = System.Convert.ToInt32(parameter.VariableValue.NativeValue);
				if (buttonMode == _ciMethodButtonDisabled)
				{
					_ButtonsState &= ~GuiEddMethodUpdateFormMessage.MethodButtonsState.MethodDialogButton2Enabled;
					if (_ButtonsState == GuiEddMethodUpdateFormMessage.MethodButtonsState.MethodNoButtonVisible)
						_ButtonsState = GuiEddMethodUpdateFormMessage.MethodButtonsState.MethodAbort;
				}
				else
				{
					_ButtonsState &= ~GuiEddMethodUpdateFormMessage.MethodButtonsState.MethodAbort;
					_ButtonsState |= GuiEddMethodUpdateFormMessage.MethodButtonsState.MethodDialogButton2Enabled;
				}

				GuiEddMethodUpdateFormMessage msg = new GuiEddMethodUpdateFormMessage();
				msg.ButtonsState = _ButtonsState;
				MethodForm.ProcessMessage(msg);
			}
		}

		/// <summary>
		/// Items are separated by ';', trimmed, and numbered from 1 in order; for example, "Yes;
		/// No" becomes 1 "Yes" and 2 "No", and an empty value gives an empty list. The list is
		/// built even without a form but sent only when one exists, together with the parameter's
		/// handling.
		/// </summary>
		void OnGuiMethodChoisesChanged(object sender, EventArgs e)
		{
			EddMethodParameter parameter = _IntenalParameters[_cstrMethodGUI_Choices] as EddMethodParameter;
			DbC.Assert(this, parameter != null, "Failed to cast 'sender' to the EddMethodParameter type.");

			string strItems = System.Convert.ToString(parameter.VariableValue.NativeValue);

			ArrayList items = new ArrayList();
			if (!GuiHelper.IsNullOrEmptyString(strItems))
			{
				string[] lstItems = strItems.Split(';');
				for (int i = 0; i < lstItems.Length; i++)
					items.Add(new EddEnumItem(i+1, lstItems[i].Trim(), string.Empty));
			}

			if (MethodForm != null)
			{
				GuiEddMethodUpdateFormMessage msg = new GuiEddMethodUpdateFormMessage();
				msg.Choises = (IEddEnumItem[])items.ToArray(typeof(IEddEnumItem));
				msg.CustomHandling = parameter.Handling;
				MethodForm.ProcessMessage(msg);
			}
		}

		/// <summary>
		/// Items come in value;label pairs; for example, "1;A;4;B" gives value 1 "A" and value 4
		/// "B". An odd count fails the assertion, and a value that is not a non-negative integer
		/// makes Convert.ToUInt64 throw.
		/// </summary>
		void OnGuiMethodMultiChoisesChanged(object sender, EventArgs e)
		{
			EddMethodParameter parameter = _IntenalParameters[_cstrMethodGUI_MultiChoices] as EddMethodParameter;
			DbC.Assert(this, parameter != null, "Failed to cast 'sender' to the EddMethodParameter type.");

			string strItems = System.Convert.ToString(parameter.VariableValue.NativeValue);

			ArrayList items = new ArrayList();
			if (!GuiHelper.IsNullOrEmptyString(strItems))
			{
				string[] lstItems = strItems.Split(';');
				DbC.Assert(this, lstItems.Length % 2 == 0, "Inconsistent count of items in the MultiChoises items list!");
				for (int i = 0; i < lstItems.Length; i+=2)
					items.Add(new EddEnumItem(System.Convert.ToUInt64(lstItems[i].Trim()), lstItems[i+1].Trim(), string.Empty));
			}

			if (MethodForm != null)
			{
				GuiEddMethodUpdateFormMessage msg = new GuiEddMethodUpdateFormMessage();
				msg.MultiChoises = (IEddEnumItem[])items.ToArray(typeof(IEddEnumItem));
				msg.CustomHandling = parameter.Handling;
				MethodForm.ProcessMessage(msg);
			}
		}

		/// <summary>
		/// If the handling, after masking, equals UniversalDefault, -1 is sent instead of the
		/// stored value; otherwise the stored value is sent as is.
		/// </summary>
		void OnGuiMethodChoisesResultChanged(object sender, EventArgs e)
		{
			EddMethodParameter parameter = _IntenalParameters[_cstrMethodGUI_ChoicesResult] as EddMethodParameter;
			DbC.Assert(this, parameter != null, "Failed to cast 'sender' to the EddMethodParameter type.");

			object result;
			if ((parameter.Handling & EddHandlingFlags.Mask) == EddHandlingFlags.UniversalDefault)
				result = -1;
			else
				result = parameter.VariableValue.NativeValue;

			if (MethodForm != null)
			{
				GuiEddMethodUpdateFormMessage msg = new GuiEddMethodUpdateFormMessage();
				msg.ChoisesValue = result;
				MethodForm.ProcessMessage(msg);
			}
		}

		/// <summary>
		/// Same rule as the single-choice result, except that the default is sent as 0.
		/// </summary>
		void OnGuiMethodMultiChoisesResultChanged(object sender, EventArgs e)
		{
			EddMethodParameter parameter = _IntenalParameters[_cstrMethodGUI_MultiChoicesResult] as EddMethodParameter;
			DbC.Assert(this, parameter != null, "Failed to cast 'sender' to the EddMethodParameter type.");

			object result;
			if ((parameter.Handling & EddHandlingFlags.Mask) == EddHandlingFlags.UniversalDefault)
				result = 0;
			else
				result = parameter.VariableValue.NativeValue;

			if (MethodForm != null)
			{
				GuiEddMethodUpdateFormMessage msg = new GuiEddMethodUpdateFormMessage();
				msg.MultiChoisesValue = result;
				MethodForm.ProcessMessage(msg);
			}
		}

		/// <summary>
		/// Only the variable name is forwarded; that variable's value is not read here.
		/// </summary>
		void OnGuiMethodEditVariableChanged(object sender, EventArgs e)
		{
			EddMethodParameter parameter = _IntenalParameters[_cstrMethodGUI_EditField_VarName] as EddMethodParameter;
			DbC.Assert(this, parameter != null, "Failed to cast 'sender' to the EddMethodParameter type.");

			string editVariableName = System.Convert.ToString(parameter.VariableValue.NativeValue);

			if (MethodForm != null)
			{
				GuiEddMethodUpdateFormMessage msg = new GuiEddMethodUpdateFormMessage();
				msg.EditVariableName = editVariableName;
				MethodForm.ProcessMessage(msg);
			}
		}

		#endregion

		#endregion

		#endregion
	}
}
