using System;
using System.Text;
using System.Text.RegularExpressions;

namespace SelraNia.Common.Utilities
{
    /// <summary>
    /// Provides support for converting Html to plain text.
    /// </summary>
    public class HtmlTool
    {
        /// <summary>
        /// Indicates the method used to convert html.
        /// </summary>
        public enum Method
        {
            /// <summary>
            /// Uses WebBrowser control (mshtml.HTMLDocument) to convert html.
            /// </summary>
            Mshtml,

            /// <summary>
            /// Uses regular expression and string replacing to convert html.
            /// </summary>
            Regex
        }

        /// <summary>
        /// Indicates the options for html conversion.
        /// </summary>
        [Flags]
        public enum Options
        {
            /// <summary>
            /// Indicates no option is used.
            /// </summary>
            None = 0,

            /// <summary>
            /// Formats list items as bulleted or numbered lines.
            /// </summary>
            FormatList = 1
        }

        #region Constants and Fields

        /// <summary>
        /// Item breaks are written as this character while lists are being processed, and only
        /// become Environment.NewLine once no list is left to match.
        /// </summary>
        private const string NEW_LINE_PLACE_HOLDER = "\u000C";

        private static readonly Regex _listRegex;
        private static readonly Regex _itemRegex;

        #endregion

        #region Constructors and Destructors

