using System;
using System.Collections;
using System.IO;

namespace DeviceModelManager
{
	/// <summary>
    /// Catalog in which the available versions of drivers are listed.
	/// </summary>
	/// <remarks>
	/// The following structure is expected within these folders:
    /// /drivers/&lt;type>/&lt;driver-version>/Zalrino.DeviceModelServer.exe
	/// 
	/// This class is made thread save.
	/// </remarks>
	public class DDCatalog : IEnumerable
	{
        // Hashtable of Hashtables
        private Hashtable _catalog;
			
        // thread save lock
		private Object _lock;

		public DDCatalog()
		{
			_lock = new Object();
			ClearCatalog();
		}

		/// <summary>
		/// Will clear the catalog.
		/// </summary>
		public void ClearCatalog()
		{
			// Swaps in a new table rather than clearing in place, without taking the lock.
			_catalog = new Hashtable();
		}

		/// <summary>
		/// Will add a directory to the catalog. 
		/// </summary>
		/// <param name="path">Path to folder, which includes the driver type folders.</param>
		public void AddDirectoryToCatalog(string path)
		{
			// handle all the different driver types
			DirectoryInfo parentFolder = new DirectoryInfo(path);
			// A missing directory is ignored and leaves the catalog unchanged.
			if (parentFolder.Exists)
			{
				lock(_lock)
				{
                    // handle all version folders
                    foreach (DirectoryInfo typeFolder in parentFolder.GetDirectories())
					{
                        foreach (DirectoryInfo versionFolder in typeFolder.GetDirectories())
                        {
                            // A version folder counts only if it holds the host executable
                            // directly; other folders are skipped.
                            if (File.Exists(Path.Combine(versionFolder.FullName, Config.DmmHostFileName)))
                            {
                                DDCatalogItem fileProperties = new DDCatalogItem(Path.Combine(versionFolder.FullName, Config.DmmHostFileName));

                                // Keys are folder names as returned by the file system, so lookup
                                // in GetDD is case sensitive.
                                Hashtable versionsOfType = _catalog[typeFolder.Name] as Hashtable;
                                if (versionsOfType == null)
                                {
                                    versionsOfType = new Hashtable();
                                    versionsOfType.Add(versionFolder.Name, fileProperties);
                                    _catalog.Add(typeFolder.Name, versionsOfType);
                                }
                                else
                                {
                                    // Adding several directories lets a later one replace an
                                    // earlier one's entry for the same type and version.
                                    if (versionsOfType.ContainsKey(versionFolder.Name))
                                    { // overwrite the last entry 
                                        versionsOfType[versionFolder.Name] = fileProperties;
                                    }
                                    else
                                    {
                                        versionsOfType.Add(versionFolder.Name, fileProperties);
                                    }
                                }
                            }
                        }
					}
				}
			}
		}

		/// <summary>
		/// Will return the resource to the DD with the given type and version number.
		/// </summary>
		/// <param name="type">Device driver's type name</param>
		/// <param name="version">Selected Device driver's version number</param>
		/// <returns>Properties of DD, else null</returns>
		public DDCatalogItem GetDD(string type, string version)
		{
			DDCatalogItem result = null;

			lock(_lock)
			{
				Hashtable typeVersions = _catalog[type] as Hashtable;
				if (typeVersions != null)
				{
					// Returns null for an unknown type or version; callers must check.
					result = typeVersions[version] as DDCatalogItem;
				}
			}

			return result;
		}

        #region IEnumerable Member

        /// <summary>
        /// Enumerates the live table without the lock, so adding directories during enumeration can
        /// throw.
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            return _catalog.GetEnumerator();
        }

        #endregion
    }

    /// <summary>
    /// Represents an item from the Device Driver Catalog.
    /// </summary>
    public class DDCatalogItem
    {
        public readonly string DdHostPathFilename;

        public DDCatalogItem(string ddHostPathFilename)
        {
            this.DdHostPathFilename = ddHostPathFilename;
        }
    }


}
