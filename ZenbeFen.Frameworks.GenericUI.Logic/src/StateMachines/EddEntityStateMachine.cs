/*
 * Send puts every signal in a queue, and only the first caller drains it, as flagged by _Handling.
 * Signals raised from inside actions or event handlers are therefore handled afterwards on the
 * same loop. Handle works out the next main state from the signal and the current state, stores
 * it, calls the action delegate when the step has one, reports a flip of Enabled and raises
 * StateMachineTransitionCompleted. A write step raises nothing at first: its signal waits in
 * _AcceptPending until CompleteAccept raises it once the success or BadValue signal is handled.
 * Restore and CancelEdit get a second completion, which returns them to Ok.
 */
using System;
using System.Collections.Generic;
using ZenbeFen.Frameworks.GenericUI.EddDataTypes;
using ZenbeFen.Frameworks.GenericUI.EddEntities;
using ZenbeFen.Frameworks.GenericUI.EddEntities.Properties;
using CoDIA.Infrastructure.DesignByContract;

namespace ZenbeFen.Frameworks.GenericUI.Logic.StateMachines
{
    /// <summary>
    /// The state machine of one entity. Its main state follows menu navigation (Ok, Reduced while a
    /// menu is entered or left, and when entering failed) and value editing (Ok, Editing, Accepted
    /// while the value is written, back to Editing on BadValue, Canceled); beside it hold the
    /// parallel states Valid (the entity's validity), Visible and Readonly (set by its controller)
    /// and Enabled (not Reduced). A signal sent while another is handled waits for it, so each
    /// transition completes, with its action and event, before the next starts. An accepted value
    /// completes its transition when its write ends: before the success, after BadValue.
    /// </summary>
    public class EddEntityStateMachine : IEddEntityStateMachine, IEddEntityParallelStates
    {
        private readonly IEddEntity _Entity;
        private readonly EddEntityActionDelegate _Action;
        /// <summary>
        /// Holds signals with their arguments in arrival order. The queue object is also the lock
        /// that guards both itself and _Handling.
        /// </summary>
        private readonly Queue<KeyValuePair<EddEntitySignal, object[]>> _Signals = new Queue<KeyValuePair<EddEntitySignal, object[]>>();
        /// <summary>
        /// True while some call of Send is draining the queue; any other call then only enqueues.
        /// </summary>
        private bool _Handling;
        /// <summary>
        /// The Accept or AcceptWithRestore signal whose write is running. Its completion event
        /// waits here until the write ends.
        /// </summary>
        private EddEntitySignal? _AcceptPending;
        private EddEntityState _State = EddEntityState.Ok;
        private bool _Visible = true;
        private bool _Readonly;

        public EddEntityStateMachine(IEddEntity entity, EddEntityActionDelegate action)
        {
            DbC.RequireParameterNotNull(this, entity);
            DbC.RequireParameterNotNull(this, action);
            _Entity = entity;
            _Action = action;
            // Valid is read from the entity itself, so the machine only passes validity changes on
            // as ParallelStatesChanged.
            if (entity is IEddValidityProperty)
            {
                (entity as IEddValidityProperty).ValidityChanged += delegate { OnParallelStatesChanged(); };
            }
        }

        public EddEntityState EntityState { get { return _State; } }

        public IEddEntityParallelStates ParallelStates { get { return this; } }

        /// <summary>
        /// An entity without a validity property counts as valid.
        /// </summary>
        public bool Valid { get { return !(_Entity is IEddValidityProperty) || (_Entity as IEddValidityProperty).Validity; } }

        public bool Visible { get { return _Visible; } }

        public bool Readonly { get { return _Readonly; } }

        public bool Enabled { get { return _State != EddEntityState.Reduced; } }

        public event EventHandler ParallelStatesChanged;

        public event EddEntityStateMachineTransitionCompletedEventHandler StateMachineTransitionCompleted;

        public void Send(EddEntitySignal signal, params object[] args)
        {
            lock (_Signals)
            {
                _Signals.Enqueue(new KeyValuePair<EddEntitySignal, object[]>(signal, args));
                // A nested or concurrent Send returns at once, and the loop already running
                // handles the queued signal.
                if (_Handling)
                {
                    return;
                }
                _Handling = true;
            }
            // The lock is held only while the queue is accessed, never while a signal is handled,
            // so handlers may call Send again.
            while (true)
            {
                KeyValuePair<EddEntitySignal, object[]> next;
                lock (_Signals)
                {
                    if (_Signals.Count == 0)
                    {
                        _Handling = false;
                        return;
                    }
                    next = _Signals.Dequeue();
                }
                try
                {
                    Handle(next.Key, next.Value);
                }
                catch
                {
                    // On an exception the remaining signals are dropped and the flag is reset, so
                    // the next Send starts a new loop instead of only queueing.
                    lock (_Signals)
                    {
                        _Signals.Clear();
                        _Handling = false;
                    }
                    throw;
                }
            }
        }

