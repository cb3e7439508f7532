/*
 * Ends editing of an EDD entity by telling the SDK layer that the user has left a menu, variable,
 * method or edit display. ExecuteImpl first sends the DTM user interface handle, then picks a
 * handler from the runtime type of Context, testing menu, variable, method and edit display in
 * that order so the first match wins. Each handler resolves SDK object IDs and passes them, with
 * the base class's async status, to the matching SdkDDProcessing exit call. An unresolvable ID
 * ends the command through Finish with a GuiCommandException, while an unsupported context is
 * thrown straight to the caller.
 */
using ZenbeFen.Frameworks.GenericUI.Commands;
using ZenbeFen.Frameworks.GenericUI.DtmBridge.GaldaVo.SdkLayer;
using ZenbeFen.Frameworks.GenericUI.DtmBridge.Commands;
using ZenbeFen.Frameworks.GenericUI.EddEntities;

using SDKTYPELIBLib;
using ZenbeFen.Frameworks.GenericUI.DtmBridge.GaldaVo;

namespace ZenbeFen.Frameworks.GenericUI.DtmBridge.GaldaVo.Commands
{
    public sealed class SdkEddLeaveCommand : SdkEddCommandBase, IEddLeaveCommand
    {
        internal SdkEddLeaveCommand(SdkDtmBridgeBase dtmBridge, IEddEntity context)
            : base(dtmBridge, context) { }

        protected override void ExecuteImpl()
        {
            //Send event
            SendDtmUserInterfaceHandle();

            if (Context is IEddMenu)
            {
                ExecuteMenuPostEditActions();
            }
            else if (Context is IEddVariable)
            {
                ExecuteVariablePostEditActions();
            }
            else if (Context is IEddMethod)
            {
                ExecuteMethodPostEditActions();
            }
            else if (Context is IEddEditDisplay)
            {
                ExecuteEditDisplayPostEditActions();
            }
            else
            {
                throw new GuiCommandException(string.Format("Unable perform IEddLeaveCommand command. The Context is unsupported: {0}.", 
                    Context.EntityRef));
            }
        }

        private void ExecuteMenuPostEditActions()
        {
            ISDKDDObjectID dataItemID = GetSdkObjectID(Context);
            if (dataItemID != null)
            {
                SdkDDProcessing.ExitMenu(dataItemID, GetSdkAsyncStatus());
            }
            else
            {
                Finish(new GuiCommandFinishedEventArgs(new GuiCommandException(string.Format("Failed to get SDK object ID for: {0}.",
                    Context.EntityRef))));
            }
        }

        private void ExecuteVariablePostEditActions()
        {
            ISDKDDObjectID contextIdentifier = null;
            // Variables and methods are exited relative to the parent FilterParent returns for the
            // menu and edit display types, and that parent's ID becomes the SDK context argument.
            IEddEntity parent = Context.FilterParent(typeof(IEddMenu), typeof(IEddEditDisplay));
            if (parent != null)
            {
                contextIdentifier = GetSdkObjectID(parent);
            }

            ISDKDDObjectID dataItemID = GetSdkObjectID(Context);
            // Both IDs are required, so a missing parent fails here too; the error names the
            // Context's EntityRef, not the parent's.
            if (dataItemID != null && contextIdentifier != null)
            {
                if (parent is IEddEditDisplay)
                {
                    SdkDDProcessing.ExitEditDisplayObject(contextIdentifier, dataItemID, GetSdkAsyncStatus());
                }
                else
                {
                    SdkDDProcessing.ExitMenuObject(contextIdentifier, dataItemID, GetSdkAsyncStatus());
                }
            }
            else
            {
                Finish(new GuiCommandFinishedEventArgs(new GuiCommandException(string.Format("Failed to get SDK object ID for: {0}.",
                    Context.EntityRef))));
            }
        }

        private void ExecuteMethodPostEditActions()
        {
            // The method leave event processing is the same as other variables
            ExecuteVariablePostEditActions();
        }

        private void ExecuteEditDisplayPostEditActions()
        {
            ISDKDDObjectID dataItemID = GetSdkObjectID(Context);
            if (dataItemID != null)
            {
                SdkDDProcessing.ExitEditDisplay(dataItemID, GetSdkAsyncStatus());
            }
            else
            {
                Finish(new GuiCommandFinishedEventArgs(new GuiCommandException(string.Format("Failed to get SDK object ID for: {0}.",
                    Context.EntityRef))));
            }
        }
    }
}
