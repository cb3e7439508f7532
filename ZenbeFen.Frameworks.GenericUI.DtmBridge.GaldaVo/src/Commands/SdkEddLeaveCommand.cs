using System;
using ZenbeFen.Frameworks.GenericUI.Commands;
using ZenbeFen.Frameworks.GenericUI.DtmBridge.Commands;
using ZenbeFen.Frameworks.GenericUI.DtmBridge.GaldaVo.SdkLayer;
using ZenbeFen.Frameworks.GenericUI.EddEntities;

namespace ZenbeFen.Frameworks.GenericUI.DtmBridge.GaldaVo.Commands
{
	/// <summary>
	/// Represents the <see cref="IEddLeaveCommand"/> command implementation for the <see cref="SdkDtmBridge"/>.
	/// </summary>
	public sealed class SdkEddLeaveCommand: SdkEddCommandBase, IEddLeaveCommand
	{
		#region Constructor/Destructor
		/// <summary>
		/// Initializes a new instance of the <see cref="SdkEddLeaveCommand"/> class.
		/// </summary>
		/// <param name="dtmBridge">The DTM bridge instance.</param>
		/// <param name="context">The execution context.</param>
		/// <exception cref="ArgumentNullException">If any of the parameters is <e>null</e>.</exception>
		internal SdkEddLeaveCommand(SdkDtmBridgeBase dtmBridge, IEddEntity context): base(dtmBridge, context)
		{
		}
		#endregion


		#region Execute
		/// <summary>
		/// Executes the post edit actions for the current context.
		/// </summary>
		protected override void ExecuteImpl()
		{
			// Each branch must start an SDK exit call or call Finish, otherwise the command never
			// completes.
			if(Context is IEddMenu)
			{
				ExecuteMenuPostEditActions();
			}
			else if(Context is IEddVariable)
			{
				ExecuteVariablePostEditActions();
			}
			else if(Context is IEddMethod)
			{
				ExecuteMethodPostEditActions();
			}
			else if(Context is IEddEditDisplay)
			{
				ExecuteEditDisplayPostEditActions();
			}
			else
			{
				// Thrown rather than finished, so unsupported contexts fail synchronously.
				throw new GuiCommandException(string.Format("Unable perform {0} command. The Context is unsupported: {1}.", typeof(IEddLeaveCommand).Name, Context.EntityRef));
			}
		}
		#endregion



		#region Menu commands
		/// <summary>
		/// Executes the EDD Menu post edit actions.
		/// </summary>
		private void ExecuteMenuPostEditActions()
		{
			SDKTYPELIBLib.ISDKDDObjectID objectID = GetSdkObjectID(Context);
			if(objectID != null)
			{
				SdkDDProcessing.ExitMenu(objectID, GetSdkAsyncStatus());
			}
			else
			{
				Finish(new GuiCommandFinishedEventArgs(new GuiCommandException(string.Format("Failed to get SDK object ID for: {0}.", Context.EntityRef))));
			}
		}
		#endregion



		#region EditDisplay commands
		/// <summary>
		/// Executes the EDD Variable post edit actions.
		/// </summary>
		private void ExecuteVariablePostEditActions()
		{
			SDKTYPELIBLib.ISDKDDObjectID parentObjectID = null;

			// The nearest enclosing menu or edit display decides which SDK exit call is used.
			IEddEntity parent = Context.FilterParent(typeof(IEddMenu), typeof(IEddEditDisplay));
			if(parent != null)
			{
				parentObjectID = GetSdkObjectID(parent);
			}

			SDKTYPELIBLib.ISDKDDObjectID objectID = GetSdkObjectID(Context);
			// Both IDs are required; a variable or method outside any menu or edit display
			// finishes with an error.
			if((objectID != null) && (parentObjectID != null))
			{
				// An edit display parent takes precedence; any other non-null parent here is a
				// menu.
				if(parent is IEddEditDisplay)
				{
					SdkDDProcessing.ExitEditDisplayObject(parentObjectID, objectID, GetSdkAsyncStatus());
				}
				else
				{
					SdkDDProcessing.ExitMenuObject(parentObjectID, objectID, GetSdkAsyncStatus());
				}
			}
			else
			{
				Finish(new GuiCommandFinishedEventArgs(new GuiCommandException(string.Format("Failed to get SDK object ID for: {0}.", Context.EntityRef))));
			}
		}


		/// <summary>
		/// Executes the EDD Method post edit actions.
		/// </summary>
		private void ExecuteMethodPostEditActions()
		{
			// Methods leave exactly like variables, through their enclosing menu or edit display.
			ExecuteVariablePostEditActions();
		}


		/// <summary>
		/// Executes the EDD EditDisplay post edit actions
		/// </summary>
		private void ExecuteEditDisplayPostEditActions()
		{
			SDKTYPELIBLib.ISDKDDObjectID objectID = GetSdkObjectID(Context);
			if(objectID != null)
			{
				SdkDDProcessing.ExitEditDisplay(objectID, GetSdkAsyncStatus());
			}
			else
			{
				Finish(new GuiCommandFinishedEventArgs(new GuiCommandException(string.Format("Failed to get SDK object ID for: {0}.", Context.EntityRef))));
			}
		}
		#endregion
	}
}
