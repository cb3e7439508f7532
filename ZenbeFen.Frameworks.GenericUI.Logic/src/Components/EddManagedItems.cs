using System;
using System.Threading;
using ZenbeFen.EddCustomStyle;
using ZenbeFen.Frameworks.GenericUI.Data.EddEntities;
using ZenbeFen.Frameworks.GenericUI.DtmBridge;
using ZenbeFen.Frameworks.GenericUI.EddDataTypes;
using ZenbeFen.Frameworks.GenericUI.EddEntities;
using ZenbeFen.Frameworks.GenericUI.Logic.EddEntities;
using ZenbeFen.Frameworks.GenericUI.Presentation;
using ZenbeFen.Frameworks.GenericUI.Presentation.Components;
using CoDIA.Infrastructure.DesignByContract;

namespace ZenbeFen.Frameworks.GenericUI.Logic.Components
{
    /// <summary>
    /// A menu item as the user interface manages it: it creates its entity on first use (a child
    /// of its parent item's entity, initialized with the bridge) and the entity's presentation.
    /// </summary>
    public abstract class EddManagedEntityItem : IEddManagedItem
    {
        private static int _LastItemID;
        private readonly IEddEntityMenuItem _MenuItem;
        private readonly EddManagedEntityItem _ParentItem;
        private readonly string _ItemID;
        private IDtmBridge _DtmBridge;
        private IEddEntity _Entity;

        protected EddManagedEntityItem(IEddEntityMenuItem menuItem, EddManagedMenuItem parentItem)
        {
            DbC.Require(this, IsValidEntityType(menuItem), "The menu item does not name an entity of this item's type.");
            _MenuItem = menuItem;
            _ParentItem = parentItem;
            _ItemID = Interlocked.Increment(ref _LastItemID).ToString();
        }

        public IEddEntityMenuItem MenuItem { get { return _MenuItem; } }

        IEddMenuItem IEddManagedItem.MenuItem { get { return _MenuItem; } }

        public EddManagedEntityItem ParentItem { get { return _ParentItem; } }

        public string ItemID { get { return _ItemID; } }

        /// <summary>The bridge of the item, else of its parent item.</summary>
        public IDtmBridge DtmBridge
        {
            get { return _DtmBridge ?? (_ParentItem != null ? _ParentItem.DtmBridge : null); }
            set { _DtmBridge = value; }
        }

        public IEddEntity GetEntity()
        {
            if (_Entity == null)
            {
                _Entity = CreateEntity();
                if (_Entity is EddEntity)
                {
                    ((EddEntity)_Entity).Initialize(DtmBridge);
                }
            }
            return _Entity;
        }

        public void Dispose()
        {
            if (_Entity != null)
            {
                _Entity.Dispose();
                _Entity = null;
            }
        }

        protected abstract IEddEntity CreateEntity();

        protected abstract bool IsValidEntityType(IEddEntityMenuItem menuItem);

        public abstract IEddPresentationComponent CreatePresentation();
    }

    /// <summary>A managed menu: its entity is an EddMenu; a root menu has no parent item.</summary>
    public class EddManagedMenuItem : EddManagedEntityItem, IEddManagedMenuItem
    {
        public EddManagedMenuItem(IEddEntityMenuItem menuItem, EddManagedMenuItem parentItem)
            : base(menuItem, parentItem)
        {
        }

        public EddMenu Entity { get { return GetEntity() as EddMenu; } }

        /// <summary>The menu manager whose root this item is (null for a submenu).</summary>
        public IEddMenuManager Manager { get; set; }

        protected override IEddEntity CreateEntity()
        {
            EddManagedMenuItem parent = ParentItem as EddManagedMenuItem;
            return new EddMenu(MenuItem.EntityRef, MenuItem.MenuQualifiers, parent != null ? parent.Entity : null);
        }

        protected override bool IsValidEntityType(IEddEntityMenuItem menuItem)
        {
            DbC.RequireParameterNotNull(this, menuItem);
            return menuItem.EntityRef.EntityType == EddEntityType.Menu;
        }

        /// <summary>A menu is presented by its menu control (a panel of its items or a button).</summary>
        public override IEddPresentationComponent CreatePresentation()
        {
            return new EddMenuPresentationComponent(this);
        }
    }

    /// <summary>A managed variable: its entity is an EddVariable of the parent menu.</summary>
    public class EddManagedVariableItem : EddManagedEntityItem
    {
        private readonly EddManagedVariableItemStyleHelper _StyleHelper;

        public EddManagedVariableItem(IEddEntityMenuItem menuItem, EddManagedMenuItem parentItem)
            : base(menuItem, parentItem)
        {
            _StyleHelper = new EddManagedVariableItemStyleHelper(this);
        }

        public EddVariable Entity { get { return GetEntity() as EddVariable; } }

        public EddManagedVariableItemStyleHelper StyleHelper { get { return _StyleHelper; } }

        protected override IEddEntity CreateEntity()
        {
            return new EddVariable(MenuItem.EntityRef, MenuItem.MenuQualifiers, ((EddManagedMenuItem)ParentItem).Entity);
        }

        protected override bool IsValidEntityType(IEddEntityMenuItem menuItem)
        {
            DbC.RequireParameterNotNull(this, menuItem);
            return menuItem.EntityRef.EntityType == EddEntityType.Variable;
        }

        public override IEddPresentationComponent CreatePresentation()
        {
            return new EddVariablePresentationComponent(this);
        }
    }

    /// <summary>A managed method: its entity is an EddMethod of the parent menu.</summary>
    public class EddManagedMethodItem : EddManagedEntityItem
    {
        public EddManagedMethodItem(IEddEntityMenuItem menuItem, EddManagedMenuItem parentItem)
            : base(menuItem, parentItem)
        {
        }

        public EddMethod Entity { get { return GetEntity() as EddMethod; } }

        protected override IEddEntity CreateEntity()
        {
            return new EddMethod(MenuItem.EntityRef, MenuItem.MenuQualifiers, ((EddManagedMenuItem)ParentItem).Entity);
        }

        protected override bool IsValidEntityType(IEddEntityMenuItem menuItem)
        {
            DbC.RequireParameterNotNull(this, menuItem);
            return menuItem.EntityRef.EntityType == EddEntityType.EddTypeMethod;
        }

        public override IEddPresentationComponent CreatePresentation()
        {
            return new EddMethodPresentationComponent(this);
        }
    }

    /// <summary>What a variable's style and states say about its presentation.</summary>
    public class EddManagedVariableItemStyleHelper
    {
        private readonly EddManagedVariableItem _Item;

        public EddManagedVariableItemStyleHelper(EddManagedVariableItem item)
        {
            _Item = item;
        }

        /// <summary>The style of the variable, which may name an editor plug-in.</summary>
        public TopLevelObjectStyle GetPluginStyle()
        {
            return TopLevelObjectStyle.FromXml(_Item.Entity.Style);
        }

        public bool ItemVisible
        {
            get { return _Item.Entity.StateMachine.ParallelStates.Visible && _Item.Entity.StateMachine.ParallelStates.Valid; }
        }
    }
}
