using System;
using ZenbeFen.Frameworks.GenericUI.Commands;
using ZenbeFen.Frameworks.GenericUI.DtmBridge.Commands;
using ZenbeFen.Frameworks.GenericUI.DtmBridge.GaldaVo.SdkLayer;
using ZenbeFen.Frameworks.GenericUI.EddDataTypes;
using ZenbeFen.Frameworks.GenericUI.EddEntities;
using ZenbeFen.Frameworks.GenericUI.Presentation;
using ZenbeFen.Frameworks.GenericUI.Presentation.Controls;
using ZenbeFen.Frameworks.GenericUI.Presentation.Messages;
using CoDIA.Infrastructure.DesignByContract;

namespace ZenbeFen.Frameworks.GenericUI.DtmBridge.GaldaVo.Commands
{
	/// <summary>
	/// Represents the <see cref="IEddWriteCommand"/> command implementation for the <see cref="SdkDtmBridge"/>.
	/// </summary>
	public sealed class SdkEddWriteCommand : SdkEddCommandBase, IEddWriteCommand
	{
		private readonly object _Value;


		#region Constructor/Destructor
		/// <summary>
		/// Initializes a new instance of the <see cref="SdkEddWriteCommand"/> class.
		/// </summary>
		/// <param name="dtmBridge">The DTM bridge instance.</param>
		/// <param name="context">The execution context.</param>
		/// <param name="value">The value to write.</param>
		/// <exception cref="ArgumentNullException">If any of the parameters is <e>null</e>.</exception>
		internal SdkEddWriteCommand(SdkDtmBridgeBase dtmBridge, IEddEntity context, object value): base(dtmBridge, context)
		{
			// Null is rejected at construction, but a wrapped variable value may still give a null
			// native value at execution time.
			DbC.RequireParameterNotNull(this, value);
			_Value = value;
		}
		#endregion


		#region Properties
		/// <summary>
		/// Gets the command value.
		/// </summary>
		/// <value>The command value.</value>
		public object Value
		{
			get { return _Value; }
		}
		#endregion


		#region Execute
		/// <summary>
		/// Writes the value for the current context.
		/// </summary>
		protected override void ExecuteImpl()
		{
			if(Context is IEddVariable)
			{
				WriteVariable();
			}
			else
			{
				throw new GuiCommandException(string.Format("Unable perform {0} command. The Context is unsupported: {1}.", typeof(IEddWriteCommand).Name, Context.EntityRef));
			}
		}
		#endregion



		#region Methods
		/// <summary>
		/// Writes the EDD Variable data.
		/// </summary>
		private void WriteVariable()
		{
			// Variable value wrappers are unwrapped to their native value; any other object is
			// passed to the SDK unchanged.
			object value = (Value is IEddVariableValue)? ((IEddVariableValue)Value).NativeValue: Value;
			// A null native value ends the command with an error instead of sending null to the
			// SDK.
			if(value != null)
			{
				SDKTYPELIBLib.ISDKDDObjectID parentObjectID = null;

				IEddEntity parent = Context.FilterParent(typeof(IEddMenu), typeof(IEddEditDisplay));
				if(parent != null)
				{
					parentObjectID = GetSdkObjectID(parent);
				}

				SDKTYPELIBLib.ISDKDDObjectID objectID = GetSdkObjectID(Context);
				// A variable outside any menu or edit display cannot be written, because the SDK
				// call needs the parent ID.
				if((objectID != null) && (parentObjectID != null))
				{
					// Writing goes through the execute call of whichever parent is nearest, edit
					// display before menu.
					if(parent is IEddEditDisplay)
					{
						SdkDDProcessing.ExecuteEditDisplayObject(parentObjectID, objectID, value, GetSdkAsyncStatus());
					}
					else
					{
						SdkDDProcessing.ExecuteMenuObject(parentObjectID, objectID, value, GetSdkAsyncStatus());
					}
				}
				else
				{
					Finish(new GuiCommandFinishedEventArgs(new GuiCommandException(string.Format("Failed to get SDK object ID for: {0}.", Context.EntityRef))));
				}
			}
			else
			{
				Finish(new GuiCommandFinishedEventArgs(new GuiCommandException("Failed to cast Value to IEddVariableValue type.")));
			}
		}
		#endregion
	}
}
