/*
 * Wraps a picture box as an embedded presentation element for an image presentation component. The
 * constructor builds a private layout controller with no child controls, marked embedded and not a
 * container. Assigning PresentationComponent hands that controller to the component, and
 * SetParentLayoutController links it under a parent controller. The explicit IGuiControl and
 * IDisposedProperty members forward straight to the inherited Windows Forms members of the same
 * name, so callers going through the interfaces see the same state as the control itself.
 */
using System;
using CoDIA.Infrastructure.DesignByContract;
using ZenbeFen.Frameworks.GenericUI.Core;
using ZenbeFen.Frameworks.GenericUI.Presentation.Components;
using ZenbeFen.Frameworks.GenericUI.Presentation.Controls;

namespace ZenbeFen.Frameworks.GenericUI.Presentation.DxControls {

    public class EddImagePictureBox : Controls.GuiPictureBox, IEddImagePictureBox {
        /// <summary>
        /// Null until PresentationComponent is set; the only path that fills it first checks that
        /// the component's Image is this control.
        /// </summary>
        private IEddImagePresentationComponent _PresentationComponent;
        private readonly Controls.Internal.LayoutController _LayoutController;

        #region Constructors

        public EddImagePictureBox() : base() {
            this._PresentationComponent = null;
            // An empty child array means the controller manages this control alone, which matches
            // IsContainer being false below.
            this._LayoutController = new Controls.Internal.LayoutController(this, new System.Windows.Forms.Control[0]);
            this._LayoutController.IsEmbedded = true;
            this._LayoutController.IsContainer = false;
        }

        #endregion

        #region Public Properties

        public bool UseHandCursor {
            get {
                // True only for the exact Hand cursor; any other cursor reads as false.
                return (Cursor == System.Windows.Forms.Cursors.Hand);
            }
            set {
                // Setting false always restores Default, replacing whatever non-hand cursor was
                // there before.
                Cursor = value ? System.Windows.Forms.Cursors.Hand : System.Windows.Forms.Cursors.Default;
            }
        }

        #endregion

        #region IEddEmbeddedPresentationElement Members

        public IEddPresentationComponent PresentationComponent {
            get {
                return this._PresentationComponent;
            }
            set {
                // Precondition: the value must be an image presentation component whose Image is
                // this very control, so a component can only be attached to the control it owns.
                DbC.Require(this, (value is IEddImagePresentationComponent) && ((value as IEddImagePresentationComponent).Image == this), "The 'value' doesn't owns this control.");
                this._PresentationComponent = (IEddImagePresentationComponent)value;
                // Hands over the controller built in the constructor; the component receives the
                // same instance every time the property is set.
                this._PresentationComponent.AssignLayoutController(_LayoutController);
            }
        }

        public void SetParentLayoutController(IGuiLayoutController layoutController) {
            // Null passes the check and is forwarded to SetParent as null; any other controller
            // type fails the precondition before SetParent runs.
            DbC.Require(this, (layoutController == null) || (layoutController is Controls.Internal.LayoutController), "Cannot cast 'layoutController' argument to LayoutController type.");
            this._LayoutController.SetParent(layoutController as Controls.Internal.LayoutController);
        }

        #endregion

        #region IGuiControl Members

        string IGuiControl.Name {
            get {
                return this.Name;
            }
            set {
                this.Name = value;
            }
        }

        bool IGuiControl.Enabled {
            get {
                return this.Enabled;
            }
            set {
                this.Enabled = value;
            }
        }

        bool IGuiControl.Visible {
            get {
                return this.Visible;
            }
            set {
                this.Visible = value;
            }
        }

        event EventHandler IGuiControl.Click {
            add {
                this.Click += value;
            }
            remove {
                this.Click -= value;
            }
        }

        event EventHandler IGuiControl.EnabledChanged {
            add {
                this.EnabledChanged += value;
            }
            remove {
                this.EnabledChanged -= value;
            }
        }

        event EventHandler IGuiControl.VisibleChanged {
            add {
                this.VisibleChanged += value;
            }
            remove {
                this.VisibleChanged -= value;
            }
        }

        #endregion

        #region IDisposedProperty Members

        bool IDisposedProperty.IsDisposed {
            get {
                return this.IsDisposed;
            }
        }

        #endregion

    }

}
