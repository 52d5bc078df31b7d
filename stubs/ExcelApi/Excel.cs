// Stand-in for NetOffice.ExcelApi (NetOffice's Excel wrapper): workbooks, worksheets and cells kept in memory.
// Cells hold values, number formats and hyperlinks; ranges are rectangles (or several, for a multiple
// selection) of one sheet. Setting a value, selecting, following a link, activating a window and saving
// raise the application's events while EnableEvents is on, as Excel does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using NetOffice.ExcelApi.Enums;

namespace NetOffice.ExcelApi
{
    public delegate void Application_SheetChangeEventHandler(object Sh, Range Target);
    public delegate void Application_SheetSelectionChangeEventHandler(object Sh, Range Target);
    public delegate void Application_SheetBeforeDoubleClickEventHandler(object Sh, Range Target, ref bool Cancel);
    public delegate void Application_SheetFollowHyperlinkEventHandler(object Sh, Hyperlink Target);
    public delegate void Application_WindowActivateEventHandler(Workbook Wb, Window Wn);
    public delegate void Application_WorkbookAfterSaveEventHandler(Workbook Wb, bool Success);

    public class Application : COMObject
    {
        private readonly List<Workbook> _workbooks = new List<Workbook>();
        private readonly List<Application> _wrappers = new List<Application>();
        private readonly Application _root;
        private Workbook _active;
        private bool _enableEvents;

        public Application()
        {
            this._root = this;
            this._wrappers.Add(this);
            this.Interactive = true;
            this.EnableEvents = true;
            this.EditDirectlyInCell = true;
        }

        /// <summary>
        /// NetOffice's wrapping constructor. Wrapping the host's application (an add-in's
        /// OnConnection) shares its workbooks, its active workbook and EnableEvents, and the host's
        /// events reach this wrapper too; anything else starts a new application with no workbook open.
        /// </summary>
        public Application(COMObject parentObject, object comProxy)
            : this()
        {
            Application host = comProxy as Application;
            if (host != null)
            {
                this._root = host._root;
                this._workbooks = host._root._workbooks;
                this._root._wrappers.Add(this);
            }
        }

        internal Workbook Active
        {
            get { return this._root._active; }
            set { this._root._active = value; }
        }

        public event Application_SheetChangeEventHandler SheetChangeEvent;
        public event Application_SheetSelectionChangeEventHandler SheetSelectionChangeEvent;
        public event Application_SheetBeforeDoubleClickEventHandler SheetBeforeDoubleClickEvent;
        public event Application_SheetFollowHyperlinkEventHandler SheetFollowHyperlinkEvent;
        public event Application_WindowActivateEventHandler WindowActivateEvent;
        public event Application_WorkbookAfterSaveEventHandler WorkbookAfterSaveEvent;

        public bool EnableEvents
        {
            get { return this._root._enableEvents; }
            set { this._root._enableEvents = value; }
        }

        public bool Interactive { get; set; }
        public bool EditDirectlyInCell { get; set; }

        /// <summary>No Excel window exists, so there is no window handle.</summary>
        public int Hwnd { get { return 0; } }

        public Workbooks Workbooks { get { return new Workbooks(this, this._workbooks); } }

        public Workbook ActiveWorkbook { get { return this.Active; } }
        public Window ActiveWindow { get { return this.Active == null ? null : this.Active.Window; } }
        public Sheets Sheets { get { return this.Active.Worksheets; } }
        public Names Names { get { return this.Active.Names; } }
        public Range Cells { get { return this.ActiveSheet().Cells; } }
        public Range ActiveCell { get { return this.Active == null ? null : this.Active.Window.ActiveCell; } }
        public object Selection { get { return this.Active == null ? null : this.Active.Window.Selection; } }

        internal Worksheet ActiveSheet()
        {
            if (this.Active == null)
            {
                throw new COMException("No workbook is open.");
            }

            return (Worksheet)this.Active.ActiveSheet;
        }

        internal void OnChange(Range target)
        {
            foreach (Application app in this.Listeners())
            {
                if (this.EnableEvents && app.SheetChangeEvent != null)
                {
                    app.SheetChangeEvent(target.Worksheet, target);
                }
            }
        }

