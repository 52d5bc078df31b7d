// Stand-in for Word's custom XML markup (XMLNode, XMLNodes, XMLSchemaReference): XML elements laid over
// ranges of the story, nested by containment, with namespaced attributes. XPath searches run over an
// XmlDocument built from them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Xml;

namespace Microsoft.Office.Interop.Word
{
    public enum WdXMLNodeType { wdXMLNodeElement = 1, wdXMLNodeAttribute = 2 }

    public class XMLNode
    {
        internal readonly _Document Doc;
        internal readonly Span Span;
        internal readonly XMLNode Owner;
        internal readonly List<XMLNode> AttributeList = new List<XMLNode>();
        private string _value;

        internal XMLNode(_Document document, string name, string ns, Span span, XMLNode owner)
        {
            this.Doc = document;
            this.BaseName = name;
            this.NamespaceURI = ns ?? string.Empty;
            this.Span = span;
            this.Owner = owner;
        }

        public string BaseName { get; private set; }
        public string NamespaceURI { get; private set; }
        public WdXMLNodeType NodeType { get { return this.Owner == null ? WdXMLNodeType.wdXMLNodeElement : WdXMLNodeType.wdXMLNodeAttribute; } }
        public Range Range { get { XMLNode e = this.Owner ?? this; return new Range(this.Doc, e.Span.Start, e.Span.End); } }
        public string Text { get { return this.Range.Text; } set { this.Range.Text = value; } }
        public XMLNodes Attributes { get { return new XMLNodes(this.Doc, this.AttributeList, null, this); } }

        /// <summary>An attribute's value; an element's text.</summary>
        public string NodeValue
        {
            get { return this.Owner == null ? this.Text : this._value; }
            set
            {
                if (this.Owner == null)
                {
                    this.Text = value;
                }
                else
                {
                    this._value = value;
                    this.Doc.Saved = false;
                }
            }
        }

        /// <summary>The innermost element around this one (an attribute's element).</summary>
        public XMLNode ParentNode
        {
            get
            {
                if (this.Owner != null)
                {
                    return this.Owner;
                }

                int index = this.Doc.NodeList.IndexOf(this);
                return this.Doc.NodeList
                    .Where(n => n != this && n.Span.Start <= this.Span.Start && this.Span.End <= n.Span.End
                        && (n.Span.End - n.Span.Start > this.Span.End - this.Span.Start || this.Doc.NodeList.IndexOf(n) < index))
                    .OrderBy(n => n.Span.End - n.Span.Start).ThenByDescending(n => this.Doc.NodeList.IndexOf(n)).FirstOrDefault();
            }
        }

        /// <summary>Removes the markup (an element's text stays).</summary>
        public void Delete()
        {
            if (this.Owner != null)
            {
                this.Owner.AttributeList.Remove(this);
            }
            else
            {
                this.Doc.NodeList.Remove(this);
            }

            this.Doc.Saved = false;
        }

        public XMLNode SelectSingleNode(string XPath, string PrefixMapping = "", bool FastSearchSkippingTextNodes = true)
        {
            return XmlTree.Select(this.Doc, this, XPath, PrefixMapping).FirstOrDefault();
        }

        public XMLNodes SelectNodes(string XPath, string PrefixMapping = "", bool FastSearchSkippingTextNodes = true)
        {
            return new XMLNodes(this.Doc, XmlTree.Select(this.Doc, this, XPath, PrefixMapping));
        }
    }

    public class XMLNodes : WordList<XMLNode>
    {
        private readonly _Document _doc;
        private readonly Range _range;
        private readonly XMLNode _owner;

        internal XMLNodes(_Document document, List<XMLNode> nodes, Range range = null, XMLNode owner = null)
            : base(owner == null ? nodes.ToList() : nodes)
        {
            this._doc = document;
            this._range = range;
            this._owner = owner;
        }

        /// <summary>An element over the range, or (on an element's Attributes) an attribute.</summary>
        public XMLNode Add(string Name, string Namespace, ref object Range)
        {
            if (this._owner != null)
            {
                XMLNode attribute = new XMLNode(this._doc, Name, Namespace, null, this._owner);
                this._owner.AttributeList.Add(attribute);
                return attribute;
            }

            Range range = Range as Range ?? this._range ?? this._doc.Application.SelectionOf((Document)this._doc);
            if (!string.IsNullOrEmpty(Namespace) && !this._doc.SchemaList.Any(s => s.NamespaceURI == Namespace))
            {
                this._doc.SchemaList.Add(new XMLSchemaReference(Namespace));
            }

            XMLNode node = new XMLNode(this._doc, Name, Namespace, this._doc.Track(range.Start, range.End), null);
            this._doc.NodeList.Add(node);
            this._doc.Saved = false;
            return node;
        }
    }

    public class XMLSchemaReference
    {
        internal XMLSchemaReference(string namespaceUri)
        {
            this.NamespaceURI = namespaceUri;
        }

        public string NamespaceURI { get; private set; }
        public string Location { get; set; }

        /// <summary>The stand-in keeps no schema file, so there is nothing to read again.</summary>
        public void Reload()
        {
        }
    }

    public class XMLSchemaReferences : WordList<XMLSchemaReference>
    {
        internal XMLSchemaReferences(List<XMLSchemaReference> schemas)
            : base(schemas.ToList())
        {
        }
    }

    /// <summary>Runs XPath over the document's XML markup (or below one element).</summary>
    internal static class XmlTree
    {
        public static List<XMLNode> Select(_Document document, XMLNode context, string xpath, string prefixMapping)
        {
            XmlDocument xml = new XmlDocument();
            Dictionary<XmlNode, XMLNode> map = new Dictionary<XmlNode, XMLNode>();
            List<XMLNode> elements = document.NodeList.ToList();
            XmlNode root = xml.AppendChild(xml.CreateElement("document"));
            foreach (XMLNode node in elements.Where(n => context == null ? n.ParentNode == null : n == context))
            {
                Build(xml, root, node, elements, map);
            }

            XmlNamespaceManager namespaces = new XmlNamespaceManager(xml.NameTable);
            foreach (Match m in Regex.Matches(prefixMapping ?? string.Empty, "xmlns:(\\w+)\\s*=\\s*[\"']([^\"']*)[\"']"))
            {
                namespaces.AddNamespace(m.Groups[1].Value, m.Groups[2].Value);
            }

            List<XMLNode> result = new List<XMLNode>();
            foreach (XmlNode found in root.SelectNodes(xpath, namespaces))
            {
                XMLNode node;
                if (map.TryGetValue(found, out node))
                {
                    result.Add(node);
                }
            }

            return result;
        }

        private static void Build(XmlDocument xml, XmlNode parent, XMLNode node, List<XMLNode> elements, Dictionary<XmlNode, XMLNode> map)
        {
            XmlElement element = xml.CreateElement(node.BaseName, node.NamespaceURI);
            map[element] = node;
            foreach (XMLNode attribute in node.AttributeList)
            {
                XmlAttribute xmlAttribute = xml.CreateAttribute(attribute.BaseName, attribute.NamespaceURI);
                xmlAttribute.Value = attribute.NodeValue ?? string.Empty;
                element.Attributes.Append(xmlAttribute);
                map[xmlAttribute] = attribute;
            }

            parent.AppendChild(element);
            foreach (XMLNode child in elements.Where(n => n.ParentNode == node).OrderBy(n => n.Span.Start))
            {
                Build(xml, element, child, elements, map);
            }
        }
    }
}
