using System;
using ZenbeFen.Frameworks.GenericUI.EddDataTypes;
using ZenbeFen.Frameworks.GenericUI.EddEntities;
using ZenbeFen.Frameworks.GenericUI.Logic.EddEntities;
using ZenbeFen.Frameworks.GenericUI.Presentation.Components;
using ZenbeFen.Frameworks.GenericUI.Presentation.Controls;
using CoDIA.Infrastructure.DesignByContract;

namespace ZenbeFen.Frameworks.GenericUI.Logic.Components
{
    /// <summary>A managed grid: its entity is an EddGrid of the parent menu.</summary>
    public class EddManagedGridItem : EddManagedEntityItem
    {
        public EddManagedGridItem(IEddEntityMenuItem menuItem, EddManagedMenuItem parentItem)
            : base(menuItem, parentItem)
        {
        }

        public EddGrid Entity { get { return GetEntity() as EddGrid; } }

        protected override IEddEntity CreateEntity()
        {
            return new EddGrid(MenuItem.EntityRef, MenuItem.MenuQualifiers, ((EddManagedMenuItem)ParentItem).Entity);
        }

        protected override bool IsValidEntityType(IEddEntityMenuItem menuItem)
        {
            DbC.RequireParameterNotNull(this, menuItem);
            return menuItem.EntityRef.EntityType == EddEntityType.Grid;
        }

        public override IEddPresentationComponent CreatePresentation()
        {
            return new EddGridPresentationComponent(this);
        }
    }

    /// <summary>
    /// The presentation of a grid of a menu: the grid control shows the grid's vectors in their
    /// orientation, read-only while the entity is; it is shown while the entity is visible and valid.
    /// </summary>
    public class EddGridPresentationComponent : EddEntityPresentationComponentBase, IEddGridPresentationComponent
    {
        private IEddGridControl _Grid;

        public EddGridPresentationComponent(EddManagedGridItem managedItem)
            : base(managedItem)
        {
        }

        public IGuiGrid Grid { get { return _Grid; } }

        private EddGrid Entity { get { return ((EddManagedGridItem)ManagedItem).Entity; } }

        protected override void InitializeComponent()
        {
            _Grid = DtmBridge.GuiControlFactory.CreateEddGrid();
            _Grid.Name = GetPresentationElementQualifiedName("Grid");
            Entity.GridChanged += OnEntityChanged;
            Entity.StateMachine.ParallelStatesChanged += OnEntityChanged;
            OnEntityChanged(this, EventArgs.Empty);
        }

        private void OnEntityChanged(object sender, EventArgs e)
        {
            _Grid.SetVectors(Entity.Vectors, Entity.Orientation, Entity.StateMachine.ParallelStates.Readonly);
            _Grid.Visible = Entity.StateMachine.ParallelStates.Visible && Entity.StateMachine.ParallelStates.Valid;
            RaiseLayoutChangedEvent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && _Grid != null)
            {
                Entity.GridChanged -= OnEntityChanged;
                Entity.StateMachine.ParallelStatesChanged -= OnEntityChanged;
                _Grid.Dispose();
                _Grid = null;
            }
            base.Dispose(disposing);
        }
    }
}