        internal void OnSelectionChange(Range target)
        {
            foreach (Application app in this.Listeners())
            {
                if (this.EnableEvents && app.SheetSelectionChangeEvent != null)
                {
                    app.SheetSelectionChangeEvent(target.Worksheet, target);
                }
            }
        }

        /// <summary>A double click on the range; returns whether a handler cancelled Excel's own action.</summary>
        internal bool OnDoubleClick(Range target)
        {
            bool cancel = false;
            foreach (Application app in this.Listeners())
            {
                if (this.EnableEvents && app.SheetBeforeDoubleClickEvent != null)
                {
                    app.SheetBeforeDoubleClickEvent(target.Worksheet, target, ref cancel);
                }
            }

            return cancel;
        }

        internal void OnFollow(Hyperlink link)
        {
            foreach (Application app in this.Listeners())
            {
                if (this.EnableEvents && app.SheetFollowHyperlinkEvent != null)
                {
                    app.SheetFollowHyperlinkEvent(link.Range.Worksheet, link);
                }
            }
        }

        internal void OnActivate(Window window)
        {
            this.Active = window.Workbook;
            foreach (Application app in this.Listeners())
            {
                if (this.EnableEvents && app.WindowActivateEvent != null)
                {
                    app.WindowActivateEvent(window.Workbook, window);
                }
            }
        }

        internal void OnSaved(Workbook workbook)
        {
            foreach (Application app in this.Listeners())
            {
                if (this.EnableEvents && app.WorkbookAfterSaveEvent != null)
                {
                    app.WorkbookAfterSaveEvent(workbook, true);
                }
            }
        }

        /// <summary>The host's application and every wrapper of it.</summary>
        private List<Application> Listeners()
        {
            return this._root._wrappers.ToList();
        }

        internal void Closed(Workbook workbook)
        {
            this._workbooks.Remove(workbook);
            if (this.Active == workbook)
            {
                this.Active = this._workbooks.LastOrDefault();
            }
        }
    }

    public class Workbooks : IEnumerable
    {
        private readonly Application _application;
        private readonly List<Workbook> _items;

        internal Workbooks(Application application, List<Workbook> items)
        {
            this._application = application;
            this._items = items;
        }

        public int Count { get { return this._items.Count; } }
        public Workbook this[int index] { get { return this._items[index - 1]; } }

        /// <summary>A new workbook with one sheet, "Sheet1", made the active one.</summary>
        public Workbook Add()
        {
            Workbook workbook = new Workbook(this._application, "Book" + (this._items.Count + 1));
            workbook.Worksheets.Add().Name = "Sheet1";
            this._items.Add(workbook);
            this._application.Active = workbook;
            return workbook;
        }

        /// <summary>Opens a workbook saved by Workbook.SaveAs.</summary>
        public Workbook Open(string Filename)
        {
            Workbook workbook = Workbook.Load(this._application, Filename);
            this._items.Add(workbook);
            this._application.Active = workbook;
            return workbook;
        }

        public IEnumerator GetEnumerator()
        {
            return this._items.ToList().GetEnumerator();
        }
    }

    public partial class Workbook : COMObject
    {
        internal readonly List<Worksheet> SheetList = new List<Worksheet>();
        internal Worksheet Active;

        internal Workbook(Application application, string name)
        {
            this.Application = application;
            this.Name = name;
            this.Names = new Names();
            this.Window = new Window(this);
            this.Saved = true;
        }

        public Application Application { get; private set; }
        public string Name { get; private set; }
        public string FullName { get; private set; }
        public bool Saved { get; set; }
        public Names Names { get; private set; }
        internal Window Window { get; private set; }
        public Sheets Worksheets { get { return new Sheets(this); } }
        public Sheets Sheets { get { return new Sheets(this); } }
        public object ActiveSheet { get { return this.Active; } }

        /// <summary>Writes the workbook (its file must have been named by SaveAs or Open).</summary>
        public void Save()
        {
            if (this.FullName == null)
            {
                throw new COMException("The workbook has no file name; use SaveAs.");
            }

            new XElement("workbook", this.SheetList.Select(s => s.ToXml())).Save(this.FullName);
            this.Saved = true;
            this.Application.OnSaved(this);
        }

