/*
 * Wraps a Word Table behind ITableWrapper. Zero-based row and column indexes are converted to
 * Word's one-based ones; for example, GetCell(0, 2) reads Cell(1, 3). CopyAndPaste goes through
 * the application-wide Selection and the clipboard rather than through the wrapped object alone.
 */
using System;
using System.Collections.Generic;
using SelraNia.Document.Common.Interfaces.Host;
using WordApp = Microsoft.Office.Interop.Word;

namespace SelraNia.Document.Office.Word.V2003
{
	public class TableWrapper : ITableWrapper
	{
        private WordApp.Table _table = null;

		public TableWrapper(WordApp.Table table)
		{
			if (table == null)
			{
				throw new ArgumentNullException("table");
			}
			_table = table;
		}

		public WordApp.Table Table
		{
			get { return _table; }
		}

		public int RowCount 
		{
			get { return _table.Rows.Count; }
		}

		public int ColumnCount 
		{
			get { return _table.Columns.Count; }
		}

		public IRowWrapper GetRow(int index)
		{
			return new RowWrapper(_table.Rows[index+1]);
		}

		public List<IRowWrapper> GetAllRows()
		{
			List<IRowWrapper> rows = new List<IRowWrapper>();
			for (int i = 1; i <= _table.Rows.Count; i++)
			{
				rows.Add(new RowWrapper(_table.Rows[i]));
			}
			return rows;
		}

		public ICellWrapper GetCell(int rowIndex, int colIndex)
		{
			return new CellWrapper(_table.Cell(rowIndex + 1, colIndex + 1));
		}

		public IRowWrapper AddRow()
		{
			// Passing Missing for BeforeRow makes Word append the row at the end of the table.
			return new RowWrapper(_table.Rows.Add(ref Globals.Missing));
		}

		public IRangeWrapper GetRange()
		{
			return new RangeWrapper(_table.Range);
		}

		public TableDirection GetTableDirection()
		{
			// Any direction other than left-to-right is reported as RTL.
			if (_table.TableDirection == WordApp.WdTableDirection.wdTableDirectionLtr)
			{
				return TableDirection.LTR;
			}
			else
			{
				return TableDirection.RTL;
			}
		}

		/// <summary>
		/// Copy and paste entire table.
		/// This function is used mainly with RtL tables, which had curruptions.
		/// This function resets the table - and it's like a new table, after this function.
		/// </summary>
		public void CopyAndPaste()
		{
			// The order is required: the table must be selected and copied before Delete, or the
			// clipboard would not hold it. Paste then inserts at the selection left after
			// deletion. The pasted table is a new object, not the one this wrapper holds.
			Table.Select();

			SelraNia.Document.Office.Word.V2003.Globals.WordApplication.Selection.Copy();

			Table.Delete();

			SelraNia.Document.Office.Word.V2003.Globals.WordApplication.Selection.Paste();
		}
	}
}
