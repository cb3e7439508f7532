using System;

namespace TcpCommunication
{
    /// <summary>
    /// Tcp Message Types matching methods in SDKTYPELIBLib.
    /// Guid listed corresponds to GuidAttribute in SDKTYPELIBLib.
    /// Method names in SDKTYPELIBLib listed for thos using interop, eg sdk. 
    /// The sdk Connect and KeepAlive are also listed since those use the ISDKModule guid but are 
    /// not part of the SDKTYPELIBLib interop.
    /// </summary>
    public enum TcpMessageType
    {
        #region ICallBackClient
        /// <summary>
        /// Members have no explicit values, so each takes its position in declaration order,
        /// starting at 0 here. Inserting, removing or reordering a member shifts the number of
        /// every member after it. Wherever the number is stored or sent rather than the name, both
        /// sides must use the same ordering. Append new members or give explicit values.
        /// </summary>
        DeviceDriverAccessTypesTObserverCallBack,               // DeviceDriverAccessTypesTObserverCallBack (3a95338e-46a0-101b-ac47-080036008d3a)
        DeviceDriverAccessTypesTSetValueCallBack,               // DeviceDriverAccessTypesTSetValueCallBack (3a95338e-46a0-101b-ac47-080036008d3a)
        DeviceDriverAccessTypesTMethodExecCallBack,             // DeviceDriverAccessTypesTMethodExecCallBack (3a95338e-46a0-101b-ac47-080036008d3a)
        DeviceDriverAccessTypesTChangeScopeCallback,            // DeviceDriverAccessTypesTChangeScopeCallback (3a95338e-46a0-101b-ac47-080036008d3a)
        #endregion

