// Part of the stand-in for the vendor's SDK manager component (see DDSDKManager.cs): the frame's
// DTM dictionary, which gives the texts of the keys that modules look up through the mediator
// (SDKTYPELIBLib.Extension's DDLocalizer.DictionaryLookup). Its texts are the entries of
// DtmDictionary.resx.
using System.Resources;
using SDKTYPELIBLib;
using SDKTYPELIBLib.Extension.InterModuleCommunication;
using SDKTYPELIBLib.Extension.Localization;

namespace XPComponent.DDSDK1Manager
{
    /// <summary>
    /// Answers a dictionary lookup (the keys as string[]) on the sender's thread with the text of
    /// each key; a key that the dictionary lacks is answered with itself.
    /// </summary>
    internal class DtmDictionary : ISDKInteractionClient
    {
        private static readonly ResourceManager Texts = new ResourceManager("XPComponent.DDSDK1Manager.DtmDictionary", typeof(DtmDictionary).Assembly);

        public bool ReceiveMessage(string senderModuleId, bool broadcastMessage, string messageName, object messageData, ISDKAsyncStatus messageStatus)
        {
            string[] keys = messageData as string[];
            if (messageName != DDLocalizer.DictionaryLookupMessageName || keys == null)
            {
                return false;
            }
            string[] texts = new string[keys.Length];
            for (int i = 0; i < keys.Length; i++)
            {
                texts[i] = Texts.GetString(keys[i]) ?? keys[i];
            }
            if (messageStatus != null)
            {
                messageStatus.Result = texts;
                messageStatus.Status = enumSDKAsyncStatus.SDKAsyncStatusSuccess;
            }
            return true;
        }
    }
}
