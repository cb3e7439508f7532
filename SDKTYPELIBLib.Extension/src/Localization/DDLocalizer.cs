/*
 * Picks the text for one language out of a multi-language string, and fetches such strings from a
 * dictionary module through the message system. Texts look like "|en|Hello|de|Hallo": a language
 * id wrapped in '|' precedes each translation, and a doubled "||" or an escaped "\|" stands for a
 * literal bar. Localize normalizes the language id, GetLangText finds the matching section or
 * falls back to English, and GetLangTextFrom with FindSeparatorPos cuts that section out. The
 * key-based overloads first send the keys to the "DtmDictionary" module and wait for its reply.
 */
using System;
using SDKTYPELIBLib.Extension.InterModuleCommunication;

namespace SDKTYPELIBLib.Extension.Localization
{
	/// <summary>
	/// This is a static class with the supported DD functions.
	/// </summary>
	public sealed class DDLocalizer
	{

		/// <summary>
		/// Default language id.
		/// </summary>
		public const string LangIdDefault = "en";

		/// <summary>
		///Default language id, wrapped with the special separator.
		/// </summary>
		public const string LangIdDefaultWithSeparator = "|en|";

		/// <summary>
		/// SDK target module identifier for dictionary lookup.
		/// </summary>
		public const string DictionaryLookupTargetModuleId = "DtmDictionary";

		/// <summary>
		/// Dictionary lookup message name.
		/// </summary>
		public const string DictionaryLookupMessageName = "DtmDictionaryLookupMessage";

		private const char LangIdSeparator = '|';
		private const char EscapeCharacter = '\\';
		private const string LangIdSeparatorString = "|";
		private const string EscapedSeparator = @"\|";
		private const string NotReplacedLangIdSeparator = "||";

		/// <summary>
		/// Private constructor. Can't create an instance of this class.
		/// </summary>
		private DDLocalizer()
		{}

		/// <summary>
		/// Add language separator-tags to language string, if not exist.
		/// </summary>
		/// <param name="language">Language id.</param>
		public static string NormalizeLanguageId(string language)
		{
			string normalizedLanguageId;

			// "de" becomes "|de|", and null or empty becomes "|en|". Only the first character is
			// checked, so "|de" is returned unchanged.
			if ((null != language) && (0 < language.Length))
			{
				if (LangIdSeparator != language[0])
					normalizedLanguageId = LangIdSeparator + language + LangIdSeparator;
				else
					normalizedLanguageId = language;
			}
			else
			{
				normalizedLanguageId = DDLocalizer.LangIdDefaultWithSeparator;
			}

			return normalizedLanguageId;
		}

		/// <summary>
		/// Localize the given text.
		/// </summary>
		/// <param name="text">The text to be localized.</param>
		/// <param name="language">The specified language. If null, en will be applied.</param>
		/// <returns>The localized text.</returns>
		public static string Localize(string text, string language)
		{
			string result;

			// Null or empty text gives an empty string without looking at the language.
			if ((null != text) && (0 < text.Length))
			{   
				// The given language is normalized to be with "|xx|" format.
				language = DDLocalizer.NormalizeLanguageId(language);

				// Do the language substitution on 'text'.
				result = GetLangText(text, language);
			}
			else
			{
				result = string.Empty;
			}

			return result;
		}

		/// <summary>
		/// Localize the dictionary item which is obtained from the given key.
		/// If the item is obtianed, do the localization according to the specified language.
		/// </summary>
		/// <param name="key">The key to be lookuped.</param>
		/// <param name="language">The specified language.</param>
		/// <param name="interactionController"> The given signal mediator.</param>
		/// <returns>The translated text. </returns>
		public static string Localize(string key, string language, 
			SDKInteractionController interactionController)
		{
			// Get the dictionary item from the given key.
			string text = DictionaryLookup(key, interactionController);

			// Do the localization on the text.
			string ret = DDLocalizer.Localize(text, language);

			return ret;
		}

