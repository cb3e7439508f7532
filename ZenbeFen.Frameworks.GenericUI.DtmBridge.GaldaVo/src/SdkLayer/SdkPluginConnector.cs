/*
 * Attaches a plugin ISDKModule to an SDK bridge and keeps it in step with the bridge. Initialize
 * subscribes to the bridge's connection, language, lock and data source events, pushes the current
 * state, initializes the plugin with the SDK manager, registers it for messages and announces the
 * hosting GUI. Release undoes this and disconnects the plugin. _PluginLocked remembers the last
 * lock state sent, so LockGUI or UnlockGUI is called only on a change.
 */
using System;

using ZenbeFen.Frameworks.GenericUI.DtmDataTypes;

using CoDIA.Infrastructure.DesignByContract;

using SDKTYPELIBLib;
using SDKTYPELIBLib.Extension.InterModuleCommunication.CommonMessages;

namespace ZenbeFen.Frameworks.GenericUI.DtmBridge.GaldaVo.SdkLayer
{
	public class SdkPluginConnector : IDtmPluginConnector
	{
		private SdkDtmBridge _DtmBridge;

		private ISDKModule _Plugin;
		private string _PluginName;

		private bool _PluginLocked;

		#region Construction ======================================================================

		public SdkPluginConnector(SdkDtmBridge dtmBridge)
		{
			DbC.RequireParameterNotNull(this, dtmBridge);

			_DtmBridge = dtmBridge;
			_Plugin = null;
			_PluginName = null;

			_PluginLocked = false;
		}

		#endregion ================================================================================ 

		#region IDtmPluginConnector Implementation ================================================= 

		public SdkDtmBridge DtmBridge
		{
			get { return _DtmBridge; }
		}

		public ISDKModule Plugin
		{
			get { return _Plugin; }
		}

		public void Initialize(string pluginName, object plugin, string initString)
		{
			DbC.Require(this, !Core.GuiHelper.IsNullOrEmptyString(pluginName), "The 'pluginName' is an empty string.");
			DbC.Require(this, plugin is ISDKModule, "The 'plugin' doesn't implements the ISDKModule interface.");
			DbC.Require(this, Plugin == null, "The Plugin is already initialized.");
			DbC.RequireMemberNotNull(this, DtmBridge);

			_Plugin = (ISDKModule) plugin;
			_PluginName = pluginName;

			DtmBridge.SdkConnectionStateChanged += OnSdkConnectionStateChanged;
			DtmBridge.SdkLanguageIdentifierChanged += OnSdkLanguageIdentifierChanged;

			DtmBridge.DtmUserInterface.GuiLockLevelChanged += OnGuiLockLevelChanged;
			DtmBridge.DtmInfo.DataSourceChanged += OnGuiLockLevelChanged;

			// Connection state and language are pushed before Plugin.Initialize, so the plugin has
			// both when it initializes; the plugin name doubles as its module id.
			Plugin.OnConnectionStatusChange(DtmBridge.BusId, DtmBridge.SdkConnectionState);
			Plugin.OnLanguageIDChange(DtmBridge.SdkLanguageIdentifier);
			Plugin.Initialize(_PluginName, 0, initString, DtmBridge.SdkManager);

			// Registration precedes SendMessage below, so the plugin can receive the hosting
			// notification.
			DtmBridge.SdkInteractionController.RegisterReceiver(_PluginName, _Plugin);

			// _PluginLocked starts false, so this first check calls LockGUI only when a lock is
			// already needed and never calls UnlockGUI.
			OnGuiLockLevelChanged(DtmBridge.DtmUserInterface, EventArgs.Empty);
			DtmBridge.SdkInteractionController.SendMessage(_PluginName, new HostingGuiNotification(DtmBridge.SdkModuleID));
		}

		public void Release()
		{
			if (_Plugin != null)
			{
				if (_DtmBridge != null)
				{
					// If the bridge reference is already null, unsubscribing is skipped but the
					// plugin is still disconnected.
					DtmBridge.SdkInteractionController.UnregisterReceiver(_PluginName, _Plugin);

					DtmBridge.SdkConnectionStateChanged -= OnSdkConnectionStateChanged;
					DtmBridge.SdkLanguageIdentifierChanged -= OnSdkLanguageIdentifierChanged;

					DtmBridge.DtmUserInterface.GuiLockLevelChanged -= OnGuiLockLevelChanged;
					DtmBridge.DtmInfo.DataSourceChanged -= OnGuiLockLevelChanged;
				}

				Plugin.QueryDisconnect();
				Plugin.Disconnect();

				_Plugin = null;
			}

			// Cleared even without a plugin; the event handlers check it before using the bridge,
			// and a second Release does nothing more.
			_DtmBridge = null;
		}

		#endregion ================================================================================

		#region Events & Event Handlers ============================================================

		private void OnSdkConnectionStateChanged(object sender, EventArgs e)
		{
			if (Plugin != null && DtmBridge != null && !DtmBridge.IsDisposed)
				Plugin.OnConnectionStatusChange(DtmBridge.BusId, DtmBridge.SdkConnectionState);
		}

		private void OnSdkLanguageIdentifierChanged(object sender, EventArgs e)
		{
			if (Plugin != null && DtmBridge != null && !DtmBridge.IsDisposed)
				Plugin.OnLanguageIDChange(DtmBridge.SdkLanguageIdentifier);
		}

		private void OnGuiLockLevelChanged(object sender, EventArgs e)
		{
			// Also serves DataSourceChanged, and does nothing while the bridge or its user
			// interface is disposed or disposing.
			if (Plugin != null && DtmBridge != null && !DtmBridge.IsDisposed && !DtmBridge.Disposing &&
				DtmBridge.DtmUserInterface != null && !((Core.IDisposedProperty)DtmBridge.DtmUserInterface).IsDisposed)
			{
				// Any one condition locks: lock level 0 with a paused data source gives true, so a
				// plugin last sent false now gets LockGUI.
				bool lockPlugin = DtmBridge.DtmUserInterface.GuiLockLevel > 0;
				lockPlugin = lockPlugin || DtmBridge.DtmInfo.DataSource.DataSourceState == DtmDataSourceState.Paused;
				lockPlugin = lockPlugin || DtmBridge.DtmInfo.User.UserRole == DtmUserRole.UserRoleRestricted;

				if (_PluginLocked != lockPlugin)
				{
					_PluginLocked = lockPlugin;

					if (lockPlugin)
						Plugin.LockGUI();
					else
						Plugin.UnlockGUI();
				}
			}
		}

		#endregion ================================================================================
	}
}
