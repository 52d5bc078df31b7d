/*
 * Supplies preset settings for compiling stylesheets, reading input and writing output, plus
 * regexes for namespace attributes and timestamps.
 */
using System.Xml;
using System.Xml.Xsl;
using System.Text.RegularExpressions;
using System.Diagnostics;

namespace SelraNia.Common.Utilities
{    
	public sealed class XsltTools
	{
		/// <summary>
		/// NamespacePattern is a constant, so using it before its declaration is fine; the greedy
		/// ".*" runs each match to the line's last quote.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		public static readonly Regex NamespaceRegex = new Regex(NamespacePattern, RegexOptions.Compiled);
		public const string NamespacePattern = @" xmlns="".*""";

		/// <summary>
		/// Repeats DateTimePattern as a literal, so editing one leaves the other unchanged.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		public static readonly Regex DateTimeRegex = new Regex(@"\d+-\d+-\d+T\d+:\d+:\d+\.*\d*(\+|-)\d+:\d+", RegexOptions.Compiled);
		public const string DateTimePattern = @"\d+-\d+-\d+T\d+:\d+:\d+\.*\d*(\+|-)\d+:\d+";
        

        #region CreateXsltSettings

        public static XsltSettings CreateXsltSettings()
        {
			XsltSettings settings = new XsltSettings();
			settings.EnableDocumentFunction = true;
			settings.EnableScript = true;
            return settings;
        }

        #endregion

        #region CreateXmlReaderSettings

        public static XmlReaderSettings CreateXmlReaderSettings()
        {
            XmlReaderSettings settings = new XmlReaderSettings();
            settings.CheckCharacters = false;
            settings.ProhibitDtd = false;
            // With no resolver, DTDs allowed above are not fetched.
            settings.XmlResolver = null;
            return settings;
        }

        #endregion

        #region CreateXmlWriterSettings

        public static XmlWriterSettings CreateXmlWriterSettings(XslCompiledTransform transform)
        {
            // Cloning keeps the stylesheet's output settings without altering the transform's.
            XmlWriterSettings settings = transform == null ? new XmlWriterSettings() : transform.OutputSettings.Clone();
            settings.CheckCharacters = false;
            return settings;
        }

        #endregion
	}
}
