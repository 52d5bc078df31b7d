// Stand-in for the Excel PIA's Range and the objects reached from it (Microsoft.Office.Interop.Excel): a range is a
// rectangle of one sheet. Values live in the sheet's cells; formatting (fonts, fills, borders, alignment,
// validation, hyperlinks, hidden columns) is kept per rectangle as it was set and read back from the same one.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Excel
{
    public class Range
    {
        private readonly _Worksheet _sheet;

        internal Range(_Worksheet sheet, int row1, int column1, int row2, int column2)
        {
            this._sheet = sheet;
            this.Row1 = row1;
            this.Column1 = column1;
            this.Row2 = row2;
            this.Column2 = column2;
        }

        internal int Row1 { get; private set; }
        internal int Column1 { get; private set; }
        internal int Row2 { get; private set; }
        internal int Column2 { get; private set; }

        /// <summary>The cell at RowIndex, ColumnIndex counted from this range's first cell; setting it sets its value.</summary>
        [System.Runtime.CompilerServices.IndexerName("_Default")]
        public object this[object RowIndex, object ColumnIndex]
        {
            get
            {
                int row = this.Row1 + Convert.ToInt32(RowIndex) - 1;
                int column = this.Column1 + Convert.ToInt32(ColumnIndex) - 1;
                return new Range(this._sheet, row, column, row, column);
            }

            set
            {
                ((Range)this[RowIndex, ColumnIndex]).set_Value(XlRangeValueDataType.xlRangeValueDefault, value);
            }
        }

        /// <summary>The indexed property form, Item[row, column].</summary>
        public Range Item
        {
            get { return this; }
        }

        public Range Cells
        {
            get { return this; }
        }

        public Range Columns
        {
            get { return this; }
        }

        public Range Rows
        {
            get { return this; }
        }

        public Range EntireColumn
        {
            get { return new Range(this._sheet, 1, this.Column1, _Worksheet.MaxRows, this.Column2); }
        }

        public object Hidden
        {
            get { return this.GetFormat("Hidden") ?? false; }
            set { this.SetFormat("Hidden", value); }
        }

        public object HorizontalAlignment
        {
            get { return this.GetFormat("HorizontalAlignment"); }
            set { this.SetFormat("HorizontalAlignment", value); }
        }

        public object VerticalAlignment
        {
            get { return this.GetFormat("VerticalAlignment"); }
            set { this.SetFormat("VerticalAlignment", value); }
        }

        public int ReadingOrder
        {
            get { return (int)(this.GetFormat("ReadingOrder") ?? (int)Constants.xlAutomatic); }
            set { this.SetFormat("ReadingOrder", value); }
        }

        public object WrapText
        {
            get { return this.GetFormat("WrapText") ?? false; }
            set { this.SetFormat("WrapText", value); }
        }

        public object ShrinkToFit
        {
            get { return this.GetFormat("ShrinkToFit") ?? false; }
            set { this.SetFormat("ShrinkToFit", value); }
        }

        /// <summary>The width of the range's columns in points.</summary>
        public object Width
        {
            get
            {
                return Enumerable.Range(this.Column1, this.Column2 - this.Column1 + 1).Sum(c => this.ColumnWidthOf(c)) * _Worksheet.PointsPerCharacter;
            }
        }

        /// <summary>The width of the range's columns in characters of the default font (that of the first, if they differ).</summary>
        public object ColumnWidth
        {
            get { return this.ColumnWidthOf(this.Column1); }

            set
            {
                for (int column = this.Column1; column <= this.Column2; column++)
                {
                    this._sheet.ColumnWidths[column] = Convert.ToDouble(value);
                }
            }
        }

        public Font Font
        {
            get { return new Font(this, "Font."); }
        }

        public Interior Interior
        {
            get { return new Interior(this); }
        }

        public Borders Borders
        {
            get { return new Borders(this); }
        }

        public Validation Validation
        {
            get { return new Validation(this); }
        }

        public Hyperlinks Hyperlinks
        {
            get { return new Hyperlinks(this); }
        }

        /// <summary>The indexed property form, Characters[Start, Length].</summary>
        public Characters Characters
        {
            get { return new Characters(this, 1, 0); }
        }

        /// <summary>Sets every cell of the range to the value.</summary>
        public void set_Value(object RangeValueDataType, object value)
        {
            if (this._sheet.ProtectContents)
            {
                throw new COMException("The cell or chart that you are trying to change is protected and therefore read-only.");
            }

            foreach (long key in this.Keys())
            {
                this._sheet.Values[key] = value;
            }
        }

        public object ClearContents()
        {
            foreach (long key in this._sheet.Values.Keys.Where(this.Contains).ToList())
            {
                this._sheet.Values.Remove(key);
            }

            return true;
        }

        public object Select()
        {
            this._sheet.Activate();
            this._sheet.Workbook.Window.Selection = this;
            return true;
        }

        public object Activate()
        {
            return this.Select();
        }

        /// <summary>Turns the sheet's AutoFilter on over this range.</summary>
        public object AutoFilter(object Field, object Criteria1, XlAutoFilterOperator Operator, object Criteria2, object VisibleDropDown)
        {
            this._sheet.AutoFilterMode = true;
            this.SetFormat("AutoFilter", Field);
            return true;
        }

        internal object GetFormat(string name)
        {
            object value;
            return this._sheet.Formats.TryGetValue(this.Address + "|" + name, out value) ? value : null;
        }

        internal void SetFormat(string name, object value)
        {
            this._sheet.Formats[this.Address + "|" + name] = value;
        }

        internal void RemoveFormats(string name)
        {
            foreach (string key in this._sheet.Formats.Keys.Where(k => k.EndsWith("|" + name, StringComparison.Ordinal) && this.Covers(k)).ToList())
            {
                this._sheet.Formats.Remove(key);
            }
        }

        private string Address
        {
            get { return this.Row1 + "," + this.Column1 + "," + this.Row2 + "," + this.Column2; }
        }

        /// <summary>Whether the rectangle a format key names lies within this range.</summary>
        private bool Covers(string key)
        {
            int[] r = key.Substring(0, key.IndexOf('|')).Split(',').Select(int.Parse).ToArray();
            return r[0] >= this.Row1 && r[1] >= this.Column1 && r[2] <= this.Row2 && r[3] <= this.Column2;
        }

        private bool Contains(long key)
        {
            int row = (int)(key >> 20);
            int column = (int)(key & 0xFFFFF);
            return row >= this.Row1 && row <= this.Row2 && column >= this.Column1 && column <= this.Column2;
        }

        private IEnumerable<long> Keys()
        {
            for (int row = this.Row1; row <= this.Row2; row++)
            {
                for (int column = this.Column1; column <= this.Column2; column++)
                {
                    yield return _Worksheet.Key(row, column);
                }
            }
        }

        private double ColumnWidthOf(int column)
        {
            double width;
            return this._sheet.ColumnWidths.TryGetValue(column, out width) ? width : _Worksheet.DefaultColumnWidth;
        }
    }

    public class Font
    {
        private readonly Range _range;
        private readonly string _prefix;

        internal Font(Range range, string prefix)
        {
            this._range = range;
            this._prefix = prefix;
        }

        public object Bold
        {
            get { return this._range.GetFormat(this._prefix + "Bold") ?? false; }
            set { this._range.SetFormat(this._prefix + "Bold", value); }
        }

        public object Italic
        {
            get { return this._range.GetFormat(this._prefix + "Italic") ?? false; }
            set { this._range.SetFormat(this._prefix + "Italic", value); }
        }

        public object Underline
        {
            get { return this._range.GetFormat(this._prefix + "Underline") ?? false; }
            set { this._range.SetFormat(this._prefix + "Underline", value); }
        }

        public object Color
        {
            get { return this._range.GetFormat(this._prefix + "Color") ?? 0; }
            set { this._range.SetFormat(this._prefix + "Color", value); }
        }

        public object ColorIndex
        {
            get { return this._range.GetFormat(this._prefix + "ColorIndex") ?? (int)Constants.xlAutomatic; }
            set { this._range.SetFormat(this._prefix + "ColorIndex", value); }
        }
    }

    /// <summary>A stretch of the characters of a cell's text, counted from 1; its Font formats only that stretch.</summary>
    public class Characters
    {
        private readonly Range _range;
        private readonly int _start;
        private readonly int _length;

        internal Characters(Range range, int start, int length)
        {
            this._range = range;
            this._start = start;
            this._length = length;
        }

        public Characters this[object Start, object Length]
        {
            get { return new Characters(this._range, Convert.ToInt32(Start), Convert.ToInt32(Length)); }
        }

        public Font Font
        {
            get { return new Font(this._range, "Characters(" + this._start + "," + this._length + ").Font."); }
        }
    }

    public class Interior
    {
        private readonly Range _range;

        internal Interior(Range range)
        {
            this._range = range;
        }

        public object ColorIndex
        {
            get { return this._range.GetFormat("Interior.ColorIndex") ?? (int)Constants.xlNone; }
            set { this._range.SetFormat("Interior.ColorIndex", value); }
        }
    }

    public class Borders
    {
        private readonly Range _range;

        internal Borders(Range range)
        {
            this._range = range;
        }

        public Border this[XlBordersIndex Index]
        {
            get { return new Border(this._range, "Border(" + Index + ")."); }
        }
    }

    public class Border
    {
        private readonly Range _range;
        private readonly string _prefix;

        internal Border(Range range, string prefix)
        {
            this._range = range;
            this._prefix = prefix;
        }

        public object LineStyle
        {
            get { return this._range.GetFormat(this._prefix + "LineStyle") ?? (int)Constants.xlNone; }
            set { this._range.SetFormat(this._prefix + "LineStyle", value); }
        }

        public object Weight
        {
            get { return this._range.GetFormat(this._prefix + "Weight") ?? (int)XlBorderWeight.xlThin; }
            set { this._range.SetFormat(this._prefix + "Weight", value); }
        }

        public object ColorIndex
        {
            get { return this._range.GetFormat(this._prefix + "ColorIndex") ?? (int)Constants.xlAutomatic; }
            set { this._range.SetFormat(this._prefix + "ColorIndex", value); }
        }
    }

    /// <summary>A range's data validation; as in Excel, a range holds one, so Add after Add needs a Delete between.</summary>
    public class Validation
    {
        private readonly Range _range;

        internal Validation(Range range)
        {
            this._range = range;
        }

        public bool InCellDropdown
        {
            get { return (bool)(this._range.GetFormat("Validation.InCellDropdown") ?? true); }
            set { this._range.SetFormat("Validation.InCellDropdown", value); }
        }

        public bool ShowError
        {
            get { return (bool)(this._range.GetFormat("Validation.ShowError") ?? true); }
            set { this._range.SetFormat("Validation.ShowError", value); }
        }

        public bool ShowInput
        {
            get { return (bool)(this._range.GetFormat("Validation.ShowInput") ?? true); }
            set { this._range.SetFormat("Validation.ShowInput", value); }
        }

        public bool IgnoreBlank
        {
            get { return (bool)(this._range.GetFormat("Validation.IgnoreBlank") ?? true); }
            set { this._range.SetFormat("Validation.IgnoreBlank", value); }
        }

        public void Add(object Type, object AlertStyle, object Operator, object Formula1, object Formula2)
        {
            if (this._range.GetFormat("Validation") != null)
            {
                throw new COMException("The range already has a validation.");
            }

            this._range.SetFormat("Validation", new[] { Type, AlertStyle, Operator, Formula1, Formula2 });
        }

        public void Delete()
        {
            this._range.RemoveFormats("Validation");
        }
    }

    public class Hyperlinks
    {
        private readonly Range _range;

        internal Hyperlinks(Range range)
        {
            this._range = range;
        }

        public object Add(object Anchor, string Address, object SubAddress, object ScreenTip, object TextToDisplay)
        {
            ((Range)Anchor).SetFormat("Hyperlink", Address);
            return Address;
        }

        public void Delete()
        {
            this._range.RemoveFormats("Hyperlink");
        }
    }
}
