using System;
using System.Reflection;

using DeviceDriverAccess;
using DeviceDriverConfiguration;
using DMMCommunication;
using DMMCommunication.Command;
using TcpCommunication;
using ILogger = TcpCommunication.ILogger;

namespace DeviceDriverHost
{
    /// <summary>
    /// Loads one device driver assembly, creates its driver object, and opens a TCP listener so the
    /// remote side can reach it.
    /// </summary>
    internal class DeviceDriverLoader
    {
        // --- Class members ------------------------------------------------------------------------//
        #region Class members

        private const string _DeviceDriverClassName = "DeviceDriver.CDeviceDriver";

        /// <summary>
        /// Full path and filename of the Device Driver to load.
        /// </summary>
        private readonly string DeviceDriverPathName;

        #endregion

        // --- Constructors -------------------------------------------------------------------------//
        #region Constructors

        /// <summary>
        /// Create a DeviceDriverLoader object whoes task is to load a Device Driver.
        /// </summary>
        /// <param name="deviceDriverPathName">Full path and filename of the Device Driver to load.</param>
        public DeviceDriverLoader(string deviceDriverPathName)
        {
            DeviceDriverPathName = deviceDriverPathName;
        }

        #endregion

        // --- Public methods -----------------------------------------------------------------------//
        #region Public methods

        /// <summary>
        /// Start the Device Driver host.
        /// Loads the "Actual Device Driver" and instantiates the Device Driver object.
        /// Starts the Communication server.
        /// </summary>
        public DeviceDriverHost Start(string[] assemblyResolverPaths, StartDeviceDriver message, ILogger logger)
        {
            // Stays null unless every step below succeeds, so the caller has to treat null as a
            // failed start.
            DeviceDriverHost result = null;

            // The driver is loaded from the loader's own path. The message supplies only the
            // library path and the configuration that go to the driver's constructor.
            IDeviceDriver actualDeviceDriver = LoadActualDeviceDriver(DeviceDriverPathName, 
                message.LibraryPath, DMMCommunication.DeviceDriverConfig.Deserialize(message.Configuration));

            if (actualDeviceDriver != null)
            {
                // The listener is opened only after the driver object exists, so a driver that
                // fails to load never leaves a socket open.
                TcpClientServer commServer = new TcpClientServer(assemblyResolverPaths, logger);
                String listenAddress = commServer.Listen();

                // A null listen address means listening failed. Start then returns null and builds
                // no host.
                if (listenAddress != null)
                {
                    result = new DeviceDriverHost(commServer, actualDeviceDriver, message, logger);
                }
            }

            return result;
        }

        #endregion

        // --- Private methods ----------------------------------------------------------------------//
        #region Private methods

        /// <summary>
        /// Load the actual Device Driver into the host process and create an IDeviceDriver object.
        /// Does NOT start the Device Driver.
        /// </summary>
        /// <param name="assemblyPath">Path and file name of the actual Device Driver to load.</param>
        /// <returns>The IDeviceDriver object located in the newly loaded assembly.</returns>
        private IDeviceDriver LoadActualDeviceDriver(string assemblyPath, string libraryPath, IDeviceDriverConfiguration ddConfiguration)
        {
            IDeviceDriver result = null;

            Assembly assem = null;
            try
            {
                // Any load error leaves assem null. The caller only sees a null driver and never
                // gets the exception.
                assem = Assembly.LoadFrom(assemblyPath);
            }
            catch (Exception)
            {
            }

            if (assem != null)
            {
                try
                {
                    // Non-public constructors are not included, so the class needs a public
                    // constructor that takes (string, IDeviceDriverConfiguration). A missing type,
                    // a wrong constructor or a failed cast all end in a null result.
                    result = (IDeviceDriver)assem.CreateInstance(
                                                    _DeviceDriverClassName, false, BindingFlags.CreateInstance,
                                                    null, new object[] { libraryPath, ddConfiguration }, null, null);
                }
                catch (Exception)
                {
                }
            }

            return result;
        }
        #endregion
    }
}
