namespace SelraNia.Client.Logic.Utils
{
	using System;
	using System.Collections.Generic;
	using System.Text.RegularExpressions;

	/// <summary>
	/// Provides the ability to extract document content from a provided XML source.
	/// </summary>
	public sealed class ContentExtractor
	{
		// Xml tags for identifying if the clipboard object is a wrapped in a DataSet
		private const string dsOpenTag = "<ns0:CDocDataSet";
		/// <summary>
		/// Each fragment is cut from the open tag to the first close tag after it.
		/// </summary>
		private const string dsCloseTag = "</ns0:CDocDataSet>";

		// Xml tags for GUID
		private const string guidTagPrefix = "DocGUID=\"";
		private const string guidTagSuffix = "\"";

		private static object syncRoot = new object();
		/// <summary>
		/// Shared across calls: Extract splits only when empty and clears after use, also when
		/// extraction fails.
		/// </summary>
		private static Dictionary<string, string> tokens = new Dictionary<string, string>();
		private static RegexOptions options = RegexOptions.Singleline;

		// Pattern for selecting only the content part of a DataSets
		private const string patternFormat = @"(?<=<ns\d+:{0}[^<]+{1}.*>).+?(?=<\/ns\d+:{0}>)";

		/// <summary>
		/// Indicates regular expression parsing options.
		/// </summary>
		public static RegexOptions Options
		{
			set { options = value; }
			get { return options; }
		}

		/// <summary>
		/// Clears the tokens values
		/// </summary>
		public static void Reset()
		{
			tokens.Clear();
		}

		/// <summary>
		/// Extracts content from the provided string as indicated by ContentType.
		/// </summary>
		/// <param name="text">An xml file that could be parsed as string.</param>
		/// <param name="type">Content type to extract from the provided file.</param>
		/// <returns>Texts found as indicated by specified ContentType, keyed by document GUID.</returns>
		public static Dictionary<string, string> Extract(string text, ContentType type)
		{
			return Extract(text, type, null);
		}
		/// <summary>
		/// Extracts content from the provided string as indicated by ContentType.
		/// </summary>
		/// <param name="text">An xml file that could be parsed as string.</param>
		/// <param name="type">Content type to extract from the provided file.</param>
		/// <param name="dflt">Not used.</param>
		/// <returns>Texts found as indicated by specified ContentType, keyed by document GUID.</returns>
		public static Dictionary<string, string> Extract(string text, ContentType type, string dflt)
		{
			Dictionary<string, string> result = new Dictionary<string, string>();
			if (string.IsNullOrEmpty(text))
			{
				throw new ArgumentException("Text parameter cannot be null or empty.");
			}
			try
			{
				if (tokens.Count == 0)
					Split(text, type.ToString());
				lock (syncRoot)
				{
					foreach (KeyValuePair<string, string> kvp in tokens)
					{
						// The GUID is put into the pattern unescaped, so it must hold no regex
						// special characters.
						Regex regex = new Regex(string.Format(patternFormat, type.ToString(), kvp.Key), options);
						Match match = regex.Match(kvp.Value);
						if (match != null && match.Success)
						{
							string content = match.Value;
							// Remove the starting table tag tag
							int ReplaceStart = content.IndexOf("<td ");
							if (ReplaceStart > -1)
							{
								// Removes only the first "<td ...>" opening tag but every "</td>".
								content = content.Remove(ReplaceStart, content.IndexOf(">", ReplaceStart + 1) + 1 - ReplaceStart);
								content = content.Replace("</td>", "");
							}
							// Due to IE issues with the C# control - 'mso-line-height-rule:exactly' need to be removed.
							content = content.Replace("mso-line-height-rule: exactly;", "").Replace("mso-line-height-rule: exactly", "");
							content = content.Replace("mso-line-height-rule:exactly;", "").Replace("mso-line-height-rule:exactly", "");

							// The check is case-sensitive; content already holding "<HTML>" in
							// upper case is wrapped again.
							if (!string.IsNullOrEmpty(content) && !content.Contains("<html>"))
								content = string.Format("<HTML><BODY>{0}</BODY></HTML>", content);

							result.Add(kvp.Key, content);
						}
					}
					tokens.Clear();
				}
			}
			catch (Exception ex) { lock (syncRoot) { tokens.Clear(); } }
			return result;
		}

		/// <summary>
		/// Splits the provided text into segments wrapped in DataSet and puts them into tokens collection.
		/// </summary>
		/// <param name="text">The text to be splited.</param>
		/// <param name="type">Document type to use for extractign DocGUID part.</param>
		private static void Split(string text, string type)
		{
			if (string.IsNullOrEmpty(text))
				return;

			int startIndex = text.IndexOf(dsOpenTag);
			lock (syncRoot)
			{
				while (startIndex != -1)
				{
					int closeTagIndex = text.IndexOf(dsCloseTag, startIndex);
					if (closeTagIndex == -1)
						return;

					int endIndex = closeTagIndex + dsCloseTag.Length;
					string content = text.Substring(startIndex, endIndex - startIndex);
					// The type is matched as plain text anywhere in the fragment, not only as the
					// element name.
					if (content.Contains(type))
					{
						// Look for the next instance of "DocGUID=""
						int guidTagStartIndex = text.IndexOf(guidTagPrefix, startIndex);
						if (guidTagStartIndex == -1)
							return;

						// Look for the next instance of """ (double quotes)
						int guidTagEndIdex = text.IndexOf(guidTagSuffix, guidTagStartIndex + guidTagPrefix.Length);
						if (guidTagEndIdex == -1)
							return;

						int guidStartIndex = guidTagStartIndex + guidTagPrefix.Length;
						int guidLength = guidTagEndIdex - guidStartIndex;
						string guid = text.Substring(guidStartIndex, guidLength);

						// A repeated GUID throws here, which Extract swallows.
						tokens.Add(guid, content);
					}
					startIndex = text.IndexOf(dsOpenTag, closeTagIndex);
				}
			}
		}

		/// <summary>
		/// Converts a Guid into a string.
		/// </summary>
		/// <param name="guid">The Guid to be converted.</param>
		/// <returns>A string representing the guid in "N" format.</returns>
		private static string GuidToString(Guid guid)
		{
			// Get a 32 digits string representing the given guid
			return guid.ToString("N");
		}
	}
}
