/*
 * Adapts the SDK host's module callbacks onto DtmBridgeBase. ISDKModule.Initialize must come
 * first: it stores the module identity, init string and manager, builds the interaction controller
 * and then starts initialization. The SdkManager and SdkInteractionController getters require that
 * step. Each later host callback goes through a private *Internal helper. The helper re-posts
 * itself with GuiHelper.SafeBeginInvoke onto the DtmUserInterface thread and does the real work
 * only on a call that was not posted. Exceptions go to ErrorHelper.UnrecoverableError. Derived
 * classes take part through virtual hooks and events.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using CoDIA.Infrastructure.DesignByContract;
using CoDIA.Infrastructure.Localization;
using CoDIA.Infrastructure.Logging;
using ZenbeFen.Frameworks.GenericUI.Core;
using ZenbeFen.Frameworks.GenericUI.Logic;
using ZenbeFen.Frameworks.GenericUI.Logic.Messages;
using ZenbeFen.Frameworks.GenericUI.Presentation;
using ZenbeFen.Frameworks.GenericUI.Presentation.Messages;
using SDKTYPELIBLib;
using SDKTYPELIBLib.Extension.InterModuleCommunication;

namespace ZenbeFen.Frameworks.GenericUI.DtmBridge.GaldaVo.SdkLayer
{
	/// <summary>
	/// This class defines a sdk-specific DTM bridge base functionality.
	/// </summary>
	/// <remarks>
	/// Implements the <see cref="ISDKModule"/> interface.
	/// </remarks>
	public abstract class SdkDtmBridgeBase : DtmBridgeBase, ISDKModule, ISDKInteractionMessageReceiver, ISDKInteractionClient
	{
		#region Variables and Defaults

		private const enumSDKConnectionState _DefaultSdkConnectionState = enumSDKConnectionState.SDKConnectionStateDisconnected;
		private const string _DefaultSdkLanguage = "en";

		private ISDKManager _SdkManager;

		private enumSDKConnectionState _SdkConnectionState;
		private string _SdkLanguageIdentifier;

		private string _SdkModuleID;
		private int _SdkFunctionID;
		private string _SdkInitString;

		private SDKInteractionController _SdkInteractionController;

		/// <summary>
		/// Volatile because the host thread and the UI thread both write it during a re-posted
		/// query. The value sdkQDRCannotDisconnect also means no query has been delegated yet.
		/// </summary>
		private volatile enumSDKQueryDisconnectResult _DisconnectResult;
		private string _BusId;
		#endregion

		#region Constructors

		/// <summary>
		/// Creates a new instance of the SdkDtmBridgeBase class.
		/// </summary>
		/// <param name="dtmUserInterface">The reference to an application user interface.</param>
		protected SdkDtmBridgeBase( IDtmUserInterface dtmUserInterface )
			: base( dtmUserInterface )
		{
			_SdkManager = null;

			_SdkConnectionState = _DefaultSdkConnectionState;
			_SdkLanguageIdentifier = _DefaultSdkLanguage;

			_SdkModuleID = string.Empty;
			_SdkFunctionID = 0;
			_SdkInitString = string.Empty;

			_SdkInteractionController = null;

			// Starting at CannotDisconnect lets the first off-thread QueryDisconnect take the
			// delegation path.
			_DisconnectResult = enumSDKQueryDisconnectResult.sdkQDRCannotDisconnect;
		}

		#endregion

		#region Disposing and IDisposable Implementation

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				// After this the SdkManager getter fails its contract check.
				_SdkManager = null;
			}

			base.Dispose( disposing );
		}

		#endregion

		#region ISDKModule Members

		#region Initialize

		void ISDKModule.Initialize( string moduleID, int lFunctionId, string bstrInitialization, ISDKManager pSDKManager )
		{
			LogTrace.Method.Enter( this, "ISDKModule.Initialize", moduleID, lFunctionId, bstrInitialization );
			DbC.RequireParameterNotNull( this, pSDKManager );
			DbC.RequireParameterNotNull( this, moduleID );

			_SdkModuleID = moduleID;
			_SdkFunctionID = lFunctionId;
			// A null init string becomes empty, so SdkInitString never returns null.
			_SdkInitString = ( bstrInitialization != null ) ? bstrInitialization : string.Empty;
			_SdkManager = pSDKManager;

			// When the manager also implements the message mediator, the controller is built with
			// it; otherwise the controller works without one.
			_SdkInteractionController = ( ( pSDKManager is ISDKInteractionMessageMediator ) ?
														new SDKInteractionController( moduleID, this, ( ISDKInteractionMessageMediator )pSDKManager ) :
														new SDKInteractionController( moduleID, this ) );
			
			// The module registers itself with the mediator, if there is one, before the derived
			// initialization runs, so messages can arrive from then on.
			if( pSDKManager is ISDKInteractionMessageMediator )
				_SdkInteractionController.RegisterReceiver( moduleID, this );

			// Runs after every field above is set, because the initialization may be posted and
			// run later on the UI thread.
			InitializeInternal();
		}

		#endregion

		#region OnConnectionStatusChange

		void ISDKModule.OnConnectionStatusChange( string BusID, enumSDKConnectionState iStatus )
		{
			// Both values are updated on the calling thread, before the notification may be
			// posted, so readers see them before the event fires.
			_BusId = BusID;
			_SdkConnectionState = iStatus;
			OnSdkConnectionStateChangedInternal();
		}

		#endregion

		#region OnLanguageIDChange

		void ISDKModule.OnLanguageIDChange( string bstrNewLanguageID )
		{
			_SdkLanguageIdentifier = bstrNewLanguageID;
			// The culture is switched at once on the calling thread. The change event may follow
			// later on the UI thread.
			CodiaResourceManager.CurrentFrameCulture = GuiHelper.ConvertLanguageIdToCultureInfo( _SdkLanguageIdentifier );

			OnSdkLanguageIdentifierChangedInternal();
		}

		#endregion

		#region QueryDisconnect

		enumSDKQueryDisconnectResult ISDKModule.QueryDisconnect()
		{
			// If the helper only posted itself, the value returned is the sdkQDRForceDisconnect
			// set before posting, not the derived class's answer.
			SdkModuleQueryDisconnectInternal();
			return _DisconnectResult;
		}

		#endregion

		#region Disconnect

		void ISDKModule.Disconnect()
		{
			SdkModuleDisconnectInternal();
		}

		#endregion

		#region LockGUI

		void ISDKModule.LockGUI()
		{
			SdkLockGuiInternal();
		}

		#endregion

		#region UnlockGUI

		void ISDKModule.UnlockGUI()
		{
			SdkUnlockGuiInternal();
		}

		#endregion

		#region GetModuleKey

		object ISDKModule.GetModuleKey()
		{
			return GetHashCode();
		}

		#endregion

		#region Obsolete

		/// <summary>
		/// Each obsolete member only logs and returns a fixed answer: disconnect permitted, no
		/// persistent data, nothing handled.
		/// </summary>
		[Obsolete]
		enumSDKQueryDisconnectResult ISDKModule.QueryDestroyModule( string moduleID )
		{
			Log.Debug( this, "The ISDKModule.QueryDestroyModule method is obsolete." );
			return enumSDKQueryDisconnectResult.sdkQDRCanDisconnect;
		}

		[Obsolete]
		object ISDKModule.GetPersistentData()
		{
			Log.Debug( this, "The ISDKModule.GetPersistentData method is obsolete." );
			return null;
		}

		[Obsolete]
		void ISDKModule.SetPersistentData( object varData )
		{
			Log.Debug( this, "The ISDKModule.SetPersistentData method is obsolete." );
		}

		[Obsolete]
		bool ISDKModule.OnIdle( int lCount )
		{
			Log.Debug( this, "The ISDKModule.OnIdle method is obsolete." );
			return false;
		}

		[Obsolete]
		bool ISDKModule.OnPrint( ref object PrintData, int lType )
		{
			Log.Debug( this, "The ISDKModule.OnPrint method is obsolete." );
			return false;
		}

		[Obsolete]
		bool ISDKModule.OnFdtPrint( ref string xmlDocument )
		{
			Log.Debug( this, "The ISDKModule.OnFdtPrint method is obsolete." );
			return false;
		}

		#endregion

		#endregion

		#region ISDKInteractionMessageReceiver Members

		bool ISDKInteractionMessageReceiver.ReceiveMessage( ISDKInteractionMessage message )
		{
			// Requires Initialize to have run, since the controller is created there.
			return _SdkInteractionController.ReceiveMessage( message );
		}

		#endregion

		#region SDKInteractionController Event Handler

		/// <summary>
		/// Receives cross module communication messages. 
		/// </summary>
		/// <param name="senderModuleId">Sender Module Id</param>
		/// <param name="broadcastMessage">Broadcast Message</param>
		/// <param name="messageName">Message Name</param>
		/// <param name="messageData">Message Data</param>
		/// <param name="messageStatus">Message Status</param>
		/// <returns>true : if message is consumed else false.</returns>
		public virtual bool ReceiveMessage( string senderModuleId, bool broadcastMessage, string messageName, object messageData, ISDKAsyncStatus messageStatus )
		{
			// Only GUI navigation requests are consumed. Every other message returns false, which
			// reports it as not consumed.
			if( messageData is SDKTYPELIBLib.Extension.InterModuleCommunication.CommonMessages.GuiNavigationRequest )
			{
				SDKTYPELIBLib.Extension.InterModuleCommunication.CommonMessages.GuiNavigationRequest request = ( SDKTYPELIBLib.Extension.InterModuleCommunication.CommonMessages.GuiNavigationRequest )messageData;
				ArrayList menuList = new ArrayList();
				// The path is split on '/' into menu levels; for example "Device/Setup/Basic"
				// gives three entries. Leading, trailing or doubled slashes leave empty entries.
				menuList.AddRange( request.TargetMenuPath.Split( '/' ) );
				DtmUserInterface.SendMessage( new GuiDtmNavigationAreaOpenMenuMessage( menuList ) );
				return true;
			}
			return false;
		}

		#endregion

		#region SDK Properties

		public ISDKManager SdkManager
		{
			get
			{
				// Fails before Initialize, or after Dispose ran with disposing set.
				DbC.RequireMemberNotNull( this, _SdkManager );
				return _SdkManager;
			}
		}

		#endregion

		#region Sdk Interaction Properties

		public SDKInteractionController SdkInteractionController
		{
			get
			{
				DbC.RequireMemberNotNull( this, _SdkInteractionController );
				return _SdkInteractionController;
			}
		}

		#endregion

		#region SdkLanguageIdentifier Property

		public string SdkLanguageIdentifier
		{
			get
			{
				return _SdkLanguageIdentifier;
			}
		}

		#endregion

		#region SdkLanguageIdentifierChanged Event

		public event EventHandler SdkLanguageIdentifierChanged;

		#endregion

		#region GetDeviceName Method

		public string GetDeviceName()
		{
			string strDtmIdentification = string.Empty;

			// Prefers the ISDKDDInformation3 description. Otherwise it falls back to DeviceID as
			// text, and to an empty string when there is no DD information.
			ISDKDDInformation3 DDInformation3 = SdkManager.DDInformation as ISDKDDInformation3;
			if( DDInformation3 != null )
			{
				strDtmIdentification = DDInformation3.DtmDescription;
			}
			else
			{
				ISDKDDInformation DDInformation = SdkManager.DDInformation;
				if( DDInformation != null )
				{
					strDtmIdentification = DDInformation.DeviceID.ToString();
				}
			}

			return strDtmIdentification;
		}

		#endregion

		#region GetDeviceVendor Method

		public string GetDeviceVendor()
		{
			string strDtmVendor = string.Empty;

			// Same fallback order as GetDeviceName: Manufacturer text, then ManufacturerID as
			// text, then empty.
			ISDKDDInformation3 DDInformation3 = SdkManager.DDInformation as ISDKDDInformation3;
			if( DDInformation3 != null )
			{
				strDtmVendor = DDInformation3.Manufacturer;
			}
			else
			{
				ISDKDDInformation DDInformation = SdkManager.DDInformation;
				if( DDInformation != null )
				{
					strDtmVendor = DDInformation.ManufacturerID.ToString();
				}
			}

			return strDtmVendor;
		}

		#endregion

		#region BusId Property

		public string BusId
		{
			get
			{
				return _BusId;
			}
		}

		#endregion

		#region SdkFunctionId Property

		protected internal int SdkFunctionID
		{
			get
			{
				return _SdkFunctionID;
			}
		}

		#endregion

		#region SdkModuleID Property

		protected internal string SdkModuleID
		{
			get
			{
				return _SdkModuleID;
			}
		}

		#endregion

		#region SdkConnectionState Property

		protected internal enumSDKConnectionState SdkConnectionState
		{
			get
			{
				return _SdkConnectionState;
			}
		}

		#endregion

		#region SdkConnectionStateChanged Event

		protected internal event EventHandler SdkConnectionStateChanged;

		#endregion

		#region SdkModuleQueryDisconnect Method

		protected virtual enumSDKQueryDisconnectResult SdkModuleQueryDisconnect()
		{
			// The default answer disposes the bridge and permits disconnecting. Overrides must not
			// return sdkQDRCannotDisconnect, which the internal helper rejects through DbC.Ensure.
			base.Dispose();
			return enumSDKQueryDisconnectResult.sdkQDRCanDisconnect;
		}

		#endregion

		#region SdkModuleDisconnect Method

		protected virtual void SdkModuleDisconnect()
		{
		}

		#endregion

		#region Sdk Init String

		protected string SdkInitString
		{
			get
			{
				return _SdkInitString;
			}
		}

		#endregion

		#region Overrides Handler

		//---------------------

		protected override bool GetPrivateDialogsAllowed()
		{
			// Private dialogs are allowed unless the manager implements ISDKUserInteraction and
			// reports them disabled.
			return ( !( SdkManager is ISDKUserInteraction ) || ( ( SdkManager as ISDKUserInteraction ).PrivateDialogEnabled() ) );
		}

		//---------------------

		protected virtual void OnSdkLanguageIdentifierChanged()
		{
			if( SdkLanguageIdentifierChanged != null )
			{
				SdkLanguageIdentifierChanged.Invoke( this, EventArgs.Empty );
			}
		}

		//---------------------

		protected virtual void OnSdkConnectionStateChanged()
		{
			if( SdkConnectionStateChanged != null )
			{
				SdkConnectionStateChanged.Invoke( this, EventArgs.Empty );
			}
		}

		//---------------------

		#endregion

		#region Helper Methods Block

		private void InitializeInternal()
		{
			try
			{
				// The explicit cast throws InvalidCastException when DtmUserInterface is not
				// ISynchronizeInvoke; the catch reports it.
				if( !GuiHelper.SafeBeginInvoke( ( ISynchronizeInvoke )DtmUserInterface, new GuiMethodInvoker( InitializeInternal ), null ) )
				{
					// The handle is forced first, because marshalling calls to a Windows Forms
					// control needs one.
					EnsureDtmUserInterfaceControlHandleIsCreated();
					InitializeSequence();
				}
			}
			catch( Exception exc )
			{
				ErrorHelper.UnrecoverableError( this, exc );
			}
		}

		private void EnsureDtmUserInterfaceControlHandleIsCreated()
		{
			Control control = DtmUserInterface as Control;
			if( control != null && !control.IsHandleCreated )
			{
				// Reading Control.Handle creates the handle as a side effect; the value itself is
				// only logged.
				IntPtr handle = control.Handle;
				Log.Info( this, string.Format( "DtmUserInterface HANDLE=0x{0:X} created by DtmBridge.", handle.ToInt32() ) );
			}
		}

		//---------------------

		private void OnSdkConnectionStateChangedInternal()
		{
			try
			{
				if( !GuiHelper.SafeBeginInvoke( ( ISynchronizeInvoke )DtmUserInterface, new GuiMethodInvoker( OnSdkConnectionStateChangedInternal ), null ) )
				{
					OnSdkConnectionStateChanged();
				}
			}
			catch( Exception exc )
			{
				ErrorHelper.UnrecoverableError( this, exc );
			}
		}

		//---------------------

		private void OnSdkLanguageIdentifierChangedInternal()
		{
			try
			{
				if( !GuiHelper.SafeBeginInvoke( ( ISynchronizeInvoke )DtmUserInterface, new GuiMethodInvoker( OnSdkLanguageIdentifierChangedInternal ), null ) )
				{
					OnSdkLanguageIdentifierChanged();
				}
			}
			catch( Exception exc )
			{
				ErrorHelper.UnrecoverableError( this, exc );
			}
		}

		//---------------------

		private void SdkModuleQueryDisconnectInternal()
		{
			try
			{
				bool isDelegated = false;
				// Delegation happens only off the UI thread and only while no query has been
				// delegated. A second off-thread call finds the result already changed and runs
				// the query on the calling thread.
				if( DtmUserInterface is ISynchronizeInvoke && ( ( ISynchronizeInvoke )DtmUserInterface ).InvokeRequired )
				{
					if( _DisconnectResult == enumSDKQueryDisconnectResult.sdkQDRCannotDisconnect )
					{
						SetDisposing();

						// Pre-set so that the host immediately gets ForceDisconnect while the real
						// query waits on the UI thread.
						_DisconnectResult = enumSDKQueryDisconnectResult.sdkQDRForceDisconnect;
						// If posting fails, isDelegated stays false and the query runs below on
						// this thread.
						isDelegated = GuiHelper.SafeBeginInvoke( ( ISynchronizeInvoke )DtmUserInterface, new GuiMethodInvoker( SdkModuleQueryDisconnectInternal ), null );
					}
				}

				if( !isDelegated )
				{
					_DisconnectResult = SdkModuleQueryDisconnect();
					DbC.Ensure( this, _DisconnectResult != enumSDKQueryDisconnectResult.sdkQDRCannotDisconnect, "The 'sdkQDRCannotDisconnect' isn't allowed." );
				}
			}
			catch( Exception exc )
			{
				ErrorHelper.UnrecoverableError( this, exc );
				// After any failure the host is told it can disconnect, so an error does not block
				// the disconnect.
				_DisconnectResult = enumSDKQueryDisconnectResult.sdkQDRCanDisconnect;
			}
		}

		//---------------------

		private void SdkModuleDisconnectInternal()
		{
			try
			{
				if( !GuiHelper.SafeBeginInvoke( ( ISynchronizeInvoke )DtmUserInterface, new GuiMethodInvoker( SdkModuleDisconnectInternal ), null ) )
				{
					// Empty in this class; derived classes override it.
					SdkModuleDisconnect();
				}
			}
			catch( Exception exc )
			{
				ErrorHelper.UnrecoverableError( this, exc );
			}
		}

		//---------------------

		private void SdkLockGuiInternal()
		{
			try
			{
				if( !GuiHelper.SafeBeginInvoke( ( ISynchronizeInvoke )DtmUserInterface, new GuiMethodInvoker( SdkLockGuiInternal ), null ) )
				{
					// Each host LockGUI maps to one BeginGuiLock, and each UnlockGUI below to one
					// EndGuiLock.
					DtmUserInterface.BeginGuiLock();
				}
			}
			catch( Exception exc )
			{
				ErrorHelper.UnrecoverableError( this, exc );
			}
		}

		//---------------------

		private void SdkUnlockGuiInternal()
		{
			try
			{
				if( !GuiHelper.SafeBeginInvoke( ( ISynchronizeInvoke )DtmUserInterface, new GuiMethodInvoker( SdkUnlockGuiInternal ), null ) )
				{
					DtmUserInterface.EndGuiLock();
				}
			}
			catch( Exception exc )
			{
				ErrorHelper.UnrecoverableError( this, exc );
			}
		}

		//---------------------

		#endregion
	}
}
