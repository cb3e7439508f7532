/*
 * Shows a menu's image entity in a picture box that sizes itself to the image. The box follows the
 * entity's parallel states: it is visible only while the entity is visible and valid.
 */
using System;
using ZenbeFen.Frameworks.GenericUI.Presentation.Components;
using ZenbeFen.Frameworks.GenericUI.Presentation.Controls;

namespace ZenbeFen.Frameworks.GenericUI.Logic.Components
{
    /// <summary>
    /// The presentation of an image of a menu: a picture box that is shown while the image entity
    /// is visible and valid.
    /// </summary>
    public class EddImagePresentationComponent : EddEntityPresentationComponentBase, IEddImagePresentationComponent
    {
        private IEddImagePictureBox _Image;

        public EddImagePresentationComponent(EddManagedImageItem managedItem)
            : base(managedItem)
        {
        }

        public IEddImagePictureBox Image { get { return _Image; } }

        public event EventHandler LayoutControllerChanged;

        protected EddManagedImageItem ManagedItemInternal { get { return (EddManagedImageItem)ManagedItem; } }

        /// <summary>
        /// Subscribes to the entity's state changes and then applies the current state once, so the
        /// box starts with the right visibility.
        /// </summary>
        protected override void InitializeComponent()
        {
            _Image = DtmBridge.GuiControlFactory.CreateEddImagePictureBox();
            _Image.Name = GetPresentationElementQualifiedName("Image");
            _Image.SizeMode = GuiPictureBoxSizeMode.AutoSize;
            ManagedItemInternal.Entity.StateMachine.ParallelStatesChanged += OnEntityParallelStatesChanged;
            OnEntityParallelStatesChanged(this, EventArgs.Empty);
        }

        protected override void Dispose(bool disposing)
        {
            // Unhooks from the entity before disposing the box. Nulling _Image makes a second call
            // skip this block.
            if (disposing && _Image != null)
            {
                ManagedItemInternal.Entity.StateMachine.ParallelStatesChanged -= OnEntityParallelStatesChanged;
                _Image.Dispose();
                _Image = null;
            }
            base.Dispose(disposing);
        }

        private void OnEntityParallelStatesChanged(object sender, EventArgs e)
        {
            bool visible = ManagedItemInternal.Entity.StateMachine.ParallelStates.Visible && ManagedItemInternal.Entity.StateMachine.ParallelStates.Valid;
            // LayoutChanged is raised only when visibility actually flips. In the first call from
            // InitializeComponent it fires only if the box's starting visibility differs.
            if (_Image.Visible != visible)
            {
                _Image.Visible = visible;
                RaiseLayoutChangedEvent();
            }
        }
    }
}
