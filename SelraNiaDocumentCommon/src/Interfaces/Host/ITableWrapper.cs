/*
 * Table in the host document: row and column counts, row and cell lookup by index, adding rows,
 * its range and writing direction, and copy-and-paste.
 */
using System.Collections.Generic;
using Microsoft.Office.Interop.Word;

namespace SelraNia.Document.Common.Interfaces.Host
{
  public interface ITableWrapper
  {
    int RowCount { get; }

    int ColumnCount { get; }

    IRowWrapper GetRow(int index);

    List<IRowWrapper> GetAllRows();

    ICellWrapper GetCell(int rowIndex, int colIndex);

    IRowWrapper AddRow();

    IRangeWrapper GetRange();

    TableDirection GetTableDirection();

    void CopyAndPaste();
  }
}
