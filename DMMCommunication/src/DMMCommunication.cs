using DMMCommunication.Command;

namespace DMMCommunication
{
	/// <summary>
	/// Received message delegate.
	/// </summary>
    public delegate void MessageReceiveDelegate(BaseCommand message);
    
	/// <summary>
	/// Nothing in these files takes this delegate type.
	/// </summary>
	public delegate void LogDelegate(string logText, int connectionId);
	
    /// <summary>
	/// Connection state change delegate.
	/// </summary>
    public delegate void ConnectionStateChangeDelegate(ConnectionState newState, int connectionId);

	/// <summary>
	/// Possible connection states.
	/// </summary>
	public enum ConnectionState : int
	{
		Connected,
		Disconnected
	}
}
