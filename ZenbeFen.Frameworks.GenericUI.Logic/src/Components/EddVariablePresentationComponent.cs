/*
 * Shows one variable as a set of GUI controls (label, status icon, editor, unit) and keeps those
 * controls in step with both the variable and the user's edits. Entity, editor and bridge events
 * never touch the controls directly. Each one ORs a bit into the shared _ComponentState. It then
 * runs UpdatePresentation at once or defers it through RequestLayoutUpdate. UpdatePresentation
 * consumes the bits in a fixed order under a counting lock, so nested calls only add bits; steps
 * that change layout run only in the OnPerformLayout pass or the initialization pass. Typing
 * drives a begin-edit, validate, accept or cancel cycle against the entity's state machine, with a
 * timed highlight after a failed write.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using ZenbeFen.EddCustomStyle;
using ZenbeFen.Frameworks.GenericUI.Commands;
using ZenbeFen.Frameworks.GenericUI.Configuration;
using ZenbeFen.Frameworks.GenericUI.Core;
using ZenbeFen.Frameworks.GenericUI.Data;
using ZenbeFen.Frameworks.GenericUI.Data.EddDataTypes;
using ZenbeFen.Frameworks.GenericUI.Data.EddEntities;
using ZenbeFen.Frameworks.GenericUI.Data.Resources;
using ZenbeFen.Frameworks.GenericUI.EddDataTypes;
using ZenbeFen.Frameworks.GenericUI.EddEntities;
using ZenbeFen.Frameworks.GenericUI.Logic.EddEntities;
using ZenbeFen.Frameworks.GenericUI.Presentation;
using ZenbeFen.Frameworks.GenericUI.Presentation.Components;
using ZenbeFen.Frameworks.GenericUI.Presentation.Controls;
using CoDIA.Infrastructure.DesignByContract;
using CoDIA.Infrastructure.Localization;
using CoDIA.Infrastructure.Logging;

namespace ZenbeFen.Frameworks.GenericUI.Logic.Components
{
    public class EddVariablePresentationComponent : EddEntityPresentationComponentBase,
        IEddVariablePresentationComponent
    {
        #region Constructor

        /// <summary>
        /// Builds the component around a managed item. The variable is then read through that item
        /// (see Entity) and is not disposed here, because _ShouldDisposeEntity is false. Controls,
        /// the timer and all event subscriptions are created later in InitializeComponent, so every
        /// control field starts null.
        /// </summary>
        public EddVariablePresentationComponent(EddManagedVariableItem managedItem)
            : base(managedItem)
        {
            _Entity = null;

            _Label = null;
            _StatusIcon = null;
            _SourceIcon = null;
            _Editor = null;
            _Unit = null;

            // VtNone until the first type-code pass copies the entity's type into this field;
            // OnEntityValueTypeCodeChanged compares new types against it.
            _EditorValueType = EddVariableTypeCode.VtNone;
            _ComponentState = EddVariableComponentStates.None;

            // Zero means no BeginPresentationUpdate is outstanding; PresentationUpdateLocked tests
            // for a count above this value.
            _PresentationUpdateLock = _PresentationUpdateUnlocked;

            _Settings = null;

            _UsedByMethodGUI = false;
            _BrowseOnly = false;
            _AccepValueOnLostFocus = false;

            _ShouldDisposeEntity = false;
            _Disposing = false;
            _ElementVisible = true;
            _LastValidatedVariableValueFormat = null;

            _HighlightWrongValueTimer = null;
            // UpdateStatusIcon compares each newly built status against this stored one to detect
            // changes, starting from the Empty value.
            _EntityStatusInfo = EddEntityStatusInfo.Empty;
        }

        /// <summary>
        /// Builds a standalone component around a variable it owns. _ShouldDisposeEntity is true,
        /// so Dispose also disposes the entity unless a caller clears ShouldDisposeEntity. This
        /// constructor passes no managed item to the base, so naming and visibility are taken from
        /// the entity itself (see GetPresentationElementQualifiedName and GetItemVisibility).
        /// </summary>
        public EddVariablePresentationComponent(EddVariable entity)
        {
            // The entity is required here because Entity falls back to the managed item only when
            // _Entity is null.
            DbC.RequireParameterNotNull(this, entity);

            _Entity = entity;

            _Label = null;
            _StatusIcon = null;
            _SourceIcon = null;
            _Editor = null;
            _Unit = null;

            _EditorValueType = EddVariableTypeCode.VtNone;
            _ComponentState = EddVariableComponentStates.None;

            _PresentationUpdateLock = _PresentationUpdateUnlocked;

            _Settings = null;

            _UsedByMethodGUI = false;
            _BrowseOnly = false;
            _AccepValueOnLostFocus = false;

            _ShouldDisposeEntity = true;
            _Disposing = false;
            _ElementVisible = true;
            _LastValidatedVariableValueFormat = null;

            _HighlightWrongValueTimer = null;
            _EntityStatusInfo = EddEntityStatusInfo.Empty;
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Sets _Disposing before anything else, so handlers and UpdatePresentationRequest/Direct
        /// calls raised during teardown return early. The timer is stopped first so no highlight
        /// callback arrives afterwards.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            _Disposing = true;
            if (disposing)
            {
                if (_HighlightWrongValueTimer != null)
                {
                    _HighlightWrongValueTimer.Stop();
                    _HighlightWrongValueTimer.Dispose();
                    _HighlightWrongValueTimer = null;
                }

                // Entity and editor handlers are detached before any control or the entity is
                // disposed, so events raised by those disposals cannot reach this component.
                UnsubscribeEntityEvents();
                UnsubscribeEditorEvents();

                if (_Label != null)
                {
                    _Label.LinkClicked -= OnLinkClicked;
                    _Label.Dispose();
                    _Label = null;
                }

                if (_StatusIcon != null)
                {
                    _StatusIcon.Dispose();
                    _StatusIcon = null;
                }

                if (_SourceIcon != null)
                {
                    _SourceIcon.Dispose();
                    _SourceIcon = null;
                }

                if (_Editor != null)
                {
                    _Editor.Dispose();
                    _Editor = null;
                }

                if (_Unit != null)
                {
                    _Unit.Dispose();
                    _Unit = null;
                }

                // Only an owned entity is disposed; a managed item's variable stays with its
                // owner.
                if (_ShouldDisposeEntity && _Entity != null)
                {
                    _Entity.Dispose();
                    _Entity = null;
                }
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds a control name of the form element_entityType_entityName_suffix. With a managed
        /// item the suffix is its ItemID, so element "Editor" of item 7 gives
        /// Editor_&lt;type&gt;_&lt;name&gt;_7. A standalone component uses its own GetHashCode,
        /// which gives two components for the same variable different names.
        /// </summary>
        protected override string GetPresentationElementQualifiedName(string presentationElementName)
        {
            if (ManagedItem != null)
            {
                return
                    String.Format(
                        "{0}_{1}_{2}_{3}", presentationElementName,
                        MenuItemInternal.EntityRef.EntityType, MenuItemInternal.EntityRef.EntityName,
                        ManagedItem.ItemID);
            }
            return String.Format(
                "{0}_{1}_{2}_{3}", presentationElementName,
                _Entity.EntityRef.EntityType, _Entity.EntityRef.EntityName,
                GetHashCode());
        }

        #endregion

        #region Initialize EddVariablePresentationComponent

        /// <summary>
        /// Creates the status icon, the one-shot highlight timer and all entity and bridge
        /// subscriptions, then runs one direct update that carries PresentationInitialization. That
        /// bit lets the layout part of UpdatePresentation run even though layoutChangesAllowed is
        /// false, so the editor, label, unit, read-only state and status are built at once.
        /// LayoutChangedEventPending stays set until the first OnPerformLayout pass raises the
        /// event.
        /// </summary>
        protected override void InitializeComponent()
        {
            _StatusIcon = CreateStatusIcon();

            _HighlightWrongValueTimer = new System.Timers.Timer();
            _HighlightWrongValueTimer.SynchronizingObject = DtmBridge.DtmUserInterface as ISynchronizeInvoke;
            _HighlightWrongValueTimer.Elapsed += OnHighlightWrongValueTimerElapsed;
            _HighlightWrongValueTimer.AutoReset = false;
            _HighlightWrongValueTimer.Interval = _HighlightWrongValueTimeout;

            // Entity events.
            Entity.LabelChanged += OnEntityLabelChanged;
            Entity.HelpChanged += OnEntityHelpChanged;
            Entity.UnitChanged += OnEntityUnitChanged;
            Entity.StyleChanged += OnEntityStyleChanged;
            Entity.VariableValueTypeCodeChanged += OnEntityValueTypeCodeChanged;
            Entity.VariableValueChanged += OnEntityValueChanged;
            Entity.DisplayFormatChanged += OnEntityDisplayFormatChanged;
            Entity.EditFormatChanged += OnEntityEditFormatChanged;
            Entity.EnumItemsChanged += OnEntityEnumItemsChanged;
            Entity.EntityStatusChanged += OnEntityStatusChanged;
            Entity.StateMachine.ParallelStatesChanged += OnEntityStateMachineParallelStatesChanged;
            Entity.EntityStateTransitionCompleted += OnEntityStateMachineTransitionCompleted;
            Entity.StatusHelpChanged += OnEntityStatusHelpChanged;
            Entity.HelpLinkChanged += OnEntityHelpLinkChanged;

            DtmBridge.DtmInfo.DataSourceChanged += OnDtmInfoDataSourceChanged;
            DtmBridge.DtmInfo.UserChanged += OnDtmInfoUserChanged;

            UpdatePresentationDirect(EddVariableComponentStates.EntityParallelStatesChanged |
                                     EddVariableComponentStates.EntityStatusChanged |
                                     EddVariableComponentStates.EntityVariableTypeCodeChanged |
                                     EddVariableComponentStates.EntityLabelChanged |
                                     EddVariableComponentStates.EntityUnitChanged |
                                     EddVariableComponentStates.PresentationInitialization);
        }

        /// <summary>
        /// This is the one caller here that passes true. Editor replacement, label and unit
        /// creation, visibility changes and the layout-changed event are therefore applied only
        /// from here or during the initialization pass.
        /// </summary>
        protected override void OnPerformLayout()
        {
            UpdatePresentation(true);
        }

        #endregion

        #region Private Fields

        private IGuiLabel _Label;
        private IGuiPictureBox _StatusIcon;
        private IGuiPictureBox _SourceIcon;
        private IEddVariableValueEditor _Editor;
        private IGuiLabel _Unit;
        private EddVariableTypeCode _EditorValueType;
        /// <summary>
        /// Bit set of pending work and of the user-edit state (see EddVariableComponentStates).
        /// Handlers add bits; UpdatePresentation and its helpers clear each bit once they have
        /// applied it.
        /// </summary>
        private EddVariableComponentStates _ComponentState;
        /// <summary>
        /// Set at the start of Dispose and never cleared; every update path checks it.
        /// </summary>
        private bool _Disposing;
        /// <summary>
        /// Nesting counter for BeginPresentationUpdate/EndPresentationUpdate, which keeps
        /// UpdatePresentation from running its main block twice at once.
        /// </summary>
        private int _PresentationUpdateLock;
        private IParameterPresentationSettings _Settings;
        private EddVariable _Entity;
        private bool _ShouldDisposeEntity;
        private bool _BrowseOnly;
        /// <summary>
        /// Copied to each editor. When true, static hints are off, and an invalid value that cannot
        /// be accepted is cancelled once focus has left the editor.
        /// </summary>
        private bool _AccepValueOnLostFocus;
        private bool _UsedByMethodGUI;
        /// <summary>
        /// Last visibility applied to the controls; compared with GetItemVisibility to detect a
        /// change.
        /// </summary>
        private bool _ElementVisible;
        /// <summary>
        /// One-shot timer that ends the wrong-value highlight after a failed write.
        /// </summary>
        private System.Timers.Timer _HighlightWrongValueTimer;
        /// <summary>
        /// Format description from the last edit-format check; it is inserted into the
        /// invalid-format status message.
        /// </summary>
        private string _LastValidatedVariableValueFormat;
        /// <summary>
        /// Last status and message built by UpdateStatusIcon. The error message command runs only
        /// when this changes to an Invalid status.
        /// </summary>
        private EddEntityStatusInfo _EntityStatusInfo;

        private static readonly int _PresentationUpdateUnlocked = 0;
        /// <summary>
        /// Timer interval in milliseconds, so the wrong-value highlight ends 15 seconds after a
        /// failed write unless it is cleared earlier.
        /// </summary>
        private static readonly int _HighlightWrongValueTimeout = 15000;

        #endregion

        #region Presentation Element Names

        /// <summary>
        /// Element names that form the first part of each control's qualified name.
        /// </summary>
        private struct PresentationElementName
        {
            public static readonly string Label = "Label";
            public static readonly string StatusIcon = "StatusIcon";
            public static readonly string SourceIcon = "SourceIcon";
            public static readonly string Editor = "Editor";
            public static readonly string Unit = "Unit";
        }

        #endregion

        #region Implement IEddVariablePresentationComponent

        public IGuiLabel Label { get { return _Label; } }
        public IGuiPictureBox StatusIcon { get { return _StatusIcon; } }
        public IGuiPictureBox SourceIcon { get { return _SourceIcon; } }
        public IEddVariableValueEditor Editor { get { return _Editor; } }
        public IGuiLabel Unit { get { return _Unit; } }

        /// <summary>
        /// Assigning null stores it without a refresh. A non-null value marks widths and alignment
        /// for reapplication in the next layout part that has an editor.
        /// </summary>
        public IParameterPresentationSettings Settings
        {
            get { return _Settings; }
            set
            {
                _Settings = value;
                if (_Settings != null) UpdatePresentationDirect(EddVariableComponentStates.EditorPresentationSettingsChanged);
            }
        }

        /// <summary>
        /// Only a real change does work. The bit set here is applied to the editor in the layout
        /// part of UpdatePresentation, so after this direct call it takes effect at the next
        /// OnPerformLayout, which also raises the layout-changed event. BrowseOnly also decides
        /// whether a Good or blank status shows the empty image or no image.
        /// </summary>
        public bool BrowseOnly
        {
            get { return _BrowseOnly; }
            set
            {
                if (_BrowseOnly != value)
                {
                    _BrowseOnly = value;
                    UpdatePresentationDirect(EddVariableComponentStates.LayoutChangedEventPending);
                }
            }
        }

        /// <summary>
        /// Stored for editors created later (SubscribeEditorEvents copies it) and pushed to the
        /// current editor at once.
        /// </summary>
        public bool AccepValueOnLostFocus
        {
            get { return _AccepValueOnLostFocus; }
            set
            {
                _AccepValueOnLostFocus = value;
                if (Editor != null) Editor.AccepValueOnLostFocus = value;
            }
        }

        /// <summary>
        /// Settings are assigned before Initialize, so their bit is already pending when
        /// initialization runs. If the bridge cannot be reached yet, UpdatePresentation returns
        /// early and the bit stays set.
        /// </summary>
        public void InitializeWithDtmBridgeFromEntity()
        {
            Settings = Entity.GetDtmBridge().GuiConfiguration.ParameterPresentationSettings;
            Initialize(Entity.GetDtmBridge());
        }

        public bool ShouldDisposeEntity
        {
            get { return _ShouldDisposeEntity; }
            set { _ShouldDisposeEntity = value; }
        }

        /// <summary>
        /// The minimum editor width depends on this flag (see ApplyPresentationSettingsToEditor),
        /// so a change reapplies the settings when there are any.
        /// </summary>
        public bool UsedByMethodGUI
        {
            get { return _UsedByMethodGUI; }
            set
            {
                if (_UsedByMethodGUI != value)
                {
                    _UsedByMethodGUI = value;
                    if (_Settings != null) UpdatePresentationDirect(EddVariableComponentStates.EditorPresentationSettingsChanged);
                }
            }
        }

        protected EddManagedVariableItem ManagedItemInternal
        {
            get { return (EddManagedVariableItem)ManagedItem; }
        }

        /// <summary>
        /// The owned variable when one was passed to the constructor, otherwise the managed item's
        /// variable.
        /// </summary>
        protected EddVariable Entity
        {
            get { return _Entity ?? ManagedItemInternal.Entity; }
        }

        /// <summary>
        /// Null without a managed item; UpdateEditorControl then parses the style from the entity's
        /// XML instead.
        /// </summary>
        protected EddManagedVariableItemStyleHelper StyleHelper
        {
            get { return ManagedItemInternal != null ? ManagedItemInternal.StyleHelper : null; }
        }

        #endregion

        #region Implement EddVariablePresentationComponent protected

        /// <summary>
        /// True when every bit of state is set; None is read as "no bits set at all". Example: with
        /// _ComponentState = 128|4096 = 4224 (UserChangingEditorValue|UserValueValid),
        /// GetState(128|8192) is false, because 4224 &amp; 8320 = 128, not 8320.
        /// </summary>
        protected bool GetState(EddVariableComponentStates state)
        {
            if (state == EddVariableComponentStates.None) return _ComponentState == EddVariableComponentStates.None;
            return ((_ComponentState & state) == state);
        }

        /// <summary>
        /// True when at least one bit of states is set; with the same 4224, GetAnyState(128|8192)
        /// is true. None again means the whole set is empty.
        /// </summary>
        protected bool GetAnyState(EddVariableComponentStates states)
        {
            if (states == EddVariableComponentStates.None) return _ComponentState == EddVariableComponentStates.None;
            return ((_ComponentState & states) != EddVariableComponentStates.None);
        }

        /// <summary>
        /// Sets or clears the given bits. SetState(None, true) clears every bit, and SetState(None,
        /// false) changes nothing.
        /// </summary>
        protected void SetState(EddVariableComponentStates state, bool value)
        {
            if (value)
            {
                if (state == EddVariableComponentStates.None) _ComponentState = EddVariableComponentStates.None;
                else _ComponentState |= state;
            }
            else if (state != EddVariableComponentStates.None)
            {
                _ComponentState &= ~state;
            }
        }

        /// <summary>
        /// Calls nest: only the outermost EndPresentationUpdate can trigger the follow-up layout
        /// request.
        /// </summary>
        protected void BeginPresentationUpdate()
        {
            _PresentationUpdateLock++;
        }

        /// <summary>
        /// When the outermost update ends and bits are still pending, another layout update is
        /// requested so they are not lost. Such bits were either added by nested calls or
        /// deliberately left over, such as LayoutChangedEventPending after a direct pass.
        /// </summary>
        protected void EndPresentationUpdate()
        {
            _PresentationUpdateLock--;

            if ((_PresentationUpdateLock == _PresentationUpdateUnlocked) &&
                !GetState(EddVariableComponentStates.None))
            {
                RequestLayoutUpdate();
            }
        }

        protected bool PresentationUpdateLocked
        {
            get { return (_PresentationUpdateLock > _PresentationUpdateUnlocked); }
        }

        /// <summary>
        /// Records the bits and leaves the work to RequestLayoutUpdate. Used where a change needs
        /// the layout part (editor replacement) or should run after the current handler. Ignored
        /// while disposing or for None.
        /// </summary>
        protected void UpdatePresentationRequest(EddVariableComponentStates state)
        {
            if (!_Disposing && (state != EddVariableComponentStates.None))
            {
                SetState(state, true);
                RequestLayoutUpdate();
            }
        }

        /// <summary>
        /// Records the bits and runs UpdatePresentation(false) at once. Steps that need layout are
        /// skipped and their bits stay pending for the next layout pass. Inside a running update
        /// the lock reduces this call to adding bits.
        /// </summary>
        protected void UpdatePresentationDirect(EddVariableComponentStates state)
        {
            if (!_Disposing && (state != EddVariableComponentStates.None))
            {
                SetState(state, true);
                UpdatePresentation(false);
            }
        }

        /// <summary>
        /// Applies pending bits in a fixed order: suspend/resume bookkeeping, end-of-edit cleanup
        /// and edit suspension, then under the lock the layout steps (type, settings, label, unit),
        /// help, parallel states, editor value, status icon, and last visibility and the layout
        /// event. Each step clears its own bit after applying it, so unhandled bits survive to a
        /// later pass.
        /// </summary>
        protected virtual void UpdatePresentation(bool layoutChangesAllowed)
        {
            // Nothing is applied without a usable bridge, but the bits already set remain for a
            // later call.
            if (!CanAccessDtmBridge)
            {
                Log.Debug(this, "Ignore UpdatePresentation call for Variable as DtmBridge isn't accessible: " + Entity.EntityName);
                return;
            }

            // Runs before the edit checks, so a resume pulls the withheld entity value and status
            // back in the same pass.
            SuspendResumeEditorUpdates();

            bool canUpdateEditorLayout = false;
            // An edit session has ended (accepted or cancelled), so all user-edit bits are
            // cleared. A write failure is kept only if it was still being highlighted (both
            // UserValueWriteFailed and SuspendEditorUpdates set) and no resume is pending. The
            // failed icon then stays until the highlight ends. EntityStatusChanged makes the icon
            // return to the entity's own status.
            if (GetState(EddVariableComponentStates.UserChangedEditorValue))
            {
                bool userValueWriteFailed =
                    GetState(EddVariableComponentStates.UserValueWriteFailed |
                             EddVariableComponentStates.SuspendEditorUpdates);

                SetState(
                    EddVariableComponentStates.UserChangingEditorValue |
                    EddVariableComponentStates.UserChangedEditorValue |
                    EddVariableComponentStates.UserValueOutOfRange |
                    EddVariableComponentStates.UserValueTooLong |
                    EddVariableComponentStates.UserValueWrong |
                    EddVariableComponentStates.UserValueValid |
                    EddVariableComponentStates.UserValueWriteFailed |
                    EddVariableComponentStates.UserValueInvalidFormat |
                    EddVariableComponentStates.UserValueInvalidAsciiString,
                    false);
                if (userValueWriteFailed && !GetState(EddVariableComponentStates.ResumeEditorUpdates))
                {
                    SetState(EddVariableComponentStates.UserValueWriteFailed, true);
                }

                // The editor may relayout again; UpdateEditorValue applies this through
                // EditorCanUpdateLayout.
                canUpdateEditorLayout = true;
                SetState(EddVariableComponentStates.EntityStatusChanged, true);
            }

            // Starts unsuspended. An active user edit suspends the full refresh below, unless an
            // entity change is pending while the entity is no longer in Editing or Reduced state.
            bool presentationUpdateSuspended = false;
            // While the user types, the editor's layout is frozen and the full refresh is
            // withheld, so the typed text is not overwritten.
            if (GetState(EddVariableComponentStates.UserChangingEditorValue))
            {
                presentationUpdateSuspended = true;

                if (Editor != null)
                {
                    canUpdateEditorLayout = false;
                    Editor.CanUpdateLayout = false;
                }

                if (GetAnyState(
                        EddVariableComponentStates.EntityValueChanged |
                        EddVariableComponentStates.EntityEnumItemsChanged |
                        EddVariableComponentStates.EntityVariableTypeCodeChanged))
                {
                    // A value, enum-item or type change from the entity lets the refresh run,
                    // unless the entity state test below suspends it again.
                    presentationUpdateSuspended = false;

                    // UpdateStatusIcon, while editing...
                    if (Entity.EntityState == EddEntityState.Editing ||
                        Entity.EntityState == EddEntityState.Reduced)
                    {
                        presentationUpdateSuspended = true;
                    }
                }

                // Validation results are shown even while the refresh is suspended, so the status
                // icon follows each change's result.
                if (GetAnyState(
                        EddVariableComponentStates.UserValueOutOfRange |
                        EddVariableComponentStates.UserValueTooLong |
                        EddVariableComponentStates.UserValueWrong |
                        EddVariableComponentStates.UserValueValid |
                        EddVariableComponentStates.UserValueWriteFailed |
                        EddVariableComponentStates.UserValueInvalidFormat |
                        EddVariableComponentStates.UserValueInvalidAsciiString))
                {
                    UpdateStatusIcon();
                }
            }

            // Records the decision for UpdateEditorValue, which re-enables the editor's layout and
            // then clears this bit.
            SetState(EddVariableComponentStates.EditorCanUpdateLayout, canUpdateEditorLayout);

            // Runs only when not suspended, something is pending and no update is already running.
            // A nested call falls through here and leaves its bits for EndPresentationUpdate.
            if (!presentationUpdateSuspended && !GetState(EddVariableComponentStates.None) && !PresentationUpdateLocked)
            {
                BeginPresentationUpdate();
                try
                {
                    // PresentationInitialization acts like layout permission during the first
                    // pass, and it is cleared only together with LayoutChangedEventPending.
                    bool isInit = GetState(EddVariableComponentStates.PresentationInitialization);
                    if (layoutChangesAllowed || isInit)
                    {
                        // Entity value type has been changed.
                        if (GetState(EddVariableComponentStates.EntityVariableTypeCodeChanged))
                        {
                            SetState(EddVariableComponentStates.EntityVariableTypeCodeChanged, false);

                            // The editor type follows the entity's current value type;
                            // UpdateEditorControl selects the editor from this field.
                            _EditorValueType = Entity.VariableValue.VariableTypeCode;

                            // A new editor needs read-only state, visibility, settings and a
                            // layout event. When the editor is only removed, the layout event
                            // alone is needed.
                            bool editorRecreated = UpdateEditorControl();
                            if (editorRecreated)
                            {
                                if (Editor != null)
                                {
                                    UpdateEditorReadOnlyState();
                                    Editor.Visible = GetItemVisibility();

                                    SetState(
                                        EddVariableComponentStates.LayoutChangedEventPending |
                                        EddVariableComponentStates.EditorPresentationSettingsChanged, true);
                                }
                                else
                                {
                                    SetState(EddVariableComponentStates.LayoutChangedEventPending, true);
                                }
                            }
                        }

                        // Update Editor presentation settings.
                        if (Editor != null)
                        {
                            if (GetState(EddVariableComponentStates.EditorPresentationSettingsChanged))
                            {
                                SetState(EddVariableComponentStates.EditorPresentationSettingsChanged, false);
                                ApplyPresentationSettingsToEditor();
                            }

                            // A pending layout event covers both a BrowseOnly change and a fresh
                            // editor, so BrowseOnly is pushed in both cases.
                            if (GetState(EddVariableComponentStates.LayoutChangedEventPending))
                            {
                                Editor.BrowseOnly = BrowseOnly;
                            }
                        }
                        else
                        {
                            // Without an editor the settings bit has nothing to apply to and is
                            // dropped; creating an editor sets it again.
                            SetState(EddVariableComponentStates.EditorPresentationSettingsChanged, false);
                        }

                        // Entity's label has been changed.
                        if (GetState(EddVariableComponentStates.EntityLabelChanged))
                        {
                            SetState(EddVariableComponentStates.EntityLabelChanged, false);

                            // An empty or null label removes the label control; otherwise the
                            // control is created on first need. A new label marks the help and
                            // help-link bits, and the help block below applies them in this same
                            // pass.
                            string text = Entity.Label;
                            bool isEmpty = text.IsNullOrEmptyString();
                            if (isEmpty)
                            {
                                if (_Label != null)
                                {
                                    _Label.LinkClicked -= OnLinkClicked;
                                    _Label.Dispose();
                                    _Label = null;
                                }
                            }
                            else
                            {
                                if (_Label == null)
                                {
                                    _Label = CreateLabel();
                                    _Label.Visible = GetItemVisibility();
                                    _Label.LinkClicked += OnLinkClicked;

                                    SetState(EddVariableComponentStates.EntityHelpChanged |
                                             EddVariableComponentStates.EntityHelpLinkChanged |
                                             EddVariableComponentStates.LayoutChangedEventPending, true);
                                }
                                _Label.Text = text;
                            }
                        }

                        // Entity's unit has been changed.
                        if (GetState(EddVariableComponentStates.EntityUnitChanged))
                        {
                            SetState(EddVariableComponentStates.EntityUnitChanged, false);

                            // Same scheme for the unit: empty text disposes the control, while
                            // non-empty text creates it once and updates its text.
                            string text = Entity.Unit;
                            bool isEmpty = text.IsNullOrEmptyString();
                            if (isEmpty)
                            {
                                if (_Unit != null)
                                {
                                    _Unit.Dispose();
                                    _Unit = null;
                                }
                            }
                            else
                            {
                                if (_Unit == null)
                                {
                                    _Unit = CreateUnit();
                                    _Unit.Visible = GetItemVisibility();

                                    SetState(EddVariableComponentStates.LayoutChangedEventPending, true);
                                }
                                _Unit.Text = text;
                            }
                        }
                    }

                    // Help bits can only be applied to an existing label. Without one they are
                    // dropped, and creating the label later sets them again.
                    if (Label != null)
                    {
                        // Entity's help has been changed.
                        if (GetState(EddVariableComponentStates.EntityHelpChanged))
                        {
                            SetState(EddVariableComponentStates.EntityHelpChanged, false);
                            Label.ToolTip = Entity.Help;
                        }
                        // Entity's help link has been changed.
                        if (GetState(EddVariableComponentStates.EntityHelpLinkChanged))
                        {
                            SetState(EddVariableComponentStates.EntityHelpLinkChanged, false);

                            // The link is enabled only when the bridge's help context mode is not
                            // Disabled and the entity has a non-empty help link.
                            bool linkEnabled = (DtmBridge.GuiConfiguration.DtmHelpSettings.HelpContextMode !=
                                                Configuration.HelpContextMode.Disabled) &&
                                               (!Entity.HelpLink.IsNullOrEmptyString());

                            Label.LinkEnabled = linkEnabled;
                        }
                    }
                    else
                    {
                        SetState(EddVariableComponentStates.EntityHelpChanged |
                                 EddVariableComponentStates.EntityHelpLinkChanged,
                                 false);
                    }

                    // Entity's parallel state has been changed.
                    if (GetState(EddVariableComponentStates.EntityParallelStatesChanged))
                    {
                        // Parallel-state changes re-evaluate read-only state and visibility; data
                        // source and user changes also raise this bit. A visibility difference is
                        // only marked here and is applied in the layout part below.
                        SetState(EddVariableComponentStates.EntityParallelStatesChanged, false);

                        UpdateEditorReadOnlyState();

                        // Element visibility has been changed.
                        bool elementVisible = GetItemVisibility();
                        if (_ElementVisible != elementVisible)
                            SetState(EddVariableComponentStates.ElementVisibleChanged, true);
                    }

                    // Both run on every pass through this block, and each checks its own bits.
                    UpdateEditorValue();
                    UpdateStatusIcon();

                    if (layoutChangesAllowed || isInit)
                    {
                        if (GetState(EddVariableComponentStates.ElementVisibleChanged))
                        {
                            SetState(EddVariableComponentStates.ElementVisibleChanged, false);
                            bool visible = GetItemVisibility();
                            _ElementVisible = visible;

                            // All existing controls switch visibility together; null entries are
                            // skipped.
                            foreach (IGuiControl guiControl in new IGuiControl[] {Label, StatusIcon, SourceIcon, Editor, Unit})
                            {
                                if (guiControl != null) guiControl.Visible = visible;
                            }
                        }

                        // The event is raised only from a real layout pass, never from the
                        // initialization pass. For this reason PresentationInitialization is
                        // cleared here together with the pending event.
                        if (layoutChangesAllowed && GetState(EddVariableComponentStates.LayoutChangedEventPending))
                        {
                            SetState(EddVariableComponentStates.LayoutChangedEventPending | EddVariableComponentStates.PresentationInitialization, false);
                            RaiseLayoutChangedEvent();
                        }
                    }
                }
                finally
                {
                    // Releases the lock; bits added during this pass lead EndPresentationUpdate to
                    // request another layout update.
                    EndPresentationUpdate();
                }
            }
        }

        /// <summary>
        /// Handles the end of a wrong-value highlight. ResumeEditorUpdates clears both suspend
        /// bits, and a write failure is forgotten unless an edit is still open. If the entity is
        /// not Editing, the observers' latest value, status and status help are copied into the
        /// entity, and bits are set so this pass redraws them. While still suspended, only status
        /// bits are set so the icon can refresh.
        /// </summary>
        private void SuspendResumeEditorUpdates()
        {
            if (GetState(EddVariableComponentStates.ResumeEditorUpdates))
            {
                SetState(EddVariableComponentStates.SuspendEditorUpdates | EddVariableComponentStates.ResumeEditorUpdates, false);

                if (GetState(EddVariableComponentStates.UserValueWriteFailed) &&
                    !GetState(EddVariableComponentStates.UserChangingEditorValue) &&
                    !GetState(EddVariableComponentStates.UserChangedEditorValue))
                {
                    SetState(EddVariableComponentStates.UserValueWriteFailed, false);
                }

                if (Entity.EntityState != EddEntityState.Editing)
                {
                    if (Entity.VariableValueObserver != null)
                        Entity.VariableValue = Entity.VariableValueObserver.Value;

                    if (Entity.EntityStatusObserver != null)
                        Entity.EntityStatus = Entity.EntityStatusObserver.Value;

                    if (Entity.StatusHelpObserver != null)
                        Entity.StatusHelp = Entity.StatusHelpObserver.Value;
                }

                SetState(
                    EddVariableComponentStates.EntityValueChanged |
                    EddVariableComponentStates.EntityStatusChanged |
                    EddVariableComponentStates.EntityStatusHelpChanged, true);
            }
            else if (GetState(EddVariableComponentStates.SuspendEditorUpdates))
            {
                SetState(
                    EddVariableComponentStates.EntityStatusChanged |
                    EddVariableComponentStates.EntityStatusHelpChanged,
                    true);
            }
        }

        /// <summary>
        /// Enabled follows the entity's parallel states. The editor is read-only when those states
        /// say so, the data source is not Online, or the user role is Observer. Without edit-format
        /// validation the text format depends on read-only state, so a change marks the display
        /// format (now read-only) or the edit format (now editable) for UpdateEditorValue to
        /// redraw.
        /// </summary>
        protected void UpdateEditorReadOnlyState()
        {
            if (!_Disposing && Editor != null)
            {
                // Mandatory parameters evaluation.
                Editor.Enabled = Entity.StateMachine.ParallelStates.Enabled;

                bool readOnly = (Entity.StateMachine.ParallelStates.Readonly ||
                                 DtmBridge.DtmInfo.DataSource.DataSourceState != DtmDataTypes.DtmDataSourceState.Online);

                // Update user role evaluation.
                readOnly = readOnly || (DtmBridge.DtmInfo.User.UserRole == DtmDataTypes.DtmUserRole.Observer);

                if (Editor.ReadOnly != readOnly)
                {
                    Editor.ReadOnly = readOnly;
                    if (!Settings.UseEditFormatValidation)
                    {
                        SetState((readOnly ? EddVariableComponentStates.EntityDisplayFormatChanged : EddVariableComponentStates.EntityEditFormatChanged), true);
                    }
                }
            }
        }

        /// <summary>
        /// Makes the editor match the style and _EditorValueType, returning true when an editor was
        /// created or removed; it must run under BeginPresentationUpdate. A plug-in style always
        /// disposes and recreates the editor. Otherwise an existing editor with the matching
        /// interface is kept and only a mismatch replaces it. A replacement sets the value or
        /// enum-items bit so that UpdateEditorValue fills it.
        /// </summary>
        protected virtual bool UpdateEditorControl()
        {
            bool editorRecreated = false;
            if (!_Disposing)
            {
                // BeginPresentationUpdate have to be called before UpdateEditorControl!
                DbC.Assert(this, PresentationUpdateLocked, "The BeginPresentationUpdate method should be called before call the UpdateEditorControl method.");

                // The managed item's style helper is preferred; without one the entity's Style XML
                // is parsed.
                TopLevelObjectStyle variableStyle = 
                    (StyleHelper != null) ? StyleHelper.GetPluginStyle() : TopLevelObjectStyle.FromXml(Entity.Style);

                // Check plug-in value editor.
                if (variableStyle.IsPluginDefined)
                {
                    SafeDisposeEditorControl();

                    // Without a reachable bridge the old editor is already gone and none is
                    // created, yet true is returned. Editor events are subscribed only when the
                    // plug-in control supports the editor interface.
                    if (CanAccessDtmBridge)
                    {
                        IEddVariableValueEditorPlugin _editorPlugin = DtmBridge.GuiControlFactory.CreateEddVariableValueEditorPlugin();
                        DbC.Assert(this, _editorPlugin != null, "Failed to create an IEddVariableValueEditorPlugin control.");
                        _editorPlugin.Initialize(DtmBridge, variableStyle, Entity.EntityName);

                        _Editor = _editorPlugin;
                        if (_editorPlugin.PluginControlSupportsEditorInterface)
                        {
                            SubscribeEditorEvents();
                        }
                    }
                    editorRecreated = true;
                }
                else
                {
                    switch (_EditorValueType)
                    {
                        case EddVariableTypeCode.VtString:
                        case EddVariableTypeCode.Bit1:
                        case EddVariableTypeCode.Bit2:
                        case EddVariableTypeCode.Bit4:
                        case EddVariableTypeCode.Bit7:
                        case EddVariableTypeCode.VtINT32:
                        case EddVariableTypeCode.VtUInt32:
                        case EddVariableTypeCode.VtFloat:
                        case EddVariableTypeCode.VtDouble:
                        case EddVariableTypeCode.VtDate:
                        case EddVariableTypeCode.VtPasswordAscii:
                        case EddVariableTypeCode.StringWithoutUTF8:
                        case EddVariableTypeCode.Unicode:
                        case EddVariableTypeCode.TimeDifference:
                        case EddVariableTypeCode.TelralorDate:
                        case EddVariableTypeCode.Currency:
                            // A text editor is kept; a plug-in or enumerated editor is replaced.
                            if (!(_Editor is IEddVariableTextValueEditor))
                            {
                                SafeDisposeEditorControl();

                                _Editor = CreateEditor();
                                DbC.Assert(this, _Editor != null,
                                           "Failed to create an IEddVariableTextValueEditor control.");
                                SubscribeEditorEvents();

                                SetState(EddVariableComponentStates.EntityValueChanged, true);

                                editorRecreated = true;
                            }
                            ((IEddVariableTextValueEditor)_Editor).UsePasswordChar = (_EditorValueType == EddVariableTypeCode.VtPasswordAscii);
                            break;

                        // Bit-enumerated values get their own editor. A new one is marked for its
                        // enum items, and filling those items in turn marks the value.
                        case EddVariableTypeCode.VtBitEnum:
                            if (_Editor is IEddVariableBitEnumeratedValueEditor)
                            {
                                break;
                            }
                            SafeDisposeEditorControl();

                            _Editor = CreateEditor();
                            DbC.Assert(this, _Editor != null,
                                       "Failed to create an IEddVariableTextValueEditor control.");
                            SubscribeEditorEvents();

                            SetState(EddVariableComponentStates.EntityEnumItemsChanged, true);

                            editorRecreated = true;
                            break;

                        // Enum and index types share one editor kind and its enum-items refresh.
                        case EddVariableTypeCode.VtEnum:
                        case EddVariableTypeCode.VtIndex:
                            if (_Editor is IEddVariableEnumeratedValueEditor)
                            {
                                break;
                            }
                            SafeDisposeEditorControl();

                            _Editor = CreateEditor();
                            DbC.Assert(this, _Editor != null,
                                       "Failed to create an IEddVariableTextValueEditor control.");
                            SubscribeEditorEvents();

                            SetState(EddVariableComponentStates.EntityEnumItemsChanged, true);

                            editorRecreated = true;
                            break;

                        // Unknown values get the unknown-value presenter, filled from the value's
                        // plain string form.
                        case EddVariableTypeCode.Unknown:
                            if (_Editor is IEddVariableUnknownValuePresenter)
                            {
                                break;
                            }
                            SafeDisposeEditorControl();

                            _Editor = CreateEditor();
                            DbC.Assert(this, _Editor != null,
                                       "Failed to create an IEddVariableUnknownValuePresenter control.");
                            SubscribeEditorEvents();

                            SetState(EddVariableComponentStates.EntityValueChanged, true);

                            editorRecreated = true;
                            break;

                        // VtNone and every unlisted code leave no editor. An existing one is
                        // disposed, and codes other than VtNone are logged as critical.
                        default:
                            if (_EditorValueType != EddVariableTypeCode.VtNone)
                            {
                                Log.Critical(this, String.Format("The EDD Variable type '{0}' is unknown.",
                                                                 _EditorValueType));
                            }
                            if (_Editor != null)
                            {
                                SafeDisposeEditorControl();
                                editorRecreated = true;
                            }
                            break;
                    }
                }
            }
            return editorRecreated;
        }

        /// <summary>
        /// Pushes pending entity data into the editor and must run under the presentation lock. It
        /// is skipped entirely while a wrong-value highlight suspends editor updates, so the failed
        /// input stays visible.
        /// </summary>
        protected virtual void UpdateEditorValue()
        {
            if (!_Disposing && Editor != null && !GetState(EddVariableComponentStates.SuspendEditorUpdates))
            {
                // BeginPresentationUpdate have to be called before UpdateEditorValue!
                DbC.Assert(this, PresentationUpdateLocked, "The BeginPresentationUpdate method should be called before call the UpdateEditorValue method.");

                // New enum items go to the editor's DataSource first. The value bit is then set,
                // so the value below is mapped onto the new items in the same call.
                if (GetState(EddVariableComponentStates.EntityEnumItemsChanged))
                {
                    if (_Editor is IEddVariableBitEnumeratedValueEditor)
                    {
                        SetState(EddVariableComponentStates.EntityEnumItemsChanged, false);
                        ((IEddVariableBitEnumeratedValueEditor)_Editor).DataSource = Entity.EnumItems;
                        SetState(EddVariableComponentStates.EntityValueChanged, true);
                    }
                    else if (_Editor is IEddVariableEnumeratedValueEditor)
                    {
                        SetState(EddVariableComponentStates.EntityEnumItemsChanged, false);
                        ((IEddVariableEnumeratedValueEditor)_Editor).DataSource = Entity.EnumItems;
                        SetState(EddVariableComponentStates.EntityValueChanged, true);
                    }
                    else
                    {
                        // An editor without enum items has none to take: the change is done with.
                        SetState(EddVariableComponentStates.EntityEnumItemsChanged, false);
                    }
                }

                // Writing the value with the currently chosen format also covers any pending
                // format change, so both format bits are cleared along with it.
                if (GetState(EddVariableComponentStates.EntityValueChanged))
                {
                    SetState(
                        EddVariableComponentStates.EntityValueChanged |
                        EddVariableComponentStates.EntityDisplayFormatChanged |
                        EddVariableComponentStates.EntityEditFormatChanged, false);

                    if (_Editor is IEddVariableTextValueEditor)
                    {
                        // The format is chosen from the editor's read-only state or the
                        // edit-format validation setting; an editable editor without that setting
                        // passes false.
                        bool readOnly = Editor.ReadOnly || Settings.UseEditFormatValidation;
                        string format = EddVariableFormat.Select(Entity, readOnly);

                        // When the browse bits of Handling equal Unreadable, a blank is shown
                        // instead of the value. That blank is empty text for text, plug-in and
                        // unknown editors, 0 for a bit-enumerated editor and -1 for an enumerated
                        // one.
                        if (((Entity.Handling & EddHandlingFlags.BrowseMask) == EddHandlingFlags.Unreadable)) 
                        {
                            Editor.Value = string.Empty;
                        }
                        else
                        {
                            Editor.Value = Entity.VariableValue.Convert.ToString(format);
                        }
                        // Applied after the value, because the alignment of double values depends
                        // on the value itself.
                        ApplyPresentationSettingsToEditor();
                    }
                    else if (_Editor is IEddVariableBitEnumeratedValueEditor || _Editor is IEddVariableEnumeratedValueEditor)
                    {
                        if (((Entity.Handling & EddHandlingFlags.BrowseMask) == EddHandlingFlags.Unreadable)) 
                        {
                            if (_Editor is IEddVariableBitEnumeratedValueEditor)
                            {
                                Editor.Value = 0;
                            }
                            else
                            {
                                Editor.Value = -1;
                            }
                        }
                        else
                        {
                            // Maps the native value onto the enum items to give the value the
                            // enumerated editors take.
                            Editor.Value = Entity.VariableValue.Convert.ToCompatibleValue(Entity.EnumItems);
                        }

                    }
                    else if (_Editor is IEddVariableValueEditorPlugin)
                    {
                        if (((Entity.Handling & EddHandlingFlags.BrowseMask) == EddHandlingFlags.Unreadable)) 
                        {
                            Editor.Value = string.Empty;
                        }
                        else
                        {
                            // A plug-in editor receives the native value without conversion.
                            Editor.Value = Entity.VariableValue.NativeValue;
                        }
                    }
                    else if (_Editor is IEddVariableUnknownValuePresenter)
                    {
                        if (((Entity.Handling & EddHandlingFlags.BrowseMask) == EddHandlingFlags.Unreadable)) 
                        {
                            Editor.Value = string.Empty;
                        }
                        else
                        {
                            Editor.Value = Entity.VariableValue.Convert.ToString();
                        }
                    }
                    else
                    {
                        Log.Critical(this, String.Format("Failed to update editor's value. The Editor control is of unknown type: {0}.", Editor.GetType()));
                    }
                }
                else if (GetState(EddVariableComponentStates.EntityDisplayFormatChanged) ||
                    GetState(EddVariableComponentStates.EntityEditFormatChanged))
                {
                    SetState(EddVariableComponentStates.EntityDisplayFormatChanged |
                             EddVariableComponentStates.EntityEditFormatChanged, false);

                    if (_Editor is IEddVariableTextValueEditor)
                    {
                        SetState(EddVariableComponentStates.EntityValueChanged, false);

                        bool readOnly = Editor.ReadOnly || Settings.UseEditFormatValidation;
                        string format = EddVariableFormat.Select(Entity, readOnly);

                        if (((Entity.Handling & EddHandlingFlags.BrowseMask) == EddHandlingFlags.Unreadable)) 
                        {
                            Editor.Value = string.Empty;
                        }
                        else
                        {
                            Editor.Value = Entity.VariableValue.Convert.ToString(format);
                        }
                    }
                }

                // Re-enables the editor layout that was frozen during typing, once the edit
                // session has ended.
                if (GetState(EddVariableComponentStates.EditorCanUpdateLayout))
                {
                    SetState(EddVariableComponentStates.EditorCanUpdateLayout, false);
                    Editor.CanUpdateLayout = true;
                }
            }
        }

        /// <summary>
        /// Chooses a status, message and image. User-edit results win over the entity's own status,
        /// and the if-chain order sets their precedence: valid, write failed, wrong, out of range,
        /// invalid format, invalid ASCII, too long. The entity status is read only when
        /// EntityStatusChanged is set. Status help is then appended, the icon updated, and a change
        /// into Invalid may show an error message.
        /// </summary>
        protected virtual void UpdateStatusIcon()
        {
            if (CanAccessDtmBridge)
            {
                // Don't change the order of the if-else checks!

                IResourceManager resourceManager = DtmBridge.ResourceManager;
                // Defaults used when no branch applies: status Insecure with no message or image,
                // which leaves the icon untouched unless status help supplies a message.
                EddEntityStatus status = EddEntityStatus.Insecure;
                string statusMessage = null;
                Image statusImage = null;

                // A valid edit clears every validation bit. This result is therefore shown once,
                // and later passes fall back to the entity status or to new bits.
                if (GetState(EddVariableComponentStates.UserValueValid))
                {
                    SetState(EddVariableComponentStates.UserValueOutOfRange |
                             EddVariableComponentStates.UserValueTooLong |
                             EddVariableComponentStates.UserValueWrong |
                             EddVariableComponentStates.UserValueValid |
                             EddVariableComponentStates.UserValueWriteFailed |
                             EddVariableComponentStates.UserValueInvalidFormat |
                             EddVariableComponentStates.UserValueInvalidAsciiString,
                             false);

                    status = EddEntityStatus.Modified;
                    statusMessage = resourceManager.GetString(GuiResources.DtmParameterState.Modified);
                    statusImage = resourceManager.GetImage(GuiResources.Images.DtmParameterState.Modified);
                }
                else if (GetState(EddVariableComponentStates.UserValueWriteFailed))
                {
                    status = EddEntityStatus.Invalid;
                    statusMessage = resourceManager.GetString(GuiResources.DtmParameterState.WriteFailed);
                    statusImage = resourceManager.GetImage(GuiResources.Images.DtmParameterState.WriteFailed);
                }
                else if (GetState(EddVariableComponentStates.UserValueWrong))
                {
                    status = EddEntityStatus.Modified;
                    statusMessage = resourceManager.GetString(GuiResources.DtmParameterState.ModifiedWrong);
                    statusImage = resourceManager.GetImage(GuiResources.Images.DtmParameterState.ModifiedWrong);
                }
                else if (GetState(EddVariableComponentStates.UserValueOutOfRange))
                {
                    // The out-of-range message gets the allowed ranges on a new line, as built by
                    // GetRangesInfo, e.g. "[0..100], [200.. ]" after the ranges caption.
                    string message = resourceManager.GetString(GuiResources.DtmParameterState.ModifiedOutOfRange);
                    string ranges = GetRangesInfo();
                    if (!ranges.IsNullOrEmptyString()) message = message + Environment.NewLine + ranges;

                    status = EddEntityStatus.Modified;
                    statusMessage = message;
                    statusImage = resourceManager.GetImage(GuiResources.Images.DtmParameterState.ModifiedOutOfRange);
                }
                else if (GetState(EddVariableComponentStates.UserValueInvalidFormat))
                {
                    // The format description is inserted only if the localized text contains a {0}
                    // placeholder.
                    string format = resourceManager.GetString(GuiResources.DtmParameterState.ModifiedInvalidFormat);
                    if (format.IndexOf("{0}") >= 0)
                    {
                        format = string.Format(format, _LastValidatedVariableValueFormat);
                    }

                    status = EddEntityStatus.Modified;
                    statusMessage = format;
                    statusImage = resourceManager.GetImage(GuiResources.Images.DtmParameterState.ModifiedInvalidFormat);
                }
                else if (GetState(EddVariableComponentStates.UserValueInvalidAsciiString))
                {
                    status = EddEntityStatus.Modified;
                    statusMessage = resourceManager.GetString(GuiResources.DtmParameterState.ModifiedInvalidAsciiString);
                    statusImage = resourceManager.GetImage(GuiResources.Images.DtmParameterState.ModifiedInvalidFormat);
                }
                else if (GetState(EddVariableComponentStates.UserValueTooLong))
                {
                    // Same for the too-long text, filled with the type range's maximum as the
                    // length limit.
                    string text = resourceManager.GetString(GuiResources.DtmParameterState.ModifiedTooLong);
                    if (text.IndexOf("{0}") >= 0)
                    {
                        text = String.Format(text, GetVariableValueMaxLength());
                    }
                    status = EddEntityStatus.Modified;
                    statusMessage = text;
                    statusImage = resourceManager.GetImage(GuiResources.Images.DtmParameterState.ModifiedOutOfRange);
                }
                else if (GetState(EddVariableComponentStates.EntityStatusChanged))
                {
                    SetState(EddVariableComponentStates.EntityStatusChanged, false);

                    // When Handling includes ProvideFailure, only an Invalid entity status is
                    // shown. Other statuses keep the defaults, so the icon keeps its last image
                    // unless status help is present.
                    bool eddProvidesState = ((Entity.Handling & EddHandlingFlags.ProvideFailure) ==
                                             EddHandlingFlags.ProvideFailure);
                    if (
                        !eddProvidesState ||
                        Entity.EntityStatus == EddEntityStatus.Invalid
                        )
                    {
                        switch (Entity.EntityStatus)
                        {
                            case EddEntityStatus.Insecure:
                                status = EddEntityStatus.Insecure;
                                statusMessage = resourceManager.GetString(GuiResources.DtmParameterState.Insecure);
                                statusImage = resourceManager.GetImage(GuiResources.Images.DtmParameterState.Insecure);
                                break;

                            case EddEntityStatus.Invalid:
                                status = EddEntityStatus.Invalid;
                                statusMessage = resourceManager.GetString(GuiResources.DtmParameterState.Invalid);
                                statusImage = resourceManager.GetImage(GuiResources.Images.DtmParameterState.Invalid);
                                break;

                            case EddEntityStatus.Good:
                                status = EddEntityStatus.Good;
                                statusMessage = String.Empty;
                                // Good shows no text. BrowseOnly views show no image at all rather
                                // than the empty image.
                                statusImage = (BrowseOnly ? null : resourceManager.GetImage(GuiResources.Images.Common.Empty));
                                break;

                            case EddEntityStatus.Modified:
                                status = EddEntityStatus.Modified;
                                statusMessage = resourceManager.GetString(GuiResources.DtmParameterState.Modified);
                                statusImage = resourceManager.GetImage(GuiResources.Images.DtmParameterState.Modified);
                                break;

                            case EddEntityStatus.Dynamic:
                                // Dynamic is shown only with an Online data source type; otherwise
                                // it looks like Good but keeps the Dynamic status.
                                if (DtmBridge.DtmInfo.DataSource.DataSourceType ==
                                    DtmDataTypes.DtmDataSourceType.Online)
                                {
                                    status = EddEntityStatus.Dynamic;
                                    statusMessage = resourceManager.GetString(GuiResources.DtmParameterState.Dynamic);
                                    statusImage = resourceManager.GetImage(GuiResources.Images.DtmParameterState.Dynamic1);
                                }
                                else
                                {
                                    status = EddEntityStatus.Dynamic;
                                    statusMessage = string.Empty;
                                    statusImage = BrowseOnly ? null : resourceManager.GetImage(GuiResources.Images.Common.Empty);
                                }
                                break;

                            // ShadowDynamic follows the same rule with the second dynamic image.
                            case EddEntityStatus.ShadowDynamic:
                                if (DtmBridge.DtmInfo.DataSource.DataSourceType ==
                                    DtmDataTypes.DtmDataSourceType.Online)
                                {
                                    status = EddEntityStatus.ShadowDynamic;
                                    statusMessage = resourceManager.GetString(GuiResources.DtmParameterState.Dynamic);
                                    statusImage = resourceManager.GetImage(GuiResources.Images.DtmParameterState.Dynamic2);
                                }
                                else
                                {
                                    status = EddEntityStatus.ShadowDynamic;
                                    statusMessage = string.Empty;
                                    statusImage = (BrowseOnly ? null : resourceManager.GetImage(GuiResources.Images.Common.Empty));
                                }
                                break;

                            default:
                                DbC.Fail(this, String.Format("The '{0}' Entity Status is unknown.", Entity.EntityStatus));
                                break;
                        }
                    }
                }

                // The status-help bit only needs clearing, because the help text is read fresh
                // below on every call.
                if (GetState(EddVariableComponentStates.EntityStatusHelpChanged))
                {
                    SetState(EddVariableComponentStates.EntityStatusHelpChanged, false);
                }

                // A write failure for which the entity gives no status help gets the default
                // write-failed text instead.
                bool statusBadWriteFailed = status == EddEntityStatus.Invalid;
                string statusHelp = Entity.StatusHelp;
                if (statusBadWriteFailed && GetState(EddVariableComponentStates.UserValueWriteFailed) && statusHelp.IsNullOrEmptyString())
                {
                    statusHelp = resourceManager.GetString(GuiResources.DtmParameterState.DefaultWriteFailed);
                }
                // Status help becomes the message when there is none; otherwise it is appended.
                // For message M, caption S and help H the result is M, two newlines, "S ", a
                // newline, then H.
                if (!statusHelp.IsNullOrEmptyString())
                {
                    if (statusMessage.IsNullOrEmptyString())
                    {
                        statusMessage = statusHelp;
                    }
                    else
                    {
                        string statusText = resourceManager.GetString(GuiResources.DtmParameterState.ParameterState);
                        statusMessage += String.Format("{0}{0}{1} {0}{2}", Environment.NewLine, statusText, statusHelp);
                    }
                }
                // The icon changes only when there is an image or message. Editor updates must
                // also be unsuspended or the status Invalid, so a write failure still shows during
                // the highlight.
                bool alwaysUpdateStatusIcon = !GetState(EddVariableComponentStates.SuspendEditorUpdates);
                bool noImageNoStatusText = (statusImage != null || statusMessage != null);
                if (noImageNoStatusText)
                {
                    // Force the icon status update for suspended variables!
                    if (alwaysUpdateStatusIcon || statusBadWriteFailed)
                    {
                        UpdateStatusIcon(statusImage, statusMessage);
                    }
                }

                // Status and message are compared by value. The error message command runs only on
                // a change into Invalid, with ShowFDTErrorMessageOnWrite on and status help
                // present, so a repeated identical failure does not show it again.
                EddEntityStatusInfo statusInfo = new EddEntityStatusInfo(status, statusMessage);
                if (_EntityStatusInfo != statusInfo)
                {
                    _EntityStatusInfo = statusInfo;
                    if (status == EddEntityStatus.Invalid)
                    {
                        if (CanAccessDtmBridge && DtmBridge.GuiConfiguration.ParameterPresentationSettings.ShowFDTErrorMessageOnWrite && (!statusHelp.IsNullOrEmptyString()))
                        {
                            IDtmShowErrorMessageCommand _showErrorMessageCommand = DtmBridge.DtmCommandFactory.CreateDtmShowErrorMessageCommand(statusHelp);
                            _showErrorMessageCommand.Execute();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// While the user edits and the entity is Editing, the editor shows the PressEscapeMessage
        /// hint when any error bit is set and the PressEnterMessage hint otherwise. In every other
        /// case the hint is removed. UserValueValid does not count as an error bit here.
        /// </summary>
        private void DisplayEditorHint()
        {
            if (CanShowStaticHint && Editor != null)
            {
                if (GetState(EddVariableComponentStates.UserChangingEditorValue) &&
                    Entity.EntityState == EddEntityState.Editing)
                {
                    if (GetAnyState(
                            EddVariableComponentStates.UserValueOutOfRange |
                            EddVariableComponentStates.UserValueTooLong |
                            EddVariableComponentStates.UserValueWrong |
                            EddVariableComponentStates.UserValueWriteFailed |
                            EddVariableComponentStates.UserValueInvalidFormat |
                            EddVariableComponentStates.UserValueInvalidAsciiString))
                    {
                        Editor.ShowStaticHint(DtmBridge.ResourceManager.GetString(GuiResources.DtmParameterInfo.PressEscapeMessage));
                    }
                    else
                    {
                        Editor.ShowStaticHint(DtmBridge.ResourceManager.GetString(GuiResources.DtmParameterInfo.PressEnterMessage));
                    }
                }
                else
                {
                    Editor.ShowStaticHint(null);
                }
            }
        }

        #endregion

        #region Implement EddVariablePresentationComponent protected (factory methods.)

        /// <summary>
        /// Auto-sized label named after the Label element; its link and tooltip are set later by
        /// UpdatePresentation.
        /// </summary>
        protected virtual IGuiLabel CreateLabel()
        {
            DbC.RequireMemberNotNull(this, DtmBridge);

            IGuiLabel label = DtmBridge.GuiControlFactory.CreateLabel();
            label.Name = GetPresentationElementQualifiedName(PresentationElementName.Label);
            label.AutoSize = true;

            return label;
        }

        /// <summary>
        /// Status icon that sizes itself to its image.
        /// </summary>
        protected virtual IGuiPictureBox CreateStatusIcon()
        {
            DbC.RequireMemberNotNull(this, DtmBridge);

            IGuiPictureBox pictureBox = DtmBridge.GuiControlFactory.CreatePictureBox();
            pictureBox.Name = GetPresentationElementQualifiedName(PresentationElementName.StatusIcon);
            pictureBox.SizeMode = GuiPictureBoxSizeMode.AutoSize;

            return pictureBox;
        }

        protected virtual IGuiPictureBox CreateSourceIcon()
        {
            // Not supported yet!
            return null;
        }

        /// <summary>
        /// Factory that follows UpdateEditorControl's type groups. Scalar, string and date types
        /// get a text box carrying the out-of-range acceptance setting. Bit enums get a check list,
        /// and enums and indexes a combo box with the popup fitting setting. Every other code gets
        /// the unknown-value presenter, VtNone included.
        /// </summary>
        protected virtual IEddVariableValueEditor CreateEditor()
        {
            DbC.RequireMemberNotNull(this, DtmBridge);

            IEddVariableValueEditor editor;
            switch (_EditorValueType)
            {
                case EddVariableTypeCode.VtString:
                case EddVariableTypeCode.Bit1:
                case EddVariableTypeCode.Bit2:
                case EddVariableTypeCode.Bit4:
                case EddVariableTypeCode.Bit7:
                case EddVariableTypeCode.VtINT32:
                case EddVariableTypeCode.VtUInt32:
                case EddVariableTypeCode.VtFloat:
                case EddVariableTypeCode.VtDouble:
                case EddVariableTypeCode.VtDate:
                case EddVariableTypeCode.VtPasswordAscii:
                case EddVariableTypeCode.StringWithoutUTF8:
                case EddVariableTypeCode.Unicode:
                case EddVariableTypeCode.TimeDifference:
                case EddVariableTypeCode.TelralorDate:
                case EddVariableTypeCode.Currency:
                    editor = DtmBridge.GuiControlFactory.CreateEddTextBox();
                    (editor as IEddVariableTextValueEditor).AllowAcceptOutOfRangeValues = DtmBridge.GuiConfiguration.ParameterPresentationSettings.AllowAcceptOutOfRangeValues;
                    break;

                case EddVariableTypeCode.VtBitEnum:
                    editor = DtmBridge.GuiControlFactory.CreateEddCheckListBox();
                    break;

                case EddVariableTypeCode.VtEnum:
                case EddVariableTypeCode.VtIndex:
                    editor = DtmBridge.GuiControlFactory.CreateEddComboBox();
                    (editor as IEddVariableEnumeratedValueEditor).BestFitPopupForm = DtmBridge.GuiConfiguration.ParameterPresentationSettings.BestFitComboBoxPopup;
                    break;

                case EddVariableTypeCode.VtNone:
                case EddVariableTypeCode.Unknown:
                default:
                    editor = DtmBridge.GuiControlFactory.CreateEddUnknownValuePresenter();
                    break;
            }
            // Only an editor that was actually created gets a name.
            if (editor != null)
            {
                editor.Name = GetPresentationElementQualifiedName(
                    PresentationElementName.Editor);
            }

            return editor;
        }

        /// <summary>
        /// Unit label, built like the main label but named after the Unit element.
        /// </summary>
        protected virtual IGuiLabel CreateUnit()
        {
            DbC.RequireMemberNotNull(this, DtmBridge);

            IGuiLabel label = DtmBridge.GuiControlFactory.CreateLabel();
            label.Name = GetPresentationElementQualifiedName(PresentationElementName.Unit);
            label.AutoSize = true;

            return label;
        }

        #endregion

        #region Event Handlers EddVariablePresentationComponent private

        /// <summary>
        /// Each entity event only marks its bit and runs a direct update; changes that need layout
        /// stay pending until OnPerformLayout.
        /// </summary>
        private void OnEntityLabelChanged(object sender, EventArgs e)
        {
            UpdatePresentationDirect(EddVariableComponentStates.EntityLabelChanged);
        }
        private void OnEntityHelpLinkChanged(object sender, EventArgs e)
        {
            UpdatePresentationDirect(EddVariableComponentStates.EntityHelpLinkChanged);
        }

        private void OnEntityHelpChanged(object sender, EventArgs e)
        {
            UpdatePresentationDirect(EddVariableComponentStates.EntityHelpChanged);
        }

        private void OnEntityStatusHelpChanged(object sender, EventArgs e)
        {
            UpdatePresentationDirect(EddVariableComponentStates.EntityStatusHelpChanged);
        }

        private void OnEntityUnitChanged(object sender, EventArgs e)
        {
            UpdatePresentationDirect(EddVariableComponentStates.EntityUnitChanged);
        }

        /// <summary>
        /// Only a real type change matters, measured against the type the editor was built for. It
        /// is deferred because the editor can only be replaced in a layout pass.
        /// </summary>
        private void OnEntityValueTypeCodeChanged(object sender, EventArgs e)
        {
            if (_EditorValueType != Entity.VariableValue.VariableTypeCode)
            {
                UpdatePresentationRequest(EddVariableComponentStates.EntityVariableTypeCodeChanged);
            }
        }

        /// <summary>
        /// A style change may switch between plug-in and built-in editors, so it reuses the
        /// type-code bit to force UpdateEditorControl.
        /// </summary>
        private void OnEntityStyleChanged(object sender, EventArgs e)
        {
            UpdatePresentationDirect(EddVariableComponentStates.EntityVariableTypeCodeChanged);
        }

        private void OnEntityValueChanged(object sender, EventArgs e)
        {
            UpdatePresentationDirect(EddVariableComponentStates.EntityValueChanged);
        }

        private void OnEntityDisplayFormatChanged(object sender, EventArgs e)
        {
            UpdatePresentationDirect(EddVariableComponentStates.EntityDisplayFormatChanged);
        }

        private void OnEntityEditFormatChanged(object sender, EventArgs e)
        {
            UpdatePresentationDirect(EddVariableComponentStates.EntityEditFormatChanged);
        }

        private void OnEntityEnumItemsChanged(object sender, EventArgs e)
        {
            UpdatePresentationDirect(EddVariableComponentStates.EntityEnumItemsChanged);
        }

        private void OnEntityStatusChanged(object sender, EventArgs e)
        {
            UpdatePresentationDirect(EddVariableComponentStates.EntityStatusChanged);
        }

        private void OnEntityStateMachineParallelStatesChanged(object sender, EventArgs e)
        {
            UpdatePresentationDirect(EddVariableComponentStates.EntityParallelStatesChanged);
        }

        /// <summary>
        /// Acts only while the user is editing. In Editing, a BadValue signal starts the
        /// wrong-value highlight and marks the write failure; any other signal revalidates the
        /// editor text as if it had just changed. Moving to Accepted via Accept, Restore or
        /// AcceptWithRestore, or to Canceled, ends the session through UserChangedEditorValue;
        /// other states change nothing. The hint is refreshed last.
        /// </summary>
        private void OnEntityStateMachineTransitionCompleted(object sender, EddEntityStateMachineTransitionCompletedEventArgs e)
        {
            if (!_Disposing)
            {
                if (Log.IsEnabledFor.Trace(this))
                    Log.Trace(this, String.Format("EddVariableComponent({0}) - OnEntityStateMachineTransitionCompleted - State: {1}; Signal: {2}.", Entity.EntityRef, e.EntityState, e.EntitySignal));

                // Note: Most of the UpdateXYZ methods include an UpdatePresentation call inside!
                //       Use the SetState calls when possible otherwise call the UpdatePresentationDirect calls with appropriate values.

                if (GetState(EddVariableComponentStates.UserChangingEditorValue))
                {
                    if (e.EntityState == EddEntityState.Editing)
                    {
                        if (e.EntitySignal == EddEntitySignal.BadValue)
                        {
                            EnableEditorWrongValueHighlighting();
                            UpdatePresentationDirect(EddVariableComponentStates.UserValueWriteFailed);
                        }
                        else
                        {
                            OnEditorValueChanged(Editor, EventArgs.Empty);
                        }
                    }
                    else
                    {
                        if (e.EntityState == EddEntityState.Accepted &&
                            (e.EntitySignal == EddEntitySignal.Accept ||                 // FirstAccepted
                             e.EntitySignal == EddEntitySignal.Restore ||                // Restored
                             e.EntitySignal == EddEntitySignal.AcceptWithRestore))       // AcceptedWithRestore
                        {
                            UpdatePresentationDirect(EddVariableComponentStates.UserChangedEditorValue);
                        }
                        else if (e.EntityState == EddEntityState.Canceled)
                        {
                            UpdatePresentationDirect(EddVariableComponentStates.UserChangedEditorValue);
                        }
                    }

                    DisplayEditorHint();
                }
            }
        }

        #endregion

        #region Event Handlers EddVariablePresentationComponent private (Editor)

        /// <summary>
        /// Ignored under the presentation lock, so values written by UpdateEditorValue never start
        /// an edit. The first change of a session marks UserChangingEditorValue and calls
        /// Entity.BeginEdit. While the entity is Editing, the text is parsed into the entity's
        /// value, checked, and the result stored as one user-value bit.
        /// </summary>
        private void OnEditorValueChanged(object sender, EventArgs e)
        {
            if (!_Disposing && Editor != null && !PresentationUpdateLocked)
            {
                if (!GetState(EddVariableComponentStates.UserChangingEditorValue))
                {
                    // Entity begins editing while the first Editor event is coming.
                    UpdatePresentationDirect(EddVariableComponentStates.UserChangingEditorValue);
                    // The edit bit is set before BeginEdit, so any transition event that BeginEdit
                    // raises already sees an active edit.
                    Entity.BeginEdit();
                }

                if (Entity.EntityState == EddEntityState.Editing)
                {
                    // Starts as valid, and each check below replaces it only on failure, so the
                    // last failing check wins. Example: a value that fails the edit format and
                    // then the range check ends as UserValueOutOfRange.
                    EddVariableComponentStates alteredStates = EddVariableComponentStates.UserValueValid;
                    try
                    {
                        // Parse and validate Editor's value.
                        string nativeFormat = EddVariableFormat.Select(Entity, Settings.UseEditFormatValidation);
                        // The parsed value is stored in the entity before any check, so a value
                        // out of range is still held while editing. A parse exception ends in
                        // UserValueWrong.
                        IEddVariableValue nativeValue = Entity.VariableValue.Convert.ToNativeValue(Editor.Value, nativeFormat, Entity);
                        Entity.VariableValue = nativeValue;

                        bool formatValidated;
                        // The edit format may differ from the native format, so the typed text is
                        // checked against it separately; its description is kept for the status
                        // message.
                        if (Settings.UseEditFormatValidation)
                        {
                            // Check whether the value fits to the edit format that may be different from the native format!
                            string formatDescription;
                            formatValidated = Entity.VariableValue.CheckFormat(Entity.EditFormat, Editor.Value, out formatDescription);
                            alteredStates = (formatValidated ?
                                             alteredStates :
                                             EddVariableComponentStates.UserValueInvalidFormat);

                            _LastValidatedVariableValueFormat = formatDescription;
                        }

                        // Strings and passwords are range-checked on their text. A failure with a
                        // range provided counts as too long, any other failure as out of range. If
                        // the text passes and the native type code equals the literal below, it
                        // must also be plain ASCII.
                        if (nativeValue.VariableTypeCode == EddVariableTypeCode.VtString ||
                            nativeValue.VariableTypeCode == EddVariableTypeCode.VtPasswordAscii)
                        {
                            // Check range validity for the raw value.
                            bool rangeProvided;
                            formatValidated = nativeValue.VariableType.TypeRange.IsValueInRange(nativeValue.Convert.ToString(), out rangeProvided);
                            if (!formatValidated)
                            {
                                alteredStates = (rangeProvided ?
                                                 EddVariableComponentStates.UserValueTooLong :
                                                 EddVariableComponentStates.UserValueOutOfRange);
                            }
                            else if (nativeValue.VariableType.NativeTypeCode == "ASCII")
                            {
                                formatValidated = GuiHelper.IsAsciiString(nativeValue.Convert.ToString());
                                if (!formatValidated)
                                {
                                    alteredStates = EddVariableComponentStates.UserValueInvalidAsciiString;
                                }
                            }
                        }
                        else if (nativeValue.VariableTypeCode == EddVariableTypeCode.VtDate &&
                            DtmBridge.GuiConfiguration.ParameterPresentationSettings.UseCurrentCenturyForDevice)
                        {
                            formatValidated = nativeValue.VariableType.TypeRange.IsValueInRange(nativeValue.Convert.ToDateTime());
                            alteredStates = (formatValidated ?
                                             alteredStates :
                                             EddVariableComponentStates.UserValueOutOfRange);
                        }
                        else
                        {
                            // Check range validity for the native value.
                            formatValidated = Entity.VariableValue.CheckRanges(Entity.Ranges);
                            alteredStates = (formatValidated ?
                                             alteredStates :
                                             EddVariableComponentStates.UserValueOutOfRange);
                        }
                    }
                    catch (Exception ex)
                    {
                        Log.Notice(this, String.Format("Failed to parse Editor's value: {0}.", Editor.Value), ex);
                        alteredStates = EddVariableComponentStates.UserValueWrong;
                    }
                    finally
                    {
                        // Any failure first clears the other error bits, so only this result is
                        // shown. The highlight ends because the text changed after the failed
                        // write.
                        if (alteredStates != EddVariableComponentStates.UserValueValid)
                        {
                            SetState(EddVariableComponentStates.UserValueOutOfRange |
                                     EddVariableComponentStates.UserValueTooLong |
                                     EddVariableComponentStates.UserValueWrong |
                                     EddVariableComponentStates.UserValueWriteFailed |
                                     EddVariableComponentStates.UserValueInvalidFormat |
                                     EddVariableComponentStates.UserValueInvalidAsciiString,
                                     false);
                        }
                        DisableEditorWrongValueHighlighting();
                        UpdatePresentationDirect(alteredStates);
                    }
                }
                DisplayEditorHint();
            }
        }

        /// <summary>
        /// Accepts only while the entity is Editing. Parse errors and pending write failures always
        /// block. For text editors, range, format, ASCII and length errors also block unless
        /// AllowAcceptOutOfRangeValues is on; non-text editors ignore those errors. On accept the
        /// edit ends and a value redraw is requested. A blocked accept with AccepValueOnLostFocus
        /// set cancels once focus has left.
        /// </summary>
        private void OnEditorAcceptValueChanges(object sender, EventArgs e)
        {
            if (!_Disposing && Editor != null && Entity.EntityState == EddEntityState.Editing)
            {
                bool valueWrong = GetState(EddVariableComponentStates.UserValueWrong);
                bool userValueWriteFailed = GetState(EddVariableComponentStates.UserValueWriteFailed);
                bool valueInRange = !GetState(EddVariableComponentStates.UserValueOutOfRange);
                bool valueInFormat = !GetState(EddVariableComponentStates.UserValueInvalidFormat);
                bool valueInAsciiString = !GetState(EddVariableComponentStates.UserValueInvalidAsciiString);
                bool valueNotTooLong = !GetState(EddVariableComponentStates.UserValueTooLong);
                bool textValueEditor = (Editor is IEddVariableTextValueEditor);
                bool allowAcceptOutOfRangeValues = textValueEditor && (Editor as IEddVariableTextValueEditor).AllowAcceptOutOfRangeValues;

                // Note: Treat edit format validation issues as range check errors.
                bool acceptValueView = (!valueWrong) && (!userValueWriteFailed) && 
                    (!textValueEditor || (allowAcceptOutOfRangeValues || (valueInRange && valueInFormat && valueInAsciiString && valueNotTooLong)));  

                if (acceptValueView)
                {
                    DisableEditorWrongValueHighlighting();

                    if (CanShowStaticHint)
                    {
                        Editor.ShowStaticHint(null);
                    }
                    // EndEdit runs before the redraw request, so the editor is refilled from the
                    // accepted entity value.
                    Entity.EndEdit();
                    UpdatePresentationRequest(EddVariableComponentStates.EntityValueChanged);
                }
                else if (AccepValueOnLostFocus && !_Editor.EditorFocused)
                {
                    // Cancel value changes for the next AcceptValueChanges event event.
                    OnEditorCancelValueChanges(sender, e);
                }
            }
        }

        /// <summary>
        /// If the entity is still Editing, CancelEdit restores it, a value redraw is requested and
        /// the CancelEdit signal is sent. If the entity has already left Editing while an edit is
        /// still marked here, only the signal is sent. A missing or disposed entity is left alone.
        /// </summary>
        private void OnEditorCancelValueChanges(object sender, EventArgs e)
        {
            if (!_Disposing && Editor != null)
            {
                if (CanShowStaticHint)
                {
                    Editor.ShowStaticHint(null);
                }

                EddVariable entity = Entity;
                if (entity != null && !entity.IsDisposed)
                {
                    if (Entity.EntityState == EddEntityState.Editing)
                    {
                        // The highlight survives a cancel only when the editor has lost focus
                        // after a failed write, so the failed value stays marked until its timer
                        // ends.
                        if (Editor.EditorFocused || !GetState(EddVariableComponentStates.UserValueWriteFailed))
                        {
                            DisableEditorWrongValueHighlighting();
                        }
                        Entity.CancelEdit();
                        UpdatePresentationRequest(EddVariableComponentStates.EntityValueChanged);

                        Entity.SendSignal(EddEntitySignal.CancelEdit);
                    }
                    else if (GetState(EddVariableComponentStates.UserChangingEditorValue))
                    {
                        Entity.SendSignal(EddEntitySignal.CancelEdit);
                    }
                }
            }
        }

        /// <summary>
        /// Losing focus clears the hint and sends CancelEdit to the entity; gaining focus does
        /// nothing.
        /// </summary>
        private void OnEditorFocusedChanged(object sender, EventArgs e)
        {
            if (!_Disposing && Editor != null && !Editor.EditorFocused)
            {
                if (CanShowStaticHint)
                {
                    Editor.ShowStaticHint(null);
                }

                EddVariable entity = Entity;
                if (entity != null && !entity.IsDisposed)
                {
                    Entity.SendSignal(EddEntitySignal.CancelEdit);
                }
            }
        }

        /// <summary>
        /// Requires an editor, and also copies AccepValueOnLostFocus so each new editor inherits
        /// it.
        /// </summary>
        private void SubscribeEditorEvents()
        {
            DbC.RequireMemberNotNull(this, Editor);

            Editor.ValueChanged += OnEditorValueChanged;
            Editor.AcceptValueChanges += OnEditorAcceptValueChanges;
            Editor.CancelValueChanges += OnEditorCancelValueChanges;
            Editor.EditorFocusedChanged += OnEditorFocusedChanged;
            Editor.AccepValueOnLostFocus = AccepValueOnLostFocus;
        }

        /// <summary>
        /// An editor that is already disposed is skipped.
        /// </summary>
        private void UnsubscribeEditorEvents()
        {
            if (Editor != null && !Editor.IsDisposed)
            {
                Editor.ValueChanged -= OnEditorValueChanged;
                Editor.AcceptValueChanges -= OnEditorAcceptValueChanges;
                Editor.CancelValueChanges -= OnEditorCancelValueChanges;
                Editor.EditorFocusedChanged -= OnEditorFocusedChanged;
            }
        }

        /// <summary>
        /// Detaches the entity and bridge handlers added in InitializeComponent; the bridge
        /// handlers are removed only while the bridge is reachable.
        /// </summary>
        private void UnsubscribeEntityEvents()
        {
            if (ManagedItemInternal != null && Entity != null)
            {
                Entity.LabelChanged -= OnEntityLabelChanged;
                Entity.HelpChanged -= OnEntityHelpChanged;
                Entity.HelpLinkChanged -= OnEntityHelpLinkChanged;
                Entity.StatusHelpChanged -= OnEntityStatusHelpChanged;
                Entity.UnitChanged -= OnEntityUnitChanged;
                Entity.StyleChanged -= OnEntityStyleChanged;
                Entity.VariableValueTypeCodeChanged -= OnEntityValueTypeCodeChanged;
                Entity.VariableValueChanged -= OnEntityValueChanged;
                Entity.DisplayFormatChanged -= OnEntityDisplayFormatChanged;
                Entity.EditFormatChanged -= OnEntityEditFormatChanged;
                Entity.EnumItemsChanged -= OnEntityEnumItemsChanged;
                Entity.EntityStatusChanged -= OnEntityStatusChanged;
                Entity.StateMachine.ParallelStatesChanged -= OnEntityStateMachineParallelStatesChanged;
                Entity.EntityStateTransitionCompleted -= OnEntityStateMachineTransitionCompleted;

                if (CanAccessDtmBridge)
                {
                    DtmBridge.DtmInfo.DataSourceChanged -= OnDtmInfoDataSourceChanged;
                    DtmBridge.DtmInfo.UserChanged -= OnDtmInfoUserChanged;
                }
            }
        }

        #endregion

        #region Private Helper Methods

        /// <summary>
        /// Sets image and tooltip on the status icon. When the entity has status help, it marks
        /// EntityStatusHelpChanged, which the next status pass clears again.
        /// </summary>
        private void UpdateStatusIcon(Image icon, String tooltip)
        {
            if (StatusIcon != null)
            {
                StatusIcon.Image = icon;
                StatusIcon.ToolTip = tooltip;

                if (!Entity.StatusHelp.IsNullOrEmptyString()) SetState(EddVariableComponentStates.EntityStatusHelpChanged, true);
            }
        }

        /// <summary>
        /// Lists each range as [min..max], joined by ", ", after the localized ranges caption and
        /// ": ". Example: ranges 0 to 100 and 200 with no maximum give "[0..100], [200.. ]". With
        /// no ranges the result is an empty string and the caller adds nothing.
        /// </summary>
        private string GetRangesInfo()
        {
            string text = String.Empty;
            if (CanAccessDtmBridge)
            {
                var ranges = new System.Text.StringBuilder();
                foreach (IEddRangeInterval range in Entity.Ranges)
                {
                    if (ranges.Length > 0) ranges.Append(", ");
                    ranges.AppendFormat("[{0}..{1}]", ConvertRangeBoundary(range.Min, " "), ConvertRangeBoundary(range.Max, " "));
                }

                if (ranges.Length > 0)
                {
                    text = String.Format("{0}: {1}",
                                         DtmBridge.ResourceManager.GetString(GuiResources.DtmParameterInfo.Ranges),
                                         ranges.ToString());
                }
            }
            return text;
        }

        /// <summary>
        /// A null boundary becomes deflt, a single space for open ends. Other boundaries are
        /// converted through the variable's own value type, so they print like the value does.
        /// </summary>
        private string ConvertRangeBoundary(object boundary, string deflt)
        {
            string text = deflt;
            if (boundary != null)
            {
                IEddVariableValue rawValue = Entity.VariableValue.Convert.ToNativeValue(boundary, null);
                text = rawValue.Convert.SetEntityCalculationCallback(Entity).ToString();
            }
            return text;
        }

        /// <summary>
        /// Length limit for the too-long message, taken from the type range's maximum.
        /// </summary>
        private int GetVariableValueMaxLength()
        {
            return System.Convert.ToInt32(Entity.VariableValue.VariableType.TypeRange.Max);
        }

        /// <summary>
        /// Applies width limits and text alignment, setting each property only when it differs.
        /// Integer-like types always take the configured alignment: Far with AlingNumericValues
        /// set, Near otherwise. A double takes it only when its value is numeric and not an
        /// integer, or its scaling factor is enabled and equal to 1, since &amp;&amp; binds before
        /// ||. Other types keep their alignment. Example: 2.5 qualifies.
        /// </summary>
        private void ApplyPresentationSettingsToEditor()
        {
            if (Settings != null && Editor != null)
            {
                // layout configuration.
                if (Editor.PreferredMaxWidth != _Settings.MaximumWidth)
                    Editor.PreferredMaxWidth = _Settings.MaximumWidth;
                int editorWidth = _UsedByMethodGUI ? _Settings.MinimumWidthOnMethodGUI : _Settings.MinimumWidth;
                if (Editor.PreferredMinWidth != editorWidth)
                    Editor.PreferredMinWidth = editorWidth;

                // aling numeric values.
                IEddVariableTextValueEditor textEditor = Editor as IEddVariableTextValueEditor;
                if (textEditor != null)
                {
                    StringAlignment textAlign = Settings.AlingNumericValues ? StringAlignment.Far : StringAlignment.Near;
                    switch (Entity.VariableValue.VariableTypeCode)
                    {
                        case EddVariableTypeCode.Bit1:
                        case EddVariableTypeCode.Bit2:
                        case EddVariableTypeCode.Bit4:
                        case EddVariableTypeCode.Bit7:
                        case EddVariableTypeCode.VtINT32:
                        case EddVariableTypeCode.VtUInt32:
                        case EddVariableTypeCode.TimeDifference:
                        case EddVariableTypeCode.Currency:
                            if (textEditor.TextAlign != textAlign) textEditor.TextAlign = textAlign;
                            break;

                        case EddVariableTypeCode.VtDouble:
                            if (GuiHelper.IsNumeric(Entity.VariableValue.NativeValue) &&
                                !GuiHelper.IsInteger(Entity.VariableValue.NativeValue) ||
                                Entity.VariableValue.VariableType.ScalingFactorEnabled &&
                                GuiHelper.CompareNumerics(1, Entity.VariableValue.VariableType.ScalingFactor) == 0)
                            {
                                if (textEditor.TextAlign != textAlign) textEditor.TextAlign = textAlign;
                            }
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Static hints need AccepValueOnLostFocus off, a reachable bridge and ShowStaticHintOnEdit
        /// on.
        /// </summary>
        private bool CanShowStaticHint
        {
            get
            {
                return (!AccepValueOnLostFocus && CanAccessDtmBridge &&
                        DtmBridge.GuiConfiguration.ParameterPresentationSettings.ShowStaticHintOnEdit);
            }
        }

        /// <summary>
        /// False while disposing or when the bridge is missing or disposed; most update paths test
        /// this first.
        /// </summary>
        private bool CanAccessDtmBridge
        {
            get { return (!_Disposing && DtmBridge != null && !DtmBridge.IsDisposed); }
        }

        /// <summary>
        /// A standalone component is visible when its entity's parallel states are both Visible and
        /// Valid; a managed one follows its style helper.
        /// </summary>
        private bool GetItemVisibility()
        {
            bool value = _Entity != null ? _Entity.StateMachine.ParallelStates.Visible && _Entity.StateMachine.ParallelStates.Valid
                         : ManagedItemInternal.StyleHelper.ItemVisible;
            return value;
        }

        #endregion

        #region Helper Event Handlers

        /// <summary>
        /// Data source and user changes affect read-only state, so they reuse the parallel-states
        /// bit that re-evaluates it.
        /// </summary>
        private void OnDtmInfoDataSourceChanged(object sender, EventArgs e)
        {
            UpdatePresentationDirect(EddVariableComponentStates.EntityParallelStatesChanged);
        }

        private void OnDtmInfoUserChanged(object sender, EventArgs e)
        {
            UpdatePresentationDirect(EddVariableComponentStates.EntityParallelStatesChanged);
        }

        /// <summary>
        /// Opens context-sensitive help for the entity's help link.
        /// </summary>
        private void OnLinkClicked(object sender, EventArgs e)
        {
            if (CanAccessDtmBridge)
            {
                IDtmShowHelpCommand showHelpCommand = DtmBridge.DtmCommandFactory.CreateDtmShowHelpCommand(
                    HelpOrigin.ContextSensitiveHelp,
                    Entity.HelpLink);
                showHelpCommand.Execute();
            }
        }

        #endregion

        #region Helper Methods

        /// <summary>
        /// Fires once after the timeout, on the synchronizing object's thread when one was set. It
        /// ends the highlight and requests a layout update; exceptions are handed to
        /// ErrorHelper.UnrecoverableError.
        /// </summary>
        private void OnHighlightWrongValueTimerElapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            try
            {
                if (_HighlightWrongValueTimer != null)
                {
                    DisableEditorWrongValueHighlighting();
                    RequestLayoutUpdate();
                }
            }
            catch (Exception ex)
            {
                ErrorHelper.UnrecoverableError(this, ex);
            }
        }

        /// <summary>
        /// Detaches and disposes the current editor, leaving _Editor null for the caller to fill.
        /// </summary>
        private void SafeDisposeEditorControl()
        {
            if (_Editor != null)
            {
                UnsubscribeEditorEvents();
                _Editor.Dispose();
                _Editor = null;
            }
        }

        /// <summary>
        /// Starts the wrong-value highlight. Editor updates are suspended, dropping any pending
        /// resume, so UpdateEditorValue leaves the failed text alone. The editor is flagged and the
        /// one-shot timer started.
        /// </summary>
        private void EnableEditorWrongValueHighlighting()
        {
            if (_HighlightWrongValueTimer != null)
            {
                SetState(EddVariableComponentStates.ResumeEditorUpdates, false);
                SetState(EddVariableComponentStates.SuspendEditorUpdates, true);
                Editor.ShowingWrongValue = true;
                _HighlightWrongValueTimer.Start();
            }
        }

        /// <summary>
        /// Stops the timer and the editor highlight. If updates were suspended, a direct update
        /// with ResumeEditorUpdates lets SuspendResumeEditorUpdates reload the entity data.
        /// </summary>
        private void DisableEditorWrongValueHighlighting()
        {
            if (_HighlightWrongValueTimer != null)
            {
                _HighlightWrongValueTimer.Stop();
                Editor.ShowingWrongValue = false;
            }
            if (GetState(EddVariableComponentStates.SuspendEditorUpdates))
            {
                UpdatePresentationDirect(EddVariableComponentStates.ResumeEditorUpdates);
            }
        }

        #endregion

        #region internal struct EddEntityStatusInfo

        /// <summary>
        /// Status and message pair, compared by value in UpdateStatusIcon to detect a change.
        /// </summary>
        internal struct EddEntityStatusInfo
        {
            /// <summary>
            /// The default value: the enum's default status and a null description.
            /// </summary>
            public static readonly EddEntityStatusInfo Empty = new EddEntityStatusInfo();

            private readonly EddEntityStatus _Status;
            private readonly string _Description;

            public EddEntityStatusInfo(EddEntityStatus status, string description)
            {
                this._Status = status;
                this._Description = description;
            }

            public EddEntityStatus Status
            {
                get { return _Status; }
            }

            public string Description
            {
                get { return _Description; }
            }

            /// <summary>
            /// Equal when the statuses match and the descriptions are equal by ordinal comparison;
            /// two nulls count as equal.
            /// </summary>
            public bool Equals(EddEntityStatusInfo other)
            {
                return _Status == other._Status && string.Equals(_Description, other._Description);
            }

            public override bool Equals(object obj)
            {
                if (ReferenceEquals(null, obj))
                {
                    return false;
                }
                return obj is EddEntityStatusInfo && Equals((EddEntityStatusInfo)obj);
            }

            /// <summary>
            /// Combines the status with the description's hash, a null description giving 0.
            /// unchecked lets the multiplication wrap instead of throwing in a checked context.
            /// </summary>
            public override int GetHashCode()
            {
                unchecked
                {
                    return (((int)_Status)*397) ^ (_Description != null ? _Description.GetHashCode() : 0);
                }
            }

            /// <summary>
            /// Both operators delegate to the value Equals, so == compares contents.
            /// </summary>
            public static bool operator ==(EddEntityStatusInfo left, EddEntityStatusInfo right)
            {
                return left.Equals(right);
            }

            public static bool operator !=(EddEntityStatusInfo left, EddEntityStatusInfo right)
            {
                return !left.Equals(right);
            }
        }

        #endregion

        #region protected enum EddVariableComponentStates

        /// <summary>
        /// Each member is a distinct power of two, so any combination fits in one int and masks
        /// combine with |. Example: EntityValueChanged|EntityStatusChanged = 1|32 = 33.
        /// </summary>
        [Flags]
        protected enum EddVariableComponentStates
        {
            None = 0,

            // Entity
            EntityValueChanged = 1,
            EntityDisplayFormatChanged = 2,
            EntityEditFormatChanged = 4,
            EntityEnumItemsChanged = 8,
            EntityParallelStatesChanged = 16,
            EntityStatusChanged = 32,
            EntityVariableTypeCodeChanged = 64,

            /// <summary>
            /// User-edit bits. UserChangingEditorValue marks an open session,
            /// UserChangedEditorValue its end, and the UserValue* bits hold the last validation or
            /// write result.
            /// </summary>
            UserChangingEditorValue = 128,
            UserChangedEditorValue = 256,
            UserValueOutOfRange = 512,
            UserValueTooLong = 1024,
            UserValueWrong = 2048,
            UserValueValid = 4096,
            UserValueWriteFailed = 8192,

            // Entity
            EntityLabelChanged = 16384,
            EntityUnitChanged = 32768,
            EntityHelpChanged = 65536,
            EntityHelpLinkChanged = 131072,
            EntityStatusHelpChanged = 262144,

            // Layout Events
            LayoutChangedEventPending = 524288,

            // Settings
            EditorPresentationSettingsChanged = 1048576,
            /// <summary>
            /// Set by UpdatePresentation when an edit ends; cleared by UpdateEditorValue once the
            /// editor's layout is re-enabled.
            /// </summary>
            EditorCanUpdateLayout = 2097152,
            
            // Visibility
            ElementVisibleChanged = 4194304,

            /// <summary>
            /// Lets the first pass run the layout part before any OnPerformLayout; cleared together
            /// with LayoutChangedEventPending.
            /// </summary>
            PresentationInitialization = 8388608,

            UserValueInvalidFormat = 16777216,

            /// <summary>
            /// Set during a wrong-value highlight. ResumeEditorUpdates asks the next pass to end
            /// the suspension and reload the entity data.
            /// </summary>
            SuspendEditorUpdates = 33554432,
            ResumeEditorUpdates = 67108864,

            UserValueInvalidAsciiString = 134217728
        }

        #endregion
    }
}
