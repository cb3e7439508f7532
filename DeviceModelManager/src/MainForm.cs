/*
 * Runs the manager as a tray application: Main builds a hidden form, starts the Server and enters
 * the message loop only if the start succeeded and the form is still alive. Server events drive
 * the UI: each usage change rebuilds the tray menu so Exit is enabled only while the server is
 * idle, and server termination runs the same Shutdown path as the Exit item. Shutdown stops the
 * server, hides the tray icon and ends the message loop.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using System.Net.Sockets;
using System.Diagnostics;
using DMMCommunication;

namespace DeviceModelManager
{
	public class MainForm : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components;
		private NotifyIcon _trayIcon;
		private AboutDialog _aboutDialog;

		private Server _server;

		[STAThread]
		static void Main()
		{
 			MainForm mainForm = new MainForm();

            // If the server raises ServerTerminated during Start, Shutdown has already cleared
            // Alive, so Application.Run is skipped.
            if (mainForm.StartServer() && mainForm.Alive )
			{
				Application.Run(mainForm);
			}
		}
        /// <summary>
        /// Starts false, so the menu built in the constructor has Exit disabled until the first
        /// Idle notification.
        /// </summary>
        private bool _allowShutDown = false;

		// allows the server to shut down the client
        private bool _isAlive = true;

        public MainForm() : base()
        {
            InitializeComponent();
			// Minimized, borderless, zero-sized and kept off the taskbar, the form stays
			// invisible; the tray icon is the visible entry point.
			this.WindowState = FormWindowState.Minimized;
			this.ShowInTaskbar = false;
			this.FormBorderStyle = FormBorderStyle.None;
			this.Width = 0;
			this.Height = 0;
            this.Hide();

			_trayIcon = new NotifyIcon();
			_trayIcon.Text = "Device Model Manager";
			_trayIcon.Icon = new System.Drawing.Icon(Assembly.GetEntryAssembly().GetManifestResourceStream("DeviceModelManager.TrayIcon.ico"));
			_trayIcon.Visible = true;
			this.SetContextMenu();
		}

		public bool StartServer()
		{
			this._server = new Server();
			this._server.ServerTerminated += new EventHandler(OnServerTerminated);
			this._server.ServerUsageChange += new Server.ServerUsageChangeDelegate(OnServerUsageChange);
			return this._server.Start();
		}

		public bool Alive
		{
			get {return this._isAlive;}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(128, 123);
			this.Name = "MainForm";
			this.Text = "DeviceModelManager";
			this.Load += new EventHandler(MainForm_Load);
		}
#endregion

		private void Shutdown()
		{
			this._isAlive = false;
			this._server.Stop();
			this._trayIcon.Visible = false;
			Application.Exit();
		}

		/// <summary>
		/// Create new TrayMenu
		/// </summary>
		private void SetContextMenu()
		{
			// The menu is rebuilt on every usage change; disposing the old one first keeps
			// discarded menus from piling up.
			if ( this._trayIcon.ContextMenu != null )
			{
				this._trayIcon.ContextMenu.Dispose();
			}

			this._trayIcon.ContextMenu = new ContextMenu();
			this._trayIcon.ContextMenu.MenuItems.Add ("Go to ZenbeFen.example", new EventHandler (TrayIconZenbeFenWebsite));
			this._trayIcon.ContextMenu.MenuItems.Add ("-");
			this._trayIcon.ContextMenu.MenuItems.Add ("About", new EventHandler (TrayIconAbout));
			MenuItem exitItem = new MenuItem ("Exit", new EventHandler (TrayIconExit));
            // Exit not possible while process is running (shutdown protocoll has to be fast enough)
			exitItem.Enabled = this._allowShutDown;
			this._trayIcon.ContextMenu.MenuItems.Add(exitItem);
            // The tooltip explains the disabled Exit item and is cleared once exit is allowed.
            this._trayIcon.Text = this._allowShutDown ? string.Empty : Config.ExitTemporarilyForbiddenHelp;
		}

		private void TrayIconExit(object sender, EventArgs e)
		{
			// terminate connection gracefully
			Shutdown();
		}

		private void TrayIconAbout(object sender, EventArgs e)
		{
			// Only one About dialog exists at a time; AboutClosed clears the field so the next
			// click creates a fresh one, otherwise the open one is focused.
			if (this._aboutDialog == null)
			{
				this._aboutDialog = new AboutDialog(this._server.DeviceDriverCatalog);
				this._aboutDialog.Load += new EventHandler(AboutLoad);
				this._aboutDialog.Closed += new EventHandler(AboutClosed);
				this._aboutDialog.Show();
			}
			else
			{
				this._aboutDialog.Focus();
			}
		}

		private void TrayIconZenbeFenWebsite(object sender, EventArgs e)
		{
            Process.Start(Config.ZenbeFenWebsiteURL);
		}

		private void MainForm_Load(object sender, EventArgs e)
		{
			this.Hide();
		}

		private void AboutLoad(object sender, EventArgs e)
		{
			// Centers on the primary screen's working area, overriding CenterScreen; a
			// 1040-pixel-high area and a 315-pixel-high dialog give a top of (1040 - 315) / 2 =
			// 362.
			this._aboutDialog.Location = new System.Drawing.Point ((Screen.PrimaryScreen.WorkingArea.Width - this._aboutDialog.Width) / 2, (Screen.PrimaryScreen.WorkingArea.Height - this._aboutDialog.Height) / 2);
		}

		private void AboutClosed(object sender, EventArgs e)
		{
			this._aboutDialog = null;
		}

		private void OnServerTerminated(object sender, EventArgs e)
		{
			// terminate connection gracefully
			Shutdown();
		}

		private void OnServerUsageChange(Server.ServerUsage state)
		{
			this._allowShutDown = (state == Server.ServerUsage.Idle );
			this.SetContextMenu();
		}
	}
}
