using System;
using System.Runtime.InteropServices;
using ZenbeFen.Frameworks.GenericUI.Commands;
using ZenbeFen.Frameworks.GenericUI.DtmBridge.Commands;
using ZenbeFen.Frameworks.GenericUI.DtmBridge.GaldaVo.SdkLayer;
using ZenbeFen.Frameworks.GenericUI.EddEntities;
using ZenbeFen.Frameworks.GenericUI.Presentation;
using ZenbeFen.Frameworks.GenericUI.Presentation.Controls;
using ZenbeFen.Frameworks.GenericUI.Presentation.Messages;
using CoDIA.Infrastructure.DesignByContract;

namespace ZenbeFen.Frameworks.GenericUI.DtmBridge.GaldaVo.Commands
{
	/// <summary>
	/// Represents the <see cref="IEddExecuteCommand"/> command implementation for the <see cref="SdkDtmBridge"/>.
	/// </summary>
	public class SdkEddExecuteCommand : SdkEddCommandBase, IEddExecuteCommand
	{
		/// <summary>
		/// Holds the edit display form while it is shown; it stays non-null until the form reports
		/// Closed, so only one edit display can be open per command instance.
		/// </summary>
		private IEddEditDisplayForm _EditDisplayForm;


		#region Constructor/Destructor
		/// <summary>
		/// Initializes a new instance of the <see cref="SdkEddExecuteCommand"/> class.
		/// </summary>
		/// <param name="dtmBridge">The DTM bridge instance.</param>
		/// <param name="context">The execution context.</param>
		/// <exception cref="ArgumentNullException">If any of the parameters is <e>null</e>.</exception>
		internal SdkEddExecuteCommand(SdkDtmBridgeBase dtmBridge, IEddEntity context): base(dtmBridge, context)
		{
			_EditDisplayForm = null;
		}


		/// <summary>
		/// Releases unmanaged and - optionally - managed resources. 
		/// </summary>
		/// <param name="disposing"><e>true</e> to release both managed and unmanaged resources; <e>false</e> to release only unmanaged resources.</param>
		protected override void Dispose(bool disposing)
		{
			// Only the managed form is released here; the finalizer path leaves it alone because
			// it may already have been collected.
			if(disposing && (_EditDisplayForm != null))
			{
				_EditDisplayForm.Dispose();
				_EditDisplayForm = null;
			}
			base.Dispose(disposing);	
		}
		#endregion


		#region Execute
		/// <summary>
		/// Executes the command for the current context.
		/// </summary>
		protected override void ExecuteImpl()
		{
			// Order of the type checks matters only if an entity implements more than one of these
			// interfaces; the first match wins.
			if(Context is IEddMenu)
			{
				ExecuteMenu();
			}
			else if(Context is IEddMethod)
			{
				ExecuteMethod();
			}
			else if(Context is IEddEditDisplay)
			{
				ExecuteEditDisplay();
			}
			else
			{
				// Unsupported contexts throw instead of calling Finish, so the failure surfaces
				// through the caller of ExecuteImpl.
				throw new GuiCommandException(string.Format("Unable perform {0} command. The Context is unsupported: {1}.", typeof(IEddExecuteCommand).Name, Context.EntityRef));
			}
		}
		#endregion



