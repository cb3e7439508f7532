/*
 * Models entities of the EDD tree. Each has a name, a type and an optional parent, is bound to a
 * DTM bridge by Initialize and is unbound by Dispose. A child without its own bridge uses its
 * nearest ancestor's bridge. Access is taken from the nearest menu that sets it, or else from the
 * configured root menu access. Observable properties get their observer from the bridge's observer
 * manager in OnInitialize and lose it in OnDeinitialize; each change of observer, or of the
 * observer's value, raises Changed. Menus add label, style and items properties wired this way,
 * plus qualifiers given by the containing menu.
 */
using System;

using ZenbeFen.Frameworks.GenericUI.Data.EddDataTypes;
using ZenbeFen.Frameworks.GenericUI.Data.EddEntities.Properties;
using ZenbeFen.Frameworks.GenericUI.DtmBridge;
using ZenbeFen.Frameworks.GenericUI.EddDataTypes;
using ZenbeFen.Frameworks.GenericUI.EddEntities;
using ZenbeFen.Frameworks.GenericUI.EddEntities.Properties;
using ZenbeFen.Frameworks.GenericUI.Observers;

using CoDIA.Infrastructure.DesignByContract;

namespace ZenbeFen.Frameworks.GenericUI.Data.EddEntities
{
    /// <summary>
    /// An EDD entity of the user interface. Initialize binds it to a bridge; its observed
    /// properties then get their observers from the bridge's observer manager.
    /// </summary>
    public abstract class EddEntity : IEddEntity
    {
        protected EddEntity(string entityName, EddEntityType entityType)
            : this(entityName, entityType, null)
        {
        }

        protected EddEntity(string entityName, EddEntityType entityType, IEddEntity parent)
        {
            // The name must not be null, but the parent may be; an entity without a parent acts as
            // a root.
            DbC.RequireParameterNotNull(this, entityName);
            _EntityRef = new EddEntityRef(entityName, entityType);
            _Parent = parent;
        }

        public string EntityName { get { return _EntityRef.EntityName; } }
        public IEddEntityRef EntityRef { get { return _EntityRef; } }
        public EddEntityType EntityType { get { return _EntityRef.EntityType; } }
        public IEddEntity ParentEntity { get { return _Parent; } }
        public bool IsDisposed { get { return _IsDisposed; } }

        /// <summary>The nearest parent (this entity first) of one of the types.</summary>
        public IEddEntity FilterParent(params Type[] types)
        {
            // Checks this entity first and then each parent upward. At each entity the types are
            // tried in the order given, and the first entity matching any of them is returned, so
            // a nearer match beats a type listed earlier but matched higher up. With no types or
            // no match the result is null.
            for (IEddEntity entity = this; entity != null; entity = entity.ParentEntity)
            {
                foreach (Type type in types)
                {
                    if (type.IsInstanceOfType(entity))
                    {
                        return entity;
                    }
                }
            }
            return null;
        }

        /// <summary>The parent's access; without a parent, the configured root menu access.</summary>
        public virtual EddAccessType GetAccessType()
        {
            // A root entity reads the access from its own bridge. If it was never initialized,
            // GetDtmBridge gives null and this line throws.
            return _Parent != null ? _Parent.GetAccessType() : GetDtmBridge().GuiConfiguration.DtmSettings.RootMenuAccess;
        }

        protected IDtmBridge DtmBridge { get { return GetDtmBridge(); } }

        public IDtmBridge GetDtmBridge()
        {
            // Uses this entity's own bridge first and otherwise asks the parent, recursively. The
            // result is null only when neither this entity nor any ancestor has been initialized.
            return _DtmBridge ?? (_Parent != null ? _Parent.GetDtmBridge() : null);
        }

        public void Initialize(IDtmBridge dtmBridge)
        {
            DbC.RequireParameterNotNull(this, dtmBridge);
            _DtmBridge = dtmBridge;
            // The bridge is set before OnInitialize, so overrides can already reach it and its
            // observer manager.
            OnInitialize();
        }

        public void Dispose()
        {
            // Only the first call does any work. OnDeinitialize releases the observers while
            // IsDisposed is still false, and Dispose(bool) then marks the entity as disposed.
            if (!_IsDisposed)
            {
                OnDeinitialize();
                Dispose(true);
                GC.SuppressFinalize(this);
            }
        }

        protected virtual void Dispose(bool disposing)
        {
            // Overrides must call this base method, or IsDisposed stays false and a later Dispose
            // would deinitialize again.
            _IsDisposed = true;
        }

        protected virtual void OnInitialize()
        {
        }

        protected virtual void OnDeinitialize()
        {
        }

        /// <summary>Gives the property its observer for this entity and starts its notifications.</summary>
        protected void InitializeObservableProperty(object property)
        {
            // The argument must be an EddObservableProperty, or the cast throws. The observer
            // depends on the property's observer type, on this entity and on its current access,
            // so Access should be set before Initialize. Assigning the observer raises Changed
            // even when the manager returns null.
            EddObservableProperty observable = (EddObservableProperty)property;
            IObserver observer = GetDtmBridge().ObserverManager.GetObserver(observable.ObserverType, this, GetAccessType());
            observable.Observer = observer;
            if (observer != null)
            {
                // Enabled is set only after the property has subscribed to ValueChanged, so no
                // notification can arrive before the property is listening.
                observer.Enabled = true;
            }
        }

        protected void DeinitializeObservableProperty(object property)
        {
            EddObservableProperty observable = (EddObservableProperty)property;
            // The observer is detached before it is disposed, so the property unsubscribes first
            // and raises Changed once while it has no observer.
            IObserver observer = observable.Observer;
            observable.Observer = null;
            if (observer != null)
            {
                observer.Dispose();
            }
        }

