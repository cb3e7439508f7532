/*
 * Displays a classification image and an indicator text with a tooltip, docked side by side in a
 * DevExpress user control. Images come from embedded PNG resources named after the enum members,
 * so classification and size names must match the resource file names. The indicator, help and
 * classification setters change the display only while the stored connection state is connected.
 * Switching to any other state shows the Unknown image and clears the text, while the last
 * classification value is kept.
 */
namespace Galleza.SDKModule.NE107Control.UserControl
{
    using System;
    using System.Drawing;
    using System.ComponentModel;
    using System.Windows.Forms;
    using System.Resources;
    using SDKTYPELIBLib;

    internal enum enImageSize
    {
        Small,
        Big
    }

    /// <summary>
    /// The values are the numbers the host sends for the category, and the member names also form
    /// image resource names, so renaming a member needs a matching resource.
    /// </summary>
    internal enum enNE107Classification
    {
        Good = 0,
        MaintenanceRequired = 1,
        Failure = 8,
        PowerFailure = 4,
        OutOfSpecification = 16,
        FunctionCheck = 32,
        Unknown = 255,
    }

    public class NE107Control : DevExpress.XtraEditors.XtraUserControl
    {
        private const string cImageExtension = ".png";
        private System.Windows.Forms.PictureBox _NE107Classification;
        private DevExpress.XtraEditors.LabelControl _NE107Indicator;

        private enNE107Classification _Classification;
        private enImageSize _Size;
        private SDKTYPELIBLib.enumSDKConnectionState _ConnectionState;

        /// <summary>
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        public NE107Control()
        {
            //
            // Erforderlich für die Windows Form-Designerunterstützung
            //
            InitializeComponent();

            // Starts connected so the setters work before any state is passed in, and loads the
            // Unknown image at full size.
            _ConnectionState = enumSDKConnectionState.SDKConnectionStateConnected;
            _Classification = enNE107Classification.Unknown;
            _Size = enImageSize.Big;
            SetClassificationImage(_Classification, _Size);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this._NE107Classification = new System.Windows.Forms.PictureBox();
            this._NE107Indicator = new DevExpress.XtraEditors.LabelControl();
            this.SuspendLayout();
            // 
            // _NE107Classification
            // 
            this._NE107Classification.BackColor = System.Drawing.Color.White;
            this._NE107Classification.Dock = System.Windows.Forms.DockStyle.Left;
            this._NE107Classification.Location = new System.Drawing.Point(0, 0);
            this._NE107Classification.Name = "_NE107Classification";
            this._NE107Classification.Size = new System.Drawing.Size(32, 32);
            this._NE107Classification.TabIndex = 0;
            this._NE107Classification.TabStop = false;
            // 
            // _NE107Indicator
            // 
            this._NE107Indicator.Appearance.BackColor = System.Drawing.Color.White;
            this._NE107Indicator.Appearance.BackColor2 = System.Drawing.Color.Transparent;
            this._NE107Indicator.Appearance.BorderColor = System.Drawing.Color.Transparent;
            this._NE107Indicator.Appearance.Font = new System.Drawing.Font("Tahoma", 8.75F);
            this._NE107Indicator.Appearance.Options.UseBackColor = true;
            this._NE107Indicator.Appearance.Options.UseBorderColor = true;
            this._NE107Indicator.Appearance.Options.UseFont = true;
            this._NE107Indicator.Appearance.Options.UseTextOptions = true;
            this._NE107Indicator.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
            this._NE107Indicator.Dock = System.Windows.Forms.DockStyle.Fill;
            this._NE107Indicator.Location = new System.Drawing.Point(32, 0);
            this._NE107Indicator.Name = "_NE107Indicator";
            this._NE107Indicator.Size = new System.Drawing.Size(218, 32);
            this._NE107Indicator.TabIndex = 1;
            // 
            // NE107Control
            // 
            this.Controls.Add(this._NE107Indicator);
            this.Controls.Add(this._NE107Classification);
            this.Name = "NE107Control";
            this.Size = new System.Drawing.Size(250, 32);
            this.ResumeLayout(false);

        }
		#endregion

        /// <summary>
        /// Builds the name from classification, size and extension, so Failure and Big give
        /// FailureBig.png, and looks it up relative to this type's namespace. If no resource has
        /// that name, the stream is null and the Bitmap constructor throws.
        /// </summary>
        private void SetClassificationImage(enNE107Classification Classification, enImageSize Size)
        {
            string ResourceName = Classification.ToString() + Size.ToString() + cImageExtension;

            System.Type t = this.GetType();
            System.IO.Stream st = t.Assembly.GetManifestResourceStream(t, ResourceName);
            Bitmap Bmp = new Bitmap(st);
            _NE107Classification.Image = Bmp;
        }

        internal string NE107Indicator
        {
            set
            {
                if (_ConnectionState == enumSDKConnectionState.SDKConnectionStateConnected)
                {
                    // Five leading spaces separate the text from the image, and the getter trims
                    // them off, so Ok is stored with five spaces in front and read back as Ok.
                    _NE107Indicator.Text = new String(' ', 5) + value;
                }
            }
            get
            {
                return _NE107Indicator.Text.Trim();
            }
        }

        internal string NE107Help
        {
            set
            {
                // Empty help text is not written, so the tooltip keeps its previous value.
                if (_ConnectionState == enumSDKConnectionState.SDKConnectionStateConnected && value != String.Empty)
                {
                    _NE107Indicator.ToolTip = value;
                }
            }
            get
            {
                return _NE107Indicator.ToolTip;
            }
        }

        internal enNE107Classification NE107Classification
        {
            set
            {
                // The value is stored even while disconnected but drawn only when connected;
                // NE107ControlMain re-sends it through _UpdateIndicatorImage after a connection
                // change.
                _Classification = value;
                if (_ConnectionState == enumSDKConnectionState.SDKConnectionStateConnected)
                {
                    SetClassificationImage(_Classification, _Size);
                }
            }

            get
            {
                return _Classification;
            }
        }

        /// <summary>
        /// Changing the size does not redraw; the new size is used at the next image load.
        /// </summary>
        internal enImageSize ImageSize
        {
            get
            {
                return _Size;
            }
            set
            {
                _Size = value;
            }
        }

        internal enumSDKConnectionState ConnectionState
        {
            set
            {
                _ConnectionState = value;
                // Only a non-connected state changes the display; setting connected again leaves
                // the Unknown image until a classification is set.
                if (value != enumSDKConnectionState.SDKConnectionStateConnected)
                {
                    SetClassificationImage(enNE107Classification.Unknown, _Size);
                    _NE107Indicator.Text = String.Empty;
                }
            }
        }    
    }
}
