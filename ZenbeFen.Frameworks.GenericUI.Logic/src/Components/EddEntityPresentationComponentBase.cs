/*
 * Holds what every presentation shares: the managed item given at construction, the bridge stored
 * by Initialize, and the one layout controller whose PerformLayout it listens to. A layout request
 * made before any controller is assigned is remembered and replayed when one is assigned. Disposal
 * detaches the controller and makes later layout callbacks do nothing.
 */
using System;
using ZenbeFen.Frameworks.GenericUI.DtmBridge;
using ZenbeFen.Frameworks.GenericUI.EddDataTypes;
using ZenbeFen.Frameworks.GenericUI.Presentation.Components;
using ZenbeFen.Frameworks.GenericUI.Presentation.Controls;
using CoDIA.Infrastructure.DesignByContract;

namespace ZenbeFen.Frameworks.GenericUI.Logic.Components
{
    /// <summary>
    /// Base of the presentation of an entity: Initialize builds the controls (InitializeComponent);
    /// a layout request is carried out by the assigned layout controller, which calls
    /// OnPerformLayout when it lays out (without one, once one is assigned).
    /// </summary>
    public abstract class EddEntityPresentationComponentBase : GuiComponent, IEddPresentationComponent
    {
        /// <summary>
        /// Stays null when the parameterless constructor is used, so members that read it must
        /// allow for null, as MenuItemInternal does.
        /// </summary>
        private readonly EddManagedEntityItem _ManagedItem;
        private IDtmBridge _DtmBridge;
        private IGuiLayoutController _LayoutController;
        private bool _IsDisposed;
        /// <summary>
        /// Holds at most one request: three RequestLayoutUpdate calls made before any controller
        /// exists lead to a single RequestLayoutUpdate on the controller when it is assigned.
        /// </summary>
        private bool _LayoutPending;

        protected EddEntityPresentationComponentBase()
        {
        }

        protected EddEntityPresentationComponentBase(EddManagedEntityItem managedItem)
        {
            DbC.RequireParameterNotNull(this, managedItem);
            _ManagedItem = managedItem;
        }

        public EddManagedEntityItem ManagedItem { get { return _ManagedItem; } }

        protected IEddEntityMenuItem MenuItemInternal { get { return _ManagedItem != null ? _ManagedItem.MenuItem : null; } }

        public IDtmBridge DtmBridge { get { return _DtmBridge; } }

        public bool IsDisposed { get { return _IsDisposed; } }

        public event EventHandler LayoutChanged;

        /// <summary>
        /// The bridge is stored before InitializeComponent runs, so subclasses can use DtmBridge
        /// and its control factory there.
        /// </summary>
        public void Initialize(IDtmBridge dtmBridge)
        {
            DbC.RequireParameterNotNull(this, dtmBridge);
            _DtmBridge = dtmBridge;
            InitializeComponent();
        }

        public void AssignLayoutController(IGuiLayoutController layoutController)
        {
            // The old controller is unhooked before being replaced, so it stops calling this
            // component. Assigning null just detaches.
            if (_LayoutController != null)
            {
                _LayoutController.PerformLayout -= OnLayoutControllerPerformLayout;
            }
            _LayoutController = layoutController;
            if (_LayoutController != null)
            {
                _LayoutController.PerformLayout += OnLayoutControllerPerformLayout;
                // A request that was deferred earlier is handed to the new controller once, and
                // the flag is cleared.
                if (_LayoutPending)
                {
                    _LayoutPending = false;
                    _LayoutController.RequestLayoutUpdate();
                }
            }
        }

        protected abstract void InitializeComponent();

        protected virtual void OnPerformLayout()
        {
        }

        protected void RequestLayoutUpdate()
        {
            if (_LayoutController != null)
            {
                _LayoutController.RequestLayoutUpdate();
            }
            else
            {
                _LayoutPending = true;
            }
        }

        protected void RaiseLayoutChangedEvent()
        {
            // The handler is read once into a local, so a handler removed between the null check
            // and the call cannot cause a call on null.
            EventHandler handler = LayoutChanged;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        protected virtual string GetPresentationElementQualifiedName(string presentationElementName)
        {
            // For example, the name "Grid" with a hash code of 42 gives "Grid_42".
            return String.Format("{0}_{1}", presentationElementName, GetHashCode());
        }

        protected override void Dispose(bool disposing)
        {
            // The flag is set first. Subclass overrides that check IsDisposed before calling the
            // base therefore do their cleanup only once.
            _IsDisposed = true;
            AssignLayoutController(null);
            base.Dispose(disposing);
        }

        private void OnLayoutControllerPerformLayout(object sender, EventArgs e)
        {
            // Layout callbacks that arrive after disposal are ignored.
            if (!_IsDisposed)
            {
                OnPerformLayout();
            }
        }
    }
}
