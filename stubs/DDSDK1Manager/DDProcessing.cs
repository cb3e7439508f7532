// Part of the stand-in for the vendor's SDK manager component (XPComponent.DDSDK1Manager, see
// DDSDKManager.cs): its DD processing object, which carries the modules' menu and edit-display
// navigation to the device driver.
using DeviceDriverAccess;
using SDKTYPELIBLib;
using Types;

namespace XPComponent.DDSDK1Manager
{
    /// <summary>
    /// Menus and edit displays over the driver: starting or entering one enters the driver's scope
    /// of that item, exiting leaves it; executing runs a method or writes the new value. Each call
    /// completes its status when the driver answers.
    /// </summary>
    internal sealed class DDProcessing : ISDKDDProcessing
    {
        private readonly IDeviceDriver _driver;

        public DDProcessing(IDeviceDriver driver)
        {
            _driver = driver;
        }

        /// <summary>
        /// The dataset an object id addresses: offline for the offline DD, else online.
        /// </summary>
        internal static eOnOfflineIdx Dataset(ISDKDDObjectID id)
        {
            return (id.AccessMode == enumSDKAccessType.sdkaccessOfflineDD) ? eOnOfflineIdx.Offline : eOnOfflineIdx.Online;
        }

        private static void Complete(ISDKAsyncStatus status, bool success)
        {
            if (status != null)
            {
                status.Status = success ? enumSDKAsyncStatus.SDKAsyncStatusSuccess : enumSDKAsyncStatus.SDKAsyncStatusFailed;
            }
        }

        private void Scope(bool enter, ISDKDDObjectID item, ISDKAsyncStatus status)
        {
            tChangeScopeCallback done = delegate(eChangeScopeStatus result) { Complete(status, result != eChangeScopeStatus.Error); };
            if (enter)
            {
                _driver.AnyMenuItemEnterScope(item.ID, Dataset(item), done);
            }
            else
            {
                _driver.AnyMenuItemExitScope(item.ID, Dataset(item), done);
            }
        }

        /// <summary>
        /// Runs a method, or writes a new value to a variable; anything else cannot be executed.
        /// </summary>
        private void Execute(ISDKDDObjectID item, object value, ISDKAsyncStatus status)
        {
            short id = (short)item.ID;
            if (_driver.GetTLOKind(id) == eTLOKind.eTLO_Method)
            {
                _driver.MethodMenuItemExecute(_driver.GetTLOAttributeId(id, 0), Dataset(item),
                    delegate(eMethodExecStatus result) { Complete(status, result == eMethodExecStatus.cmpTRUE); });
            }
            else if (value != null)
            {
                _driver.ValueMenuItemSetValue(_driver.GetTLOAttributeId(id, (short)eTLOAttributes.attrValue), Dataset(item), value,
                    delegate { Complete(status, true); });
            }
            else
            {
                Complete(status, false);
            }
        }

        public void StartMenu(ISDKDDObjectID pMenuID, ISDKAsyncStatus pAsyncStatus)
        {
            Scope(true, pMenuID, pAsyncStatus);
        }

        public void EnterMenuObject(ISDKDDObjectID pMenuID, ISDKDDObjectID pElementID, ISDKAsyncStatus pAsyncStatus)
        {
            Scope(true, pElementID, pAsyncStatus);
        }

        public void ExecuteMenuObject(ISDKDDObjectID pMenuID, ISDKDDObjectID pElementID, object NewValue, ISDKAsyncStatus pAsyncStatus)
        {
            Execute(pElementID, NewValue, pAsyncStatus);
        }

        public void ExitMenuObject(ISDKDDObjectID pMenuID, ISDKDDObjectID pElementID, ISDKAsyncStatus pAsyncStatus)
        {
            Scope(false, pElementID, pAsyncStatus);
        }

        public void ExitMenu(ISDKDDObjectID pMenuID, ISDKAsyncStatus pAsyncStatus)
        {
            Scope(false, pMenuID, pAsyncStatus);
        }

        public void StartEditDisplay(ISDKDDObjectID pEditDisplayID, ISDKAsyncStatus pAsyncStatus)
        {
            Scope(true, pEditDisplayID, pAsyncStatus);
        }

        public void EnterEditDisplayObject(ISDKDDObjectID pEditDisplayID, ISDKDDObjectID pElementID, ISDKAsyncStatus pAsyncStatus)
        {
            Scope(true, pElementID, pAsyncStatus);
        }

        public void ExecuteEditDisplayObject(ISDKDDObjectID pEditDisplayID, ISDKDDObjectID pElementID, object NewValue, ISDKAsyncStatus pAsyncStatus)
        {
            Execute(pElementID, NewValue, pAsyncStatus);
        }

        public void ExitEditDisplayObject(ISDKDDObjectID pEditDisplayID, ISDKDDObjectID pElementID, ISDKAsyncStatus pAsyncStatus)
        {
            Scope(false, pElementID, pAsyncStatus);
        }

        public void ExitEditDisplay(ISDKDDObjectID pEditDisplayID, ISDKAsyncStatus pAsyncStatus)
        {
            Scope(false, pEditDisplayID, pAsyncStatus);
        }
    }
}
