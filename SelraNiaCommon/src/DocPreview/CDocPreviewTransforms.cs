using System.Collections;
using System.Xml.Xsl;

namespace SelraNia.Common.DocPreview
{
    /// <summary>
    /// Collection of XSL transforms keyed by name.
    /// </summary>
    public class CDocPreviewTransforms : System.Collections.DictionaryBase
    {
 		/// <summary>
		/// Indexer for this Class
		/// </summary>
        /// <param name="key">string key</param>
        /// <returns>XslCompiledTransform</returns>
        public XslCompiledTransform this[string key]
        {
            // A missing key returns null instead of throwing.
            get
            {
                return (Dictionary.Contains(key) ? (XslCompiledTransform)Dictionary[key] : null);
            }
            set
            {
                // The setter adds or replaces, while Add throws on a key that already exists.
                Dictionary[key] = value;
            }
        }

		/// <summary>
		/// Method to Add items to the List
		/// </summary>
		/// <param name="key">string key</param>
		/// <param name="transform">XslCompiledTransform</param>
		public void Add(string key, XslCompiledTransform transform)
		{
			Dictionary.Add(key, transform);
		}
	}
}