        #region IDtm Others
        /// <summary>
        /// This region starts at 4, right after the four callback members (0 to 3), and runs to 43
        /// with IAttributeIDTableGetTLOAttributeId.
        /// </summary>
        ISimpleObserveStartObserve,                             // ISimpleObserveStartObserve (d98dfe53-40b5-4a42-ad1e-e9311f51b80f)
        ISimpleObserveTriggerObserve,                           // ISimpleObserveTriggerObserve (d98dfe53-40b5-4a42-ad1e-e9311f51b80f)
        /// <summary>
        /// This is a separate member from ISimpleObserveTriggerObserve, with the same interface
        /// guid but its own number (6 against 5). Code that switches on the value must handle both.
        /// </summary>
        DeviceDriverAccessISimpleObserveTriggerObserve,         // DeviceDriverAccessISimpleObserveTriggerObserve (d98dfe53-40b5-4a42-ad1e-e9311f51b80f)
        ISimpleObserveStopObserve,                              // ISimpleObserveStopObserve (d98dfe53-40b5-4a42-ad1e-e9311f51b80f)
        IControlManagementMethodMenuItemExecute,                // IControlManagementMethodMenuItemExecute (8f5ee4f4-8c85-4450-85a1-f978c81d951d)
        IControlManagementAnyMenuItemEnterScope,                // IControlManagementAnyMenuItemEnterScope (8f5ee4f4-8c85-4450-85a1-f978c81d951d)
        IControlManagementAnyMenuItemExitScope,                 // IControlManagementAnyMenuItemExitScope (8f5ee4f4-8c85-4450-85a1-f978c81d951d)
        IControlManagementValueMenuItemSetValue,                // IControlManagementValueMenuItemSetValue (8f5ee4f4-8c85-4450-85a1-f978c81d951d)
        IDriverManagementStartDeviceDriver,                     // IDriverManagementStartDeviceDriver (002a1062-46ab-11d5-8f8b-00b0d0213c9f)
        IDriverManagementCancelUpDownload,                      // IDriverManagementCancelUpDownload (002a1062-46ab-11d5-8f8b-00b0d0213c9f)
        IDriverManagementReadPersistency,                       // IDriverManagementReadPersistency (002a1062-46ab-11d5-8f8b-00b0d0213c9f)
        IDriverManagementPerformUploadFromDevice,               // IDriverManagementPerformUploadFromDevice (002a1062-46ab-11d5-8f8b-00b0d0213c9f)
        /// <summary>
        /// This pairs with IDriverManagementPerformUploadFromDevice (value 21 against 22). The guid
        /// is the same, so the two can only be told apart by the enum value.
        /// </summary>
        DeviceDriverAccessIDriverManagementPerformUploadFromDevice,//DeviceDriverAccessIDriverManagementPerformUploadFromDevice (002a1062-46ab-11d5-8f8b-00b0d0213c9f)
        IDriverManagementStopDeviceDriver,                      // IDriverManagementStopDeviceDriver (002a1062-46ab-11d5-8f8b-00b0d0213c9f)
        IDriverManagementPerformDownloadToDevice,               // IDriverManagementPerformDownloadToDevice (002a1062-46ab-11d5-8f8b-00b0d0213c9f)
        IDriverManagementStopTransactionCreation,               // IDriverManagementStopTransactionCreation (002a1062-46ab-11d5-8f8b-00b0d0213c9f)
        IDriverManagementCreatePersistency,                     // IDriverManagementCreatePersistency (002a1062-46ab-11d5-8f8b-00b0d0213c9f)
        /// <summary>
        /// Its guid differs from the IDriverManagement entries around it. Grouping in this region
        /// does not mean the members share an interface.
        /// </summary>
        ICommunicationCallbackTransactionEnd,                   // ICommunicationCallbackTransactionEnd (F6CC3423-54F6-4B14-9D9A-36235387A0CC)
        IDebuggerSingleStep,                                    // IDebuggerSingleStep (991132e4-cd6b-11d5-8fc8-00b0d0213c9f)
        IDebuggerBreakPoint,                                    // IDebuggerBreakPoint (991132e4-cd6b-11d5-8fc8-00b0d0213c9f)
        IDebuggerModify,                                        // IDebuggerModify (991132e4-cd6b-11d5-8fc8-00b0d0213c9f)
        IDebuggerQuery,                                         // IDebuggerQuery (991132e4-cd6b-11d5-8fc8-00b0d0213c9f)
        IDebuggerContinue,                                      // IDebuggerContinue (991132e4-cd6b-11d5-8fc8-00b0d0213c9f)
        IDeviceTypeManufacturerId,                              // IDeviceTypeManufacturerId (4b06163a-46ec-11d5-8f8b-00b0d0213c9f)
        IDeviceTypeClassificationName,                          // IDeviceTypeClassificationName (4b06163a-46ec-11d5-8f8b-00b0d0213c9f)
        IDeviceTypeSubDeviceType,                               // IDeviceTypeSubDeviceType (4b06163a-46ec-11d5-8f8b-00b0d0213c9f)
        IDeviceTypeVendorName,                                  // IDeviceTypeVendorName (4b06163a-46ec-11d5-8f8b-00b0d0213c9f)
        IDeviceTypeInformation,                                 // IDeviceTypeInformation (4b06163a-46ec-11d5-8f8b-00b0d0213c9f)
        IDeviceTypeDeviceName,                                  // IDeviceTypeDeviceName (4b06163a-46ec-11d5-8f8b-00b0d0213c9f)
        IDeviceTypeClassificationId,                            // IDeviceTypeClassificationId (4b06163a-46ec-11d5-8f8b-00b0d0213c9f)
        IDeviceTypeDeviceTypeId,                                // IDeviceTypeDeviceTypeId (4b06163a-46ec-11d5-8f8b-00b0d0213c9f)
        IDeviceTypeDDRevisionId,                                // IDeviceTypeDDRevisionId (4b06163a-46ec-11d5-8f8b-00b0d0213c9f)
        IDeviceTypeCompileDate,                                 // IDeviceTypeCompileDate (4b06163a-46ec-11d5-8f8b-00b0d0213c9f)
        IDeviceTypeDeviceRevisionId,                            // IDeviceTypeDeviceRevisionId (4b06163a-46ec-11d5-8f8b-00b0d0213c9f)
        IDeviceTypeDeviceTypeVersion,                           // IDeviceTypeDeviceTypeVersion (4b06163a-46ec-11d5-8f8b-00b0d0213c9f)
        /// <summary>
        /// The five IAttributeIDTable members (39 to 43) close the region. Anything added here
        /// shifts every ISDKModule value that follows.
        /// </summary>
        IAttributeIDTableGetTLOKind,                            // IAttributeIDTableGetTLOKind (4b061636-46ec-11d5-8f8b-00b0d0213c9f)
        IAttributeIDTableGetTLOId,                              // IAttributeIDTableGetTLOId (4b061636-46ec-11d5-8f8b-00b0d0213c9f)
        IAttributeIDTableGetTLOName,                            // IAttributeIDTableGetTLOName (4b061636-46ec-11d5-8f8b-00b0d0213c9f)
        IAttributeIDTableGetTLOEnumerator,                      // IAttributeIDTableGetTLOEnumerator (4b061636-46ec-11d5-8f8b-00b0d0213c9f)
        IAttributeIDTableGetTLOAttributeId,                     // IAttributeIDTableGetTLOAttributeId (4b061636-46ec-11d5-8f8b-00b0d0213c9f)
        #endregion