		/// <summary>
		/// Localize items which are obtained from the given key array. 
		/// If any item is obtianed, do the localization according to the specified language.
		/// </summary>
		/// <param name="keys">The keys to be lookuped.</param>
		/// <param name="language">The specified language.</param>
		/// <param name="interactionController"> The given signal mediator.</param>
		/// <returns>The translated text array.</returns>
		public static string[] Localize(string[] keys, string language, 
			SDKInteractionController interactionController)
		{
			string[] texts = DictionaryLookup(keys, interactionController);
			string[] ret = new string[] {};

			// Each looked-up text is localized separately, and a null or empty entry becomes an
			// empty string.
			if (null != texts)
			{
				ret = new string[texts.Length];

				for (int i = 0; i < texts.Length; i++)
				{
					ret[i] = DDLocalizer.Localize(texts[i], language);
				}
			}

			return ret;
		}

		/// <summary>
		/// Get the item of DD dictionary with the given key, if the dictionary exist.
		/// </summary>
		/// <param name="key">E.g. the result of DDWorkaround.GetDictString((int)index).</param>
		/// <param name="interactionController">The given signal mediator.</param>
		/// <returns>The looked up dictionary item.</returns>
		public static string DictionaryLookup(string key,
			SDKInteractionController interactionController)
		{
			string[] keys = new string[1];
			keys[0] = key;

			// A one-key array always yields a one-entry result, so index 0 exists.
			string[] result = DictionaryLookup(keys, interactionController);

			return result[0];
		}

		/// <summary>
		/// Get the item of DD dictionary with the given key array, if the dictionary exist.
		/// </summary>
		/// <param name="keys">Array of the dictionary item keys to be obtained.</param>
		/// <param name="interactionController">The given signal mediator.</param>
		/// <returns>The looked up dictionary item array.</returns>
		/// <exception cref="ArgumentNullException">interactionController is null.</exception>
		/// <exception cref="InvalidOperationException">
		/// Exceptions from the SDK about dictionary query request.
		/// </exception>
		public static string[] DictionaryLookup(string[] keys , 
			SDKInteractionController interactionController)
		{
			// Check arguments
			if (null == interactionController)
			{
				throw new ArgumentNullException("interactionMediator");
			}

			// Assume no keys case, return an empty array.
			string [] result = new string [0];

			// Null or empty keys return an empty array without sending anything. Otherwise the
			// result starts as a copy of the keys, so a failed lookup hands the keys back as the
			// texts.
			if ((null != keys) && (0 < keys.Length))
			{
				// Assume failure result for all keys
				result = (string[]) keys.Clone ();

				// Create async status object.
				SdkCompletedAsyncStatus asyncStatus = new SdkCompletedAsyncStatus();

				// Send dictionary query request to the target dictionary interaction receiver.
				interactionController.SendMessage(
					DDLocalizer.DictionaryLookupTargetModuleId, 
					DDLocalizer.DictionaryLookupMessageName,
					keys,
					asyncStatus);

				// Wait for the receiver response.
				asyncStatus.Wait();

				// The reply is used only if it is a one-dimensional array with one entry per key;
				// any other reply leaves the copied keys as the result.
				if ((null != asyncStatus.Result) && (asyncStatus.Result is Array))
				{
					Array items = (Array) asyncStatus.Result;

					// Get the items of the result.
					if (1 == items.Rank)
					{
						// The reply may have a non-zero lower bound, so bounds 1..3 are copied to
						// result[0..2]. Convert.ToString turns a null entry into an empty string.
						int minIndex = items.GetLowerBound(0);
						int maxIndex = items.GetUpperBound(0);
						int itemsCount = items.GetLength(0);
						
						if (keys.Length == itemsCount)
						{
							result = new string[itemsCount];

							for (int i = minIndex; i <= maxIndex; i++)
							{
								result[i - minIndex] = Convert.ToString(items.GetValue(i));
							}
						}
					}
				}
			}

			return result;
		}

