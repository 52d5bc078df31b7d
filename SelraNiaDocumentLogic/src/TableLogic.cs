using SelraNia.Document.Common;
using SelraNia.Document.Common.Interfaces.Host;

namespace SelraNia.Document.Logic
{
    /// <summary>
    /// Provides logic around a table.
    /// </summary>
    public class TableLogic
    {
        private ITableWrapper _table;

        /// <summary>
        /// Creates a new instance of <see cref="TableLogic"/>.
        /// </summary>
        /// <param name="table">Table implemented by office interfaces.</param>
        public TableLogic(ITableWrapper table)
        {
            if (table == null)
                throw new System.ArgumentNullException("table");
            _table = table;
        }

        /// <summary>
        /// Gets the base table implemented by office interfaces.
        /// </summary>
        public ITableWrapper Table
        {
            get { return _table; }
        }

        /// <summary>
        /// Finds the first empty row (excluding whitespace).
        /// </summary>        
        /// <returns>The row in case empty row was found; otherwise, null.</returns>
        public IRowWrapper FindEmptyRow()
        {
            return FindEmptyRow(true);
        }
        
        /// <summary>
        /// Finds the first empty row.
        /// </summary>
        /// <param name="ignoreWhitespace">True to treat whitespace as empty; otherwise, false.</param>
        /// <returns>The row in case empty row was found; otherwise, null.</returns>
        public IRowWrapper FindEmptyRow(bool ignoreWhitespace)
        {
            return FindEmptyRow(ignoreWhitespace, 0);
        }

        /// <summary>
        /// Finds the first empty row starting from particular index.
        /// </summary>
        /// <param name="ignoreWhitespace">True to treat whitespace as empty; otherwise, false.</param>
        /// <param name="firstRowIndex">The index of the first row to search.</param>
        /// <returns>The row in case empty row was found; otherwise, null.</returns>
        public IRowWrapper FindEmptyRow(bool ignoreWhitespace, int firstRowIndex)
        {
            //validate index
            if (firstRowIndex < 0)
                throw new System.ArgumentOutOfRangeException("firstRowIndex", "firstRowIndex parameter must not be negative.");

            //iterate thru rows
            for (int i = firstRowIndex; i <= _table.RowCount - 1; i++)
            {
                // A new RowLogic is built for each row; a row counts as empty only if every cell
                // is empty.
                IRowWrapper row = _table.GetRow(i);
                RowLogic rowLogic = new RowLogic(row);
                if (rowLogic.IsRowEmpty(ignoreWhitespace))
                {
                    return row;
                }
            }
            return null;
        }

        /// <summary>
        /// Creates the new row at the end of the table.
        /// </summary>
        /// <returns>Created <see cref="IRowWrapper"/> object.</returns>
        public IRowWrapper CreateNewRow()
        {
            return _table.AddRow();
        }
    }
}
