using System.Collections.Generic;

namespace SelraNia.Document.Logic
{
    using SelraNia.Document.Common.Interfaces.Host;

    /// <summary>
    /// Provides logic around a row.
    /// </summary>
    public class RowLogic
    {
        private IRowWrapper _row;

        /// <summary>
        /// Creates a new instance of <see cref="RowLogic"/>.
        /// </summary>
        /// <param name="row">Row implemented by office interfaces.</param>
        public RowLogic(IRowWrapper row)
        {
            if (row == null)
                throw new System.ArgumentNullException("row");
            _row = row;
        }

        /// <summary>
        /// Gets the base row implemented by office interfaces.
        /// </summary>
        public IRowWrapper Row
        {
            get { return _row; }
        }

        /// <summary>
        /// Indicates if the row is empty.
        /// </summary>
        /// <param name="ignoreWhitespace">A value indicating whether to treat whitespace as empty.</param>
        /// <returns>True in case the row is empty; otherwise, false.</returns>
        public bool IsRowEmpty(bool ignoreWhitespace)
        {
            return IsRowEmpty(ignoreWhitespace, (ICollection<int>)null);
        }

        /// <summary>
        /// Indicates if the row is empty.
        /// </summary>
        /// <param name="ignoreWhitespace">A value indicating whether to treat whitespace as empty.</param>
        /// <param name="columnIndexes">Collection of the columns to verify.</param>
        /// <returns>True in case the row is empty; otherwise, false.</returns>
        public bool IsRowEmpty(bool ignoreWhitespace, ICollection<int> columnIndexes)
        {
            // loop thru columns and check if they are not empty
            for (int i = 0; i <= _row.CellCount - 1; i++)
            {
                // A null collection checks every cell, and indexes outside the cell range are
                // never reached.
                if (columnIndexes == null || columnIndexes.Contains(i))
                {
                    string cellText = _row.GetCell(i).GetText();

                    // With ignoreWhitespace set, a cell holding only "  " counts as empty; without
                    // it, that cell makes the row non-empty.
                    if (ignoreWhitespace)
                        cellText = cellText.Trim();
                    if (cellText.Length >= 1)
                        return false;
                }
            }

            // nothing found, row is empty
            return true;

        }
    }
}
