/*
 * Wraps a Word Table, giving counts, rows, cells and its range, with zero-based indexes mapped to
 * Word's one-based ones. CopyAndPaste goes through the application-wide selection in Globals, so
 * it needs a registered HostExtender.
 */
using System.Collections.Generic;

using SelraNia.Document.Common.Interfaces.Host;
using Microsoft.Office.Interop.Word;

using Application=Microsoft.Office.Interop.Word.Application;

namespace SelraNia.Document.Office.Word.V2007
{
	public class TableWrapper : ITableWrapper
	{
		#region Fields

		private Table _table;
		
		#endregion
		
		#region Constructors

		public TableWrapper(Table table)
		{
			if (table == null)
			{
				throw new System.ArgumentNullException("table");
			}

			this._table = table;
		}

		#endregion
		
		#region Properties

		public Table Table
		{
			get { return this._table; }
		}

		#endregion
		
		#region ITableWrapper Members

		public int RowCount
		{
			get
			{
				return this._table.Rows.Count;
			}
		}

		public int ColumnCount
		{
			get
			{
				return this._table.Columns.Count;
			}
		}

		public IRowWrapper GetRow(int index)
		{
			return new RowWrapper(this._table.Rows[index + 1]);
		}

		public List<IRowWrapper> GetAllRows()
		{
            List<IRowWrapper> rowList = new List<IRowWrapper>();

            for (int rowIndex = 1; rowIndex <= this._table.Rows.Count; rowIndex++)
            {
                rowList.Add(new RowWrapper(this._table.Rows[rowIndex]));
            }

			return rowList;
		}

        public ICellWrapper GetCell(int rowIndex, int colIndex)
		{
            // Both indexes shift by one: (0,0) addresses Word's Cell(1,1).
            return new CellWrapper(this._table.Cell(rowIndex + 1, colIndex + 1));

		}
		
		public IRowWrapper AddRow()
		{
			// Missing for the before-row argument makes Word append the new row at the end of the
			// table.
			return new RowWrapper(this._table.Rows.Add(ref Globals.Missing));
		}

		public IRangeWrapper GetRange()
		{
			return new RangeWrapper(this._table.Range);
		}

		public TableDirection GetTableDirection()
		{
			// Any direction other than left-to-right is reported as RTL.
			if (this._table.TableDirection == WdTableDirection.wdTableDirectionLtr  )
			{
			   return TableDirection.LTR;
			}

			return TableDirection.RTL;
		}

		public void CopyAndPaste()
		{
			// Order matters: the table is selected and copied, then deleted, and the copy is
			// pasted at the selection left in its place. The clipboard is left holding the table.
			this.Table.Select();
			Globals.WordApplication.Selection.Copy();
			this.Table.Delete();
			Globals.WordApplication.Selection.Paste();
		}

		#endregion
	}
}
