/*
 * Enters an EDD entity in the SDK, choosing the action by the context's type. A menu starts the
 * menu and an edit display starts the edit display. A variable or method is entered inside the
 * menu or edit display that FilterParent returns. Each path resolves SDK object IDs first and
 * finishes with a failure if any is missing. Otherwise it hands the async status to the SDK call
 * and completes through SdkCommandBase. An unsupported context throws instead of finishing.
 */
using ZenbeFen.Frameworks.GenericUI.Commands;
using ZenbeFen.Frameworks.GenericUI.DtmBridge.GaldaVo.SdkLayer;
using ZenbeFen.Frameworks.GenericUI.DtmBridge.Commands;
using ZenbeFen.Frameworks.GenericUI.EddEntities;
using CoDIA.Infrastructure.DesignByContract;
using CoDIA.Infrastructure.Logging;
using SDKTYPELIBLib;

namespace ZenbeFen.Frameworks.GenericUI.DtmBridge.GaldaVo.Commands
{
	public sealed class SdkEddEnterCommand : SdkEddCommandBase, IEddEnterCommand
	{
		#region Construcion
		internal SdkEddEnterCommand(SdkDtmBridgeBase dtmBridge, IEddEntity context)
			: base(dtmBridge, context)
		{
		}
		#endregion

		#region SdkCommandBase Memebers
		protected override void ExecuteImpl()
		{
			// The checks run in this order, so an entity that implements several of these
			// interfaces takes the first matching branch.
			if (Context is IEddMenu)
			{
				ExecuteMenuPreEditActions();
			}
			else if (Context is IEddVariable)
			{
				ExecuteVariablePreEditActions();
			}
			else if (Context is IEddMethod)
			{
				ExecuteMethodPreEditActions();
			}
			else if (Context is IEddEditDisplay)
			{
				ExecuteEditDisplayPreEditActions();
			}
			else
			{
				// This path throws out of ExecuteImpl instead of calling Finish like the other
				// failure paths.
				throw new GuiCommandException(string.Format(
					"Unable perform IEddEnterCommand command. The Context is unsupported: {0}.", Context.EntityRef));
			}
		}
		#endregion

		private void ExecuteMenuPreEditActions()
		{
			ISDKDDObjectID menuSdkObjectId = GetSdkObjectID(Context);
			if (menuSdkObjectId != null)
			{
				SdkDDProcessing.StartMenu(menuSdkObjectId, GetSdkAsyncStatus());
			}
			else
			{
				Finish(new GuiCommandFinishedEventArgs(
					new GuiCommandException(string.Format(
						"Failed to get SDK object ID for: {0}.", Context.EntityRef))));
			}
		}

		private void ExecuteVariablePreEditActions()
		{
			ISDKDDObjectID parentSdkObjectId = null;
			// Without a menu or edit display parent, parentSdkObjectId stays null and the command
			// fails below.
			var parentEntity = Context.FilterParent(typeof(IEddMenu), typeof(IEddEditDisplay));
			if (parentEntity != null)
			{
				parentSdkObjectId = GetSdkObjectID(parentEntity);
			}

			ISDKDDObjectID variableSdkObjectId = GetSdkObjectID(Context);

			// Both IDs are required; a variable whose own ID resolves still fails if its parent's
			// does not.
			if ((variableSdkObjectId != null) && (parentSdkObjectId != null))
			{
				// The parent's type picks the SDK call: an edit display parent uses
				// EnterEditDisplayObject, and anything else uses EnterMenuObject.
				if (parentEntity is IEddEditDisplay)
				{
					SdkDDProcessing.EnterEditDisplayObject(parentSdkObjectId, variableSdkObjectId, GetSdkAsyncStatus());
				}
				else
				{
					SdkDDProcessing.EnterMenuObject(parentSdkObjectId, variableSdkObjectId, GetSdkAsyncStatus());
				}
			}
			else
			{
				Finish(new GuiCommandFinishedEventArgs(
					new GuiCommandException(string.Format(
						"Failed to get SDK object ID for: {0}.", Context.EntityRef))));
			}
		}

		private void ExecuteMethodPreEditActions()
		{
			// Methods are entered exactly like variables, inside their menu or edit display
			// parent.
			ExecuteVariablePreEditActions();
		}

		private void ExecuteEditDisplayPreEditActions()
		{
			ISDKDDObjectID editDisplaySdkObjectId = GetSdkObjectID(Context);
			if (editDisplaySdkObjectId != null)
			{
				SdkDDProcessing.StartEditDisplay(editDisplaySdkObjectId, GetSdkAsyncStatus());
			}
			else
			{
				Finish(new GuiCommandFinishedEventArgs(
					new GuiCommandException(string.Format(
						"Failed to get SDK object ID for: {0}.", Context.EntityRef))));
			}
		}
	} // eof class
} // eof namespace