        #region UDTM ISDKModule
        /// <summary>
        /// The ISDKModule block takes values 44 to 57. Per the summary, Connect and KeepAlive also
        /// use this interface's guid, but they sit in their own region at the end.
        /// </summary>
        ISDKModuleOnConnectionStatusChange,             // ISDKModuleOnConnectionStatusChange (08b66116-7133-4067-b9dd-4c81d58fcd9e)
        ISDKModuleUnlockGUI,                            // ISDKModuleUnlockGUI (08b66116-7133-4067-b9dd-4c81d58fcd9e)
        ISDKModuleQueryDestroyModule,                   // ISDKModuleQueryDestroyModule (08b66116-7133-4067-b9dd-4c81d58fcd9e)
        ISDKModuleDisconnect,                           // ISDKModuleDisconnect (08b66116-7133-4067-b9dd-4c81d58fcd9e)
        ISDKModuleSetPersistentData,                    // ISDKModuleSetPersistentData (08b66116-7133-4067-b9dd-4c81d58fcd9e)
        ISDKModuleQueryDisconnect,                      // ISDKModuleQueryDisconnect (08b66116-7133-4067-b9dd-4c81d58fcd9e)
        ISDKModuleOnIdle,                               // ISDKModuleOnIdle (08b66116-7133-4067-b9dd-4c81d58fcd9e)
        ISDKModuleOnPrint,                              // ISDKModuleOnPrint (08b66116-7133-4067-b9dd-4c81d58fcd9e)
        ISDKModuleGetModuleKey,                         // ISDKModuleGetModuleKey (08b66116-7133-4067-b9dd-4c81d58fcd9e)
        ISDKModuleInitialize,                           // ISDKModuleInitialize (08b66116-7133-4067-b9dd-4c81d58fcd9e)
        ISDKModuleGetPersistentData,                    // ISDKModuleGetPersistentData (08b66116-7133-4067-b9dd-4c81d58fcd9e)
        ISDKModuleOnLanguageIDChange,                   // ISDKModuleOnLanguageIDChange (08b66116-7133-4067-b9dd-4c81d58fcd9e)
        ISDKModuleOnFdtPrint,                           // ISDKModuleOnFdtPrint (08b66116-7133-4067-b9dd-4c81d58fcd9e)
        ISDKModuleLockGUI,                              // ISDKModuleLockGUI (08b66116-7133-4067-b9dd-4c81d58fcd9e)
        #endregion

