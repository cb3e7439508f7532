/*
 * Image entity under an EddMenu with its own state machine and an EddImageEntityStateController.
 * The controller applies the usual visibility rules plus a display-area flag that callers set
 * through DisplayAreaImagesVisible. The machine is created first because the controller uses
 * StateMachine while it is being constructed. Signals, state queries and transition-completed
 * subscriptions are forwarded to the machine, and every action the machine requests fails as
 * unsupported.
 */
using System;
using ZenbeFen.Frameworks.GenericUI.Core;
using ZenbeFen.Frameworks.GenericUI.Data.EddEntities;
using ZenbeFen.Frameworks.GenericUI.EddDataTypes;
using CoDIA.Infrastructure.DesignByContract;

namespace ZenbeFen.Frameworks.GenericUI.Logic.EddEntities
{
    public class EddImage : EddImageBase, IEddEntityStateMachineSupport
    {
        private readonly IEddEntityStateMachine _StateMachine;
        private EddImageEntityStateController _StateController;


        public EddImage(IEddEntityRef entityRef, EddMenuItemQualifiers menuQualifiers, EddMenu parentEntity)
          : base(entityRef, menuQualifiers, parentEntity)
        {
            DbC.RequireParameterNotNull(this, parentEntity);
                        
            _StateMachine = new ZenbeFen.Frameworks.GenericUI.Logic.StateMachines.EddEntityStateMachine(this,
                                        new EddEntityActionDelegate(PerformStateTransitionAction));
            _StateController = new EddImageEntityStateController(this);
        }

        /// <summary>
        /// Disposing the controller detaches its event handlers; afterwards the controller
        /// reference is null.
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
        /// Write-only; hands the flag to the image controller, which recomputes visibility at once.
        /// It must not be set after Dispose, since the controller reference is then null.
        /// </summary>
        public Boolean DisplayAreaImagesVisible
        {
            set
            {
                _StateController.DisplayAreaImagesVisible = value;
            }
        }

        /// <summary>
        /// Images perform no state-machine actions, so any requested action is a contract failure.
        /// </summary>
        protected void PerformStateTransitionAction(EddEntityAction action, params Object[] args)
        {
            DbC.Fail(this, String.Format(LogicHelper.UnsupportedActionByEddEntityErrorFormat, action, EntityRef));
        }
    }
}