        static HtmlTool()
        {
            // Matches an ol or ul element whose body is only li items. The \1 back-reference makes
            // the closing tag name equal the opening one. There is no Singleline option, so an
            // item that spans a line feed is not matched, which is why CRLF pairs are collapsed
            // before this runs.
            _listRegex = new Regex(
                @"<([o|u]l)[^\>]*>\s*(<li>.*?</li>)+?\s*</\1>",
                RegexOptions.IgnoreCase | RegexOptions.Compiled);

            _itemRegex = new Regex(@"<li>(.*?)</li>",
                RegexOptions.IgnoreCase | RegexOptions.Compiled);
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Converts html source into plain text.
        /// </summary>
        /// <param name="source">An valid html source.</param>
        /// <returns>
        /// The plain text, or the original source if it is null or empty.
        /// </returns>
        public static string ConvertToText(string source, HtmlTool.Method method)
        {
            return ConvertToText(source, method, Options.None);
        }

        /// <summary>
        /// Converts html source into plain text.
        /// </summary>
        /// <param name="source">An valid html source.</param>
        /// <returns>
        /// The plain text, or the original source if it is null or empty.
        /// </returns>
        public static string ConvertToText(string source, HtmlTool.Method method, HtmlTool.Options options)
        {
            // Null or empty input returns here, before the method is checked, so an unsupported
            // method does not throw for it.
            if (string.IsNullOrEmpty(source))
            {
                return source;
            }

            string result;

            if (method == HtmlTool.Method.Regex)
            {
                // line breaks and tabs in html source carry no meaning, so collapse them
                result = source;
                // Strip a break that follows a tag before turning the rest into spaces, so
                // "<p>\r\nA\r\nB" becomes "<p>A B" and not "<p> A B".
                result = result.Replace(">\r\n", ">");
                result = result.Replace("\r\n", " ");
                result = result.Replace("\t", string.Empty);

                // This has to run before any li, div or tag replacement, because FormatList still
                // needs the li tags.
                if ((options & Options.FormatList) != 0)
                {
                    result = FormatList(result);
                }
                else
                {
                    // Without list formatting, each opening li tag simply starts a new line.
                    result = RegexTool.CreateLeftExpression("li").Replace(result, Environment.NewLine);
                }

                result = RegexTool.CreateLeftExpression("br").Replace(result, Environment.NewLine);
                result = RegexTool.CreateLeftExpression("div").Replace(result, Environment.NewLine);
                result = RegexTool.CreateLeftExpression("p").Replace(result, Environment.NewLine);
                result = RegexTool.CreateLeftExpression("tr").Replace(result, Environment.NewLine);
                result = RegexTool.CreateLeftExpression("td").Replace(result, Environment.NewLine);

                // Non-breaking spaces must become spaces before Entity runs, because Entity
                // removes every "&" + 2-6 chars + ";" sequence, and that would include "&nbsp;".
                result = RegexTool.Nbsp.Replace(result, " ");
                result = RegexTool.Entity.Replace(result, m => m.Value == "&lt;" || m.Value == "&gt;" ? m.Value : string.Empty);
                result = RegexTool.Space.Replace(result, " ");

                // remove all unnecessary tags with body
                result = RemoveHtmlTag(result, "head");
                result = RemoveHtmlTag(result, "style");
                result = RemoveHtmlTag(result, "script");

                // remove all tags except body
                result = RegexTool.Tag.Replace(result, string.Empty);
                result = result.Replace("&lt;", "<");
                result = result.Replace("&gt;", ">");
            }
            else if (method == HtmlTool.Method.Mshtml)
            {
                if ((options & Options.FormatList) != 0)
                {
                    // List formatting is implemented only on the Regex path.
                    throw new NotSupportedException("Format list is not supported by this method.");
                }

                // A new converter is created and disposed for each call.
                using (HtmlTools.HtmlConverter converter = new HtmlTools.HtmlConverter())
                {
                    result = converter.ConvertToText(source);
                }
            }
            else
            {
                throw new NotImplementedException(string.Format("{0} isn't implemented.", method));
            }

            return result.Trim();
        }

        #endregion

        #region Private Methods

        #region RemoveHtmlTag

        /// <summary>
        /// Rewrites every opening and closing variant of the tag, with attributes or spaces, to
        /// tag.LeftTag and tag.RightTag. Those literal forms are what CreateNonEmptyExpression
        /// searches for when it removes the element together with its content.
        /// </summary>
        private static string RemoveHtmlTag(string source, string tagName)
        {
            HtmlTag tag = new HtmlTag(tagName);
            string result = source;
            result = RegexTool.CreateLeftExpression(tag).Replace(result, tag.LeftTag);
            result = RegexTool.CreateRightExpression(tag).Replace(result, tag.RightTag);
            result = RegexTool.CreateNonEmptyExpression(tag).Replace(result, string.Empty);
            return result;
        }

        #endregion

        #region FormatList

        private static string FormatList(string source)
        {
            string result = source;

            // Each pass drops the ol/ul tags of every list it matches, so nested lists are
            // unwrapped over several passes and the loop ends when none is left.
            while (_listRegex.IsMatch(result))
            {
                result = _listRegex.Replace(result, new MatchEvaluator(FormatListMatch));
            }

            result = result.Replace(NEW_LINE_PLACE_HOLDER, Environment.NewLine);

            return result;
        }

        private static string FormatListMatch(Match match)
        {
            bool numeric = match.Groups[1].Value.Equals("ol");

            StringBuilder builder = new StringBuilder();

            bool containsSubList = false;

            int index = 1;

            foreach (Capture capture in match.Groups[2].Captures)
            {
                // Once an item holding a nested list is found, that item and every later one in
                // this match are copied unchanged, to be formatted on a later pass.
                if (!containsSubList)
                {
                    containsSubList = capture.Value.Contains("<ul>") || capture.Value.Contains("<ol>");
                }

                if (containsSubList)
                {
                    builder.Append(capture.Value);
                }

                else
                {
                    // Numbering restarts at 1 for each matched list, so three ol items get "1.",
                    // "2." and "3.", while ul items get "*".
                    string header = numeric ? index++ + "." : "*";
                    // Opening div tags inside an item are dropped here, because the caller later
                    // turns every remaining div into a line break.
                    string content = RegexTool.CreateLeftExpression("div").Replace(capture.Value, string.Empty);
                    builder.AppendFormat("{0} {1}{2}", header, _itemRegex.Replace(content, "$1"), NEW_LINE_PLACE_HOLDER);
                }
            }

            return builder.ToString();
        }

        #endregion

        #endregion
    }
}
