// Stand-in for Aspose.Words' document object model (Node, CompositeNode, NodeCollection, Section, Body, Paragraph,
// Run, Font, bookmarks): a document is a tree of sections, bodies, paragraphs and tables, a paragraph a row of runs,
// bookmark marks and shapes. Only the members the Word add-in (008) calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;

namespace Aspose.Words
{
    public enum NodeType
    {
        Document,
        Section,
        Body,
        Paragraph,
        Run,
        Table,
        Row,
        Cell,
        BookmarkStart,
        BookmarkEnd,
        Shape,
        StructuredDocumentTag
    }

    public abstract class Node
    {
        protected Node(DocumentBase doc)
        {
            this.Document = doc;
        }

        public DocumentBase Document { get; private set; }

        public abstract NodeType NodeType { get; }

        public CompositeNode ParentNode { get; internal set; }

        public Node PreviousSibling
        {
            get { return this.Sibling(-1); }
        }

        public Node NextSibling
        {
            get { return this.Sibling(1); }
        }

        public Range Range
        {
            get { return new Range(this); }
        }

        public void Remove()
        {
            if (this.ParentNode != null)
            {
                this.ParentNode.Children.Remove(this);
                this.ParentNode = null;
            }
        }

        /// <summary>The node's text as Aspose.Words gives it: paragraphs end with \r, cells with \a.</summary>
        internal virtual string GetText()
        {
            return string.Empty;
        }

        private Node Sibling(int step)
        {
            if (this.ParentNode == null)
            {
                return null;
            }

            int index = this.ParentNode.Children.IndexOf(this) + step;
            return index >= 0 && index < this.ParentNode.Children.Count ? this.ParentNode.Children[index] : null;
        }
    }

    /// <summary>The document part of the tree: the owner of every node (Document derives from it).</summary>
    public abstract class DocumentBase : CompositeNode
    {
        protected DocumentBase()
            : base(null)
        {
        }
    }

    public abstract class CompositeNode : Node
    {
        internal readonly List<Node> Children = new List<Node>();

        protected CompositeNode(DocumentBase doc)
            : base(doc)
        {
        }

        internal Node FirstChild
        {
            get { return this.Children.FirstOrDefault(); }
        }

        public Node InsertBefore(Node newChild, Node refChild)
        {
            newChild.Remove();
            int index = refChild == null ? this.Children.Count : this.Children.IndexOf(refChild);
            this.Children.Insert(index, newChild);
            newChild.ParentNode = this;
            return newChild;
        }

        internal Node InsertAfter(Node newChild, Node refChild)
        {
            return this.InsertBefore(newChild, refChild == null ? this.FirstChild : refChild.NextSibling);
        }

        internal Node AppendChild(Node newChild)
        {
            return this.InsertBefore(newChild, null);
        }

        /// <summary>The child nodes of a type, or all descendants of that type (in document order) when deep.</summary>
        public NodeCollection GetChildNodes(NodeType nodeType, bool isDeep)
        {
            return new NodeCollection<Node>(this, nodeType, isDeep);
        }

        internal IEnumerable<Node> Descendants()
        {
            foreach (Node child in this.Children)
            {
                yield return child;
                CompositeNode composite = child as CompositeNode;
                if (composite != null)
                {
                    foreach (Node node in composite.Descendants())
                    {
                        yield return node;
                    }
                }
            }
        }

        internal override string GetText()
        {
            StringBuilder sb = new StringBuilder();
            foreach (Node child in this.Children)
            {
                sb.Append(child.GetText());
            }

            return sb.ToString();
        }
    }

    /// <summary>A live view of a node's children (or descendants) of one type; Add appends to the node.</summary>
    public class NodeCollection : IEnumerable
    {
        private readonly CompositeNode _parent;
        private readonly NodeType _type;
        private readonly bool _deep;

        internal NodeCollection(CompositeNode parent, NodeType type, bool deep)
        {
            this._parent = parent;
            this._type = type;
            this._deep = deep;
        }

        public int Count
        {
            get { return this.Nodes().Count(); }
        }

        public void Add(Node node)
        {
            if (node.NodeType != this._type)
            {
                throw new ArgumentException("The node is not a " + this._type + ".", "node");
            }

            this._parent.AppendChild(node);
        }

        public void RemoveAt(int index)
        {
            this.Nodes().ElementAt(index).Remove();
        }

        public IEnumerator GetEnumerator()
        {
            return this.Nodes().ToList().GetEnumerator();
        }

        internal IEnumerable<Node> Nodes()
        {
            return (this._deep ? this._parent.Descendants() : this._parent.Children).Where(n => n.NodeType == this._type);
        }
    }

