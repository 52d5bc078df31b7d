/*
 * Reads the first row of a document table, which configures an action table. The words in the
 * first cell give the item type ID and the key column index. Each non-empty cell in that row names
 * a placeholder, which becomes an ActionTableColumn keyed by its cell position. All reading
 * happens once, through Init in the constructor, so later changes to that row are not seen.
 */
using System;
using System.Collections.Generic;
using SelraNia.Document.Common.Interfaces.Host;

namespace SelraNia.Document.Logic.ActionTables
{
    public class ActionTableInfo
    {
        /// <summary>
        /// Key column index used when the first cell holds fewer than three words.
        /// </summary>
        private const int DEFAULT_INDEX_COLUMN = 1;

        private ITableWrapper _table;
        private IRowWrapper _metaDataRow;
        private long _typeID;
        private int _keyColumnIndex;
        private Dictionary<int, ActionTableColumn> _columns;
        private DocumentLogic _docLogic;

        public ActionTableInfo(ITableWrapper table, DocumentLogic docLogic)
        {
            if (table == null)
                throw new ArgumentNullException("table");

            if (docLogic == null)
                throw new ArgumentNullException("docLogic");

            _table = table;
            _metaDataRow = _table.GetRow(0);
            _docLogic = docLogic;
            Init();
        }

        #region -- Properties --

        public ITableWrapper Table
        {
            get { return _table; }
        }

        public long TypeID
        {
            get { return _typeID; }
        }

        public int KeyColumnIndex
        {
            get { return _keyColumnIndex; }
        }

        public Dictionary<int, ActionTableColumn> Columns
        {
            get { return _columns; }
        }

        public DocumentLogic DocLogic
        {
            get { return _docLogic; }
        }

        #endregion -- Properties --

        #region -- Private Methods --

        private void Init()
        {
            // The row is made visible for the reads and hidden again in finally, so it ends up
            // hidden even if a read throws.
            _metaDataRow.Hidden = false;
            try
            {
                _typeID = GetItemTypeID();
                _keyColumnIndex = GetKeyColumnIndex(DEFAULT_INDEX_COLUMN);
                _columns = ReadColumnInfo();
            }
            finally
            {
                _metaDataRow.Hidden = true;
            }
        }

        private Dictionary<int, ActionTableColumn> ReadColumnInfo()
        {
            Dictionary<int, ActionTableColumn> dict = new Dictionary<int, ActionTableColumn>();
            // i counts every cell, empty ones included, so the keys are cell positions with gaps.
            // For example, cells holding nothing, xxxSubjectxxx and xxxToxxx give the keys 1 and
            // 2.
            int i = 0;
            foreach (ICellWrapper cell in _metaDataRow.GetAllCells())
            {
                string placeHolderName = cell.GetText();
                placeHolderName = placeHolderName.Trim();
                if (!string.IsNullOrEmpty(placeHolderName))
                    dict.Add(i, new ActionTableColumn(i, placeHolderName, this));
                ++i;
            }
            return dict;
        }

        private long GetItemTypeID()
        {
            long result = 0;

            IRangeWrapper r = _table.GetCell(0, 0).GetRange();
            if (r.WordCount >= 2)
            {
                string word = r.GetWord(1).Text.Trim();
                // The word at index 1 is either ab (in any case), meaning the main item's
                // CustomTemplateID, or a number. A non-numeric word gives 0, because TryParse
                // writes 0 on failure.
                if (!string.IsNullOrEmpty(word) && word.ToLower() == "ab")
                {
                    result = _docLogic.DocData.GetMainItem().Datasource.PrimaryDoc.CustomTemplateID;
                }
                else
                    long.TryParse(word, out result);
            }
            return result;
        }

        private int GetKeyColumnIndex(int defaultIndex)
        {
            int result = defaultIndex;

            IRangeWrapper r = _table.GetCell(0, 0).GetRange();
            if (r.WordCount >= 3)
            {
                // The default survives only when the cell has fewer than three words; a
                // non-numeric third word yields 0.
                int.TryParse(r.GetWord(2).Text.Trim(), out result);
            }
            
            return result;
        }

        #endregion -- Private Methods --

        #region -- Public Methods --

        /// <summary>
        /// True only for cells whose placeholder text was non-empty after trimming.
        /// </summary>
        public bool IsColumnDefined(int index)
        {
            return _columns.ContainsKey(index);
        }

        #endregion -- Public Methods --
    }
}
