/*
 * Checks messaging between modules and the localization of texts. The class is itself the
 * receiving client: a SDKInteractionController named Plugin wraps it, and a multiplexer registered
 * with that controller as receiver holds the controller. A second controller named Dtm sends
 * through the same DDSDKManager, which acts as mediator. ReceiveMessage records the sender,
 * message name and target path, and sets the status that the sender then reads.
 */
using SDKTYPELIBLib;
using SDKTYPELIBLib.Extension;
using SDKTYPELIBLib.Extension.InterModuleCommunication;
using SDKTYPELIBLib.Extension.InterModuleCommunication.CommonMessages;
using SDKTYPELIBLib.Extension.Localization;
using XPComponent.DDSDK1Manager;
using Xunit;

namespace ZenbeFen.Tests
{
    /// <summary>
    /// The SDK extension: messages between modules through the host's mediator, and language texts.
    /// </summary>
    public class SdkExtensionTests : ISDKInteractionClient
    {
        private string _received;

        public bool ReceiveMessage(string senderModuleId, bool broadcastMessage, string messageName, object messageData,
            ISDKAsyncStatus messageStatus)
        {
            // The cast expects a GuiNavigationRequest; the three parts are joined with colons so
            // that a single comparison checks them all.
            _received = senderModuleId + ":" + messageName + ":" + ((GuiNavigationRequest)messageData).TargetMenuPath;
            // Completing the status here is what ends the sender's Wait and hands "opened" back to
            // it.
            messageStatus.Result = "opened";
            messageStatus.Status = enumSDKAsyncStatus.SDKAsyncStatusSuccess;
            return true;
        }

        [Fact]
        public void MessageReachesTheTargetModuleThroughTheSdkManagerUntilItIsUnregistered()
        {
            DDSDKManager mediator = new DDSDKManager();
            SDKInteractionController sender = new SDKInteractionController("Dtm", mediator);
            SDKInteractionController plugin = new SDKInteractionController("Plugin", this, mediator);
            // A module that receives through the plug-in's controller.
            SDKInteractionMultiplexer module = new SDKInteractionMultiplexer("Plugin");
            module.AddModule(plugin);
            // Registration goes both ways: the multiplexer holds the controller, and the
            // controller names the multiplexer as the receiver for Plugin.
            plugin.RegisterReceiver("Plugin", module);
            SdkCompletedAsyncStatus status = new SdkCompletedAsyncStatus();

            sender.SendMessage("Plugin", new GuiNavigationRequest("Setup/Output"), status);
            status.Wait();

            Assert.Equal("Dtm:GuiNavigationRequest:Setup/Output", _received);
            Assert.Equal("opened", status.Result);

            // The controller unregisters with the module's instance id.
            plugin.UnregisterReceiver("Plugin", module);
            _received = null;
            status = new SdkCompletedAsyncStatus();
            // With the receiver unregistered, nothing is registered for Plugin, so ReceiveMessage
            // is never called and the status is already failed without any wait.
            sender.SendMessage("Plugin", new GuiNavigationRequest("Setup/Output"), status);
            Assert.Null(_received);
            Assert.Equal(enumSDKAsyncStatus.SDKAsyncStatusFailed, status.Status);
        }

        [Fact]
        public void LocalizerPicksTheLanguageOrFallsBackToEnglish()
        {
            // The text alternates language code and text after a leading pipe; an unknown code
            // such as "fr" and a null language both fall back to the en entry.
            string text = "|en|Pressure|de|Druck";
            Assert.Equal("Druck", DDLocalizer.Localize(text, "de"));
            Assert.Equal("Pressure", DDLocalizer.Localize(text, "fr"));
            Assert.Equal("Pressure", DDLocalizer.Localize(text, null));
        }
    }
}
