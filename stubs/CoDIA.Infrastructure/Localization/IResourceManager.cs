// Stand-in for the vendor infrastructure library: the resource access interface of a device type.
using System.Drawing;

namespace CoDIA.Infrastructure.Localization
{
    /// <summary>
    /// Serves strings and images from the resource files registered for a device type, in the
    /// culture of <see cref="CodiaResourceManager.CurrentFrameCulture"/>.
    /// </summary>
    public interface IResourceManager
    {
        /// <summary>Returns the string named <paramref name="key"/>, or the key itself if none is found.</summary>
        string GetString(string key);

        /// <summary>Returns the image named <paramref name="key"/>, or null if none is found.</summary>
        Image GetImage(string key);

        /// <summary>Returns the described image, or null if none is found.</summary>
        Image GetImage(LocalizedImage image);
    }
}