        private void Handle(EddEntitySignal signal, object[] args)
        {
            // A signal that does not apply to the current state leaves the state unchanged, yet a
            // completion event is still raised for it.
            EddEntityState state = _State;
            // Enabled is taken before the signal and compared after it, to detect a move into or
            // out of Reduced.
            bool enabled = Enabled;
            EddEntityAction? action = null;
            switch (signal)
            {
                case EddEntitySignal.Entity_ReevaluateStateToVisible:
                case EddEntitySignal.Entity_ReevaluateStateToInvisible:
                    SetParallel(ref _Visible, signal == EddEntitySignal.Entity_ReevaluateStateToVisible);
                    break;
                case EddEntitySignal.Entity_SetReadonlyByMenuQualifiersEvent:
                case EddEntitySignal.Entity_ClearReadonlyByMenuQualifiersEvent:
                    SetParallel(ref _Readonly, signal == EddEntitySignal.Entity_SetReadonlyByMenuQualifiersEvent);
                    break;
                case EddEntitySignal.EddMenu_EnterSignal:
                    state = EddEntityState.Reduced;
                    action = EddEntityAction.EddMenu_EnterAction;
                    break;
                case EddEntitySignal.EddMenu_LeaveSignal:
                    state = EddEntityState.Reduced;
                    action = EddEntityAction.EddMenu_LeaveAction;
                    break;
                case EddEntitySignal.EddMenu_EnterFinishedWithSuccessSignal:
                case EddEntitySignal.EddMenu_LeaveFinishedWithSuccessSignal:
                case EddEntitySignal.EddVariable_WriteFinishedWithSuccessSignal:
                    state = EddEntityState.Ok;
                    break;
                case EddEntitySignal.EddMenu_EnterFinishedWithErrorSignal:
                case EddEntitySignal.EddMenu_LeaveFinishedWithErrorSignal:
                    state = EddEntityState.Reduced;
                    break;
                case EddEntitySignal.BeginEdit:
                    // A BeginEdit during a running write keeps the state at Accepted, so the write
                    // is not disturbed.
                    state = (_State == EddEntityState.Accepted) ? _State : EddEntityState.Editing;
                    break;
                case EddEntitySignal.Accept:
                case EddEntitySignal.AcceptWithRestore:
                    if (_State == EddEntityState.Editing)
                    {
                        state = EddEntityState.Accepted;
                        action = EddEntityAction.EddVariable_WriteAction;
                    }
                    break;
                case EddEntitySignal.Restore:
                    if (_State == EddEntityState.Editing)
                    {
                        state = EddEntityState.Accepted;
                    }
                    break;
                case EddEntitySignal.BadValue:
                    if (_State == EddEntityState.Accepted)
                    {
                        state = EddEntityState.Editing;
                    }
                    break;
                case EddEntitySignal.CancelEdit:
                    if (_State == EddEntityState.Editing || _State == EddEntityState.Canceled)
                    {
                        state = EddEntityState.Canceled;
                    }
                    break;
            }
            // The state is stored before the action runs, so the action, and anything it sends
            // back, already sees Accepted.
            _State = state;
            if (action.HasValue)
            {
                _Action(action.Value, args);
            }
            if (enabled != Enabled)
            {
                OnParallelStatesChanged();
            }
            // Example: Editing plus Accept stores Accepted, runs the write and returns here with
            // no completion event. When the success arrives, (Accepted, Accept) is raised first
            // and then (Ok, WriteFinishedWithSuccess).
            if (action == EddEntityAction.EddVariable_WriteAction)
            {
                _AcceptPending = signal;
                return;
            }
            if (signal == EddEntitySignal.EddVariable_WriteFinishedWithSuccessSignal)
            {
                CompleteAccept(EddEntityState.Accepted);
            }
            OnTransitionCompleted(state, signal);
            // BadValue raises (Editing, BadValue) first, and then the waiting (Editing, Accept).
            if (signal == EddEntitySignal.BadValue)
            {
                CompleteAccept(state);
            }
            // Restoring and canceling settle at once; an accepted value settles when it is written.
            if ((state == EddEntityState.Canceled || (state == EddEntityState.Accepted && !action.HasValue)) && _State == state)
            {
                // Example: Editing plus Restore raises (Accepted, Restore) and then (Ok, Restore).
                // CancelEdit likewise raises Canceled and then Ok.
                _State = EddEntityState.Ok;
                OnTransitionCompleted(EddEntityState.Ok, signal);
            }
        }

        private void CompleteAccept(EddEntityState state)
        {
            // Does nothing when no write is waiting, such as for a success or BadValue that
            // follows no Accept.
            if (_AcceptPending.HasValue)
            {
                EddEntitySignal signal = _AcceptPending.Value;
                _AcceptPending = null;
                OnTransitionCompleted(state, signal);
            }
        }

        private void SetParallel(ref bool parallelState, bool value)
        {
            // The event is raised only on a real change, so repeated visibility or readonly
            // signals stay silent.
            if (parallelState != value)
            {
                parallelState = value;
                OnParallelStatesChanged();
            }
        }

        private void OnParallelStatesChanged()
        {
            EventHandler handler = ParallelStatesChanged;
            if (handler != null)
            {
                // The sender is the entity rather than the machine, so listeners can tell which
                // entity changed.
                handler(_Entity, EventArgs.Empty);
            }
        }

        private void OnTransitionCompleted(EddEntityState state, EddEntitySignal signal)
        {
            EddEntityStateMachineTransitionCompletedEventHandler handler = StateMachineTransitionCompleted;
            if (handler != null)
            {
                handler(_Entity, new EddEntityStateMachineTransitionCompletedEventArgs(state, signal));
            }
        }
    }
}
