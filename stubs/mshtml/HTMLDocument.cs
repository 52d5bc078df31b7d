// Stand-in for mshtml (the MSHTML COM interop): an in-memory HTML document, parsed with HtmlAgilityPack.
// write()/close() load the markup (a body is made when the markup has none); elements give their
// tag, attributes, style width, innerHTML/outerHTML and an innerText laid out as MSHTML does
// (block elements on their own lines, <br> as a line break, cells separated by tabs).
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using HtmlAgilityPack;

namespace mshtml
{
    public interface IHTMLDocument2
    {
        IHTMLElement body { get; }
        IHTMLElementCollection all { get; }
        string title { get; set; }
        void write(params object[] psarray);
        void close();
    }

    public interface IHTMLDocument3
    {
        IHTMLElement documentElement { get; }
        IHTMLElementCollection getElementsByName(string v);
        IHTMLElementCollection getElementsByTagName(string v);
        IHTMLElement getElementById(string v);
    }

    public interface IHTMLElement
    {
        string tagName { get; }
        string id { get; set; }
        string innerText { get; set; }
        string innerHTML { get; set; }
        string outerHTML { get; }
        object all { get; }
        IHTMLStyle style { get; }
        IHTMLElement parentElement { get; }
        object getAttribute(string strAttributeName, int lFlags = 0);
        void setAttribute(string strAttributeName, object AttributeValue, int lFlags = 0);
    }

    public interface IHTMLElementCollection : IEnumerable
    {
        int length { get; }
        object item(object name = null, object index = null);
    }

    public interface IHTMLStyle
    {
        object width { get; set; }
    }

    public class HTMLDocument : IHTMLDocument2, IHTMLDocument3
    {
        private readonly StringBuilder _written = new StringBuilder();
        private HtmlDocument _doc = Load(string.Empty);

        public IHTMLElement body { get { return Element.Of(this._doc.DocumentNode.SelectSingleNode("//body")); } }
        public IHTMLElement documentElement { get { return Element.Of(this._doc.DocumentNode.SelectSingleNode("/html")); } }
        public IHTMLElementCollection all { get { return new ElementCollection(this._doc.DocumentNode.Descendants()); } }

        public string title
        {
            get
            {
                HtmlNode node = this._doc.DocumentNode.SelectSingleNode("//title");
                return node == null ? string.Empty : WebUtility.HtmlDecode(node.InnerText);
            }
            set
            {
                HtmlNode node = this._doc.DocumentNode.SelectSingleNode("//title");
                if (node != null)
                {
                    node.InnerHtml = WebUtility.HtmlEncode(value);
                }
            }
        }

        public void write(params object[] psarray)
        {
            foreach (object part in psarray)
            {
                this._written.Append(part);
            }

            this._doc = Load(this._written.ToString());
        }

        public void close()
        {
            this._written.Length = 0;
        }

        public IHTMLElementCollection getElementsByName(string v)
        {
            return new ElementCollection(this._doc.DocumentNode.Descendants().Where(n =>
                n.GetAttributeValue("name", null) == v || n.GetAttributeValue("id", null) == v));
        }

        public IHTMLElementCollection getElementsByTagName(string v)
        {
            return new ElementCollection(this._doc.DocumentNode.Descendants(v.ToLowerInvariant()));
        }

        public IHTMLElement getElementById(string v)
        {
            return Element.Of(this._doc.GetElementbyId(v));
        }

        /// <summary>Parses the markup into html/body as MSHTML does for a fragment.</summary>
        private static HtmlDocument Load(string html)
        {
            HtmlDocument doc = new HtmlDocument();
            doc.LoadHtml(html);
            HtmlNode root = doc.DocumentNode;
            if (root.SelectSingleNode("//body") == null)
            {
                HtmlNode body = doc.CreateElement("body");
                foreach (HtmlNode child in root.ChildNodes.Where(n => n.Name != "html" && n.Name != "head").ToList())
                {
                    child.Remove();
                    body.AppendChild(child);
                }

                HtmlNode htmlNode = root.SelectSingleNode("/html") ?? root.AppendChild(doc.CreateElement("html"));
                htmlNode.AppendChild(body);
            }

            return doc;
        }
    }

    public class HTMLDocumentClass : HTMLDocument
    {
    }

    internal sealed class Element : IHTMLElement, IHTMLStyle
    {
        private static readonly HashSet<string> Blocks = new HashSet<string>
        {
            "p", "div", "h1", "h2", "h3", "h4", "h5", "h6", "ul", "ol", "li", "table", "tr", "blockquote", "pre",
            "hr", "dl", "dt", "dd", "address", "center", "form", "body", "html"
        };

        private static readonly HashSet<string> Hidden = new HashSet<string> { "script", "style", "head", "title" };

        private readonly HtmlNode _node;

        private Element(HtmlNode node)
        {
            this._node = node;
        }

        internal static Element Of(HtmlNode node)
        {
            return node == null ? null : new Element(node);
        }

