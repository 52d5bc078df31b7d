using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using SelraNia.Document.Common.Interfaces.Host;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.Meeting;
using SelraNia.Common.ExitPoints;
using SelraNia.Common.Types;
using SelraNia.Client.API;
using SelraNia.Client.Process.Proxy;
using SelraNia.Document.Common;
using SelraNia.Document.Logic.Tables;
using SelraNia.Client.Logic.Helpers;
using SelraNia.Client.UI.MessageBoxExLib;
using SelraNia.Client.UI.Utils;
using SelraNia.Common.Logging;

namespace SelraNia.Document.Logic.ActionTables
{
    public class ActionTableLogic
    {
        #region Constants

        public const string PARSE_ERROR_COMMENT_AUTHOR = "[ActionTable]";

        #endregion

        #region Typs

        /// <summary>
        /// Describes the results of the conversion of action table rows to action table items.
        /// </summary>
        public struct ConversionResults
        {
            /// <summary>
            /// Total amount of rows that were found for row conversion.
            /// </summary>
            public int RowCount;

            /// <summary>
            /// Total amount of parse errors that were detected during the row conversion.
            /// </summary>
            public int ParseErrors;

            /// <summary>
            /// Total amount of rows that resulted in errors during the row conversion.
            /// </summary>
            public int RowsWithErrors;

            /// <summary>
            /// The totals are added field by field so results from several tables or rows can be
            /// combined with +=.
            /// </summary>
            public static ConversionResults operator +(ConversionResults a, ConversionResults b)
            {
                return new ConversionResults
                {
                    RowCount = (a.RowCount + b.RowCount),
                    ParseErrors = (a.ParseErrors + b.ParseErrors),
                    RowsWithErrors = (a.RowsWithErrors + b.RowsWithErrors)
                };
            }
        }

        /// <summary>
        /// Describes the results of the conversion of a single action table row to an action table item.
        /// </summary>
        private class RowParseResults
        {
            public RowParseResults()
            {
                Cells = new Dictionary<int, CellParseResult>();
            }

            /// <summary>
            /// A collection of row cells object and the results of their conversion to table cell objects.
            /// </summary>
            public Dictionary<int, CellParseResult> Cells;

            /// <summary>
            /// Contains the generated action table item for the conversion.
            /// </summary>
            public CDocDataSet CDoc;
        

            /// <summary>
            /// Returns the amount of parse errors that occured when converting the row cells to action table item.
            /// </summary>
            public int GetParseErrorCount()
            {
                int errors = 0;

                foreach (var cell in Cells)
                {
                    if (!cell.Value.ParsedSuccessfully)
                        errors++;
                }

                return errors;
            }
        }

       /// <summary>
        /// Describes the results of the conversion of a single action table cell to an action table item attribute\property.
        /// </summary>
        private class CellParseResult
        {
            private ActionTableColumn _column;
            private ICellWrapper _cell;

            private bool _parsedSuccessfully;
            private string _errorMessage;
            private Exception _exception;

            public CellParseResult(ActionTableColumn col, ICellWrapper cell)
            {
                if (col == null)
                    throw new ArgumentNullException("col");
                
                if (cell == null)
                    throw new ArgumentNullException("cell");

                _column = col;
                _cell = cell;
                // A cell counts as parsed until one of the failure setters is called.
                _parsedSuccessfully = true;
            }

            #region Properties

            /// <summary>
            /// Returns the action table column object that describes the cell.
            /// </summary>
            public ActionTableColumn Column
            {
                get { return _column; }
            }

            /// <summary>
            /// Returns the action table cell.
            /// </summary>
            public ICellWrapper Cell
            {
                get { return _cell; }
            }

            /// <summary>
            /// Returns true if the conversion to action table item member was successful, otherwise false.
            /// </summary>
            public bool ParsedSuccessfully
            {
                get { return _parsedSuccessfully; }
            }

            /// <summary>
            /// Returns the error message received from the conversion if it failed. Returns an empty string if the
            /// conversion succeeded.
            /// </summary>
            public string ErrorMessage
            {
                get { return _errorMessage; }
            }

            #endregion

            /// <summary>
            /// Sets the results of the cell as failed and sets the specified error message.
            /// </summary>
            /// <param name="Error">The error message that describes the reasons why the conversion of the cell has failed.</param>
            public void SetErrorMessage(string Error)
            {
                // Only an empty string is rejected; null is accepted and still has the
                // manual-entry hint added.
                if (Error == string.Empty)
                    throw new ArgumentException("Error");

                // The hint to set the value by hand is always added to the end of the message.
                Error += Properties.Resources.OpenItemSetValueManually;
                _exception = new Exception(Error);
                _parsedSuccessfully = false;
                _errorMessage = Error;
            }

            /// <summary>
            /// Sets the results of the cell as failed and sets the specified exception as the cause of the error.
            /// </summary>
            /// <param name="ex">The exception describing the cause of the error.</param>
            public void SetException(Exception ex)
            {
                if (ex == null)
                    throw new ArgumentNullException("ex");

                _exception = ex;
                _parsedSuccessfully = false;
                
                // The default message shows the cell text and the field name; a
                // MultiUserSelectionException replaces it with its own message.
                SetErrorMessage();

                if (ex is MultiUserSelectionException)
                    _errorMessage = ex.Message;
            }

            private void SetErrorMessage()
            {
                _errorMessage = GetErrorMessage();
            }

            private string GetErrorMessage()
            {
                StringBuilder message = new StringBuilder();
                message.AppendLine(String.Format(Properties.Resources.InvalidFieldValue, Cell.GetText(), Column.FieldName));
                message.Append(Properties.Resources.OpenItemSetValueManually);
                return message.ToString();
            }
        }

        #endregion

        #region Fields

        private readonly DocumentLogic _docLogic;
        private CSettingsDataSet userSettings = null;
        private SelraNia.Common.Logging.Log.InnerLog _Log = null;

        #endregion

        public ActionTableLogic(DocumentLogic docLogic)
        {
            if (docLogic == null)
                throw new ArgumentNullException("docLogic");

            _docLogic = docLogic;
            _Log = SelraNia.Common.Logging.Log.ClientLog;  
        }

        /// <summary>
        /// Opens the specified file and inserts a new action table it to the current location in the document.
        /// </summary>
        /// <param name="filename">The full path to the action table document.</param>
        /// <param name="tableInfo">Outputs a new instance of an ActionTable object if the IRangeWrapper.ActionTables contains at least one element, otherwise returns null.</param>
        /// <returns>True if the action table inserted successfully, false if the user cancelled.</returns>
        public bool InsertActionTableToSelection(string filename, out ActionTableInfo tableInfo)
        {
            tableInfo = null;

            ITableWrapper table;
            bool retval = InsertActionTableToSelection(filename, out table);

            if (table != null)
            {
                if (IsActionTable(table))
                {
                    tableInfo = new ActionTableInfo(table, _docLogic);
                }
                else if (IsABFieldTable(table))
                {
                    // The first row of an inserted field table holds its bookmark name and is
                    // hidden.
                    table.GetRow(0).Hidden = true;
                }
            }
            return retval;
        }

