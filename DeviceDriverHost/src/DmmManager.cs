/*
 * Connects to the managing service through a DMMClient, announces this host with the given process
 * id, and then blocks until it is told to end. Incoming messages start or stop device drivers,
 * each wrapped in a DeviceDriverHost and kept in _ddHosts under its driver id, with every access
 * to that table guarded by _lock. While connected, an AssemblyResolve handler loads missing
 * assemblies from the executable's directory. The blocking wait ends when a ShutDownHostProcess
 * message arrives, or when the connection has dropped and no drivers remain.
 */
using System;
using System.Reflection;
using System.Collections;
using System.Threading;
using System.IO;

using TcpCommunication;
using ILogger = TcpCommunication.ILogger;
using DMMCommunication;
using DMMCommunication.Command;

namespace DeviceDriverHost
{
    public class DmmManager : ILogger
    {
        private const string _DMMLogFileName = "DmsHostDmmLog.txt";

        private const string _DDLogFileName = "DmsHostDdLog.txt";

        private DMMClient _dmmClient = null;

        /// <summary>
        /// Set once the link drops; from then on the last driver to finish releases the shutdown
        /// wait.
        /// </summary>
        private bool _disconnected = false;

        /// <summary>
        /// Run blocks on this; it is set by ShutDownHostProcess, or once the manager is
        /// disconnected and the host table is empty.
        /// </summary>
        private AutoResetEvent _waitForShutDown = new AutoResetEvent(false);

        private object _lock = new object();

        /// <summary>
        /// Maps an int driver id to its DeviceDriverHost; the Hashtable indexer yields null for a
        /// missing key, which RemoveHost relies on.
        /// </summary>
        private Hashtable _ddHosts = new Hashtable();

        private Logger _ddLogger = new Logger(_DDLogFileName);

        /// <summary>
        /// The path used for loading assemblies.
        /// </summary>
        private string _deviceDriverPath = null;

        /// <summary>
        /// Full path of the driver assembly next to this executable, set in StartAssemblyResolver
        /// and used both by the loader and by the resolver.
        /// </summary>
        private string _deviceDriverPathFileName = null;
    
        public DmmManager()
        {
        }

        public void Run(int processId)
        {
            // Open channel to DmmManager.
            _dmmClient = new DMMClient(_DMMLogFileName);

            _dmmClient.ConnectionStateChanged += new ConnectionStateChangeDelegate(ConnectionStateChanged);
            _dmmClient.MessageReceived += new MessageReceiveDelegate(MessageReceived);

            // Handlers are attached before Connect, so a disconnect reported while connecting sets
            // _disconnected and the rest of the run is skipped.
            if (_dmmClient.Connect() && !_disconnected)
            {
                // Start resolving assemblies
                StartAssemblyResolver();

                // If the started message cannot be sent, the wait is skipped and the resolver is
                // removed at once.
                if (_dmmClient.Send(new HostProcessStarted(processId)))
                {
                    _waitForShutDown.WaitOne();
                }
                StopAssemblyResolver();
            }

            // Removing with new delegate instances works because delegate removal matches on
            // target and method.
            _dmmClient.MessageReceived -= new MessageReceiveDelegate(MessageReceived);
            _dmmClient.ConnectionStateChanged -= new ConnectionStateChangeDelegate(ConnectionStateChanged);

            _dmmClient.ShutDown();
        }

        private void ConnectionStateChanged(DMMCommunication.ConnectionState newState, int connectionId)
        {
            if (newState == ConnectionState.Disconnected)
            {
                _disconnected = true;
                // The wait is released only when no drivers are running; otherwise OnDdShutDown
                // releases it after the last one finishes.
                lock (_lock)
                {
                    if (_ddHosts.Count == 0)
                    {
                        _waitForShutDown.Set();
                    }
                }
            }
        }

        private void MessageReceived(BaseCommand message)
        {
            // Messages are handled one at a time under _lock; C# locks are reentrant, so the
            // nested locks in RemoveHost and ShutDownHostProcess on the same thread do not block.
            lock (_lock)
            {
                if (message is StartDeviceDriver)
                {
                    StartDeviceDriver(message as StartDeviceDriver);
                }
                else if (message is ShutDownDeviceDriver)
                {
                    ShutDownDeviceDriver(message as ShutDownDeviceDriver);
                }
                else if (message is ShutDownHostProcess)
                {
                    ShutDownHostProcess();
                }
                else
                {
                    Log("Unhandled message: " + message.GetType().ToString());
                }
            } 
        }

