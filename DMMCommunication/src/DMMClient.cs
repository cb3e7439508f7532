using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;

using DMMCommunication.Command;

namespace DMMCommunication
{
    /// <summary>
    /// Client side for boundary layer communication.
    /// </summary>
    public class DMMClient
    {
        private DMMClientServer _client = null;
        private int _connectionId = 0;
        private object _lock = new object();
        private bool _publishConnectionState = false;
        private string _logFileName = null;

        // basic structures for event handling.
        private MessageReceiveDelegate _messageReceivedEvent = null;
        private ConnectionStateChangeDelegate _connectionStateChangedEvent = null;
        
        public event MessageReceiveDelegate MessageReceived
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                _messageReceivedEvent = 
                    (MessageReceiveDelegate)Delegate.Combine(_messageReceivedEvent, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                _messageReceivedEvent = 
                    (MessageReceiveDelegate)Delegate.Remove(_messageReceivedEvent, value);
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

        
        
        public DMMClient(string logFileName)
        {
            _logFileName = logFileName;
        }

        /// <summary>
        /// Establishes the connection to the DMM instance defined in the 
        /// managerServerUri config parameter. If no connection is established
        /// in 2 seconds, this method attempts to start a new DMM instance, using
        /// the path defined in the managerServerLocation config param.
        /// </summary>
        public bool Connect()
        {
            lock (_lock)
            {
                AttachtClient();
                // The first attempt passes 2000000 microseconds to Socket.Poll, so it waits about
                // 2 seconds for the connect to complete before falling back to starting the
                // manager.
                _connectionId = _client.Connect(new Config().ManagerServerUri, 2000000);
                if (_connectionId == 0)
                {
                    // Up to 11 start attempts are made. An attempt where Process.Start throws
                    // skips the connect and the 500 ms sleep, so those attempts can run back to
                    // back.
                    for (int i = 0; i <= 10; ++i)
                    {
                        Config config = new Config();
                        bool started = true;
                        try
                        {
                            System.Diagnostics.Process.Start(config.ManagerServerLocation);
                        }
                        catch
                        {
                            started = false;
                        }
                        if (started)
                        {
                            // A failed Connect shuts down its DMMClientServer and leaves it in
                            // StateShutDown, from which no transition is allowed. A fresh instance
                            // is therefore needed before each retry.
                            DetachClient();
                            AttachtClient();
                            // This retry uses the default 30 second poll timeout, so one attempt
                            // can block for up to 30 s while holding _lock.
                            _connectionId = _client.Connect(new Config().ManagerServerUri);
                            if (_connectionId != 0)
                            {
                                break;
                            }
                            System.Threading.Thread.Sleep(500);
                        }
                    }
                }
            }

            // This runs outside _lock, so a concurrent Connect or ShutDown may already have
            // changed _connectionId or _client by this point.
            bool success = (_connectionId != 0);

            // this has to be done, because a race condition can occur, so if
            // we don't switch _publishStateChange - previous connection can 
            // change "disconnect" state after we switch to "connected" state
            // by concurrent connect.
            _publishConnectionState = true;
            // Connected is published with the id from DMMClientServer, which is never 0 on
            // success. Disconnected is published with 0 when every attempt failed.
            if (success)
            {
                OnConnectionStateChanged(ConnectionState.Connected, _connectionId);
            }
            else
            {
                OnConnectionStateChanged(ConnectionState.Disconnected, _connectionId);
                // DetachClient dereferences _client. It is only reached here after a failed
                // attempt left a non-null client from AttachtClient.
                DetachClient();
            }
            return success;
        }

        /// <summary>
        /// Disconnects the client from the DMM instance.
        /// </summary>
        public void ShutDown()
        {
            lock (_lock)
            {
                if (_client != null)
                {
                    // Clearing the flag before DetachClient suppresses the Disconnected event
                    // raised while the connection closes, so an explicit shutdown is not reported
                    // to subscribers.
                    _publishConnectionState = false;
                    DetachClient();
                }
            }
        }

        /// <summary>
        /// Sends a command to the client's connected DMM instance.
        /// </summary>
        public bool Send(BaseCommand message)
        {
            bool sent = false;
            lock (_lock)
            {
                if (_client != null)
                {
                    // If _connectionId is 0 here, DMMClientServer treats it as a broadcast to
                    // every connection it holds.
                    sent = _client.Send(message, _connectionId);
                }
            }
            return sent;
        }

        /// <summary>
        /// Attaches client to the TCP/IP socket server side and enables
        /// reception of message and connection state events.
        /// </summary>
        private void AttachtClient()
        {
            lock (_lock)
            {
                // This replaces _client without shutting down any previous instance. Callers must
                // detach first, as Connect does before each retry.
                _client = new DMMClientServer(_logFileName);
                _client.ConnectionStateChanged += new ConnectionStateChangeDelegate(OnConnectionStateChanged);
                _client.MessageReceived += new MessageReceiveDelegate(OnMessageReceived);
            }
        }

        /// <summary>
        /// Detaches client from the TCP/IP socket connection. Client should
        /// follow shut down procedure before calling this method.
        /// </summary>
        private void DetachClient()
        {
            lock (_lock)
            {
                _client.ConnectionStateChanged -= new ConnectionStateChangeDelegate(OnConnectionStateChanged);
                _client.MessageReceived -= new MessageReceiveDelegate(OnMessageReceived);
                // Handlers are removed before ShutDown so the closing connection's Disconnected
                // event does not reach this client's subscribers.
                _client.ShutDown();
                _client = null;
            }
        }

        // Direct callers to the service code into the C# event functions.
		private void PublishConnectionStateChange(ConnectionState newState, int connectionId)
		{
			// The delegate is copied to a local first, so a concurrent unsubscribe between the
			// null check and the call cannot turn it into a null invocation.
			ConnectionStateChangeDelegate change = _connectionStateChangedEvent;
			if (change != null)
			{
				change(newState, connectionId);
			}
		}
        
        // Received message callbacks.
        private void OnConnectionStateChanged(ConnectionState newState, int connectionId)
        {
            // Events from the connection thread are dropped unless _publishConnectionState is set.
            // That flag is only true from the end of Connect until ShutDown.
            if (_publishConnectionState)
            {
                PublishConnectionStateChange(newState, connectionId);
            }
        }

        private void OnMessageReceived(BaseCommand message)
        {
            MessageReceiveDelegate received = _messageReceivedEvent;
            if (received != null)
            {
                received(message);
            }
        }
    }
}
