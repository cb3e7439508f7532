/*
 * Handles the chart, graph and grid entries of a menu through one managed item class. That class
 * picks both the entity and its presentation by the referenced entity type, using the same switch.
 * The grid presentation creates one grid control. It redraws the control on every grid change and
 * every parallel-state change of the entity.
 */
using System;
using ZenbeFen.Frameworks.GenericUI.Data.EddEntities;
using ZenbeFen.Frameworks.GenericUI.EddDataTypes;
using ZenbeFen.Frameworks.GenericUI.EddEntities;
using ZenbeFen.Frameworks.GenericUI.Logic.EddEntities;
using ZenbeFen.Frameworks.GenericUI.Presentation.Components;
using ZenbeFen.Frameworks.GenericUI.Presentation.Controls;
using CoDIA.Infrastructure.DesignByContract;

namespace ZenbeFen.Frameworks.GenericUI.Logic.Components
{
    /// <summary>
    /// A managed chart, graph or grid: its entity is an EddChart, EddGraph or EddGrid of the parent
    /// menu, presented by the chart, graph or grid presentation.
    /// </summary>
    public class EddManagedDataDisplayItem : EddManagedEntityItem
    {
        public EddManagedDataDisplayItem(IEddEntityMenuItem menuItem, EddManagedMenuItem parentItem)
            : base(menuItem, parentItem)
        {
        }

        protected override IEddEntity CreateEntity()
        {
            // The parent must be an EddManagedMenuItem, or the cast throws. The entity is built on
            // the parent's menu, together with this item's reference and qualifiers.
            EddMenu menu = ((EddManagedMenuItem)ParentItem).Entity;
            switch (MenuItem.EntityRef.EntityType)
            {
                case EddEntityType.EddChart:
                    return new EddChart(MenuItem.EntityRef, MenuItem.MenuQualifiers, menu);
                case EddEntityType.Graph:
                    return new EddGraph(MenuItem.EntityRef, MenuItem.MenuQualifiers, menu);
                // Any type other than chart and graph becomes a grid here. IsValidEntityType
                // admits only the three types, so this branch stands for Grid.
                default:
                    return new EddGrid(MenuItem.EntityRef, MenuItem.MenuQualifiers, menu);
            }
        }

        protected override bool IsValidEntityType(IEddEntityMenuItem menuItem)
        {
            DbC.RequireParameterNotNull(this, menuItem);
            EddEntityType type = menuItem.EntityRef.EntityType;
            return type == EddEntityType.EddChart || type == EddEntityType.Graph || type == EddEntityType.Grid;
        }

        /// <summary>
        /// The switch matches the one in CreateEntity. Each presentation's cast of the entity (for
        /// example, EddGrid in the grid presentation) therefore holds.
        /// </summary>
        public override IEddPresentationComponent CreatePresentation()
        {
            switch (MenuItem.EntityRef.EntityType)
            {
                case EddEntityType.EddChart:
                    return new EddChartPresentationComponent(this);
                case EddEntityType.Graph:
                    return new EddGraphPresentationComponent(this);
                default:
                    return new EddGridPresentationComponent(this);
            }
        }
    }

    /// <summary>
    /// The presentation of a grid of a menu: the grid control shows the grid's vectors in their
    /// orientation, read-only while the entity is; it is shown while the entity is visible and valid.
    /// </summary>
    public class EddGridPresentationComponent : EddEntityPresentationComponentBase, IEddGridPresentationComponent
    {
        private IEddGridControl _Grid;

        public EddGridPresentationComponent(EddManagedDataDisplayItem managedItem)
            : base(managedItem)
        {
        }

        public IGuiGrid Grid { get { return _Grid; } }

        /// <summary>
        /// The entity is fetched from the managed item on every access rather than kept in a field.
        /// </summary>
        private EddGrid Entity { get { return (EddGrid)ManagedItem.GetEntity(); } }

        /// <summary>
        /// The grid is named "Grid_" followed by the component's hash code. Both entity events go
        /// to one handler, which is then called once to apply the entity's initial state.
        /// </summary>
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
            // The entity's Readonly state is passed with the vectors, so the grid becomes editable
            // or read-only as the entity changes.
            _Grid.SetVectors(Entity.Vectors, Entity.Orientation, Entity.StateMachine.ParallelStates.Readonly);
            // The grid is shown only while the entity is both visible and valid. If either state
            // is false, it is hidden.
            _Grid.Visible = Entity.StateMachine.ParallelStates.Visible && Entity.StateMachine.ParallelStates.Valid;
            // The event is raised on every change, even when the visibility stays the same.
            RaiseLayoutChangedEvent();
        }

        protected override void Dispose(bool disposing)
        {
            // _Grid is null when the component was never initialized or was already disposed.
            // Nulling it makes a second call skip this block. The handlers are unhooked first, so
            // later entity events cannot reach a disposed grid.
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