        public void SaveAs(object Filename)
        {
            this.FullName = Path.GetFullPath((string)Filename);
            this.Name = Path.GetFileName(this.FullName);
            this.Save();
        }

        public void Close(object SaveChanges = null)
        {
            if (SaveChanges is bool && (bool)SaveChanges)
            {
                this.Save();
            }

            this.Application.Closed(this);
        }

        internal static Workbook Load(Application application, string path)
        {
            Workbook workbook = new Workbook(application, Path.GetFileName(path)) { FullName = Path.GetFullPath(path) };
            if (IsPackage(path))
            {
                LoadPackage(workbook, path);
                workbook.Saved = true;
                return workbook;
            }

            foreach (XElement sheet in XElement.Load(path).Elements("sheet"))
            {
                Worksheet worksheet = workbook.Worksheets.Add();
                worksheet.Name = (string)sheet.Attribute("name");
                worksheet.FromXml(sheet);
            }

            workbook.Saved = true;
            return workbook;
        }
    }

    /// <summary>Reads an Office Open XML workbook (.xlsx): its sheets' values and its defined names.</summary>
    public partial class Workbook
    {
        private static readonly XNamespace Main = "http://schemas.openxmlformats.org/spreadsheetml/2006/main";
        private static readonly XNamespace Rel = "http://schemas.openxmlformats.org/officeDocument/2006/relationships";
        private static readonly XNamespace PackageRel = "http://schemas.openxmlformats.org/package/2006/relationships";

        private static bool IsPackage(string path)
        {
            using (FileStream stream = File.OpenRead(path))
            {
                return stream.ReadByte() == 'P' && stream.ReadByte() == 'K';
            }
        }

        private static void LoadPackage(Workbook workbook, string path)
        {
            using (ZipArchive zip = ZipFile.OpenRead(path))
            {
                Func<string, XElement> part = name =>
                {
                    ZipArchiveEntry entry = zip.GetEntry(name);
                    using (Stream stream = entry == null ? null : entry.Open())
                    {
                        return stream == null ? null : XElement.Load(stream);
                    }
                };
                XElement book = part("xl/workbook.xml");
                XElement rels = part("xl/_rels/workbook.xml.rels");
                XElement shared = part("xl/sharedStrings.xml");
                List<string> strings = shared == null ? new List<string>() : shared.Elements(Main + "si").Select(si => string.Concat(si.Descendants(Main + "t").Select(t => t.Value))).ToList();
                foreach (XElement sheet in book.Element(Main + "sheets").Elements(Main + "sheet"))
                {
                    string target = rels.Elements(PackageRel + "Relationship").First(r => (string)r.Attribute("Id") == (string)sheet.Attribute(Rel + "id")).Attribute("Target").Value;
                    Worksheet worksheet = workbook.Worksheets.Add();
                    worksheet.Name = (string)sheet.Attribute("name");
                    XElement data = part("xl/" + target.TrimStart('/').Replace("xl/", string.Empty));
                    int rowNumber = 0;
                    foreach (XElement row in data.Descendants(Main + "row"))
                    {
                        rowNumber = row.Attribute("r") == null ? rowNumber + 1 : (int)row.Attribute("r");
                        int column = 0;
                        foreach (XElement cell in row.Elements(Main + "c"))
                        {
                            string reference = (string)cell.Attribute("r");
                            column = reference == null ? column + 1 : Range.ColumnNumber(new string(reference.TakeWhile(char.IsLetter).ToArray()));
                            string type = (string)cell.Attribute("t");
                            string text = (string)cell.Element(Main + "v");
                            object value = type == "inlineStr" ? string.Concat(cell.Descendants(Main + "t").Select(t => t.Value))
                                : type == "s" ? strings[int.Parse(text, CultureInfo.InvariantCulture)]
                                : type == "b" ? (object)(text == "1")
                                : type == "str" || type == "e" || text == null ? text
                                : (object)double.Parse(text, CultureInfo.InvariantCulture);
                            if (value != null)
                            {
                                worksheet.Cell(rowNumber, column, true).Value = value;
                            }
                        }
                    }
                }

                XElement names = book.Element(Main + "definedNames");
                foreach (XElement name in names == null ? Enumerable.Empty<XElement>() : names.Elements(Main + "definedName"))
                {
                    // "Sheet!$A$1:$B$2" names a range; anything else is kept as the name's formula.
                    Match match = Regex.Match(name.Value, @"^'?(.+?)'?!\$?([A-Z]+)\$?(\d+)(?::\$?([A-Z]+)\$?(\d+))?$");
                    Worksheet sheet = match.Success ? workbook.SheetList.FirstOrDefault(w => w.Name == match.Groups[1].Value) : null;
                    object refersTo = name.Value;
                    if (sheet != null)
                    {
                        string last = match.Groups[4].Success ? match.Groups[4].Value + match.Groups[5].Value : match.Groups[2].Value + match.Groups[3].Value;
                        refersTo = sheet.get_Range(match.Groups[2].Value + match.Groups[3].Value, last);
                    }
                    workbook.Names.Add((string)name.Attribute("name"), refersTo);
                }
            }

            workbook.SheetList[0].Activate();
        }
    }

