namespace TcpCommunication.SDK
{
    /// <summary>
    /// Provides for a mechanism to funnel Tcp Messages through a single common point.
    /// </summary>
    public interface ISendMessage
    {
        /// <summary>
        /// The params array lets callers pass any number of blocks, including none. Each block is a
        /// separate array handed through in the caller's order.
        /// </summary>
        void SendMessageToHost(params byte[][] dataBlocks);
    }
}
