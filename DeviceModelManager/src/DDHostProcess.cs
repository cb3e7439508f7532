using System;
using System.Collections;
using System.Diagnostics;

namespace DeviceModelManager
{
    /// <summary>
    /// Represents a Device Driver Host process.
    /// </summary>
    public class DDHostProcess
    {
        // Conversion from bytes to megabytes
        private const int _MemoryScaling = 1000000;

        /// <summary>
        /// Only New, ProcessStarting, ProcessStartFailed and ShuttingDown are ever assigned by the
        /// code shown.
        /// </summary>
        private enum State
        {
            New, 
            ProcessStarting, 
            ProcessStartFailed, 
            DeviceDriverStarting, 
            DeviceDriverStarted,
            ShuttingDown,
            Down
        }

        // Catalog item of the Host Program
        private DDCatalogItem _ddLocation;
        // Operating system process id (optional, only required for killing the process if DMM is killed)
        private int _processId;
        // Process object
        private Process _process;
        // Device Driver connection id (optional, only required for termination a DDHost if DMM wants to shutdown)
        private int _connectionId;
        // DD Instances hosted by this process (DeviceDriverId)
        private Hashtable _ddInstances;

        // estimated state of the process (optimistic)
        private State _state;

        private int _allocationCount;

        public DDHostProcess(DDCatalogItem ddLocation, int processId)
        {
            this._state = State.New;
            this._ddLocation = ddLocation;
            this._processId = processId;
            this._connectionId = 0;
            this._process = null;
            this._ddInstances = new Hashtable();
            this._allocationCount = 0;
        }

        /// <summary>
        /// Starts the process
        /// </summary>
        /// <param name="libraryDirectory">directory for the process's library</param>
        /// <returns>true, if the process was started and is still running</returns>
        public bool StartProcess(string libraryDirectory)
        {
            bool result = true;
            this._state = State.ProcessStarting;

            // The process id is passed as the only command-line argument, so the host learns its
            // own id from it.
            ProcessStartInfo processStartInfo = new ProcessStartInfo(this.Location.DdHostPathFilename, this.ProcessId.ToString());
            processStartInfo.WorkingDirectory = libraryDirectory;
            try
            {
                this._process = Process.Start(processStartInfo);
                // A host that exits immediately counts as a failed start.
                result = !this._process.HasExited;
            }
            catch (Exception)
            {
                result = false;
            }
            this._state = result ? State.ProcessStarting : State.ProcessStartFailed;

            return result;
        }

        public void PrepareShutDown()
        {
            this._state = State.ShuttingDown;
        }

        public bool ShutsDown()
        {
            return this._state == State.ShuttingDown;
        }

        public int ProcessId
        {
            get { return _processId; }
        }

        public DDCatalogItem Location
        {
            get { return _ddLocation; }
        }

        public int ConnectionId
        {
            get { return _connectionId; }
            set { _connectionId = value; }
        }

        public void AddInstance(int ddId)
        {
            // Counted before Add, so a duplicate id throws yet still raises the allocation count.
            _allocationCount++;
            this._ddInstances.Add(ddId, null);
        }

        /// <summary>
        /// Removes the DD from the list of hosted DDs.
        /// </summary>
        /// <param name="ddId"></param>
        /// <returns>true, if there are no further DDs inside this host</returns>
        public bool RemoveDdInstance(int ddId)
        {
            // Removing an unknown id is ignored; the result still reports whether the host is
            // empty.
            if (this._ddInstances.ContainsKey(ddId))
            {
                this._ddInstances.Remove(ddId);
            }
            return this._ddInstances.Count == 0;
        }

        public int NumberOfDDs
        {
            get { return _ddInstances.Count; }
        }

        public int MemoryUsage
        {
            get 
            {
                // Refresh is needed or WorkingSet returns the value cached at the first read;
                // throws if StartProcess never set the process.
                this._process.Refresh();
                // WorkingSet is 32-bit and overflows above 2 GB; for 750,000,000 bytes the result
                // is 750.
                return this._process.WorkingSet / _MemoryScaling;
            }
        }

        public int AllocationCount 
        {
            get { return _allocationCount; }            
        }
    }
}
