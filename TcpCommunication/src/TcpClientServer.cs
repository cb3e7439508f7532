/*
 * Manages TCP endpoints in one of two roles, never both, as enforced by a small state machine. In
 * the first role it listens on a loopback port and accepts peers on a background thread. In the
 * second it opens one outgoing connection. Each accepted or connected socket is wrapped in a
 * TcpCommunication, stored under a fresh integer id, and its received messages and state changes
 * are forwarded through this class's events. Sends go to one id or, with id 0, to every
 * connection. ShutDown is one-way: afterwards the instance can neither listen nor connect again.
 */
using System;
using System.Collections;
using System.Net.Sockets;
using System.Net;
using System.Threading;

namespace TcpCommunication
{

public class TcpClientServer
{
	#region enums
	/// <summary>
	/// Lifecycle driven by ChangeState; StateShutDown is terminal and no transition leaves it.
	/// </summary>
	private enum ClassState
	{
		StateNew,
		StateListens,
		StateHasClients,
		StateConnected,
		StateShutDown
	}
	public enum ConnectionState
	{
		Connected,
		Disconnected
	}
	#endregion

	#region consts
	private const char	_UriPortSeparator = ':';
	public  const int	_ConnectionIdBroadCast = 0;					//broadcast this message to all nodes
	private const int	_JoinThreadTimeOut = 30000;					//30 sec
	private const int	_SocketPollTimeOut = 30000000;				//30 sec in microseconds
	/// <summary>
	/// Error code a non-blocking connect reports while still in progress; Connect then polls
	/// instead of failing.
	/// </summary>
	private const int	_WSAEWOULDBLOCK = 10035;
	#endregion

	#region eventHandlers
	public delegate void DelOnMessageReceive(byte[] message);
	public event DelOnMessageReceive MessageReceived;
	public delegate void DelOnConnectionStateChange(ConnectionState newState, int connectionId);
	public event DelOnConnectionStateChange ConnectionStateChanged;
	public delegate void DelOnLog(string logText);
	public event DelOnLog OnLog;
	#endregion

	private string[]			_assemblyResolverPaths;
	private ClassState			_classState	= ClassState.StateNew;
	/// <summary>
	/// Guards _classState; Monitor locks are reentrant, so ShutDown can hold it while calling
	/// ChangeState, which takes it again.
	/// </summary>
	private object				_stateAccessLock = new object();

	private TcpListener			_listener = null;
	private Thread				_listenThread = null;

	/// <summary>
	/// Guards _connections and _lastConnectionId; Send holds it for the whole socket write, so a
	/// slow connection delays other sends and new registrations.
	/// </summary>
	private object				_connectionLock = new object();
	/// <summary>
	/// Maps an int connection id to its TcpCommunication.
	/// </summary>
	private Hashtable			_connections = new Hashtable();
	/// <summary>
	/// Pre-incremented in AddConnection, so the first id is 1 and 0 stays free for
	/// _ConnectionIdBroadCast.
	/// </summary>
	private int					_lastConnectionId = 0;
	private ILogger				_logger = null;

	public TcpClientServer(string[] assemblyResolverPath, ILogger logger)
	{
		_assemblyResolverPaths = assemblyResolverPath;
		_logger = logger;
	}


	/// <summary>
	/// True in every state but StateShutDown, including StateNew before Listen or Connect; the
	/// accept loop exits once it turns false.
	/// </summary>
	public bool Running
	{ 
		get 
		{
			bool ret;
			lock (_stateAccessLock)
			{
				ret = (_classState != ClassState.StateShutDown);
			}
			return ret;
		}
	}


    #region ListenerInterface
	/// <summary>
	/// Binds to the loopback address with port 0, so the system picks a free port, and returns the
	/// resulting "address:port" text. Returns null if the state machine refuses, for example when
	/// already listening, connected or shut down. A failure to create or start the listener moves
	/// the instance to StateShutDown for good. The accept thread starts only after Start succeeds,
	/// because it calls AcceptSocket on _listener.
	/// </summary>
	public string Listen()
	{
		string listenAddress = null;

		bool fOk = false;
		IPEndPoint endpoint = new IPEndPoint(IPAddress.Loopback, 0);

		if ((endpoint != null) && (ChangeState(ClassState.StateListens)))
		{
			try
			{
				_listener = new TcpListener(endpoint);
				fOk = true;
			}
			catch
			{
				fOk = false;
			}
			
			if (fOk)
			{
				try
				{
					_listener.Start();
				}
				catch
				{
					fOk = false;
				}
			}

			if (fOk)
			{
				_listenThread = new Thread(new ThreadStart(ListenToSocketThread));
				_listenThread.Start();

				listenAddress = _listener.LocalEndpoint.ToString();
			}
			else
			{
				ChangeState(ClassState.StateShutDown);
			}
		}

		return listenAddress;
	}

