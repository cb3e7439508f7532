/*
 * Menu entity whose entering and leaving run through its own state machine. Enter and Leave only
 * send signals; the machine then calls back into PerformStateTransitionAction with an enter or
 * leave action. That action creates the matching command once through the DtmBridge command
 * factory, subscribes to its Finished event and runs it. When the command finishes, the outcome
 * goes back to the machine as a success or error signal. A menu may have no parent, in which case
 * it is a root.
 */
using System;
using ZenbeFen.Frameworks.GenericUI.Commands;
using ZenbeFen.Frameworks.GenericUI.Core;
using ZenbeFen.Frameworks.GenericUI.Data.EddEntities;
using ZenbeFen.Frameworks.GenericUI.EddDataTypes;
using ZenbeFen.Frameworks.GenericUI.Logic.StateMachines;
using CoDIA.Infrastructure.DesignByContract;
using CoDIA.Infrastructure.Logging;

namespace ZenbeFen.Frameworks.GenericUI.Logic.EddEntities
{
    public class EddMenu : EddMenuBase, IEddEntityStateMachineSupport
    {
        private readonly IEddEntityStateMachine _StateMachine;
        private EddEntityStateController _StateController;

        private IEddEnterCommand _EnterCommand;
        private IEddLeaveCommand _LeaveCommand;

        /// <summary>
        /// Shorthand for a root menu with no qualifiers; the chain ends in the three-argument
        /// constructor with a null parent.
        /// </summary>
        public EddMenu(IEddEntityRef entityRef)
            : this(entityRef, EddMenuItemQualifiers.None)
        {
        }

        public EddMenu(IEddEntityRef entityRef, EddMenuItemQualifiers menuQualifiers)
            : this(entityRef, menuQualifiers, null)
        {
        }

        public EddMenu(IEddEntityRef entityRef, EddMenuItemQualifiers menuQualifiers, EddMenu parentEntity)
            : base(entityRef, menuQualifiers, parentEntity)
        {
            _EnterCommand = null;
            _LeaveCommand = null;

            _StateMachine = new EddEntityStateMachine(this, PerformStateTransitionAction);
            // Created after the machine, since the controller may send it signals during its own
            // construction.
            _StateController = new EddEntityStateController(this);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Commands are created lazily, so either may still be null here; each is disposed
                // only if it implements IDisposable.
                if (_EnterCommand is IDisposable)
                {
                    (_EnterCommand as IDisposable).Dispose();
                }

                if (_LeaveCommand is IDisposable)
                {
                    (_LeaveCommand as IDisposable).Dispose();
                }

                if (_StateController != null)
                {
                    _StateController.Dispose();
                }
            }
            _EnterCommand = null;
            _LeaveCommand = null;
            _StateController = null;

            base.Dispose(disposing);
        }

        public override void Enter()
        {
            // Enter does no work itself; whether the enter action runs is decided by the state
            // machine's transitions.
            SendSignal(EddEntitySignal.EddMenu_EnterSignal);
        }

        public override void Leave()
        {
            SendSignal(EddEntitySignal.EddMenu_LeaveSignal);
        }

        #region IEddEntityStateMachineSupport Members

        public IEddEntityStateMachine StateMachine
        {
            get
            {
                return _StateMachine;
            }
        }

        public EddEntityState EntityState
        {
            get
            {
                return StateMachine.EntityState;
            }
        }

        public void SendSignal(EddEntitySignal signal, params Object[] args)
        {
            StateMachine.Send(signal, args);
        }

        public event EddEntityStateMachineTransitionCompletedEventHandler EntityStateTransitionCompleted
        {
            add
            {
                StateMachine.StateMachineTransitionCompleted += value;
            }
            remove
            {
                StateMachine.StateMachineTransitionCompleted -= value;
            }
        }

        #endregion IEddEntityStateMachineSupport Members

        protected internal EddMenu ParentEntityInternal
        {
            get
            {
                // Direct cast: a null parent gives null, and a parent that is not an EddMenu
                // throws InvalidCastException.
                return (EddMenu) ParentEntity;
            }
        }

