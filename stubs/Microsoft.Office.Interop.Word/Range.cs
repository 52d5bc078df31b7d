// Stand-in for Word's Range and Selection (Microsoft.Office.Interop.Word): a stretch of a document's story
// (see Document.cs) whose edits go to the document; the selection is a range the application keeps per document.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;

namespace Microsoft.Office.Interop.Word
{
    public class Range
    {
        internal readonly _Document Doc;
        internal readonly Span Span;

        internal Range(_Document document, int start, int end)
        {
            this.Doc = document;
            this.Span = document.Track(start, end);
        }

        public Application Application { get { return this.Doc.Application; } }
        public Document Document { get { return (Document)this.Doc; } }

        public int Start
        {
            get { return this.Span.Start; }
            set { this.Span.Start = Math.Max(0, Math.Min(value, this.Doc.Story.Length)); this.Span.End = Math.Max(this.Span.Start, this.Span.End); }
        }

        public int End
        {
            get { return this.Span.End; }
            set { this.Span.End = Math.Max(0, Math.Min(value, this.Doc.Story.Length)); this.Span.Start = Math.Min(this.Span.Start, this.Span.End); }
        }

        public string Text
        {
            get { return this.Doc.GetText(this.Start, this.End); }
            set { this.Doc.Replace(this.Span, value); }
        }

        public Bookmarks Bookmarks { get { return new Bookmarks(this.Doc, this); } }
        public Tables Tables { get { return new Tables(this.Doc, this); } }
        public Comments Comments { get { return new Comments(this.Doc, this); } }
        public Editors Editors { get { return new Editors(this); } }
        public InlineShapes InlineShapes { get { return new InlineShapes(this); } }
        public Fields Fields { get { return new Fields(); } }
        public Paragraphs Paragraphs { get { return new Paragraphs(this); } }
        public ParagraphFormat ParagraphFormat { get { return new ParagraphFormat(this); } }
        public Font Font { get { return new Font(this); } }

        public XMLNodes XMLNodes
        {
            get { return new XMLNodes(this.Doc, this.Doc.NodeList.Where(n => this.Start <= n.Span.Start && n.Span.End <= this.End).OrderBy(n => n.Span.Start).ToList(), this); }
        }

        /// <summary>Words as Word counts them: a word with its trailing spaces, each other sign, each mark.</summary>
        public Words Words
        {
            get
            {
                List<Range> words = new List<Range>();
                string text = this.Doc.Story.ToString(this.Start, this.End - this.Start);
                foreach (Match m in Regex.Matches(text, @"\w+ *|[^\w ] *| +"))
                {
                    words.Add(new Range(this.Doc, this.Start + m.Index, this.Start + m.Index + m.Length));
                }

                return new Words(words);
            }
        }

        public Characters Characters
        {
            get
            {
                // A collapsed range has the character after it, as in Word.
                int end = Math.Max(this.End, Math.Min(this.Start + 1, this.Doc.Story.Length));
                return new Characters(Enumerable.Range(this.Start, end - this.Start).Select(i => new Range(this.Doc, i, i + 1)).ToList());
            }
        }

        /// <summary>The cells of the tables in the range; outside a table Word refuses.</summary>
        public Cells Cells
        {
            get
            {
                List<Cell> cells = this.Doc.TableList.SelectMany(t => t.RowList).SelectMany(r => r.CellList)
                    .Where(c => c.Span.Start < Math.Max(this.End, this.Start + 1) && this.Start < c.Span.End).ToList();
                if (cells.Count == 0)
                {
                    throw new COMException("The requested member of the collection does not exist.");
                }

                return new Cells(cells);
            }
        }

        public bool IsEndOfRowMark { get { return this.Doc.IsRowMark(this.Start); } }

        /// <summary>Floating shapes are not kept by the stand-in; inline pictures are in InlineShapes.</summary>
        public ShapeRange ShapeRange { get { return new ShapeRange(); } }

        public string WordOpenXML { get { return Fragment.Write(this.Doc, this.Start, this.End, false); } }

        public int NoProofing
        {
            get { return Convert.ToInt32(this.Doc.GetFormat(this.Start, this.End, "NoProofing", 0)); }
            set { this.Doc.SetFormat(this.Start, this.End, "NoProofing", value); }
        }

