// Stand-in for the Excel PIA's application, workbooks, sheets and windows (Microsoft.Office.Interop.Excel), a host
// program kept in memory. A workbook is saved and opened as SpreadsheetML (the XML spreadsheet format Excel reads):
// its sheets with their names, visibility and cell values. A file another process holds opens read-only.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Xml.Linq;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.Excel
{
    public class Application
    {
        internal readonly List<_Workbook> Open = new List<_Workbook>();
        internal _Workbook Active;

        public Application()
        {
            this.DisplayAlerts = true;
            this.Workbooks = new Workbooks(this);
            this.COMAddIns = new COMAddIns();
            this.LanguageSettings = new LanguageSettings();
        }

        public bool Visible { get; set; }
        public bool DisplayAlerts { get; set; }
        public Workbooks Workbooks { get; private set; }
        public COMAddIns COMAddIns { get; private set; }
        public LanguageSettings LanguageSettings { get; private set; }

        /// <summary>The sheets of the active workbook.</summary>
        public Sheets Sheets
        {
            get { return new Sheets(this.ActiveWorkbook()); }
        }

        public Window ActiveWindow
        {
            get { return this.ActiveWorkbook().Window; }
        }

        /// <summary>Closes every workbook without saving.</summary>
        public void Quit()
        {
            this.Open.Clear();
            this.Active = null;
        }

        private _Workbook ActiveWorkbook()
        {
            if (this.Active == null)
            {
                throw new COMException("No workbook is open.");
            }

            return this.Active;
        }
    }

    public class ApplicationClass : Application
    {
    }

    public class Workbooks
    {
        private readonly Application _application;

        internal Workbooks(Application application)
        {
            this._application = application;
        }

        /// <summary>A new workbook: a copy of the template file's sheets, or three empty sheets when none is given.</summary>
        public Workbook Add(object Template)
        {
            Workbook workbook = new Workbook(this._application);
            string template = Template as string;
            if (template != null)
            {
                workbook.Load(template);
            }
            else
            {
                for (int i = 1; i <= 3; i++)
                {
                    workbook.SheetList.Add(new Worksheet(workbook, "Sheet" + i));
                }
            }

            return this.Opened(workbook);
        }

        public Workbook Open(object Filename, object UpdateLinks, object ReadOnly, object Format, object Password,
            object WriteResPassword, object IgnoreReadOnlyRecommended, object Origin, object Delimiter, object Editable,
            object Notify, object Converter, object AddToMru, object Local, object CorruptLoad)
        {
            string path = Path.GetFullPath((string)Filename);
            Workbook workbook = new Workbook(this._application);
            workbook.Load(path);
            workbook.FullName = path;
            workbook.ReadOnly = (ReadOnly is bool && (bool)ReadOnly) || IsLocked(path);
            return this.Opened(workbook);
        }

        private Workbook Opened(Workbook workbook)
        {
            workbook.ActiveSheet = workbook.SheetList[0];
            this._application.Open.Add(workbook);
            this._application.Active = workbook;
            return workbook;
        }

        private static bool IsLocked(string path)
        {
            try
            {
                using (new FileStream(path, FileMode.Open, FileAccess.ReadWrite, FileShare.None))
                {
                    return false;
                }
            }
            catch (IOException)
            {
                return true;
            }
        }
    }

    public class _Workbook
    {
        private static readonly XNamespace Ss = "urn:schemas-microsoft-com:office:spreadsheet";
        private static readonly XNamespace X = "urn:schemas-microsoft-com:office:excel";

        internal readonly List<_Worksheet> SheetList = new List<_Worksheet>();
        internal _Worksheet ActiveSheet;

        internal _Workbook(Application application)
        {
            this.Application = application;
            this.Window = new Window(this);
        }

        internal Application Application { get; private set; }
        internal Window Window { get; private set; }
        internal string FullName { get; set; }

        public bool ReadOnly { get; internal set; }

        public Sheets Sheets
        {
            get { return new Sheets(this); }
        }

        public void Save()
        {
            if (this.FullName == null || this.ReadOnly)
            {
                throw new COMException(this.FullName == null ? "The workbook has no file name; use SaveAs." : "The workbook is read-only.");
            }

            new XDocument(
                new XProcessingInstruction("mso-application", "progid=\"Excel.Sheet\""),
                new XElement(Ss + "Workbook", new XAttribute(XNamespace.Xmlns + "ss", Ss), new XAttribute(XNamespace.Xmlns + "x", X),
                    this.SheetList.Select(sheet => sheet.ToXml(Ss, X)))).Save(this.FullName);
        }

        public void SaveAs(object Filename, object FileFormat, object Password, object WriteResPassword, object ReadOnlyRecommended,
            object CreateBackup, XlSaveAsAccessMode AccessMode, object ConflictResolution, object AddToMru, object TextCodepage,
            object TextVisualLayout, object Local)
        {
            this.FullName = Path.GetFullPath((string)Filename);
            this.ReadOnly = false;
            this.Save();
        }

        /// <summary>The stand-in's workbooks have no external data connections to refresh.</summary>
        public void RefreshAll()
        {
        }

        public void Close(object SaveChanges, object Filename, object RouteWorkbook)
        {
            if (SaveChanges is bool && (bool)SaveChanges)
            {
                this.Save();
            }

            this.Application.Open.Remove(this);
            if (this.Application.Active == this)
            {
                this.Application.Active = this.Application.Open.LastOrDefault();
            }
        }

        internal void Load(string path)
        {
            if (!File.Exists(path))
            {
                throw new COMException("'" + path + "' could not be found.");
            }

            foreach (XElement element in XElement.Load(path).Elements(Ss + "Worksheet"))
            {
                this.SheetList.Add(Worksheet.FromXml(this, element, Ss, X));
            }
        }
    }

    public class Workbook : _Workbook
    {
        internal Workbook(Application application)
            : base(application)
        {
        }
    }

    public class Sheets : IEnumerable
    {
        private readonly _Workbook _workbook;

        internal Sheets(_Workbook workbook)
        {
            this._workbook = workbook;
        }

        public int Count
        {
            get { return this._workbook.SheetList.Count; }
        }

        /// <summary>A sheet by its 1-based index or its name.</summary>
        public object this[object Index]
        {
            get
            {
                string name = Index as string;
                _Worksheet sheet = name != null
                    ? this._workbook.SheetList.FirstOrDefault(s => string.Equals(s.Name, name, StringComparison.OrdinalIgnoreCase))
                    : this._workbook.SheetList.ElementAtOrDefault(Convert.ToInt32(Index) - 1);
                if (sheet == null)
                {
                    throw new COMException("Invalid index.");
                }

                return sheet;
            }
        }

        /// <summary>A new sheet before Before, after After, or else before the active sheet; it becomes the active one.</summary>
        public object Add(object Before, object After, object Count, object Type)
        {
            List<_Worksheet> list = this._workbook.SheetList;
            int number = 1;
            while (list.Any(s => s.Name == "Sheet" + number))
            {
                number++;
            }

            Worksheet sheet = new Worksheet(this._workbook, "Sheet" + number);
            _Worksheet before = Before as _Worksheet;
            _Worksheet after = After as _Worksheet;
            int at = before != null ? list.IndexOf(before) : after != null ? list.IndexOf(after) + 1 : Math.Max(0, list.IndexOf(this._workbook.ActiveSheet));
            list.Insert(at, sheet);
            this._workbook.ActiveSheet = sheet;
            return sheet;
        }

        public IEnumerator GetEnumerator()
        {
            return this._workbook.SheetList.ToList().GetEnumerator();
        }
    }

    /// <summary>A workbook's window: its selection, frozen panes and display options.</summary>
    public class Window
    {
        private readonly _Workbook _workbook;

        internal Window(_Workbook workbook)
        {
            this._workbook = workbook;
        }

        internal Range Selection { get; set; }
        internal Range FrozenAt { get; private set; }

        public bool DisplayGridlines { get; set; }
        public bool DisplayRightToLeft { get; set; }

        /// <summary>Freezing keeps the rows above and the columns left of the selection's first cell in view.</summary>
        public bool FreezePanes
        {
            get { return this.FrozenAt != null; }
            set { this.FrozenAt = value ? this.Selection : null; }
        }

        public void Activate()
        {
            this._workbook.Application.Active = this._workbook;
        }
    }

    public class _Worksheet
    {
        internal const int MaxRows = 1048576;
        internal const int MaxColumns = 16384;
        internal const double DefaultColumnWidth = 8.43;
        /// <summary>Points per character of the default font, from Excel's 8.43 characters = 48 points.</summary>
        internal const double PointsPerCharacter = 48 / DefaultColumnWidth;

        internal readonly Dictionary<long, object> Values = new Dictionary<long, object>();
        internal readonly Dictionary<string, object> Formats = new Dictionary<string, object>();
        internal readonly Dictionary<int, double> ColumnWidths = new Dictionary<int, double>();
        private string _password;

        internal _Worksheet(_Workbook workbook, string name)
        {
            this.Workbook = workbook;
            this.Name = name;
            this.Visible = XlSheetVisibility.xlSheetVisible;
        }

        internal _Workbook Workbook { get; private set; }
        internal bool ProtectContents { get; private set; }

        public string Name { get; set; }
        public XlSheetVisibility Visible { get; set; }
        public bool AutoFilterMode { get; set; }

        public Range Cells
        {
            get { return new Range(this, 1, 1, MaxRows, MaxColumns); }
        }

        /// <summary>The range from the first cell of Cell1 to the last cell of Cell2.</summary>
        public Range get_Range(object Cell1, object Cell2)
        {
            Range first = (Range)Cell1;
            Range last = Cell2 as Range ?? first;
            return new Range(this, first.Row1, first.Column1, last.Row2, last.Column2);
        }

        public void Activate()
        {
            this.Workbook.ActiveSheet = this;
        }

        public void Select(object Replace)
        {
            this.Activate();
        }

        public void Protect(object Password, object DrawingObjects, object Contents, object Scenarios, object UserInterfaceOnly,
            object AllowFormattingCells, object AllowFormattingColumns, object AllowFormattingRows, object AllowInsertingColumns,
            object AllowInsertingRows, object AllowInsertingHyperlinks, object AllowDeletingColumns, object AllowDeletingRows,
            object AllowSorting, object AllowFiltering, object AllowUsingPivotTables)
        {
            this._password = Password as string ?? string.Empty;
            this.ProtectContents = !(Contents is bool) || (bool)Contents;
        }

        public void Unprotect(object Password)
        {
            if (this.ProtectContents && (Password as string ?? string.Empty) != this._password)
            {
                throw new COMException("The password you supplied is not correct.");
            }

            this.ProtectContents = false;
        }

        internal static long Key(int row, int column)
        {
            return ((long)row << 20) | (uint)column;
        }

        internal XElement ToXml(XNamespace ss, XNamespace x)
        {
            XElement table = new XElement(ss + "Table");
            foreach (IGrouping<int, KeyValuePair<long, object>> row in this.Values.Where(v => v.Value != null).GroupBy(v => (int)(v.Key >> 20)).OrderBy(g => g.Key))
            {
                table.Add(new XElement(ss + "Row", new XAttribute(ss + "Index", row.Key),
                    row.OrderBy(v => v.Key).Select(v => new XElement(ss + "Cell", new XAttribute(ss + "Index", v.Key & 0xFFFFF), Data(ss, v.Value)))));
            }

            XElement sheet = new XElement(ss + "Worksheet", new XAttribute(ss + "Name", this.Name), table);
            if (this.Visible != XlSheetVisibility.xlSheetVisible)
            {
                sheet.Add(new XElement(x + "WorksheetOptions", new XElement(x + "Visible",
                    this.Visible == XlSheetVisibility.xlSheetHidden ? "SheetHidden" : "SheetVeryHidden")));
            }

            return sheet;
        }

        internal static Worksheet FromXml(_Workbook workbook, XElement element, XNamespace ss, XNamespace x)
        {
            Worksheet sheet = new Worksheet(workbook, (string)element.Attribute(ss + "Name"));
            string visible = (string)element.Descendants(x + "Visible").FirstOrDefault();
            sheet.Visible = visible == "SheetHidden" ? XlSheetVisibility.xlSheetHidden
                : visible == "SheetVeryHidden" ? XlSheetVisibility.xlSheetVeryHidden : XlSheetVisibility.xlSheetVisible;
            int rowIndex = 0;
            foreach (XElement row in element.Elements(ss + "Table").Elements(ss + "Row"))
            {
                rowIndex = (int?)row.Attribute(ss + "Index") ?? rowIndex + 1;
                int columnIndex = 0;
                foreach (XElement cell in row.Elements(ss + "Cell"))
                {
                    columnIndex = (int?)cell.Attribute(ss + "Index") ?? columnIndex + 1;
                    XElement data = cell.Element(ss + "Data");
                    if (data != null)
                    {
                        sheet.Values[Key(rowIndex, columnIndex)] = Parse((string)data.Attribute(ss + "Type"), data.Value);
                    }
                }
            }

            return sheet;
        }

        private static XElement Data(XNamespace ss, object value)
        {
            string type = value is bool ? "Boolean" : value is DateTime ? "DateTime" : value is IConvertible && !(value is string) && !(value is char) ? "Number" : "String";
            string text = value is bool ? ((bool)value ? "1" : "0")
                : value is DateTime ? ((DateTime)value).ToString("yyyy-MM-ddTHH:mm:ss.fff", CultureInfo.InvariantCulture)
                : Convert.ToString(value, CultureInfo.InvariantCulture);
            return new XElement(ss + "Data", new XAttribute(ss + "Type", type), text);
        }

        private static object Parse(string type, string text)
        {
            switch (type)
            {
                case "Number":
                    return double.Parse(text, CultureInfo.InvariantCulture);
                case "Boolean":
                    return text == "1";
                case "DateTime":
                    return DateTime.Parse(text, CultureInfo.InvariantCulture);
                default:
                    return text;
            }
        }
    }

    public class Worksheet : _Worksheet
    {
        internal Worksheet(_Workbook workbook, string name)
            : base(workbook, name)
        {
        }
    }
}
