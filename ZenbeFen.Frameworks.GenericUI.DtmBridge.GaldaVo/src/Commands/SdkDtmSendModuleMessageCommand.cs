/*
 * Sends a named message, with optional data, to a target module through the bridge's SDK
 * interaction controller. The result arrives later through the shared async status. Data that is
 * an IGuiToolbarAction gets the bridge's SDK function and module IDs before it is sent. An
 * exception thrown by the send call finishes the command with a wrapping GuiCommandException and
 * does not propagate.
 */
using System;
using ZenbeFen.Frameworks.GenericUI.Commands;
using ZenbeFen.Frameworks.GenericUI.Core;
using ZenbeFen.Frameworks.GenericUI.DtmBridge.GaldaVo.SdkLayer;
using ZenbeFen.Frameworks.GenericUI.DtmBridge.Commands;
using ZenbeFen.Frameworks.GenericUI.GenericInterfaces.Common;
using CoDIA.Infrastructure.DesignByContract;

namespace ZenbeFen.Frameworks.GenericUI.DtmBridge.GaldaVo.Commands
{
	public sealed class SdkDtmSendModuleMessageCommand : SdkCommandBase, IDtmSendModuleMessageCommand
	{
		private readonly object _Data;
		private readonly string _Name;
		private readonly string _TargetModuleId;

		#region Construcion
		internal SdkDtmSendModuleMessageCommand(SdkDtmBridgeBase dtmBridge, string targetModuleId, string name, object data)
			: base(dtmBridge)
		{
			// Only the name is checked; targetModuleId and data may be null.
			DbC.Require(this, !GuiHelper.IsNullOrEmptyString(name), "The 'name' is null or empty string.");
			_TargetModuleId = targetModuleId;
			_Name = name;
			_Data = data;
		}
		#endregion

		#region IDtmSendModuleMessageCommand Members
		public string TargetModuleId
		{
			get { return _TargetModuleId; }
		}

		public string Name
		{
			get { return _Name; }
		}

		public object Data
		{
			get { return _Data; }
		}
		#endregion

		#region IDtmCommand Memebers
		protected override void ExecuteImpl()
		{
			// The DTM requires the function ID. Collect it. 
			if ((_Data != null) && (_Data is IGuiToolbarAction))
			{
				// The IDs are written onto the object held in _Data itself, so the caller's
				// toolbar action is changed too.
				IGuiToolbarAction toolbarAction = (IGuiToolbarAction)_Data;
				toolbarAction.FunctionId = DtmBridge.SdkFunctionID;
				toolbarAction.ModuleId = DtmBridge.SdkModuleID;
			}
			// Only an exception thrown here finishes the command directly; success or failure
			// otherwise comes from OnSdkAsyncStatusChanged.
			try
			{
				// ! It is always asynchronous but it can be perfromed by sync implementation.
				DtmBridge.SdkInteractionController.SendMessage(_TargetModuleId, _Name, _Data, GetSdkAsyncStatus());
			}
			catch (Exception exc)
			{
				Finish(new GuiCommandFinishedEventArgs(new GuiCommandException("Failed to perform IDtmSendModuleMessageCommand command.", exc)));
			}
		}
		#endregion
	} // eof class
} // eof namespace
