/*
 * Shows a method entity as an auto-sized button. InitializeComponent builds the button through the
 * control factory and wires it: a click runs the method through EddMethod.Execute, and a label
 * change renews the text and asks for a new layout. Dispose removes both subscriptions before it
 * releases the button.
 */
using System;
using ZenbeFen.Frameworks.GenericUI.Logic.EddEntities;
using ZenbeFen.Frameworks.GenericUI.Presentation.Components;
using ZenbeFen.Frameworks.GenericUI.Presentation.Controls;

namespace ZenbeFen.Frameworks.GenericUI.Logic.Components
{
    /// <summary>
    /// The presentation of a method: a button with the method's label that executes the method.
    /// </summary>
    public class EddMethodPresentationComponent : EddEntityPresentationComponentBase, IEddMethodPresentationComponent
    {
        private IEddMethodButton _Button;

        public EddMethodPresentationComponent(EddManagedMethodItem managedItem)
            : base(managedItem)
        {
        }

        public event EventHandler LayoutControllerChanged;

        public IEddMethodButton Button { get { return _Button; } }

        private EddMethod Entity { get { return ((EddManagedMethodItem)ManagedItem).Entity; } }

        protected override void InitializeComponent()
        {
            _Button = DtmBridge.GuiControlFactory.CreateEddMethodButton();
            _Button.AutoSize = true;
            _Button.Text = Entity.Label;
            _Button.Click += OnButtonClick;
            Entity.LabelChanged += OnLabelChanged;
            if (LayoutControllerChanged != null)
            {
                LayoutControllerChanged(this, EventArgs.Empty);
            }
        }

        private void OnLabelChanged(object sender, EventArgs e)
        {
            _Button.Text = Entity.Label;
            // The new text can change the size of the auto-sized button, so the surrounding layout
            // must be arranged again.
            RaiseLayoutChangedEvent();
        }

        private void OnButtonClick(object sender, EventArgs e)
        {
            Entity.Execute();
        }

        protected override void Dispose(bool disposing)
        {
            // _Button stays null until InitializeComponent has run, so a component that was never
            // initialized has no handlers to remove.
            if (disposing && !IsDisposed && _Button != null)
            {
                Entity.LabelChanged -= OnLabelChanged;
                _Button.Click -= OnButtonClick;
                ((IDisposable)_Button).Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
