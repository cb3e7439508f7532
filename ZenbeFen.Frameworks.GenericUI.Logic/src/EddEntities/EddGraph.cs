/*
 * Graph entity that must sit under an EddMenu and carries its own state machine, driven by an
 * EddEntityStateController. The machine is built before the controller, because the controller
 * reads StateMachine while it is being constructed. Signals, state queries and
 * transition-completed subscriptions are all forwarded to the machine. Any action the machine asks
 * this graph to perform is reported as a contract failure.
 */
using System;

using ZenbeFen.Frameworks.GenericUI.Core;
using ZenbeFen.Frameworks.GenericUI.EddDataTypes;
using ZenbeFen.Frameworks.GenericUI.Logic.StateMachines;
using ZenbeFen.Frameworks.GenericUI.Data.EddEntities;
using CoDIA.Infrastructure.DesignByContract;

namespace ZenbeFen.Frameworks.GenericUI.Logic.EddEntities
{
    public class EddGraph : EddGraphBase, IEddEntityStateMachineSupport
    {
        private readonly IEddEntityStateMachine _StateMachine;

        private EddEntityStateController _StateController;


        public EddGraph(IEddEntityRef entityRef, EddMenuItemQualifiers menuQualifiers, EddMenu parentEntity)
          : base(entityRef, menuQualifiers, parentEntity)
        {
            DbC.RequireParameterNotNull(this, parentEntity);

            _StateMachine = new EddEntityStateMachine(this, new EddEntityActionDelegate(PerformStateTransitionAction));
            _StateController = new EddEntityStateController(this);
        }

        /// <summary>
        /// Disposing detaches the controller's event handlers; the controller reference is cleared
        /// on both the dispose and finalizer paths before the base class runs.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (_StateController != null))
            {
                _StateController.Dispose();
            }
            _StateController = null;

            base.Dispose(disposing);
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

        /// <summary>
        /// The event has no storage of its own: handlers go straight onto the state machine's
        /// StateMachineTransitionCompleted event.
        /// </summary>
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

        /// <summary>
        /// A graph supports no state-machine actions, so every action reaching here fails through
        /// DbC.Fail with the action and EntityRef.
        /// </summary>
        protected void PerformStateTransitionAction(EddEntityAction action, params Object[] args)
        {
            DbC.Fail(this, String.Format(LogicHelper.UnsupportedActionByEddEntityErrorFormat, action, EntityRef));
        }
    }
}
