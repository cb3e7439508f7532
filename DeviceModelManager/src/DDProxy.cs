using System;
using DMMCommunication.Command;

namespace DeviceModelManager
{
    /// <summary>
    /// Proxy of a Device driver instance hosted by a Device Driver Host process.
    /// </summary>
    public class DDProxy
    {
        // destination object to send the request 
        private LoadDeviceDriver _loadDdCommand;
        private DDHostProcess _hostProcess;
        private int _ddHostId;

        /// <summary>
        /// Main constructor.
        /// </summary>
        /// <param name="loadDD">command that requested the Device Driver</param>
        /// <param name="hostProcess">process that hosts the Device Driver</param>
        /// <param name="ddHostId">id of the Device Driver inside the host</param>
        public DDProxy(LoadDeviceDriver loadDD, DDHostProcess hostProcess, int ddHostId)
        {
            _loadDdCommand = loadDD;
            _hostProcess = hostProcess;
            _ddHostId = ddHostId;
        }

        /// <summary>
        /// Starts the host in the library path of the requesting command, which becomes its working
        /// directory.
        /// </summary>
        public bool StartProcess() 
        {
            return _hostProcess.StartProcess( _loadDdCommand.LibraryPath );
        }

        /// <summary>
        /// Builds the start request from the original load command plus the id assigned inside the
        /// host.
        /// </summary>
        public StartDeviceDriver StartDeviceDriverCommand()
        {
            return new StartDeviceDriver(_loadDdCommand.ClientInfo, _loadDdCommand.Type, _loadDdCommand.Version,
                _loadDdCommand.LibraryPath, _loadDdCommand.Configuration, _ddHostId);
        }

        public int ProcessId
        {
            get { return _hostProcess.ProcessId; }
        }

        public int DdId
        {
            get { return _ddHostId; }
        }

        /// <summary>
        /// This is the client connection of the load command, not the host's ConnectionId.
        /// </summary>
        public int ConnectionId
        {
            get { return this._loadDdCommand.ConnectionId; }
        }

        public DDHostProcess HostProcess
        {
            get { return _hostProcess; }
        }
    }
}
