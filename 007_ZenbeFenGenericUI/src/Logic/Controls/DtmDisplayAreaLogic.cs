using System;
using CoDIA.Infrastructure.DesignByContract;
using ZenbeFen.Frameworks.GenericUI.Logic.Components;
using ZenbeFen.Frameworks.GenericUI.Presentation;
using ZenbeFen.Frameworks.GenericUI.Presentation.Components;
using ZenbeFen.Frameworks.GenericUI.Presentation.Controls;

namespace ZenbeFen.Frameworks.GenericUI.Logic.Controls
{
    /// <summary>
    /// The logic of the display area: it presents the root item (a menu) once the bridge is
    /// initialized, tells the area when the root control changes (LayoutControllerChangedEventArgs)
    /// and when its layout changes.
    /// </summary>
    public class DtmDisplayAreaLogic : GuiInteractiveDataComponent
    {
        private readonly IDtmDisplayArea _Control;
        private IEddManagedMenuItem _RootItem;
        private IEddMenuPresentationComponent _RootPresentation;

        public DtmDisplayAreaLogic(IDtmDisplayArea control)
        {
            DbC.RequireParameterNotNull(this, control);
            _Control = control;
            ImagesVisible = true;
            UseTabPagesNavigator = true;
        }

        public event EventHandler LayoutChanged;

        public bool ImagesVisible { get; private set; }

        public bool UseTabPagesNavigator { get; set; }

        public IEddManagedMenuItem RootItem
        {
            get { return _RootItem; }
            set
            {
                DisposeRootPresentation();
                _RootItem = value;
                if (IsInitialized)
                {
                    PresentRootItem();
                }
            }
        }

        public IEddMenuControl GetRootItemControl()
        {
            return _RootPresentation != null ? _RootPresentation.MenuControl : null;
        }

        /// <summary>The navigator of the root item's pages; a root menu shown as one page has none.</summary>
        public IGuiControl GetRootItemPagesNavigator()
        {
            return null;
        }

        protected override IGuiInteractionClient InteractionClient { get { return _Control; } }

        protected override void OnInitialized()
        {
            base.OnInitialized();
            PresentRootItem();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                DisposeRootPresentation();
            }
            base.Dispose(disposing);
        }

        private void PresentRootItem()
        {
            if (_RootItem != null && _RootPresentation == null)
            {
                _RootPresentation = (IEddMenuPresentationComponent)_RootItem.CreatePresentation();
                _RootPresentation.LayoutChanged += OnRootLayoutChanged;
                ((EddEntityPresentationComponentBase)_RootPresentation).Initialize(DtmBridge);
                RaiseLayoutChanged(new LayoutControllerChangedEventArgs());
                RaiseLayoutChanged(EventArgs.Empty);
            }
        }

        private void DisposeRootPresentation()
        {
            if (_RootPresentation != null)
            {
                _RootPresentation.LayoutChanged -= OnRootLayoutChanged;
                _RootPresentation.Dispose();
                _RootPresentation = null;
            }
        }

        private void OnRootLayoutChanged(object sender, EventArgs e)
        {
            RaiseLayoutChanged(EventArgs.Empty);
        }

        private void RaiseLayoutChanged(EventArgs e)
        {
            if (LayoutChanged != null)
            {
                LayoutChanged(this, e);
            }
        }

        /// <summary>Tells that the root item's control is new and must join the area's layout.</summary>
        public class LayoutControllerChangedEventArgs : EventArgs
        {
        }
    }
}
