/*
 * Puts an EDD entity into SDK edit mode: it sends the DTM user-interface handle, then picks an SDK
 * DD processing call based on which EDD interface the context implements. Menus and edit displays
 * are started from their own SDK object IDs. Variables and methods are entered through their
 * nearest menu or edit-display parent, so both IDs must resolve. A failed ID lookup ends the
 * command through Finish with a GuiCommandException, while an unsupported entity type throws.
 */
using ZenbeFen.Frameworks.GenericUI.Commands;
using ZenbeFen.Frameworks.GenericUI.DtmBridge.Commands;
using ZenbeFen.Frameworks.GenericUI.DtmBridge.GaldaVo.SdkLayer;
using ZenbeFen.Frameworks.GenericUI.EddEntities;
using SDKTYPELIBLib;

namespace ZenbeFen.Frameworks.GenericUI.DtmBridge.GaldaVo.Commands
{
    /// <summary>
    /// Enters edit mode of the specified EDD entity: Menu, EditDisplay, Variable, Method.
    /// </summary>
    public sealed class SdkEddEnterCommand : SdkEddCommandBase, IEddEnterCommand
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SdkEddEnterCommand"/> class. MUST NOT be invoked outside.
        /// </summary>
        /// <param name="dtmBridge"> SDK layer dll-proxy object. </param>
        /// <param name="context"> Context object that describes the initial position of command execution. </param>
        internal SdkEddEnterCommand(SdkDtmBridgeBase dtmBridge, IEddEntity context)
            : base(dtmBridge, context)
        {
        }

        #region Overridden methods.

        /// <summary>
        /// The implementation of the command execution.
        /// </summary>
        protected override void ExecuteImpl()
        {
            // The handle is sent before the type check, so it goes out even when the context turns
            // out to be unsupported.
            SendDtmUserInterfaceHandle();

            // Checks run in this order, so an entity implementing several of these interfaces is
            // handled as the first match, for example as a menu rather than a variable.
            if (this.Context is IEddMenu)
            {
                ExecuteMenuPreEditActions();
            }
            else if (this.Context is IEddVariable)
            {
                ExecuteVariablePreEditActions();
            }
            else if (this.Context is IEddMethod)
            {
                ExecuteMethodPreEditActions();
            }
            else if (this.Context is IEddEditDisplay)
            {
                ExecuteEditDisplayPreEditActions();
            }
            else
            {
                // Unsupported types throw synchronously, unlike the ID lookup failures below,
                // which are reported through Finish.
                throw new GuiCommandException(string.Format("Unable perform IEddEnterCommand command. The Context is unsupported: {0}.", this.Context.EntityRef));
            }
        }

        #endregion Overridden methods.

        #region Private methods.

        private void ExecuteMenuPreEditActions()
        {
            var sdkDdContextObj = GetSdkObjectID(this.Context);
            if (sdkDdContextObj != null)
            {
                SdkDDProcessing.StartMenu(sdkDdContextObj, GetSdkAsyncStatus());
            }
            else
            {
                Finish(new GuiCommandFinishedEventArgs(new GuiCommandException(string.Format("Failed to get SDK object ID for: {0}.", this.Context.EntityRef))));
            }
        }

        private void ExecuteVariablePreEditActions()
        {
            ISDKDDObjectID containerObj = null;
            // Only menu or edit-display parents count as containers; a null result leaves
            // containerObj null and leads to the failure branch.
            var containerEntity = this.Context.FilterParent(typeof(IEddMenu), typeof(IEddEditDisplay));
            if (containerEntity != null)
            {
                containerObj = GetSdkObjectID(containerEntity);
            }
            var sdkDdContextObj = GetSdkObjectID(this.Context);
            // Both IDs are required, but the failure message names the context entity even when
            // only the container ID is missing.
            if (sdkDdContextObj != null && containerObj != null)
            {
                if (containerEntity is IEddEditDisplay)
                {
                    SdkDDProcessing.EnterEditDisplayObject(containerObj, sdkDdContextObj, GetSdkAsyncStatus());
                }
                else //// Implicitly it's an instance of the IEddMenu, because parent entity has been filtered by conditions above.
                {
                    SdkDDProcessing.EnterMenuObject(containerObj, sdkDdContextObj, GetSdkAsyncStatus());
                }
            }
            else
            {
                Finish(new GuiCommandFinishedEventArgs(new GuiCommandException(string.Format("Failed to get SDK object ID for: {0}.", this.Context.EntityRef))));
            }
        }

        /// <summary>
        /// Methods share the variable path, entering through their menu or edit-display container.
        /// </summary>
        private void ExecuteMethodPreEditActions()
        {
            ExecuteVariablePreEditActions();
        }

        private void ExecuteEditDisplayPreEditActions()
        {
            var sdkDdContextObj = GetSdkObjectID(this.Context);
            if (sdkDdContextObj != null)
            {
                // Mirrors the menu path, starting the edit display directly from its own SDK
                // object ID.
                SdkDDProcessing.StartEditDisplay(sdkDdContextObj, GetSdkAsyncStatus());
            }
            else
            {
                Finish(new GuiCommandFinishedEventArgs(new GuiCommandException(string.Format("Failed to get SDK object ID for: {0}.", this.Context.EntityRef))));
            }
        }

        #endregion Private methods.
    }
}
