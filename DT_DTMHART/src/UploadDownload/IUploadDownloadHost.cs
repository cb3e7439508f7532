/*
 * Declares what the upload/download manager calls on its driver during a transfer: it requests
 * online before and releases it after, polls the connection between variables, and brackets a
 * download with the block-mode save and restore calls.
 */
using DeviceDriverAccess;

namespace ZenbeFen.DeviceDriver.UploadDownload
{
    /// <summary>
    /// What the upload/download manager needs of the device driver: its interfaces, the names of
    /// the transfer menus, the online connection, progress, messages and the audit trail.
    /// </summary>
    public interface IUploadDownloadHost
    {
        IDeviceDriver DeviceDriver { get; }
        IAttributeIDTable AttributeTable { get; }
        ISimpleObserve SimpleObserve { get; }
        IControlManagement ControlManagement { get; }
        string UploadMenuName { get; }
        string DownloadMenuName { get; }
        string PrintMenuName { get; }
        /// <summary>
        /// Checked before the transfer and before each variable; once true, the transfer stops and
        /// reports failure.
        /// </summary>
        bool IsConnectionBroken { get; }
        void NotifyUploadBegin();
        void NotifyUploadEnd();
        void NotifyDownloadBegin();
        void NotifyDownloadEnd();
        void NotifyVariableDownloaded(int tloId);
        void DisableAutomaticRefreshs();
        void OnlineRequest(bool onlineRequired);
        /// <summary>
        /// percent is i*100/count, so four variables report 0, 25, 50 and 75, never 100.
        /// </summary>
        void SendProgressMessage(string message, int percent);
        void SendErrorMessage(string message);
        void AuditTrailFunctionEvent(string tloName, string action);
        void AuditTrailVariableEvent(string tloName, string fromvalue, string tovalue);
        void AuditTrailVariableEvent(string tloName, string value);
        void SetDatasetModified(Types.tMethodExecCallBack callback);
        string GetTLOInfo(int tloId);
        void SaveBlockModesAndSetOutOfService();
        void RestoreBlockModes();
        string DictionaryLookupAndLocalize(string key);
    }
}
