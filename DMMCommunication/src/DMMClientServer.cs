/*
 * Turns addresses into TCP sockets and keeps every open one as a DMMConnection in a table, keyed
 * by an integer id. An instance works in one of two ways: it listens and accepts any number of
 * peers on a background thread, or it makes a single outgoing connection. Messages and connection
 * state changes raised by each DMMConnection are passed up through this object's own events, and
 * Send routes a command to one id or to all of them. A private state machine decides which of
 * Listen, Connect and ShutDown may still move the instance forward, and ShutDown is its final
 * state.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Collections;

using DMMCommunication.Command;

namespace DMMCommunication
{
	public class DMMClientServer
	{
		/// <summary>
		/// Legal moves are checked in ChangeState: New may go to Listens or Connected, Connected
		/// may only go to ShutDown, and ShutDown may go nowhere.
		/// </summary>
		private enum ClassState {StateNew, StateListens, StateHasClients, StateConnected, StateShutDown};
		private const char _UriPortSeparator = ':';
        /// <summary>
        /// Id 0 is never handed out by AddConnection, so Send reads it as "all connections" and
        /// Connect returns it to mean failure.
        /// </summary>
        public const int _ConnectionIdBroadCast = 0;
		private const int _JoinThreadTimeOut = 30 * 1000;    // 30s
		/// <summary>
		/// This is in microseconds, the unit Socket.Poll takes, so 30,000,000 waits at most 30 s
		/// for a non-blocking connect to finish.
		/// </summary>
		private const int _SocketPollTimeOut = 30 * 1000 * 1000;   // 30s
		/// <summary>
		/// This is the Winsock error a non-blocking socket reports when an operation has started
		/// but has not completed yet.
		/// </summary>
		private const int _WSAEWOULDBLOCK = 10035;

		private ClassState _classState = ClassState.StateNew;
		private Object _stateAccessLock = new Object();
		private TcpListener _listener = null;
		private Thread _listenThread = null;
		private Object _connectionLock = new Object();
        private Object _sendLock = new Object();
		/// <summary>
		/// Maps each connection id (int) to its DMMConnection. AddConnection and the snapshot in
		/// Send guard it with _connectionLock.
		/// </summary>
		private Hashtable _connections = new Hashtable();
		/// <summary>
		/// Ids only grow, so the first connection gets 1 and a closed id is not reused while this
		/// instance lives.
		/// </summary>
		private int _lastConnectionId = 0;
        private Logger _logger = null;

        private MessageReceiveDelegate _receivedMessageEvent = null;
        private ConnectionStateChangeDelegate _connectionStateChangedEvent = null;

		/// <summary>
		/// Constructor.
		/// </summary>
        public DMMClientServer(string logFileName)
		{
            _logger = new Logger(logFileName);
		}

        /// <summary>
        /// The synchronized accessors lock on this instance, so subscribing and unsubscribing from
        /// different threads cannot lose a handler.
        /// </summary>
        public event MessageReceiveDelegate MessageReceived
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                _receivedMessageEvent = 
                    (MessageReceiveDelegate)Delegate.Combine(_receivedMessageEvent, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                _receivedMessageEvent = 
                    (MessageReceiveDelegate)Delegate.Remove(_receivedMessageEvent, value);
            }
        }

        public event ConnectionStateChangeDelegate ConnectionStateChanged
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                _connectionStateChangedEvent = 
                    (ConnectionStateChangeDelegate)Delegate.Combine(_connectionStateChangedEvent, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                _connectionStateChangedEvent = 
                    (ConnectionStateChangeDelegate)Delegate.Remove(_connectionStateChangedEvent, value);
            }
        }
        #region Properties
        /// <summary>
		/// True unless this client has been shut down.
		/// </summary>
		public bool Running
		{
			get
			{
                bool running = false;
				// This is the loop condition of the accept thread and the gate in Send, so it is
				// read under the state lock.
				lock (_stateAccessLock)
				{
					running = (_classState != ClassState.StateShutDown);
				}
				return running;
			}
		}

		public bool LogEnabled
		{
			get { return _logger.Enabled; }
		}
		#endregion

        #region Public
		/// <summary>
        /// Put this client in the accept mode for client connections.
        /// </summary>
        public bool Listen(string address)
		{
			bool success = false;
			IPEndPoint ipEndpoint = ParseAddress(address);
			// Listening is refused if the address does not parse or if the instance has already
			// listened, connected or shut down.
			if ((ipEndpoint != null) && ChangeState(ClassState.StateListens))
			{
				try
				{
					_listener = new TcpListener(ipEndpoint);
                    success = true;
				}
				catch
				{
					success = false;
				}
				if (success)
				{
					try
					{
						_listener.Start();
					}
					catch
					{
						success = false;
					}
				}
				if (success)
				{
					_listenThread = new Thread(new ThreadStart(ListenToSocketThread));
					_listenThread.Start();
				}
				else
				{
					// Any failure to create or start the listener moves Listens to ShutDown, so
					// this instance cannot be reused.
					ChangeState(ClassState.StateShutDown);
				}
			}
			return success;
		}

		/// <summary>
		/// Connect this client to the specified client.
		/// </summary>
		/// <return> A non zero connection ID if connection is successful, otherwise 0.</return>
		public int Connect(string address)
		{
			return Connect(address, _SocketPollTimeOut);
		}

		/// <summary>
		/// A second Connect fails because Connected cannot move to Connected again, and that
		/// failure also shuts the instance down, so each outgoing connection needs a new instance.
		/// </summary>
		public int Connect(string address, int socketPollTimeOut)
		{
			int connectionId = 0;
			Socket socket = null;
			IPEndPoint ipe = ParseAddress(address);
			// A port-only address gives an endpoint with IPAddress.Any, which is good for
			// listening but has no peer to reach, so it is rejected here.
			if ((ipe != null) && (ipe.Address != IPAddress.Any) && ChangeState(ClassState.StateConnected))
			{
				socket = new System.Net.Sockets.Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
				try
				{
					// With the socket non-blocking, Connect returns at once or throws would-block,
					// and the Poll below puts a bound on the wait. The socket stays non-blocking
					// afterwards, which is why DMMConnection retries sends on the same error.
					socket.Blocking = false;
					socket.Connect(ipe);
				}
				catch (SocketException se)
				{
					// Any other socket error means the connect failed outright. If Connect returns
					// without throwing, the socket is kept as already connected.
					if (se.ErrorCode != _WSAEWOULDBLOCK)
					{
						socket.Close();
						socket = null;
					}
					// A refused connect also makes the socket writable on some platforms; its error
					// option tells it apart from a completed one.
					else if ((socket.Poll(socketPollTimeOut, SelectMode.SelectWrite) == false)
						|| ((int)socket.GetSocketOption(SocketOptionLevel.Socket, SocketOptionName.Error) != 0))
					{
						socket.Close();
						socket = null;
					}
				}
			}
			// A bad address, a refused state change or a failed connect all end here with socket
			// null and an id of 0.
			if (socket == null)
			{
                // something went wrong. Shut down this client
				ShutDown();
			}
			else
			{
                // add new connection
				connectionId = AddConnection(socket);
			}
			return connectionId;
		}

		/// <summary>
		/// Shut down client thread, shuts off all open sockets and listings.
		/// </summary>
		public void ShutDown()
		{
			// The result is ignored, so the teardown below runs whether or not the transition was
			// accepted.
			ChangeState(ClassState.StateShutDown);
			if (_listener != null)
			{
				_listener.Stop();
				_listener = null;
			}
			// A Hashtable cannot be changed while it is being enumerated, so each pass takes just
			// one key, breaks out, and then removes that entry.
			while (_connections.Count > 0)
			{
				int id = 0;
				foreach (int connectionId in _connections.Keys)
				{
					id = connectionId;
					break;
				}
                DMMConnection connection = (_connections[id] as DMMConnection);
                if (connection != null)
                {                    
                    // Handlers are removed around connection.ShutDown in this order: the message
                    // handler goes first so no command is passed up during teardown, and the state
                    // handler stays until afterwards so the connection's Disconnected event still
                    // reaches this object's subscribers.
                    connection.MessageReceived -= new MessageReceiveDelegate(OnMessageReceived);
                    connection.ShutDown();
                    connection.ConnectionStateChanged -= new ConnectionStateChangeDelegate(OnConnectionStateChanged);
                }
				_connections.Remove(id);
			}
			if (_listenThread != null)
			{
				// Stopping the listener above makes AcceptSocket throw, which lets the accept loop
				// see Running false and end. The join waits at most 30 s.
				bool joined = _listenThread.Join(_JoinThreadTimeOut);		// wait or timeout.
				_listenThread = null;
			}
            _logger.Close();
		}

        /// <summary>
        /// Sends new message to the specified connection (if exists).
        /// </summary>
        public bool Send(BaseCommand message, int connectionId)
        {
            bool sent = false;
            ArrayList snapshot;
            lock (_connectionLock)
            {
                // Broadcasting walks over this copy, so a peer accepted or removed at the same
                // time does not break the enumeration.
                snapshot = new ArrayList(_connections.Values);
            }
            lock (_sendLock)
            {
                if (Running == true)
                {
                    // A broadcast is attempted on every connection. The result is true only if
                    // each send succeeds, and it is also true when there are no connections. For
                    // example, with three connections where the second fails, the third is still
                    // sent and the result is false.
                    if (connectionId == _ConnectionIdBroadCast)
                    {
                        sent = true;
                        foreach (DMMConnection connection in snapshot)
                        {
                            if (connection != null)
                            {
                                bool connectionSuccess = connection.Send(message);
                                sent = (sent == false ? false : connectionSuccess);
                            }
                        }
                    }
                    else if (_connections.Contains(connectionId))
                    {
                        // A specific id is looked up in the live table. An unknown id, or a call
                        // after shutdown, returns false.
                        DMMConnection connection = _connections[connectionId] as DMMConnection;
                        if (connection != null)
                        {
                            sent = connection.Send(message);
                        }
                    }
                }
            }
            return sent;
        }
        #endregion

        #region Private
        /// <summary>
		/// Add a new TCP/IP connection.
		/// </summary>
        /// <returns>connectionId</returns>
        private int AddConnection(Socket socket)
		{
			int connectionId = 0;
            lock (_connectionLock)
            {
                // Incrementing under the lock keeps ids unique when the accept thread and Connect
                // add connections at the same time.
                connectionId = _lastConnectionId = _lastConnectionId + 1;
                
                // create new connection.
                DMMConnection connection = new DMMConnection(socket, connectionId, _logger);

                // add connection to our connection table.
                _connections.Add(connectionId, connection);

                // Register an event delegate.
                connection.MessageReceived += new MessageReceiveDelegate(OnMessageReceived);
                // Handlers are attached before the Connected notice and before StartReceive, so no
                // data that arrives early can be delivered with no subscriber listening.
                connection.ConnectionStateChanged += new ConnectionStateChangeDelegate(OnConnectionStateChanged);

                // Notify of connection event.
                OnConnectionStateChanged(ConnectionState.Connected, connectionId);

                // Start the connection.
                connection.StartReceive();
            }

            return connectionId;
		}

		/// <summary>
		/// Thread procedure for the Listen thread. Accepts new TCP/IP clients.
		/// </summary>
		private void ListenToSocketThread()
		{
			while (Running == true)
			{
				try
				{
					Socket socket = _listener.AcceptSocket();
					// This turns off Nagle batching, so short framed messages go out at once.
					socket.SetSocketOption(SocketOptionLevel.Tcp, SocketOptionName.NoDelay, 1);
					lock (_connectionLock)
					{
						if (socket.Connected)
						{
							AddConnection(socket);
						}
					}
				}
				catch (Exception e)
				{
					// After ShutDown, the exception thrown by the stopped listener is expected and
					// is not logged.
					if (Running == true)
					{
                        Log("While running in ListenToSocketThread() got: " + e.ToString());
					}
				}
			}
		}

		/// <summary>
		/// Changes the ClientServer state.
		/// </summary>
		/// <returns>True if state change is allowed; otherwise false.</returns>
		private bool ChangeState(ClassState newState)
		{
			bool allowed = false;					// default;
			lock (_stateAccessLock)
			{
				// For example, a fresh instance that calls Listen moves New to Listens. If it then
				// calls Connect, that fails, because Listens allows only HasClients or ShutDown.
				switch (_classState)
				{
					case ClassState.StateNew:
						allowed = ((newState == ClassState.StateListens) || (newState == ClassState.StateConnected));
						break;
					case ClassState.StateListens:
						allowed = ((newState == ClassState.StateHasClients) || (newState == ClassState.StateShutDown));
						break;
					case ClassState.StateHasClients:
						allowed = ((newState == ClassState.StateListens) || (newState == ClassState.StateShutDown));
						break;
					case ClassState.StateConnected:
						allowed = (newState == ClassState.StateShutDown);
						break;
					case ClassState.StateShutDown:
						allowed = false;						// can't transition from ShutDown
						break;
				}
					// If state is legal perfom state transition
				if (allowed)
				{
					_classState = newState;
				}
			}
			return allowed;
		}

		/// <summary>
		/// Parses an address string of the form a:b where a is either an IP address or a host
		/// name and b is an IP port number. String is converted into an IPEndpoint
		/// </summary>
		private IPEndPoint ParseAddress(string ipv4Address)
		{
			IPEndPoint ipEndpoint = null;
			// A separator at index 0, as in ":5000", falls to the port-only branch, where the
			// conversion throws and null is returned.
			if ((ipv4Address != null) && (ipv4Address.IndexOf(_UriPortSeparator) > 0))
			{
				// Only "host:port" is accepted. More than one colon, as in an IPv6 literal, leaves
				// the endpoint null. The host goes through DNS and only its first address is used,
				// and a port above 65535 or one that is not a number throws and gives null.
				string[] components = ipv4Address.Split(_UriPortSeparator);
				if (components.Length == 2)
				{
					try
					{
						IPHostEntry iphostEntry = Dns.Resolve(components[0]);
						if (iphostEntry.AddressList.Length > 0)
						{
							ipEndpoint = new IPEndPoint(iphostEntry.AddressList[0], Convert.ToUInt16(components[1]));
						}
					}
					catch
					{
						ipEndpoint = null;
					}
				}
			}
			else
			{
				try
				{
					// For example, "5000" becomes IPAddress.Any on port 5000, which suits Listen
					// but is refused by Connect.
					ipEndpoint = new IPEndPoint(IPAddress.Any, Convert.ToUInt16(ipv4Address));
				}
				catch
				{
					ipEndpoint = null;
				}
			}

			return ipEndpoint;
		}

        #region Event processing
        
        private void OnMessageReceived(BaseCommand message)
        {
            // The delegate is copied to a local first, so a handler removed on another thread
            // between the null check and the call cannot cause a null call.
            MessageReceiveDelegate received = _receivedMessageEvent;
            if (received != null)
            {
                received(message);
            }
        }
        
        private void OnConnectionStateChanged(ConnectionState change, int connectionId)
        {
            // This is the same local-copy pattern. It passes up both Connected notices from
            // AddConnection and Disconnected notices from the connections.
            ConnectionStateChangeDelegate connectionState = _connectionStateChangedEvent;
            if (connectionState != null)
            {
                connectionState(change, connectionId);
            }
        }
        #endregion
        #endregion

        #region Diagnostic
        /// <summary>
		/// Log the input text.
		/// </summary>
        public void Log(string logText)
		{
			// Logger.Enabled turns false after Close or after a write failure, so logging stops
			// quietly once either has happened.
			if (_logger.Enabled)
			{
				_logger.Log(logText);
			}
        }
        #endregion
    }
}
