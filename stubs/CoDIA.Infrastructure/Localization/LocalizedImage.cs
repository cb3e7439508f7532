// Stand-in for the vendor infrastructure library: the descriptor of a localized image.
namespace CoDIA.Infrastructure.Localization
{
    /// <summary>
    /// Names an image in a resource file: <c>baseName</c> is the tail of the registered resource
    /// file name without ".resources" (e.g. "My.Namespace.Images"), <c>key</c> the resource name.
    /// The id and description only document the image.
    /// </summary>
    public class LocalizedImage
    {
        /// <summary>Creates the descriptor.</summary>
        public LocalizedImage(string baseName, string key, string id, string description)
        {
            BaseName = baseName;
            Key = key;
        }

        internal string BaseName { get; }

        internal string Key { get; }
    }
}