		private static string GetLangText(string sText, string sLang)
		{
			// Does sText include sLang?
			string translatedText;
			// For "|en|Hello|de|Hallo" with "|de|", the match is at 9 and the section starts at
			// 13. The separator search then reaches the end, giving "Hallo".
			int idxSeparator = sText.IndexOf(sLang);

			if (0 <= idxSeparator)
			{
				translatedText = DDLocalizer.GetLangTextFrom(
					sText, idxSeparator + sLang.Length);
			}
			else
			{
				// No, we can't find it, the requested language doesn't exist.
				// Use the default instead.
				idxSeparator = sText.IndexOf(DDLocalizer.LangIdDefaultWithSeparator);

				// With "|fr|" requested, the same text falls back to "|en|" and returns "Hello".
				if (0 <= idxSeparator)
				{
					translatedText = DDLocalizer.GetLangTextFrom(
						sText, idxSeparator + DDLocalizer.LangIdDefaultWithSeparator.Length);
				}
				else if ((1 < sText.Length) && (sText[0] == '|') && (sText[1] != '|' ))
				{
					// The first character is a separator, but not a language separator.
					// This indicates that the language of the given is different from the 
					// current one. This is the reason why we can't find any language code
					// in the given string.
					translatedText = String.Empty;
				}
				else
				{
					// Fall back: there seems to be no language separator in the given text.
					translatedText = DDLocalizer.GetLangTextFrom(sText, 0);
				}
			}

			return translatedText;
		}

		/// <summary>
		/// Returns the index of the next '|' at or after iPos that ends a section, or the text
		/// length if there is none. A bar preceded by a backslash or followed by another bar is
		/// skipped and reported through the out flags. The flag finished stays true while scanning
		/// continues.
		/// </summary>
		private static int FindSeparatorPos(string sText, int iPos, 
			out bool escapedSeparatorFound, out bool doubleSeparatorFound)
		{
			bool finished = true;
			escapedSeparatorFound = false;
			doubleSeparatorFound = false;

			while (finished && (iPos < sText.Length))
			{
				int separatorPos = sText.IndexOf(LangIdSeparator, iPos);

				if (0 > separatorPos)
				{
					// No more separator found.
					finished = false;
					iPos = sText.Length; // return length of text.
				}
				else
				{
					iPos = separatorPos;

					// For "a\|b" the bar at 2 follows a backslash, so scanning resumes at 3 and
					// ends at the length 4.
					if ((separatorPos + 1 <= sText.Length) && (sText[separatorPos - 1] == '\\'))
					{
						// Escape sequence found.
						iPos++;
						escapedSeparatorFound = true;
					}
					else if ((separatorPos + 1 < sText.Length) && (sText[separatorPos + 1] == '|'))
					{
						// Both bars of a "||" pair are stepped over together, so the next search
						// starts after the pair.
						iPos += 2;
						doubleSeparatorFound = true;
					}
					else
					{
						finished = false;
					}
				}
			}

			if (finished)
				iPos = sText.Length; // return length of text.

			return iPos;
		}

		private static string GetLangTextFrom(string sText, int idx)
		{
			bool escaped;
			bool doubleSeparator;
			// The search starts one past idx, so a bar at idx itself never ends the section. For
			// "|en|a||b|de|c" from idx 4, the cut is "a||b", which the replacement below turns
			// into "a|b".
			int pos = FindSeparatorPos(sText, idx + 1, out escaped, out doubleSeparator);
			string sResult = sText.Substring(idx, pos - idx);
            
			if (doubleSeparator)
				sResult = sResult.Replace(DDLocalizer.NotReplacedLangIdSeparator, "|");
            
			// Escapes are undone after doubled bars, turning each "\|" into "|".
			if (escaped)
				sResult = sResult.Replace(DDLocalizer.EscapedSeparator, "|");

			return sResult;
		}
	}
}
