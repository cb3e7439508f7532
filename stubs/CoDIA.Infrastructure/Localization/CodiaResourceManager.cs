// Stand-in for the vendor infrastructure library: the registry of localized resources per device type.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Resources;

namespace CoDIA.Infrastructure.Localization
{
    /// <summary>
    /// Keeps, per device type, the resource files (.resources embedded in assemblies) that its
    /// instances registered, and hands out an <see cref="IResourceManager"/> over them. A device
    /// type lives while at least one instance is registered.
    /// </summary>
    public static class CodiaResourceManager
    {
        private const string ResourcesExtension = ".resources";

        private static readonly object _Lock = new object();
        private static readonly Dictionary<string, DeviceType> _DeviceTypes = new Dictionary<string, DeviceType>();
        private static CultureInfo _CurrentFrameCulture = CultureInfo.CurrentUICulture;

        /// <summary>The culture resources are served in.</summary>
        public static CultureInfo CurrentFrameCulture
        {
            get { return _CurrentFrameCulture; }
            set { _CurrentFrameCulture = value ?? CultureInfo.InvariantCulture; }
        }

        /// <summary>Registers an instance of a device type, creating the device type if new.</summary>
        public static void RegisterDeviceType(string deviceTypeId, string instanceId)
        {
            lock (_Lock)
            {
                if (!_DeviceTypes.TryGetValue(deviceTypeId, out DeviceType deviceType))
                {
                    deviceType = new DeviceType();
                    _DeviceTypes.Add(deviceTypeId, deviceType);
                }
                deviceType.Instances.Add(instanceId);
            }
        }

        /// <summary>Unregisters an instance; the last one drops the device type and its files.</summary>
        public static void UnregisterDeviceType(string deviceTypeId, string instanceId)
        {
            lock (_Lock)
            {
                if (_DeviceTypes.TryGetValue(deviceTypeId, out DeviceType deviceType)
                    && deviceType.Instances.Remove(instanceId)
                    && deviceType.Instances.Count == 0)
                {
                    _DeviceTypes.Remove(deviceTypeId);
                }
            }
        }

        /// <summary>
        /// Adds the embedded resource file <paramref name="resourceFileName"/> (full manifest name,
        /// ending in ".resources") of an assembly to a registered device type. Registering a file
        /// again does nothing.
        /// </summary>
        public static void RegisterResourceFile(string deviceTypeId, AssemblyName assemblyName, string resourceFileName)
        {
            Assembly assembly = LoadAssembly(assemblyName);
            if (!assembly.GetManifestResourceNames().Contains(resourceFileName))
            {
                throw new MissingManifestResourceException(
                    string.Format("The assembly '{0}' has no resource '{1}'.", assembly.FullName, resourceFileName));
            }

            string baseName = resourceFileName.EndsWith(ResourcesExtension, StringComparison.Ordinal)
                ? resourceFileName.Substring(0, resourceFileName.Length - ResourcesExtension.Length)
                : resourceFileName;

            lock (_Lock)
            {
                DeviceType deviceType = GetDeviceType(deviceTypeId);
                if (!deviceType.Files.Any(f => f.BaseName == baseName && f.Assembly == assembly))
                {
                    deviceType.Files.Add(new ResourceFile(baseName, assembly));
                }
            }
        }

        /// <summary>Returns the resource access of a registered device type instance.</summary>
        public static IResourceManager GetResourceManager(string deviceTypeId, string instanceId)
        {
            lock (_Lock)
            {
                DeviceType deviceType = GetDeviceType(deviceTypeId);
                if (!deviceType.Instances.Contains(instanceId))
                {
                    throw new InvalidOperationException(
                        string.Format("The instance '{0}' of device type '{1}' is not registered.", instanceId, deviceTypeId));
                }
                return deviceType;
            }
        }

        private static DeviceType GetDeviceType(string deviceTypeId)
        {
            if (!_DeviceTypes.TryGetValue(deviceTypeId, out DeviceType deviceType))
            {
                throw new InvalidOperationException(
                    string.Format("The device type '{0}' is not registered.", deviceTypeId));
            }
            return deviceType;
        }

        private static Assembly LoadAssembly(AssemblyName assemblyName)
        {
            // An assembly loaded from a plug-in folder is not found by Load, so look among the
            // loaded ones first.
            foreach (Assembly loaded in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (string.Equals(loaded.GetName().Name, assemblyName.Name, StringComparison.OrdinalIgnoreCase))
                {
                    return loaded;
                }
            }
            return Assembly.Load(assemblyName);
        }

        /// <summary>One registered resource file.</summary>
        private sealed class ResourceFile
        {
            public ResourceFile(string baseName, Assembly assembly)
            {
                BaseName = baseName;
                Assembly = assembly;
                Manager = new ResourceManager(baseName, assembly);
            }

            public string BaseName { get; }

            public Assembly Assembly { get; }

            public ResourceManager Manager { get; }
        }

        /// <summary>A device type: its instances and files; serves as its resource manager.</summary>
        private sealed class DeviceType : IResourceManager
        {
            public readonly HashSet<string> Instances = new HashSet<string>();
            public readonly List<ResourceFile> Files = new List<ResourceFile>();

            public string GetString(string key)
            {
                return (string)Find(key, null, typeof(string)) ?? key;
            }

            public Image GetImage(string key)
            {
                return (Image)Find(key, null, typeof(Image));
            }

            public Image GetImage(LocalizedImage image)
            {
                return (Image)Find(image.Key, image.BaseName, typeof(Image));
            }

            /// <summary>
            /// Looks up a resource of the given type in the files, last registered first, optionally
            /// only in those whose base name is or ends with <paramref name="baseName"/>.
            /// </summary>
            private object Find(string key, string baseName, Type type)
            {
                ResourceFile[] files;
                lock (_Lock)
                {
                    files = Files.ToArray();
                }

                for (int i = files.Length - 1; i >= 0; i--)
                {
                    ResourceFile file = files[i];
                    if (baseName != null && file.BaseName != baseName && !file.BaseName.EndsWith("." + baseName, StringComparison.Ordinal))
                    {
                        continue;
                    }

                    object value = file.Manager.GetObject(key, CurrentFrameCulture);
                    if (type.IsInstanceOfType(value))
                    {
                        return value;
                    }
                }
                return null;
            }
        }
    }
}
