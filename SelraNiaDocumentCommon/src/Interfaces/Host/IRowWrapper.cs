/*
 * Table row with its index, cells, visibility, parent table and range. NativeObject exposes the
 * underlying host object for calls outside this abstraction.
 */
using System;
using System.Collections.Generic;
using SelraNia.Document.Common.Interfaces.Host;
using Microsoft.Office.Interop.Word;

namespace SelraNia.Document.Common.Interfaces.Host
{
  public interface IRowWrapper
  {
    int Index { get; }

    int CellCount { get; }

    Boolean Hidden { get; set; }

    ITableWrapper GetTable();

    ICellWrapper GetCell(int index);

    List<ICellWrapper> GetAllCells();

    IRangeWrapper GetRange();

    Object NativeObject { get; }
  }
}
