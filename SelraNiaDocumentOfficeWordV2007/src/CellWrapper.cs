/*
 * Adapts a Word table cell to the host cell interface, passing text, visibility, fit and position
 * straight through to the interop cell. Text and HTML are read and written through the cell's
 * range. SetHtml replaces the content through the selection while selection-change handling is
 * suppressed, then trims empty trailing paragraphs and fixes alignment for the table direction.
 */
using System;
using Microsoft.Office.Interop.Word;
using ABDoc = SelraNia.Document.Common.Interfaces.Host;
using ABDocHelpers = SelraNia.Document.Office.Word.V2007.Helpers;
using System.Globalization;

namespace SelraNia.Document.Office.Word.V2007
{
    public class CellWrapper : ABDoc.ICellWrapper
    {
        /// <summary>
        /// Word returns cell text ending in a paragraph mark plus a bell character, the end-of-cell
        /// marker.
        /// </summary>
        private const string END_OF_CELL_CHARS = "\r\u0007";

        private Cell _cell;
        public CellWrapper(Cell cell)
        {
            if (cell == null)
                throw new ArgumentNullException("cell");
            _cell = cell;
        }

        public Cell Cell { get { return _cell; } }

        public bool FitText
        {
            get { return _cell.FitText; }
            set { _cell.FitText = value; }
        }

        public bool Hidden
        {
            // Font.Hidden is an int, so any nonzero value reads as hidden.
            get { return _cell.Range.Font.Hidden == 0 ? false : true; }
            set { _cell.Range.Font.Hidden = value ? 1 : 0; }
        }

        public int RowIndex { get { return _cell.RowIndex; } }
        public int ColumnIndex { get { return _cell.ColumnIndex; } }

        public ABDoc.IRangeWrapper GetRange()
        {
            return new RangeWrapper(_cell.Range);
        }

        public ABDoc.IRowWrapper GetRow()
        {
            return new RowWrapper(_cell.Row);
        }

        public string GetText()
        {
            string text = _cell.Range.Text;
            // Strips only an exact trailing marker; text without it is returned unchanged.
            if (text.EndsWith(END_OF_CELL_CHARS))
                text = text.Substring(0, text.Length - END_OF_CELL_CHARS.Length);
            return text;
        }

        public void SetText(string text)
        {
            SetText(text, null);
        }

        public void SetText(string text, System.Globalization.CultureInfo culture)
        {
            if (culture != null)
            {
                // A language the helper cannot map is ignored, and the text is still written.
                try
                {
                    _cell.Range.LanguageID = ABDocHelpers.DocumentOperationsHelper.GetLanguageByCulture(culture);
                }
                catch
                { }
            }

            _cell.Range.Text = text;
        }

        public string GetHtml()
        {
            object start = _cell.Range.Start;
            // End minus one leaves the end-of-cell marker out of the range converted to HTML.
            object end = _cell.Range.End - 1;
            return ABDocHelpers.DocumentOperationsHelper.GetRangeContentAsHtml(_cell.Range.Document.Range(ref start, ref end));
        }

        public void SetHtml(string html, ABDoc.TableDirection direction)
        {
            if (html == null)
                throw new ArgumentNullException("html");

            // Wraps the fragment in body tags unless it already starts or ends with them, e.g.
            // "<p>x</p>" becomes "<body><p>x</p></body>".
            html = html.Trim();
            if (!html.StartsWith("<body>"))
                html = "<body>" + html;
            if (!html.EndsWith("</body>"))
                html = html + "</body>";

            // Raises the nesting counter so the Select below is not handled as a user selection
            // change; the finally block lowers it even if the insert throws.
            ApplicationControlFlags.IgnoreSelectionChange = true;
            try
            {
                // Clears the cell first so the inserted HTML replaces the old content instead of
                // joining it.
                _cell.Range.Delete(ref Globals.Missing, ref Globals.Missing);
                _cell.Range.Select();

                ABDocHelpers.DocumentOperationsHelper.InsertHtmlToSelection(html);
                ClearTrailingWhitespace();

                ABDocHelpers.DocumentOperationsHelper.FixRangeAlignment(_cell.Range, 
                    direction == ABDoc.TableDirection.RTL);
            }
            finally
            {
                ApplicationControlFlags.IgnoreSelectionChange = false;
            }
        }

        private void ClearTrailingWhitespace()
        {
            // Words is 1-based, so index Count-1 is the word before the final one. While that word
            // is a bare paragraph mark, it is deleted, which trims empty trailing paragraphs left
            // by the insert.
            while (_cell.Range.Words.Count >= 2)
            {
                Range last = _cell.Range.Words[_cell.Range.Words.Count - 1];
                if (last.Text != "\r")
                    break;
                last.Delete(ref Globals.Missing, ref Globals.Missing);
            }
        }
    }
}
