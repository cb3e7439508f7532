/*
 * Runs the device driver manager server: it listens for connections, turns each connection event
 * and received message into a queued command, and handles the commands one at a time through a
 * state machine that loads one device driver at a time. A load request is answered either by
 * starting a new host process or by reusing a running host that is under the configured limits.
 * The request then waits for the host to report back, for the driver instance to start, and for
 * the client to confirm. The connection table maps each connection id to an unassigned marker, a
 * client proxy or a host process, and it drives the Idle/Busy usage event. The shared state
 * (current state, the proxy being started and the queues) is only touched by the single
 * command-running loop, apart from the queues, which have their own lock.
 */
using System;
using System.Collections;
using System.Net.Sockets;
using System.Windows.Forms;
using System.Text;
using DMMCommunication;
using DMMCommunication.Command;
using System.Threading;

namespace DeviceModelManager
{
	public partial class Server
	{
        /// <summary>
        /// Progress of the one load request being handled; ChangeBindState lists the allowed moves
        /// between these values.
        /// </summary>
        public enum BindState 
        {
            Idle = 0,           // not bound to anything <-
            StartProcess,       // started process, startup of process in progress ->
            StartDdInstance,    // host process wants to start a dd instance, waiting for reply from dd host ->
            Connect,            // host is up and running, has dd instance, instance wants to connect back to host 
            ShutDown
        }

        /// <summary>
        /// Log file name handed to the communication server when it is created in Start.
        /// </summary>
        private const string _LogFileName = "DmmServerLog.txt";

		/// <summary>
		/// Controls which handler runs each command, and NextCommand takes a waiting load request
		/// only while this is Idle.
		/// </summary>
		private BindState _bindState = BindState.Idle;
		private DMMClientServer _dmmServer = null;
		/// <summary>
		/// Keyed by connection id. The value is an UnassignedConnection after connect, a DDProxy
		/// once that connection asks for a driver, or a DDHostProcess once a host reports that it
		/// started. Empty versus non-empty decides the usage event.
		/// </summary>
		private Hashtable _connections = new Hashtable();
        /// <summary>
        /// Load requests that are held here until the state machine is back in Idle, so that loads
        /// never overlap.
        /// </summary>
        private Queue _waitingLoadDeviceDriverCommands = new Queue();
        /// <summary>
        /// Every command other than a load request, in order of arrival; these are always taken
        /// before waiting loads.
        /// </summary>
        private Queue _commands = new Queue();
		/// <summary>
		/// Proxy of the load in progress. It is set in StartDeviceDriver and cleared on every path
		/// that returns to Idle.
		/// </summary>
		private DDProxy _startingProxy = null;
        /// <summary>
        /// Guards both queues, because AddCommand can be called from the communication server's
        /// event threads.
        /// </summary>
        private Object _commandLock = new Object();
        private DDCatalog _catalog = new DDCatalog();
        /// <summary>
        /// Incremented before use, so the first process id handed out is 1.
        /// </summary>
        private int _lastProcessId = 0;
        private int _lastDDhostId = 100; // start here to to distinguish from internal IDs that range 0 < id < 100

        // State machine locking
        private AutoResetEvent _executeCommandLock = new AutoResetEvent(true);
        /// <summary>
        /// True while some thread is inside ExecuteCommandFSM. It is read and written only between
        /// WaitOne and Set on _executeCommandLock, which starts signalled and so acts as a mutex.
        /// </summary>
        private bool _executeCommand = false;
        /// <summary>
        /// Supplies the drivers directory and the host limits used by FindAvailableHost.
        /// </summary>
        private Config _config = null;

        public Server()
        {
            _config = new Config(); // read current values
            // The catalogue is filled once here from the configured directory, so drivers added
            // later are not seen until a new Server is built.
            _catalog.AddDirectoryToCatalog(_config.DriversDirectory);
        }

