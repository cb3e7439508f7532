/*
 * Serves reads and directory searches for a device description library from one or two zip
 * archives, opened with given passwords, in place of the file system. A single instance is created
 * by Initialize and reached through Instance. Paths under the library root are turned into archive
 * entry names by stripping the root's prefix and switching to forward slashes. Opened entries are
 * read fully into memory as read contexts, which the fread, fgets and ferror style functions look
 * up by the C runtime stream's file number. FindFirstFileRedirection builds search contexts over a
 * cached list of all entries. A custom archive, when configured, takes precedence over the main
 * one both in directory listings and in that cached list.
 */
using System;
using System.Collections;
using System.IO;
using System.Globalization;
using CoDIA.Infrastructure.DesignByContract;
using CoDIA.Infrastructure.Logging;
using ICSharpCode.SharpZipLib.Zip;
using System.Text.RegularExpressions;


namespace DeviceDriver
{
    public partial class CZipFileAccessRedirectionProvider
    {
        /// <summary>
        /// Folder suffix that the constructor strips from the library path to get the prefix that
        /// is removed from incoming paths.
        /// </summary>
        private static string _ZipDDFolder = @"HCF\DDL\Library";
        /// <summary>
        /// Chunk size used when copying an entry into memory.
        /// </summary>
        private static int _ReadBufferLength = 4096;
        /// <summary>
        /// Set once by Initialize and never replaced.
        /// </summary>
        private static CZipFileAccessRedirectionProvider _Instance = null;

        private string _LibPath;
        /// <summary>
        /// libPath with a trailing HCF\DDL\Library removed; entry names inside the archives are
        /// relative to this prefix.
        /// </summary>
        private string _LibPathPrefix;
        /// <summary>
        /// Case-insensitive pattern anchored at the start of a path, used to remove _LibPathPrefix.
        /// </summary>
        private Regex _LibPathPrefixPattern;
        private string _ZipLibPath;
        /// <summary>
        /// Null when no custom archive was given.
        /// </summary>
        private string _CustomZipLibPath;
        private string _ZipLibPassword;
        private string _CustomZipLibPassword;
        /// <summary>
        /// Counters for read and search ids; each starts at 0 and is incremented before use, so
        /// issued ids begin at 1.
        /// </summary>
        private int _LastReadContextId;
        private int _LastSearchContextId;
        /// <summary>
        /// Read contexts keyed by the stream's file number, as looked up by freadRedirection and
        /// fgetsRedirection.
        /// </summary>
        private Hashtable _ReadContexts;
        /// <summary>
        /// Search contexts keyed by the handle that FindFirstFileRedirection returns.
        /// </summary>
        private Hashtable _FindContexts;

        /// <summary>
        /// Entry list of both archives, built on the first FindFirstFileRedirection and reused
        /// afterwards, so archive changes after that call are not seen.
        /// </summary>
        private ArrayList _ZipFileEntries;


        private CZipFileAccessRedirectionProvider(string libPath,
                                                  string libZipPath, string libZipPassword,
                                                  string customLibZipPath, string customLibZipPassword)
        {
            // libPath and libZipPath must be non-empty and the main archive must exist; the custom
            // archive is optional.
            DbC.Require(this, (libPath != null) && (libPath.Length > 0), "The 'libPath' argument is an empty string.");
            DbC.Require(this, (libZipPath != null) && (libZipPath.Length > 0), "The 'libZipPath' argument is an empty string.");
            DbC.Require(this, File.Exists(libZipPath), string.Format("The 'libZipPath={0}' file doesn't exists.", libZipPath));

            this._LibPath = libPath;
            this._ZipLibPath = libZipPath;
            this._ZipLibPassword = libZipPassword;
            this._CustomZipLibPath = ((customLibZipPath != null) && (customLibZipPath.Length > 0)) ? customLibZipPath : null;
            this._CustomZipLibPassword = customLibZipPassword;

            // Matches HCF\DDL\Library at the end of the path, with an optional trailing slash or
            // backslash. For example, libPath C:\Data\HCF\DDL\Library\ gives the prefix C:\Data\,
            // and a path that does not end this way is kept unchanged as the prefix.
            string pathSuffixPattern = string.Format(@"{0}[\\/]?$", Regex.Escape(CZipFileAccessRedirectionProvider._ZipDDFolder));
            this._LibPathPrefix = Regex.Replace(libPath, pathSuffixPattern, string.Empty, RegexOptions.CultureInvariant | RegexOptions.Singleline | RegexOptions.IgnoreCase);
            this._LibPathPrefixPattern = new Regex(string.Format(@"^{0}", Regex.Escape(this._LibPathPrefix)),
                                                   RegexOptions.CultureInvariant | RegexOptions.Singleline | RegexOptions.IgnoreCase);

            this._LastReadContextId = 0;
            this._LastSearchContextId = 0;
            this._ReadContexts = new Hashtable();
            this._FindContexts = new Hashtable();
        }

