/*
 * Supplies report field definitions and XSLT layouts, each loaded once from a configured path and
 * cached in static fields, plus helpers for reading XML values and building item links. The field
 * list comes from an XML file on the first GetBasicFields call, and the transforms come from .xslt
 * files on the first GetTransform call. GetField returns either a cached basic field or a freshly
 * built custom field whose XPath targets the CustomFields rows of the first Docs item. The Extract
 * helpers read an element beside the navigator's current node.
 */
using System;
using System.Xml;
using System.Xml.Xsl;
using System.Xml.XPath;
using System.Web.Security;
using System.IO;
using System.Collections.Generic;
using System.Text;
using SelraNia.Common.Properties;
using SelraNia.Common.API;
using SelraNia.Common.Config;
using SelraNia.Common.Utilities;
using SelraNia.Common.Types;
using SelraNia.Common.Helpers;
using SelraNia.Shared.Resources;
using Lists = SelraNia.Shared.Resources.Lists;

namespace SelraNia.Common.ReportService
{
    public class ReportHelper
    {
        private const String CUSTOM_FIELD_NAME_XPATH = "//CustomFields[FieldID={0}]/FieldName";
        /// <summary>
        /// The {0} in each template is the custom field ID. The creator path reads the display
        /// string stored with PrincipalID 0; the response path uses a union to return, in document
        /// order, the PrincipalID and display string of each row with a non-zero PrincipalID.
        /// </summary>
        private const String CUSTOM_FIELD_CREATOR_XPATH = "//CustomFields[DocID=//Docs[1]/DocID and FieldID={0} and PrincipalID=0]/FieldDisplayString";
        private const String CUSTOM_FIELD_RESPONSE_XPATH = "//CustomFields[DocID=//Docs[1]/DocID and FieldID={0} and PrincipalID!=0]/PrincipalID | //CustomFields[DocID=//Docs[1]/DocID and FieldID={0} and PrincipalID!=0]/FieldDisplayString";
        private const int descriptionFieldID = 4;
        private static ReportFieldCollection fields;
        private static ReportTransforms transforms;
        /// <summary>
        /// Caches the ItemLinkUserNumber setting; it stays empty after a failed read, so the next
        /// call tries again.
        /// </summary>
        private static Nullable<Int64> itemLinkUserNumber;
        public static List<Int64> ActivityFieldIDs = new List<long>(new Int64[] { 100L, 101L });

        public static ReportFieldCollection GetBasicFields()
        {
            if (fields == null)
                LoadFields();

            return fields;
        }

        public static ReportField GetField(Int64 id, Boolean custom, Boolean response)
        {
            // Custom fields are rebuilt on every call, while basic fields are the shared cached
            // instances.
            var field = custom ? GetCustomField(id, response) : GetBasicField(id, response);

            // The replacement edits the cached field itself, so later lookups of field 4 also see
            // DescriptionHTML; repeat calls leave it unchanged because the text is already
            // replaced.
            if (!custom && field.ID == descriptionFieldID)
                field.XPath = field.XPath.Replace("DescriptionText", "DescriptionHTML");
            return field;
        }

        public static ReportField GetBasicField(String name, Boolean response)
        {
            foreach (ReportField field in ReportHelper.GetBasicFields())
            {
                if (field.Name.Equals(name))
                    return field;
            }

            return null;
        }

        public static ReportField GetBasicField(Int64 id, Boolean response)
        {
            foreach (ReportField field in ReportHelper.GetBasicFields())
            {
                if (field.ID == id)
                    return field;
            }

            return null;
        }

        public static ReportField GetCustomField(Int64 id, Boolean response)
        {
            // Name holds the field-name XPath rather than a display name: ID 7 gives
            // //CustomFields[FieldID=7]/FieldName.
            ReportField field = new ReportField() { ID = id, Name = string.Format(CUSTOM_FIELD_NAME_XPATH, id) };
            field.XPath = string.Format(response ? CUSTOM_FIELD_RESPONSE_XPATH : CUSTOM_FIELD_CREATOR_XPATH, id);
            return field;
        }