    /// <summary>A workbook's window: its active cell and selection.</summary>
    public class Window : COMObject
    {
        internal Window(Workbook workbook)
        {
            this.Workbook = workbook;
        }

        internal Workbook Workbook { get; private set; }
        internal Range ActiveCell { get; set; }
        internal Range Selection { get; set; }

        public void Activate()
        {
            this.Workbook.Application.OnActivate(this);
        }
    }

    public class Sheets : IEnumerable
    {
        private readonly Workbook _workbook;

        internal Sheets(Workbook workbook)
        {
            this._workbook = workbook;
        }

        public int Count { get { return this._workbook.SheetList.Count; } }

        /// <summary>A sheet by 1-based index or by name; an unknown one is an error, as in Excel.</summary>
        public object this[object index]
        {
            get
            {
                string name = index as string;
                Worksheet sheet = name == null
                    ? this._workbook.SheetList.ElementAtOrDefault(Convert.ToInt32(index) - 1)
                    : this._workbook.SheetList.FirstOrDefault(s => string.Equals(s.Name, name, StringComparison.OrdinalIgnoreCase));
                if (sheet == null)
                {
                    throw new COMException("Subscript out of range.");
                }

                return sheet;
            }
        }

        /// <summary>Adds a sheet after the last one and makes it active.</summary>
        public Worksheet Add()
        {
            Worksheet sheet = new Worksheet(this._workbook, "Sheet" + (this._workbook.SheetList.Count + 1));
            this._workbook.SheetList.Add(sheet);
            sheet.Activate();
            return sheet;
        }

        public IEnumerator GetEnumerator()
        {
            return this._workbook.SheetList.ToList().GetEnumerator();
        }
    }

    internal sealed class CellData
    {
        public object Value;
        public object NumberFormat = "General";
        public Hyperlink Link;
    }

    public class _Worksheet : COMObject
    {
        internal readonly Dictionary<long, CellData> Data = new Dictionary<long, CellData>();

        internal _Worksheet(Workbook workbook, string name)
        {
            this.Workbook = workbook;
            this.Name = name;
            this.Names = workbook.Names;
        }

        internal Workbook Workbook { get; private set; }
        public Application Application { get { return this.Workbook.Application; } }
        public string Name { get; set; }
        public Names Names { get; private set; }
        public object Parent { get { return this.Workbook; } }

        /// <summary>All the cells of the sheet; index it with [row, column].</summary>
        public Range Cells { get { return new Range((Worksheet)this, 1, 1, 1048576, 16384); } }

        /// <summary>From A1 to the last cell holding something.</summary>
        public Range UsedRange
        {
            get
            {
                Range last = this.Cells.SpecialCells(XlCellType.xlCellTypeLastCell);
                return new Range((Worksheet)this, 1, 1, last.Row, last.Column);
            }
        }

        public Range get_Range(object Cell1, object Cell2 = null)
        {
            Range first = this.At(Cell1);
            Range second = Cell2 == null || Cell2 == Type.Missing ? first : this.At(Cell2);
            return new Range((Worksheet)this, Math.Min(first.Row, second.Row), Math.Min(first.Column, second.Column),
                Math.Max(first.LastRow, second.LastRow), Math.Max(first.LastColumn, second.LastColumn));
        }

