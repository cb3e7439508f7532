using System;
using DeviceDriverAccess;

namespace DeviceDriver
{
	/// <summary>
	/// Implements an interface with device information
	/// </summary>
	internal class DeviceTypeInformation : IDeviceType
	{
//////////fields////// private fields//////////////////

        private UInt32      m_idManufacturer;
		private string      m_strVendor;
		private UInt32      m_idDeviceType;
		private string      m_strDevice;
        private string      m_strSubDeviceType;
		private string      m_strInformation;
        private int         _iClassificationId;
        private string      _strClassificationName;
		private UInt32      _iDDRevisionId;
		private UInt32      _iDeviceRevisionId;
		private string	   _strDeviceTypeVersion;

        /// <summary>
        /// CompileDate is not set by the constructor, so it stays DateTime.MinValue until it is
        /// assigned.
        /// </summary>
        private System.DateTime _CompileDate;

/////////constructors/// public constructors////////////
	
		/// <summary>
		/// Constructor
		/// </summary>
		public DeviceTypeInformation(UInt32 idManufacturer, string strVendor, UInt32 idDeviceType, string strDevice, 
                                     string strSubDeviceType, string strInformation, int iClassificationId, 
                                     string strClassificationName,
									 UInt32 iDDRevisionId, UInt32 iDeviceRevisionId, string strDeviceTypeVersion)
		{			
            // Plain holder: every value is stored exactly as given, and there is no validation or
            // cross-checking between the ids and the names.
            m_idManufacturer    = idManufacturer;
            m_strVendor         = strVendor;
            m_idDeviceType      = idDeviceType;
            m_strDevice         = strDevice;
            m_strSubDeviceType  = strSubDeviceType;
            m_strInformation    = strInformation;
            _iClassificationId = iClassificationId;
            _strClassificationName = strClassificationName;
			_iDDRevisionId = iDDRevisionId;
			_iDeviceRevisionId = iDeviceRevisionId;
			_strDeviceTypeVersion = strDeviceTypeVersion;
		}

		#region IDeviceType Members

        public string DeviceTypeVersion
        {
            get
            {
                // Unlike the other fields, the version string can be null when the caller passes
                // null; nothing substitutes a default.
                return _strDeviceTypeVersion;
            }
            set
            {
                _strDeviceTypeVersion = value;
            }
        }

        /// <summary>
        /// Manufacturer ID
        /// </summary>
        /// <value>the id</value>
        public UInt32 ManufacturerId
		{
			get
			{
                return m_idManufacturer;
			}
            set
            {
                this.m_idManufacturer = value;
            }
		}

        /// <summary>
        /// Sub device type
        /// </summary>
        /// <value>the sub device type</value>
        public string SubDeviceType
        {
            get
            {
                return m_strSubDeviceType;
            }
            set
            {
                this.m_strSubDeviceType = value;
            }
        }

        /// <summary>
        /// the name of the manufacturer
        /// </summary>
        /// <value>it's name</value>
        public string VendorName
		{
			get
			{
				return this.m_strVendor;
			}
            set
            {
                this.m_strVendor = value;
            }
        }

        /// <summary>
        /// Additional information texts
        /// </summary>
        /// <value>The info string</value>
        public string Information
		{
			get
			{
                return this.m_strInformation;
			}
            set
            {
                this.m_strInformation = value;
            }
		}

        /// <summary>
        /// The device name
        /// </summary>
        /// <value>The device name</value>
        public string DeviceName
        {
            get
            {
                return this.m_strDevice;
            }
            set
            {
                this.m_strDevice = value;
            }
        }

        /// <summary>
        /// the device type ID
        /// </summary>
        /// <value>id</value>
        public UInt32 DeviceTypeId
		{
			get
			{
                return this.m_idDeviceType;
			}
            set
            {
                this.m_idDeviceType = value;
            }
		}

        /// <summary>
        /// The compile time of the device description
        /// </summary>
        /// <value>the time</value>
        public System.DateTime CompileDate
        {
            get
            {
                return this._CompileDate;
            }
            set
            {
                this._CompileDate = value;
            }
        }

        /// <summary>
        /// the code of the device classification
        /// </summary>
        /// <value>classification code</value>
        public int ClassificationId
		{
			get
			{
                return _iClassificationId;
			}
            set
            {
                _iClassificationId = value;
            }
		}

        /// <summary>
        /// the textual name of the device classification
        /// </summary>
        /// <value>the code</value>
        public string ClassificationName
		{
			get
			{
                return _strClassificationName;                
			}
            set
            {
                _strClassificationName = value;
            }
		}

		/// <summary>
		/// The device DD-revision
		/// </summary>
		/// <value>the revision id</value>
		public UInt32 DDRevisionId
		{
			get
			{
				return _iDDRevisionId;
			}
			set
			{
				_iDDRevisionId = value;
			}
		}

		/// <summary>
		/// The device revision
		/// </summary>
		/// <value>the revision id</value>
		public UInt32 DeviceRevisionId
		{
			get
			{
				return this._iDeviceRevisionId;
			}
			set
			{
				_iDeviceRevisionId = value;
			}
		}

		#endregion
	}
}