        #region UDTM ISDKManager
        /// <summary>
        /// The ISDKManager block takes values 58 to 70. Several names repeat ISDKModule operations
        /// (LockGUI, UnlockGUI, Print), but they are separate members with different values and
        /// guids.
        /// </summary>
        ISDKManagerDDProcessing,                        // ISDKManagerDDProcessing (db243d04-daf4-4c06-aa5d-883a515c9d7f)
        ISDKManagerFdtPrint,                            // ISDKManagerFdtPrint (db243d04-daf4-4c06-aa5d-883a515c9d7f)
        ISDKManagerCreateCommunicationObject,           // ISDKManagerCreateCommunicationObject (db243d04-daf4-4c06-aa5d-883a515c9d7f)
        ISDKManagerUnlockGUI,                           // ISDKManagerUnlockGUI (db243d04-daf4-4c06-aa5d-883a515c9d7f)
        ISDKManagerGetObjectID,                         // ISDKManagerGetObjectID (db243d04-daf4-4c06-aa5d-883a515c9d7f)
        ISDKManagerDDInformation,                       // ISDKManagerDDInformation (db243d04-daf4-4c06-aa5d-883a515c9d7f)
        ISDKManagerRequestModule,                       // ISDKManagerRequestModule (db243d04-daf4-4c06-aa5d-883a515c9d7f)
        ISDKManagerPrint,                               // ISDKManagerPrint (db243d04-daf4-4c06-aa5d-883a515c9d7f)
        ISDKManagerGetInstanceRelatedPath,              // ISDKManagerGetInstanceRelatedPath (db243d04-daf4-4c06-aa5d-883a515c9d7f)
        ISDKManagerGetProjectRelatedPath,               // ISDKManagerGetProjectRelatedPath (db243d04-daf4-4c06-aa5d-883a515c9d7f)
        ISDKManagerLockGUI,                             // ISDKManagerLockGUI (db243d04-daf4-4c06-aa5d-883a515c9d7f)
        ISDKManagerGetObjectObserver,                   // ISDKManagerGetObjectObserver (db243d04-daf4-4c06-aa5d-883a515c9d7f)
        ISDKManagerDestroyModule,                       // ISDKManagerDestroyModule (db243d04-daf4-4c06-aa5d-883a515c9d7f)
        #endregion

