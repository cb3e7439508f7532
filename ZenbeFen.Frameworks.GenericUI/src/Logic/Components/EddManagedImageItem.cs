/*
 * Wraps an image entity behind a menu item: it accepts only menu items whose entity reference has
 * type Image, builds an EddImage from the menu item's reference and qualifiers plus the parent
 * item's entity, and creates an image presentation component bound to itself.
 */
using ZenbeFen.Frameworks.GenericUI.Presentation.Components;
using ZenbeFen.Frameworks.GenericUI.EddDataTypes;
using ZenbeFen.Frameworks.GenericUI.EddEntities;
using ZenbeFen.Frameworks.GenericUI.Logic.EddEntities;
using CoDIA.Infrastructure.DesignByContract;


namespace ZenbeFen.Frameworks.GenericUI.Logic.Components
{
	public class EddManagedImageItem : EddManagedEntityItem, IEddManagedImageItem
	{
		public EddManagedImageItem(IEddEntityMenuItem menuItem, EddManagedMenuItem parentItem) : base(menuItem, parentItem)
		{
		}

		protected sealed override IEddEntity CreateEntity()
		{
			return new EddImage(MenuItem.EntityRef, MenuItem.MenuQualifiers, ParentItemInternal.Entity);
		}

		protected sealed override bool IsValidEntityType(IEddEntityMenuItem menuItem)
		{
			DbC.RequireParameterNotNull(this, menuItem);
			return menuItem.EntityRef.EntityType == EddEntityType.Image;
		}

		public sealed override IEddPresentationComponent CreatePresentation()
		{
			return new EddImagePresentationComponent(this);
		}

		protected EddManagedMenuItem ParentItemInternal
		{
			// The cast throws if ParentItem is not an EddManagedMenuItem.
			get { return (EddManagedMenuItem)ParentItem; }
		}

		public EddImage Entity
		{
			// The "as" cast yields null when GetEntity returns another type.
			get { return GetEntity() as EddImage; }
		}
	}
}