        /// <summary>
        /// Opens the specified file and inserts a new action table it to the current location in the document.
        /// </summary>
        /// <param name="filename">The full path to the action table document.</param>
        /// <param name="table">Outputs the first found table in the IRange object. Returns null if no table found.</param>
        /// <returns>True if the action table inserted successfully, false if the user cancelled.</returns>
        public bool InsertActionTableToSelection(string filename, out ITableWrapper table)
        {
            table = null;

            IRangeWrapper range;
            bool retval = InsertActionTableToSelection(filename, out range);
            
            if (range != null)
            {
                // The first table found in the inserted range is used; when the range has none,
                // the output stays null.
                for (int i = 0; i <= range.TableCount - 1; i++)
                {
                    table = range.GetTable(i);
                    if (table != null)
                        break;
                }
            }

            return retval;
        }

        /// <summary>
        /// Opens the specified file and inserts a new action table it to the current location in the document.
        /// </summary>
        /// <param name="filename">The full path to the action table document.</param>
        /// <param name="range">Outputs a range object that includes the range of the action table document</param>
        /// <returns>True if the action table inserted successfully, false if the user cancelled.</returns>
        public bool InsertActionTableToSelection(string filename, out IRangeWrapper range)
        {
            range = null;

            int start;
            int end;
            bool retval = InsertActionTableToSelection(filename, out start, out end);

            // Positions of -1 mean nothing was inserted, and the range output is left null.
            if (start >= 0 && end >= 0)
                range = _docLogic.DocExtender.GetRange(start, end);

            return retval;
        }

        /// <summary>
        /// Opens the specified file and inserts a new action table it to the current location in the document.
        /// </summary>
        /// <param name="filename">The full path to the action table document.</param>
        /// <param name="startPosition">Outputs the start position of the action table document within the target document.</param>
        /// <param name="endPosition">Outputs The end position of the action table document within the target document.</param>
        /// <returns>True if the action table inserted successfully, false if the user cancelled.</returns>
        public bool InsertActionTableToSelection(string filename, out int startPosition, out int endPosition)
        {
            if (String.IsNullOrEmpty("filename"))
                throw new ArgumentNullException("filename");

            // Hidden text is turned off for display and printing, so the hidden marker rows of the
            // inserted tables stay out of sight.
            SetHiddenTextFlags();

            startPosition = endPosition = -1;
            // This throws when the cursor is already inside an action table, because tables cannot
            // be nested.
            PrepareTableInsertionPosition();

            if (System.IO.File.Exists(filename))
            {
                using (Globals.HostApplication.SuspendedLayout())
                {
                    //we need to add a new paragraph before inserting the new table to the document as MS Word treats tables without footer paragraph as part of the paragraph they have been inserted to.
                    _docLogic.DocExtender.GetSelection().TypeParagraph();

                    //Insert document
                    _docLogic.DocExtender.InsertFileToSelection(filename, out startPosition, out endPosition);

                    if (startPosition >= 0 && endPosition >= 0)
                        FixTableAlignment(startPosition, endPosition);
                }
                // True is returned once the file exists, even when no insert positions came back.
                return true;
            }
            return false;
        }

        private void SetHiddenTextFlags()
        {
            Globals.HostApplication.PrintHiddenText = false;
            _docLogic.DocExtender.ShowHiddenText = false;
        }

        private void PrepareTableInsertionPosition()
        {
            _docLogic.DocExtender.SetCursorBeforeSelection();
            int position = _docLogic.DocExtender.GetSelectionStartPosition();

            ICellWrapper dummy;
            if (IsActionTable(position, out dummy))
                throw new ActionTableException(Shared.Resources.Messages.Errors.CannotInsertActionTableWithinActionTable);
        }

        private void FixTableAlignment(int startPosition, int endPosition)
        {
            if (startPosition < 0)
                throw new ArgumentOutOfRangeException("startPosition");

            if (endPosition < 0)
                throw new ArgumentOutOfRangeException("endPosition");

            IRangeWrapper range = _docLogic.DocExtender.GetRange(startPosition, endPosition);
            for (int index = 0; index <= range.TableCount - 1; index++)
            {
                TableDirection tableDirection = range.GetTable(index).GetTableDirection();
                _docLogic.DocExtender.FixRangeAlignment(range, tableDirection);
            }
        }

        /// <summary>
        /// Looks for action tables in the document and converts all rows in them to action table items.
        /// </summary>
        /// <param name="skipEmptyRows">True to skip over empty rows that do not have an action table item yet, otherwise false.</param>
        /// <returns>Returns a ConversionResults struct describing the outcome of the conversion.</returns>
        public ConversionResults ConvertAllTablesToActions(bool skipEmptyRows)
        {
            ConversionResults results = new ConversionResults();
			ResolvedUsers resolvedUsers = new ResolvedUsers();
            using (Globals.HostApplication.SuspendedLayout())
            {
                //A workaround for documents embedded from the Web, where only the first action table converts:
                //each action table is copied and pasted over itself to reset its paste attributes.
                if (_docLogic.DocExtender.IsFromWeb())
                {
                    try
                    {
                        SelraNia.Common.Logging.Log.ClientLog.Info("Document from web - replacing tables started");
                        // replace all action tables ABTABLE or CARRYFORWARD tables . 
                        for (int tableIndex = 0; tableIndex <= _docLogic.DocExtender.GetTableCount() - 1; tableIndex++)
                        {
                            if (IsActionTable(_docLogic.DocExtender.GetTable(tableIndex)))
                            _docLogic.DocExtender.GetTable(tableIndex).CopyAndPaste();
                        }
                        SelraNia.Common.Logging.Log.ClientLog.Info("Document from web - replacing tables finished");
                    }
                    catch (Exception ex)
                    {
                        SelraNia.Common.Logging.Log.ClientLog.Error("Document from web - replacing tables failed ", ex);
                    }
                }
                
                for (int tableIndex = 0; tableIndex <= _docLogic.DocExtender.GetTableCount() - 1; tableIndex++)
                {
                    ITableWrapper table = _docLogic.DocExtender.GetTable(tableIndex);
                    if (IsActionTable(table))
                    {
                        
                        ActionTableInfo tableInfo = new ActionTableInfo(table, _docLogic);
                        List<IRowWrapper> rows = table.GetAllRows();
                        List<ITableWrapper> ABFieldsTables = GetABFieldTables(table.GetRange());
                        // Each action table is converted with the field tables that come before it
                        // and after any earlier action table.
                        results += ConvertRowsToActions(rows, tableInfo, skipEmptyRows, resolvedUsers, ABFieldsTables);
                    }
                }
            }
            
            return results;
        }

        /// <summary>
        /// Converts all action table rows within the current selection to action table items.
        /// </summary>
        /// <returns>Returns a ConversionResults struct describing the outcome of the conversion.</returns>
        public ConversionResults ConvertSelectedRowsToActions()
        {
            List<ITableWrapper> tables = _docLogic.DocExtender.GetTablesInSelection();
            // Read before converting, since converting a row moves the selection.
            List<IRowWrapper> selectedRows = _docLogic.DocExtender.GetRowsInSelection();
            ConversionResults results = new ConversionResults();
			ResolvedUsers resolvedUsers = new ResolvedUsers();
            using (Globals.HostApplication.SuspendedLayout())
            {
                foreach (ITableWrapper table in tables)
                {
                    if (IsActionTable(table))
                    {
                        ActionTableInfo tableInfo = new ActionTableInfo(table, _docLogic);
                        // Only the selected rows that belong to this action table are passed.
                        List<IRowWrapper> rows = selectedRows
                            .Where(r => r.GetTable().GetRange().Start == table.GetRange().Start).ToList();
                        List<ITableWrapper> ABFieldsTables = GetABFieldTables(table.GetRange());
                        // Empty rows are not skipped here, so each selected row is converted.
                        results += ConvertRowsToActions(rows, tableInfo, false, resolvedUsers, ABFieldsTables);
                    }
                }
            }
            return results;
        }