        #region ISDKDDProcessing
        /// <summary>
        /// The ISDKDDProcessing block takes values 71 to 92. The Start, Enter, Execute and Exit
        /// members for one object kind are not adjacent, so numeric ranges cannot be used to group
        /// them.
        /// </summary>
        ISDKDDProcessingExecuteMenuObject,              // ISDKDDProcessingExecuteMenuObject (ee5c7428-18b8-4d2a-817f-4453b93d194c)
        ISDKDDProcessingExitWriteAsOne,                 // ISDKDDProcessingExitWriteAsOne (ee5c7428-18b8-4d2a-817f-4453b93d194c)
        ISDKDDProcessingExitWriteAsOneObject,           // ISDKDDProcessingExitWriteAsOneObject (ee5c7428-18b8-4d2a-817f-4453b93d194c)
        ISDKDDProcessingExecuteEditDisplayObject,       // ISDKDDProcessingExecuteEditDisplayObject (ee5c7428-18b8-4d2a-817f-4453b93d194c)
        ISDKDDProcessingGetDDObjectIDFromName,          // ISDKDDProcessingGetDDObjectIDFromName (ee5c7428-18b8-4d2a-817f-4453b93d194c)
        ISDKDDProcessingStartWriteAsOne,                // ISDKDDProcessingStartWriteAsOne (ee5c7428-18b8-4d2a-817f-4453b93d194c)
        ISDKDDProcessingEnterRecordObject,              // ISDKDDProcessingEnterRecordObject (ee5c7428-18b8-4d2a-817f-4453b93d194c)
        ISDKDDProcessingExitRecordObject,               // ISDKDDProcessingExitRecordObject (ee5c7428-18b8-4d2a-817f-4453b93d194c)
        ISDKDDProcessingExecuteRecordObject,            // ISDKDDProcessingExecuteRecordObject (ee5c7428-18b8-4d2a-817f-4453b93d194c)
        ISDKDDProcessingGetDDObjectIDFromID,            // ISDKDDProcessingGetDDObjectIDFromID (ee5c7428-18b8-4d2a-817f-4453b93d194c)
        ISDKDDProcessingExitRecord,                     // ISDKDDProcessingExitRecord (ee5c7428-18b8-4d2a-817f-4453b93d194c)
        ISDKDDProcessingStartMenu,                      // ISDKDDProcessingStartMenu (ee5c7428-18b8-4d2a-817f-4453b93d194c)
        ISDKDDProcessingStartRecord,                    // ISDKDDProcessingStartRecord (ee5c7428-18b8-4d2a-817f-4453b93d194c)
        ISDKDDProcessingExitMenuObject,                 // ISDKDDProcessingExitMenuObject (ee5c7428-18b8-4d2a-817f-4453b93d194c)
        ISDKDDProcessingExitEditDisplay,                // ISDKDDProcessingExitEditDisplay (ee5c7428-18b8-4d2a-817f-4453b93d194c)
        ISDKDDProcessingExitEditDisplayObject,          // ISDKDDProcessingExitEditDisplayObject (ee5c7428-18b8-4d2a-817f-4453b93d194c)
        ISDKDDProcessingEnterEditDisplayObject,         // ISDKDDProcessingEnterEditDisplayObject (ee5c7428-18b8-4d2a-817f-4453b93d194c)
        ISDKDDProcessingExecuteWriteAsOneObject,        // ISDKDDProcessingExecuteWriteAsOneObject (ee5c7428-18b8-4d2a-817f-4453b93d194c)
        ISDKDDProcessingEnterMenuObject,                // ISDKDDProcessingEnterMenuObject (ee5c7428-18b8-4d2a-817f-4453b93d194c)
        ISDKDDProcessingExitMenu,                       // ISDKDDProcessingExitMenu (ee5c7428-18b8-4d2a-817f-4453b93d194c)
        ISDKDDProcessingStartEditDisplay,               // ISDKDDProcessingStartEditDisplay (ee5c7428-18b8-4d2a-817f-4453b93d194c)
        ISDKDDProcessingEnterWriteAsOneObject,          // ISDKDDProcessingEnterWriteAsOneObject (ee5c7428-18b8-4d2a-817f-4453b93d194c)
        #endregion

        #region ISDKAsyncStatus
        /// <summary>
        /// The ISDKAsyncStatus block takes values 93 to 97.
        /// </summary>
        ISDKAsyncStatusSetWorkerData,                   // ISDKAsyncStatusSetWorkerData (f7c30675-1e8f-4791-8bba-f9e74f469b4e)
        ISDKAsyncStatusSetResult,                       // ISDKAsyncStatusSetResult (f7c30675-1e8f-4791-8bba-f9e74f469b4e)
        ISDKAsyncStatusSetOwnerData,                    // ISDKAsyncStatusSetOwnerData (f7c30675-1e8f-4791-8bba-f9e74f469b4e)
        ISDKAsyncStatusSetErrorInformation,             // ISDKAsyncStatusSetErrorInformation (f7c30675-1e8f-4791-8bba-f9e74f469b4e)
        ISDKAsyncStatusSetStatus,                       // ISDKAsyncStatusSetStatus (f7c30675-1e8f-4791-8bba-f9e74f469b4e)
        #endregion

        #region ISDKOnlineRequest
        /// <summary>
        /// This is the only member of its interface, with value 98.
        /// </summary>
        ISDKOnlineRequestRequestOnlineConnection,       // ISDKOnlineRequestRequestOnlineConnection (8eda707f-d2f7-4c06-9102-50ea70b75bb9)
        #endregion