        /// <summary>The sheet's active cell and selection while another sheet is active (Excel keeps them).</summary>
        private Range _activeCell, _selection;

        public void Activate()
        {
            Window window = this.Workbook.Window;
            if (window.ActiveCell != null && window.ActiveCell.Worksheet != (Worksheet)this)
            {
                window.ActiveCell.Worksheet._activeCell = window.ActiveCell;
                window.ActiveCell.Worksheet._selection = window.Selection;
            }

            this.Workbook.Active = (Worksheet)this;
            if (window.ActiveCell == null || window.ActiveCell.Worksheet != (Worksheet)this)
            {
                window.ActiveCell = this._activeCell ?? new Range((Worksheet)this, 1, 1, 1, 1);
                window.Selection = this._selection ?? window.ActiveCell;
            }
        }

        internal CellData Cell(int row, int column, bool create)
        {
            CellData data;
            long key = ((long)row << 20) | (uint)column;
            if (!this.Data.TryGetValue(key, out data) && create)
            {
                data = new CellData();
                this.Data[key] = data;
            }

            return data;
        }

        private Range At(object cell)
        {
            Range range = cell as Range;
            if (range != null)
            {
                return range;
            }

            Match m = Regex.Match(((string)cell).Replace("$", string.Empty).ToUpperInvariant(), "^([A-Z]+)([0-9]+)(?::([A-Z]+)([0-9]+))?$");
            if (!m.Success)
            {
                throw new COMException("Bad cell reference: " + cell);
            }

            int r1 = int.Parse(m.Groups[2].Value), c1 = Range.ColumnNumber(m.Groups[1].Value);
            return m.Groups[3].Success
                ? new Range((Worksheet)this, r1, c1, int.Parse(m.Groups[4].Value), Range.ColumnNumber(m.Groups[3].Value))
                : new Range((Worksheet)this, r1, c1, r1, c1);
        }

        internal XElement ToXml()
        {
            return new XElement("sheet", new XAttribute("name", this.Name),
                this.Data.Where(d => d.Value.Value != null || d.Value.Link != null).Select(d => new XElement("cell",
                    new XAttribute("r", d.Key >> 20), new XAttribute("c", d.Key & 0xFFFFF),
                    new XAttribute("type", d.Value.Value == null ? string.Empty : d.Value.Value.GetType().FullName),
                    new XAttribute("value", Convert.ToString(d.Value.Value, CultureInfo.InvariantCulture) ?? string.Empty),
                    new XAttribute("format", Convert.ToString(d.Value.NumberFormat, CultureInfo.InvariantCulture)),
                    d.Value.Link == null ? null : new XAttribute("link", d.Value.Link.Address ?? string.Empty),
                    d.Value.Link == null ? null : new XAttribute("linkText", d.Value.Link.TextToDisplay ?? string.Empty))));
        }

        internal void FromXml(XElement sheet)
        {
            foreach (XElement cell in sheet.Elements("cell"))
            {
                int row = (int)cell.Attribute("r"), column = (int)cell.Attribute("c");
                string type = (string)cell.Attribute("type");
                CellData data = this.Cell(row, column, true);
                data.Value = type.Length == 0 ? null : Convert.ChangeType((string)cell.Attribute("value"), Type.GetType(type), CultureInfo.InvariantCulture);
                data.NumberFormat = (string)cell.Attribute("format");
                if (cell.Attribute("link") != null)
                {
                    data.Link = new Hyperlink(new Range((Worksheet)this, row, column, row, column))
                    {
                        Address = (string)cell.Attribute("link"),
                        TextToDisplay = (string)cell.Attribute("linkText")
                    };
                }
            }
        }
    }

    public class Worksheet : _Worksheet
    {
        internal Worksheet(Workbook workbook, string name)
            : base(workbook, name)
        {
        }
    }

    /// <summary>One or more rectangles of cells of a sheet.</summary>
    public class Range : COMObject, IEnumerable
    {
        private readonly List<int[]> _areas;

