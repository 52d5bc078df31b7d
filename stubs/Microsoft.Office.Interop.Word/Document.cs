// Stand-in for Word's Document (Microsoft.Office.Interop.Word): a document kept in memory as one story of
// text in which paragraphs end with '\r', table cells and rows end with a one-position marker (read back
// as "\r\a", as in Word) and an inline picture takes one position (read back as "/"). Bookmarks, table
// cells, XML nodes, comments, editable ranges and formatting are anchored to positions that move as
// text is inserted or deleted before them, as Word's do. Documents save to and open from the
// stand-in's own XML (see Fragment), which get_XML/InsertXML and Copy/Paste use too.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Xml;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.Word
{
    /// <summary>A stretch of the story that keeps its place as the text around it changes.</summary>
    internal sealed class Span
    {
        public int Start;
        public int End;
    }

    /// <summary>A formatting value set on a stretch of text (font, language, paragraph format).</summary>
    internal sealed class Run
    {
        public Span Span;
        public string Key;
        public object Value;
    }

    public class _Document
    {
        internal const char CellMark = '\a';
        internal const char ShapeMark = '\u0001';

        internal readonly StringBuilder Story = new StringBuilder("\r");
        private readonly List<WeakReference> _spans = new List<WeakReference>();
        private readonly Stack<string> _undo = new Stack<string>();
        internal readonly List<Bookmark> BookmarkList = new List<Bookmark>();
        internal readonly List<Table> TableList = new List<Table>();
        internal readonly List<XMLNode> NodeList = new List<XMLNode>();
        internal readonly List<Comment> CommentList = new List<Comment>();
        internal readonly List<Editor> EditorList = new List<Editor>();
        internal readonly List<InlineShape> ShapeList = new List<InlineShape>();
        internal readonly List<Run> Runs = new List<Run>();
        internal readonly List<Variable> VariableList = new List<Variable>();
        internal readonly List<XMLSchemaReference> SchemaList = new List<XMLSchemaReference>();
        private string _password;
        private Window _window;

        internal _Document(Application application)
        {
            this.Application = application;
            this.Saved = true;
            // A new document's full name is its name until it is saved, as Document1.
            this.FullName = this.Name = "Document" + ++application.Made;
            this.ProtectionType = WdProtectionType.wdNoProtection;
            this.Kind = WdDocumentKind.wdDocumentNotSpecified;
            this.CustomDocumentProperties = new DocumentProperties();
        }

        public Application Application { get; private set; }
        public string FullName { get; private set; }
        public string Name { get; private set; }
        public string Path { get { return this.FullName == null ? string.Empty : System.IO.Path.GetDirectoryName(this.FullName); } }
        public bool Saved { get; set; }
        public bool ReadOnly { get; set; }
        public bool TrackRevisions { get; set; }
        public bool EmbedSmartTags { get; set; }
        public WdDocumentKind Kind { get; set; }
        public WdProtectionType ProtectionType { get; private set; }
        public object CustomDocumentProperties { get; private set; }

        public Window ActiveWindow
        {
            get { return this._window ?? (this._window = new Window((Document)this)); }
        }

        public Range Content { get { return new Range(this, 0, this.Story.Length); } }
        public Bookmarks Bookmarks { get { return new Bookmarks(this, null); } }
        public Tables Tables { get { return new Tables(this, null); } }
        public Variables Variables { get { return new Variables(this); } }
        public XMLNodes XMLNodes { get { return new XMLNodes(this, this.NodeList.OrderBy(n => n.Span.Start).ToList()); } }
        public XMLSchemaReferences XMLSchemaReferences { get { return new XMLSchemaReferences(this.SchemaList); } }
        public Comments Comments { get { return new Comments(this, null); } }
        public Fields Fields { get { return new Fields(); } }
        public Paragraphs Paragraphs { get { return this.Content.Paragraphs; } }

        /// <summary>No dictionary comes with the stand-in, so no word is reported misspelled.</summary>
        public SpellingErrors SpellingErrors { get { return new SpellingErrors(); } }

        public Range Range(ref object Start, ref object End)
        {
            int s = Start == null || Start == Type.Missing ? 0 : Convert.ToInt32(Start);
            int e = End == null || End == Type.Missing ? this.Story.Length : Convert.ToInt32(End);
            return new Range(this, s, e);
        }

        public Range Range(object Start, object End)
        {
            return this.Range(ref Start, ref End);
        }

        public Range Range()
        {
            return this.Content;
        }

        public void Activate()
        {
            this.Application.ActiveDocument = (Document)this;
        }

        public void CheckSpelling(ref object CustomDictionary, ref object IgnoreUppercase, ref object AlwaysSuggest, ref object CustomDictionary2,
            ref object CustomDictionary3, ref object CustomDictionary4, ref object CustomDictionary5, ref object CustomDictionary6,
            ref object CustomDictionary7, ref object CustomDictionary8, ref object CustomDictionary9, ref object CustomDictionary10)
        {
        }

        public void Close(ref object SaveChanges, ref object OriginalFormat, ref object RouteDocument)
        {
            if (this.Application.BeforeClose((Document)this))
            {
                return;
            }

            if (SaveChanges != null && SaveChanges != Type.Missing && Convert.ToInt32(SaveChanges) == (int)WdSaveOptions.wdSaveChanges && this.Path.Length > 0)
            {
                this.Save();
            }

            this.Application.Close((Document)this);
        }

        public void Close()
        {
            object missing = Type.Missing;
            this.Close(ref missing, ref missing, ref missing);
        }

        public void Save()
        {
            if (this.Path.Length == 0)
            {
                throw new COMException("The document has never been saved; use SaveAs.");
            }

            if (this.Application.BeforeSave((Document)this))
            {
                return;
            }

            File.WriteAllText(this.FullName, Fragment.Write(this, 0, this.Story.Length, true), Encoding.UTF8);
            this.Saved = true;
        }

        public void SaveAs(ref object FileName, ref object FileFormat, ref object LockComments, ref object Password,
            ref object AddToRecentFiles, ref object WritePassword, ref object ReadOnlyRecommended, ref object EmbedTrueTypeFonts,
            ref object SaveNativePictureFormat, ref object SaveFormsData, ref object SaveAsAOCELetter, ref object Encoding,
            ref object InsertLineBreaks, ref object AllowSubstitutions, ref object LineEnding, ref object AddBiDiMarks)
        {
            string path = (string)FileName;
            WdSaveFormat format = FileFormat == null || FileFormat == Type.Missing ? WdSaveFormat.wdFormatDocument : (WdSaveFormat)Convert.ToInt32(FileFormat);
            switch (format)
            {
                case WdSaveFormat.wdFormatHTML:
                case WdSaveFormat.wdFormatFilteredHTML:
                    File.WriteAllText(path, Export.ToHtml(this), System.Text.Encoding.UTF8);
                    break;
                case WdSaveFormat.wdFormatRTF:
                    File.WriteAllText(path, Export.ToRtf(this), System.Text.Encoding.ASCII);
                    break;
                case WdSaveFormat.wdFormatText:
                    File.WriteAllText(path, Export.PlainText(this), System.Text.Encoding.UTF8);
                    break;
                case WdSaveFormat.wdFormatPDF:
                    File.WriteAllBytes(path, Export.ToPdf(this));
                    break;
                default:
                    this.FullName = System.IO.Path.GetFullPath(path);
                    this.Name = System.IO.Path.GetFileName(path);
                    this.Save();
                    return;
            }
        }

        public void SaveAs2(ref object FileName, ref object FileFormat, ref object LockComments, ref object Password,
            ref object AddToRecentFiles, ref object WritePassword, ref object ReadOnlyRecommended, ref object EmbedTrueTypeFonts,
            ref object SaveNativePictureFormat, ref object SaveFormsData, ref object SaveAsAOCELetter, ref object Encoding,
            ref object InsertLineBreaks, ref object AllowSubstitutions, ref object LineEnding, ref object AddBiDiMarks,
            ref object CompatibilityMode)
        {
            this.SaveAs(ref FileName, ref FileFormat, ref LockComments, ref Password, ref AddToRecentFiles, ref WritePassword,
                ref ReadOnlyRecommended, ref EmbedTrueTypeFonts, ref SaveNativePictureFormat, ref SaveFormsData, ref SaveAsAOCELetter,
                ref Encoding, ref InsertLineBreaks, ref AllowSubstitutions, ref LineEnding, ref AddBiDiMarks);
        }

        public void SaveAs2(object FileName, object FileFormat, object LockComments = null, object Password = null,
            object AddToRecentFiles = null, object WritePassword = null, object ReadOnlyRecommended = null, object EmbedTrueTypeFonts = null,
            object SaveNativePictureFormat = null, object SaveFormsData = null, object SaveAsAOCELetter = null, object Encoding = null,
            object InsertLineBreaks = null, object AllowSubstitutions = null, object LineEnding = null, object AddBiDiMarks = null,
            object CompatibilityMode = null)
        {
            this.SaveAs2(ref FileName, ref FileFormat, ref LockComments, ref Password, ref AddToRecentFiles, ref WritePassword,
                ref ReadOnlyRecommended, ref EmbedTrueTypeFonts, ref SaveNativePictureFormat, ref SaveFormsData, ref SaveAsAOCELetter,
                ref Encoding, ref InsertLineBreaks, ref AllowSubstitutions, ref LineEnding, ref AddBiDiMarks, ref CompatibilityMode);
        }

        public void Protect(WdProtectionType Type, ref object NoReset, ref object Password, ref object UseIRM, ref object EnforceStyleLock)
        {
            if (this.ProtectionType != WdProtectionType.wdNoProtection)
            {
                throw new COMException("The document is already protected.");
            }

            this.ProtectionType = Type;
            this._password = Password as string;
        }

        public void Unprotect(ref object Password)
        {
            if (this.ProtectionType == WdProtectionType.wdNoProtection)
            {
                throw new COMException("The document is not protected.");
            }

            if (!string.IsNullOrEmpty(this._password) && (string)Password != this._password)
            {
                throw new COMException("The password is incorrect.");
            }

            this.ProtectionType = WdProtectionType.wdNoProtection;
        }

        public void DeleteAllEditableRanges(ref object EditorID)
        {
            string id = Editor.IdOf(EditorID);
            this.EditorList.RemoveAll(e => id == null || e.ID == id);
        }

        public bool Undo(ref object Times)
        {
            int times = Times == null || Times == Type.Missing ? 1 : Convert.ToInt32(Times);
            bool undone = false;
            for (int i = 0; i < times && this._undo.Count > 0; i++)
            {
                string snapshot = this._undo.Pop();
                this.Clear();
                Fragment.Insert(this, 0, snapshot, true);
                undone = true;
            }

            return undone;
        }

        public void UndoClear()
        {
            this._undo.Clear();
        }

        public XMLNodes SelectNodes(string XPath, string PrefixMapping = "", bool FastSearchSkippingTextNodes = true)
        {
            return new XMLNodes(this, XmlTree.Select(this, null, XPath, PrefixMapping));
        }

        public XMLNode SelectSingleNode(string XPath, string PrefixMapping = "", bool FastSearchSkippingTextNodes = true)
        {
            return XmlTree.Select(this, null, XPath, PrefixMapping).FirstOrDefault();
        }

        #region The story

        internal void Load(string path)
        {
            this.FullName = System.IO.Path.GetFullPath(path);
            this.Name = System.IO.Path.GetFileName(path);
            Fragment.InsertFile(this, 0, path, true);
            this.Saved = true;
            this._undo.Clear();
        }

        internal Span Track(int start, int end)
        {
            int length = this.Story.Length;
            Span span = new Span { Start = Math.Max(0, Math.Min(start, length)), End = Math.Max(0, Math.Min(end, length)) };
            if (span.End < span.Start)
            {
                span.End = span.Start;
            }

            this._spans.Add(new WeakReference(span));
            return span;
        }

        /// <summary>The text between two positions as Word reads it back.</summary>
        internal string GetText(int start, int end)
        {
            start = Math.Max(0, Math.Min(start, this.Story.Length));
            end = Math.Max(start, Math.Min(end, this.Story.Length));
            return this.Story.ToString(start, end - start).Replace("\a", "\r\a").Replace(ShapeMark, '/');
        }

        /// <summary>
        /// Replaces the text of a span. Table markers inside it stay (only the text around them goes), as
        /// Word keeps a table's structure when cell text is replaced. The span then covers the new text.
        /// </summary>
        internal void Replace(Span span, string text)
        {
            text = (text ?? string.Empty).Replace("\r\a", "\a").Replace("\r\n", "\r").Replace('\n', '\r');
            int s = span.Start, e = span.End;
            if (s == e && text.Length == 0)
            {
                return;
            }

            if (e == this.Story.Length && e > s)
            {
                // The final paragraph mark always stays, as in Word.
                e--;
            }

            this.CheckEditable(s, e);
            this.Snapshot();
            for (int i = e - 1; i >= s; i--)
            {
                if (this.Story[i] == CellMark)
                {
                    int runEnd = i + 1;
                    if (runEnd < e)
                    {
                        this.Edit(runEnd, e, string.Empty, false);
                    }

                    e = i;
                }
            }

            this.Edit(s, e, text, false);
            span.Start = s;
            span.End = s + text.Length;
        }

        /// <summary>
        /// Inserts raw story text (markers included) before whatever starts at the position; used for
        /// table rows, new paragraphs and pasting.
        /// </summary>
        internal void InsertRaw(int position, string raw)
        {
            this.CheckEditable(position, position);
            this.Snapshot();
            this.Edit(position, position, raw, true);
        }

        /// <summary>Removes a stretch with everything in it, markers included.</summary>
        internal void DeleteRaw(int start, int end)
        {
            this.CheckEditable(start, end);
            this.Snapshot();
            this.Edit(start, end, string.Empty, false);
        }

        /// <summary>
        /// Anchors after the change move with the text; an insertion goes inside what starts at its
        /// position unless it is put before it.
        /// </summary>
        private void Edit(int s, int e, string text, bool before)
        {
            int delta = text.Length - (e - s);
            this.Story.Remove(s, e - s).Insert(s, text);
            this._spans.RemoveAll(w => !w.IsAlive);
            foreach (WeakReference w in this._spans)
            {
                Span span = w.Target as Span;
                if (span == null)
                {
                    continue;
                }

                bool collapsed = span.Start == span.End;
                span.Start = Move(span.Start, s, e, text.Length, delta, true, before);
                span.End = collapsed ? span.Start : Move(span.End, s, e, text.Length, delta, false, before && span.End == s && span.Start == s);
                if (span.End < span.Start)
                {
                    span.End = span.Start;
                }
            }

            // Structures whose markers went with the text go too.
            this.TableList.RemoveAll(t => t.RowList.Count == 0 || t.RowList.Any(r => r.Mark.Start == r.Mark.End || r.CellList.Any(c => c.Span.End == c.Span.Start)));
            this.ShapeList.RemoveAll(p => p.Span.Start == p.Span.End);
            this.Saved = false;
        }

        private static int Move(int p, int s, int e, int length, int delta, bool isStart, bool before)
        {
            if (p < s || (p == s && !(before && isStart && s == e)))
            {
                return p;
            }

            if (p >= e)
            {
                return p + delta;
            }

            return isStart ? s : s + length;
        }

        private void CheckEditable(int s, int e)
        {
            if (this.ProtectionType != WdProtectionType.wdNoProtection
                && !this.EditorList.Any(ed => ed.Span.Start <= s && e <= ed.Span.End))
            {
                throw new COMException("This method or property is not available because the document is locked for editing.");
            }
        }

        private void Snapshot()
        {
            this._undo.Push(Fragment.Write(this, 0, this.Story.Length, true));
            if (this._undo.Count > 100)
            {
                List<string> keep = this._undo.Take(100).Reverse().ToList();
                this._undo.Clear();
                keep.ForEach(this._undo.Push);
            }
        }

        private void Clear()
        {
            this.Story.Length = 0;
            this._spans.Clear();
            this.BookmarkList.Clear();
            this.TableList.Clear();
            this.NodeList.Clear();
            this.CommentList.Clear();
            this.EditorList.Clear();
            this.ShapeList.Clear();
            this.Runs.Clear();
            this.VariableList.Clear();
            this.ProtectionType = WdProtectionType.wdNoProtection;
        }

        internal bool IsRowMark(int position)
        {
            return this.TableList.Any(t => t.RowList.Any(r => r.Mark.Start == position));
        }

        internal Table TableAt(int position)
        {
            return this.TableList.FirstOrDefault(t => t.Start <= position && position < t.End);
        }

        /// <summary>Paragraph stretches (each ending with its mark) that touch [start, end).</summary>
        internal List<KeyValuePair<int, int>> ParagraphSpans(int start, int end)
        {
            List<KeyValuePair<int, int>> result = new List<KeyValuePair<int, int>>();
            int from = 0;
            for (int i = 0; i < this.Story.Length; i++)
            {
                char c = this.Story[i];
                if (c != '\r' && c != CellMark)
                {
                    continue;
                }

                if (c == CellMark && this.IsRowMark(i))
                {
                    from = i + 1;
                    continue;
                }

                if (start == end ? (from <= start && start <= i) : (from < end && i + 1 > start))
                {
                    result.Add(new KeyValuePair<int, int>(from, i + 1));
                }

                from = i + 1;
            }

            return result;
        }

        internal object GetFormat(int start, int end, string key, object defaultValue)
        {
            Run run = this.Runs.LastOrDefault(r => r.Key == key && r.Span.Start <= start && end <= r.Span.End && r.Span.End > r.Span.Start);
            return run == null ? defaultValue : run.Value;
        }

        internal void SetFormat(int start, int end, string key, object value)
        {
            this.Runs.Add(new Run { Span = this.Track(start, end), Key = key, Value = value });
            this.Saved = false;
        }

        #endregion
    }

    public class Document : _Document
    {
        internal Document(Application application)
            : base(application)
        {
        }
    }

    public class Window
    {
        internal Window(Document document)
        {
            this.Document = document;
            this.View = new View();
            this.Caption = document.Name;
        }

        public Document Document { get; private set; }
        public View View { get; private set; }
        public string Caption { get; set; }
        public bool Visible { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }

        public void SetFocus()
        {
            this.Document.Activate();
        }

        public Selection Selection { get { return this.Document.Application.SelectionOf(this.Document); } }

        public void Activate()
        {
            this.Document.Activate();
        }
    }

    public class View
    {
        public bool ShowXMLMarkup { get; set; }
        public bool ShowBookmarks { get; set; }
        public bool ShowFieldCodes { get; set; }
        public int Type { get; set; }
        public bool ReadingLayout { get; set; }
        public bool ReadingLayoutAllowEditing { get; set; }
        public bool ShowHiddenText { get; set; }
    }

    public class HeaderFooter
    {
        public bool Exists { get; set; }
        public Range Range { get; internal set; }
    }

    public class ShapeRange
    {
        public int Count { get { return 0; } }

        public void Delete()
        {
        }
    }

    public class SpellingErrors : System.Collections.IEnumerable
    {
        public int Count { get { return 0; } }

        public System.Collections.IEnumerator GetEnumerator()
        {
            return Enumerable.Empty<Range>().GetEnumerator();
        }
    }
}
