/*
 * Gives the meeting code one place to read and write attributes on Word's custom XML nodes and to
 * find those nodes by XPath under the ns0 prefix declared in XmlSchmaString. Every attribute read
 * or write goes through GetAttribute, which scans a node's Attributes by base name.
 * SetAttributeValue creates a missing attribute before assigning it, while GetAttributeValue
 * throws when the attribute is absent, so callers check the matching Get...AttributeExist method
 * first. The string methods rewrite raw XML text before it reaches the document, whereas
 * ReplaceAllGuids edits nodes that are already in the document.
 */
using System;
using SelraNia.Document.Common.Interfaces.Host.EditControls;
using SelraNia.Document.Common.Interfaces.Host;
using SelraNia.Common.Logging;
using SelraNia.Common.Types;

namespace SelraNia.Document.Office.Word.V2007.Helpers
{
    using Word = Microsoft.Office.Interop.Word;

    /// <summary>
    /// Reads and writes attributes of the meeting XML nodes, and rewrites GUIDs inside raw XML
    /// text.
    /// </summary>
    internal static class XmlHelper
    {
        /// <summary>
        /// Attribute names are compared against XMLNode.BaseName in GetAttribute, which excludes
        /// any prefix. The bookmark name keeps its w: prefix because it is only used for plain text
        /// matching in ReplaceAttribute.
        /// </summary>
        public const string AttributeGuid = "DocGUID";
        public const string AttributeFieldID = "FieldID";
        public const string AttributePosition = "Position";
        public const string AttributeBookmarkName = "w:name";
        /// <summary>
        /// Builds the description bookmark name from a region GUID, e.g. "42" becomes "AB42".
        /// </summary>
        public const string AttributeBookmarkDescriptionValueFormat = "AB{0}";

        public const string NodeNameCDoc = "CDocDataSet";
        public const string NodeNameCustomFields = "CustomFields";
        public const string NodeNameActivities = "Activities";

        /// <summary>
        /// Placeholder values matched by the single-argument ReplaceGuid. A placeholder GUID pairs
        /// with the bookmark name held in InvalidBookmarkDescriptionValue.
        /// </summary>
        private const string InvalidGuid = "-1";
        private const string InvalidFieldID = "-1";
        private const string InvalidBookmarkDescriptionValue = "AB0";
        private const string XmlStartChars = "//";
        private const string XmlNamespace = "ns0";
        private const string XmlSchemaPrefix = "xmlns:";
        private const string XmlSchemaUrl = "http://www.SelraNia.com/WordMeetingSchema.xsd";
        private const string XmlSchmaString = "xmlns:ns0=\"http://www.SelraNia.com/WordMeetingSchema.xsd\"";
        private const string XmlNodeSearchFormat = "//ns0:{0}";
        private const string XmlAttributeSearchFormat = "//ns0:{0}[@ns0:{1} = \"{2}\"]";
        private const string AttributeFormat = "{0}=\"{1}\"";
        /// <summary>
        /// Matches elements of any name that carry the attribute with the given value.
        /// </summary>
        private const string AttributeXPathFormat = "//*[@ns0:{0} = \"{1}\"]";

        #region GUID

        public static string GetGuidFromNode(Word.XMLNode node)
        {
            return GetAttributeValue(node, AttributeGuid);
        }

        public static void SetGuidAttribute(Word.XMLNode node, string guid)
        {
            SetAttributeValue(node, AttributeGuid, guid);
        }

        public static bool GetGuidAttributeExist(Word.XMLNode node)
        {
            ExceptionHelper.ThrowIfArgumentNull(node, "node");
            return GetAttribute(node, AttributeGuid) != null;
        }

        /// <summary>
        /// Replaces the "-1" placeholder GUID, used in template XML that has no document GUID yet.
        /// </summary>
        public static string ReplaceGuid(string xml, string newGuid)
        {
            return ReplaceGuid(xml, InvalidGuid, newGuid);
        }