        public bool InRange(Range Range)
        {
            return Range.Doc == this.Doc && Range.Start <= this.Start && this.End <= Range.End;
        }

        public WdLanguageID LanguageID
        {
            get { return (WdLanguageID)this.Doc.GetFormat(this.Start, this.End, "LanguageID", WdLanguageID.wdEnglishUS); }
            set { this.Doc.SetFormat(this.Start, this.End, "LanguageID", value); }
        }

        public object get_Information(WdInformation Type)
        {
            Table table = this.Doc.TableAt(this.Start);
            switch (Type)
            {
                case WdInformation.wdWithInTable:
                    return table != null;
                case WdInformation.wdStartOfRangeRowNumber:
                    return table == null ? -1 : table.RowList.FindIndex(r => r.Start <= this.Start && this.Start <= r.Mark.Start) + 1;
                default:
                    return 1;
            }
        }

        public object Information(WdInformation Type)
        {
            return this.get_Information(Type);
        }

        public int Delete(ref object Unit, ref object Count)
        {
            if (this.Start == this.End)
            {
                if (this.End >= this.Doc.Story.Length - 1)
                {
                    return 0;
                }

                this.End = this.Start + 1;
            }

            this.Doc.Replace(this.Span, string.Empty);
            return 1;
        }

        public int Delete()
        {
            object missing = Type.Missing;
            return this.Delete(ref missing, ref missing);
        }

        public void InsertAfter(string Text)
        {
            int start = this.Start;
            Span at = this.Doc.Track(this.End, this.End);
            this.Doc.Replace(at, Text);
            this.Span.Start = start;
            this.Span.End = at.End;
        }

        public void InsertBefore(string Text)
        {
            Span at = this.Doc.Track(this.Start, this.Start);
            int fromEnd = this.Doc.Story.Length - this.End;
            this.Doc.Replace(at, Text);
            this.Span.Start = at.Start;
            this.Span.End = this.Doc.Story.Length - fromEnd;
        }

        /// <summary>Replaces the range with a paragraph mark.</summary>
        public void InsertParagraph()
        {
            this.Doc.Replace(this.Span, "\r");
        }

        public void InsertParagraphAfter()
        {
            this.InsertAfter("\r");
        }

        public void Select()
        {
            this.Doc.Activate();
            Selection selection = this.Doc.Application.SelectionOf((Document)this.Doc);
            selection.SetRange(this.Start, this.End);
        }

        public void Copy()
        {
            Application.Clipboard = Fragment.Write(this.Doc, this.Start, this.End, false);
        }

        public void Paste()
        {
            if (Application.Clipboard == null)
            {
                throw new COMException("The clipboard is empty.");
            }

            this.InsertFragment(Application.Clipboard);
        }

        public string get_XML(bool DataOnly = false)
        {
            return Fragment.Write(this.Doc, this.Start, this.End, false);
        }

        public string XML
        {
            get { return this.get_XML(false); }
        }

        public void InsertXML(string XML, ref object Transform)
        {
            this.InsertFragment(XML);
        }

        public void InsertFile(string FileName, ref object Range, ref object ConfirmConversions, ref object Link, ref object Attachment)
        {
            int start = this.Start;
            this.Doc.Replace(this.Span, string.Empty);
            int fromEnd = this.Doc.Story.Length - start;
            Fragment.InsertFile(this.Doc, start, FileName, false);
            this.Span.Start = start;
            this.Span.End = this.Doc.Story.Length - fromEnd;
        }

        /// <summary>Moves the range's paragraphs below (wdRelocateDown) or above the next paragraph.</summary>
        public void Relocate(int Direction)
        {
            List<KeyValuePair<int, int>> paragraphs = this.Doc.ParagraphSpans(this.Start, this.End);
            if (paragraphs.Count == 0)
            {
                return;
            }

            int first = paragraphs[0].Key, last = paragraphs[paragraphs.Count - 1].Value;
            List<KeyValuePair<int, int>> all = this.Doc.ParagraphSpans(0, this.Doc.Story.Length);
            KeyValuePair<int, int> other = Direction == (int)WdRelocate.wdRelocateDown
                ? all.FirstOrDefault(p => p.Key == last) : all.LastOrDefault(p => p.Value == first);
            if (other.Value == 0 || (Direction == (int)WdRelocate.wdRelocateDown && other.Value >= this.Doc.Story.Length))
            {
                return;
            }

            // The neighbouring paragraph is taken out and put back on the other side.
            string moved = Fragment.Write(this.Doc, other.Key, other.Value, false);
            int length = other.Value - other.Key;
            this.Doc.DeleteRaw(other.Key, other.Value);
            Fragment.Insert(this.Doc, Direction == (int)WdRelocate.wdRelocateDown ? first : last - length, moved, false);
        }

