/*
 * Plain record of one zip archive entry: its name, whether it is a folder, and its size.
 */
using DeviceDriver;
using ICSharpCode.SharpZipLib.Zip;

namespace DeviceDriver
{
	internal class CZipFileEntryInfo
	{
		public string FileName;

		public bool IsDirectory;

		public int FileSize;

		public CZipFileEntryInfo(string fileName, bool isDirectory, int fileSize)
		{
			FileName = fileName;
			IsDirectory = isDirectory;
			FileSize = fileSize;
		}
	}
}
