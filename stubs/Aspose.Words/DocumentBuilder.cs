// Stand-in for Aspose.Words' DocumentBuilder: a cursor in a paragraph (before a node, or at the paragraph's end)
// that writes runs in the builder's font, bookmarks and tables there. Only the members the Word add-in (008) calls.
using System.Linq;
using Aspose.Words.Tables;

namespace Aspose.Words
{
    public class DocumentBuilder
    {
        private readonly Document _document;
        private Paragraph _paragraph;
        private Node _node;

        public DocumentBuilder(Document doc)
        {
            this._document = doc;
            this.Font = new Font();
            this.MoveToDocumentStart();
        }

        /// <summary>The formatting of the text written next.</summary>
        public Font Font { get; private set; }

        public void MoveToDocumentStart()
        {
            this._paragraph = this._document.GetChildNodes(NodeType.Paragraph, true).Cast<Paragraph>().First();
            this._node = this._paragraph.FirstChild;
        }

        public void MoveToDocumentEnd()
        {
            Body body = this._document.Sections[this._document.Sections.Count - 1].Body;
            this._paragraph = body.GetChildNodes(NodeType.Paragraph, false).Cast<Paragraph>().Last();
            this._node = null;
        }

        /// <summary>Moves the cursor before an inline node (or into a paragraph, at its start); the font becomes the run's.</summary>
        public void MoveTo(Node node)
        {
            Paragraph paragraph = node as Paragraph;
            this._paragraph = paragraph ?? (Paragraph)node.ParentNode;
            this._node = paragraph == null ? node : paragraph.FirstChild;
            Run run = node as Run;
            if (run != null)
            {
                run.Font.CopyTo(this.Font);
            }
        }

        public void Write(string text)
        {
            Run run = new Run(this._document, text);
            this.Font.CopyTo(run.Font);
            this._paragraph.InsertBefore(run, this._node);
        }

        public BookmarkStart StartBookmark(string bookmarkName)
        {
            return (BookmarkStart)this._paragraph.InsertBefore(new BookmarkStart(this._document, bookmarkName), this._node);
        }

        public BookmarkEnd EndBookmark(string bookmarkName)
        {
            return (BookmarkEnd)this._paragraph.InsertBefore(new BookmarkEnd(this._document, bookmarkName), this._node);
        }

        /// <summary>
        /// Puts a new table at the cursor: the paragraph is split there, the table goes between its two halves, and
        /// the cursor stays at the start of the second half.
        /// </summary>
        public Table StartTable()
        {
            Paragraph rest = new Paragraph(this._document);
            rest.ParagraphFormat.Bidi = this._paragraph.ParagraphFormat.Bidi;
            for (Node node = this._node; node != null; )
            {
                Node next = node.NextSibling;
                rest.AppendChild(node);
                node = next;
            }

            Table table = new Table(this._document);
            this._paragraph.ParentNode.InsertAfter(table, this._paragraph);
            this._paragraph.ParentNode.InsertAfter(rest, table);
            this._paragraph = rest;
            this._node = rest.FirstChild;
            return table;
        }

        /// <summary>Ends the table begun by StartTable; the cursor is in the paragraph after it.</summary>
        public Table EndTable()
        {
            return (Table)this._paragraph.PreviousSibling;
        }
    }
}
