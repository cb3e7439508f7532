// Part of the stand-in for the vendor's SDK manager component (XPComponent.DDSDK1Manager, see
// DDSDKManager.cs): its DD processing object, which carries the modules' menu and edit-display
// navigation to the device driver.
using System;
using System.Globalization;
using DeviceDriverAccess;
using SDKTYPELIBLib;
using Types;

namespace XPComponent.DDSDK1Manager
{
    /// <summary>
    /// Menus and edit displays over the driver: starting or entering one enters the driver's scope
    /// of that item, exiting leaves it; executing runs a method (with the method dialog module),
    /// writes the new value (failing when the driver keeps another value), or opens the module a
    /// menu entry names. Each call completes its status when the driver answers.
    /// </summary>
    internal sealed class DDProcessing : ISDKDDProcessing
    {
        private readonly IDeviceDriver _driver;
        private readonly DDSDKManager _manager;
        private ISDKModule _methodDialog;

        public DDProcessing(IDeviceDriver driver, DDSDKManager manager)
        {
            _driver = driver;
            _manager = manager;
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
        /// Runs a method, whose dialog the method dialog module shows (opened on the calling thread
        /// at the first method and kept for the next), or writes a new value to a variable; anything
        /// else cannot be executed.
        /// </summary>
        private void Execute(ISDKDDObjectID item, object value, ISDKAsyncStatus status)
        {
            short id = (short)item.ID;
            if (_driver.GetTLOKind(id) == eTLOKind.eTLO_Method)
            {
                if (_methodDialog == null)
                {
                    _methodDialog = _manager.OpenModule("MethodDialog", DDSDKManager.MethodDialogProgId, string.Empty);
                }
                _driver.MethodMenuItemExecute(_driver.GetTLOAttributeId(id, 0), Dataset(item),
                    delegate(eMethodExecStatus result) { Complete(status, result == eMethodExecStatus.cmpTRUE); });
            }
            else if (value != null)
            {
                _driver.ValueMenuItemSetValue(_driver.GetTLOAttributeId(id, (short)eTLOAttributes.attrValue), Dataset(item), value,
                    delegate(IAttributeValueBase held, tParamFlags flags, int attribute, eOnOfflineIdx dataset) { Complete(status, Holds(held, value)); });
            }
            else
            {
                Complete(status, false);
            }
        }

        /// <summary>
        /// Whether the value the driver reports after a write is the one written: a driver keeps its
        /// value when it refuses one (out of range, not writable). Numbers compare to the precision
        /// of a single.
        /// </summary>
        private static bool Holds(IAttributeValueBase held, object written)
        {
            IAttrValueSingleValueBase single = held as IAttrValueSingleValueBase;
            if (single == null)
            {
                return true;
            }
            object value = single.GetValueAnyType();
            double a, b;
            if (double.TryParse(System.Convert.ToString(value, CultureInfo.InvariantCulture), NumberStyles.Float, CultureInfo.InvariantCulture, out a)
                && double.TryParse(System.Convert.ToString(written, CultureInfo.InvariantCulture), NumberStyles.Float, CultureInfo.InvariantCulture, out b))
            {
                return Math.Abs(a - b) <= 1e-6 * Math.Max(1.0, Math.Abs(b));
            }
            return System.Convert.ToString(value, CultureInfo.InvariantCulture) == System.Convert.ToString(written, CultureInfo.InvariantCulture);
        }

        public void StartMenu(ISDKDDObjectID pMenuID, ISDKAsyncStatus pAsyncStatus)
        {
            Scope(true, pMenuID, pAsyncStatus);
        }

        public void EnterMenuObject(ISDKDDObjectID pMenuID, ISDKDDObjectID pElementID, ISDKAsyncStatus pAsyncStatus)
        {
            Scope(true, pElementID, pAsyncStatus);
        }

        /// <summary>
        /// A menu entry that names a module (its invoke data) opens that module in a window of its
        /// own; anything else is executed.
        /// </summary>
        public void ExecuteMenuObject(ISDKDDObjectID pMenuID, ISDKDDObjectID pElementID, object NewValue, ISDKAsyncStatus pAsyncStatus)
        {
            if (NewValue is ISDKMenuModuleInvokeData)
            {
                _manager.OpenModule((ISDKMenuModuleInvokeData)NewValue, pAsyncStatus);
            }
            else
            {
                Execute(pElementID, NewValue, pAsyncStatus);
            }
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
