/*
 * Makes a menu entity into either a panel of its items' presentations or a button.
 * CanRenredPresentationElements decides which, once, in InitializeComponent. In panel form the
 * component owns one managed item and one presentation for each recognized entry. It disposes and
 * rebuilds all of them whenever the menu's item list changes. In button form it keeps the button
 * text equal to the menu's label.
 */
using System;
using System.Collections.Generic;
using ZenbeFen.Frameworks.GenericUI.Commands;
using ZenbeFen.Frameworks.GenericUI.Data.EddDataTypes;
using ZenbeFen.Frameworks.GenericUI.Data.EddEntities;
using ZenbeFen.Frameworks.GenericUI.EddDataTypes;
using ZenbeFen.Frameworks.GenericUI.Logic.EddEntities;
using ZenbeFen.Frameworks.GenericUI.Presentation.Components;
using ZenbeFen.Frameworks.GenericUI.Presentation.Controls;

namespace ZenbeFen.Frameworks.GenericUI.Logic.Components
{
    /// <summary>
    /// The presentation of a menu: a root menu (or one that renders its elements) is a panel of its
    /// items' presentations, any other a button with the menu's label that executes the menu (opens
    /// it in a user interface of its own). The items follow the menu's item list.
    /// </summary>
    public class EddMenuPresentationComponent : EddEntityPresentationComponentBase, IEddMenuPresentationComponent
    {
        private readonly List<IEddManagedItem> _Items = new List<IEddManagedItem>();
        private readonly List<IEddPresentationComponent> _ItemPresentations = new List<IEddPresentationComponent>();
        private IEddMenuControl _MenuControl;

        public EddMenuPresentationComponent(EddManagedMenuItem managedItem)
            : base(managedItem)
        {
            // Only a menu without a parent renders its elements by default. The setter is public,
            // so a change takes effect only if made before Initialize.
            CanRenredPresentationElements = managedItem.ParentItem == null;
        }

        public event EventHandler LayoutControllerChanged;

        public IEddMenuControl MenuControl { get { return _MenuControl; } }

        /// <summary>A menu shown as one page has no pages navigator.</summary>
        public IGuiControl PagesNavigator { get { return null; } }

        public bool CanRenredPresentationElements { get; set; }

        /// <summary>
        /// A new array is returned on each call, so callers cannot change the internal list.
        /// </summary>
        public IEddPresentationComponent[] ItemPresentations { get { return _ItemPresentations.ToArray(); } }

        /// <summary>
        /// The managed item is cast on every access, so the constructor's EddManagedMenuItem is
        /// always the source.
        /// </summary>
        private EddMenu Entity { get { return ((EddManagedMenuItem)ManagedItem).Entity; } }

        /// <summary>
        /// In both forms _MenuControl is set before LayoutControllerChanged is raised, so handlers
        /// can read MenuControl.
        /// </summary>
        protected override void InitializeComponent()
        {
            if (CanRenredPresentationElements)
            {
                _MenuControl = DtmBridge.GuiControlFactory.CreateEddMenuPanel();
                Entity.MenuItemsChanged += OnMenuItemsChanged;
                UpdateItems();
            }
            else
            {
                IEddMenuButton button = DtmBridge.GuiControlFactory.CreateEddMenuButton();
                button.Text = Entity.Label;
                button.AutoSize = true;
                Entity.LabelChanged += OnLabelChanged;
                button.Click += OnMenuButtonClick;
                _MenuControl = button;
            }
            if (LayoutControllerChanged != null)
            {
                LayoutControllerChanged(this, EventArgs.Empty);
            }
        }

        private void OnLabelChanged(object sender, EventArgs e)
        {
            ((IEddMenuButton)_MenuControl).Text = Entity.Label;
        }

        /// <summary>A submenu's button executes the menu (the SDK opens it in a window of its own).</summary>
        private void OnMenuButtonClick(object sender, EventArgs e)
        {
            // A new command is created on every click. The Finished handler captures that command
            // and disposes it, so each click cleans up only its own command.
            IEddExecuteCommand command = DtmBridge.EddCommandFactory.CreateEddExecuteCommand(Entity);
            command.Finished += delegate { command.Dispose(); };
            command.Execute();
        }