        public static string ReplaceGuid(string xml, string currentGuid, string newGuid)
        {
            // Rewrites both the DocGUID attribute and the bookmark name "AB{guid}", so a region
            // and its description bookmark stay paired.
            return ReplaceGuidOfDescriptionBookmark(ReplaceAttribute(xml, AttributeGuid, currentGuid, newGuid), currentGuid, newGuid);
        }

        public static void ReplaceAllGuids(Word.Document document, string currentGuid, string newGuid)
        {
            ReplaceAllAttributeValues(document, AttributeGuid, currentGuid, newGuid);
        }

        /// <summary>
        /// Replaces Guid in xml, for the bookmark containing description of region with the region Guid
        /// </summary>
        private static string ReplaceGuidOfDescriptionBookmark(string xml, string currentGuid, string newGuid)
        {
            string currentValue;
            // A "-1" GUID maps to the bookmark name "AB0", not "AB-1".
            if (currentGuid == InvalidGuid)
            {
                currentValue = InvalidBookmarkDescriptionValue;
            }
            else
            {
                currentValue = string.Format(AttributeBookmarkDescriptionValueFormat, currentGuid);
            }

            xml = ReplaceAttribute(xml, AttributeBookmarkName, currentValue, string.Format(AttributeBookmarkDescriptionValueFormat, newGuid));

            return xml;
        }

        #endregion GUID

        #region FieldID

        public static long GetFieldIDFromNode(Word.XMLNode node)
        {
            // A missing attribute throws ArgumentOutOfRangeException from GetAttributeValue, and
            // text that is not an integer makes Convert.ToInt64 throw.
            return Convert.ToInt64(GetAttributeValue(node, AttributeFieldID));
        }

        public static void SetFieldIDAttribute(Word.XMLNode node, long fieldID)
        {
            // Stored as decimal text so GetFieldIDFromNode can parse it back.
            SetAttributeValue(node, AttributeFieldID, fieldID.ToString());
        }

        public static bool GetFieldIDAttributeExist(Word.XMLNode node)
        {
            ExceptionHelper.ThrowIfArgumentNull(node, "node");
            return GetAttribute(node, AttributeFieldID) != null;
        }

        #endregion FieldID

        #region Position

        /// <summary>
        /// A node without a Position attribute counts as Static; an existing value is cast to the
        /// enum without a range check.
        /// </summary>
        public static PrincipalPositionType GetPositionTypeFromNode(Word.XMLNode node)
        {
            if (GetPositionTypeAttributeExist(node))
            {
                // Text that is not an integer makes Convert.ToInt32 throw.
                return (PrincipalPositionType)Convert.ToInt32(GetAttributeValue(node, AttributePosition));
            }

            return PrincipalPositionType.None;
        }

        public static void SetPositionTypeAttribute(Word.XMLNode node, PrincipalPositionType positionType)
        {
            // Stored as the enum's integer value, the form GetPositionTypeFromNode converts back.
            SetAttributeValue(node, AttributePosition, ((int)positionType).ToString());
        }

        public static bool GetPositionTypeAttributeExist(Word.XMLNode node)
        {
            ExceptionHelper.ThrowIfArgumentNull(node, "node");
            return GetAttribute(node, AttributePosition) != null;
        }

        #endregion Position

        public static Word.XMLNodes FindCDocDataSetNodes(Word.Document document)
        {
            string xpath = string.Format(XmlNodeSearchFormat, NodeNameCDoc);
            // The true argument lets Word skip text nodes during the search, since only element
            // nodes are wanted.
            return document.SelectNodes(xpath, XmlSchmaString, true);
        }

        public static Word.XMLNode FindCDocDataSetNode(Word.Document document, string guid)
        {
            string xpath = string.Format(XmlAttributeSearchFormat, NodeNameCDoc, AttributeGuid, guid);
            // The guid is placed between double quotes in the predicate, so it must match the
            // stored DocGUID text exactly.
            return document.SelectSingleNode(xpath, XmlSchmaString, true);
        }

