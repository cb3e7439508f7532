using CoDIA.Infrastructure.DesignByContract;
using ICSharpCode.SharpZipLib.Zip;
using System.Collections;
using System.Text.RegularExpressions;

namespace DeviceDriver
{
	/// <summary>
	/// Walks archive entries and stops at the next one whose name matches the pattern for its kind.
	/// </summary>
	internal class CZipFileFindContext
	{
		private Regex _FileNameSearchPattern;

		private Regex _DirectoryNameSearchPattern;

		private IEnumerator _CurrentEntry;

		/// <summary>
		/// The search walks the given entries; * and ? of the path to find do not cross a folder.
		/// </summary>
		public CZipFileFindContext(string fileToFind, IEnumerator entries)
		{
			string pattern = WildcardToRegex(fileToFind);
			_FileNameSearchPattern = new Regex(pattern + "$", RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);
			_DirectoryNameSearchPattern = new Regex(pattern + "/$", RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);
			_CurrentEntry = entries;
		}

		/// <summary>
		/// The start of a pattern matching a name with the wildcards * and ?.
		/// </summary>
		public static string WildcardToRegex(string wildcards)
		{
			return "^" + Regex.Escape(wildcards).Replace(@"\*", "[^/]*").Replace(@"\?", "[^/]");
		}

		public CZipFileEntryInfo CurrentEntry
		{
			get
			{
				return _CurrentEntry.Current as CZipFileEntryInfo;
			}
		}

		/// <summary>
		/// Returns false once the enumerator is exhausted without a match; CurrentEntry then
		/// reflects the last entry visited, not a match.
		/// </summary>
		public bool MoveNext()
		{
			bool result = false;
			while (_CurrentEntry.MoveNext())
			{
				CZipFileEntryInfo zipFileEntryInfo = CurrentEntry;
				DbC.Assert(this, zipFileEntryInfo != null, "MoveNext(): CurrentEntry is no CZipFileEntryInfo");
				// Directories and files are tested against separate patterns, so a file name never
				// matches the directory pattern.
				Regex regex = zipFileEntryInfo.IsDirectory ? _DirectoryNameSearchPattern : _FileNameSearchPattern;
				if (regex.IsMatch(zipFileEntryInfo.FileName))
				{
					result = true;
					break;
				}
			}
			return result;
		}
	}
}
