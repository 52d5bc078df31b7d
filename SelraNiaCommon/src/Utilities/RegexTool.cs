/*
 * Builds HTML-matching regular expressions from pattern templates and hands out one shared Regex
 * per distinct pattern text. Each property and Create method formats its template, then calls
 * CreateExpression, which looks the text up in a locked static dictionary and compiles it only on
 * first use, with IgnoreCase and Singleline. Repeated calls with the same tag name therefore
 * return the same instance, and the cache grows by one entry per new pattern and never shrinks.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text.RegularExpressions;

namespace SelraNia.Common.Utilities
{
    internal class RegexTool
    {
        #region Constants and Fields

        private const string nbspPattern = "&nbsp;";
        /// <summary>
        /// Because expressions use Singleline, the dot here also matches line breaks, so any 2 to 6
        /// characters between "&amp;" and ";" count, e.g. "&amp;amp;" or "&amp;#169;".
        /// </summary>
        private const string entityPattern = @"&.{2,6};";
        /// <summary>
        /// Matches runs of the space character only; tabs and line breaks are not included.
        /// </summary>
        private const string spacePattern = @"( )+";
        private const string tagPattern = @"<[^>]*>";
        private const string leftPattern = @"<( )*{0}[^>]*>";
        private const string rightPattern = @"(<( )*/( )*{0}( )*>)";
        /// <summary>
        /// Same text as leftPattern, so for a given name CreateEmptyExpression returns the very
        /// Regex cached for CreateLeftExpression.
        /// </summary>
        private const string emptyPattern = @"<( )*{0}[^>]*>";
        /// <summary>
        /// Filled with the tag's LeftTag and RightTag text as given, so regex metacharacters in
        /// them keep their meaning; the lazy group ends each match at the first following RightTag.
        /// </summary>
        private const string nonEmptyPattern = @"{0}(.*?){1}";

        #endregion

        #region Properties

        public static Regex Nbsp
        {
            [DebuggerNonUserCode]
            get
            {
                return CreateExpression(nbspPattern);
            }
        }

        public static Regex Entity
        {
            [DebuggerNonUserCode]
            get
            {
                return CreateExpression(entityPattern);
            }
        }

        public static Regex Space
        {
            [DebuggerNonUserCode]
            get
            {
                return CreateExpression(spacePattern);
            }
        }

        public static Regex Tag
        {
            [DebuggerNonUserCode]
            get
            {
                return CreateExpression(tagPattern);
            }
        }

        #endregion

        #region Public Methods

        public static Regex CreateLeftExpression(string tagName)
        {
            return CreateLeftExpression(new HtmlTag(tagName));
        }

        public static Regex CreateLeftExpression(HtmlTag tag)
        {
            string pattern = String.Format(leftPattern, tag.Name);
            return CreateExpression(pattern);
        }

        public static Regex CreateRightExpression(string tagName)
        {
            return CreateRightExpression(new HtmlTag(tagName));
        }

        public static Regex CreateRightExpression(HtmlTag tag)
        {
            string pattern = String.Format(rightPattern, tag.Name);
            return CreateExpression(pattern);
        }

        public static Regex CreateEmptyExpression(string tagName)
        {
            return CreateEmptyExpression(new HtmlTag(tagName));
        }

        public static Regex CreateEmptyExpression(HtmlTag tag)
        {
            string pattern = String.Format(emptyPattern, tag.Name);
            return CreateExpression(pattern);
        }

        public static Regex CreateNonEmptyExpression(string tagName)
        {
            return CreateNonEmptyExpression(new HtmlTag(tagName));
        }

        public static Regex CreateNonEmptyExpression(HtmlTag tag)
        {
            string pattern = String.Format(nonEmptyPattern, tag.LeftTag, tag.RightTag);
            return CreateExpression(pattern);
        }

        #endregion

        #region CreateExpression

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static object syncRoot = new object();

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static Dictionary<string, Regex> expressions = new Dictionary<string, Regex>();

        public static Regex CreateExpression(string pattern)
        {
            // The lock keeps the check-then-add atomic, so concurrent callers neither corrupt the
            // dictionary nor hit a duplicate-key exception on Add.
            lock (syncRoot)
            {
                if (!expressions.ContainsKey(pattern))
                {
                    expressions.Add(pattern, new Regex(pattern, RegexOptions.Compiled | RegexOptions.IgnoreCase | RegexOptions.Singleline));
                }

                return expressions[pattern];
            }
        }

        #endregion
    }
}