        internal Range(Worksheet sheet, int row, int column, int lastRow, int lastColumn)
        {
            this.Worksheet = sheet;
            this._areas = new List<int[]> { new[] { row, column, lastRow, lastColumn } };
        }

        internal Range(Worksheet sheet, List<int[]> areas)
        {
            this.Worksheet = sheet;
            this._areas = areas;
        }

        public Worksheet Worksheet { get; private set; }
        public Application Application { get { return this.Worksheet.Application; } }
        public int Row { get { return this._areas[0][0]; } }
        public int Column { get { return this._areas[0][1]; } }
        internal int LastRow { get { return this._areas[0][2]; } }
        internal int LastColumn { get { return this._areas[0][3]; } }
        public virtual int Count { get { return this._areas.Sum(a => (a[2] - a[0] + 1) * (a[3] - a[1] + 1)); } }

        /// <summary>The n-th cell, row by row (the n-th row of a Rows range).</summary>
        public Range this[object Index]
        {
            get { return this.ItemAt(Convert.ToInt32(Index)); }
        }

        internal virtual Range ItemAt(int index)
        {
            int width = this.LastColumn - this.Column + 1;
            int row = this.Row + ((index - 1) / width), column = this.Column + ((index - 1) % width);
            return new Range(this.Worksheet, row, column, row, column);
        }

        /// <summary>A cell relative to the range's first cell, [1, 1] being that cell.</summary>
        public Range this[object RowIndex, object ColumnIndex]
        {
            get
            {
                int row = this.Row + Convert.ToInt32(RowIndex) - 1, column = this.Column + Convert.ToInt32(ColumnIndex) - 1;
                return new Range(this.Worksheet, row, column, row, column);
            }
        }

        public Range Cells { get { return this; } }

        public Range Rows
        {
            get { return new RowsRange(this.Worksheet, this.Row, this.Column, this.LastRow, this.LastColumn); }
        }

        public IEnumerable<Range> Areas
        {
            get { return this._areas.Select(a => new Range(this.Worksheet, a[0], a[1], a[2], a[3])).ToList(); }
        }

        public string Address
        {
            get
            {
                return string.Join(",", this._areas.Select(a => Cell(a[0], a[1]) + (a[0] == a[2] && a[1] == a[3] ? string.Empty : ":" + Cell(a[2], a[3]))));
            }
        }

        /// <summary>One cell's value, or a 1-based [rows, columns] array for several cells.</summary>
        public object Value
        {
            get { return this.Read(v => v); }
            set { this.Write(value); }
        }

        /// <summary>As Value, with dates as their serial numbers.</summary>
        public object Value2
        {
            get { return this.Read(v => v is DateTime ? (object)((DateTime)v).ToOADate() : v); }
            set { this.Write(value); }
        }

        /// <summary>The first cell's value as shown.</summary>
        public object Text
        {
            get
            {
                CellData data = this.Worksheet.Cell(this.Row, this.Column, false);
                if (data == null || data.Value == null)
                {
                    return string.Empty;
                }

                return data.Value is DateTime ? ((DateTime)data.Value).ToString("d", CultureInfo.CurrentCulture)
                    : data.Value is double ? ((double)data.Value).ToString(CultureInfo.CurrentCulture)
                    : Convert.ToString(data.Value, CultureInfo.CurrentCulture);
            }
        }

        public object NumberFormat
        {
            get { CellData data = this.Worksheet.Cell(this.Row, this.Column, false); return data == null ? "General" : data.NumberFormat; }
            set { this.ForEachCell((r, c) => this.Worksheet.Cell(r, c, true).NumberFormat = value); }
        }

        public Hyperlinks Hyperlinks
        {
            get
            {
                List<Hyperlink> links = new List<Hyperlink>();
                this.ForEachCell((r, c) =>
                {
                    CellData data = this.Worksheet.Cell(r, c, false);
                    if (data != null && data.Link != null)
                    {
                        links.Add(data.Link);
                    }
                }, true);
                return new Hyperlinks(this, links);
            }
        }