        public static XslCompiledTransform GetTransform(LayoutType layout)
        {
            if (transforms == null)
                LoadTransforms();

            // Keys are the .xslt file names without extension, so LayoutType.Table looks up Table;
            // a missing key returns null.
            return transforms[layout.ToString()];
        }

        #region Some functions

        public static String ExtractDocumentID(XPathNavigator navigator)
        {
            return ExtractNodeValue(navigator.Clone(), "DocID");
        }

        public static String ExtractUserStatus(XPathNavigator navigator)
        {
            return ExtractNodeValue(navigator.Clone(), "Status");
        }

        public static String ExtractTimestamp(XPathNavigator navigator)
        {
            return ExtractNodeValue(navigator.Clone(), "TStamp");
        }

        public static String ExtractFieldDataType(XPathNavigator navigator)
        {
            return ExtractNodeValue(navigator.Clone(), "FieldDataType");
        }

        public static String BuildDocumentLink(Int64 userID, Int64 docID)
        {
            ClientType clientType = GlobalSettings.Logic.SettingsLogic.Read<ClientType>(SettingsKey.UserClientType);
            bool isWebClient = Entities.User.IsWebClient(clientType);
            return BuildDocumentLink(userID, docID, isWebClient);
        }

        public static String BuildDocumentLink(Int64 userID, Int64 docID, Boolean isWebClient)
        {
            if (isWebClient)
                return PathHelper.CreateViewItemUrl(userID, docID, PathHelper.GetWebAccessUrl(), null);
            var linknumber = GetItemLinkUserNumber();
            // A negative ItemLinkUserNumber replaces the user ID in the href: a setting of -3
            // gives -3, while 0 or above keeps userID.
            return LinkHelper.CreateItemHref(linknumber < 0 ? linknumber : userID, docID);
        }

        public static String EvaluateXPath(XPathNavigator navigator, String xPath)
        {
            String strValue = "";
            // Returns the string value of the first selected node, or an empty string when nothing
            // matches.
            XPathExpression expression = navigator.Compile(xPath);
            XPathNodeIterator ni = navigator.Select(expression);
            if (ni.MoveNext())
                strValue = ni.Current.Value;
            return strValue;
        }

        public static Int64 GetItemLinkUserNumber()
        {
            try
            {
                if (!itemLinkUserNumber.HasValue)
                {
                    itemLinkUserNumber = GlobalSettings.Logic.SettingsLogic.Read<Int32>(SettingsKey.ItemLinkUserNumber);
                }

                return itemLinkUserNumber.Value;
            }
            catch (Exception ex)
            {
                Logging.Log.ClientLog.Error("Failed to read ItemLinkUserNumber from ABSettings, default value will be used!", ex);
                // Falls back to 0 without caching it, so a later call reads the setting again; 0
                // makes links use the user ID.
                return 0;
            }
        }
        #endregion


        #region Some private functions

