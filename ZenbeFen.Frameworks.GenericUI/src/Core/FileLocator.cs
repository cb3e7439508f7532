using System;
using System.IO;

namespace ZenbeFen.Frameworks.GenericUI.Core
{
    /// <summary>
    /// Finds a file by name in a list of folders, in their order.
    /// </summary>
    public class FileLocator
    {
        public FileLocator(string[] searchPaths)
        {
            _SearchPaths = searchPaths ?? new string[0];
        }

        /// <summary>
        /// The full path of the first folder's file of that name; a rooted name that exists is
        /// returned as is; null when no folder holds it.
        /// </summary>
        public string Locate(string fileName)
        {
            if (string.IsNullOrEmpty(fileName))
            {
                return null;
            }
            if (Path.IsPathRooted(fileName))
            {
                return File.Exists(fileName) ? fileName : null;
            }
            foreach (string searchPath in _SearchPaths)
            {
                if (!string.IsNullOrEmpty(searchPath))
                {
                    string candidate = Path.Combine(searchPath, fileName);
                    if (File.Exists(candidate))
                    {
                        return candidate;
                    }
                }
            }
            return null;
        }

        private readonly string[] _SearchPaths;
    }
}
