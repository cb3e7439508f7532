using ZenbeFen.Frameworks.GenericUI.Commands;
using ZenbeFen.Frameworks.GenericUI.Configuration;
using ZenbeFen.Frameworks.GenericUI.DtmBridge.GaldaVo.SdkLayer;
using CoDIA.Infrastructure.DesignByContract;
using CoDIA.Infrastructure.Logging;

namespace ZenbeFen.Frameworks.GenericUI.DtmBridge.GaldaVo.Commands
{
	/// <summary>
	/// Creates the toolkit-level commands; every creation requires the factory not to be disposed.
	/// </summary>
	public class SdkDtmCommandFactory : SdkFactoryBase, IDtmCommandFactory
	{
		public SdkDtmCommandFactory(SdkDtmBridgeBase dtmBridge)
			: base(dtmBridge)
		{
		}

		#region IDtmCommandFactoryToolbarActions Members
		public IDtmShowHelpCommand CreateDtmShowHelpCommand(HelpOrigin helpOrigin, string helpContext)
		{
			DbC.RequireNotDisposed(this, IsDisposed);
			return new SdkDtmShowHelpCommand(DtmBridge, helpOrigin, helpContext);
		}

		public IDtmShowErrorMessageCommand CreateDtmShowErrorMessageCommand(string errorMessage)
		{
			DbC.RequireNotDisposed(this, IsDisposed);
			return new SdkDtmShowErrorMessageCommand(DtmBridge, errorMessage);
		}

		public IDtmCloseUserInterfaceCommand CreateDtmCloseUserInterfaceCommand()
		{
			DbC.RequireNotDisposed(this, IsDisposed);
			return new SdkDtmCloseUserInterfaceCommand(DtmBridge);
		}

		public IDtmFunctionInvokeCommand CreateDtmFunctionInvokeCommand(string id)
		{
			// It is used from the SDK Data Server only, please see Help topic
			// SDK Toolbox Interface in the DTM SDK Integration tool help.
			LogDevelop.NotImplementedFail(this, "The CreateDtmFunctionInvokeCommand not implemented.");
			// Callers get null from this method and must not execute the result.
			return null;
		}

		public IDtmFunctionCancelCommand CreateDtmFunctionCancelCommand(GuiCommandFinishedEventArgs wrappedFunctionHandle)
		{
			// It is used from the SDK Data Server only, please see Help topic
			// SDK Toolbox Interface in the DTM SDK Integration tool help.
			LogDevelop.NotImplementedFail(this, "The CreateDtmFunctionCancelCommand not implemented.");
			// Returns null like the function invoke creation above.
			return null;
		} 
		#endregion

		#region IDtmCommandFactoryRootMenuEvent Members
		/// <summary>
		/// The target module id is passed through unchecked; only the name is validated by the
		/// command.
		/// </summary>
		public IDtmSendModuleMessageCommand CreateDtmSendModuleMessageCommand(string targetModuleId, string name, object data)
		{
			DbC.RequireNotDisposed(this, IsDisposed);
			return new SdkDtmSendModuleMessageCommand(DtmBridge, targetModuleId, name, data);
		} 
		#endregion
	} // eof class
} // eof namespace
