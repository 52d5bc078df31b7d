/*
 * Resolves help page URLs from an XML file in the install folder, given a control name, an
 * optional mode and an optional location. The single instance loads the file once, then lazily
 * reads and caches the root node, the base URL from client settings and the default URL. A lookup
 * tries the most specific `item` mapping first and falls back to less specific ones. If nothing
 * matches, it returns the default page with the inputs added as a query string.
 */
using System;
using System.IO;
using System.Text;
using SelraNia.Client.Process.Proxy;
using SelraNia.Common.Logging;
using SelraNia.Common.Utilities.Xml;
using System.Xml;

namespace SelraNia.Client.UI.Help
{
    public class HelpConfiguration
    {
        #region Constants

        /// <summary>
        /// Combined with the client install directory in GetConfigFilename, so the file must sit
        /// beside the installed client.
        /// </summary>
        private const string CONFIG_FILE = "HelpConfig.xml";

        // XML elements and attributes
        private const string ROOT_NODE_NAME = "helpConfig";
        /// <summary>
        /// Read from the root node and joined to the base URL to form the fallback page.
        /// </summary>
        private const string DEFAULT_URL_ATTRIBUTE_NAME = "defaultUrl";
        private const string BASE_URL_ATTRIBUTE_NAME = "baseUrl";

        /// <summary>
        /// The `urlMapping` child of the root holds `item` elements, each matched on name, mode and
        /// location attributes and carrying a `url` attribute.
        /// </summary>
        private const string URL_MAPPING_NODE_NAME = "urlMapping";
        private const string URL_MAPPING_ITEM_NODE_NAME = "item";

        #endregion

        #region Static fields

        /// <summary>
        /// Created on the first read of Instance and kept for the life of the process, so the file
        /// is loaded once.
        /// </summary>
        private static HelpConfiguration s_instance;
        private static readonly object s_lockObject = new object();

        #endregion

        #region Attributes

        private XmlFileLoader m_xmlLoader;

        /// <summary>
        /// The root node in the configuration file.
        /// </summary>
        private XmlNode m_rootNode;

        /// <summary>
        /// Base URL to add in front of all other URLs.
        /// </summary>
        private string m_baseUrl;

        /// <summary>
        /// Both default URL fields stay null until first use, then keep their value; the absolute
        /// one depends on the base URL.
        /// </summary>
        private string m_relativeDefaultUrl;
        private string m_absoluteDefaultUrl;

        #endregion

        #region Properties

        public static HelpConfiguration Instance
        {
            get
            {
                // The constructor runs under the lock, and any load failure propagates to the
                // caller of Instance.
                if (s_instance == null)
                    lock (s_lockObject) s_instance = new HelpConfiguration();
                return s_instance;
            }
        }

        public XmlDocument ConfigDoc
        {
            get { return m_xmlLoader.XmlDoc; }
        }

        public string BaseUrl
        {
            get { return GetBaseUrl(); }
        }

        public string DefaultUrl
        {
            get { return GetAbsoluteDefaultUrl(); }
        }

        #endregion

        #region Constructor

        private HelpConfiguration()
        {
            // If the file cannot be loaded, the failure is wrapped in an ApplicationException that
            // names the path.
            string cfgFileName = GetConfigFilename();
            try
            {
                m_xmlLoader = new XmlFileLoader(cfgFileName);
            }
            catch (Exception exception)
            {
                string msg = String.Format("Error while loading help configuration file '{0}'.", cfgFileName);
                throw new ApplicationException(msg, exception);
            }
        }

        #endregion

        #region Public methods

        public string GetDefaultHelpURL()
        {
            return GetHelpURL(null, null, null);
        }

        /// <summary>
        /// Returns the help URL to be shown for the specified screen/mode.
        /// If no match is found then the default help URL is returned.
        /// </summary>
        public string GetHelpURL(string controlName, string mode, string location)
        {
            // The flag is dropped; callers that need to know whether the fallback was used call
            // the four-argument overload.
            bool dummy;
            return GetHelpURL(controlName, mode, location, out dummy);
        }

