// Stand-in for Word's document collections and the objects in them (Microsoft.Office.Interop.Word): bookmarks,
// tables with rows and cells, variables, comments, editable ranges, inline pictures, paragraphs and their
// formatting, all anchored in the document's story (see Document.cs). Collections count from 1, as Word's do.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;

namespace Microsoft.Office.Interop.Word
{
    /// <summary>Base of the read-only views: 1-based indexing, Count and foreach.</summary>
    public abstract class WordList<T> : IEnumerable
    {
        internal readonly List<T> Items;

        internal WordList(List<T> items)
        {
            this.Items = items;
        }

        public int Count { get { return this.Items.Count; } }

        [System.Runtime.CompilerServices.IndexerName("_Default")]

        public T this[int index]
        {
            get
            {
                if (index < 1 || index > this.Items.Count)
                {
                    throw new COMException("The requested member of the collection does not exist.");
                }

                return this.Items[index - 1];
            }
        }

        public T Item(int Index)
        {
            return this[Index];
        }

        public T First { get { return this[1]; } }
        public T Last { get { return this[this.Count]; } }

        public IEnumerator GetEnumerator()
        {
            return this.Items.GetEnumerator();
        }
    }

    #region Bookmarks

    public class Bookmark
    {
        internal readonly _Document Doc;
        internal Span Span;

        internal Bookmark(_Document document, string name, int start, int end)
        {
            this.Doc = document;
            this.Name = name;
            this.Span = document.Track(start, end);
        }

        public string Name { get; private set; }
        public Range Range { get { return new Range(this.Doc, this.Span.Start, this.Span.End); } }
        public int Start { get { return this.Span.Start; } set { this.Span.Start = Math.Min(Math.Max(0, value), this.Span.End); } }
        public int End { get { return this.Span.End; } set { this.Span.End = Math.Max(Math.Min(value, this.Doc.Story.Length), this.Span.Start); } }
        public bool Empty { get { return this.Span.Start == this.Span.End; } }

        public void Delete()
        {
            this.Doc.BookmarkList.Remove(this);
        }

        public void Select()
        {
            this.Range.Select();
        }

        public Bookmark Copy(string Name)
        {
            return new Bookmarks(this.Doc, null).Add(Name, this.Range);
        }
    }

    /// <summary>A document's bookmarks by name, or a range's by position.</summary>
    public class Bookmarks : WordList<Bookmark>
    {
        private readonly _Document _doc;

        internal Bookmarks(_Document document, Range range)
            : base(range == null
                ? document.BookmarkList.OrderBy(b => b.Name, StringComparer.OrdinalIgnoreCase).ToList()
                : document.BookmarkList.Where(b => range.Start <= b.Span.Start && b.Span.End <= range.End).OrderBy(b => b.Span.Start).ToList())
        {
            this._doc = document;
        }

        [System.Runtime.CompilerServices.IndexerName("_Default")]

        public Bookmark this[object Index]
        {
            get
            {
                string name = Index as string;
                if (name == null)
                {
                    return base[Convert.ToInt32(Index)];
                }

                Bookmark found = this._doc.BookmarkList.FirstOrDefault(b => string.Equals(b.Name, name, StringComparison.OrdinalIgnoreCase));
                if (found == null)
                {
                    throw new COMException("The requested member of the collection does not exist.");
                }

                return found;
            }
        }

        public Bookmark Item(ref object Index)
        {
            return this[Index];
        }