        private void InsertFragment(string xml)
        {
            int start = this.Start;
            this.Doc.Replace(this.Span, string.Empty);
            int fromEnd = this.Doc.Story.Length - start;
            Fragment.Insert(this.Doc, start, xml, false);
            this.Span.Start = start;
            this.Span.End = this.Doc.Story.Length - fromEnd;
        }
    }

    public class Selection : Range
    {
        internal Selection(Document document)
            : base(document, 0, 0)
        {
        }

        public Range Range { get { return new Range(this.Doc, this.Start, this.End); } }

        public Rows Rows
        {
            get
            {
                Table table = this.Doc.TableAt(this.Start);
                if (table == null)
                {
                    throw new COMException("The selection is not in a table.");
                }

                return new Rows(table, table.RowList.Where(r => r.Start < Math.Max(this.End, this.Start + 1) && this.Start <= r.Mark.Start).ToList());
            }
        }

        /// <summary>Word reports the selection moving, not a selection set where it already is.</summary>
        public void SetRange(int Start, int End)
        {
            int start = this.Span.Start, end = this.Span.End;
            this.Span.Start = Math.Max(0, Math.Min(Start, this.Doc.Story.Length));
            this.Span.End = Math.Max(this.Span.Start, Math.Min(End, this.Doc.Story.Length));
            if (this.Span.Start != start || this.Span.End != end)
            {
                this.Doc.Application.SelectionChanged(this);
            }
        }

        public void TypeText(string Text)
        {
            this.Doc.Replace(this.Span, Text);
            this.Span.Start = this.Span.End;
        }

        public void TypeParagraph()
        {
            this.TypeText("\r");
        }

        /// <summary>Deletes the selection, or the character before a collapsed selection.</summary>
        public void TypeBackspace()
        {
            if (this.Start == this.End)
            {
                if (this.Start == 0 || this.Doc.Story[this.Start - 1] == _Document.CellMark)
                {
                    return;
                }

                this.Span.Start--;
            }

            this.Doc.Replace(this.Span, string.Empty);
        }

        public void InsertFile(string FileName, ref object Range, ref object ConfirmConversions, ref object Link, ref object Attachment)
        {
            base.InsertFile(FileName, ref Range, ref ConfirmConversions, ref Link, ref Attachment);
            this.Span.Start = this.Span.End;
        }

        public void ShrinkDiscontiguousSelection()
        {
        }

        /// <summary>The selection is always in the main text, never in a header or footer.</summary>
        public HeaderFooter HeaderFooter { get { return null; } }

        public void LtrPara()
        {
            this.ParagraphFormat.ReadingOrder = WdReadingOrder.wdReadingOrderLtr;
        }

        public void RtlPara()
        {
            this.ParagraphFormat.ReadingOrder = WdReadingOrder.wdReadingOrderRtl;
        }

        /// <summary>Splits the table above the selected row, with an empty paragraph between the two.</summary>
        public void SplitTable()
        {
            Table table = this.Doc.TableAt(this.Start);
            if (table == null)
            {
                throw new COMException("The selection is not in a table.");
            }

            int index = table.RowList.FindIndex(r => r.Start <= this.Start && this.Start <= r.Mark.Start);
            Row row = table.RowList[index];
            this.Doc.InsertRaw(row.Start, "\r");
            if (index > 0)
            {
                Table lower = new Table(this.Doc) { TableDirection = table.TableDirection };
                lower.RowList.AddRange(table.RowList.Skip(index));
                lower.RowList.ForEach(r => r.Table = lower);
                table.RowList.RemoveRange(index, table.RowList.Count - index);
                this.Doc.TableList.Add(lower);
            }

            this.SetRange(row.Start - 1, row.Start - 1);
        }
    }
}
