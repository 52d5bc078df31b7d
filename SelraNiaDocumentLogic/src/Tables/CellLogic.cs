/*
 * Wraps a single host table cell and offers a lookup of the cell found at a document position.
 */
using System.Collections.Generic;
using SelraNia.Document.Common.Interfaces.Host;
using SelraNia.Document.Logic;

namespace SelraNia.Document.Logic.Tables
{
    public class CellLogic
    {
        //-------------------------------------------------------------------
        #region # 字段及属性、构造函数

        public ICellWrapper Cell { get; protected set; }

        public CellLogic(ICellWrapper cell)
        {
            // A null cell is rejected, so Cell is never null after construction.
            if (cell == null)
                throw new System.ArgumentNullException("cell");
            Cell = cell;
        }

        #endregion

        //-------------------------------------------------------------------
        #region # 公开方法

        public static ICellWrapper GetFirstCellByPosition(IDocumentExtender docEx,
                                                          int position)
        {
            if (docEx == null)
                throw new System.ArgumentNullException("docEx");

            // Queries a zero-length range at the position and returns the first cell listed, or
            // null when the extender returns null or an empty list.
            List<ICellWrapper> cells = docEx.GetCellsInRange(position, position);
            if (cells != null && cells.Count >= 1)
            {
                return cells[0];
            }
            return null;
        }

        #endregion
    }
}