    /// <summary>A NodeCollection whose indexer gives the node's own type (Paragraphs, Runs, Rows, Cells, Sections).</summary>
    public class NodeCollection<T> : NodeCollection where T : Node
    {
        internal NodeCollection(CompositeNode parent, NodeType type, bool deep)
            : base(parent, type, deep)
        {
        }

        public T this[int index]
        {
            get { return (T)this.Nodes().ElementAt(index); }
        }
    }

    public class Section : CompositeNode
    {
        internal Section(DocumentBase doc)
            : base(doc)
        {
            this.AppendChild(new Body(doc));
        }

        public override NodeType NodeType
        {
            get { return NodeType.Section; }
        }

        public Body Body
        {
            get { return (Body)this.Children.First(n => n.NodeType == NodeType.Body); }
        }
    }

    public class Body : CompositeNode
    {
        internal Body(DocumentBase doc)
            : base(doc)
        {
        }

        public override NodeType NodeType
        {
            get { return NodeType.Body; }
        }

        public Paragraph FirstParagraph
        {
            get { return (Paragraph)this.Children.FirstOrDefault(n => n.NodeType == NodeType.Paragraph); }
        }
    }

    public class Paragraph : CompositeNode
    {
        public Paragraph(DocumentBase doc)
            : base(doc)
        {
            this.ParagraphFormat = new ParagraphFormat();
        }

        public override NodeType NodeType
        {
            get { return NodeType.Paragraph; }
        }

        public ParagraphFormat ParagraphFormat { get; private set; }

        public NodeCollection<Run> Runs
        {
            get { return new NodeCollection<Run>(this, NodeType.Run, false); }
        }

        internal override string GetText()
        {
            return base.GetText() + "\r";
        }
    }

    public class ParagraphFormat
    {
        public bool Bidi { get; set; }
    }

    public class Run : Node
    {
        private string _text;

        public Run(DocumentBase doc, string text)
            : base(doc)
        {
            this._text = text ?? string.Empty;
            this.Font = new Font();
        }

        public override NodeType NodeType
        {
            get { return NodeType.Run; }
        }

        public string Text
        {
            get { return this._text; }
            set { this._text = value ?? string.Empty; }
        }

        public Font Font { get; private set; }

        public Paragraph ParentParagraph
        {
            get { return this.ParentNode as Paragraph; }
        }

        /// <summary>A run of text deleted with change tracking on (read from w:del); AcceptAllRevisions removes it.</summary>
        internal bool IsDeleteRevision { get; set; }

        internal override string GetText()
        {
            return this._text;
        }
    }

    public enum Underline
    {
        None,
        Single
    }

    public class Font
    {
        public Font()
        {
            this.Name = "Times New Roman";
            this.NameBi = "Times New Roman";
            this.Size = 12;
            this.SizeBi = 12;
            this.Color = Color.Empty;
            this.HighlightColor = Color.Empty;
            this.UnderlineColor = Color.Empty;
        }

        public bool Bold { get; set; }

        public bool BoldBi { get; set; }

        public bool Italic { get; set; }

        public bool ItalicBi { get; set; }

        public bool Bidi { get; set; }

        public bool StrikeThrough { get; set; }

        public string Name { get; set; }

        public string NameBi { get; set; }

        public double Size { get; set; }

        public double SizeBi { get; set; }

        public Color Color { get; set; }

        public Color HighlightColor { get; set; }

        public Underline Underline { get; set; }

        public Color UnderlineColor { get; set; }

        internal void CopyTo(Font font)
        {
            font.Bold = this.Bold;
            font.BoldBi = this.BoldBi;
            font.Italic = this.Italic;
            font.ItalicBi = this.ItalicBi;
            font.Bidi = this.Bidi;
            font.StrikeThrough = this.StrikeThrough;
            font.Name = this.Name;
            font.NameBi = this.NameBi;
            font.Size = this.Size;
            font.SizeBi = this.SizeBi;
            font.Color = this.Color;
            font.HighlightColor = this.HighlightColor;
            font.Underline = this.Underline;
            font.UnderlineColor = this.UnderlineColor;
        }
    }

    public class BookmarkStart : Node
    {
        internal BookmarkStart(DocumentBase doc, string name)
            : base(doc)
        {
            this.Name = name;
        }

        public override NodeType NodeType
        {
            get { return NodeType.BookmarkStart; }
        }

        public string Name { get; private set; }
    }

    public class BookmarkEnd : Node
    {
        internal BookmarkEnd(DocumentBase doc, string name)
            : base(doc)
        {
            this.Name = name;
        }

        public override NodeType NodeType
        {
            get { return NodeType.BookmarkEnd; }
        }

        public string Name { get; private set; }
    }
}
