/*
 * Holds a device driver's two password strings and four feature flags in a read-only object, and
 * converts it to and from a Base64 string of its binary-serialized form. Serialize writes this
 * instance with a BinaryFormatter and encodes the bytes as Base64. Deserialize decodes the string
 * and reads it back through a nested binder that turns away any type name other than this class's
 * own.
 */
using DeviceDriverConfiguration;
using System;

namespace DMMCommunication
{
    /// <summary>
    /// BinaryFormatter needs this attribute to accept the object in Serialize; all six private
    /// fields are written to the stream.
    /// </summary>
    [Serializable]
    public class DeviceDriverConfig : IDeviceDriverConfiguration
    {
        private string _zipLibPassword;
        private string _customZipLibPassword;
        private bool _timeValueWithScaleAndFormat;
        private bool _hCFDevices;
        private bool _eDDLEnhancements;
        private bool _offlineSupport;

        /// <summary>
        /// Values are stored exactly as passed, null strings included; there are no setters, so
        /// they stay fixed after construction.
        /// </summary>
        public DeviceDriverConfig(
            string zipLibPassword,
            string customZipLibPassword,
            bool timeValueWithScaleAndFormat,
            bool hCFDevices,
            bool eDDLEnhancements,
            bool offlineSupport)
        {
            this._zipLibPassword = zipLibPassword;
            this._customZipLibPassword = customZipLibPassword;
            this._timeValueWithScaleAndFormat = timeValueWithScaleAndFormat;
            this._hCFDevices = hCFDevices;
            this._eDDLEnhancements = eDDLEnhancements;
            this._offlineSupport = offlineSupport;
        }
        public string ZipLibPassword
        {
            get
            {
                return this._zipLibPassword;
            }
        }

        public string CustomZipLibPassword
        {
            get
            {
                return this._customZipLibPassword;
            }
        }

        public bool TimeValueWithScaleAndFormat
        {
            get
            {
                return this._timeValueWithScaleAndFormat;
            }
        }

        public bool HCFDevices
        {
            get
            {
                return this._hCFDevices;
            }
        }

        public bool EDDLEnhancements
        {
            get
            {
                return this._eDDLEnhancements;
            }
        }

        public bool OfflineSupport
        {
            get
            {
                return this._offlineSupport;
            }
        }

        public string Serialize()
        {
            System.Runtime.Serialization.Formatters.Binary.BinaryFormatter xmlSerializer
                = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();

            // Simple style records the assembly by name only, without version or public key, which
            // Deserialize mirrors with the same setting.
            xmlSerializer.AssemblyFormat = System.Runtime.Serialization.Formatters.FormatterAssemblyStyle.Simple;
            System.IO.MemoryStream outStream = new System.IO.MemoryStream();
            // Writes the whole object into memory; ToArray then copies out just the written bytes
            // for Base64 encoding.
            xmlSerializer.Serialize(outStream, this);

            // convert the memory stream to a byte array
            byte[] data = outStream.ToArray(); 

            // convert the byte array to a string
            string serializedData = Convert.ToBase64String(data);  

            return serializedData;
        }

        /// <summary>
        /// This function deserializes a base64 string into the data structure
        /// expected in the device driver configuration.
        /// </summary>
        /// <param name="serializedDDConfig"></param>
        /// <returns></returns>
        public static DeviceDriverConfig Deserialize(string serializedDDConfig)
        {
            // Stays null for null input, for text that is not valid Base64 and for an empty byte
            // array; the "as" cast also gives null if the stream's root object is not this type.
            DeviceDriverConfig config = null;

            if (serializedDDConfig != null)
            {
                byte[] data = null;

                // Convert the base64 string to a byte array
                try
                {
                    // FromBase64String throws FormatException on malformed text; the empty catch
                    // leaves data null, so the method returns null instead of throwing.
                    data = Convert.FromBase64String(serializedDDConfig);
                }
                catch
                { }

                if (data != null && data.Length > 0)
                {
                    System.Runtime.Serialization.Formatters.Binary.BinaryFormatter xmlDeserializer
                        = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();

                    xmlDeserializer.AssemblyFormat = System.Runtime.Serialization.Formatters.FormatterAssemblyStyle.Simple;
                    // Deserialize here is not wrapped in a try, so a SerializationException from
                    // the binder or a corrupt stream reaches the caller.
                    xmlDeserializer.Binder = new DeviceDriverConfigBinder();
                    config =
                        xmlDeserializer.Deserialize(new System.IO.MemoryStream(data)) as DeviceDriverConfig;
                }
            }

            return config;
        }

        /// <summary>
        /// Restricts deserialization to the device driver configuration type.
        /// </summary>
        private sealed class DeviceDriverConfigBinder : System.Runtime.Serialization.SerializationBinder
        {
            public override Type BindToType(string assemblyName, string typeName)
            {
                // Only the type name is compared and assemblyName is ignored; for example
                // "DMMCommunication.DeviceDriverConfig" binds, while any other name throws.
                if (typeName == typeof(DeviceDriverConfig).FullName)
                {
                    return typeof(DeviceDriverConfig);
                }

                throw new System.Runtime.Serialization.SerializationException(
                    "Unexpected type in device driver configuration: " + typeName);
            }
        }
    }
}
