using System;

using ZenbeFen.Frameworks.GenericUI.EddDataTypes;
using ZenbeFen.Frameworks.GenericUI.EddEntities;
using ZenbeFen.Frameworks.GenericUI.Observers;

namespace ZenbeFen.Frameworks.GenericUI.Data.EddEntities
{
    /// <summary>A graph entity of a menu.</summary>
    public abstract class EddGraphBase : EddMenuItemEntity
    {
        protected EddGraphBase(IEddEntityRef entityRef, EddMenuItemQualifiers menuQualifiers, IEddEntity parent)
            : base(entityRef, menuQualifiers, parent)
        {
        }
    }

    /// <summary>An image entity of a menu.</summary>
    public abstract class EddImageBase : EddMenuItemEntity
    {
        protected EddImageBase(IEddEntityRef entityRef, EddMenuItemQualifiers menuQualifiers, IEddEntity parent)
            : base(entityRef, menuQualifiers, parent)
        {
        }
    }

    /// <summary>The items of a menu, as its observer reports them.</summary>
    public class EddMenuItemsProperty : EddObservableProperty
    {
        public EddMenuItemsProperty(IEddEntity owner) : base(owner, typeof(IEddMenuItemsObserver)) { }

        public event EventHandler MenuItemsChanged { add { Changed += value; } remove { Changed -= value; } }

        public IEddMenuItem[] MenuItems
        {
            get { return Observer != null ? ((IEddMenuItemsObserver)Observer).Value : new IEddMenuItem[0]; }
        }
    }
}
