using System;
using ZenbeFen.Frameworks.GenericUI.Core;
using ZenbeFen.Frameworks.GenericUI.Data.DtmDataTypes;
using ZenbeFen.Frameworks.GenericUI.DtmDataTypes;
using ZenbeFen.Frameworks.GenericUI.Observers;
using ZenbeFen.Frameworks.GenericUI.Presentation.Controls;
using CoDIA.Infrastructure.Logging;

namespace ZenbeFen.Frameworks.GenericUI.DtmBridge.GaldaVo.Data
{
	/// <summary>
	/// Represents the helper class implementing the <see cref="IDtmInfo"/> interface for GaldaVo DTM Bridge.
	/// </summary>
	public class SdkDtmInfo : DtmInfo, IDisposable
	{
		/// <summary>
		/// Set by Dispose(bool) on both the explicit and finalizer paths, so the public Dispose
		/// runs at most once.
		/// </summary>
		private bool _IsDisposed;
		private readonly SdkDtmBridge _DtmBridge;
		private GuiBarProgressItemSettings _ProgressBarSettings;

		private IDtmConnectionStateObserver _ConnectionStateObserver;
		private IDtmDataSourceInfoObserver _DataSourceInfoObserver;
		private IDtmUserInfoObserver _UserInfoObserver;




		#region Constructor/Destructor
		public SdkDtmInfo(SdkDtmBridge dtmBridge)
		{
			_DtmBridge = dtmBridge;
			Initialize();
		}


		/// <summary>
		/// Releases unmanaged resources and performs other cleanup operations before the <see cref="SdkDtmInfo"/> is reclaimed by garbage collection.
		/// </summary>
		~SdkDtmInfo()
		{
			// Reaching the finalizer means Dispose was not called; the warning records the leak
			// before cleanup.
			GuiHelper.LogUnexpectedFinalizerWarning(this);
			Dispose(false);
		}


		/// <summary>
		/// Releases unmanaged and - optionally - managed resources.
		/// </summary>
		public void Dispose()
		{
			if(!_IsDisposed)
			{
				Dispose(true);
				GC.SuppressFinalize(this);
			}
		}


		/// <summary>
		/// Releases unmanaged and - optionally - managed resources. 
		/// </summary>
		/// <param name="disposing"><e>true</e> to release both managed and unmanaged resources; <e>false</e> to release only unmanaged resources.</param>
		protected virtual void Dispose(bool disposing)
		{
			if(disposing)
			{
				if(_ConnectionStateObserver != null)
				{
					_ConnectionStateObserver.ValueChanged -= OnConnectionStateObserverValueChanged;
				}
				if(_DataSourceInfoObserver != null)
				{
					_DataSourceInfoObserver.ValueChanged -= OnDataSourceInfoObserverValueChanged;
				}
				if(_UserInfoObserver != null)
				{
					_UserInfoObserver.ValueChanged -= OnUserInfoObserverValueChanged;
				}
				// Observers come from the observer manager and may or may not be disposable, so
				// each is checked before disposing.
				if(_ConnectionStateObserver is IDisposable)
				{
					((IDisposable)_ConnectionStateObserver).Dispose();
				}
				if(_DataSourceInfoObserver is IDisposable)
				{
					((IDisposable)_DataSourceInfoObserver).Dispose();
				}
				if(_UserInfoObserver is IDisposable)
				{
					((IDisposable)_UserInfoObserver).Dispose();
				}
				_ConnectionStateObserver = null;
				_DataSourceInfoObserver = null;
				_UserInfoObserver = null;
			}

			_IsDisposed = true;
		}
		#endregion


		#region Public properties
		/// <summary>
		/// Updates the DTM status information.
		/// </summary>
		/// <param name="part">The updated GUI status part.</param>
		/// <param name="icon">The icon.</param>
		/// <param name="text">The text.</param>
		public void UpdateDtmStatusInfo(int part, int icon, string text)
		{
			// Only the communication-in-progress part is handled; icon, text and all other parts
			// are ignored.
			if(part == GuiStatusPart.CommunicationInProgress)
			{
				OnCommunicationProgress();
			}
		}


		/// <summary>
		/// Gets the DTM application language ID string.
		/// </summary>
		/// <value>The DTM application language ID string.</value>
		public override string GetLanguageId
		{
			get { return _DtmBridge.SdkLanguageIdentifier; }
		}


		/// <summary>
		/// Gets the DTM bridge instance.
		/// </summary>
		/// <value>Tthe DTM bridge instance.</value>
		protected SdkDtmBridge DtmBridge
		{
			get { return _DtmBridge; }
		}