        /// <summary>
        /// Returns true when listening succeeded. On failure the server is stopped,
        /// ServerTerminated is raised and false is returned.
        /// </summary>
        public bool Start()
		{
            bool result = false;
            // Tears down any communication server left from an earlier Start before a new one is
            // created.
            Stop();
            OnServerUsageChange(ServerUsage.Idle);
            _dmmServer = new DMMClientServer(_LogFileName);
            _dmmServer.ConnectionStateChanged += ServerConnectionStateChanged;
            _dmmServer.MessageReceived += ServerMessageReceived;
            // The listening address comes from the communication library's own configuration
            // object, not from _config.
            if (_dmmServer.Listen(new DMMCommunication.Config().ManagerServerUri))
            {
                result = true;
            }
            else
            {
                Stop();
                OnServerTerminated();
            }
            return result;
		}
		/// <summary>
		/// The handlers are removed before ShutDown, so connection or message events raised by the
		/// shutdown no longer reach the command queue.
		/// </summary>
		public void Stop()
		{
            if (_dmmServer != null)
            {
                _dmmServer.ConnectionStateChanged -= ServerConnectionStateChanged;
                _dmmServer.MessageReceived -= ServerMessageReceived;
                _dmmServer.ShutDown();
            }
		}

        internal DDCatalog DeviceDriverCatalog { get { return _catalog; } }

        #region Events
        public delegate void ServerUsageChangeDelegate(ServerUsage state);

        public enum ServerUsage
        {
            Idle = 0,
            Busy = 1
        }
        public event ServerUsageChangeDelegate ServerUsageChange;

        public event EventHandler ServerTerminated;

        /// <summary>
        /// The event is raised with a fresh object as sender and empty arguments; with no
        /// subscribers nothing happens.
        /// </summary>
        void OnServerTerminated()
        {
            if (ServerTerminated != null)
            {
                ServerTerminated(new object(), EventArgs.Empty);
            }
        }

        void OnServerUsageChange(ServerUsage state)
        {
            if (ServerUsageChange != null)
            {
                ServerUsageChange(state);
            }
        }
        #endregion

        /// <summary>
        /// Connection changes become commands so that they are ordered with received messages and
        /// run by the same loop. Any other state is ignored.
        /// </summary>
        void ServerConnectionStateChanged(ConnectionState newState, int connectionId)
        {
            Log("ServerConnectionStateChanged(" + newState + ", "+ connectionId + ")");
            switch (newState)
            {
                case ConnectionState.Connected:
                    AddCommand(new CommunicationConnect(connectionId));
                    break;
                case ConnectionState.Disconnected:
                    AddCommand(new CommunicationDisconnect(connectionId));
                    break;
                default:
                    return;
            }
        }

        /// <summary>
        /// Null messages are dropped before they are logged or queued.
        /// </summary>
        void ServerMessageReceived(BaseCommand command)
        {
            if (command == null)
            {
                return;
            }

            Log("ServerMessageReceived(" + command.ToString() + ", " + command.ConnectionId + ")");
            AddCommand(command);
        }

        /// <summary>
        /// Dereferences _dmmServer, so it must only run after Start has created the server.
        /// </summary>
        void Log(string logText)
        {
            if (_dmmServer.LogEnabled)
            {
                _dmmServer.Log(logText);
            }
        }

