/*
 * Implements the manager, user-interaction, online-request and DD-information interfaces in one
 * object. Almost every member returns null, zero, an empty string or the default. Error messages,
 * online requests and DDInformation reads are appended to Calls for tests to inspect.
 * DDInformation returns this same object, so the device properties below answer those reads.
 */
using System.Collections;
using SDKTYPELIBLib;

namespace ZenbeFen.Tests
{
    /// <summary>
    /// The SDK manager as the frame hands it to a DTM module: it records what the driver asks of it.
    /// </summary>
    internal class TestSdkManager : ISDKManager, ISDKUserInteraction, ISDKOnlineRequest, ISDKDDInformation
    {
        /// <summary>
        /// The synchronized wrapper serialises adds from any thread. Entries are plain strings such
        /// as "DDInformation" or "ErrorMessage:" followed by the text.
        /// </summary>
        public readonly ArrayList Calls = ArrayList.Synchronized(new ArrayList());

        public ISDKDDProcessing DDProcessing { get { return null; } }
        public ISDKDDInformation DDInformation { get { Calls.Add("DDInformation"); return this; } }
        public ISDKCommServer CreateCommunicationObject() { return null; }
        public ISDKDDObjectID GetObjectID(enumSDKAccessType enAccessType, string bstrVarName) { return null; }
        public ISDKObjectObserver GetObjectObserver(ISDKDDObjectID pDDObject) { return null; }
        public void LockGUI() { }
        public void UnlockGUI() { }
        public enumSDKQueryDisconnectResult DestroyModule(string moduleID) { return default(enumSDKQueryDisconnectResult); }

        public void ProgressBar(string moduleID, string bstrTitle, short sValue, bool bShow) { }
        public void ErrorMessage(string moduleID, string bstrErrorText) { Calls.Add("ErrorMessage:" + bstrErrorText); }
        public bool PrivateDialogEnabled() { return false; }

        public void RequestOnlineConnection(string bstrModuleId, bool bRequestsOnlineConnection, ISDKAsyncStatus pAsyncStatus)
        {
            // The bool is formatted as True or False, giving entries like
            // "RequestOnlineConnection:True".
            Calls.Add("RequestOnlineConnection:" + bRequestsOnlineConnection);
        }

        public int DeviceID { get { return 0; } }
        public string LanguageIdentifier { get { return "en"; } }
        public string DDLVersion { get { return ""; } }
        /// <summary>The folder of the DTM's data (configuration and device-name override files).</summary>
        public string Data = "";
        /// <summary>
        /// DataPath returns the public Data field, so a test sets Data before the driver reads the
        /// path.
        /// </summary>
        public string DataPath { get { return Data; } }
        public string CompilationTime { get { return ""; } }
        public int ManufacturerID { get { return 0; } }
        public int DeviceVersion { get { return 0; } }
    }
}
