using System;
using System.Xml;

namespace SelraNia.Common.Utilities.Xml
{
    /// <summary>
    /// Facade to load an xml file
    /// </summary>
    public class XmlFileLoader
    {
        
        #region Constants

        #endregion 

        #region Private Fields
        /// <summary>
        /// The file name to be loaded
        /// </summary>
        private string m_filename;

        /// <summary>
        /// The xml document that is loaded
        /// </summary>
        private XmlDocument m_xmlDoc;

        #endregion

        #region Public Properties

        /// <summary>
        /// The file name to be loaded
        /// </summary>
        public string Filename
        {
            get
            {
                return m_filename;
            }
        }
        /// <summary>
        /// The xml document that is loaded
        /// </summary>
        public XmlDocument XmlDoc
        {
            get
            {
                return m_xmlDoc;
            }
        }

        #endregion 

        #region Constructor
        /// <summary>
        /// Loads the Xml document
        /// </summary>
        /// <param name="filename">The filename of the Xml document</param>
        public XmlFileLoader(string filename)
        {
            if (filename == null)
            {
                throw new ArgumentNullException("filename");
            }

            // The filename is stored before loading because LoadXmlFile reads m_filename rather
            // than its own parameter; reversing these two lines would load from a null path.
            m_filename = filename;
			m_xmlDoc = LoadXmlFile(filename);
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Loads the Xml file from the specified path.
        /// </summary>
        /// <param name="filename">Fully qualified path to the file to be loade</param>
        /// <remarks>Returns an Xml document containing the contents of the file.</remarks>
        private XmlDocument LoadXmlFile(string filename)
        {
            // Any missing file or malformed XML throws here and escapes the constructor, so no
            // half-built loader is ever returned.
            XmlDocument doc = new XmlDocument();
            doc.Load(m_filename);
            return doc;
        }
        #endregion
    }
}
