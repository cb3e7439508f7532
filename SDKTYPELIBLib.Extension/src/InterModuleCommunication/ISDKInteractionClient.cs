namespace SDKTYPELIBLib.Extension.InterModuleCommunication
{
    /// <summary>
    /// A simple interface to be notified in C# of messages sent between modules.
    /// </summary>
    public interface ISDKInteractionClient
    {
        /// <summary>
        /// Called when a message is sent from a "related module" and that
        /// this library wishes to receive that message. 
        /// </summary>
        /// <param name="senderModuleId">
        /// The title of the sender module.
        /// </param>
        /// <param name="broadcastMessage">
        /// true if the message was a message to any and all, false if the client was specifically
        /// registered as a receiver of this message.
        /// </param>
        /// <param name="messageName">
        /// The name of the message that was sent.
        /// </param>
        /// <param name="messageData">
        /// Object argument of message.
        /// </param>
        /// <param name="messageStatus">
        /// Status object of the message.
        /// </param>
        /// <returns>
        /// True if the message was handled by the implementer.
        /// </returns>
        bool ReceiveMessage(
            string senderModuleId, 
            bool broadcastMessage,
            string messageName, 
            object messageData,
            ISDKAsyncStatus messageStatus);
    }
}
