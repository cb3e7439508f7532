/*
 * Grid entity under an EddMenu that owns a state machine and an EddEntityStateController which
 * keeps the machine's visibility and readonly states in line with the grid's properties and
 * parent. The controller is created after the machine, since it sends signals through StateMachine
 * during its own construction. All signal, state and transition-event access is forwarded to the
 * machine, and the grid handles no actions of its own.
 */
using System;
using ZenbeFen.Frameworks.GenericUI.Core;
using ZenbeFen.Frameworks.GenericUI.Data.EddEntities;
using ZenbeFen.Frameworks.GenericUI.EddDataTypes;
using CoDIA.Infrastructure.DesignByContract;

namespace ZenbeFen.Frameworks.GenericUI.Logic.EddEntities
{
    public class EddGrid : EddGridBase, IEddEntityStateMachineSupport
    {
        private readonly IEddEntityStateMachine _StateMachine;

        private EddEntityStateController _StateController;


        public EddGrid(IEddEntityRef entityRef, EddMenuItemQualifiers menuQualifiers, EddMenu parentEntity)
          : base(entityRef, menuQualifiers, parentEntity)
        {
            DbC.RequireParameterNotNull(this, parentEntity);

            _StateMachine = new ZenbeFen.Frameworks.GenericUI.Logic.StateMachines.EddEntityStateMachine(this,
                                                                      new EddEntityActionDelegate(PerformStateTransitionAction));
            _StateController = new EddEntityStateController(this);
        }

        /// <summary>
        /// Only an explicit Dispose detaches the controller's handlers; the finalizer path just
        /// drops the reference.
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
        /// Subscribers are attached directly to the machine's StateMachineTransitionCompleted
        /// event, so they stay with the machine, not with this wrapper.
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
        /// Any action the machine requests is unsupported here and is reported through DbC.Fail.
        /// </summary>
        protected void PerformStateTransitionAction(EddEntityAction action, params Object[] args)
        {
            DbC.Fail(this, String.Format(LogicHelper.UnsupportedActionByEddEntityErrorFormat, action, EntityRef));
        }
    }
}