    /// <summary>
    /// Empty until Listen has created the listener, and again after ShutDown clears it.
    /// </summary>
    public string ListenAddress
    {
        get
        {
            string result = String.Empty;
            if (null != _listener)
            {
               result = _listener.LocalEndpoint.ToString();
            }

            return result;
        }
    }
	#endregion

    #region ConnectionInterface
	/// <summary>
	/// Expects "host:port"; a bare port parses to IPAddress.Any and is refused here. Any failure,
	/// including a refused state change, calls ShutDown and returns 0. Example: calling Connect on
	/// a listening instance asks for StateConnected, which StateListens does not allow, so the
	/// whole instance shuts down. On success returns the new connection id, 1 or higher.
	/// </summary>
	public int Connect(string address)
	{
		int connectionId = 0;

		Socket connectingSocket = null;
		IPEndPoint endpoint = ParseAddress(address);

		if ((endpoint != null) && (endpoint.Address != IPAddress.Any) && ChangeState(ClassState.StateConnected))
		{
			connectingSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);

			try
			{
				// The socket stays non-blocking afterwards; TcpCommunication.Send copes with
				// would-block by sleeping and retrying.
				connectingSocket.Blocking = false;
				connectingSocket.Connect(endpoint);
			}
			catch (SocketException ex)
			{
				if (ex.ErrorCode != _WSAEWOULDBLOCK)
				{
					connectingSocket.Close();
					connectingSocket = null;
				}
				else
				{
					// Becoming writable within _SocketPollTimeOut means the pending connect
					// completed; otherwise the socket is closed and dropped.
					if (!connectingSocket.Poll(_SocketPollTimeOut, SelectMode.SelectWrite))
					{
						connectingSocket.Close();
						connectingSocket = null;
					}
				}
			}
		}

		if (connectingSocket == null)
		{
			ShutDown();
		}
		else
		{    
			connectionId =  AddConnection(connectingSocket);
		}

		return connectionId;
	}

	/// <summary>
	/// Only the first call does the work, because ChangeState refuses a second move into
	/// StateShutDown; later calls only log.
	/// </summary>
	public void ShutDown()
	{
        _logger.Log("Start ShutDown");
		bool fNeedShutDown = false;
		lock (_stateAccessLock)
		{
			fNeedShutDown = ChangeState(ClassState.StateShutDown);
		}

		if (fNeedShutDown)
		{ 
			if(_listener != null)
			{
				// Stopping the listener makes the blocking AcceptSocket in ListenToSocketThread
				// throw, which lets that loop retest Running and exit.
				_listener.Stop();
				_listener = null;
			}

			lock (_connectionLock)
			{
				foreach (TcpCommunication connection in _connections.Values)
				{
					if (connection != null)
					{
						// MessageReceived is detached first so nothing more is forwarded, but
						// ConnectionStateChanged stays attached across connection.ShutDown so the
						// owner still gets each connection's Disconnected event.
						connection.MessageReceived -= new DelOnMessageReceive(OnMessageReceived);
						connection.ShutDown();
						connection.ConnectionStateChanged -= new DelOnConnectionStateChange(OnConnectionStateChanged);
					}
					
				}
				_connections.Clear();
			}

			if (_listenThread != null)
			{
				// Waits at most _JoinThreadTimeOut (30 s) for the accept thread to leave its loop.
				bool fSuccess = _listenThread.Join(_JoinThreadTimeOut);
				_listenThread = null;
			}
		}
        _logger.Log("End ShutDown");
	}

	/// <summary>
	/// Id 0 broadcasts and returns true only if every connection's send succeeded. Any other id
	/// must be registered; an unknown id returns false, and so does any call after ShutDown.
	/// Exceptions from a connection become false, and a failed TcpCommunication.Send shuts that
	/// connection down by itself.
	/// </summary>
	public bool Send(int connectionId, params byte[][] dataBlocks)
	{
		bool result = false;

		lock (_connectionLock)
		{
			if (Running)
			{
				if (connectionId == _ConnectionIdBroadCast)
				{ 
					result = true;
					foreach (TcpCommunication connection in _connections.Values)
					{
						try
						{
							if (!connection.Send(dataBlocks))
							{
								result = false;
							}
						}
						catch (Exception) {result = false;}
					}
				}
				else
				{
					if (_connections.Contains(connectionId))
					{
						TcpCommunication connection = _connections[connectionId] as TcpCommunication;
						if (connection != null)
						{
							try
							{
								result = connection.Send(dataBlocks);
							}
							catch (Exception){result = false;}
						}
					}
				}
			}
		}
		return result;
	}
    #endregion