        private int GetNewFileReadContextId()
        {
            int nextContextId = 0;

            this._LastReadContextId += 1;
            nextContextId = this._LastReadContextId;

            return nextContextId;
        }

        private int GetNewFileSearchContextId()
        {
            int nextContextId = 0;

            this._LastSearchContextId += 1;
            nextContextId = this._LastSearchContextId;

            return nextContextId;
        }

        private string NormalizePathForZip(string path)
        {
            if (path != null)
            {
                // With prefix C:\Data\, the path C:\Data\HCF\DDL\Library\x.ddl becomes
                // HCF/DDL/Library/x.ddl; paths that do not start with the prefix only have their
                // slashes changed.
                path = this._LibPathPrefixPattern.Replace(path, string.Empty);
                path = path.Replace(@"\", @"/");
            }

            return path;
        }

        private string NormalizePathForDos(string path)
        {
            if (path != null)
            {
                // Reverses NormalizePathForZip: with prefix C:\Data\, HCF/DDL/x.ddl becomes
                // C:\Data\HCF\DDL\x.ddl; Path.Combine returns an already rooted path unchanged.
                path = Path.Combine(this._LibPathPrefix, path);
                path = path.Replace(@"/", @"\");
            }

            return path;
        }


        /// <param name="path">A relative path like: "/xyz/conversion.safedeviceservice"</param>
        /// <param name="zipFilePath">A physical path to an archive file</param>
        /// <param name="ignoreFail">To distinguish between critical and none critical failures.</param>
        private unsafe CZipFileReadContext OpenZipFileReadContext(string path, string zipFilePath, string zipFilePassword, bool* ignoreFail)
        {
            CZipFileReadContext readContext = null;
            ZipFile zipFile = null;
            string normalizedPath = null;
            int entryIndex = 0;
            Stream zipInputStream = null;
            byte[] buffer = null;
            int readLength = 0;
            MemoryStream memoryStream = null;


            // see: http://help.globalscape.com/help/archive_encryption/wind/man.FAQ.Decompression_Errors.html
            zipFile = null;


            *ignoreFail = false;


            // A missing archive, or an entry that is not in it, sets ignoreFail to true and
            // returns null, marking the failure as non-critical. Other failures are logged, leave
            // ignoreFail false and also return null.
            if (File.Exists(zipFilePath))
            {
                zipFile = null;
                try
                {
                    zipFile = new ZipFile(zipFilePath);

                    normalizedPath = this.NormalizePathForZip(path);
                    zipInputStream = null;
                    try
                    {
                        // Entry names are matched ignoring case.
                        entryIndex = zipFile.FindEntry(normalizedPath, true);
                        if (entryIndex >= 0)
                        {
                            // Reading continues only when this first, password-less open throws
                            // ZipException; then the password is set and the entry is opened
                            // again.
                            bool proceed = true;
                            try
                            {
                                zipInputStream = zipFile.GetInputStream(entryIndex);
                                Log.Error(this, string.Format("fopenRedirection: Failed to extract the file: {0}. The zip-file '{1}' password is wrong.", path, zipFilePath));
                                proceed = false;
                            }
                            catch (ZipException)
                            {// ZipException is thrown if the entry is encrypted
                                zipInputStream = null;
                            }
                            if (proceed)
                            {
                                zipFile.Password = zipFilePassword;
                                zipInputStream = zipFile.GetInputStream(entryIndex);
                                if (zipInputStream != null && zipInputStream.CanRead)
                                {
                                    memoryStream = new MemoryStream();
                                    buffer = new byte[CZipFileAccessRedirectionProvider._ReadBufferLength];
                                    buffer.Initialize();
                                    readLength = 0;
                                    // Copies the whole entry into memory in 4096-byte chunks until
                                    // Read returns 0, then rewinds so that reads start at byte 0.
                                    do
                                    {
                                        readLength = zipInputStream.Read(buffer, 0, buffer.Length);
                                        memoryStream.Write(buffer, 0, readLength);
                                    } while (readLength > 0);
                                    memoryStream.Seek(0, SeekOrigin.Begin);

                                    // The context owns the memory stream; the zip input stream and
                                    // the archive are closed in the finally blocks before the
                                    // method returns.
                                    int nextContextId = this.GetNewFileReadContextId();
                                    readContext = new CZipFileReadContext(nextContextId, memoryStream);
                                }
                                else
                                {
                                    Log.Error(this, string.Format("fopenRedirection: failed to read the file: {0}", path));
                                }
                            }
                        }
                        else
                        {
                            *ignoreFail = true;
                        }
                    }
                    catch (Exception ex)
                    {
                        Log.Error(this, string.Format("fopenRedirection: failed to extract the file: {0}. Possible the zip-file '{1}' password is wrong.",
                                                      path, zipFilePath), ex);
                    }
                    finally
                    {
                        if (zipInputStream != null)
                        {
                            zipInputStream.Close();
                            zipInputStream.Dispose();
                        }
                    }
                }
                catch (Exception ex)
                {
                    Log.Error(this, string.Format("fopenRedirection: opening zip-file failed: {0}", zipFilePath), ex);
                }
                finally
                {
                    if (zipFile != null)
                    {
                        zipFile.Close();
                    }
                }
            }
            else
            {
                *ignoreFail = true;
            }

            return readContext;
        }


        private string[] GetDirectoryItems(string path, string searchPattern, bool searchDirectories)
        {
            ArrayList primaryResult = null;
            ArrayList secondaryResult = null;

            primaryResult = null;
            secondaryResult = null;

            // Custom archive results come first. Each is compared case-insensitively with the main
            // archive's results, and the first match there is removed. Example: custom [a.ddl] and
            // main [A.DDL, b.ddl] give [a.ddl, b.ddl]. Both calls must return a list, since Count
            // is read without a null check.
            primaryResult = this.GetDirectoryItems(path, searchPattern, searchDirectories, this.CustomZipLibPath, this._CustomZipLibPassword);
            secondaryResult = this.GetDirectoryItems(path, searchPattern, searchDirectories,
                                                      this.ZipLibPath, this._ZipLibPassword);

            for (int i = 0; i < primaryResult.Count; i++)
            {
                string primaryLibPathResult = primaryResult[i] as string;
                if (primaryLibPathResult != null)
                {
                    int duplicateIndex = -1;
                    for (int j = 0; j < secondaryResult.Count; j++)
                    {
                        string secondaryLibPathResult = secondaryResult[j] as string;
                        if ((secondaryLibPathResult != null) &&
                             string.Compare(primaryLibPathResult, secondaryLibPathResult, true, CultureInfo.InvariantCulture) == 0)
                        {
                            duplicateIndex = j;
                            break;
                        }
                    }

                    if (duplicateIndex != -1)
                    {
                        secondaryResult.RemoveAt(duplicateIndex);
                    }
                }
            }

            primaryResult.AddRange(secondaryResult);
            string[] items = primaryResult.ToArray(typeof(string)) as string[];

            return items;
        }

        private bool PathExists(string path, string zipFilePath, string zipFilePassword)
        {
            ZipFile zipFile = null;
            string normalizedPath = null;
            string normalizedPathAsDir = null;
            bool foundPath = false;
            System.Collections.IEnumerator iterator = null;
            ZipEntry entry = null;

            normalizedPathAsDir = null;
            iterator = null;
            entry = null;

            // A null or empty path, or a missing archive, returns false without opening anything.
            if ((path != null) && (path.Length > 0) && File.Exists(zipFilePath))
            {
                zipFile = null;
                try
                {
                    zipFile = new ZipFile(zipFilePath);
                    zipFile.Password = zipFilePassword;
                    normalizedPath = this.NormalizePathForZip(path);
                    // Directory entries carry a trailing slash in zip archives, so HCF/DDL/Library
                    // matches the entry HCF/DDL/Library/, while files must match the name exactly;
                    // both comparisons ignore case.
                    normalizedPathAsDir = normalizedPath;
                    if (!normalizedPathAsDir.EndsWith("/"))
                    {
                        normalizedPathAsDir = normalizedPathAsDir + "/";
                    }

                    iterator = zipFile.GetEnumerator();
                    while (iterator.MoveNext())
                    {
                        entry = iterator.Current as ZipEntry;
                        if (entry != null)
                        {
                            if (entry.IsFile)
                            {
                                if (string.Compare(normalizedPath, entry.Name, true, CultureInfo.InvariantCulture) == 0)
                                {
                                    foundPath = true;
                                    break;
                                }
                            }
                            else if (entry.IsDirectory)
                            {
                                if (string.Compare(normalizedPathAsDir, entry.Name, true, CultureInfo.InvariantCulture) == 0)
                                {
                                    foundPath = true;
                                    break;
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Access errors are logged and reported as not found.
                    Log.Error(this, string.Format("PathExists: zip-file access failed: {0}", zipFilePath), ex);
                }
                finally
                {
                    if (zipFile != null)
                    {
                        zipFile.Close();
                    }
                }
            }

            return foundPath;
        }

        private bool FillZipFileEntryInfos(Hashtable entries, string zipFilePath, string zipFilePassword)
        {
            ZipFile zipFile = null;
            IEnumerator iterator = null;
            ZipEntry entry = null;
            bool success = false;
            Exception exception = null;
            CZipFileEntryInfo entryInfo = null;

            exception = null;
            success = false;
            // A missing archive, including a null path, returns false and leaves the table
            // unchanged.
            if (File.Exists(zipFilePath))
            {
                zipFile = null;
                try
                {
                    zipFile = new ZipFile(zipFilePath);
                    zipFile.Password = zipFilePassword;

                    iterator = zipFile.GetEnumerator();
                    while (iterator.MoveNext())
                    {
                        entry = iterator.Current as ZipEntry;
                        DbC.Assert(this, entry != null, "FillZipFileEntryInfos(): entry is no SharpZipLib::Zip::ZipEntry");

                        entryInfo = new CZipFileEntryInfo(entry.Name, entry.IsDirectory, (int)entry.Size);
                        // Keyed by the exact entry name, so a later archive replaces same-named
                        // entries from an earlier one; sizes are narrowed to int.
                        entries[entry.Name] = entryInfo;
                    }

                    success = true;
                }
                catch (Exception ex)
                {
                    // Failures are logged at info level only; entries added before the failure
                    // stay in the table.
                    exception = ex;
                    Log.Info(this, string.Format("FillZipFileEntryInfos: opening zip-file failed: {0}", zipFilePath), exception);
                }
                finally
                {
                    if (zipFile != null)
                    {
                        zipFile.Close();
                    }
                }
            }

            return success;
        }


        public static void Initialize(string libPath, string libZipPath, string libZipPassword, string customLibZipPath, string customLibZipPassword)
        {
            string message = null;

            // The first call creates the instance. Later calls are compared case-insensitively on
            // the three paths, not the passwords: identical paths do nothing, while different ones
            // raise an assertion failure, log a critical message and keep the existing instance.
            if (CZipFileAccessRedirectionProvider._Instance == null)
            {
                CZipFileAccessRedirectionProvider._Instance = new CZipFileAccessRedirectionProvider(libPath, libZipPath, libZipPassword, customLibZipPath, customLibZipPassword);
            }
            else if (string.Compare(libPath, CZipFileAccessRedirectionProvider._Instance.LibPath, true, CultureInfo.InvariantCulture) != 0 ||
                     string.Compare(libZipPath, CZipFileAccessRedirectionProvider._Instance.ZipLibPath, true, CultureInfo.InvariantCulture) != 0 ||
                     string.Compare(customLibZipPath, CZipFileAccessRedirectionProvider._Instance.CustomZipLibPath, true, CultureInfo.InvariantCulture) != 0)
            {
                message = string.Format("Failed to initialize the CZipFileAccessRedirectionProvider to new DDLib location, it is already initialized to an other location." +
                                 "{0}Current Location [Lib]: {1}{0}Current Location [ZipLib]: {2}{0}Current Location [CustomerZipLib]: {3}" +
                                 "{0}New Location [Lib]: {4}{0}New Location [ZipLib]: {5}{0}New Location [CustomerZipLib]: {6}" +
                                 "{0}The new location is ignored.",
                                 Environment.NewLine,
                                 CZipFileAccessRedirectionProvider._Instance.LibPath,
                                 CZipFileAccessRedirectionProvider._Instance.ZipLibPath,
                                 CZipFileAccessRedirectionProvider._Instance.CustomZipLibPath,
                                 libPath, libZipPath, customLibZipPath);
                CAssertion.Fail(message);
                Log.Critical(typeof(CZipFileAccessRedirectionProvider), message);
            }
        }

        public static CZipFileAccessRedirectionProvider Instance
        {
            get { return CZipFileAccessRedirectionProvider._Instance; }
        }

        public string LibPath
        {
            get { return this._LibPath; }
        }

        public string ZipLibPath
        {
            get { return this._ZipLibPath; }
        }

        public string CustomZipLibPath
        {
            get { return this._CustomZipLibPath; }
        }


        // see: http://msdn.microsoft.com/en-us/library/h7f87twz(VS.80).aspx
        public unsafe uint freadRedirection(void* buffer, uint size, uint count, _iobuf* stream)
        {
            int i = 0;
            uint newSize = 0;
            byte[] arrayBuf = null;
            CZipFileReadContext readContext = null;

            arrayBuf = null;

            uint finalCount = 0;

            // Returns the number of complete items of size bytes copied, as fread does: with size
            // 4, count 3 and 10 bytes left, all 10 bytes are copied and 2 is returned. A null
            // stream or an unknown or closed context gives 0, and exceptions are logged.
            if (stream != null)
            {
                readContext = this._ReadContexts[stream->_file] as CZipFileReadContext;
                if (readContext != null && readContext.Stream != null)
                {
                    try
                    {
                        // Reads into a managed buffer of size * count bytes and copies it byte by
                        // byte into the caller's buffer, counting an item each time size bytes are
                        // complete.
                        arrayBuf = new byte[size * count];
                        arrayBuf.Initialize();
                        int readCount = readContext.Stream.Read(arrayBuf, 0, arrayBuf.Length);
                        byte* pBuffer = (byte*)buffer;
                        newSize = 0;
                        for (i = 0; i < readCount; i++)
                        {
                            pBuffer[i] = arrayBuf[i];
                            ++newSize;
                            if (newSize == size)
                            {
                                ++finalCount;
                                newSize = 0;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        Log.Error(this, "freadRedirection: exception", ex);
                    }
                }
            }

            return finalCount;
        }

        public unsafe sbyte* fgetsRedirection(sbyte* buffer, int count, _iobuf* stream)
        {
            int i, b;
            sbyte* writeLimit = (sbyte*)0;
            CZipFileReadContext readContext = null;

            writeLimit = (sbyte*)0;

            // Like fgets, this reads at most count - 1 bytes, stopping after a newline or at the
            // end of the stream, then writes a terminating zero. With count 5 and remaining data
            // "ab\ncd" it stores "ab\n" and returns buffer; if nothing was read it returns a null
            // pointer, which signals end of file.
            if (stream != null)
            {
                readContext = this._ReadContexts[stream->_file] as CZipFileReadContext;
                if (readContext != null)
                {
                    try
                    {
                        i = 0;
                        while (i < (count - 1))
                        {
                            b = readContext.Stream.ReadByte();
                            if (b == -1)
                            {
                                break;
                            }
                            buffer[i] = (sbyte)b;
                            i++;
                            if (b == '\n')
                            {
                                break;
                            }
                        }
                        buffer[i] = (sbyte)'\x0000';
                        writeLimit = (i > 0) ? buffer : (sbyte*)0;
                    }
                    catch (Exception ex)
                    {
                        Log.Error(this, "fgetsRedirection: exception", ex);
                    }
                }
            }

            return writeLimit;
        }

        public unsafe int ferrorRedirection(_iobuf* stream)
        {
            // Always reports no error, whatever the stream.
            return 0; // no error
        }

        public unsafe void* FindFirstFileRedirection(char* awchFileToFind, char* awchFoundFileName,
                                                     int* iAttributes)
        {
            string fileToFind = null;
            Hashtable entries = null;

            fileToFind = null;
            CZipFileFindContext findContext = null;
            long invalidFileHandle = -1;
            int nextHandle = 0;

            // The combined entry list is built once: the main archive first, then the custom one,
            // whose entries replace main entries of the same name.
            if (this._ZipFileEntries == null)
            {
                entries = new Hashtable();
                this.FillZipFileEntryInfos(entries, this.ZipLibPath, this._ZipLibPassword);
                this.FillZipFileEntryInfos(entries, this.CustomZipLibPath, _CustomZipLibPassword);
                this._ZipFileEntries = new ArrayList(entries.Values);
            }

            // The wide-character name is converted and normalized to an archive path before
            // matching.
            fileToFind = new string(awchFileToFind);
            fileToFind = this.NormalizePathForZip(fileToFind);
            findContext = new CZipFileFindContext(fileToFind, this._ZipFileEntries.GetEnumerator());
            // A context is stored only when a first match exists. Its handle comes from the search
            // counter, so valid handles start at 1, while -1 is returned when nothing matches.
            if (this.GetNextMatchingZipFileEntryInfo(findContext, awchFoundFileName, iAttributes))
            {
                nextHandle = this.GetNewFileSearchContextId();
                this._FindContexts.Add(nextHandle, findContext);
                invalidFileHandle = nextHandle;
            }

            return (void*)invalidFileHandle;
        }


        public string[] GetDirectoryFiles(string path, string searchPattern)
        {
            // searchDirectories false lists files; GetDirectoryDirectories passes true to list
            // folders.
            string[] files = this.GetDirectoryItems(path, searchPattern, false);
            return files;
        }

        public string[] GetDirectoryDirectories(string path, string searchPattern)
        {
            string[] directoryies = this.GetDirectoryItems(path, searchPattern, true);
            return directoryies;
        }
    }

    internal partial class CZipFileReadContext
    {
        /// <summary>
        /// Id given by OpenZipFileReadContext when the context was created.
        /// </summary>
        private int _FileHandle;
        /// <summary>
        /// Holds the whole entry content, positioned at the start when created; Close sets it to
        /// null.
        /// </summary>
        private System.IO.MemoryStream _Stream;

        public CZipFileReadContext(int fileHandle, System.IO.MemoryStream stream)
        {
            this._FileHandle = fileHandle;
            this._Stream = stream;
        }

        public void Close()
        {
            // A second Close does nothing because the stream is already null, and freadRedirection
            // then treats the context as unreadable.
            if (this._Stream != null)
            {
                this._Stream.Close();
                this._Stream.Dispose();
                this._Stream = null;
            }
        }

        public int FileHandle
        {
            get { return this._FileHandle; }
        }

        public System.IO.MemoryStream Stream
        {
            get { return this._Stream; }
        }
    }
}
