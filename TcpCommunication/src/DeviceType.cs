/*
 * Holds a read-only snapshot of the twelve device type values exposed by
 * DeviceDriverAccess.IDeviceType. It is built either by copying another implementation or from
 * individual values. Every field is private and every property has only a getter, so the values
 * cannot change after construction, and the [Serializable] attribute lets formatter-based
 * serialization carry that snapshot.
 */
using System;

namespace TcpCommunication
{
    /// <summary>
    /// Formatter-based serialization stores the private fields below, not the properties. Renaming,
    /// removing or retyping a field therefore changes the serialized form that both ends must
    /// share.
    /// </summary>
    [Serializable]
    public class DeviceType : DeviceDriverAccess.IDeviceType
    {
        #region Fields 
        /// <summary>
        /// These fields back the read-only properties. Each is set exactly once in a constructor
        /// and never written anywhere else in this class.
        /// </summary>
        uint _ManufacturerId;
        string _ClassificationName;
        string _SubDeviceType;
        string _DeviceTypeVersion;
        string _VendorName;
        string _Information;
        string _DeviceName;
        int _ClassificationId;
        uint _DeviceTypeId;
        uint _DDRevisionId;
        DateTime _CompileDate;
        uint _DeviceRevisionId; 
        #endregion
        /// <summary>
        /// Initializes a new instance of the DeviceType class from the given device type.
        /// </summary>
        public DeviceType(DeviceDriverAccess.IDeviceType src)
        {
            // Copies each value once from src at construction time, so later changes in src are
            // not seen. A null src throws NullReferenceException on this first access. String
            // values are shared references, which cannot change because strings are immutable.
            this._ManufacturerId = src.ManufacturerId;
            this._ClassificationName = src.ClassificationName;
            this._SubDeviceType = src.SubDeviceType;
            this._DeviceTypeVersion = src.DeviceTypeVersion;
            this._VendorName = src.VendorName;
            this._Information = src.Information;
            this._DeviceName = src.DeviceName;
            this._ClassificationId = src.ClassificationId;
            this._DeviceTypeId = src.DeviceTypeId;
            this._DDRevisionId = src.DDRevisionId;
            this._CompileDate = src.CompileDate;
            this._DeviceRevisionId = src.DeviceRevisionId;
        }
        /// <summary>
        /// Initializes a new instance of the DeviceType class with the given values.
        /// </summary>
        public DeviceType(uint manufacturerId, string classificationName, string subDeviceType, string deviceTypeVersion,
                string vendorName, string information, string deviceName, int classificationId, uint deviceTypeId,
                uint dDRevisionId, DateTime compileDate, uint deviceRevisionId)
        {
            // Stores the arguments unchanged, with no null or range checks, so a null string is
            // kept and returned as null by its property.
            this._ManufacturerId = manufacturerId;
            this._ClassificationName = classificationName;
            this._SubDeviceType = subDeviceType;
            this._DeviceTypeVersion = deviceTypeVersion;
            this._VendorName = vendorName;
            this._Information = information;
            this._DeviceName = deviceName;
            this._ClassificationId = classificationId;
            this._DeviceTypeId = deviceTypeId;
            this._DDRevisionId = dDRevisionId;
            this._CompileDate = compileDate;
            this._DeviceRevisionId = deviceRevisionId;
        }
        /// <summary>
        /// Gets the device manufacturer ID. 
        /// </summary>
        public uint ManufacturerId
        {
            // Each property simply returns its field. With no setters, the interface members are
            // satisfied as read-only values.
            get { return this._ManufacturerId; }
        }

        /// <summary>
        /// Gets the classification name for this device.
        /// </summary>
        public string ClassificationName
        {
            get { return this._ClassificationName; }
        }

        /// <summary>
        /// Gets the sub device type for this device.
        /// </summary>
        public string SubDeviceType
        {
            get { return this._SubDeviceType; }
        }

        /// <summary>
        /// Gets the device type version for this device.
        /// </summary>
        public string DeviceTypeVersion
        {
            get { return this._DeviceTypeVersion; }
        }

        /// <summary>
        /// Gets the vendor name for this device.
        /// </summary>
        public string VendorName
        {
            get { return this._VendorName; }
        }

        /// <summary>
        /// Gets the additional information for this device in human readable form.
        /// </summary>
        public string Information
        {
            get { return this._Information; }
        }

        /// <summary>
        /// Gets the device name for this device.
        /// </summary>
        public string DeviceName
        {
            get { return this._DeviceName; }
        }

        /// <summary>
        /// Gets the technical classification identifier of the device.
        /// </summary>
        public int ClassificationId
        {
            get { return this._ClassificationId; }
        }

        /// <summary>
        /// Gets the device type identifier.
        /// </summary>
        public uint DeviceTypeId
        {
            get { return this._DeviceTypeId; }
        }

        /// <summary>
        /// Gets the device description (DDRevision) identifier.
        /// </summary>
        public uint DDRevisionId
        {
            get { return this._DDRevisionId; }
        }

        /// <summary>
        /// Gets the device compile date of the compiler supporting this device.
        /// </summary>
        public DateTime CompileDate
        {
            // Returned exactly as stored, including its Kind; no conversion is applied.
            get { return this._CompileDate; }
        }

        /// <summary>
        /// Gets the device revision identifier.
        /// </summary>
        public uint DeviceRevisionId
        {
            get { return this._DeviceRevisionId; }
        }
    }
}