        private void StartDeviceDriver(StartDeviceDriver message)
        {
            // A duplicate id is answered with failure code 201, and the existing host is left
            // untouched.
            if (_ddHosts.ContainsKey(message.DDId))
            {
                _dmmClient.Send(new DeviceDriverStarted(false, 201, "Device driver Id not unique. Id already in use by DDhost.", message.DDId, null));
                return;
            }

            DeviceDriverLoader loader = new DeviceDriverLoader(_deviceDriverPathFileName);

            // A null host means loading, instantiating or listening failed, which is answered with
            // code 202.
            DeviceDriverHost host = loader.Start(new string[]{_deviceDriverPath}, message, this);

            if (host == null)
            {
                _dmmClient.Send(new DeviceDriverStarted(false, 202, "DDhost failed to instantiate Device Driver.", message.DDId, null));
                return;
            }
            
            // The host is stored and success is reported before subscribing to HasShutDown; if the
            // host is already not Operable, OnDdShutDown runs directly so the finished message and
            // the removal still happen.
            _ddHosts.Add(message.DDId, host);
            _dmmClient.Send(new DeviceDriverStarted(true, 0, String.Empty, message.DDId, host.Client.ListenAddress));
            host.HasShutDown += new DeviceDriverHost.ShutDownDelegate(OnDdShutDown);
            if (!host.Operable)
            {
                OnDdShutDown(message.DDId);
            }
        }

        private DeviceDriverHost RemoveHost(int ddId)
        {
            DeviceDriverHost result = null;

            lock (_lock)
            {
                result = (DeviceDriverHost)_ddHosts[ddId];

                if (result != null)
                {
                    // Unsubscribing before removal keeps a later HasShutDown from this host away
                    // from OnDdShutDown.
                    result.HasShutDown -= new DeviceDriverHost.ShutDownDelegate(OnDdShutDown);
                    _ddHosts.Remove(ddId);
                }
            }

            return result;
        }
        
        private void ShutDownDeviceDriver(ShutDownDeviceDriver message)
        {
            ShutDownDeviceDriver(message.DdId);
        }

        private void ShutDownDeviceDriver(int ddId)
        {
            // The host leaves the table before ShutDown runs, so a repeated request for the same
            // id finds nothing and does nothing.
            DeviceDriverHost host = RemoveHost(ddId);
            if (host != null)
            {
                host.ShutDown();
            }
        }

        private void ShutDownHostProcess()
        {
            bool carryOn = true;
            int ddId = 0;

            while (carryOn)
            {
                // Each pass takes a fresh enumerator, reads only the first key and shuts that
                // driver down before the next pass. For example, with ids 3 and 7, two passes
                // remove one each and the third finds the table empty and stops.
                lock (_lock)
                {
                    IEnumerator it = _ddHosts.Keys.GetEnumerator();
                    it.Reset();
                        
                    if (it.MoveNext())
                    {
                        ddId = (int)it.Current;
                    }
                    else
                    {
                        carryOn = false;
                    }
                }

                if (carryOn)
                {
                    ShutDownDeviceDriver(ddId);
                }
            }

            // Run is released only after every driver is gone, and the driver log is closed last.
            _waitForShutDown.Set();

            _ddLogger.Close();
        }

        private void StartAssemblyResolver()
        {
            // Driver assemblies and their dependencies are looked up in the directory of this
            // executable.
            _deviceDriverPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

            _deviceDriverPathFileName = Path.Combine(_deviceDriverPath, "DT_DTMHART.dll");

            // Registered in Run before the started message is sent, so it is in place when drivers
            // are loaded.
            AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(AssemblyResolver);
        }

        private void StopAssemblyResolver()
        {
            AppDomain.CurrentDomain.AssemblyResolve -= new ResolveEventHandler(AssemblyResolver);
        }

        private Assembly AssemblyResolver(object sender, ResolveEventArgs args)
        {
            Assembly result = null;

            string assemblyName = args.Name;

            // AssemblyResolve supplies a full display name such as "Name, Version=...,
            // Culture=..."; only the part before the first comma is used to build "Name.dll".
            string shortName = assemblyName.Split(',')[0];

            string xx = Path.Combine(_deviceDriverPath, shortName+".dll");
            if (shortName == "DT_DTMHART")
            {
                xx = _deviceDriverPathFileName;
            }

            // Returning null when the file is absent leaves the load failure to the runtime.
            if (File.Exists(xx))
            {
                result = Assembly.LoadFrom(xx);
            }

            return result;
        }

        private void OnDdShutDown(int ddId)
        {
            // The remote side is told first, and the host is removed afterwards. RemoveHost does
            // nothing when the id is already gone. While the service is connected it decides when
            // the process ends (ShutDownHostProcess), since it may be starting a new driver here.
            _dmmClient.Send(new DeviceDriverFinished(ddId));
            // If the host was already removed, RemoveHost returns null and changes nothing.
            RemoveHost(ddId);
            lock (_lock)
            {
                // An empty table ends the process only after a disconnect.
                if (_disconnected && (_ddHosts.Count == 0))
                {
                    _waitForShutDown.Set();
                }
            }
        }


        /// <summary>
        /// Part of ILogger; the manager passes itself to each loader as the driver logger, and text
        /// is written to the driver log only when it is enabled.
        /// </summary>
        public void Log(string text)
        {
            if (Enabled)
            {
                _ddLogger.Log(text);
            }
        }

        public bool Enabled
        {
            get
            {
                return _ddLogger.Enabled;
            }
        }
    }
}
