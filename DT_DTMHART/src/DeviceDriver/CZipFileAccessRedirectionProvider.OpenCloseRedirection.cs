using System;
using System.Collections;
using System.IO;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using ICSharpCode.SharpZipLib.Zip;

namespace DeviceDriver
{
    public partial class CZipFileAccessRedirectionProvider
    {
        /// <summary>
        /// The items of one folder of one archive that match the pattern, as disk paths; an
        /// archive that is not given or missing has none.
        /// </summary>
        private ArrayList GetDirectoryItems(string path, string searchPattern, bool searchDirectories,
                                            string zipFilePath, string zipFilePassword)
        {
            ArrayList items = new ArrayList();

            if ((zipFilePath != null) && File.Exists(zipFilePath))
            {
                string folder = this.NormalizePathForZip(path).TrimEnd('/') + "/";
                Regex pattern = new Regex(CZipFileFindContext.WildcardToRegex(searchPattern) + "$",
                                          RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);
                ZipFile zipFile = new ZipFile(zipFilePath);
                try
                {
                    zipFile.Password = zipFilePassword;
                    foreach (ZipEntry entry in zipFile)
                    {
                        string name = entry.Name.TrimEnd('/');
                        if ((entry.IsDirectory == searchDirectories) &&
                            name.StartsWith(folder, StringComparison.OrdinalIgnoreCase) &&
                            pattern.IsMatch(name.Substring(folder.Length)))
                        {
                            items.Add(this.NormalizePathForDos(name));
                        }
                    }
                }
                finally
                {
                    zipFile.Close();
                }
            }

            return items;
        }

        /// <summary>
        /// fopen for a file of the DD library: the file is read from the custom archive, or from
        /// the main archive when the custom one does not hold it. Null when neither holds it or it
        /// cannot be read.
        /// </summary>
        public unsafe _iobuf* fopenRedirection(char* awchFileName)
        {
            string path = new string(awchFileName);
            bool ignoreFail = false;
            _iobuf* stream = null;

            CZipFileReadContext readContext = this.OpenZipFileReadContext(path, this.CustomZipLibPath, this._CustomZipLibPassword, &ignoreFail);
            if ((readContext == null) && ignoreFail)
            {
                readContext = this.OpenZipFileReadContext(path, this.ZipLibPath, this._ZipLibPassword, &ignoreFail);
            }
            if (readContext != null)
            {
                this._ReadContexts.Add(readContext.FileHandle, readContext);
                stream = (_iobuf*)Marshal.AllocHGlobal(sizeof(_iobuf));
                stream->_file = readContext.FileHandle;
            }

            return stream;
        }

        /// <summary>
        /// fclose for a file opened by fopenRedirection.
        /// </summary>
        public unsafe int fcloseRedirection(_iobuf* stream)
        {
            CZipFileReadContext readContext = this._ReadContexts[stream->_file] as CZipFileReadContext;
            if (readContext != null)
            {
                readContext.Close();
                this._ReadContexts.Remove(stream->_file);
            }
            Marshal.FreeHGlobal((IntPtr)stream);
            return 0;
        }

        /// <summary>
        /// FindNextFile for a search started by FindFirstFileRedirection.
        /// </summary>
        public unsafe bool FindNextFileRedirection(void* hFindFile, char* awchFoundFileName, int* iAttributes)
        {
            CZipFileFindContext findContext = this._FindContexts[(int)hFindFile] as CZipFileFindContext;
            return (findContext != null) && this.GetNextMatchingZipFileEntryInfo(findContext, awchFoundFileName, iAttributes);
        }

        /// <summary>
        /// FindClose for a search started by FindFirstFileRedirection.
        /// </summary>
        public unsafe void FindCloseRedirection(void* hFindFile)
        {
            this._FindContexts.Remove((int)hFindFile);
        }

        /// <summary>
        /// Moves the search to the next matching entry and hands out its name (without folder)
        /// and its attributes (directory or normal file).
        /// </summary>
        private unsafe bool GetNextMatchingZipFileEntryInfo(CZipFileFindContext findContext, char* awchFoundFileName, int* iAttributes)
        {
            bool found = findContext.MoveNext();

            if (found)
            {
                CZipFileEntryInfo entry = findContext.CurrentEntry;
                string name = Path.GetFileName(entry.FileName.TrimEnd('/'));
                for (int i = 0; i < name.Length; i++)
                {
                    awchFoundFileName[i] = name[i];
                }
                awchFoundFileName[name.Length] = '\0';
                *iAttributes = entry.IsDirectory ? 0x10 : 0x80;
            }

            return found;
        }
    }
}
