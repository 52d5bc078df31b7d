/*
 * Wraps a Word table Row and builds cell, range and table wrappers on demand. It converts between
 * the zero-based indexes callers use and Word's one-based ones.
 */
using System.Collections.Generic;
using SelraNia.Document.Common.Interfaces.Host;
using Microsoft.Office.Interop.Word;

namespace SelraNia.Document.Office.Word.V2007
{
	public class RowWrapper : IRowWrapper
	{
		#region Fields

		private Row _row;

		#endregion
	
		#region Constructors

		public RowWrapper(Row row)
		{
			if (row == null)
			{
				throw new System.ArgumentNullException("row");
			}
			this._row = row;
		}

		#endregion
	
		#region Properties

		public Row Row
		{
			get { return _row; }
		}

		public int Index
		{
			get
			{
				// Word's row 1 is reported as index 0.
				return this._row.Index - 1;
			}
		}

		public int CellCount
		{
			get
			{
				return this._row.Cells.Count;
			}
		}

	    public bool Hidden
	    {
            // A row counts as hidden when its font Hidden value is non-zero; the setter writes 1
            // or 0.
            get { return this._row.Range.Font.Hidden != 0; }
            set { this._row.Range.Font.Hidden = value ? 1 : 0; }
	    }

	    #endregion

		#region IRowWrapper Members

		public object NativeObject
		{
			get { return this._row; }
		}

		public ITableWrapper GetTable()
		{
			// The row's Parent is cast to Table; the cast throws if Parent is anything else.
			return new TableWrapper((Table)(this._row.Parent));
		}

		public ICellWrapper GetCell(int index)
		{
			return new CellWrapper(this._row.Cells[index + 1]);
		}

        public List<ICellWrapper> GetAllCells()
		{
            List<ICellWrapper> cellList = new List<ICellWrapper>();

            // Walks Word's one-based cells 1..Count in order; a row without cells gives an empty
            // list.
            for (int colIndex = 1; colIndex <= this._row.Cells.Count; colIndex++)
            {
                cellList.Add(new CellWrapper(this._row.Cells[colIndex]));
            }

			return cellList;
		}

		public IRangeWrapper GetRange()
		{
			return new RangeWrapper(this._row.Range);
		}
		#endregion
	}
}