        /// <summary>
        /// Converts the specified action table rows to action table items.
        /// </summary>
        /// <param name="rows">The rows to convert to action table items.</param>
        /// <param name="skipEmptyRows">True to skip over empty rows that do not have an action table item yet, otherwise false.</param>
        /// <returns>Returns a ConversionResults struct describing the outcome of the conversion.</returns>
        private ConversionResults ConvertRowsToActions(List<IRowWrapper> rows, ActionTableInfo tableInfo,
            bool skipEmptyRows, ResolvedUsers resolvedUsers, List<ITableWrapper> ABFieldTables)
        {
            if (rows == null)
                throw new ArgumentNullException("rows");

            if (tableInfo == null)
                throw new ArgumentNullException("tableInfo");

            bool useRelativeDates = false;

            SelraNia.Common.Logging.Log.ClientLog.Debug("Starting ConvertRowsToActions");

            try
            {
                // When the setting cannot be read, relative dates stay off.
                useRelativeDates = ClientProxy.Instance.ABSettings.Document.ActionTableRelativeDates;
            }
            catch (Exception ex)
            {
                SelraNia.Common.Logging.Log.ClientLog.Error("ConvertRowsToActions, failed to read useRelativeDates", ex);
            }

            SelraNia.Common.Logging.Log.ClientLog.Debug("ConvertRowsToActions, useRelativeDates is " + useRelativeDates);

            ConversionResults results = new ConversionResults();
            results.RowCount = 0;

            IRowWrapper prevRow = null;
             // The defaults from the field tables are read once for the whole table and applied to
             // every converted row.
             Dictionary<string, string> abFields = GetDefaultValuesByABFieldTables(ABFieldTables);
            
            using (Globals.HostApplication.SuspendedLayout())
            {
                foreach (IRowWrapper row in rows)
                {
        
                    //Skip over rows with headers
                    if (IsHeaderRow(row))
                        continue;

                    //Skip over rows that have already been converted
                    if (ActionItemExists(row))
                    {
                        // With relative dates on, a converted row can still be the base for the
                        // next row; with them off, prevRow stays null and each row is parsed on
                        // its own.
                        prevRow = (useRelativeDates ? row : null);
                        continue;
                    }

                    if (skipEmptyRows)
                    {
                        // Only the table's defined columns are checked, so text in undefined
                        // columns does not make a row count as non-empty.
                        if (new RowLogic(row).IsRowEmpty(true, tableInfo.Columns.Keys))
                        {
                            // row can be considered empty
                            continue;
                        }
                    }


                    //Convert the row content to an action table item
                    ConversionResults rowResults = ConvertRowToAction(row, tableInfo, resolvedUsers, prevRow, abFields);
                    results += rowResults;

                    // The row just converted becomes the base for the next row's relative dates,
                    // even when it had parse errors.
                    prevRow = (useRelativeDates ? row : null);
                }
            }
            return results;
        }

        /// <summary>
        /// Converts the row content to an action table item.
        /// </summary>
        /// <param name="row">The row object containing the item data.</param>
        /// <param name="tableInfo">An ActionTableInfo object containing an action table object and a list of the columns used within the action table.</param>
        /// <returns>Returns a ConversionResults struct describing the outcome of the conversion.</returns>
        private ConversionResults ConvertRowToAction(IRowWrapper row, ActionTableInfo tableInfo, ResolvedUsers resolvedUsers, IRowWrapper prevRow, Dictionary<string, string> defaultValues)
        {
            if (row == null)
                throw new ArgumentNullException("row");

            if (tableInfo == null)
                throw new ArgumentNullException("tableInfo");

            // Remove any possibly previous comments added because of parse error to avoid
            // having the comments duplicated.
            DeleteParseErrorComments(row);

            //cannot insert an action that way because the selection is placed in the document after the Action Table

            //first we need to insert the bookmark and the Subject Word to the table cell where we want the new content to be inserted. again, 
            //cannot insert anything into cells as it causes them to be formatted with the colors and font of the action table so we insert the BK word Subject into the table cell and convert it into the SelraNia Book mark
            ICellWrapper SubjectCell = row.GetCell(0);
            // FitText must be set before the cursor goes into the cell, or the bookmark text can
            // wrap after the first letter in wide cells.
            PrepareCellForAddedItem(SubjectCell);
            int bkPosition = SubjectCell.GetRange().Start;
            _docLogic.DocExtender.SetCursorPosition(bkPosition);
            EditAreaLogic item = null;

            ConversionResults conversionResult = new ConversionResults();
            conversionResult.RowCount = 1;
            long typeID = tableInfo.TypeID;
            bool cancel;

            // A StopExecute result from the exit point leaves the row unconverted but still counts
            // it in RowCount, with zero errors.
            if (!ExitPointBeforeRowConversion(row, _docLogic.DocExtender.DocVariableFacade.DocData.getUnderlyingDataSets(), ref typeID, out cancel))
                return conversionResult;

            CTemplateDataset ds = ABClientAPI.TemplateManager.GetTemplate(_docLogic.UserID, typeID);
            // Meeting templates and templates the user cannot use throw ActionTableException here,
            // before any item is created.
            if (ds != null)
                ValidateItemType(ds);


            if (_docLogic.AddNewItem(typeID,
            "NONE_FORMAT",
            false, // bool isSubItem,
            false, // bool isPlainText,
            out item,
            false))
            {
                // Field-table defaults are applied first so the row's own cell values, applied
                // next, override them.
                item.DocItem.Datasource = ApplyABFieldTablesToItem(defaultValues, item.DocItem.Datasource, ds, resolvedUsers);
                RowParseResults parseResults = ApplyValuesToItem(tableInfo, item.DocItem, row, ds, resolvedUsers, prevRow);
                // Reminders are worked out after the row values are applied because they depend on
                // the due date taken from the row.
                ApplyRemindersToItem(item.DocItem);

                // Update results
                int parseErrors = parseResults.GetParseErrorCount();
                conversionResult.ParseErrors += parseErrors;

                if (parseErrors >= 1)
                    conversionResult.RowsWithErrors++;

                // The cursor is reset because the steps above can move the selection away from the
                // subject cell.
                _docLogic.DocExtender.SetCursorPosition(bkPosition);

                item.InsertNewItemToDocument(false, SubjectCell.GetRange().Start,false);
                GenerateCommentsForParseErrors(parseResults);

                // Columns that failed to parse are excluded when values are written back, so the
                // user's original text stays next to its error comment.
                int[] columnsWithErrors = GetColumnsWithErrors(parseResults);
                
                //exit point for converting into action:
                {
                    CDocDataSet addedItemDs = item.Datasource;
                    ExitPointAfterRowConversion(row, 
                        _docLogic.DocExtender.DocVariableFacade.DocData.getUnderlyingDataSets(), ref addedItemDs);
                }
                
                // The item's values are written back into the row only after the after-conversion
                // exit point, so the cells show any changes it made.
                ApplyValuesFromItem(item.DocItem, SubjectCell, columnsWithErrors);


            }

            return conversionResult;
        }