		/// <summary>
		/// Gets the optional progress bar settings if supported; <e>null</e> otherwise.
		/// </summary>
		/// <value>The progress bar settings of <e>null</e>.</value>
		public override GuiBarProgressItemSettings ProgressBarSettings
		{
			get { return _ProgressBarSettings; }
		}

		#endregion



		#region Initialization methods
		/// <summary>
		/// Initializes the instance.
		/// </summary>
		protected virtual void Initialize()
		{
			bool hasErrors = false;

			// The initial data source follows the root menu access setting: offline means local,
			// anything else means the EDD server, always starting in the Online state.
			DtmDataSourceType type = (this.DtmBridge.GuiConfiguration.DtmSettings.RootMenuAccess == EddDataTypes.EddAccessType.Offline) ? DtmDataSourceType.Local : DtmDataSourceType.EddServer;
			this.SetDataSource(new DtmDataSourceInfo(type, DtmDataSourceState.Online));

			// A missing connection state observer is only logged and does not set hasErrors,
			// unlike the other two observers.
			_ConnectionStateObserver = this.DtmBridge.ObserverManager.GetObserver(typeof(IDtmConnectionStateObserver), this.DtmBridge) as IDtmConnectionStateObserver;
			if(_ConnectionStateObserver == null)
			{
				Log.Error(this, "Failed to obtain the IDtmConnectionStateObserver instance.");
			}
			else
			{
				// Handlers are attached before Enabled is set so the first value reported after
				// enabling is not lost.
				_ConnectionStateObserver.ValueChanged += OnConnectionStateObserverValueChanged;
				_ConnectionStateObserver.Enabled = true;
			}

			_DataSourceInfoObserver = this.DtmBridge.ObserverManager.GetObserver(typeof(IDtmDataSourceInfoObserver), this.DtmBridge) as IDtmDataSourceInfoObserver;
			if(_DataSourceInfoObserver == null)
			{
				hasErrors = true;
				Log.Error(this, "Failed to obtain the IDtmDataSourceInfoObserver instance.");
			}
			else
			{
				_DataSourceInfoObserver.ValueChanged += OnDataSourceInfoObserverValueChanged;
				_DataSourceInfoObserver.Enabled = true;
			}

			_UserInfoObserver = this.DtmBridge.ObserverManager.GetObserver(typeof(IDtmUserInfoObserver), this.DtmBridge) as IDtmUserInfoObserver;
			if(_UserInfoObserver == null)
			{
				hasErrors = true;
				Log.Error(this, "Failed to obtain the IDtmUserInfoObserver instance.");
			}
			else
			{
				_UserInfoObserver.ValueChanged += OnUserInfoObserverValueChanged;
				_UserInfoObserver.Enabled = true;
			}

			// When the data source or user observer is missing, the user role falls back to User
			// so the info still carries a role.
			if(hasErrors)
			{
				this.SetUser(new DtmUserInfo(DtmUserRole.User));
			}
		}
		#endregion


		#region Observer events
		/// <summary>
		/// Occurs when an observed <see cref="IDtmConnectionStateObserver"/> value has changed.
		/// </summary>
		private void OnConnectionStateObserverValueChanged(object sender, EventArgs e)
		{
			// Each handler copies the observer's current value into the base info; the event
			// arguments are not used.
			this.SetConnectionState(_ConnectionStateObserver.Value);
		}


		/// <summary>
		/// Occurs when an observed <see cref="IDtmDataSourceInfoObserver"/> value has changed.
		/// </summary>
		private void OnDataSourceInfoObserverValueChanged(object sender, EventArgs e)
		{
			this.SetDataSource(_DataSourceInfoObserver.Value);
		}


		/// <summary>
		/// Occurs when an observed <see cref="IDtmUserInfoObserver"/> value has changed.
		/// </summary>
		private void OnUserInfoObserverValueChanged(object sender, EventArgs e)
		{
			this.SetUser(_UserInfoObserver.Value);
		}
		#endregion



		#region Nested types
		/// <summary>
		/// Enumerates the predefined <see cref="SdkDtmInfo.UpdateDtmStatusInfo"/> part constants.
		/// </summary>
		private struct GuiStatusPart
		{
			/// <summary>
			/// Part numbers compared against the part argument of UpdateDtmStatusInfo; 4 has no
			/// constant.
			/// </summary>
			public static readonly int ConnectionState = 0;
			public static readonly int CommunicationInProgress = 1;
			public static readonly int DataSource = 2;
			public static readonly int DataSourceModified = 3;
			public static readonly int DirectMode = 5;
		}
		#endregion
	}
}