        #region ISDKCommServer
        /// <summary>
        /// The ISDKCommServer block takes values 99 to 105. Attach and Detach, and RequestExclusive
        /// and ReleaseExclusive, are paired by name only; nothing here enforces their order.
        /// </summary>
        ISDKCommServerRequestExclusive,                 // ISDKCommServerRequestExclusive (0210a0b9-88a1-11d5-8f8d-00b0d0213c9f)
        ISDKCommServerAttach,                           // ISDKCommServerAttach (0210a0b9-88a1-11d5-8f8d-00b0d0213c9f)
        ISDKCommServerReleaseExclusive,                 // ISDKCommServerReleaseExclusive (0210a0b9-88a1-11d5-8f8d-00b0d0213c9f)
        ISDKCommServerDetach,                           // ISDKCommServerDetach (0210a0b9-88a1-11d5-8f8d-00b0d0213c9f)
        ISDKCommServerAsynchronousTransaction,          // ISDKCommServerAsynchronousTransaction (0210a0b9-88a1-11d5-8f8d-00b0d0213c9f)
        ISDKCommServerSynchronousTransaction,           // ISDKCommServerSynchronousTransaction (0210a0b9-88a1-11d5-8f8d-00b0d0213c9f)
        ISDKCommServerOnPreparedToReleaseCommServer,    // ISDKCommServerOnPreparedToReleaseCommServer (0210a0b9-88a1-11d5-8f8d-00b0d0213c9f)
        #endregion

        #region ISDKHProtocol
        /// <summary>
        /// The ISDKHProtocol block takes values 106 to 111.
        /// </summary>
        ISDKHProtocolCommand,                           // ISDKHProtocolCommand (58a4c6b7-2761-44e1-b61c-2a21cd36b664)
        ISDKHProtocolRequestData,                       // ISDKHProtocolRequestData (58a4c6b7-2761-44e1-b61c-2a21cd36b664)
        ISDKHProtocolErrorCode,                         // ISDKHProtocolErrorCode (58a4c6b7-2761-44e1-b61c-2a21cd36b664)
        ISDKHProtocolReplyData,                         // ISDKHProtocolReplyData (58a4c6b7-2761-44e1-b61c-2a21cd36b664)
        ISDKHProtocolDeviceStatus,                      // ISDKHProtocolDeviceStatus (58a4c6b7-2761-44e1-b61c-2a21cd36b664)
        ISDKHProtocolStatus,                            // ISDKHProtocolStatus (58a4c6b7-2761-44e1-b61c-2a21cd36b664)
        #endregion

        #region ISDKUserInteraction
        /// <summary>
        /// The ISDKUserInteraction block takes values 112 to 116.
        /// </summary>
        ISDKUserInteractionMessageBox,                  // ISDKUserInteractionMessageBox (9a0b5df9-84f6-42f7-8cbb-92ed5c65df01)
        ISDKUserInteractionProgressBar,                 // ISDKUserInteractionProgressBar (9a0b5df9-84f6-42f7-8cbb-92ed5c65df01)
        ISDKUserInteractionErrorMessage,                // ISDKUserInteractionErrorMessage (9a0b5df9-84f6-42f7-8cbb-92ed5c65df01)
        ISDKUserInteractionPrivateDialogEnabled,        // ISDKUserInteractionPrivateDialogEnabled (9a0b5df9-84f6-42f7-8cbb-92ed5c65df01)
        ISDKUserInteractionInputBox,                    // ISDKUserInteractionInputBox (9a0b5df9-84f6-42f7-8cbb-92ed5c65df01)
        #endregion

        #region Other
        /// <summary>
        /// This member has no interface guid listed, unlike the DeviceDriverAccess members above.
        /// Its value is 117.
        /// </summary>
        DeviceDriverAccessGetEnumerator,
        /// <summary>
        /// Undefined is 118, not 0. A default-initialised TcpMessageType is
        /// DeviceDriverAccessTypesTObserverCallBack, so a zero value cannot be read as "no type".
        /// </summary>
        Undefined,
        #endregion

        #region Connection
        /// <summary>
        /// Connect (119) and KeepAlive (120) follow the members above, so any member added before
        /// them changes their numbers too.
        /// </summary>
        Connect,
        KeepAlive,
        #endregion

        #region ISDKInteractionMessageMediator
        /// <summary>
        /// Appended (121), so that the numbers above stay. The reply carries the status and the
        /// result that the message's receiver gave.
        /// </summary>
        ISDKInteractionMessageMediatorSendMessage
        #endregion
    };
}
