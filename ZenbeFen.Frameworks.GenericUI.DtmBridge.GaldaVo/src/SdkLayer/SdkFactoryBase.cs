/*
 * Base for factories tied to one SdkDtmBridgeBase. It keeps the bridge and subscribes to the
 * bridge's Disposed event. When the bridge is disposed, the factory disposes itself, so later
 * IsDisposed checks in derived factories fail. Dispose unsubscribes from the event and clears the
 * bridge reference.
 */
using System;
using ZenbeFen.Frameworks.GenericUI.Core;
using CoDIA.Infrastructure.DesignByContract;

namespace ZenbeFen.Frameworks.GenericUI.DtmBridge.GaldaVo.SdkLayer
{
	public class SdkFactoryBase : IDisposable, IDisposedProperty
	{
		/// <summary>
		/// The DtmBridge reference from sender's point of view.
		/// </summary>
		private SdkDtmBridgeBase _DtmBridge;

		private bool _IsDisposed;

		#region Construcion
		protected SdkFactoryBase(SdkDtmBridgeBase dtmBridge)
		{
			DbC.RequireParameterNotNull(this, dtmBridge);

			_DtmBridge = dtmBridge;
			_DtmBridge.Disposed += OnDtmBridgeDisposed;
			_IsDisposed = false;
		} 
		#endregion

		#region Destruction
		~SdkFactoryBase()
		{
			// The finalizer runs only when Dispose was not called, because Dispose suppresses
			// finalization; disposing=false skips touching the bridge's event.
			GuiHelper.LogUnexpectedFinalizerWarning(this);
			Dispose(false);
		}

		public void Dispose()
		{
			// Repeated calls do nothing once the factory is disposed.
			if (!_IsDisposed)
			{
				Dispose(true);
				GC.SuppressFinalize(this);
			}
		}
		#endregion

		#region IDisposedProperty Members
		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (_DtmBridge != null)
				{
					_DtmBridge.Disposed -= OnDtmBridgeDisposed;
				}
			}

			_DtmBridge = null;
			_IsDisposed = true;
		}

		public bool IsDisposed
		{
			get { return _IsDisposed; }
		}
		#endregion

		protected SdkDtmBridgeBase DtmBridge
		{
			get { return _DtmBridge; }
		}

		private void OnDtmBridgeDisposed(object sender, EventArgs e)
		{
			// Runs inside the bridge's Disposed event and unsubscribes from that same event.
			Dispose();
		}
	} // eof class
} // eof namespace
