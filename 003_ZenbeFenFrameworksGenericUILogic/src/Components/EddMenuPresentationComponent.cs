using System;
using System.Collections.Generic;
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
    /// items' presentations, any other a button with the menu's label. The items follow the menu's
    /// item list; a shown panel enters the menu and leaves it when disposed.
    /// </summary>
    public class EddMenuPresentationComponent : EddEntityPresentationComponentBase, IEddMenuPresentationComponent
    {
        private readonly List<IEddManagedItem> _Items = new List<IEddManagedItem>();
        private readonly List<IEddPresentationComponent> _ItemPresentations = new List<IEddPresentationComponent>();
        private IEddMenuControl _MenuControl;

        public EddMenuPresentationComponent(EddManagedMenuItem managedItem)
            : base(managedItem)
        {
            CanRenredPresentationElements = managedItem.ParentItem == null;
        }

        public event EventHandler LayoutControllerChanged;

        public IEddMenuControl MenuControl { get { return _MenuControl; } }

        public bool CanRenredPresentationElements { get; set; }

        public IEddPresentationComponent[] ItemPresentations { get { return _ItemPresentations.ToArray(); } }

        private EddMenu Entity { get { return ((EddManagedMenuItem)ManagedItem).Entity; } }

        protected override void InitializeComponent()
        {
            if (CanRenredPresentationElements)
            {
                _MenuControl = DtmBridge.GuiControlFactory.CreateEddMenuPanel();
                Entity.MenuItemsChanged += OnMenuItemsChanged;
                Entity.Enter();
                UpdateItems();
            }
            else
            {
                IEddMenuButton button = DtmBridge.GuiControlFactory.CreateEddMenuButton();
                button.Text = Entity.Label;
                button.AutoSize = true;
                _MenuControl = button;
            }
            if (LayoutControllerChanged != null)
            {
                LayoutControllerChanged(this, EventArgs.Empty);
            }
        }

        private void OnMenuItemsChanged(object sender, EventArgs e)
        {
            UpdateItems();
            RaiseLayoutChangedEvent();
        }

        /// <summary>Builds the presentations of the menu's variables and menus and shows them.</summary>
        private void UpdateItems()
        {
            DisposeItems();
            foreach (IEddMenuItem menuItem in Entity.MenuItems)
            {
                IEddEntityMenuItem entityItem = menuItem as IEddEntityMenuItem;
                IEddManagedItem item = null;
                if (entityItem != null && entityItem.EntityRef.EntityType == EddEntityType.Variable)
                {
                    item = new EddManagedVariableItem(entityItem, (EddManagedMenuItem)ManagedItem);
                }
                else if (entityItem != null && entityItem.EntityRef.EntityType == EddEntityType.Menu)
                {
                    item = new EddManagedMenuItem(entityItem, (EddManagedMenuItem)ManagedItem);
                }
                if (item != null)
                {
                    IEddPresentationComponent presentation = item.CreatePresentation();
                    if (presentation is IEddVariablePresentationComponent)
                    {
                        ((IEddVariablePresentationComponent)presentation).Settings = DtmBridge.GuiConfiguration.ParameterPresentationSettings;
                    }
                    ((EddEntityPresentationComponentBase)presentation).Initialize(DtmBridge);
                    _Items.Add(item);
                    _ItemPresentations.Add(presentation);
                }
            }
            _MenuControl.UpdatePresentation(this);
        }

        private void DisposeItems()
        {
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
                if (_MenuControl is IEddMenuButton)
                {
                    ((IDisposable)_MenuControl).Dispose();
                }
                else if (_MenuControl != null)
                {
                    Entity.MenuItemsChanged -= OnMenuItemsChanged;
                    _MenuControl.UpdatePresentation(this);
                    DisposeItems();
                    Entity.Leave();
                    ((IDisposable)_MenuControl).Dispose();
                }
            }
            base.Dispose(disposing);
        }
    }

    /// <summary>The menus of a user interface: its root menu, chosen by name.</summary>
    public class EddMenuManager : GuiComponent, ZenbeFen.Frameworks.GenericUI.Presentation.IEddMenuManager
    {
        private ZenbeFen.Frameworks.GenericUI.DtmBridge.IDtmBridge _DtmBridge;
        private EddManagedMenuItem _RootMenuItem;

        public void Initialize(ZenbeFen.Frameworks.GenericUI.DtmBridge.IDtmBridge dtmBridge)
        {
            _DtmBridge = dtmBridge;
        }

        /// <summary>Whether the menus' buttons may be shown in the display area.</summary>
        public bool CanRenderButtonsOnDisplayArea { get; set; }

        public EddManagedMenuItem RootMenuItem { get { return _RootMenuItem; } }

        public void SetRootMenuByName(string menuName, EddAccessType accessType)
        {
            DisposeRootMenuItem();
            if (menuName != null)
            {
                _RootMenuItem = new EddManagedMenuItem(new EddEntityMenuItem(new EddEntityRef(menuName, EddEntityType.Menu), EddMenuItemQualifiers.None), null);
                _RootMenuItem.DtmBridge = _DtmBridge;
                _RootMenuItem.Entity.Access = accessType;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                DisposeRootMenuItem();
            }
            base.Dispose(disposing);
        }

        private void DisposeRootMenuItem()
        {
            if (_RootMenuItem != null)
            {
                _RootMenuItem.Dispose();
                _RootMenuItem = null;
            }
        }
    }
}
