using System.Reflection;
using System.Threading;
using System.IO;
using DMMCommunication;
using DMMCommunication.Command;

namespace DeviceDriverProxy
{
    /// <summary>
    /// Wraps one DMMClient session: Connect loads the driver, Confirm acknowledges the load,
    /// ShutDown detaches and releases the client. Connect and Confirm both block on the same
    /// auto-reset event.
    /// </summary>
    public class DmmConnector
    {
        // Filename for the logfiles
        private const string _LogFileName = "DmsProxyDmmLog.txt";

        /// <summary>
        /// Dmm Client
        /// </summary>
        private DMMClient _dmmClient = null;

        /// <summary>
        /// True, if the DMM disconnected
        /// </summary>
        private bool _disconnected = false;

        /// <summary>
        /// For waiting on a response from the DMM
        /// </summary>
        private AutoResetEvent _waitForDmm = new AutoResetEvent(false);

        /// <summary>
        /// Loaded response from the DMM
        /// </summary>
        private DeviceDriverLoaded _loadedCommand = null;

        /// <summary>
        /// Constructor
        /// </summary>
        public DmmConnector() { }

        /// <summary>
        /// Connect to the DMM and load the device driver
        /// </summary>
        /// <returns>False if something has gone wrong. Otherwise true</returns>
        public bool Connect()
        {
            // Stays false unless a DeviceDriverLoaded reply arrives and reports success; a failed
            // connect, failed send or disconnect all return false.
            bool retVal = false;

            // Get the location of the assembly
            string location = Assembly.GetExecutingAssembly().Location;
            // The directory of this assembly, not the working directory, is sent to the DMM as the
            // driver path.
            string path = Path.GetDirectoryName(location);

            // Create the dmm connection
            _dmmClient = new DMMClient(_LogFileName);
            // Handlers are attached before Connect so a disconnect or reply arriving during the
            // handshake is not missed.
            _dmmClient.ConnectionStateChanged += new ConnectionStateChangeDelegate(ConnectionStateChanged);
            _dmmClient.MessageReceived += new MessageReceiveDelegate(MessageReceived);

            CustomDefinitions constant = new CustomDefinitions();
            // Connect to the DMM and send the load command
            if (_dmmClient.Connect())
            {
                // A disconnect raised during Connect skips the send, so the wait below is never
                // entered with no one left to signal it.
                if (!_disconnected && _dmmClient.Send(new LoadDeviceDriver(constant.ClientInfo, constant.DdType, constant.DdVersion, path, constant.DdConfiguration.Serialize())))
                {
                    // Wait for a response to the load command
                    _waitForDmm.WaitOne();

                    // Did we get  success?
                    if ((_loadedCommand != null) && _loadedCommand.Success)
                    {
                        retVal = true;
                    }
                }
            }

            return retVal;
        }

        /// <summary>
        /// Confimr to the DMM that the device driver has correctly loaded and the CCD services are correctly initiated
        /// </summary>
        public void Confirm(bool success, int error, string errorText)
        {
            if (_dmmClient != null)
            {
                // Assumes Connect received a DeviceDriverLoaded reply; _loadedCommand supplies the
                // driver id and host URI for the confirmation.
                if (!_disconnected && _dmmClient.Send(new ConfirmDeviceDriverLoad(success, error, errorText, _loadedCommand.DdId, _loadedCommand.HostUri)))
                {
                    // Wait for a response to the confirm command
                    _waitForDmm.WaitOne();
                }
            }
        }

        /// <summary>
        /// Shut down the DMM connection and client
        /// </summary>
        public void ShutDown()
        {
            // Shut down the DMM link
            if (_dmmClient != null)
            {
                // Removing with a new delegate instance works because delegate equality compares
                // target and method.
                _dmmClient.MessageReceived -= new MessageReceiveDelegate(MessageReceived);
                _dmmClient.ConnectionStateChanged -= new ConnectionStateChangeDelegate(ConnectionStateChanged);
                _dmmClient.ShutDown();
                // Clearing the field makes a second ShutDown, or a later Confirm, do nothing.
                _dmmClient = null;
            }
        }

        /// <summary>
        /// Null until the DMM has answered the load command.
        /// </summary>
        public DeviceDriverLoaded LoadedResponse { get { return _loadedCommand; } }

        /// <summary>
        /// Connection state change from the DmmClient
        /// </summary>
        /// <param name="newState">The new connection state</param>
        /// <param name="connectionId">the connection id that has changed</param>
        private void ConnectionStateChanged(ConnectionState newState, int connectionId)
        {
            // Releasing the waiter on disconnect keeps Connect or Confirm from blocking forever;
            // Connect then sees a null or unsuccessful reply.
            if (newState == ConnectionState.Disconnected)
            {
                // Signal that the DMM has disconnected                        
                _disconnected = true;

                // Signal an eventual waiter
                _waitForDmm.Set();                
            }
        }

        /// <summary>
        /// Message received from the Dmm
        /// </summary>
        /// <param name="message">The message that has been received from the DMM</param>
        private void MessageReceived(BaseCommand message)
        {
            // Other message types are ignored and do not release the waiter.
            if (message is DeviceDriverLoaded)
            {
                // The device driver have been loaded. Signal that to the code that are waiting for a response
                _loadedCommand = (DeviceDriverLoaded)message;                
                // The reply is stored before Set so the woken thread reads it.
                _waitForDmm.Set();
            }
            else if (message is DeviceDriverLoadConfirmed)
            {
                // The device driver load has been confirmed. Signal that to the code that are waiting for a response                
                _waitForDmm.Set();
            }
        }
    }
}
