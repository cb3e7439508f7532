/*
 * Logging sink whose Enabled flag callers check before composing text.
 */
namespace TcpCommunication
{
    public interface ILogger
    {
        bool Enabled { get; }
        void Log(string text);
    }
}
