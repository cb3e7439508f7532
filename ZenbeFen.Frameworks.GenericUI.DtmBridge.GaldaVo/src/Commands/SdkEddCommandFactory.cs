/*
 * Creates SDK-backed EDD commands bound to one DTM bridge, with one method per command kind, each
 * passing the factory's bridge and the given entity to a new command. Every method first checks
 * that the factory is not disposed, so a disposed factory creates no commands. Creating a command
 * does not execute it.
 */
using ZenbeFen.Frameworks.GenericUI.Commands;
using ZenbeFen.Frameworks.GenericUI.DtmBridge.GaldaVo.SdkLayer;
using ZenbeFen.Frameworks.GenericUI.EddEntities;
using CoDIA.Infrastructure.DesignByContract;

namespace ZenbeFen.Frameworks.GenericUI.DtmBridge.GaldaVo.Commands
{
	#region EddCommandFactorySdk Class
	/// <summary>
	/// Creates EDD commands for this bridge; each creation requires the factory not to be disposed.
	/// </summary>
	public class SdkEddCommandFactory : SdkFactoryBase, IEddCommandFactory
	{
		public SdkEddCommandFactory(SdkDtmBridgeBase dtmBridge)
			: base(dtmBridge)
		{
		}

		#region IEddCommandFactory Members
		public IEddEnterCommand CreateEddEnterCommand(IEddEntity context)
		{
			DbC.RequireNotDisposed(this, IsDisposed);
			return new SdkEddEnterCommand(DtmBridge, context);
		}

		public IEddLeaveCommand CreateEddLeaveCommand(IEddEntity context)
		{
			DbC.RequireNotDisposed(this, IsDisposed);
			return new SdkEddLeaveCommand(DtmBridge, context);
		}

		public IEddWriteCommand CreateEddWriteCommand(IEddEntity context, object value)
		{
			DbC.RequireNotDisposed(this, IsDisposed);
			// The value is handed to the write command unchanged; this factory neither converts
			// nor checks it.
			return new SdkEddWriteCommand(DtmBridge, context, value);
		}

		public IEddRefreshCommand CreateEddRefreshCommand(IEddEntity context)
		{
			DbC.RequireNotDisposed(this, IsDisposed);
			return new SdkEddRefreshCommand(DtmBridge, context);
		}

		public IEddExecuteCommand CreateEddExecuteCommand(IEddEntity context)
		{
			DbC.RequireNotDisposed(this, IsDisposed);
			return new SdkEddExecuteCommand(DtmBridge, context);
		}

		#endregion

		#region EddCommandFactorySdk Memebers
		/// <summary>
		/// Overload for menus that also carries a display mode.
		/// </summary>
		public IEddExecuteCommand CreateEddExecuteCommand(IEddMenu context, DisplayMode displayMode)
		{
			// Menus get their own command type, which also carries the display mode; a call with a
			// menu and a display mode resolves to this overload rather than the one-argument
			// method.
			DbC.RequireNotDisposed(this, IsDisposed);
			return new SdkEddMenuExecuteCommand(DtmBridge, context, displayMode);
		} 
		#endregion
	} // eof class 
	#endregion 
} // eof namespace
