using System;
using System.Text;

namespace SelraNia.Common.Utilities.Xml
{
    /// <summary>
    /// Helpers for cleaning text before it is parsed or stored as XML.
    /// </summary>
    public static class XmlUtil
    {
        /// <summary>
        /// Xml may contain invalid characters
        /// ASCII 0 may appear at the end of a xml document
        /// This string removes invalid characters, See the XML
        /// Character Reference section of the XML Specification
        /// which defines the valid characters.
        /// http://www.w3.org/TR/2004/REC-xml-20040204/#NT-Char 
        ///http://www.w3.org/TR/2004/REC-xml-20040204/#charsets
        /// </summary>
        /// <param name="source"></param>
        /// <returns></returns>
        public static string RemoveInvalidCharacters(string source)
        {
            // Check for null
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }
            // A string builder for the new string
            // give it an initial size to minimize allocation
            StringBuilder sb = new StringBuilder(source.Length);
            // Iterate through each character and check it's validity
            foreach (Char nextChar in source)
            {
                // Keeps tab, line feed, carriage return and the BMP ranges the XML character rule
                // allows. Each UTF-16 surrogate half falls between 0xD7FF and 0xE000 and is
                // dropped, so characters above U+FFFF are lost too. An empty string returns empty.
                if ((nextChar == 0x9) || (nextChar == 0xA) || (nextChar == 0xD) ||
                   ((nextChar >= 0x20) && (nextChar <= 0xD7FF)) ||
                   ((nextChar >= 0xE000) && (nextChar <= 0xFFFD)))
                {
                    // append only if it is a valid character
                    sb.Append(nextChar);
                }
            }
            return sb.ToString();
        }
	}
}
