/*
 * Adapts the base GuiButton to the generic-UI button and control interfaces. Each instance owns
 * one layout controller, created as embedded and not a container. It binds to a presentation
 * component that must already name this button as its Button. That component is then handed the
 * layout controller, and SetParentLayoutController links the controller to a parent.
 */
using System;
using ZenbeFen.Frameworks.Configuration;
using ZenbeFen.Frameworks.GenericUI.Core;
using ZenbeFen.Frameworks.GenericUI.Presentation.Components;
using ZenbeFen.Frameworks.GenericUI.Presentation.Controls;
using ZenbeFen.Frameworks.GenericUI.Presentation.DxControls.Controls;
using ZenbeFen.Frameworks.GenericUI.Presentation.DxControls.Controls.Internal;
using CoDIA.Infrastructure.DesignByContract;
// ReSharper disable RedundantExplicitPropertyImplementation

namespace ZenbeFen.Frameworks.GenericUI.Presentation.DxControls
{
    public class EddMethodButton : GuiButton, IEddMethodButton
    {
        private IEddMethodPresentationComponent _PresentationComponent;
        /// <summary>
        /// Created once in the constructor and never replaced, so the presentation component and
        /// the parent link both refer to this same instance.
        /// </summary>
        private readonly LayoutController _LayoutController;

        public EddMethodButton()
        {
            _PresentationComponent = null;
            _LayoutController = new LayoutController(this);
                // These flags are set in the constructor, so they are already in place when the
                // setter hands this controller to a presentation component.
                _LayoutController.IsEmbedded = true;
                _LayoutController.IsContainer = false;
        }

        public IEddPresentationComponent PresentationComponent
        {
            get { return _PresentationComponent; }
            set
            {
                // The component must point back to this button first. A component whose Button is
                // another control, or one of another type, fails the contract before anything is
                // stored.
                DbC.Require(this,
                            value is IEddMethodPresentationComponent &&
                            (value as IEddMethodPresentationComponent).Button == this,
                            "The 'value' doesn't owns this control.");

                _PresentationComponent = (IEddMethodPresentationComponent)value;
                // Runs only after the field is set, so the component receives this button's own
                // layout controller.
                _PresentationComponent.AssignLayoutController(_LayoutController);
            }
        }

        public void SetParentLayoutController(IGuiLayoutController layoutController)
        {
            // Null passes the check and reaches SetParent as null.
            DbC.Require(this, layoutController == null || layoutController is LayoutController,
                        "Cannot cast 'layoutController' argument to LayoutController type.");

            _LayoutController.SetParent(layoutController as LayoutController);
        }

        /// <summary>
        /// These explicit members only forward to the inherited members, so handlers added through
        /// an interface land on the base control's events.
        /// </summary>
        event EventHandler IGuiButton.TextChanged
        {
            add { base.TextChanged += value; }
            remove { base.TextChanged -= value; }
        }

        string IGuiControl.Name
        {
            get { return base.Name; }
            set { base.Name = value; }
        }

        bool IGuiControl.Enabled
        {
            get { return base.Enabled; }
            set { base.Enabled = value; }
        }

        bool IGuiControl.Visible
        {
            get { return base.Visible; }
            set { base.Visible = value; }
        }

        event EventHandler IGuiControl.Click
        {
            add { base.Click += value; }
            remove { base.Click -= value; }
        }

        event EventHandler IGuiControl.EnabledChanged
        {
            add { base.EnabledChanged += value; }
            remove { base.EnabledChanged -= value; }
        }

        event EventHandler IGuiControl.VisibleChanged
        {
            add { base.VisibleChanged += value; }
            remove { base.VisibleChanged -= value; }
        }

        bool IDisposedProperty.IsDisposed
        {
            get { return base.IsDisposed; }
        }
    }
}