		#region Menu commands
		/// <summary>
		/// Executes the EDD Menu execution.
		/// </summary>
		private void ExecuteMenu()
		{
			SDKTYPELIBLib.ISDKDDObjectID parentObjectID = null;
			// A menu may have no enclosing menu; in that case a null parent ID is passed on to the
			// SDK, which is allowed here but not for methods.
			IEddEntity parent = Context.FilterParent(typeof(IEddMenu));
			if(parent != null)
			{
				parentObjectID = GetSdkObjectID(parent);
			}

			SDKTYPELIBLib.ISDKDDObjectID objectID = GetSdkObjectID(Context);
			if(objectID != null)
			{
				// The ProgId of the concrete user interface type is handed to the SDK as the
				// assembly path; without the attribute the path stays null.
				ProgIdAttribute progIdAttribute = (ProgIdAttribute)Attribute.GetCustomAttribute(DtmBridge.DtmUserInterface.GetType(), typeof(ProgIdAttribute));

				string label = ((IEddMenu)Context).Label;
				string assemblyPath = (progIdAttribute != null)? progIdAttribute.Value : null;
				bool modal = ModalDisplayMode;
				string toolbarMenu = this.DtmBridge.GuiConfiguration.DtmSettings.ToolbarMenu;

				// Builds a pipe-separated list of key=value pairs, e.g.
				// "Root=Menu1|Access=Online|Layout=Standard|Toolbar=X", using the keys defined in
				// the init settings.
				string initString = string.Format("{0}={1}|{2}={3}|{4}=Standard|{5}={6}",
					SdkDtmBridgeInitSettings._InitStringRootMenuKey, Context.EntityName,
					SdkDtmBridgeInitSettings._InitStringAcessTypeKey, ((IEddMenu)Context).Access.ToString(),
					SdkDtmBridgeInitSettings._InitStringGuiLayoutKey,
					SdkDtmBridgeInitSettings._InitStringToolbarMenuKey, toolbarMenu);

				SdkMenuModuleInvokeData data = new SdkMenuModuleInvokeData(this.DtmBridge.SdkModuleID, label, modal, assemblyPath, initString);
				// Every failure branch ends the command through Finish; on success the command is
				// expected to finish when the SDK reports back through the async status.
				if(!data.IsEmpty)
				{
					SdkDDProcessing.ExecuteMenuObject(parentObjectID, objectID, data, GetSdkAsyncStatus());
				}
				else
				{
					Finish(new GuiCommandFinishedEventArgs(new GuiCommandException(string.Format("Failed to get invoke data for EDD Menu: {0}.", Context.EntityRef))));
				}
			}
			else
			{
				Finish(new GuiCommandFinishedEventArgs(new GuiCommandException(string.Format("Failed to get SDK object ID for: {0}.", Context.EntityRef))));
			}
		}


		/// <summary>
		/// Executes the EDD Method execution.
		/// </summary>
		private void ExecuteMethod()
		{
			SDKTYPELIBLib.ISDKDDObjectID parentObjectID = null;
			IEddEntity parent = Context.FilterParent(typeof(IEddMenu));
			if(parent != null)
			{
				parentObjectID = GetSdkObjectID(parent);
			}

			SDKTYPELIBLib.ISDKDDObjectID objectID = GetSdkObjectID(Context);
			// Unlike menus, a method requires an enclosing menu, because the SDK call needs both
			// the parent and the object ID.
			if((objectID != null) && (parentObjectID != null))
			{
				SdkDDProcessing.ExecuteMenuObject(parentObjectID, objectID, null, GetSdkAsyncStatus());
			}
			else
			{
				Finish(new GuiCommandFinishedEventArgs(new GuiCommandException(string.Format("Failed to get SDK object ID for: {0}.", Context.EntityRef))));
			}
		}
		#endregion


		#region EditDisplay commands
		/// <summary>
		/// Executes the EDD EditDisplay execution
		/// </summary>
		private void ExecuteEditDisplay()
		{
			// Running the same instance twice while the form is still open breaks this contract.
			DbC.Require(this, _EditDisplayForm == null, "The EditDisplayForm is already initialized.");

			_EditDisplayForm = DtmBridge.GuiControlFactory.CreateEddEditDisplayForm();
			// The handler is attached before Initialize and showing, so a close raised at any
			// point afterwards still finishes the command.
			_EditDisplayForm.Closed += OnEditDisplayFormClosed;
			_EditDisplayForm.Initialize(this.DtmBridge, Context as IEddEditDisplay);

			// The command does not finish here; completion happens only when the embedded form is
			// closed.
			DtmBridge.DtmUserInterface.SendMessage(new GuiDtmShowEmbeddedFormMessage(_EditDisplayForm, true, System.Drawing.Point.Empty, null));
		}

		/// <summary>
		/// Occurs when the <see cref="IEddEditDisplayForm"/> is being closed.
		/// </summary>
		private void OnEditDisplayFormClosed(object sender, EventArgs e)
		{
			DbC.RequireMemberNotNull(this, _EditDisplayForm);

			// The form is disposed and cleared before Finish so a finished command holds no form
			// reference.
			_EditDisplayForm.Dispose();
			_EditDisplayForm = null;

			Finish(GuiCommandFinishedEventArgs.Success);
		}
		#endregion


		#region Private properties
		/// <summary>
		/// Gets the modal display flag.
		/// </summary>
		/// <value><e>true</e> if the form should be opened modally; otherwise, <e>false</e>.</value>
		protected virtual bool ModalDisplayMode
		{
			// Case-insensitive comparison so any casing of the style "dialog" opens modally; a
			// null Style would throw here.
			get { return ((IEddMenu)Context).Style.ToUpper() == "DIALOG"; }
		}
		#endregion
	}
}