        /// <param name="isDefaultUrl">
        /// Upon return, specifies whether the returned URL is the default URL.
        /// </param>
        public string GetHelpURL(string controlName, string mode, string location, out bool isDefaultUrl)
        {
            isDefaultUrl = false;

            // With no control name, the plain default page is returned without a query string.
            if (string.IsNullOrEmpty(controlName))
            {
                isDefaultUrl = true;
                return GetAbsoluteDefaultUrl();
            }

            XmlNodeList matchingNodes = GetMappingNodes(controlName, mode, location);
            if (matchingNodes == null || matchingNodes.Count == 0)
            {
                // The query passes the inputs on to the default page, e.g.
                // "name=Orders&mode=Edit".
                isDefaultUrl = true;

                // Return the default URL followed by the HTML query (i.e. because if we get to this
                // method it means that we didn't find any match.
                return GetAbsoluteDefaultUrl() + "?" + CreateURLQuery(controlName, mode, location);
            }

            // Only the first node in document order is used when several items match the same
            // filter.
            XmlNode mappingNode = matchingNodes[0];
            string url = GetMappingNodeUrl(mappingNode);

            return GetAbsoluteUrl(url);
        }

        #endregion

        #region Non-public methods

        /// <summary>
        /// Joins only the non-empty inputs with "&amp;", so name "Orders" and location "Grid" give
        /// "name=Orders&amp;loc=Grid".
        /// </summary>
        private string CreateURLQuery(string controlName, string mode, string location)
        {
            StringBuilder query = new StringBuilder();
            if (!string.IsNullOrEmpty(controlName))
                query.Append("name=" + controlName);
            
            if (!string.IsNullOrEmpty(mode))
            {
                if (query.Length > 0) query.Append("&");
                query.Append("mode=" + mode);
            }
            if (!string.IsNullOrEmpty(location))
            {
                if (query.Length > 0)
                    query.Append("&");
                query.Append("loc=" + location);
            }
            return query.ToString();
        }

        /// <summary>
        /// A matched item without a non-empty url attribute is treated as a configuration error
        /// rather than skipped.
        /// </summary>
        private string GetMappingNodeUrl(XmlNode node)
        {
            if (node == null)
                throw new ArgumentNullException("node");

            XmlAttribute url = node.Attributes["url"];
            if (url == null)
                throw new InvalidHelpConfigurationException(
                    String.Format("Mapping node '{0}' is missing the url attribute.", node.OuterXml));

            if (string.IsNullOrEmpty(url.Value))
                throw new InvalidHelpConfigurationException(
                    String.Format("The url attribute in node '{0}' cannot be empty.", node.OuterXml));
            
            return url.Value;
        }

        private XmlNodeList GetMappingNodes(string controlName, string mode, string location)
        {
            if (string.IsNullOrEmpty(controlName))
                throw new ArgumentNullException("controlName");

            XmlNodeList nodeList = null;
            string[] xpathList = GetMappingXPathList(controlName, mode, location);
            XmlNode mappingNode = GetMappingNode();

            // Walks from the last slot down, so name+mode+location is tried before name+mode, then
            // name+location, then name only; null slots are filters that cannot apply.
            for (int i = xpathList.Length - 1; i >= 0; --i)
            {
                if (xpathList[i] == null) continue;

                nodeList = mappingNode.SelectNodes(xpathList[i]);
                // Stops at the first filter with any match; if none match, the empty result from
                // the name-only filter is returned.
                if (nodeList.Count >= 1) break;
            }

            return nodeList;
        }

        /// <summary>
        /// Returns the XML node containing the URL mappings.
        /// </summary>
        private XmlNode GetMappingNode()
        {
            XmlNode mappingRoot = GetRootNode().SelectSingleNode(URL_MAPPING_NODE_NAME);
            if (mappingRoot == null)
                throw new InvalidHelpConfigurationException(
                    String.Format("The mapping node '{0}' cannot be found.", URL_MAPPING_NODE_NAME));

            return mappingRoot;
        }

