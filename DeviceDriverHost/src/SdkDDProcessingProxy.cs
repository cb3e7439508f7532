/*
 * Implements ISDKDDProcessing with a remote object id and a host stored at construction. Every
 * void member returns at once without touching its arguments, and both lookup members return null,
 * so calls through this interface have no effect here and no completion is reported through the
 * async status objects passed in.
 */
using SDKTYPELIBLib;
using DeviceDriverAccess;

namespace DeviceDriverHost
{
    public class SdkDDProcessingProxy : ISDKDDProcessing
    {
        /// <summary>
        /// Id of the remote object.
        /// </summary>
        private int _remoteObjectId = 0;

        private IDeviceDriverHost _host = null;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="remoteObjectId">Id of the remote object.</param>
        public SdkDDProcessingProxy(int remoteObjectId, IDeviceDriverHost host)
        {
            _remoteObjectId = remoteObjectId;
            _host = host;
        }

        #region Members of ISDKDDProcessing

        /// <summary>
        /// The async status argument is not called, so a caller waiting on it receives nothing from
        /// this method, and the same holds for every other void member here.
        /// </summary>
        public void ExecuteMenuObject(SDKTYPELIBLib.ISDKDDObjectID pMenuID, SDKTYPELIBLib.ISDKDDObjectID pElementID, object NewValue, SDKTYPELIBLib.ISDKAsyncStatus pAsyncStatus)
        {
        }

        public void ExitWriteAsOne(SDKTYPELIBLib.ISDKDDObjectID pWriteAsOneID, SDKTYPELIBLib.ISDKAsyncStatus pAsyncStatus)
        {
        }

        public void ExitWriteAsOneObject(SDKTYPELIBLib.ISDKDDObjectID pWriteAsOneID, SDKTYPELIBLib.ISDKDDObjectID pElementID, SDKTYPELIBLib.ISDKAsyncStatus pAsyncStatus)
        {
        }

        public void ExecuteEditDisplayObject(SDKTYPELIBLib.ISDKDDObjectID pEditDisplayID, SDKTYPELIBLib.ISDKDDObjectID pElementID, object NewValue, SDKTYPELIBLib.ISDKAsyncStatus pAsyncStatus)
        {
        }

        /// <summary>
        /// Returns null for any access mode and name, so callers must handle a missing object id.
        /// </summary>
        public SDKTYPELIBLib.ISDKDDObjectID GetDDObjectIDFromName(SDKTYPELIBLib.enumSDKAccessType AccessMode, string ObjectName)
        {
            return null;
        }

        public void StartWriteAsOne(SDKTYPELIBLib.ISDKDDObjectID pWriteAsOneID, SDKTYPELIBLib.ISDKAsyncStatus pAsyncStatus)
        {
        }

        public void EnterRecordObject(SDKTYPELIBLib.ISDKDDObjectID pRecordID, SDKTYPELIBLib.ISDKDDObjectID pElementID, SDKTYPELIBLib.ISDKAsyncStatus pAsyncStatus)
        {
        }

        public void ExitRecordObject(SDKTYPELIBLib.ISDKDDObjectID pRecordID, SDKTYPELIBLib.ISDKDDObjectID pElementID, SDKTYPELIBLib.ISDKAsyncStatus pAsyncStatus)
        {
        }

        public void ExecuteRecordObject(SDKTYPELIBLib.ISDKDDObjectID pRecordID, SDKTYPELIBLib.ISDKDDObjectID pElementID, object NewValue, SDKTYPELIBLib.ISDKAsyncStatus pAsyncStatus)
        {
        }

        /// <summary>
        /// Returns null for any access mode and id, like the name lookup.
        /// </summary>
        public SDKTYPELIBLib.ISDKDDObjectID GetDDObjectIDFromID(SDKTYPELIBLib.enumSDKAccessType AccessMode, int ID)
        {
            return null;
        }

        public void ExitRecord(SDKTYPELIBLib.ISDKDDObjectID pRecordID, SDKTYPELIBLib.ISDKAsyncStatus pAsyncStatus)
        {
        }

        public void StartMenu(SDKTYPELIBLib.ISDKDDObjectID pMenuID, SDKTYPELIBLib.ISDKAsyncStatus pAsyncStatus)
        {
        }

        public void StartRecord(SDKTYPELIBLib.ISDKDDObjectID pRecordID, SDKTYPELIBLib.ISDKAsyncStatus pAsyncStatus)
        {
        }

        public void ExitMenuObject(SDKTYPELIBLib.ISDKDDObjectID pMenuID, SDKTYPELIBLib.ISDKDDObjectID pElementID, SDKTYPELIBLib.ISDKAsyncStatus pAsyncStatus)
        {
        }

        public void ExitEditDisplay(SDKTYPELIBLib.ISDKDDObjectID pEditDisplayID, SDKTYPELIBLib.ISDKAsyncStatus pAsyncStatus)
        {
        }

        public void ExitEditDisplayObject(SDKTYPELIBLib.ISDKDDObjectID pEditDisplayID, SDKTYPELIBLib.ISDKDDObjectID pElementID, SDKTYPELIBLib.ISDKAsyncStatus pAsyncStatus)
        {
        }

        public void EnterEditDisplayObject(SDKTYPELIBLib.ISDKDDObjectID pEditDisplayID, SDKTYPELIBLib.ISDKDDObjectID pElementID, SDKTYPELIBLib.ISDKAsyncStatus pAsyncStatus)
        {
        }

        public void ExecuteWriteAsOneObject(SDKTYPELIBLib.ISDKDDObjectID pWriteAsOneID, SDKTYPELIBLib.ISDKDDObjectID pElementID, object NewValue, SDKTYPELIBLib.ISDKAsyncStatus pAsyncStatus)
        {
        }

        public void EnterMenuObject(SDKTYPELIBLib.ISDKDDObjectID pMenuID, SDKTYPELIBLib.ISDKDDObjectID pElementID, SDKTYPELIBLib.ISDKAsyncStatus pAsyncStatus)
        {
        }

        public void ExitMenu(SDKTYPELIBLib.ISDKDDObjectID pMenuID, SDKTYPELIBLib.ISDKAsyncStatus pAsyncStatus)
        {
        }

        public void StartEditDisplay(SDKTYPELIBLib.ISDKDDObjectID pEditDisplayID, SDKTYPELIBLib.ISDKAsyncStatus pAsyncStatus)
        {
        }

        public void EnterWriteAsOneObject(SDKTYPELIBLib.ISDKDDObjectID pWriteAsOneID, SDKTYPELIBLib.ISDKDDObjectID pElementID, SDKTYPELIBLib.ISDKAsyncStatus pAsyncStatus)
        {
        }
        #endregion
    }
}
