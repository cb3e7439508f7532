/*
 * Keeps an EDD entity's state machine in step with the entity's own properties and with its
 * parent. At construction it subscribes to the parent menu's item list, the parent's state
 * machine, and the entity's handling, validity and menu-qualifier change events. It then runs the
 * menu-qualifier handler once, so the machine starts in line with the current values. Each handler
 * recomputes visibility or readonly state and sends a signal to the entity's state machine.
 * Dispose(true) detaches the handlers before dropping the entity reference, after which every
 * handler returns without acting.
 */
using System;
using ZenbeFen.Frameworks.GenericUI.Core;
using ZenbeFen.Frameworks.GenericUI.EddDataTypes;
using ZenbeFen.Frameworks.GenericUI.EddEntities;
using ZenbeFen.Frameworks.GenericUI.EddEntities.Properties;
using CoDIA.Infrastructure.DesignByContract;

namespace ZenbeFen.Frameworks.GenericUI.Logic.EddEntities
{
    /// <summary>
    /// Needs an entity that implements IEddEntityStateMachineSupport; derived controllers add
    /// visibility conditions by overriding CalculateVisibility.
    /// </summary>
    public class EddEntityStateController : IDisposable
    {
        #region Private Member Variables
        
        /// <summary>
        /// Set once in the constructor and cleared by Dispose; each handler checks it for null
        /// first, so events arriving after disposal are ignored.
        /// </summary>
        private IEddEntity _Entity;
        /// <summary>
        /// Starts true, so an entity counts as listed in its parent menu until a MenuItemsChanged
        /// scan finds otherwise.
        /// </summary>
        private bool _ContainsInMenuItemsListOfParentMenu;

        #endregion Private Member Variables

        #region Constructor and Desctructor
        
        public EddEntityStateController(IEddEntity entity)
        {
            // Both checks guard EntityStateMachine, which casts the entity to
            // IEddEntityStateMachineSupport with no null check.
            DbC.RequireParameterNotNull(this, entity);
            DbC.Require(this, entity is IEddEntityStateMachineSupport, "The 'entity' must implement IEddEntityStateMachineSupport interface to be controlled.");

            _Entity = entity;
            _ContainsInMenuItemsListOfParentMenu = true;

            // Runs from inside the constructor, so overrides of CalculateVisibility run before a
            // derived constructor body; any field they read must be set by an initializer.
            InitializeEntityStateMonitoring();
        }

        ~EddEntityStateController()
        {
            // Reaching the finalizer means Dispose was not called; on this path only the entity
            // reference is dropped, and the event subscriptions stay attached.
            GuiHelper.LogUnexpectedFinalizerWarning(this);
            Dispose(false);
        }

        #endregion Constructor and Desctructor

        #region IDisposable Implementation