        private readonly EddEntityRef _EntityRef;
        private readonly IEddEntity _Parent;
        private IDtmBridge _DtmBridge;
        private bool _IsDisposed;
    }

    /// <summary>
    /// A property of an entity that follows an observer: Changed is raised when the observer is
    /// assigned and when its value changes.
    /// </summary>
    public abstract class EddObservableProperty : IDisposable
    {
        protected EddObservableProperty(IEddEntity owner, Type observerType)
        {
            _Owner = owner;
            _ObserverType = observerType;
        }

        public Type ObserverType { get { return _ObserverType; } }

        public IObserver Observer
        {
            get { return _Observer; }
            set
            {
                // Unsubscribes from the old observer before subscribing to the new one, so an
                // observer never calls more than one handler of this property. Changed is raised
                // on every assignment, including null and including the same observer again.
                if (_Observer != null)
                {
                    _Observer.ValueChanged -= OnObserverValueChanged;
                }
                _Observer = value;
                if (_Observer != null)
                {
                    _Observer.ValueChanged += OnObserverValueChanged;
                }
                OnChanged();
            }
        }

        public void Dispose()
        {
            // Only drops the observer. Disposing it is left to
            // EddEntity.DeinitializeObservableProperty.
            Observer = null;
        }

        protected IEddEntity Owner { get { return _Owner; } }

        protected event EventHandler Changed;

        protected virtual void OnChanged()
        {
            if (Changed != null)
            {
                // The sender is the owning entity, not the property, so handlers can tell which
                // entity changed.
                Changed(_Owner, EventArgs.Empty);
            }
        }

        private void OnObserverValueChanged(object sender, EventArgs e)
        {
            OnChanged();
        }

        private readonly IEddEntity _Owner;
        private readonly Type _ObserverType;
        private IObserver _Observer;
    }

    /// <summary>An entity that stands as an item of a menu, with the qualifiers the menu gives it.</summary>
    public abstract class EddMenuItemEntity : EddEntity, IEddMenuQualifiersProperty
    {
        protected EddMenuItemEntity(IEddEntityRef entityRef, EddMenuItemQualifiers menuQualifiers, IEddEntity parent)
            : base(entityRef.EntityName, entityRef.EntityType, parent)
        {
            _MenuQualifiers = menuQualifiers;
        }

        public EddMenuItemQualifiers MenuQualifiers
        {
            get { return _MenuQualifiers; }
            set
            {
                _MenuQualifiers = value;
                // Raised on every set, even when the value is unchanged.
                if (MenuQualifiersChanged != null)
                {
                    MenuQualifiersChanged(this, EventArgs.Empty);
                }
            }
        }

        public event EventHandler MenuQualifiersChanged;

        private EddMenuItemQualifiers _MenuQualifiers;
    }

    /// <summary>A menu entity; Enter and Leave navigate into and out of it.</summary>
    public abstract class EddMenuBase : EddMenuItemEntity, IEddMenu, IEddNavigableEntity
    {
        protected EddMenuBase(IEddEntityRef entityRef, EddMenuItemQualifiers menuQualifiers, IEddMenu parent)
            : base(entityRef, menuQualifiers, parent)
        {
            _LabelProperty = new EddLabelProperty(this);
            _StyleProperty = new EddStyleProperty(this);
            _MenuItemsProperty = new EddMenuItemsProperty(this);
        }

        public string Label { get { return _LabelProperty.Label; } }
        public event EventHandler LabelChanged { add { _LabelProperty.LabelChanged += value; } remove { _LabelProperty.LabelChanged -= value; } }
        public string Style { get { return _StyleProperty.Style; } }
        public IEddMenuItem[] MenuItems { get { return _MenuItemsProperty.MenuItems; } }
        public event EventHandler MenuItemsChanged { add { _MenuItemsProperty.MenuItemsChanged += value; } remove { _MenuItemsProperty.MenuItemsChanged -= value; } }
        /// <summary>The menu's access; unset, the parent's or the configured one.</summary>
        public EddAccessType Access
        {
            get { return _Access.HasValue ? _Access.Value : GetAccessType(); }
            set { _Access = value; }
        }

        /// <summary>
        /// Children that ask their parent receive this menu's explicit access when it is set. When
        /// it is unset, the request continues up to the menu's own parent and finally to the root
        /// access, so the Access getter and this method always give the same result.
        /// </summary>
        public override EddAccessType GetAccessType()
        {
            return _Access.HasValue ? _Access.Value : base.GetAccessType();
        }

        public abstract void Enter();
        public abstract void Leave();

        protected override void OnInitialize()
        {
            // Runs from Initialize once the bridge is set. Each of the three properties gets its
            // observer in turn, and each assignment raises that property's Changed.
            InitializeObservableProperty(_LabelProperty);
            InitializeObservableProperty(_StyleProperty);
            InitializeObservableProperty(_MenuItemsProperty);
        }

        protected override void OnDeinitialize()
        {
            // Mirrors OnInitialize: each property is detached from its observer and the observer
            // is disposed, before Dispose marks the menu as disposed.
            DeinitializeObservableProperty(_LabelProperty);
            DeinitializeObservableProperty(_StyleProperty);
            DeinitializeObservableProperty(_MenuItemsProperty);
        }

        private EddAccessType? _Access;
        private readonly EddLabelProperty _LabelProperty;
        private readonly EddStyleProperty _StyleProperty;
        private readonly EddMenuItemsProperty _MenuItemsProperty;
    }
}
