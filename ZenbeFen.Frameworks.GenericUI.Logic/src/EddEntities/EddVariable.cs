/*
 * Keeps an edited value beside the base value and leaves to the state machine when it is written.
 * BeginEdit, EndEdit and CancelEdit only send signals. For the write action the machine calls back
 * PerformStateTransitionAction, which starts a write command with the edited value. When the
 * command ends, the handler drops that value and reports success or BadValue to the machine.
 * VariableValue reads the edited value whenever one is held, so views see it until it is dropped.
 */
using System;
using ZenbeFen.Frameworks.GenericUI.Commands;
using ZenbeFen.Frameworks.GenericUI.Data.EddEntities;
using ZenbeFen.Frameworks.GenericUI.EddDataTypes;
using ZenbeFen.Frameworks.GenericUI.EddEntities;
using ZenbeFen.Frameworks.GenericUI.Logic.StateMachines;
using CoDIA.Infrastructure.DesignByContract;
using CoDIA.Infrastructure.Logging;

namespace ZenbeFen.Frameworks.GenericUI.Logic.EddEntities
{
    /// <summary>
    /// A variable driven by a state machine. BeginEdit starts an edit: the values set while Editing
    /// stay local; EndEdit accepts the edited value and writes it through the bridge's write
    /// command. A write that fails brings BadValue: the edit goes on (Editing) with the device's
    /// value back. CancelEdit drops the edited value.
    /// </summary>
    public class EddVariable : EddVariableBase, IEddEntityStateMachineSupport
    {
        /// <summary>
        /// Built with PerformStateTransitionAction as its action callback, which is the only path
        /// by which a write starts.
        /// </summary>
        private readonly IEddEntityStateMachine _StateMachine;
        private EddEntityStateController _StateController;
        /// <summary>
        /// Set through VariableValue only while Editing. DropEditValue clears it on cancel and when
        /// a write ends, whichever way it ends.
        /// </summary>
        private IEddVariableValue _EditValue;

        public EddVariable(IEddEntityRef entityRef, IEddEntity parentEntity)
            : this(entityRef, EddMenuItemQualifiers.None, parentEntity)
        {
        }

        public EddVariable(IEddEntityRef entityRef, EddMenuItemQualifiers menuQualifiers, IEddEntity parentEntity)
            : base(entityRef, menuQualifiers, parentEntity)
        {
            _StateMachine = new EddEntityStateMachine(this, PerformStateTransitionAction);
            _StateController = new EddEntityStateController(this);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (_StateController != null))
            {
                _StateController.Dispose();
            }
            _StateController = null;

            base.Dispose(disposing);
        }

        public IEddEntityStateMachine StateMachine { get { return _StateMachine; } }

        public EddEntityState EntityState { get { return StateMachine.EntityState; } }

        public void SendSignal(EddEntitySignal signal, params Object[] args)
        {
            StateMachine.Send(signal, args);
        }

        public event EddEntityStateMachineTransitionCompletedEventHandler EntityStateTransitionCompleted
        {
            add { StateMachine.StateMachineTransitionCompleted += value; }
            remove { StateMachine.StateMachineTransitionCompleted -= value; }
        }

        /// <summary>While Editing, the edited value; otherwise the device's value.</summary>
        public override IEddVariableValue VariableValue
        {
            // Returns the edited value whenever one is held, even after the state has left
            // Editing, until DropEditValue clears it.
            get { return _EditValue ?? base.VariableValue; }
            set
            {
                // A value set outside Editing goes straight to the base property.
                if (EntityState == EddEntityState.Editing)
                {
                    _EditValue = value;
                }
                else
                {
                    base.VariableValue = value;
                }
            }
        }

        public override void BeginEdit()
        {
            SendSignal(EddEntitySignal.BeginEdit);
        }

        public override void EndEdit()
        {
            if (EntityState == EddEntityState.Editing)
            {
                // Example: an edit that set a value sends Accept, which leads to a write. An edit
                // with no value set sends Restore, which the machine settles back to Ok without
                // writing. Outside Editing the call does nothing.
                SendSignal((_EditValue != null) ? EddEntitySignal.Accept : EddEntitySignal.Restore);
            }
        }

        public override void CancelEdit()
        {
            if (EntityState == EddEntityState.Editing)
            {
                // The edited value is dropped first, so listeners to the value change already read
                // the base value when the machine moves to Canceled.
                DropEditValue();
                SendSignal(EddEntitySignal.CancelEdit);
            }
        }

        private void DropEditValue()
        {
            if (_EditValue != null)
            {
                _EditValue = null;
                // The change is raised only when a value was held, because only then does
                // VariableValue read differently.
                PerformVariableValueChanged();
            }
        }

        protected void PerformStateTransitionAction(EddEntityAction action, params Object[] args)
        {
            // Only the write action is handled; any other action fails the contract check. The
            // signal's args are not used.
            if (action != EddEntityAction.EddVariable_WriteAction)
            {
                DbC.Fail(this, String.Format(LogicHelper.UnsupportedActionByEddEntityErrorFormat, action, EntityRef));
                return;
            }
            DbC.RequireMemberNotNull(this, DtmBridge);
            // The command writes whatever _EditValue holds at this moment, which is the value the
            // Accept signal accepted.
            IEddWriteCommand command = DtmBridge.EddCommandFactory.CreateEddWriteCommand(this, _EditValue);
            DbC.Assert(this, (command != null), String.Format(LogicHelper.UnableGetEddCommandErrorFormat, "Write", EntityRef));
            command.Finished += OnWriteCommandFinished;
            command.Execute();
        }

        private void OnWriteCommandFinished(Object sender, GuiCommandFinishedEventArgs e)
        {
            ((IEddWriteCommand)sender).Finished -= OnWriteCommandFinished;
            if (e.Succeeded)
            {
                // The written value is dropped before the success signal, so the machine reaches
                // Ok with VariableValue already reading the base value.
                DropEditValue();
                SendSignal(EddEntitySignal.EddVariable_WriteFinishedWithSuccessSignal);
            }
            else
            {
                // BadValue first: the presentation then holds the refused value in its editor.
                Log.Error(this, String.Format(LogicHelper.ExecFailedEddCommandErrorFormat, "Write", EntityRef), e.Error);
                SendSignal(EddEntitySignal.BadValue, e.Error);
                DropEditValue();
            }
        }
    }
}