        /// <summary>
        /// Slot order sets lookup priority; for name "Orders", mode "Edit" and no location, only
        /// slots 0 and 2 are filled, so the name+mode filter is tried first.
        /// </summary>
        private string[] GetMappingXPathList(string controlName, string mode, string location)
        {
            string[] list = new string[4];

            string s1 = String.Format("@name=\"{0}\"", controlName);
            string s2 = String.Format("@mode=\"{0}\"", mode);
            string s3 = String.Format("@location=\"{0}\"", location);

            string item = URL_MAPPING_ITEM_NODE_NAME;

            // Slot 0 is always set because callers reject an empty control name first.
            list[0] = item + String.Format("[{0}]", s1);
            if (!string.IsNullOrEmpty(location))
                list[1] = item + String.Format("[{0} and {1}]", s1, s3);
            if (!string.IsNullOrEmpty(mode))
                list[2] = item + String.Format("[{0} and {1}]", s1, s2);
            if (!String.IsNullOrEmpty(mode) && !string.IsNullOrEmpty(location))
                list[3] = item + String.Format("[{0} and {1} and {2}]", s1, s2, s3);

            return list;
        }

        private string GetConfigFilename()
        {
            // The install directory comes from the client settings, so ClientProxy must be
            // available before the first use of Instance.
            return Path.Combine(ClientProxy.Instance.ABSettings.FilesAndFolders.InstallDir, CONFIG_FILE);
        }

        /// <summary>
        /// Cached after the first successful call; a missing defaultUrl attribute throws each time
        /// until the file is fixed.
        /// </summary>
        private string GetAbsoluteDefaultUrl()
        {
            if (m_absoluteDefaultUrl == null)
                m_absoluteDefaultUrl = GetAbsoluteUrl(GetRelativeDefaultUrl());
            return m_absoluteDefaultUrl;
        }

        private string GetRelativeDefaultUrl()
        {
            // Read once from the root node's defaultUrl attribute.
            if (m_relativeDefaultUrl == null)
            {
                // E.g. <helpConfig defaultUrl="Default.html">
                XmlAttribute attributeDefaultUrl = GetRootNode().Attributes[DEFAULT_URL_ATTRIBUTE_NAME];
                if (attributeDefaultUrl == null)
                {
                    string msg = String.Format("The default URL attribute '{0}' " +
                                               "cannot be found in the configuration root node.", DEFAULT_URL_ATTRIBUTE_NAME);
                    throw new InvalidHelpConfigurationException(msg);
                }

                m_relativeDefaultUrl = attributeDefaultUrl.Value;
            }

            return m_relativeDefaultUrl;
        }

        /// <summary>
        /// Returns the base URL that should be used.
        /// A "/" will always be appended to the base URL.
        /// E.g. http://helpserver.example/help/ will be returned even if the setting
        /// contains http://helpserver.example/help (without slash).
        /// </summary>
        private string GetBaseUrl()
        {
            if (m_baseUrl == null)
            {
                // The base comes from the client settings, not from the XML file.
                string baseUrl = ClientProxy.Instance.ABSettings.FilesAndFolders.HelpFileName;

                ValidateBaseURL(baseUrl);

                m_baseUrl = baseUrl;
                // A trailing slash is ensured so that concatenation with relative URLs forms a
                // path, e.g. "help" becomes "help/".
                if (!m_baseUrl.EndsWith("/"))
                    m_baseUrl += "/";
            }
            return m_baseUrl;
        }

        private static void ValidateBaseURL(string baseUrl)
        {
            if (String.IsNullOrEmpty(baseUrl))
                throw new InvalidHelpConfigurationException("The base URL cannot be empty.");
        }

        /// <summary>
        /// Returns the root XML node in the configuration file.
        /// </summary>
        private XmlNode GetRootNode()
        {
            // Selects the `helpConfig` element at the document's top level; a missing root throws
            // on every call because nothing is cached.
            if (m_rootNode == null)
            {
                m_rootNode = this.ConfigDoc.SelectSingleNode(ROOT_NODE_NAME);
                if (m_rootNode == null)
                    throw new InvalidHelpConfigurationException(
                        String.Format("The root node '{0}' cannot be found.", ROOT_NODE_NAME));
            }

            return m_rootNode;
        }

        /// <summary>
        /// Given a relative URL this method returns its absolute version.
        /// </summary>
        private string GetAbsoluteUrl(string relativeUrl)
        {
            if (relativeUrl == null)
                throw new ArgumentNullException("relativeUrl");
            // Plain concatenation with no path normalisation, so "help/" plus "Default.html" gives
            // "help/Default.html".
            return GetBaseUrl() + relativeUrl;
        }

        #endregion
    }
}