        /// <summary>The last cell of the sheet that holds something (A1 for an empty sheet).</summary>
        public Range SpecialCells(XlCellType Type, object Value = null)
        {
            if (Type != XlCellType.xlCellTypeLastCell)
            {
                throw new COMException("The stand-in finds only the last cell.");
            }

            List<long> keys = this.Worksheet.Data.Where(d => d.Value.Value != null || d.Value.Link != null).Select(d => d.Key).ToList();
            int row = keys.Count == 0 ? 1 : (int)keys.Max(k => k >> 20), column = keys.Count == 0 ? 1 : (int)keys.Max(k => k & 0xFFFFF);
            return new Range(this.Worksheet, row, column, row, column);
        }

        /// <summary>Selects the range and makes its first cell the active one.</summary>
        public void Select()
        {
            Window window = this.Worksheet.Workbook.Window;
            this.Worksheet.Activate();
            window.Selection = this;
            window.ActiveCell = new Range(this.Worksheet, this.Row, this.Column, this.Row, this.Column);
            this.Application.OnSelectionChange(this);
        }

        public void Activate()
        {
            this.Select();
        }

        public void ClearContents()
        {
            this.Write(null);
        }

        public IEnumerator GetEnumerator()
        {
            List<Range> cells = new List<Range>();
            this.ForEachCell((r, c) => cells.Add(new Range(this.Worksheet, r, c, r, c)), true);
            return cells.GetEnumerator();
        }

        internal static int ColumnNumber(string letters)
        {
            return letters.Aggregate(0, (n, ch) => (n * 26) + (ch - 'A' + 1));
        }

        private static string Cell(int row, int column)
        {
            string letters = string.Empty;
            for (int c = column; c > 0; c = (c - 1) / 26)
            {
                letters = (char)('A' + ((c - 1) % 26)) + letters;
            }

            return "$" + letters + "$" + row;
        }

        private object Read(Func<object, object> convert)
        {
            int[] a = this._areas[0];
            if (a[0] == a[2] && a[1] == a[3])
            {
                CellData data = this.Worksheet.Cell(a[0], a[1], false);
                return data == null ? null : convert(data.Value);
            }

            object[,] values = (object[,])Array.CreateInstance(typeof(object), new[] { a[2] - a[0] + 1, a[3] - a[1] + 1 }, new[] { 1, 1 });
            for (int r = a[0]; r <= a[2]; r++)
            {
                for (int c = a[1]; c <= a[3]; c++)
                {
                    CellData data = this.Worksheet.Cell(r, c, false);
                    values[r - a[0] + 1, c - a[1] + 1] = data == null ? null : convert(data.Value);
                }
            }

            return values;
        }

        /// <summary>Sets every cell (from an array, cell by cell) and raises the sheet's change event.</summary>
        private void Write(object value)
        {
            object[,] array = value as object[,];
            this.ForEachCell((r, c) =>
            {
                object v = array == null ? value : array[r - this.Row + array.GetLowerBound(0), c - this.Column + array.GetLowerBound(1)];
                this.Worksheet.Cell(r, c, true).Value = v;
            });
            this.Worksheet.Workbook.Saved = false;
            this.Application.OnChange(this);
        }

        private void ForEachCell(Action<int, int> action, bool usedOnly = false)
        {
            foreach (int[] a in this._areas)
            {
                if (usedOnly)
                {
                    foreach (long key in this.Worksheet.Data.Keys.Where(k => a[0] <= (k >> 20) && (k >> 20) <= a[2] && a[1] <= (k & 0xFFFFF) && (k & 0xFFFFF) <= a[3]).OrderBy(k => k).ToList())
                    {
                        action((int)(key >> 20), (int)(key & 0xFFFFF));
                    }

                    continue;
                }

                for (int r = a[0]; r <= a[2]; r++)
                {
                    for (int c = a[1]; c <= a[3]; c++)
                    {
                        action(r, c);
                    }
                }
            }
        }
    }

    /// <summary>The rows of a range: counted and indexed by row.</summary>
    internal sealed class RowsRange : Range
    {
        internal RowsRange(Worksheet sheet, int row, int column, int lastRow, int lastColumn)
            : base(sheet, row, column, lastRow, lastColumn)
        {
        }