        public void Dispose()
        {
            Dispose(true);

            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(Boolean disposing)
        {
            if (disposing)
            {
                // Must run before the entity reference is cleared, because every property it uses
                // to find the event sources goes through Entity.
                ReleaseEntityStateMonitoring();
            }

            _Entity = null;
        }

        #endregion IDisposable Implementation
        
        #region Properties

        protected IEddEntity Entity
        {
            get
            {
                return _Entity;
            }
        }

        protected IEddEntityStateMachine EntityStateMachine
        {
            get
            {
                // Unchecked cast; the constructor's requirement makes it hold for the stored
                // entity.
                return (Entity as IEddEntityStateMachineSupport).StateMachine;
            }
        }

        protected IEddMenu ParentMenu
        {
            get
            {
                return Entity.ParentEntity as IEddMenu;
            }
        }

        protected IEddEntityStateMachine ParentEntityStateMachine
        {
            get
            {
                // Returns null both when there is no parent and when the parent has no state
                // machine; callers then fall back to the parent's plain properties.
                if (Entity.ParentEntity is IEddEntityStateMachineSupport)
                {
                    return (Entity.ParentEntity as IEddEntityStateMachineSupport).StateMachine;
                }

                return null;
            }
        }

        private IEddHandlingProperty HandlingProperty
        {
            get
            {
                return Entity as IEddHandlingProperty;
            }
        }

        private IEddValidityProperty ValidityProperty
        {
            get
            {
                return Entity as IEddValidityProperty;
            }
        }

        private IEddMenuQualifiersProperty MenuQualifiersProperty
        {
            get
            {
                return Entity as IEddMenuQualifiersProperty;
            }
        }

        protected Boolean IsValidityPositive
        {
            get
            {
                // An entity without a validity property counts as valid.
                if (ValidityProperty == null)
                {
                    return true;
                }

                return ValidityProperty.Validity;
            }
        }

        protected Boolean IsHandlingReadonly
        {
            get
            {
                if (HandlingProperty == null)
                {
                    return false;
                }

                // Readonly unless every bit of EddHandlingFlags.Mask is set in Handling; if even
                // one of those bits is clear, the entity counts as readonly. Without a handling
                // property it is never readonly.
                return ((HandlingProperty.Handling & EddHandlingFlags.Mask) != EddHandlingFlags.Mask);
            }
        }

        protected Boolean IsHiddenByMenuQualifiers
        {
            get
            {
                // Without a qualifiers property the entity is neither hidden nor readonly by
                // qualifiers.
                if (MenuQualifiersProperty == null)
                {
                    return false;
                }

                return ((MenuQualifiersProperty.MenuQualifiers & EddMenuItemQualifiers.Hidden) == EddMenuItemQualifiers.Hidden);
            }
        }

        protected Boolean IsReadonlyByMenuQualifiers
        {
            get
            {
                if (MenuQualifiersProperty == null)
                {
                    return false;
                }

                return ((MenuQualifiersProperty.MenuQualifiers & EddMenuItemQualifiers.Readonly) == EddMenuItemQualifiers.Readonly);
            }
        }

        protected Boolean IsParentEntityValidAndVisible
        {
            get
            {
                // A parent with a state machine is judged by its current parallel states.
                // Otherwise it is judged by its Validity and its Hidden qualifier, each defaulting
                // to the permissive value when the parent lacks the property, so a null parent
                // yields true.
                if (ParentEntityStateMachine != null)
                {
                    return (ParentEntityStateMachine.ParallelStates.Valid && ParentEntityStateMachine.ParallelStates.Visible);
                }
                else
                {
                    Boolean _IsValid = ((Entity.ParentEntity is IEddValidityProperty) ? (Entity.ParentEntity as IEddValidityProperty).Validity : true);
                    Boolean _IsHideByMenuQualifiers = ((Entity.ParentEntity is IEddMenuQualifiersProperty) ? ((Entity.ParentEntity as IEddMenuQualifiersProperty).MenuQualifiers & EddMenuItemQualifiers.Hidden) == EddMenuItemQualifiers.Hidden : false);

                    return (_IsValid && (! _IsHideByMenuQualifiers));
                }
            }
        }

        protected Boolean ContainsInMenuItemsListOfParentMenu
        {
            get
            {
                return _ContainsInMenuItemsListOfParentMenu;
            }
            set
            {
                // Only a real change triggers the handler, so assigning the same value again sends
                // no signal.
                if (_ContainsInMenuItemsListOfParentMenu != value)
                {
                    _ContainsInMenuItemsListOfParentMenu = value;

                    OnContainsInMenuItemsListOfParentMenuChanged();
                }
            }
        }

        #endregion Properties

        #region Event Handlers

        protected virtual void OnContainsInMenuItemsListOfParentMenuChanged()
        {
            if (Entity == null)
            {
                return;
            }

            SetEntityVisibility();
        }

        protected virtual void OnParentMenu_MenuItemsChanged(Object sender, EventArgs e)
        {
            if (Entity == null)
            {
                return;
            }

            // Stays false unless a matching item is found, so an entity dropped from the menu's
            // items becomes invisible.
            Boolean _ContainsInMenuItemsListOfParentMenu = false;

            // ParentMenu is non-null here because this handler is attached only when the entity
            // had a menu parent.
            foreach (IEddMenuItem _EddMenuItem in ParentMenu.MenuItems)
            {
                IEddEntityMenuItem _EddEntityMenuItem = (_EddMenuItem as IEddEntityMenuItem);
                // Items are matched by EntityRef comparison; items that are not entity menu items
                // are skipped, and the first match wins.
                if (_EddEntityMenuItem != null && _EddEntityMenuItem.EntityRef.CompareTo(Entity.EntityRef) == 0)
                {
                    _ContainsInMenuItemsListOfParentMenu = true;

                    // The menu item's qualifiers are copied onto the entity; the assertion made
                    // when subscribing ensures the entity has this property.
                    MenuQualifiersProperty.MenuQualifiers = _EddEntityMenuItem.MenuQualifiers;

                    break;
                }
            }

            ContainsInMenuItemsListOfParentMenu = _ContainsInMenuItemsListOfParentMenu;
        }

        protected virtual void OnParentEntityStateMachine_ParallelStatesChanged(Object sender, EventArgs e)
        {
            if (Entity == null)
            {
                return;
            }

            SetEntityVisibility();
        }

        protected virtual void OnEntity_MenuQualifiersChanged(Object sender, EventArgs e)
        {
            if (Entity == null)
            {
                return;
            }

            // Visibility is recomputed first, since the Hidden qualifier feeds into it.
            SetEntityVisibility();

            // Readonly is set when the qualifiers demand it. It is cleared only when the machine
            // is currently readonly and the handling flags do not also demand it, so one source
            // clearing never overrides the other.
            if (IsReadonlyByMenuQualifiers)
            {
                EntityStateMachine.Send(EddEntitySignal.Entity_SetReadonlyByMenuQualifiersEvent);
            }
            else if (EntityStateMachine.ParallelStates.Readonly && (! IsHandlingReadonly))
            {
                EntityStateMachine.Send(EddEntitySignal.Entity_ClearReadonlyByMenuQualifiersEvent);
            }
        }

        protected virtual void OnEntity_HandlingChanged(Object sender, EventArgs e)
        {
            if (Entity == null)
            {
                return;
            }

            // Mirror of the qualifier handler: handling sets readonly, and clearing is skipped
            // while the qualifiers still demand it. Both sources use the same pair of signals.
            if (IsHandlingReadonly)
            {
                EntityStateMachine.Send(EddEntitySignal.Entity_SetReadonlyByMenuQualifiersEvent);
            }
            else if (EntityStateMachine.ParallelStates.Readonly && (! IsReadonlyByMenuQualifiers))
            {
                EntityStateMachine.Send(EddEntitySignal.Entity_ClearReadonlyByMenuQualifiersEvent);
            }
        }

        protected virtual void OnEntity_ValidityChanged(Object sender, EventArgs e)
        {
            if (Entity == null)
            {
                return;
            }

            SetEntityVisibility();
        }
        
        #endregion Event Handlers

        #region Implementation

        protected void InitializeEntityStateMonitoring()
        {
            // Each subscription depends on the entity or parent offering the matching interface;
            // ReleaseEntityStateMonitoring undoes them under the same conditions.
            if (ParentMenu != null)
            {
                DbC.Assert(this, (MenuQualifiersProperty != null), "The Entity is parented by EDD Menu, but don't implements IEddMenuQualifiersProperty interface.");

                ParentMenu.MenuItemsChanged += OnParentMenu_MenuItemsChanged;
            }

            if (ParentEntityStateMachine != null)
            {
                ParentEntityStateMachine.ParallelStatesChanged += OnParentEntityStateMachine_ParallelStatesChanged;
            }

            if (HandlingProperty != null)
            {
                HandlingProperty.HandlingChanged += OnEntity_HandlingChanged;
            }

            if (ValidityProperty != null)
            {
                ValidityProperty.ValidityChanged += OnEntity_ValidityChanged;
            }

            if (MenuQualifiersProperty != null)
            {
                MenuQualifiersProperty.MenuQualifiersChanged += OnEntity_MenuQualifiersChanged;

                // Applies the current qualifiers once, so visibility and readonly state match the
                // entity from the start instead of waiting for the first change.
                OnEntity_MenuQualifiersChanged(this, EventArgs.Empty);
            }
        }

        protected void ReleaseEntityStateMonitoring()
        {
            if (ParentMenu != null)
            {
                // A parent menu that reports itself disposed is skipped; a parent without
                // IDisposedProperty is always detached.
                if ((! (ParentMenu is IDisposedProperty)) || (! (ParentMenu as IDisposedProperty).IsDisposed))
                {
                    ParentMenu.MenuItemsChanged -= OnParentMenu_MenuItemsChanged;
                }
            }

            if (ParentEntityStateMachine != null)
            {
                ParentEntityStateMachine.ParallelStatesChanged -= OnParentEntityStateMachine_ParallelStatesChanged;
            }

            if (HandlingProperty != null)
            {
                HandlingProperty.HandlingChanged -= OnEntity_HandlingChanged;
            }

            if (ValidityProperty != null)
            {
                ValidityProperty.ValidityChanged -= OnEntity_ValidityChanged;
            }

            if (MenuQualifiersProperty != null)
            {
                MenuQualifiersProperty.MenuQualifiersChanged -= OnEntity_MenuQualifiersChanged;
            }
        }

        protected virtual Boolean CalculateVisibility()
        {
            Boolean _Visibility = true;
            // Visible only if none of the four conditions fails. For example, a valid entity
            // listed in a visible parent menu but carrying the Hidden qualifier comes out false.
            if ((IsHiddenByMenuQualifiers) 
                || (! IsValidityPositive) 
                || (! IsParentEntityValidAndVisible) 
                || (! ContainsInMenuItemsListOfParentMenu))
            {
                _Visibility = false;
            }

            return _Visibility;
        }

        protected virtual void SetEntityVisibility()
        {
            Boolean _VisibilityCalculation = CalculateVisibility();
            // A signal is sent only when the computed value differs from the machine's Visible
            // state, so repeated calls with no change send nothing.
            if (EntityStateMachine.ParallelStates.Visible != _VisibilityCalculation)
            {
                EntityStateMachine.Send(_VisibilityCalculation
                                       ? EddEntitySignal.Entity_ReevaluateStateToVisible
                                       : EddEntitySignal.Entity_ReevaluateStateToInvisible);
            }
        }

        #endregion Implementation
    }
}
