/*
 * Holds fixed error codes and messages plus protected settings fields with defaults, exposed
 * through read-only properties. A subclass assigns the fields it wants to change and then calls
 * initialize, which copies six of them into a DeviceDriverConfig published as DdConfiguration.
 * Until initialize runs, DdConfiguration is null. DdVersion is rebuilt from the running assembly's
 * version on every read.
 */
namespace DeviceDriverProxy
{
    public class Config
    {
        protected const string _DdType = "TELRALOR";
        public const int DMMconnectFailedErrorCode = 10001;
        public const string DMMconnectFailedErrorText = "Failed to connect to Device Model Manager";
        public const int HostSendFailedErrorCode = 10002;
        public const string HostSendFailedErrorText = "Failed to send to Device Driver";
        public const int HostConnectionFailedErrorCode = 10003;
        /// <summary>
        /// Begins with a space and the word failure, so it reads as a suffix to text placed in
        /// front of it.
        /// </summary>
        public const string GetEnumeratorDeviceNameErrorMessage = " failure. Reinstallation of DTM setup necessary. ";
        public const string DtmInstantiationFdtErrorMessage = "DTM cannot connect to Zalrino. Reinstallation of DTM setup necessary. ";
        public const string DtmConnectionLostFdtErrorMessage = "DTM has encountered an internal problem. Please save, close and reopen the DTM. ";

        protected DMMCommunication.DeviceDriverConfig _DdConfiguration;
        public string ClientInfo
        {
            get { return _ClientInfo; }
        }

        public string DdType
        {
            get { return _DdType; }
        }

        public string CatalogErrorDeviceType
        {
            get { return _CatalogErrorDeviceType; }
        }

        public uint ManufacturerId
        {
            get { return _ManufacturerId; }
        }

        public string ManufacturerName
        {
            get { return _ManufacturerName; }
        }

        public string DdVersion
        {
            get
            {
                System.Version version = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version;
                return string.Format("{0}.{1}.{2}.{3}", version.Major, version.Minor, version.Build, version.Revision);
            }
        }

        public DMMCommunication.DeviceDriverConfig DdConfiguration
        {
            get { return _DdConfiguration; }
        }

        protected void initialize()
        {
            // The arguments are passed in this order and by value, so assigning any of these
            // fields after this call leaves the built configuration unchanged.
            _DdConfiguration = new DMMCommunication.DeviceDriverConfig(this._ZipLibPassword, this._CustomZipLibPassword, this._TimeValueWithScaleAndFormat, this._HCFDevices, this._EDDLEnhancements, this._OfflineSupport);
        }

        /// <summary>
        /// Field initializers run before any constructor body, so a subclass constructor sees these
        /// defaults and can overwrite them before calling initialize.
        /// </summary>
        protected string _ClientInfo = "";
        protected string _CatalogErrorDeviceType = "DTM";
        protected uint _ManufacturerId = 0;
        protected string _ManufacturerName = "DTM";
        protected string _ZipLibPassword = string.Empty;
        protected string _CustomZipLibPassword = string.Empty;
        protected bool _TimeValueWithScaleAndFormat = true;
        protected bool _HCFDevices = false;
        protected bool _EDDLEnhancements = true;
        protected bool _OfflineSupport = false;
    }
}