        private void OnMenuItemsChanged(object sender, EventArgs e)
        {
            // The items are rebuilt first, and then the layout change is reported.
            UpdateItems();
            RaiseLayoutChangedEvent();
        }

        /// <summary>Builds the presentations of the menu's variables, menus, methods, grids, charts and graphs and shows them.</summary>
        private void UpdateItems()
        {
            // The old presentations and items are disposed before anything new is built.
            DisposeItems();
            foreach (IEddMenuItem menuItem in Entity.MenuItems)
            {
                IEddEntityMenuItem entityItem = menuItem as IEddEntityMenuItem;
                // Entries that are not entity items, or whose type is none of the six handled
                // here, leave item null and are skipped. Example: a variable, a plain menu item
                // and a submenu give two presentations, in that order.
                IEddManagedItem item = null;
                if (entityItem != null && entityItem.EntityRef.EntityType == EddEntityType.Variable)
                {
                    // Every item gets this component's managed item as its parent, which
                    // EddManagedDataDisplayItem.CreateEntity needs for its cast to
                    // EddManagedMenuItem.
                    item = new EddManagedVariableItem(entityItem, (EddManagedMenuItem)ManagedItem);
                }
                else if (entityItem != null && entityItem.EntityRef.EntityType == EddEntityType.Menu)
                {
                    item = new EddManagedMenuItem(entityItem, (EddManagedMenuItem)ManagedItem);
                }
                else if (entityItem != null && entityItem.EntityRef.EntityType == EddEntityType.EddTypeMethod)
                {
                    item = new EddManagedMethodItem(entityItem, (EddManagedMenuItem)ManagedItem);
                }
                else if (entityItem != null && (entityItem.EntityRef.EntityType == EddEntityType.Grid
                    || entityItem.EntityRef.EntityType == EddEntityType.EddChart || entityItem.EntityRef.EntityType == EddEntityType.Graph))
                {
                    item = new EddManagedDataDisplayItem(entityItem, (EddManagedMenuItem)ManagedItem);
                }
                if (item != null)
                {
                    IEddPresentationComponent presentation = item.CreatePresentation();
                    // The settings are assigned before Initialize, so the controls are built with
                    // them.
                    if (presentation is IEddVariablePresentationComponent)
                    {
                        ((IEddVariablePresentationComponent)presentation).Settings = DtmBridge.GuiConfiguration.ParameterPresentationSettings;
                    }
                    ((EddEntityPresentationComponentBase)presentation).Initialize(DtmBridge);
                    // The two lists grow together, so index i in _Items matches index i in
                    // _ItemPresentations.
                    _Items.Add(item);
                    _ItemPresentations.Add(presentation);
                }
            }
            // The panel is refreshed once, after all items are built.
            _MenuControl.UpdatePresentation(this);
        }

        private void DisposeItems()
        {
            // Presentations are disposed before their managed items, so nothing presented outlives
            // the item it came from.
            foreach (IEddPresentationComponent presentation in _ItemPresentations)
            {
                presentation.Dispose();
            }
            foreach (IEddManagedItem item in _Items)
            {
                item.Dispose();
            }
            _ItemPresentations.Clear();
            _Items.Clear();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && !IsDisposed)
            {
                // Button form unhooks the label handler and disposes the button. Panel form
                // unhooks the item-list handler, refreshes the panel, and then disposes the items
                // and the panel.
                if (_MenuControl is IEddMenuButton)
                {
                    Entity.LabelChanged -= OnLabelChanged;
                    ((IDisposable)_MenuControl).Dispose();
                }
                else if (_MenuControl != null)
                {
                    Entity.MenuItemsChanged -= OnMenuItemsChanged;
                    _MenuControl.UpdatePresentation(this);
                    DisposeItems();
                    ((IDisposable)_MenuControl).Dispose();
                }
            }
            base.Dispose(disposing);
        }
    }
}
