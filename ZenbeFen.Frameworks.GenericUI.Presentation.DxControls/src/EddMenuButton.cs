/*
 * Adapts a GuiButton to serve as the control of a menu presentation component. Assigning
 * PresentationComponent first checks that the component already names this button as its
 * MenuControl. It then hands the component this button's own layout controller and sets
 * CanRenredPresentationElements. SetParentLayoutController links that controller under a parent
 * one. The remaining members forward explicit interface members to the base control's name, state
 * and events. ToolTipChanged subscriptions and UpdatePresentation only log that they are not
 * supported.
 */
using System;
using CoDIA.Infrastructure.Logging;
using CoDIA.Infrastructure.DesignByContract;
using ZenbeFen.Frameworks.GenericUI.Core;
using ZenbeFen.Frameworks.GenericUI.Presentation.Components;
using ZenbeFen.Frameworks.GenericUI.Presentation.Controls;
using ZenbeFen.Frameworks.GenericUI.Presentation.DxControls.Controls;
using ZenbeFen.Frameworks.GenericUI.Presentation.DxControls.Controls.Internal;

namespace ZenbeFen.Frameworks.GenericUI.Presentation.DxControls
{
    public class EddMenuButton : GuiButton, IEddMenuButton
    {
        private IEddMenuPresentationComponent _PresentationComponent;
        private readonly LayoutController _LayoutController;

        public EddMenuButton()
        {
            _PresentationComponent = null;
            // Each button has one controller, owned by the button and marked embedded and not a
            // container. The same instance goes to each assigned component and is the one linked
            // to a parent.
            _LayoutController = new LayoutController(this);
            _LayoutController.IsEmbedded = true;
            _LayoutController.IsContainer = false;
        }


        public IEddPresentationComponent PresentationComponent
        {
            get { return _PresentationComponent; }
            set
            {
                // The component must already reference this button as its MenuControl, so that
                // link has to be made on the component's side first. A component of any other type
                // also fails this check.
                DbC.Require(this, value is IEddMenuPresentationComponent && ((IEddMenuPresentationComponent)value).MenuControl == this,
                  "The 'value' doesn't owns this control.");
                _PresentationComponent = (IEddMenuPresentationComponent)value;
                // The layout controller is assigned before CanRenredPresentationElements is turned
                // on.
                _PresentationComponent.AssignLayoutController(_LayoutController);
                _PresentationComponent.CanRenredPresentationElements = true;
            }
        }

        public void SetParentLayoutController(IGuiLayoutController layoutController)
        {
            // null passes the check and is forwarded as null; any controller that is not a
            // LayoutController breaks the contract.
            DbC.Require(this, layoutController == null || layoutController is LayoutController,
              "Cannot cast 'layoutController' argument to LayoutController type.");
            _LayoutController.SetParent(layoutController as LayoutController);
        }

        /// <summary>
        /// Hides the base event. Add and remove only log and never store the handler, so a
        /// subscriber is never called.
        /// </summary>
        public new event EventHandler ToolTipChanged
        {
            add { LogDevelop.NotImplementedPass(this, "The ToolTipChanged event not supported by EddMenuButton."); }
            remove { LogDevelop.NotImplementedPass(this, "The ToolTipChanged event not supported by EddMenuButton."); }
        }

        public void UpdatePresentation(IEddMenuPresentationComponent presentationComponent)
        {
            LogDevelop.NotImplementedPass(this, "The UpdatePresentation method not supported by EddMenuButton.");
        }

        #region IEddMenuControl interface implementation
        /// <summary>
        /// IEddMenuControl and IGuiButton each declare TextChanged, and both map to the same base
        /// event, so a handler added through either interface sees every text change.
        /// </summary>
        event EventHandler IEddMenuControl.TextChanged
        {
            add { base.TextChanged += value; }
            remove { base.TextChanged -= value; }
        }
        #endregion

        #region IGuiButton interface implementation
        event EventHandler IGuiButton.TextChanged
        {
            add { base.TextChanged += value; }
            remove { base.TextChanged -= value; }
        }
        #endregion

        #region IGuiControl interface implementation
        /// <summary>
        /// Explicit IGuiControl members pass straight through to the matching base control members.
        /// </summary>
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
        #endregion

        #region IDisposedProperty interface implementation
        bool IDisposedProperty.IsDisposed
        {
            get { return base.IsDisposed; }
        }
        #endregion
    }
}