        private static void LoadFields()
        {
            Boolean pathExpanded;
            // An unexpandable path throws FileNotFoundException before any file is read; errors
            // while loading surface as a plain Exception.
            String path = EnvironmentVariableUtility.ExpandPath(Settings.Default.ReportFieldsConfigPath, out pathExpanded);
            if (!pathExpanded)
                throw new FileNotFoundException("Configuration file not found.", Settings.Default.ReportFieldsConfigPath);

            XmlDocument doc = new XmlDocument();
            try
            {
                doc.Load(path);
            }
            catch
            {
                throw new Exception("Failed to load configuration file.");
            }

            ReportFieldCollection rfc = new ReportFieldCollection();
            ReportField rf;
            // Each element child of the root becomes one field; its DocTypes, Name, XPath, SortBy,
            // DataType, XQuery, IsLink and Width children are all read unconditionally.
            foreach (XmlNode item in doc.DocumentElement.ChildNodes)
            {
                if (item.NodeType == XmlNodeType.Element)
                {
                    rf = new ReportField();
                    rf.ID = Convert.ToInt32(item.Attributes["ID"].Value);

                    foreach (String docType in item.SelectSingleNode("DocTypes").InnerText.Split(new Char[] { ',' }))
                        rf.DocTypes.Add((DocTypeEnum)Enum.Parse(typeof(DocTypeEnum), docType));

                    rf.Name = item.SelectSingleNode("Name").InnerText;
                    // The caption comes from the ReportFields resources keyed by name and can be
                    // null when no entry exists; ReportTable then shows the name instead.
                    rf.Caption = Lists.ReportFields.ResourceManager.GetString(rf.Name);
                    rf.XPath = item.SelectSingleNode("XPath").InnerText;

                    rf.SortBy = item.SelectSingleNode("SortBy").InnerText;
                    rf.RawDataType = item.SelectSingleNode("DataType").InnerText;
                    rf.XQuery = item.SelectSingleNode("XQuery").InnerText;
                    rf.IsLink = Boolean.Parse(item.SelectSingleNode("IsLink").InnerText);
                    rf.Width = Int32.Parse(item.SelectSingleNode("Width").InnerText);

                    // Sort order and the typed data type are parsed only for sortable fields; an
                    // unknown DataType becomes Text, but an unknown SortOrder throws.
                    if (rf.SortBy != String.Empty)
                    {
                        rf.SortOrder = (XmlSortOrder)Enum.Parse(typeof(XmlSortOrder), item.SelectSingleNode("SortOrder").InnerText, true);
                        try
                        {
                            rf.DataType = (XmlDataType)Enum.Parse(typeof(XmlDataType), rf.RawDataType, true);
                        }
                        catch
                        {
                            rf.DataType = XmlDataType.Text;
                        }
                    }

                    rfc.Add(rf);
                }
            }

            // Assigned only after every node has been parsed, so a failed load leaves fields null
            // and the next call retries.
            fields = rfc;
        }

        private static void LoadTransforms()
        {
            Boolean pathExpanded;
            String path = EnvironmentVariableUtility.ExpandPath(Settings.Default.ReportTransformsPath, out pathExpanded);
            if (!pathExpanded)
                throw new DirectoryNotFoundException(String.Format("Directory \"{0}\" not found.", Settings.Default.ReportTransformsPath));

            // Assigned before the folder is checked, so a missing folder leaves an empty cache
            // that later calls keep.
            transforms = new ReportTransforms();

            if (Directory.Exists(path))
            {
                string[] files = System.IO.Directory.GetFiles(path);
                // The base URI ends with a backslash so that relative imports and includes in a
                // stylesheet resolve inside the transforms folder.
                String baseDir = path.EndsWith("\\") ? path : path + "\\";

                for (Int32 i = 0; i < files.Length; i++)
                {
                    // Only .xslt files, matched case-insensitively, are compiled; other files are
                    // ignored.
                    if (files[i].EndsWith(".xslt", StringComparison.OrdinalIgnoreCase))
                    {
                        XslCompiledTransform xslt = new XslCompiledTransform();
                        using (TextReader xsltReader = new StreamReader(files[i]))
                        {
                            XmlReader reader = XmlReader.Create(xsltReader, XsltTools.CreateXmlReaderSettings(), baseDir);
                            xslt.Load(reader, XsltTools.CreateXsltSettings(), new XmlUrlResolver());
                            transforms.Add(Path.GetFileNameWithoutExtension(files[i]), xslt);
                            reader.Close();
                            xsltReader.Close();
                        }
                    }
                }
            }
        }

        private static String ExtractNodeValue(XPathNavigator navigator, String name)
        {
            // Searches the children of the current node's parent, meaning its siblings and the
            // node itself, and matches names case-insensitively; returns null at the root or when
            // nothing matches.
            if (navigator.MoveToParent())
            {
                XPathNodeIterator iterator = navigator.SelectChildren(XPathNodeType.Element);
                while (iterator.MoveNext())
                {
                    if (String.Compare(iterator.Current.Name, name, true) == 0)
                        return iterator.Current.Value;
                }
            }
            return null;
        }

        #endregion
    }
}