        /// <summary>
        /// The XPath starts with "//", so the search is not confined below parentNode.
        /// </summary>
        public static Word.XMLNode FindCustomFieldsNode(Word.XMLNode parentNode)
        {
            string xpath = string.Format(XmlNodeSearchFormat, NodeNameCustomFields);
            return parentNode.SelectSingleNode(xpath, XmlSchmaString, true);
        }

        public static Word.XMLNode FindActivityNode(Word.XMLNode parentNode)
        {
            string xpath = string.Format(XmlNodeSearchFormat, NodeNameActivities);
            return parentNode.SelectSingleNode(xpath, XmlSchmaString, true);
        }

        public static Word.XMLNodes GetAllXmlNodes(Word.Document document)
        {
            return document.SelectNodes("//*", "", false);
        }

        /// <summary>
        /// True when the node itself or any ancestor has the given base name; null or a root
        /// without a match gives false.
        /// </summary>
        public static bool IsNodeParentOf(string parentBaseName, Word.XMLNode node)
        {
            if (node == null)
            {
                return false;
            }

            if (node.BaseName == parentBaseName)
            {
                return true;
            }

            if (node.ParentNode == null)
            {
                return false;
            }

            // The parent is tested here and then tested again as node on the next call. The
            // recursion ends at the root, where ParentNode is null.
            if (node.ParentNode.BaseName == parentBaseName)
            {
                return true;
            }

            return IsNodeParentOf(parentBaseName, node.ParentNode);
        }

        public static Word.XMLNode AddNewXmlNode(Word.Range range, string nodeName, string nodeNamespace, string docGuid)
        {
            // XMLNodes.Add takes its range by ref as an object, so the Range is boxed first.
            object objectRange = range;

            // Reload schemas so DoreGUID interpreter won't go mad
            foreach (Word.XMLSchemaReference schemaReference in range.Document.XMLSchemaReferences)
            {
                schemaReference.Reload();
            }

            // The new element wraps the given range in nodeNamespace. The DocGUID attribute
            // created next inherits that namespace through CreateAttribute.
            Word.XMLNode node = range.XMLNodes.Add(nodeName, nodeNamespace, ref objectRange);
            
            SetGuidAttribute(node, docGuid);

            return node;
        }