        private List<ITableWrapper> GetABFieldTables(IRangeWrapper range)
        {

            SelraNia.Common.Logging.Log.ClientLog.Debug("Entering GetABFieldTables for table: " + 1);
            List<ITableWrapper> tables = new List<ITableWrapper>();

            try
            {
                //retrieve all tables before this action table
                for (int i = _docLogic.DocExtender.GetTableCount(), r = 0; r < i; r++)
                {
                    ITableWrapper currentTable = _docLogic.DocExtender.GetTable(r); //Existing table 
                    if (currentTable.GetRange() != null && currentTable.GetRange().Start == range.Start)
                        break; //we reached our Action table

                    if (IsABFieldTable(currentTable))
                    {
                        tables.Add(currentTable);
                        continue;
                    }
                    else if (IsActionTable(currentTable))
                    {
                        //another Action Table
                        tables.Clear(); //cleaing because it could be previous ab_field table 
                        //that we don't want to take defaults from. 
                    }

                }
                SelraNia.Common.Logging.Log.ClientLog.Debug("Exiting GetABFieldTables");
            }
            catch (Exception ex)
            {
                SelraNia.Common.Logging.Log.ClientLog.Error("GetABFieldTables failed!", ex);
            }

            return tables;
        }

        private Dictionary<string, string> GetDefaultValuesByABFieldTables(List<ITableWrapper> tables)
        {
            SelraNia.Common.Logging.Log.ClientLog.Debug("Entering GetDefaultValuesByABFieldTables");

            Dictionary<string, string> abFields = new Dictionary<string, string>();
          
            try
            {
                foreach (ITableWrapper table in tables)
                {
                    // The first row is made visible just long enough to read the bookmark name and
                    // is then hidden again.
                    table.GetRow(0).Hidden = false;
                    // The field name comes from cell (0,0) and the default value from cell (2,0).
                    string XMLbookmark = table.GetCell(0, 0).GetText();
                    table.GetRow(0).Hidden = true;
                    string defaultValue = table.GetCell(2, 0).GetText();

                    // A duplicate field name throws ArgumentException, and the catch below returns
                    // only the defaults collected before it.
                    abFields.Add(XMLbookmark, defaultValue);
                  }
                SelraNia.Common.Logging.Log.ClientLog.Debug("Exiting GetDefaultValuesByABFieldTables. fieldsName: " + string.Join(", ", abFields.Keys.ToArray()) + ". fieldsValue: " + string.Join(", ", abFields.Values.ToArray()));
            }
            catch (Exception ex)
            {
                SelraNia.Common.Logging.Log.ClientLog.Error("GetDefaultValuesByABFieldTables failed!", ex);
            }

            return abFields; 
        }

        private CDocDataSet ApplyABFieldTablesToItem(Dictionary<string, string> ABFieldTablesValues, CDocDataSet target, CTemplateDataset template, ResolvedUsers resolvedUsers)
        {
            SelraNia.Common.Logging.Log.ClientLog.Debug("Entering ApplyABFieldTablesToItem DocID: " + (target != null ? target.PrimaryDoc.DocID.ToString() : "null"));
            try
            {
                BookmarkHelper helper = BookmarkHelper.Instance;

                foreach (KeyValuePair<string, string> fieldSet in ABFieldTablesValues)
                {
                    // Each default is set on the item through the bookmark helper, which matches
                    // the field against the template by name.
                    helper.SetBookmarksValue(_docLogic.UserID, template, fieldSet.Key.ToString(), ref target, fieldSet.Value.ToString());
                }

            }
            catch (Exception ex)
            {
                SelraNia.Common.Logging.Log.ClientLog.Error("ApplyABFieldTablesToItem failed!", ex);
            }

            SelraNia.Common.Logging.Log.ClientLog.Debug("Exiting ApplyABFieldTablesToItem");
            return target;
        }

        /// <summary>
        /// Validates the item type to make sure it can be opened as an action table item.
        /// </summary>
        private void ValidateItemType(CTemplateDataset ds)
        {
            if (ds == null)
                throw new ArgumentNullException("ds");

            if (ds.Template[0].DocType == (int)DocTypeEnum.Meeting)
                throw new ActionTableException(String.Format(Shared.Resources.Messages.Errors.InvalidActionTableADType, ds.Template[0].Name));

            if (ds.Template[0].CanUse == false)
                throw new ActionTableException(String.Format(Shared.Resources.Messages.Errors.ErrorTemplateNoRight, ds.Template[0].Name));
        }

        private bool ExitPointBeforeRowConversion(IRowWrapper row, CDocDataSet[] data, ref long typeId, out bool cancel)
        {
            cancel = false;
            var caller = new RowConversionExitPointCaller(row, data, typeId);
            IExitPointResult<bool> result = caller.Execute(ClientProxy.Instance.DelegateAgentAPI.UserAccountId, _docLogic.UserID);

            // Only StopExecute cancels; a null result or any other status goes on with the type ID
            // returned by the exit point.
            if (result != null && result.Status == ExitPointStatus.Canceled)
            {
                cancel = true;
                return false;
            }

            // The exit point can change the template type used for the new item.
            typeId = caller.TypeID;
            return true;
        }

        private void ExitPointAfterRowConversion(IRowWrapper row, CDocDataSet[] data, ref CDocDataSet addedItem)
        {
            var caller = new RowConversionEndedExitPointCaller(row, data, addedItem);
            caller.Execute(ClientProxy.Instance.DelegateAgentAPI.UserAccountId, _docLogic.UserID);
        }

        /// <summary>
        /// Adds a new comment to the cell that failed parsing.
        /// </summary>
        /// <param name="parseResults">An instance of RowParseResults object containing parse results for the row cells.</param>
        private void GenerateCommentsForParseErrors(RowParseResults parseResults)
        {
            foreach (CellParseResult column in parseResults.Cells.Values)
            {
                if (!column.ParsedSuccessfully)
                {
                    IRangeWrapper cellRangeW = column.Cell.GetRange();
                    // Each failed cell gets its own comment holding that cell's error message.
                    ICommentWrapper comment = cellRangeW.AddComment(cellRangeW, column.ErrorMessage);
                    // This author value is how later passes find these comments and remove them;
                    // IsParseErrorComment matches on it exactly.
                    comment.Author = PARSE_ERROR_COMMENT_AUTHOR;
                    comment.ShowTip = true;
                    comment.Initial = "AB";
                }
            }
        }

        private int[] GetColumnsWithErrors(RowParseResults parseResults)
        {
            List<int> errorIndices = new List<int>();
            foreach (var cell in parseResults.Cells)
            {
                if (!cell.Value.ParsedSuccessfully)
                {
                    errorIndices.Add(cell.Key);
                }
            }
            return errorIndices.ToArray();
        }

        /// <summary>
        /// See "IsActionTable(ITableWrapper table)" member for more details.
        /// </summary>
        public bool IsActionTable(int position)
        {
            ICellWrapper dummy;
            return IsActionTable(position, out dummy);
        }

        public bool IsActionTable(int position, out ICellWrapper cell)
        {
            cell = CellLogic.GetFirstCellByPosition(_docLogic.DocExtender, position);
            if (cell != null)
            {
                try
                {
                    // A cell whose row has no table throws, and that case counts as not an action
                    // table.
                    return IsActionTable(cell.GetRow().GetTable());
                }
                catch (Exception)
                {
                    //Rows dont have tables attached
                    return false;
                }
            }
            return false;
        }

        /// <summary>
        /// See "IsActionTable(ITableWrapper table, out bool isCarryForward)" member for more details.
        /// </summary>
        public bool IsActionTable(ITableWrapper table)
        {
            bool dummy;
            return IsActionTable(table, out dummy);
        }

