using System;

namespace ZenbeFen.Frameworks.GenericUI.EddDataTypes
{
    // The states, signals and actions of an entity's state machine (ZenbeFen.Frameworks.GenericUI.Logic.StateMachines).

    /// <summary>
    /// The main state of an entity: Ok (settled), Editing (a value is being edited), Reduced (a menu
    /// being entered or left, or not entered), Accepted (an edited value is being written), Canceled.
    /// </summary>
    public enum EddEntityState { Ok, Editing, Reduced, Accepted, Canceled }

    public enum EddEntitySignal
    {
        EddMenu_EnterSignal, EddMenu_LeaveSignal,
        EddMenu_EnterFinishedWithSuccessSignal, EddMenu_EnterFinishedWithErrorSignal,
        EddMenu_LeaveFinishedWithSuccessSignal, EddMenu_LeaveFinishedWithErrorSignal,
        Entity_SetReadonlyByMenuQualifiersEvent, Entity_ClearReadonlyByMenuQualifiersEvent,
        Entity_ReevaluateStateToVisible, Entity_ReevaluateStateToInvisible,
        BeginEdit, Accept, AcceptWithRestore, Restore, CancelEdit, BadValue,
        EddVariable_WriteFinishedWithSuccessSignal
    }

    /// <summary>What a transition asks its entity to do.</summary>
    public enum EddEntityAction { EddMenu_EnterAction, EddMenu_LeaveAction, EddVariable_WriteAction }

    public delegate void EddEntityActionDelegate(EddEntityAction action, params object[] args);

    public class EddEntityStateMachineTransitionCompletedEventArgs : EventArgs
    {
        public EddEntityStateMachineTransitionCompletedEventArgs(EddEntityState entityState, EddEntitySignal entitySignal)
        {
            EntityState = entityState;
            EntitySignal = entitySignal;
        }

        public EddEntityState EntityState { get; private set; }
        public EddEntitySignal EntitySignal { get; private set; }
    }

    public delegate void EddEntityStateMachineTransitionCompletedEventHandler(object sender, EddEntityStateMachineTransitionCompletedEventArgs e);

    /// <summary>The states of an entity that hold beside its main state.</summary>
    public interface IEddEntityParallelStates
    {
        bool Valid { get; }
        bool Visible { get; }
        bool Readonly { get; }
        bool Enabled { get; }
    }

    /// <summary>An entity's state machine: its main state, its parallel states and the signals it takes.</summary>
    public interface IEddEntityStateMachine
    {
        EddEntityState EntityState { get; }
        IEddEntityParallelStates ParallelStates { get; }
        event EventHandler ParallelStatesChanged;
        event EddEntityStateMachineTransitionCompletedEventHandler StateMachineTransitionCompleted;
        void Send(EddEntitySignal signal, params object[] args);
    }

    /// <summary>An entity driven by a state machine.</summary>
    public interface IEddEntityStateMachineSupport
    {
        IEddEntityStateMachine StateMachine { get; }
        EddEntityState EntityState { get; }
        void SendSignal(EddEntitySignal signal, params object[] args);
        event EddEntityStateMachineTransitionCompletedEventHandler EntityStateTransitionCompleted;
    }
}
