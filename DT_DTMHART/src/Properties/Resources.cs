using System.Globalization;
using System.Resources;

namespace DeviceDriverHostRuntime.Properties
{
    /// <summary>
    /// Strongly typed access to the driver's string resources (Resources.resx).
    /// </summary>
    internal class Resources
    {
        private static ResourceManager _resourceManager = new ResourceManager(
            "DeviceDriverHostRuntime.Properties.Resources", typeof(Resources).Assembly);

        /// <summary>
        /// Label of the device tag.
        /// </summary>
        internal static string TagLabel
        {
            get { return _resourceManager.GetString("TagLabel", CultureInfo.CurrentUICulture); }
        }
    }
}