        /// <summary>
        /// Returns true if the specified table is an action table.
        /// </summary>
        /// <param name="table">The table to check.</param>
        /// <param name="isCarryForward">Outputs true if the table contains CARRYFORWARD bookmark, otherwise false.</param>
        /// <returns>True if an action table, otherwise false</returns>
        public bool IsActionTable(ITableWrapper table, out bool isCarryForward)
        {
            isCarryForward = false;

            if (table == null)
            {
                SelraNia.Common.Logging.Log.ClientLog.Error("IsActionTable recieved null table");
                return false;

            }

            using (Globals.HostApplication.SuspendedLayout()) //MAKE SURE NONE OF THIS FLASHES!
            {
                ICellWrapper cell = table.GetCell(0, 0);

                bool showResults = true;
                bool cellIsHidden = cell.Hidden;
                // The saved state is recorded because showing and hiding the hidden cell marks the
                // document as changed.
                bool originalDocSaveState = _docLogic.DocExtender.IsSaved;

                if (cellIsHidden)
                    cell.Hidden = false;

                SelraNia.Common.Logging.Log.ClientLog.Info("Cell hidden " + cellIsHidden + " text: " + cell.GetText());
                
                try
                {
                    IRangeWrapper cellRange = cell.GetRange();
                    // A cell with no words is not an action table and is left visible.
                    if (cellRange.WordCount == 0)
                    {
                        showResults = false;
                        return false;
                    }

                    if (!(String.IsNullOrEmpty(cellRange.GetWord(0).Text)))
                    {
                        // The marker word "ABTABLE" is matched without regard to case and
                        // surrounding spaces; CARRYFORWARD can appear anywhere in the cell.
                        if (cellRange.GetWord(0).Text.Trim().ToUpper() == "ABTABLE")
                        {
                            isCarryForward = cellRange.Text.ToUpper().Contains("CARRYFORWARD");
                            return true;
                        }
                    }
                    showResults = false;
                }
                finally
                {
                    // The cell is hidden again, and the saved flag restored, only when it was
                    // hidden before and the table matched; a non-matching table leaves the cell
                    // visible.
                    if (cellIsHidden & showResults)
                    {
                        cell.Hidden = true;
                        if (originalDocSaveState)
                            _docLogic.DocExtender.IsSaved = true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Returns true if the specified table is an ab_field table (its first cell starts with "[AB_").
        /// </summary>
        /// <param name="table">ab_field Word table.</param>
        private bool IsABFieldTable(ITableWrapper table)
        {
            if (table == null)
            {
                SelraNia.Common.Logging.Log.ClientLog.Error("IsABFieldTable recieved null table");
                return false;
            }

            using (Globals.HostApplication.SuspendedLayout()) //MAKE SURE NONE OF THIS FLASHES!
            {
                ICellWrapper cell = table.GetCell(0, 0);

                bool showResults = true;
                bool cellIsHidden = cell.Hidden;
                bool originalDocSaveState = _docLogic.DocExtender.IsSaved;

                if (cellIsHidden)
                    cell.Hidden = false;

                SelraNia.Common.Logging.Log.ClientLog.Info("Cell hidden " + cellIsHidden + " text: " + cell.GetText());

                try
                {
                    string txt = cell.GetText();
                    if (!(String.IsNullOrEmpty(txt)))
                    {
                        // Only a cell whose trimmed text begins with "[AB_" matches, without
                        // regard to case; the same text later in the cell does not.
                        if (txt.Trim().ToUpper().IndexOf("[AB_") == 0)
                            return true;
                    }
                    showResults = false;
                }
                finally
                {
                    // Hidden state and the saved flag are restored only for a matching table, as
                    // in IsActionTable.
                    if (cellIsHidden & showResults)
                    {
                        cell.Hidden = true;
                        if (originalDocSaveState)
                            _docLogic.DocExtender.IsSaved = true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Searches for a first action table in a document, and return its <see cref="ActionTableInfo"/> object.
        /// </summary>
        /// <param name="carryForwardOnly">Looks only for carryford action tables.</param>
        /// <returns>ActionTableinfo object associated with a founded action table, or <c>null</c>.</returns>
        public ActionTableInfo FindFirstActionTable(bool carryForwardOnly)
        {
            for (int tableIndex = 0; tableIndex <= _docLogic.DocExtender.GetTableCount() - 1; tableIndex++)
            {
                ITableWrapper table = _docLogic.DocExtender.GetTable(tableIndex);
                bool isCarryForward; //out param.
                if (IsActionTable(table, out isCarryForward))
                {
                    // When carryForwardOnly is false, the first action table of either kind is
                    // returned.
                    if (!carryForwardOnly || isCarryForward)
                        return new ActionTableInfo(table, _docLogic);
                }
            }
            return null;
        }

        /// <summary>
        /// Adds a new action table item for each existing meeting in the input parameter.
        /// </summary>
        /// <param name="cdocs">An array of existing meetings in fixed input order.</param>
        /// <param name="table">The target ITableWrapper object that represents an action table.</param>
        /// <returns>List of EditAreaLogic for the new action table items, or NULL.</returns>
        public List<EditAreaLogic> AddExistingItems(CDocDataSet[] cdocs, ITableWrapper table, int? rowIndex)
        {
            if (IsActionTable(table))
            {
                ActionTableInfo info = new ActionTableInfo(table, _docLogic);
                return AddExistingItems(cdocs, info, rowIndex);
            }

            return null;
        }

        public List<EditAreaLogic> AddExistingItems(CDocDataSet[] cdocs, ActionTableInfo tableInfo)
        {
            return AddExistingItems(cdocs, tableInfo, null);
        }
        
        
        /// <summary>
        /// Adds a new action table item for each existing meeting in the input parameter.
        /// </summary>
        /// <param name="cdocs">An array of existing meetings in fixed input order.</param>
        /// <param name="tableInfo">The target ActionTableInfo object that represents an action table.</param>
        /// <returns>List of EditAreaLogic for the new action table items.</returns>
        public List<EditAreaLogic> AddExistingItems(CDocDataSet[] cdocs, ActionTableInfo tableInfo, int? rowIndex)
        {
            if (cdocs == null)
                throw new ArgumentNullException("cdocs");

            List<EditAreaLogic> result = new List<EditAreaLogic>();
            // Rows 0 and 1 are headers, so searching for a free row starts at row 2.
            int startRow = 2; //Header rows occupy rows 0 and 1; 
            int addedItemCount = 0;

            // Shift rows index to last insert rows
            if (rowIndex.HasValue && rowIndex > startRow)
            {
                startRow = (int)rowIndex;
            }

            using (Globals.HostApplication.SuspendedLayout())
            {
                foreach (CDocDataSet cdoc in cdocs)
                {
                    if (cdoc != null)
                    {
                        try
                        {
                            IRowWrapper row = GetRowForAddedItem(tableInfo.Table, startRow);
                            ICellWrapper bookmarkCell = row.GetCell(0);
                            PrepareCellForAddedItem(bookmarkCell);
                            _docLogic.DocExtender.SetCursorPosition(bookmarkCell.GetRange().Start);
                            EditAreaLogic addedItem = _docLogic.AddExistingItem(cdoc, "NONE_FORMAT");
                            // A null result is still added to the list, so the list keeps the same
                            // order and length as the non-null input items.
                            result.Add(addedItem);
                            if (addedItem != null)
                            {
                                ApplyValuesFromItem(addedItem.DocItem, bookmarkCell);
                                // The next item's search starts below this row so the items keep
                                // their input order.
                                startRow = row.Index + 1;
                                addedItemCount++;
                            }
                        }
                        catch (Exception ex)
                        {
                            // A failure on one item is reported and the loop moves on to the
                            // remaining items.
                            UIExceptionHandler.HandleException(ex);
                        }
                    }

                }
                
            }
            return result;
        }

        private void PrepareCellForAddedItem(ICellWrapper cell)
        {
            cell.FitText = true;  // required in order to insert new text/bookmark in width cells and not only the first letter will be at the start od the line
        }

        /// <summary>
        /// Locates an existing empty row in the table that can be used for the newly added item.
        /// </summary>
        /// <param name="table">The action table to look for rows.</param>
        /// <param name="startIndex">The row to start looking from.</param>
        /// <returns>Returns a row that does not have an action item yet, otherwise creates a new row and returns it.</returns>
        public IRowWrapper GetRowForAddedItem(ITableWrapper table, int startIndex)
        {
            TableLogic tableLogic = new TableLogic(table);
            // An existing empty row at or after startIndex is reused before a new row is appended.
            IRowWrapper row = tableLogic.FindEmptyRow(true, startIndex);

            if (row == null)
                row = tableLogic.Table.AddRow();

            return row;
        }

        /// <summary>
        /// Locates an existing empty row in the table that can be used for the newly duplicated item.
        /// </summary>
        /// <param name="sourceRow">The row containing the item that is about to be duplicated.</param>
        public IRowWrapper GetRowForDuplicatedItem(IRowWrapper sourceRow)
        {
            // The search starts at the source row itself, which already holds an item, so the
            // first row found can only be at or below it.
            return GetRowForAddedItem(sourceRow.GetTable(), sourceRow.Index);
        }

        /// <summary>
        /// See <see cref="ApplyValuesFromItem(DocumentItem, ICellWrapper, int[])"/> for further
        /// information.
        /// </summary>
        public void ApplyValuesFromItem(DocumentItem item, ICellWrapper cell)
        {
            ApplyValuesFromItem(item, cell, null);
        }

        /// <summary>
        /// Applies the values of the properties from the DocumentItem to the row cells using the instance based ActionTableColumn.
        /// </summary>
        /// <param name="item">The DocumentItem containing the action table item data.</param>
        /// <param name="cell">Target cell that contains one of columns actions.</param>
        /// <param name="excludedColumns">Columns array that will be excluded from the process.</param>
        public void ApplyValuesFromItem(DocumentItem item, ICellWrapper cell, int[] excludedColumns)
        {
            if (item == null)
                throw new ArgumentNullException("item");

            if (cell == null)
                throw new ArgumentNullException("cell");

            if (excludedColumns == null)
                excludedColumns = new int[] { };

            IRowWrapper row = cell.GetRow();
            ActionTableInfo tableInfo = new ActionTableInfo(row.GetTable(), _docLogic);
            CDocDataSet ds = item.Datasource;
            CTemplateDataset template = ABClientAPI.TemplateManager.GetTemplate(_docLogic.UserID, ds.PrimaryDoc.CustomTemplateID);
            
            //start at the second column as the first is Subject
            for (int i = 0; i <= row.CellCount - 1; i++)
            {
                if (i != 0)
                {
                    if (Array.IndexOf(excludedColumns, i) >= 0)
                        continue;

                    if (tableInfo.IsColumnDefined(i))
                    {
                        ActionTableColumn column = tableInfo.Columns[i];
                        ICellWrapper currentCell = row.GetCell(i);

                        try
                        {
                            column.ApplyValueFromItem(ref ds, ref template, ref currentCell);
                        }
                        catch (Exception ex)
                        {
                            SelraNia.Common.Logging.Log.ClientLog.Error("Error applying value from item", ex);
                            // A failure shows the full exception text and moves on to the next
                            // column.
                            LocalizedMessageBox.Show(ex.ToString(), "", MessageBoxExButtons.OK, MessageBoxIcon.Error);
                        }
                    }
                }
            }
        }

        public bool ContainsStatusField(DocumentItem item, ICellWrapper cell)
        {
            if (cell == null)
                return false;

            IRowWrapper row = cell.GetRow();
            ActionTableInfo tableInfo = new ActionTableInfo(row.GetTable(), _docLogic);
            for (int i = 0; i <= row.CellCount - 1; i++)
            {
                if (tableInfo.IsColumnDefined(i))
                {
                    // The status column is recognised by its placeholder name, matched exactly and
                    // with case.
                    if (tableInfo.Columns[i].PlaceholderName == "xxxStatusxxx")
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Fills in the instance member fields of the action table document item with values from the cells.
        /// </summary>
        /// <param name="info">ActionTableInfo object that describes the action table.</param>
        /// <param name="item">Document item to apply the parsed values to.</param>
        /// <param name="row">Row containing the values to apply to the item.</param>
        /// <param name="template">Template object used to create the action table item.</param>
        private RowParseResults ApplyValuesToItem(ActionTableInfo info, DocumentItem item, IRowWrapper row, CTemplateDataset template, ResolvedUsers resolvedUsers, IRowWrapper prevRow)
        {
            RowParseResults results = new RowParseResults();
            results.CDoc = item.Datasource;

            //Create an content object and fill it with the data from the row cells.
            RowContent prevRowContent = null;
            if (prevRow != null)
            {
                RowParseResults dummyResults = new RowParseResults();
                // The previous row is parsed again only as a base for relative values, and its
                // errors are thrown away.
                prevRowContent = GetRowContent(info, prevRow, null, ref dummyResults);
            }

            RowContent rowContent = GetRowContent(info, row, prevRowContent, ref results);

         
            var userSettings = ClientProxy.Instance.DelegateAgentAPI.GetUserSettings(_docLogic.UserID, false);
            // SubjectMaxChars below 1 counts as unset and falls back to 255; a setting of 0 or -5
            // gives a limit of 255.
            int subjectLengthLimit = userSettings.SubjectMaxChars < 1 ? 255 : userSettings.SubjectMaxChars;
            if (rowContent.Subject != null && rowContent.Subject.Length > subjectLengthLimit)
            {
                string textToDisplay = SelraNia.Shared.Resources.Enums.ValidationError.ResourceManager.GetString("SubjectLengthTooLong");
                if (MessageBox.Show(SelraNia.Shared.Resources.Enums.ValidationError.ResourceManager.GetString("PromptCopyToDescriptionPrefix") + subjectLengthLimit
                        + SelraNia.Shared.Resources.Enums.ValidationError.ResourceManager.GetString("PromptCopyToDescriptionSuffix")
                        , textToDisplay, MessageBoxButtons.OKCancel) == DialogResult.OK)
                {
                    var subject = rowContent.Subject;
                    // The cut never exceeds 255 characters, even when the configured limit is
                    // larger, because Math.Min caps it at 255.
                    string newSubject = rowContent.Subject.Substring(0, Math.Min(subjectLengthLimit, 255));
                    // The subject is trimmed back to the last space so no word is split; "Review
                    // budget draft" cut to 15 characters becomes "Review budget d" and then
                    // "Review budget".
                    var lastIndex = newSubject.LastIndexOf(" ");
                    // When there is no space, or the only space is at index 0, the whole cut text
                    // is kept instead of trimming to nothing.
                    if (lastIndex < 1) lastIndex = newSubject.Length;
                    rowContent.Subject = newSubject.Substring(0, lastIndex);

                    // The full untrimmed subject is placed before any existing description, so no
                    // text from the subject cell is lost when the subject is shortened.
                    if (rowContent.DescriptionHtml != null)
                        rowContent.DescriptionHtml = subject + " " + rowContent.DescriptionHtml;
                    else
                        rowContent.DescriptionHtml = subject;

                    try
                    {
                        item.Datasource.PrimaryDoc.DescriptionHTML = rowContent.DescriptionHtml;
                    }
                    catch (Exception ex)
                    {
                        _Log.Error("ApplyValuesToItem: Error inserting new description to CDoc", ex);
                    }
                }
                else
                {
                    // When the user declines, the subject stays too long and is reported as a
                    // parse error on the built-in Subject column, not a custom field named
                    // Subject.
                    try
                    {
                        var results2 =
                            (from c in info.Columns
                             where c.Value.FieldName == "Subject"
                              && c.Value.IsCustomField == false
                             select c.Value.Index).ToList();
                        // A Subject column is not always present, and the entry for it is only
                        // indexed when the lookup found one.
                        if (results2.Count > 0)
                            results.Cells[results2[0]].SetErrorMessage(SelraNia.Shared.Resources.Enums.ValidationError.ResourceManager.GetString("SubjectLengthTooLong") + ". ");
                        
                    }
                    catch (Exception ex)
                    {
                        _Log.Error("ApplyValuesToItem: Failed Setting Error message to results", ex);
                    }
                }
               
            }

            // Due date inherits the start date value when it is not set.
            if (!rowContent.DueDate.HasValue)
                rowContent.DueDate = rowContent.StartDate;

            //Now start at the second column as the first is Subject and that's handled above
            for (int i = 0; i <= row.CellCount - 1; i++)
            {
                if (i != 0)
                {
                    
                    if (info.IsColumnDefined(i))
                    {
                        ActionTableColumn column = info.Columns[i];
                        CDocDataSet ds = item.Datasource;

                        // Every defined column beyond the first was registered in results.Cells by
                        // GetRowContent; a missing entry means the two loops no longer agree on
                        // which columns to visit.
                        if (!results.Cells.ContainsKey(i))
                        {
                            throw new Exception(String.Format("Could not find a CellParseResult instance for column #{0} ({1}) in results.Cells dictionary.", i, column.FieldName));
                        }

                        CellParseResult cell = results.Cells[i];

                        // Cells that already failed to parse are skipped so the item does not get
                        // a partial or default value from them.
                        if (cell.ParsedSuccessfully)
                        {
                            try
                            {
                                string extraErrMSg = string.Empty;
                                column.ApplyValueToItem(rowContent, ref ds, template, resolvedUsers);
                                // A true result from VerifyValues means the value failed
                                // verification, and the cell is marked failed with the extra
                                // message.
                                if (column.VerifyValues(ref ds, out extraErrMSg))
                                    cell.SetErrorMessage(extraErrMSg);
                            }
                            catch (Exception ex)
                            {
                                cell.SetException(ex);
                            }
                        }
                    }
                }
            }


            // The dirty flag is cleared after all values are set so the values filled in from the
            // row are not treated as pending user edits.
            item.Datasource.ClearDirtyProperty();
            
            return results;
        }

        private void ApplyRemindersToItem(DocumentItem item)
        {
            DateTime initiatorReminderDate = GetDefaultReminderDate(_docLogic.UserID, item.Datasource.PrimaryDoc.DueDate, DefaultReminderType.ReminderSelfTasksFromMeHours);
            // A reminder is only written when a date was calculated, so any value already on the
            // item is kept otherwise.
            if (initiatorReminderDate != DateTime.MinValue)
                item.Datasource.PrimaryDoc.InitiatorReminder = initiatorReminderDate;

            DateTime userReminderDate = GetDefaultReminderDate(_docLogic.UserID, item.Datasource.PrimaryDoc.DueDate, DefaultReminderType.ReminderRecipientHours);
            if (userReminderDate != DateTime.MinValue)
                item.Datasource.PrimaryDoc.UserReminder = userReminderDate;
        }

        /// <summary>
        /// Calculates the specified reminder (either UserReminder or InitiatorReminder) based on the SelraNia reminder settings.
        /// </summary>
        /// <param name="userID">The UserID used to load CSettingsDataset</param>
        /// <param name="dueDate">The base-date from which the date is calculated (based on the number of hours back defined in the CSettingsDataset).</param>
        /// <param name="defaultReminderType">Pass DefaultReminderType.InitiatorReminder to get the initiator's reminder date, pass DefaultReminderType.UserReminder to get the reminder date for other users.</param>
        /// <returns>Returns the date for InitiatorReminder or UserReminder depending on the defaultReminderType parameter. Returns DateTime.MinValue if the dueDate parameter is DateTime.MinValue</returns>
        public DateTime GetDefaultReminderDate(long userID, DateTime dueDate, DefaultReminderType defaultReminderType)
        {
            // MinValue stands for no due date, and callers take a MinValue result to mean no
            // reminder should be set.
            if (dueDate == DateTime.MinValue)
                return DateTime.MinValue;

            // The settings are loaded once for each instance and reused for all later reminders,
            // even when a different userID is passed.
            if (userSettings == null)
                userSettings = ClientProxy.Instance.DelegateAgentAPI.GetUserSettings(userID, false);

            if (userSettings != null && userSettings.UserDetails.Rows.Count > 0)
            {
                // The reminder column is read by the enum member's name, so each
                // DefaultReminderType name must match a column in Documents.
                object o = userSettings.Documents[0][defaultReminderType.ToString()];
                if (o != DBNull.Value)
                {
                    // The setting is a number of hours before the due date, and 0 means no
                    // reminder.
                    int hoursBack = Convert.ToInt32(o.ToString());
                    if (hoursBack != 0)
                    {
                        DateTime result = dueDate.Subtract(new TimeSpan(hoursBack, 0, 0));
                        // The time part is always set to noon; a due date of 10 March 09:00 with
                        // 36 hours back gives 8 March 21:00, stored as 8 March 12:00.
                        return new DateTime(result.Year, result.Month, result.Day, 12, 0, 0, 0);
                    }

                }
            }

            return DateTime.MinValue;
        }

        /// <summary>
        /// Loads RowContent object with cell data.
        /// </summary>
        /// <param name="info">ActionTableInfo object that describes the action table.</param>
        /// <param name="row">ActionTable row to get data from.</param>
        /// <param name="results">A variable that contains the results of the conversion.</param>
        /// <returns>The instance of RowContent object containing the data from the row cells.</returns>
        private RowContent GetRowContent(ActionTableInfo info, IRowWrapper row, RowContent prevRow, ref RowParseResults results)
        {
            RowContent result = new RowContent();

            //Start at the second column as the first is Subject
            for (int i = 0; i <= row.CellCount - 1; i++)
            {
                if (i != 0)
                {
                    if (info.IsColumnDefined(i))
                    {
                        ActionTableColumn column = info.Columns[i];
                        ICellWrapper cell = row.GetCell(i);

                        CellParseResult parseResult = new CellParseResult(column, cell);
                        results.Cells.Add(i, parseResult);

                        try
                        {
                            column.FillRowContent(ref result, ref cell, prevRow);

                        }
                        catch (Exception ex)
                        {
                            parseResult.SetException(ex);
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Checks if an instance of an action table item exists for the specified action table row.
        /// </summary>
        /// <param name="row">Row of the action table to check for an action table item.</param>
        /// <returns>True if an instance of an action table item exits, otherwise false.</returns>
        public bool ActionItemExists(IRowWrapper row)
        {
            if (row == null)
                throw new ArgumentNullException("row");

            ICellWrapper cell = row.GetCell(0);
            for (int i = 0; i <= cell.GetRange().BookmarkCount - 1; i++)
            {
                var bookmark = cell.GetRange().GetBookmark(i);
                if (_docLogic.DocExtender.IsSelraNiaBookmark(bookmark.Name))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Checks if the current document contains action tables that have not been converted 
        /// (i.e. rows in the action table that do not have a corresponding item from a template).
        /// </summary>
        /// <returns>True if in a document there's an action table that was not converted yet, otherwise false.</returns>
        public bool DocHasUnconvertedRows()
        {
            for (int tableIndex = 0; tableIndex <= _docLogic.DocExtender.GetTableCount() - 1; tableIndex++)
            {
                ITableWrapper table = _docLogic.DocExtender.GetTable(tableIndex);
                if (IsActionTable(table))
                {
                    // Rows that hold no item and are not empty count as unconverted; empty rows
                    // are ignored.
                    for (int rowIndex = 0; rowIndex <= table.RowCount - 1; rowIndex++)
                    {
                        if (!IsHeaderRow(rowIndex))
                        {
                            IRowWrapper row = table.GetRow(rowIndex);
                            if (!ActionItemExists(row) && !new RowLogic(row).IsRowEmpty(true))
                                return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Checks if the current document contains action tables that have been converted but returned parse errors during the conversion.
        /// </summary>
        /// <returns>True if any action table row has failed the conversion to an action table prior to this check, otherwise false.</returns>
        public bool DocHasParseErrors()
        {
            for (int commentIndex = 0; commentIndex <= _docLogic.DocExtender.GetCommentCount() - 1; commentIndex++)
            {
                ICommentWrapper comment = _docLogic.DocExtender.GetComment(commentIndex);
                if (IsParseErrorComment(comment))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Delete parse error comment created during parsing attempt.
        /// </summary> 
        private void DeleteParseErrorComments(IRowWrapper row)
        {
            IRangeWrapper rowRange = row.GetRange();
            // Comments are deleted from last to first so deleting one does not shift the indexes
            // still to be visited.
            for (int i = rowRange.GetCommentCount() - 1; i >= 0; i--)
            {
                ICommentWrapper comment = rowRange.GetComment(i);
                if (IsParseErrorComment(comment))
                {
                    comment.Delete();
                }
            }
        }

        /// <summary>
        /// Identifies if the comment object is a parse error comment object.
        /// </summary>
        /// <param name="comment">Comment to check.</param>
        /// <returns>Returns true is comment is parse error comment created by this module or false.</returns>
        private bool IsParseErrorComment(ICommentWrapper comment)
        {
            if (comment.Author == PARSE_ERROR_COMMENT_AUTHOR)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Handles the deletion of an item: informs the user when sub tasks must be removed manually
        /// and removes the parse error comments of the affected action table row.
        /// </summary>
        /// <param name="sender">Object to invoke this method.</param>
        /// <param name="args">Delete arguments.</param>
        public void ItemDeletedHandler(object sender, SelraNia.Client.Common.EventArgs<int> args)
        {
            int docIndexDeleted = args.Argument;

            if (docIndexDeleted >= 0)
            {

                ICellWrapper cell;
                // The message appears only for items after the first in a serial flow whose data
                // has more than one parent row.
                if (docIndexDeleted > 0 && _docLogic.DocData.GetMainItem().Datasource.FlowType == FlowType.LinearProgress)
                {
                    EditAreaLogic editArea = sender as EditAreaLogic;
                    if (editArea != null)
                    {
                        CDocDataSet ds = _docLogic.DocData.GetItemByRef(editArea.DocItem.ItemGuid).Datasource;
                        if (ds != null && ds.DocParents.Rows.Count > 1)
                        {
                            LocalizedMessageBox.Show(SelraNia.Shared.Resources.Messages.Information.RemoveSubTaskManually, "",
                               MessageBoxExButtons.OK, System.Windows.Forms.MessageBoxIcon.Information,
                               MessageBoxDefaultButton.Button1);
                        }
                    }
                }

                // The deleted index is used as a document position to find the row whose error
                // comments are removed.
                if (IsActionTable(args.Argument, out cell))
                {
                    IRowWrapper row = cell.GetRow();
                    DeleteParseErrorComments(row);
                }
            }
        }

        /// <summary>
        /// Checks whether the current selection is located in a user column of an action table.
        /// </summary>
        /// <param name="cell">Cell.</param>
        /// <returns>true/false.</returns>
        public bool IsInUserColumn(out ICellWrapper cell)
        {
            int position = _docLogic.DocExtender.GetSelectionStartPosition();
            cell = CellLogic.GetFirstCellByPosition(_docLogic.DocExtender, position);

            if (cell != null)
            {
                IRowWrapper row = cell.GetRow();
                if (!IsActionTable(row.GetTable()))
                    return false;
                ActionTableInfo info = new ActionTableInfo(row.GetTable(), _docLogic);
                if (!info.IsColumnDefined(cell.ColumnIndex - 1))
                    return false;
                // ColumnIndex is treated as 1-based here while Columns keys are 0-based.
                string columnName = info.Columns[cell.ColumnIndex - 1].PlaceholderName;
                switch (columnName.ToLower())
                {
                    case "xxxtoxxx":
                    case "xxxccxxx":
                    case "xxxfromxxx":
                    case "[ab_from]":
                    case "[ab_to]":
                    case "[ab_cc]":
                        return true;
                    default:
                        if (info.Columns[cell.ColumnIndex - 1].IsCustomField)
                        {
                            CTemplateDataset.FieldsRow rowField = null;
                            try
                            {
                                long sourceTypeId = info.TypeID;

                                bool cancel;
                                // A stop from the exit point means the column is not treated as a
                                // user column.
                                if (!ExitPointBeforeRowConversion(row, _docLogic.DocExtender.DocVariableFacade.DocData.getUnderlyingDataSets(), ref sourceTypeId, out cancel))
                                    return false;

                                CTemplateDataset ds = ABClientAPI.TemplateManager.GetTemplate(_docLogic.UserID, sourceTypeId);

                                foreach (var field in ds.Fields)
                                {
                                    // Placeholders that begin with "[ab_" match fields by FieldID,
                                    // and other placeholders match by field Name.
                                    if ((columnName.ToLower().StartsWith(@"[ab_") ? field.FieldID.ToString() : field.Name) == info.Columns[cell.ColumnIndex - 1].FieldName)
                                    {
                                        rowField = field;
                                        break;
                                    }
                                }
                            }
                            catch (Exception)
                            {
                            }

                            // A template lookup that fails, or finds no matching field, means the
                            // column is not a user column.
                            if (rowField == null)
                                return false;

                            switch (rowField.FieldDataType)
                            {
                                case FieldDataTypeEnum.USER:
                                    return true;

                            }

                        }
                        return false;
                }
            }

            return false;
        }

        /// <summary>
        /// Determines if the row is a header row (assumes that the SelraNia table design has 2 header rows).
        /// </summary>
        public bool IsHeaderRow(IRowWrapper row)
        {
            return IsHeaderRow(row.Index);
        }

        public bool IsHeaderRow(int rowIndex)
        {
            // Only the first two rows count as headers, no matter what the table contains.
            return rowIndex <= 1;
        }
    }
}
