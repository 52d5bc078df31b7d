/*
 * Wraps a Word table Row. Index converts Word's one-based index to zero-based, so row 1 reports 0,
 * and GetCell and GetAllCells map back to one-based Cells. Hidden works on the font of the whole
 * row range. Any nonzero value counts as hidden, including the undefined value Word reports for
 * mixed formatting.
 */
using System;
using System.Collections.Generic;
using SelraNia.Document.Common.Interfaces.Host;
using WordApp = Microsoft.Office.Interop.Word;

namespace SelraNia.Document.Office.Word.V2003
{
	public class RowWrapper : IRowWrapper
	{
		private WordApp.Row _row = null;

		public RowWrapper(WordApp.Row row)
		{
			if (row == null)
			{
				throw new ArgumentNullException("row");
			}
			_row = row;
		}

		public WordApp.Row Row
		{
			get { return _row; }
		}

		public int Index
		{
			get { return _row.Index - 1; }
		}

		public int CellCount
		{
			get { return _row.Cells.Count; }
		}

		public bool Hidden
		{
			get { return (_row.Range.Font.Hidden != 0); }
			set 
			{
				if (value == true)
				{
					_row.Range.Font.Hidden = 1;
				}
				else
				{
					_row.Range.Font.Hidden = 0;
				}
			}
		}

		public ITableWrapper GetTable()
		{
            // Assumes the row's Parent is a Table; any other parent makes the cast throw.
            return new TableWrapper((WordApp.Table)_row.Parent);
		}

		public ICellWrapper GetCell(int index)
		{
			return new CellWrapper(_row.Cells[index+1]);
		}

		public object NativeObject
		{
			get { return this._row; }
		}

		public List<ICellWrapper> GetAllCells()
		{
			List<ICellWrapper> cells = new List<ICellWrapper>();
			// Cells.Count is read again through COM on every pass of the loop.
			for (int i = 1; i <= _row.Cells.Count; i++)
			{
				cells.Add(new CellWrapper(_row.Cells[i]));
			}
			return cells;
		}

		public IRangeWrapper GetRange()
		{
			return new RangeWrapper(_row.Range);
		}
	}
}