        public override int Count { get { return this.LastRow - this.Row + 1; } }

        internal override Range ItemAt(int index)
        {
            return new Range(this.Worksheet, this.Row + index - 1, this.Column, this.Row + index - 1, this.LastColumn);
        }
    }

    public class Hyperlink : COMObject
    {
        internal Hyperlink(Range range)
        {
            this.Range = range;
        }

        public Range Range { get; private set; }
        public string Address { get; set; }
        public string SubAddress { get; set; }
        public string TextToDisplay { get; set; }

        /// <summary>Excel names a hyperlink by the text it shows.</summary>
        public string Name { get { return this.TextToDisplay; } }

        /// <summary>Following a link raises the sheet's follow-hyperlink event; nothing is opened.</summary>
        public void Follow()
        {
            this.Range.Application.OnFollow(this);
        }
    }

    public class Hyperlinks : IEnumerable
    {
        private readonly Range _range;
        private readonly List<Hyperlink> _links;

        internal Hyperlinks(Range range, List<Hyperlink> links)
        {
            this._range = range;
            this._links = links;
        }

        public int Count { get { return this._links.Count; } }
        public Hyperlink this[object index] { get { return this._links[Convert.ToInt32(index) - 1]; } }

        /// <summary>Puts a link on the anchor cell (showing the address when no text is given).</summary>
        public Hyperlink Add(object Anchor, string Address, object SubAddress = null, object ScreenTip = null, object TextToDisplay = null)
        {
            Range anchor = (Range)Anchor;
            Hyperlink link = new Hyperlink(new Range(anchor.Worksheet, anchor.Row, anchor.Column, anchor.Row, anchor.Column))
            {
                Address = Address,
                SubAddress = SubAddress as string,
                TextToDisplay = (TextToDisplay as string) ?? Address
            };
            CellData data = anchor.Worksheet.Cell(anchor.Row, anchor.Column, true);
            data.Link = link;
            data.Value = data.Value ?? link.TextToDisplay;
            return link;
        }

        public IEnumerator GetEnumerator()
        {
            return this._links.GetEnumerator();
        }
    }

    /// <summary>A defined name (an interface, as in NetOffice, so that it can have a Name).</summary>
    public interface Name
    {
        string Name { get; }
        object RefersTo { get; }
        Range RefersToRange { get; }

        /// <summary>The formula the name stands for, "=Sheet!$A$1".</summary>
        string Value { get; }
    }

    internal sealed class DefinedName : COMObject, Name
    {
        internal DefinedName(string name, object refersTo)
        {
            this.Name = name;
            this.RefersTo = refersTo;
        }

        public string Name { get; private set; }
        public object RefersTo { get; private set; }
        public Range RefersToRange { get { return this.RefersTo as Range; } }

        public string Value
        {
            get
            {
                Range range = this.RefersToRange;
                return range == null ? "=" + this.RefersTo : "=" + range.Worksheet.Name + "!" + range.Address;
            }
        }
    }

    public class Names : IEnumerable
    {
        private readonly List<Name> _names = new List<Name>();

        public int Count { get { return this._names.Count; } }

        public Name this[object index]
        {
            get
            {
                string name = index as string;
                return name == null ? this._names[Convert.ToInt32(index) - 1]
                    : this._names.FirstOrDefault(n => string.Equals(n.Name, name, StringComparison.OrdinalIgnoreCase)) ?? throw new COMException("No name " + name);
            }
        }

        /// <summary>Names a range; an existing name is pointed at the new one.</summary>
        public Name Add(object Name, object RefersTo)
        {
            this._names.RemoveAll(n => string.Equals(n.Name, (string)Name, StringComparison.OrdinalIgnoreCase));
            Name added = new DefinedName((string)Name, RefersTo);
            this._names.Add(added);
            return added;
        }

        public IEnumerator GetEnumerator()
        {
            return this._names.GetEnumerator();
        }
    }
}

namespace NetOffice.ExcelApi.Enums
{
    public enum XlCellType
    {
        xlCellTypeConstants = 2, xlCellTypeBlanks = 4, xlCellTypeLastCell = 11, xlCellTypeVisible = 12, xlCellTypeFormulas = -4123
    }
}