        /// <summary>
        /// Nodes match on base name and GUID; FieldID is compared only when both carry it, and if
        /// only one does they still match.
        /// </summary>
        public static bool CompareNodes(Word.XMLNode node1, Word.XMLNode node2)
        {
            if (node1 == null || node2 == null)
            {
                return false;
            }

            if (node1.BaseName != node2.BaseName)
            {
                return false;
            }

            // A node without a DocGUID never matches, even against another node that also lacks
            // one.
            if (GetGuidAttributeExist(node1) && GetGuidAttributeExist(node2))
            {
                if (GetGuidFromNode(node1) == GetGuidFromNode(node2))
                {
                    if (GetFieldIDAttributeExist(node1) && GetFieldIDAttributeExist(node2))
                    {
                        if (GetFieldIDFromNode(node1) == GetFieldIDFromNode(node2))
                        {
                            return true;
                        }
                    }
                    else
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        public static bool NodeNameEquals(Word.XMLNode node, string name)
        {
            return node.BaseName == name;
        }

        public static void DeleteNode(Word.XMLNode node, DocumentExtender document)
        {
            node.Delete();
        }

        #region private

        #region SET
        
        /// <exception cref="System.ArgumentOutOfRangeException">Attribute [<paramref name="attributeName"/>] does not exist in the given node.</exception>   
        private static string GetAttributeValue(Word.XMLNode node, string attributeName)
        {
            ExceptionHelper.ThrowIfArgumentNull(node, "node");
            ExceptionHelper.ThrowIfArgumentNull(attributeName, "attributeName");

            // Looked up once, and the null result is turned into an exception that carries both
            // the parameter name and the missing attribute name.
            Word.XMLNode attribute = GetAttribute(node, attributeName);
            if (attribute == null)
            {
                throw new ArgumentOutOfRangeException("attributeName", attributeName,
                    "Attribute [" + attributeName + "] does not exist in the given node");
            }

            return attribute.NodeValue;
        }

        private static void SetAttributeValue(Word.XMLNode node, string attributeName, string attributeValue)
        {
            ExceptionHelper.ThrowIfArgumentNull(node, "node");
            ExceptionHelper.ThrowIfArgumentNull(attributeName, "attributeName");
            ExceptionHelper.ThrowIfArgumentNull(attributeValue, "attributeValue");

            // Creating the attribute when it is absent lets the same call both add a new value and
            // overwrite an existing one.
            Word.XMLNode attribute = GetAttribute(node, attributeName);
            if (attribute == null)
            {
                attribute = CreateAttribute(node, attributeName);
            }

            attribute.NodeValue = attributeValue;
        }

        #endregion SET

        #region Attributes

        private static Word.XMLNode GetAttribute(Word.XMLNode node, string attributeName)
        {
            ExceptionHelper.ThrowIfArgumentNull(node, "node");
            ExceptionHelper.ThrowIfArgumentNull(attributeName, "attributeName");

            // The first attribute whose base name matches is returned. Prefixes are ignored, so
            // ns0:DocGUID matches "DocGUID".
            foreach (Word.XMLNode attribute in node.Attributes)
            {
                if (attribute.BaseName == attributeName)
                {
                    return attribute;
                }
            }

            return null;
        }

        private static Word.XMLNode CreateAttribute(Word.XMLNode node, string attributeName)
        {
            ExceptionHelper.ThrowIfArgumentNull(node, "node");
            ExceptionHelper.ThrowIfArgumentNull(attributeName, "attributeName");

            // The attribute is created in the element's own namespace so that queries such as
            // @ns0:DocGUID find it. Globals.Missing fills the optional value parameter, and the
            // value is assigned afterwards by SetAttributeValue.
            return node.Attributes.Add(attributeName, node.NamespaceURI, ref Globals.Missing);
        }

        #endregion Attributes

        #region String Replacements

        /// <summary>
        /// Plain text replace of name="value", so it only matches that exact quoting and spacing
        /// and changes every occurrence.
        /// </summary>
        private static string ReplaceAttribute(string xml, string attributeName, string currentValue, string newValue)
        {
            ExceptionHelper.ThrowIfArgumentNull(xml, "xml");
            ExceptionHelper.ThrowIfArgumentNullOrEmpty(attributeName, "attributeName");
            ExceptionHelper.ThrowIfArgumentNull(currentValue, "currentValue");
            ExceptionHelper.ThrowIfArgumentNull(newValue, "newValue");

            // For example, replacing DocGUID "-1" with "abc" turns DocGUID="-1" into
            // DocGUID="abc". A prefixed ns0:DocGUID="-1" is also rewritten, because the search
            // text is a substring of it.
            return xml.Replace(string.Format(AttributeFormat, attributeName, currentValue),
                string.Format(AttributeFormat, attributeName, newValue));
        }

        private static void ReplaceAllAttributeValues(Word.Document document, string attributeName, string currentValue, string newValue)
        {
            string xquery = string.Format(AttributeXPathFormat, attributeName, currentValue);

            // Passing false keeps text nodes in the search. The schema string supplies the ns0
            // prefix used in the query.
            Word.XMLNodes nodes = document.SelectNodes(xquery, XmlSchmaString, false);

            // A null result is treated as no matches, so nothing is written.
            if (nodes == null)
            {
                return;
            }

            // Whatever attributeName is, the new value is always written to the DocGUID attribute.
            foreach (Word.XMLNode node in nodes)
            {
                SetGuidAttribute(node, newValue);
            }
        }

        #endregion String Replacements

        #endregion private
    }
}