        protected void PerformStateTransitionAction(EddEntityAction action, params Object[] args)
        {
            // Only the enter and leave actions are handled; any other action is a contract
            // failure.
            switch (action)
            {
                case EddEntityAction.EddMenu_EnterAction:
                    ExecEnterCommand();
                    break;

                case EddEntityAction.EddMenu_LeaveAction:
                    ExecLeaveCommand();
                    break;

                default:
                    DbC.Fail(this, String.Format(LogicHelper.UnsupportedActionByEddEntityErrorFormat, action, EntityRef));
                    break;
            }
        }

        protected void ExecEnterCommand()
        {
            DbC.RequireNotDisposed(this, IsDisposed);

            // The command is created on first use and kept for reuse, and its Finished handler is
            // attached once, at creation.
            if (_EnterCommand == null)
            {
                DbC.RequireMemberNotNull(this, DtmBridge);
				
                _EnterCommand = DtmBridge.EddCommandFactory.CreateEddEnterCommand(this);
                DbC.Assert(this, (_EnterCommand != null), String.Format(LogicHelper.UnableGetEddCommandErrorFormat, "Enter", EntityRef));

                _EnterCommand.Finished += OnEnterCommandFinished;
            }
			
            // A second run while the previous enter command is still executing is reported as a
            // failure and not started again.
            if (_EnterCommand.IsExecuting)
            {
                DbC.Fail(this, String.Format(LogicHelper.AttemptExecExecutingEddCommandErrorFormat, "Enter", EntityRef));
                return;
            }

            _EnterCommand.Execute();
        }

        protected void OnEnterCommandFinished(Object sender, GuiCommandFinishedEventArgs e)
        {
            // Success and failure both go back to the state machine as signals; on failure the
            // error is logged and also passed as the signal's argument.
            if (e.Succeeded)
            {
                SendSignal(EddEntitySignal.EddMenu_EnterFinishedWithSuccessSignal);
            }
            else
            {
                Log.Error(this, String.Format(LogicHelper.ExecFailedEddCommandErrorFormat, "Enter", EntityRef), e.Error);
                SendSignal(EddEntitySignal.EddMenu_EnterFinishedWithErrorSignal, e.Error);
            }
        }

        protected void ExecLeaveCommand()
        {
            DbC.RequireNotDisposed(this, IsDisposed);

            // Same lazy creation and single subscription as the enter command, using the factory's
            // leave command.
            if (_LeaveCommand == null)
            {
                DbC.RequireMemberNotNull(this, DtmBridge);
				
                _LeaveCommand = DtmBridge.EddCommandFactory.CreateEddLeaveCommand(this);
                DbC.Assert(this, (_LeaveCommand != null), String.Format(LogicHelper.UnableGetEddCommandErrorFormat, "Leave", EntityRef));

                _LeaveCommand.Finished += OnLeaveCommandFinished;
            }
			
            // A leave command that is still running is not started again; the attempt is reported
            // through DbC.Fail.
            if (_LeaveCommand.IsExecuting)
            {
                DbC.Fail(this, String.Format(LogicHelper.AttemptExecExecutingEddCommandErrorFormat, "Leave", EntityRef));
                return;
            }

            _LeaveCommand.Execute();
        }

        protected void OnLeaveCommandFinished(Object sender, GuiCommandFinishedEventArgs e)
        {
            // Mirrors OnEnterCommandFinished with the leave signals, passing the error along on
            // failure.
            if (e.Succeeded)
            {
                SendSignal(EddEntitySignal.EddMenu_LeaveFinishedWithSuccessSignal);
            }
            else
            {
                Log.Error(this, String.Format(LogicHelper.ExecFailedEddCommandErrorFormat, "Leave", EntityRef), e.Error);
                SendSignal(EddEntitySignal.EddMenu_LeaveFinishedWithErrorSignal, e.Error);
            }
        }
    }
}