        /// <summary>
        /// Returns the stored object, or null for an unknown id (the Hashtable indexer gives null
        /// for a missing key). Idle is reported only when this removal empties the table. Example:
        /// with one entry the count goes from 1 to 0 and Idle fires; an unknown id changes nothing
        /// and fires nothing.
        /// </summary>
        object RemoveConnection(int connectionId)
        {
            object result = _connections[connectionId];
            bool connectionsWereEmpty = _connections.Count == 0;
            if (_connections.ContainsKey(connectionId))
            {
                _connections.Remove(connectionId);
                if (_connections.Count == 0)
                {
                    if (connectionsWereEmpty == false)
                    {
                        OnServerUsageChange(ServerUsage.Idle);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Queues the command under the lock and then tries to run the queue on the calling thread.
        /// </summary>
        private void AddCommand(BaseCommand command)
        {
            lock (_commandLock)
            {
                // Load requests are split off so that NextCommand can hold them back while a load
                // is in progress.
                if (command is LoadDeviceDriver)
                {
                    _waitingLoadDeviceDriverCommands.Enqueue(command);
                }
                else
                {
                    _commands.Enqueue(command);
                }
            }
            ExecuteCommands();
        }

        /// <summary>
        /// Returns null when nothing can run now. Example: the state is StartProcess, _commands is
        /// empty and two loads wait, so null is returned and both loads stay queued until the state
        /// is Idle again.
        /// </summary>
        private BaseCommand NextCommand()
        {
            BaseCommand result = null;

            lock (_commandLock)
            {
                // received commands have priority
                if (_commands.Count > 0)
                {
                    result = (BaseCommand)_commands.Dequeue();
                }
                else if (_bindState == BindState.Idle && _waitingLoadDeviceDriverCommands.Count > 0)
                {
                    result = (BaseCommand)_waitingLoadDeviceDriverCommands.Dequeue();
                }
            }
            return result;
        }

        /// <summary>
        /// Only one thread runs commands at a time. A caller that finds _executeCommand set leaves
        /// at once; its command stays queued, and the running thread picks it up because that
        /// thread keeps calling NextCommand until it returns null.
        /// </summary>
        private void ExecuteCommands()
        {
            BaseCommand command = null;
            bool executing = true;
            while (executing)
            {
                _executeCommandLock.WaitOne();
                {
                    // The check of the flag and its setting happen under the same lock, so two
                    // threads cannot both become the runner.
                    if (_executeCommand)
                    {
                        executing = false;
                    }
                    else
                    {
                        command = NextCommand();
                        if (command == null)
                        {
                            executing = false;
                        }
                        else
                        {
                            _executeCommand = true;
                        }
                    }
                }
                // The lock is released before the command runs, so other threads can still queue
                // commands while a long handler runs.
                _executeCommandLock.Set();
                if (executing)
                {
                    ExecuteCommandFSM(command);
                    // The flag is cleared under the lock, and then the loop asks for the next
                    // command. A command queued by a thread that left early is therefore not
                    // stranded.
                    _executeCommandLock.WaitOne();
                    _executeCommand = false;
                    _executeCommandLock.Set();
                }
            }
        }

		/// <summary>
		/// Drops commands from connections that are not in the table. CommunicationConnect is let
		/// through because it creates the entry, and DeviceDriverFinished is let through because
		/// its handlers look up the host themselves and log a miss. Commands in states without a
		/// handler are dropped.
		/// </summary>
		private void ExecuteCommandFSM(BaseCommand command)
		{
            string logStr;
            if (!((command is CommunicationConnect) || (command is DeviceDriverFinished) || _connections.ContainsKey(command.ConnectionId)))
            {
                logStr = "Received command " + command.GetType().ToString() + " for unknown connection: " + command.ConnectionId;
                Log(logStr);
                return;
            }

            // The log text is only built when logging is on.
            if (_dmmServer.LogEnabled)
            {
                StringBuilder sBuilder = new StringBuilder();
                sBuilder.Append("ExecuteCommandFSM state(");
                sBuilder.Append(_bindState.ToString());
                sBuilder.Append(") connection(");
                sBuilder.Append(command.ConnectionId.ToString());
                sBuilder.Append(") command(");
                sBuilder.Append(command.GetType().ToString());
                sBuilder.Append(")");
                Log(sBuilder.ToString());
            }

            switch (_bindState)
            {
                case BindState.Idle:
                    ExecuteCommandInStateIdle(command);
                    break;
                case BindState.StartProcess:
                    ExecuteCommandInStateStartProcess(command);
                    break;
                case BindState.StartDdInstance:
                    ExecuteCommandInStateStartDdInstance(command);
                    break;
                case BindState.Connect:
                    ExecuteCommandInStateConnect(command);
                    break;
                default:
                    break;
            }
		}

        /// <summary>
        /// With no load in progress this handles connects, disconnects, finished instances and the
        /// start of a new load. Anything else goes to UnhandledCommandError.
        /// </summary>
        private void ExecuteCommandInStateIdle(BaseCommand command)
        {
            if (command is CommunicationConnect)
            {
                ExecuteCommandConnect(command);
            }
            else if (command is CommunicationDisconnect)
            {
                ExecuteCommandDisconnect(command);
            }
            else if (command is DeviceDriverFinished)
            {
                 // we come here when we directly control the DDhost process and a DD instance finishes
                DDHostProcess hostProcess = _connections[command.ConnectionId] as DDHostProcess;
                // The lookup with as gives null both for unknown ids and for entries that are not
                // hosts.
                if (hostProcess == null)
                {
                    Log("Host not found in DeviceDriverFinished for connection " + command.ConnectionId.ToString() + "   number of connections= " + _connections.Count);
                    return;
                }
                ShutDownDeviceDriver(hostProcess, ((DeviceDriverFinished)command).DdId);
            }
            else if (command is LoadDeviceDriver)
            {
                StartDeviceDriver((LoadDeviceDriver)command);
            }
            else
            {
                UnhandledCommandError(command);
            }
        }

        /// <summary>
        /// A new host process was launched; this state waits for its HostProcessStarted message.
        /// </summary>
        private void ExecuteCommandInStateStartProcess(BaseCommand command)
        {
            if (command is CommunicationConnect)
            {
                ExecuteCommandConnect(command);
            }
            else if (command is CommunicationDisconnect)
            {
                DDProxy proxy = _connections[command.ConnectionId] as DDProxy;
                // Only the disconnect of the proxy being started abandons the load. The disconnect
                // of any other proxy just removes its entry below.
                if (proxy != null)
                {
                    if (command.ConnectionId == _startingProxy.ConnectionId)
                    {
                        ChangeBindState(BindState.Idle);
                        _startingProxy = null;
                    }
                }
                // Runs after the state reset, so the entry is still in the table for the proxy
                // check above.
                ExecuteCommandDisconnect(command);
            }
            else if (command is DeviceDriverFinished)
            {
                // let's see if a dd shut down after we started the host process
                DDHostProcess hostProcess = _connections[command.ConnectionId] as DDHostProcess;
                if (hostProcess == null)
                {
                    Log("Host not found in DeviceDriverFinished for connection " + command.ConnectionId.ToString() + "   number of connections= " + _connections.Count);
                    return;
                }

                // We should never come here since the first instance is only started when the ddhost reports back to us.
                int ddId = ((DeviceDriverFinished)command).DdId;
                ShutDownDeviceDriver(hostProcess, ddId);
            }
            else if (command is HostProcessStarted)
            {
                // Matches the process id reported by the host against the id given to the starting
                // proxy's host by NewProcessId. A host that does not match is told to shut down.
                int processId = ((HostProcessStarted)command).ProcessId;
                if (processId != _startingProxy.ProcessId)
                {
                    Log("No proxy found for HostProcessStarted(" + processId + ")");
                    _dmmServer.Send(new ShutDownHostProcess(), command.ConnectionId);
                }
                else
                {
                    // The host now knows its connection, so later start and shutdown commands go
                    // to it. Replacing the UnassignedConnection entry with the host also makes it
                    // visible to FindAvailableHost.
                    _startingProxy.HostProcess.ConnectionId = command.ConnectionId;
                    _connections[command.ConnectionId] = _startingProxy.HostProcess;
                    ChangeBindState(BindState.StartDdInstance);
                    // A failed send resets to Idle and reports error 102 to the requesting
                    // client's connection.
                    if (!_dmmServer.Send(_startingProxy.StartDeviceDriverCommand(), command.ConnectionId))
                    {
                        DeviceDriverLoadedError(102, "Failed to send start device driver command to DDhost.", _startingProxy.ConnectionId);
                    }
                }
            }
            else
            {
                UnhandledCommandError(command);
            }
        }

        /// <summary>
        /// Waits for DeviceDriverStarted from the host that was asked to start the instance.
        /// </summary>
        private void ExecuteCommandInStateStartDdInstance(BaseCommand command)
        {
            if (command is CommunicationConnect)
            {
                ExecuteCommandConnect(command);
            }
            else if (command is CommunicationDisconnect)
            {
                DDProxy proxy = _connections[command.ConnectionId] as DDProxy;
                if (proxy != null)
                {
                    if (command.ConnectionId == _startingProxy.ConnectionId)
                    {
                        ChangeBindState(BindState.Idle);
                        _startingProxy = null;
                    }
                }
                else
                {
                    DDHostProcess hostProcess = _connections[command.ConnectionId] as DDHostProcess;
                    if (hostProcess != null)
                    {
                        // Only the disconnect of the starting proxy's own host aborts the load;
                        // other hosts going away are just removed.
                        if (hostProcess.ProcessId == _startingProxy.ProcessId)
                        {
                            // The requester's id is copied first because _startingProxy is cleared
                            // before the error reply is sent.
                            int startingConnectionId = _startingProxy.ConnectionId;
                            ChangeBindState(BindState.Idle);
                            _startingProxy = null;
                            DeviceDriverLoadedError(200, "The DDhost process connection disconnected during startup", startingConnectionId);
                        }
                    }
                }
                ExecuteCommandDisconnect(command);
            }
            else if (command is DeviceDriverFinished)
            {
                // let's see if a dd shut down after we started the host process
                DDHostProcess hostProcess = _connections[command.ConnectionId] as DDHostProcess;
                if (hostProcess == null)
                {
                    Log("Host not found in DeviceDriverFinished for connection " + command.ConnectionId.ToString() + "   number of connections= " + _connections.Count);
                    return;
                }
                int ddId = ((DeviceDriverFinished)command).DdId;
                ShutDownDeviceDriver(hostProcess, ddId);
            }
            else if (command is DeviceDriverStarted)
            {
                DeviceDriverStarted ds = (DeviceDriverStarted)command;
                if (ds.Success)
                {
                    // On success the requester gets the new instance id and the host address. Only
                    // after a successful send does the state move to Connect and the host count
                    // the instance.
                    if (_dmmServer.Send(new DeviceDriverLoaded(true, 0, string.Empty, ds.DdId, ds.HostUri), _startingProxy.ConnectionId))
                    {
                        ChangeBindState(BindState.Connect);
                        _startingProxy.HostProcess.AddInstance(ds.DdId);
                    }
                    else
                    {
                        // When the success reply cannot be sent, a failure reply with the host's
                        // error fields is tried on the same connection, and the load is abandoned.
                        _dmmServer.Send(new DeviceDriverLoaded(false, ds.ErrorNumber, ds.ErrorInfoText, ds.DdId, ds.HostUri), _startingProxy.ConnectionId);
                        ChangeBindState(BindState.Idle);
                        _startingProxy = null;
                    }
                }
                else
                {
                    // The host's own error number and text are passed on to the requester.
                    _dmmServer.Send(new DeviceDriverLoaded(false, ds.ErrorNumber, ds.ErrorInfoText, ds.DdId, ds.HostUri), _startingProxy.ConnectionId);
                    ChangeBindState(BindState.Idle);
                    _startingProxy = null;
                }
            }
            else
            {
                UnhandledCommandError(command);
            }
        }

        /// <summary>
        /// The instance runs and its client connects to the host. The load ends when the client
        /// confirms it: the confirmation is answered, a failed load is shut down on its host, and
        /// the state returns to Idle so that the next waiting load request is taken.
        /// </summary>
        private void ExecuteCommandInStateConnect(BaseCommand command)
        {
            if (command is CommunicationConnect)
            {
                ExecuteCommandConnect(command);
            }
            else if (command is CommunicationDisconnect)
            {
                // The load ends when its client or the host of its instance goes away.
                object connection = _connections[command.ConnectionId];
                if ((_startingProxy == null) || (command.ConnectionId == _startingProxy.ConnectionId)
                    || (connection == _startingProxy.HostProcess))
                {
                    ChangeBindState(BindState.Idle);
                    _startingProxy = null;
                }
                ExecuteCommandDisconnect(command);
            }
            else if (command is DeviceDriverFinished)
            {
                // An instance that finishes on any host is shut down on that host, in the same way
                // as in the other states.
                DDHostProcess hostProcess = _connections[command.ConnectionId] as DDHostProcess;
                if (hostProcess == null)
                {
                    Log("Host not found in DeviceDriverFinished for connection " + command.ConnectionId.ToString() + "   number of connections= " + _connections.Count);
                    return;
                }
                ShutDownDeviceDriver(hostProcess, ((DeviceDriverFinished)command).DdId);
            }
            else if (command is ConfirmDeviceDriverLoad)
            {
                ConfirmDeviceDriverLoad cdl = (ConfirmDeviceDriverLoad)command;
                // The reply goes to the connection that sent the confirmation, which need not be
                // the one that asked for the load.
                _dmmServer.Send(new DeviceDriverLoadConfirmed(), command.ConnectionId);
                if (!cdl.Success && (_startingProxy != null))
                {
                    ShutDownDeviceDriver(_startingProxy.HostProcess, cdl.DdId);
                }
                ChangeBindState(BindState.Idle);
                _startingProxy = null;
            }
            else
            {
                UnhandledCommandError(command);
            }
        }

        /// <summary>
        /// Busy is reported when the table goes from empty to one entry. An id already present
        /// makes Hashtable.Add throw.
        /// </summary>
        private void ExecuteCommandConnect(BaseCommand command)
        {
            if(_connections.Count == 0)
            {
                OnServerUsageChange(ServerUsage.Busy);
            }
            _connections.Add(command.ConnectionId, new UnassignedConnection());
        }

        /// <summary>
        /// Removes the entry and logs according to its stored type.
        /// </summary>
        private void ExecuteCommandDisconnect(BaseCommand command)
        {
            int connectionId = command.ConnectionId;
            object connectionObj = RemoveConnection(connectionId);
            if (connectionObj is UnassignedConnection)
            {
                Log("New unbound connection disconnected. ID: " + connectionId);
                return;
            }
            else if (connectionObj is DDHostProcess)
            {
                // ShutsDown is true only for a host that ShutDownDeviceDriver prepared for
                // shutdown. A host that goes away without that is logged as unexpected.
                if (((DDHostProcess)connectionObj).ShutsDown() == false)
                {
                    Log("Unexpected shut down of DDhost with ID: " + connectionId);
                }
                return;
            }
            // we simply ignore device proxy disconnects since host processes are permanent now, unless we would want to keep track of instances only
            else if (connectionObj is DDProxy)
            {
                Log("Received disconnect for DDProxy. ID: " + connectionId);
                return;
            }
            else if (connectionObj == null)
            {
                Log("Received disconnect for unknown connection. ID: " + connectionId);
                return;
            }
            // Reached only for stored types other than the four handled above.
            Log("Received disconnect for unhandled connection. ID: " + connectionId);
        }

        private void UnhandledCommandError(BaseCommand command)
        {
        }

        /// <summary>
        /// Error codes: 100 when the catalogue has no matching type and version, 101 when the host
        /// process fails to start, and 102 when the start command cannot be sent. Each error resets
        /// to Idle through DeviceDriverLoadedError. The return value is not used by its caller.
        /// </summary>
        private bool StartDeviceDriver(LoadDeviceDriver ldd)
        {
            bool success = false;
            // find DD
            DDCatalogItem catalogItem = _catalog.GetDD(ldd.Type, ldd.Version);
			if(catalogItem == null)
                DeviceDriverLoadedError(100, "No device driver found with given type and version.", ldd.ConnectionId);
			else
			{
                DDHostProcess hostProcess = FindAvailableHost(catalogItem);
                if (hostProcess == null)
                {
                    // create host
                    hostProcess = new DDHostProcess(catalogItem, NewProcessId());
                    // create proxy
                    DDProxy proxy = new DDProxy(ldd, hostProcess, NewDDhostId());
                    // The proxy replaces the requester's UnassignedConnection. _startingProxy is
                    // set before the process starts so that the HostProcessStarted handler can
                    // match its process id.
                    this._connections[ldd.ConnectionId] = proxy;
                    _startingProxy = proxy;
                    ChangeBindState(BindState.StartProcess);
                    success = proxy.StartProcess();
                    if (!success)
                    {
                        DeviceDriverLoadedError(101, "Failed to start device model manager process.", ldd.ConnectionId);
                    }
                    // ...waiting for HostProcessStarted to continue
                }
                else
                {
                    // we have a host, create proxy and send start device driver command
                    DDProxy proxy = new DDProxy(ldd, hostProcess, NewDDhostId());
                    // In the table, hosts appear only after HostProcessStarted gave them a
                    // connection id, so the start command below reaches a live host.
                    this._connections[ldd.ConnectionId] = proxy;
                    _startingProxy = proxy;
                    // send command
                    ChangeBindState(BindState.StartDdInstance);
                    success = _dmmServer.Send(proxy.StartDeviceDriverCommand(), hostProcess.ConnectionId);
                    if (!success)
                    {
                        DeviceDriverLoadedError(102, "Failed to send start device driver command to DDhost.", ldd.ConnectionId);
                    }
                }
            }
            return success;
        }

        /// <summary>
        /// Clears the load state before sending the failure reply, which carries instance id 0 and
        /// no address. The proxy entry stays in the connection table.
        /// </summary>
        private void DeviceDriverLoadedError(int error, string errorText, int connectionId)
        {
            ChangeBindState(BindState.Idle);
            _startingProxy = null;
            _dmmServer.Send(new DeviceDriverLoaded(false, error, errorText, 0, null), connectionId);
        }

        /// <summary>
        /// Moves that are not allowed are logged but still applied. Example: Connect to
        /// StartProcess logs a failure and the state becomes StartProcess anyway. Idle to Idle is
        /// allowed, which covers error resets before any load began, such as error 100.
        /// </summary>
        private void ChangeBindState(BindState newState)
        {
            bool success = false;
            switch (_bindState)
            {
                case BindState.Idle:
                    success = (newState == BindState.Idle || newState == BindState.StartProcess || newState == BindState.StartDdInstance);
                    break;
                case BindState.StartProcess:
                    success = (newState == BindState.Idle || newState == BindState.StartDdInstance);
                    break;
                case BindState.StartDdInstance:
                    success = (newState == BindState.Idle || newState == BindState.Connect);
                    break;
                case BindState.Connect:
                    success = newState == BindState.Idle;
                    break;
                default:
                    success = false;
                    break;
            }
            if (!success)
            {
                Log("ChangeBindState failed(" + _bindState + ") -> (" + newState + ")");
            }
            _bindState = newState;
        }

        /// <summary>
        /// Always sends the instance shutdown. When it was the host's last instance and no instance
        /// is being started on it, the host is marked as shutting down first, so that its later
        /// disconnect is not logged as unexpected.
        /// </summary>
        private void ShutDownDeviceDriver(DDHostProcess hostProcess, int ddId)
        {
            bool lastProxy = hostProcess.RemoveDdInstance(ddId)
                && ((_bindState != BindState.StartDdInstance) || (_startingProxy.HostProcess != hostProcess));
            _dmmServer.Send(new ShutDownDeviceDriver(ddId), hostProcess.ConnectionId);
            if (lastProxy)
            {
                // The host is marked before the shutdown is sent. Its later disconnect is then
                // expected, and FindAvailableHost already skips it for new loads.
                hostProcess.PrepareShutDown();
                _dmmServer.Send(new ShutDownHostProcess(), hostProcess.ConnectionId);
            }
        }

        private int NewProcessId()
        {
            return ++_lastProcessId;
        }

        private int NewDDhostId()
        {
            // The counter starts at 100, so the first id handed out is 101.
            return ++_lastDDhostId;
        }

        /// <summary>
        /// Returns the first host of the catalogue entry in table order that is not shutting down and
        /// is under all limits; a limit on allocations of zero or less means no limit. Example: with
        /// an instance limit of 4, a host running 3 instances can still be chosen, one running 4
        /// cannot.
        /// </summary>
        private DDHostProcess FindAvailableHost(DDCatalogItem cat)
        {
            DDHostProcess host = null;
            foreach (Object connection in _connections.Values)
            {
                if (connection is DDHostProcess)
                {
                    host = connection as DDHostProcess;
                    if (host != null)
                    {
                        // first match wins
                        if ((host.Location == cat) && !host.ShutsDown()
                        && (host.NumberOfDDs < _config.HostLimitDeviceDriverInstances)
                        && (host.MemoryUsage < _config.HostLimitDeviceDriverMemory)
                        && ((_config.HostLimitDeviceDriverAllocations <= 0) || (host.AllocationCount < _config.HostLimitDeviceDriverAllocations)))
                        {
                            break;
                        }
                        // Cleared after each host that does not match, so a scan with no match
                        // returns null rather than the last host examined.
                        host = null;
                    }
                }
            }

            return host;
        }

        /// <summary>
        /// Marks a connection that has connected but has not yet asked for a driver or reported as
        /// a host; ExecuteCommandDisconnect recognises it by type.
        /// </summary>
        private class UnassignedConnection
        {

        }
    }
}