    #region connections
    /// <summary>
    /// Handlers are attached and Connected is raised before StartReceive, so the owner learns the
    /// id before any message from that connection can be delivered. The accept thread calls this
    /// while already holding _connectionLock, which works because Monitor locks are reentrant.
    /// </summary>
    private int AddConnection(Socket socket)
	{
		int connectionId = 0;
		lock (_connectionLock)
		{
			connectionId = ++_lastConnectionId;
			TcpCommunication connection = new TcpCommunication(socket, connectionId, _logger);
			_connections.Add(connectionId, connection);
			connection.MessageReceived += new DelOnMessageReceive(OnMessageReceived);
			connection.ConnectionStateChanged += new DelOnConnectionStateChange(OnConnectionStateChanged);
			OnConnectionStateChanged(ConnectionState.Connected, connectionId);
			connection.StartReceive();
		}

		return connectionId;
	}
	#endregion

	#region listener
	/// <summary>
	/// Runs on _listenThread: blocks in AcceptSocket, turns on NoDelay (disabling Nagle's
	/// algorithm) for each new socket and registers it. Every exception is swallowed, including the
	/// one AcceptSocket throws when ShutDown stops the listener, and the loop simply retests
	/// Running.
	/// </summary>
	private void ListenToSocketThread()
	{
        while (Running)
        {
            try
            {
                Socket incomingSocket = _listener.AcceptSocket();
                incomingSocket.SetSocketOption(SocketOptionLevel.Tcp, SocketOptionName.NoDelay, 1);

                lock (_connectionLock)
                {
                    if (incomingSocket.Connected)
                    {
                        AddConnection(incomingSocket);
                    }
                }
            }
            catch (Exception )
            {
            }
        }
	}
	#endregion

	#region statemachine
	/// <summary>
	/// Applies the transition table below under _stateAccessLock and returns whether the move
	/// happened; a refused move leaves _classState unchanged.
	/// </summary>
	private bool ChangeState(ClassState newState)
	{
		bool fNewStateAccepted = false;

		lock (_stateAccessLock)
		{
			switch (_classState)
			{
				case ClassState.StateNew:
					fNewStateAccepted =	(newState == ClassState.StateListens) ||
								 		(newState == ClassState.StateConnected) ||
								 		(newState == ClassState.StateShutDown);
					break;
				case ClassState.StateListens:
					fNewStateAccepted =	(newState == ClassState.StateHasClients) ||
								 		(newState == ClassState.StateShutDown);
					break;
				case ClassState.StateHasClients:
					fNewStateAccepted =	(newState == ClassState.StateListens) ||
								 		(newState == ClassState.StateShutDown);
					break;
				case ClassState.StateConnected:
					fNewStateAccepted =	(newState == ClassState.StateShutDown);
					break;
				default:
					fNewStateAccepted = false;
					break;
			}

			if (fNewStateAccepted)
			{ 
				_classState = newState;
			}
		}

		return fNewStateAccepted;
	}
	#endregion

	#region help functions
	/// <summary>
	/// Text with a colon after its first character must split into exactly two parts: the host is
	/// resolved with Dns.Resolve and its first address is used. Other text is read as a bare port
	/// paired with IPAddress.Any. An unresolvable host or a port outside 0 to 65535 gives null.
	/// Example: "localhost:5000" splits into "localhost" and "5000".
	/// </summary>
	private IPEndPoint ParseAddress(string ipv4Address)
	{

		IPEndPoint endpoint = null;

		if ((ipv4Address != null) && (ipv4Address.IndexOf(_UriPortSeparator) > 0))
		{ 
			string[] addressAndPort = ipv4Address.Split(_UriPortSeparator);
			if (addressAndPort.Length == 2)
			{
				try
				{
					IPHostEntry hostEntry = Dns.Resolve(addressAndPort[0]);
					if (hostEntry.AddressList.Length > 0)
					{ 
						endpoint = new IPEndPoint(hostEntry.AddressList[0], Convert.ToUInt16(addressAndPort[1]));
					}
				}
				catch {endpoint = null;}
			}
		}
		else
		{
			try
			{
				endpoint = new IPEndPoint(IPAddress.Any, Convert.ToUInt16(ipv4Address));
			}
			catch {endpoint = null;}
		}

		return endpoint;
	}
	#endregion

	#region public changedstate eventhandlers
	/// <summary>
	/// Each raiser copies its event to a local first, so a handler removed on another thread
	/// between the null check and the call cannot cause a null invocation.
	/// </summary>
	private void OnMessageReceived(byte[] message)
	{
		DelOnMessageReceive messageReceivedControl = MessageReceived;
		if (messageReceivedControl != null)
		{
			messageReceivedControl(message);
		}
	}
	private void OnConnectionStateChanged(ConnectionState change, int connectionId)
	{
		DelOnConnectionStateChange connectionStateChangedControl = ConnectionStateChanged;
		if (connectionStateChangedControl != null)
		{
			connectionStateChangedControl(change, connectionId);
		}
	}
    private void DoLog(string logText)
    {
        DelOnLog delOnLog = OnLog;
        if (delOnLog != null)
        {
            delOnLog(logText);
        }
    }
	#endregion
}
}