        public string tagName { get { return this._node.Name.ToUpperInvariant(); } }
        public string id { get { return this._node.Id; } set { this._node.Id = value; } }
        public string innerHTML { get { return this._node.InnerHtml; } set { this._node.InnerHtml = value; } }
        public string outerHTML { get { return this._node.OuterHtml; } }
        public object all { get { return new ElementCollection(this._node.Descendants()); } }
        public IHTMLStyle style { get { return this; } }
        public IHTMLElement parentElement { get { return Of(this._node.ParentNode == null || this._node.ParentNode.NodeType != HtmlNodeType.Element ? null : this._node.ParentNode); } }

        public string innerText
        {
            get
            {
                StringBuilder sb = new StringBuilder();
                Text(this._node, sb);
                string text = Regex.Replace(sb.ToString(), "[ \t]*\n[ \t]*", "\n").Trim('\n', ' ');
                return Regex.Replace(text, "\n{3,}", "\n\n").Replace("\n", "\r\n");
            }
            set
            {
                this._node.InnerHtml = WebUtility.HtmlEncode(value ?? string.Empty).Replace("\r\n", "<br>").Replace("\n", "<br>");
            }
        }

        public object getAttribute(string strAttributeName, int lFlags = 0)
        {
            HtmlAttribute attribute = this._node.Attributes[strAttributeName.ToLowerInvariant()];
            return attribute == null ? null : WebUtility.HtmlDecode(attribute.Value);
        }

        public void setAttribute(string strAttributeName, object AttributeValue, int lFlags = 0)
        {
            this._node.SetAttributeValue(strAttributeName.ToLowerInvariant(), System.Convert.ToString(AttributeValue));
        }

        /// <summary>The width entry of the style attribute.</summary>
        object IHTMLStyle.width
        {
            get
            {
                Match m = Regex.Match(this._node.GetAttributeValue("style", string.Empty), @"(?:^|;)\s*width\s*:\s*([^;]*)", RegexOptions.IgnoreCase);
                return m.Success ? m.Groups[1].Value.Trim() : string.Empty;
            }
            set
            {
                string rest = Regex.Replace(this._node.GetAttributeValue("style", string.Empty), @"(?:^|;)\s*width\s*:\s*[^;]*", string.Empty, RegexOptions.IgnoreCase).Trim(';', ' ');
                string width = System.Convert.ToString(value);
                string style = string.IsNullOrEmpty(width) ? rest : (rest.Length > 0 ? rest + ";" : string.Empty) + "width:" + width;
                if (style.Length > 0)
                {
                    this._node.SetAttributeValue("style", style);
                }
                else
                {
                    this._node.Attributes.Remove("style");
                }
            }
        }

        /// <summary>Ends the text so far with at least the given number of line breaks.</summary>
        private static void Break(StringBuilder sb, int count)
        {
            string text = sb.ToString().TrimEnd(' ', '\t');
            int have = text.Length - text.TrimEnd('\n').Length;
            sb.Append('\n', System.Math.Max(0, count - have));
        }

        private static void Text(HtmlNode node, StringBuilder sb)
        {
            foreach (HtmlNode child in node.ChildNodes)
            {
                if (child.NodeType == HtmlNodeType.Text)
                {
                    sb.Append(Regex.Replace(WebUtility.HtmlDecode(((HtmlTextNode)child).Text), @"\s+", " ").Replace('\u00a0', ' '));
                }
                else if (child.NodeType == HtmlNodeType.Element && !Hidden.Contains(child.Name))
                {
                    bool block = Blocks.Contains(child.Name);
                    if (child.Name == "br")
                    {
                        sb.Append('\n');
                    }
                    else if (block)
                    {
                        Break(sb, child.Name == "p" ? 2 : 1);
                    }

                    Text(child, sb);
                    if (block)
                    {
                        Break(sb, child.Name == "p" ? 2 : 1);
                    }
                    else if (child.Name == "td" || child.Name == "th")
                    {
                        sb.Append('\t');
                    }
                }
            }
        }
    }

    internal sealed class ElementCollection : IHTMLElementCollection
    {
        private readonly List<Element> _items;

        public ElementCollection(IEnumerable<HtmlNode> nodes)
        {
            this._items = nodes.Where(n => n.NodeType == HtmlNodeType.Element).Select(Element.Of).ToList();
        }

        public int length { get { return this._items.Count; } }

        public object item(object name = null, object index = null)
        {
            if (name is int)
            {
                return (int)name < this._items.Count ? this._items[(int)name] : null;
            }

            List<Element> named = this._items.Where(e => e.id == (string)name || (string)e.getAttribute("name") == (string)name).ToList();
            return index is int ? ((int)index < named.Count ? named[(int)index] : null) : named.FirstOrDefault();
        }

        public IEnumerator GetEnumerator()
        {
            return this._items.GetEnumerator();
        }
    }
}