        public bool Exists(string Name)
        {
            return this._doc.BookmarkList.Any(b => string.Equals(b.Name, Name, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>Adds a bookmark over the range (the selection when none is given); an existing name moves.</summary>
        public Bookmark Add(string Name, ref object Range)
        {
            Range range = Range as Range ?? this._doc.Application.SelectionOf((Document)this._doc);
            this._doc.BookmarkList.RemoveAll(b => string.Equals(b.Name, Name, StringComparison.OrdinalIgnoreCase));
            Bookmark bookmark = new Bookmark(this._doc, Name, range.Start, range.End);
            this._doc.BookmarkList.Add(bookmark);
            this._doc.Saved = false;
            return bookmark;
        }

        public Bookmark Add(string Name, object Range = null)
        {
            return this.Add(Name, ref Range);
        }
    }

    #endregion

    #region Tables

    public class Cell
    {
        internal readonly Row RowObject;
        internal readonly Span Span;

        internal Cell(Row row, Span span)
        {
            this.RowObject = row;
            this.Span = span;
        }

        public Application Application { get { return this.RowObject.Table.Doc.Application; } }
        public Range Range { get { return new Range(this.RowObject.Table.Doc, this.Span.Start, this.Span.End); } }
        public Row Row { get { return this.RowObject; } }
        public int RowIndex { get { return this.RowObject.Index; } }
        public int ColumnIndex { get { return this.RowObject.CellList.IndexOf(this) + 1; } }
        public bool FitText { get; set; }

        public void Select()
        {
            this.Range.Select();
        }
    }

    public class Row
    {
        internal Table Table;
        internal readonly List<Cell> CellList = new List<Cell>();
        internal Span Mark;

        internal Row(Table table)
        {
            this.Table = table;
        }

        internal int Start { get { return this.CellList.Count > 0 ? this.CellList[0].Span.Start : this.Mark.Start; } }

        public int Index { get { return this.Table.RowList.IndexOf(this) + 1; } }
        public object Parent { get { return this.Table; } }
        public Cells Cells { get { return new Cells(this.CellList); } }
        public Range Range { get { return new Range(this.Table.Doc, this.Start, this.Mark.End); } }

        public void Delete()
        {
            this.Table.Doc.DeleteRaw(this.Start, this.Mark.End);
            this.Table.RowList.Remove(this);
        }
    }

    public class Table
    {
        internal readonly _Document Doc;
        internal readonly List<Row> RowList = new List<Row>();

        internal Table(_Document document)
        {
            this.Doc = document;
            this.TableDirection = WdTableDirection.wdTableDirectionLtr;
        }

        internal int Start { get { return this.RowList[0].Start; } }
        internal int End { get { return this.RowList[this.RowList.Count - 1].Mark.End; } }

        public Rows Rows { get { return new Rows(this, this.RowList); } }
        public Columns Columns { get { return new Columns(this.RowList.Max(r => r.CellList.Count)); } }
        public Range Range { get { return new Range(this.Doc, this.Start, this.End); } }
        public WdTableDirection TableDirection { get; set; }

        public Cell Cell(int Row, int Column)
        {
            if (Row < 1 || Row > this.RowList.Count || Column < 1 || Column > this.RowList[Row - 1].CellList.Count)
            {
                throw new COMException("The requested member of the collection does not exist.");
            }

            return this.RowList[Row - 1].CellList[Column - 1];
        }

        public void Select()
        {
            this.Range.Select();
        }

        public void Delete()
        {
            int start = this.Start, end = this.End;
            this.Doc.TableList.Remove(this);
            this.Doc.DeleteRaw(start, end);
        }

        /// <summary>Writes an empty row of the given width at a position and anchors its cells.</summary>
        internal Row InsertRow(int position, int columns, int index)
        {
            this.Doc.InsertRaw(position, new string(_Document.CellMark, columns + 1));
            Row row = new Row(this);
            for (int c = 0; c < columns; c++)
            {
                row.CellList.Add(new Cell(row, this.Doc.Track(position + c, position + c + 1)));
            }

            row.Mark = this.Doc.Track(position + columns, position + columns + 1);
            this.RowList.Insert(index, row);
            return row;
        }
    }

    public class Tables : WordList<Table>
    {
        private readonly _Document _doc;

        internal Tables(_Document document, Range range)
            : base(document.TableList.Where(t => range == null || (t.Start < Math.Max(range.End, range.Start + 1) && range.Start < t.End)).OrderBy(t => t.Start).ToList())
        {
            this._doc = document;
        }

        /// <summary>Puts a new empty table in place of the range, on a paragraph of its own.</summary>
        public Table Add(Range Range, int NumRows, int NumColumns, ref object DefaultTableBehavior, ref object AutoFitBehavior)
        {
            Range.Text = string.Empty;
            int position = Range.Start;
            if (position > 0 && this._doc.Story[position - 1] != '\r' && this._doc.Story[position - 1] != _Document.CellMark)
            {
                this._doc.InsertRaw(position, "\r");
                position++;
            }

            Table table = new Table(this._doc);
            for (int r = 0; r < NumRows; r++)
            {
                table.InsertRow(position + (r * (NumColumns + 1)), NumColumns, r);
            }

            this._doc.TableList.Add(table);

            return table;
        }

        public Table Add(Range Range, int NumRows, int NumColumns)
        {
            object missing = Type.Missing;
            return this.Add(Range, NumRows, NumColumns, ref missing, ref missing);
        }
    }

    public class Rows : WordList<Row>
    {
        private readonly Table _table;

        internal Rows(Table table, List<Row> rows)
            : base(rows.ToList())
        {
            this._table = table;
        }

        /// <summary>Adds a row as wide as the table before the given row, or at the end.</summary>
        public Row Add(ref object BeforeRow)
        {
            Row before = BeforeRow as Row;
            int columns = this._table.RowList.Max(r => r.CellList.Count);
            return before == null
                ? this._table.InsertRow(this._table.End, columns, this._table.RowList.Count)
                : this._table.InsertRow(before.Start, columns, before.Index - 1);
        }

        public Row Add()
        {
            object missing = Type.Missing;
            return this.Add(ref missing);
        }
    }

    public class Cells : WordList<Cell>
    {
        internal Cells(List<Cell> cells)
            : base(cells.ToList())
        {
        }

        /// <summary>Joins cells of one row into the first: their texts become its paragraphs.</summary>
        public void Merge()
        {
            if (this.Items.Select(c => c.RowObject).Distinct().Count() > 1)
            {
                throw new COMException("The stand-in merges cells of one row only.");
            }

            Cell first = this.Items.OrderBy(c => c.Span.Start).First();
            _Document doc = first.RowObject.Table.Doc;
            foreach (Cell cell in this.Items.OrderByDescending(c => c.Span.Start).Where(c => c != first))
            {
                string text = doc.Story.ToString(cell.Span.Start, cell.Span.End - cell.Span.Start - 1);
                int start = cell.Span.Start, end = cell.Span.End;
                cell.RowObject.CellList.Remove(cell);
                doc.DeleteRaw(start, end);
                doc.InsertRaw(first.Span.End - 1, "\r" + text);
            }
        }
    }

    public class Columns
    {
        internal Columns(int count)
        {
            this.Count = count;
        }

        public int Count { get; private set; }
    }

    #endregion

    #region Variables

    public class Variable
    {
        private readonly _Document _doc;

        internal Variable(_Document document, string name, string value)
        {
            this._doc = document;
            this.Name = name;
            this.Value = value;
        }

        public string Name { get; private set; }
        public string Value { get; set; }

        public void Delete()
        {
            this._doc.VariableList.Remove(this);
            this._doc.Saved = false;
        }
    }

    public class Variables : IEnumerable
    {
        private readonly _Document _doc;

        internal Variables(_Document document)
        {
            this._doc = document;
        }

        public int Count { get { return this._doc.VariableList.Count; } }

        /// <summary>By name or 1-based index; a missing one is an error, as in Word.</summary>
        [System.Runtime.CompilerServices.IndexerName("_Default")]
        public Variable this[object Index]
        {
            get
            {
                string name = Index as string;
                Variable found = name == null
                    ? this._doc.VariableList.ElementAtOrDefault(Convert.ToInt32(Index) - 1)
                    : this._doc.VariableList.FirstOrDefault(v => string.Equals(v.Name, name, StringComparison.OrdinalIgnoreCase));
                if (found == null)
                {
                    throw new COMException("The requested member of the collection does not exist.");
                }

                return found;
            }
        }

        public Variable Item(ref object Index)
        {
            return this[Index];
        }

        public Variable Add(string Name, ref object Value)
        {
            if (this._doc.VariableList.Any(v => string.Equals(v.Name, Name, StringComparison.OrdinalIgnoreCase)))
            {
                throw new COMException("The variable name already exists.");
            }

            Variable variable = new Variable(this._doc, Name, Convert.ToString(Value));
            this._doc.VariableList.Add(variable);
            this._doc.Saved = false;
            return variable;
        }

        public Variable Add(string Name, object Value = null)
        {
            return this.Add(Name, ref Value);
        }

        public IEnumerator GetEnumerator()
        {
            return this._doc.VariableList.ToList().GetEnumerator();
        }
    }

    #endregion

    #region Comments, editors, pictures, fields

    public class Comment
    {
        internal readonly _Document Doc;
        internal readonly Span ScopeSpan;
        internal readonly Document Story;

        internal Comment(_Document document, int start, int end, string text)
        {
            this.Doc = document;
            this.ScopeSpan = document.Track(start, end);
            this.Story = new Document(document.Application);
            this.Story.Content.Text = text ?? string.Empty;
            this.Author = Environment.UserName;
            this.Initial = this.Author.Length > 0 ? this.Author.Substring(0, 1).ToUpperInvariant() : string.Empty;
        }

        /// <summary>The comment's own text.</summary>
        public Range Range { get { return new Range(this.Story, 0, Math.Max(0, this.Story.Story.Length - 1)); } }
        public Range Scope { get { return new Range(this.Doc, this.ScopeSpan.Start, this.ScopeSpan.End); } }
        public string Author { get; set; }
        public string Initial { get; set; }
        public bool ShowTip { get; set; }

        public void Delete()
        {
            this.Doc.CommentList.Remove(this);
        }
    }

    public class Comments : WordList<Comment>
    {
        private readonly _Document _doc;

        internal Comments(_Document document, Range range)
            : base(document.CommentList.Where(c => range == null || (range.Start <= c.ScopeSpan.Start && c.ScopeSpan.End <= range.End)).OrderBy(c => c.ScopeSpan.Start).ToList())
        {
            this._doc = document;
        }

        public Comment Add(Range Range, ref object Text)
        {
            Comment comment = new Comment(this._doc, Range.Start, Range.End, Text as string);
            this._doc.CommentList.Add(comment);
            this._doc.Saved = false;
            return comment;
        }
    }

    /// <summary>Who may edit a range of a protected document.</summary>
    public class Editor
    {
        internal Span Span;

        internal Editor(string id, Span span)
        {
            this.ID = id;
            this.Span = span;
        }

        public string ID { get; private set; }
        public string Name { get { return this.ID; } }

        internal static string IdOf(object editorID)
        {
            return editorID == null || editorID == Type.Missing ? null : editorID.ToString();
        }
    }

    public class Editors : WordList<Editor>
    {
        private readonly Range _range;

        internal Editors(Range range)
            : base(range.Doc.EditorList.Where(e => e.Span.Start <= range.End && range.Start <= e.Span.End).ToList())
        {
            this._range = range;
        }

        public Editor Item(ref object Index)
        {
            return this[Convert.ToInt32(Index)];
        }

        public Editor Add(ref object EditorID)
        {
            Editor editor = new Editor(Editor.IdOf(EditorID), this._range.Doc.Track(this._range.Start, this._range.End));
            this._range.Doc.EditorList.Add(editor);
            return editor;
        }
    }

    /// <summary>A picture in the text; it takes one position.</summary>
    public class InlineShape
    {
        internal readonly _Document Doc;
        internal readonly Span Span;

        internal InlineShape(_Document document, Span span, string path)
        {
            this.Doc = document;
            this.Span = span;
            this.Path = path;
        }

        internal string Path { get; private set; }
        public Range Range { get { return new Range(this.Doc, this.Span.Start, this.Span.End); } }
        public float Width { get; set; }
        public float Height { get; set; }

        public void Delete()
        {
            this.Doc.ShapeList.Remove(this);
            this.Doc.DeleteRaw(this.Span.Start, this.Span.End);
        }
    }

    public class InlineShapes : WordList<InlineShape>
    {
        private readonly Range _range;

        internal InlineShapes(Range range)
            : base(range.Doc.ShapeList.Where(s => range.Start <= s.Span.Start && s.Span.End <= range.End).OrderBy(s => s.Span.Start).ToList())
        {
            this._range = range;
        }

        /// <summary>Puts the picture in place of the range (the file must exist, as Word reads it).</summary>
        public InlineShape AddPicture(string FileName, ref object LinkToFile, ref object SaveWithDocument, ref object Range)
        {
            if (!System.IO.File.Exists(FileName))
            {
                throw new COMException("The file could not be found: " + FileName);
            }

            Range at = Range as Range ?? this._range;
            at.Text = string.Empty;
            Span span = at.Doc.Track(at.Start, at.Start);
            at.Doc.Replace(span, _Document.ShapeMark.ToString());
            InlineShape shape = new InlineShape(at.Doc, span, FileName);
            at.Doc.ShapeList.Add(shape);
            return shape;
        }
    }

    /// <summary>The stand-in's documents hold no fields.</summary>
    public class Fields : WordList<object>
    {
        internal Fields()
            : base(new List<object>())
        {
        }
    }

    #endregion

    #region Paragraphs, words, formatting

    public class Paragraph
    {
        private readonly Range _range;

        internal Paragraph(Range range)
        {
            this._range = range;
        }

        public Range Range { get { return this._range; } }
        public ParagraphFormat Format
        {
            get { return this._range.ParagraphFormat; }
            set
            {
                ParagraphFormat format = this._range.ParagraphFormat;
                format.Alignment = value.Alignment;
                format.ReadingOrder = value.ReadingOrder;
                format.LineSpacingRule = value.LineSpacingRule;
                format.LineSpacing = value.LineSpacing;
            }
        }

        public WdParagraphAlignment Alignment
        {
            get { return this._range.ParagraphFormat.Alignment; }
            set { this._range.ParagraphFormat.Alignment = value; }
        }

        public WdReadingOrder ReadingOrder
        {
            get { return this._range.ParagraphFormat.ReadingOrder; }
            set { this._range.ParagraphFormat.ReadingOrder = value; }
        }
    }

    public class Paragraphs : WordList<Paragraph>
    {
        private readonly Range _range;

        internal Paragraphs(Range range)
            : base(range.Doc.ParagraphSpans(range.Start, range.End).Select(p => new Paragraph(new Range(range.Doc, p.Key, p.Value))).ToList())
        {
            this._range = range;
        }

        /// <summary>Adds an empty paragraph before the given range (at the end of the range when none is given).</summary>
        public Paragraph Add(ref object Range)
        {
            Range before = Range as Range;
            int position = before != null ? before.Start : Math.Max(0, this._range.End - 1);
            this._range.Doc.InsertRaw(position, "\r");
            return new Paragraph(new Range(this._range.Doc, position, position + 1));
        }
    }

    /// <summary>Paragraph formatting, kept on the paragraphs of a range.</summary>
    public class ParagraphFormat
    {
        private readonly Range _range;

        internal ParagraphFormat(Range range)
        {
            this._range = range;
        }

        public WdParagraphAlignment Alignment
        {
            get { return (WdParagraphAlignment)this.Get("Alignment", WdParagraphAlignment.wdAlignParagraphLeft); }
            set { this.Set("Alignment", value); }
        }

        public WdReadingOrder ReadingOrder
        {
            get { return (WdReadingOrder)this.Get("ReadingOrder", WdReadingOrder.wdReadingOrderLtr); }
            set { this.Set("ReadingOrder", value); }
        }

        public float LineSpacing
        {
            get { return Convert.ToSingle(this.Get("LineSpacing", 12f)); }
            set { this.Set("LineSpacing", value); }
        }

        public WdLineSpacing LineSpacingRule
        {
            get { return (WdLineSpacing)this.Get("LineSpacingRule", WdLineSpacing.wdLineSpaceSingle); }
            set { this.Set("LineSpacingRule", value); }
        }

        private object Get(string key, object defaultValue)
        {
            List<KeyValuePair<int, int>> paragraphs = this._range.Doc.ParagraphSpans(this._range.Start, this._range.End);
            return paragraphs.Count == 0 ? defaultValue : this._range.Doc.GetFormat(paragraphs[0].Key, paragraphs[0].Value, key, defaultValue);
        }

        private void Set(string key, object value)
        {
            foreach (KeyValuePair<int, int> paragraph in this._range.Doc.ParagraphSpans(this._range.Start, this._range.End))
            {
                this._range.Doc.SetFormat(paragraph.Key, paragraph.Value, key, value);
            }
        }
    }

    /// <summary>Character formatting of a range.</summary>
    public class Font
    {
        private readonly Range _range;

        internal Font(Range range)
        {
            this._range = range;
        }

        public int Hidden
        {
            get { return Convert.ToInt32(this._range.Doc.GetFormat(this._range.Start, this._range.End, "Hidden", 0)); }
            set { this._range.Doc.SetFormat(this._range.Start, this._range.End, "Hidden", value); }
        }

        public int Bold
        {
            get { return Convert.ToInt32(this._range.Doc.GetFormat(this._range.Start, this._range.End, "Bold", 0)); }
            set { this._range.Doc.SetFormat(this._range.Start, this._range.End, "Bold", value); }
        }

        public string Name
        {
            get { return (string)this._range.Doc.GetFormat(this._range.Start, this._range.End, "Name", "Calibri"); }
            set { this._range.Doc.SetFormat(this._range.Start, this._range.End, "Name", value); }
        }

        public float Size
        {
            get { return Convert.ToSingle(this._range.Doc.GetFormat(this._range.Start, this._range.End, "Size", 11f)); }
            set { this._range.Doc.SetFormat(this._range.Start, this._range.End, "Size", value); }
        }
    }

    public class Words : WordList<Range>
    {
        internal Words(List<Range> words)
            : base(words)
        {
        }

    }

    public class Characters : WordList<Range>
    {
        internal Characters(List<Range> characters)
            : base(characters)
        {
        }
    }

    #endregion
}
