using System.Collections;
using SDKTYPELIBLib;
using SDKTYPELIBLib.Extension;
using SDKTYPELIBLib.Extension.InterModuleCommunication;
using SDKTYPELIBLib.Extension.InterModuleCommunication.CommonMessages;
using SDKTYPELIBLib.Extension.Localization;
using Xunit;

namespace ZenbeFen.Tests
{
    /// <summary>
    /// The SDK extension: messages between modules through the host's mediator, and language texts.
    /// </summary>
    public class SdkExtensionTests : ISDKInteractionClient
    {
        /// <summary>
        /// Hands each message to the receiver registered under its target, as the SDK host does.
        /// </summary>
        private class Mediator : ISDKInteractionMessageMediator
        {
            public readonly Hashtable Receivers = new Hashtable();

            public void SendMessage(ISDKInteractionMessage message)
            {
                ((ISDKInteractionMessageReceiver)Receivers[message.TargetModuleId]).ReceiveMessage(message);
            }

            public void RegisterReceiver(string moduleId, ISDKInteractionMessageReceiver receiver)
            {
                Receivers[moduleId] = receiver;
            }

            public void UnregisterReceiver(string moduleId)
            {
                Receivers.Remove(moduleId);
            }
        }

        private string _received;

        public bool ReceiveMessage(string senderModuleId, bool broadcastMessage, string messageName, object messageData,
            ISDKAsyncStatus messageStatus)
        {
            _received = senderModuleId + ":" + messageName + ":" + ((GuiNavigationRequest)messageData).TargetMenuPath;
            messageStatus.Result = "opened";
            messageStatus.Status = enumSDKAsyncStatus.SDKAsyncStatusSuccess;
            return true;
        }

        [Fact]
        public void MessageReachesTheTargetModuleAndItsAnswerComesBack()
        {
            Mediator mediator = new Mediator();
            SDKInteractionController sender = new SDKInteractionController("Dtm", mediator);
            mediator.RegisterReceiver("Plugin", new SDKInteractionController("Plugin", this, mediator));
            SdkCompletedAsyncStatus status = new SdkCompletedAsyncStatus();

            sender.SendMessage("Plugin", new GuiNavigationRequest("Setup/Output"), status);
            status.Wait();

            Assert.Equal("Dtm:GuiNavigationRequest:Setup/Output", _received);
            Assert.Equal("opened", status.Result);
        }

        [Fact]
        public void LocalizerPicksTheLanguageOrFallsBackToEnglish()
        {
            string text = "|en|Pressure|de|Druck";
            Assert.Equal("Druck", DDLocalizer.Localize(text, "de"));
            Assert.Equal("Pressure", DDLocalizer.Localize(text, "fr"));
            Assert.Equal("Pressure", DDLocalizer.Localize(text, null));
        }
    }
}
