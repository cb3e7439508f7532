using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Reflection;
using System.Resources;

namespace DeviceModelManager
{
	public class AboutDialog : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label _copyRightLabel;
		private System.Windows.Forms.Button _closeButton;
		private System.Windows.Forms.Label _versionLabel;
		private System.Windows.Forms.ColumnHeader _nameHeader;
		private System.Windows.Forms.ColumnHeader _typeHeader;
		private System.Windows.Forms.ColumnHeader _versionHeader;
		private System.Windows.Forms.Label _installedComponentsLabel;
		private System.Windows.Forms.ListView _installedComponentsList;
		private System.Windows.Forms.PictureBox _AboutBoxPicture;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public AboutDialog(DDCatalog catalog)
		{
			InitializeComponent();
			this._copyRightLabel.Text = Config.AboutCopyright;
            this._versionLabel.Text = Config.AboutVersion + Assembly.GetExecutingAssembly().GetName().Version.ToString();
            // Set after InitializeComponent, so this manifest icon replaces the icon the designer
            // code loads from the form's resources.
            this.Icon = new System.Drawing.Icon(Assembly.GetEntryAssembly().GetManifestResourceStream("DeviceModelManager.TrayIcon.ico"));

			// Add the version numbers and component names.
			FillInstalledComponentList(catalog);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
            ResourceManager resources = new ResourceManager(typeof(AboutDialog));
			this._copyRightLabel = new System.Windows.Forms.Label();
			this._closeButton = new System.Windows.Forms.Button();
			this._versionLabel = new System.Windows.Forms.Label();
			this._installedComponentsLabel = new System.Windows.Forms.Label();
			this._installedComponentsList = new System.Windows.Forms.ListView();
			this._nameHeader = new System.Windows.Forms.ColumnHeader();
			this._typeHeader = new System.Windows.Forms.ColumnHeader();
			this._versionHeader = new System.Windows.Forms.ColumnHeader();
			this._AboutBoxPicture = new System.Windows.Forms.PictureBox();
			this.SuspendLayout();
			// 
			// _copyRightLabel
			// 
			this._copyRightLabel.Location = new System.Drawing.Point(8, 120);
			this._copyRightLabel.Name = "_copyRightLabel";
			this._copyRightLabel.Size = new System.Drawing.Size(456, 16);
			this._copyRightLabel.TabIndex = 0;
			this._copyRightLabel.Text = "Copyright";
			// 
			// _closeButton
			// 
			this._closeButton.Location = new System.Drawing.Point(384, 256);
			this._closeButton.Name = "_closeButton";
			this._closeButton.Size = new System.Drawing.Size(80, 23);
			this._closeButton.TabIndex = 2;
			this._closeButton.Text = "Close";
			this._closeButton.Click += new System.EventHandler(this._closeButton_Click);
			// 
			// _versionLabel
			// 
			this._versionLabel.Location = new System.Drawing.Point(8, 104);
			this._versionLabel.Name = "_versionLabel";
			this._versionLabel.Size = new System.Drawing.Size(456, 16);
			this._versionLabel.TabIndex = 3;
			this._versionLabel.Text = "Version";
			// 
			// _installedComponentsLabel
			// 
			this._installedComponentsLabel.Location = new System.Drawing.Point(8, 144);
			this._installedComponentsLabel.Name = "_installedComponentsLabel";
			this._installedComponentsLabel.Size = new System.Drawing.Size(456, 16);
			this._installedComponentsLabel.TabIndex = 5;
			this._installedComponentsLabel.Text = "Installed Components:";
			// 
			// _installedComponentsList
			// 
			this._installedComponentsList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																										this._nameHeader,
																										this._typeHeader,
																										this._versionHeader});
			this._installedComponentsList.Location = new System.Drawing.Point(8, 160);
			this._installedComponentsList.Name = "_installedComponentsList";
			this._installedComponentsList.Size = new System.Drawing.Size(456, 88);
			this._installedComponentsList.TabIndex = 6;
			this._installedComponentsList.View = System.Windows.Forms.View.Details;
			// 
			// _nameHeader
			// 
			this._nameHeader.Text = "Name";
			this._nameHeader.Width = 212;
			// 
			// _typeHeader
			// 
            this._typeHeader.Text = "Type";
			this._typeHeader.Width = 108;
			// 
			// _versionHeader
			// 
			this._versionHeader.Text = "Version";
			this._versionHeader.Width = 132;
			// 
			// _AboutBoxPicture
			// 
            this._AboutBoxPicture.Image = ((System.Drawing.Image)(resources.GetObject("_AboutBoxPicture.Image")));
			this._AboutBoxPicture.Location = new System.Drawing.Point(0, 0);
			this._AboutBoxPicture.Name = "_AboutBoxPicture";
			this._AboutBoxPicture.Size = new System.Drawing.Size(472, 96);
			this._AboutBoxPicture.TabIndex = 7;
			this._AboutBoxPicture.TabStop = false;
			// 
			// AboutDialog
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(472, 286);
			this.Controls.Add(this._AboutBoxPicture);
			this.Controls.Add(this._installedComponentsList);
			this.Controls.Add(this._installedComponentsLabel);
			this.Controls.Add(this._versionLabel);
			this.Controls.Add(this._closeButton);
			this.Controls.Add(this._copyRightLabel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "AboutDialog";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "About";
			this.ResumeLayout(false);
		}

		private void _closeButton_Click(object sender, EventArgs e)
		{
			// Closing this modeless form raises Closed, which MainForm uses to drop its reference
			// so a later About click builds a new dialog.
			this.Close();
		}

		/// <summary>
		/// Will fill the list with all installed components.
		/// </summary>
		/// <remarks>Note: Main program version number is included too.</remarks>
		private void FillInstalledComponentList(DDCatalog catalog)
		{
			ListViewItem item = null;
			// The item text fills the Name column; the first added subitem fills Type and the
			// second fills Version, so the manager row leaves Type empty.
			item = this._installedComponentsList.Items.Add("Zalrino.DeviceModelManager");
			item.SubItems.Add(string.Empty);
			item.SubItems.Add(Assembly.GetExecutingAssembly().GetName().Version.ToString());

			// Each catalog entry maps a driver type folder name to a Hashtable keyed by version
			// folder name; a type with versions 1.0 and 2.0 yields two rows, listed in Hashtable
			// order, which is not sorted.
			foreach (DictionaryEntry parent in catalog)
			{
				string name = parent.Key as string;
				Hashtable children = parent.Value as Hashtable;
				foreach (DictionaryEntry child in children)
				{
					string version = child.Key as string;
					item = this._installedComponentsList.Items.Add("Zalrino.DeviceModelServer");
					item.SubItems.Add(name);
					item.SubItems.Add(version);
				}
			}
		}
	}
}
