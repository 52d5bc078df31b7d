/*
 * Links an Excel workbook to the item service. Sheet events in Excel are routed through this
 * class, and each item row keeps its stored item as JSON in column 1 of the "Data" sheet; edits
 * flag that JSON as dirty. UpdateRow sends a row to the server through SelraNiaLogic when its line
 * object reports NeedToSync, then writes back the server id, status and any message. Per-file
 * state lives in ExcelFileInfo objects cached under the key ExcelFileInfo.GetKey returns, and
 * lookup choices come from workbook names such as "Field12JSON" or "Field12Table". User pickers,
 * the multi-lookup dialog and template defaults write cells while the static IsChangeEventOff flag
 * or Application.EnableEvents is off, so those writes skip the change handler. InitAB must run
 * before most operations, because it registers the events and creates selraNiaLogic.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading;
using SelraNia.Common;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.Entities;
using SelraNia.Common.Excel;
using SelraNia.Common.Logging;
using SelraNia.Client.API;
using SelraNia.Client.Common.Interfaces.ClientProxy;
using SelraNia.Client.Logic.Helpers;
using SelraNia.Client.Process.Proxy;
using SelraNia.Client.UI;
using SelraNia.Client.UI.MessageBoxExLib;
using SelraNia.Client.View;
using SelraNia.Client.View.Document;
using SelraNia.Office.Excel.Logic.Entities;
using SelraNia.Shared.Resources;
using NetOffice;
using NetOffice.ExcelApi;
using NetOffice.ExcelApi.Enums;
using NetOffice.OfficeApi;
using Application = NetOffice.ExcelApi.Application;
using DataTable = System.Data.DataTable;
using Enums = System.Enum;
using Worksheet = NetOffice.ExcelApi.Worksheet;
using LookupValue = SelraNia.Office.Excel.Logic.Entities.LookupValue;

namespace SelraNia.Office.Excel.Logic
{
    /// <summary>
    /// One instance wraps one Excel Application, but several members are static and shared by every
    /// instance: IsChangeEventOff, _Log, isInitialized and resolvedUsers. Because of the static
    /// isInitialized flag, a second instance never subscribes its own application's events, and
    /// each constructor call replaces the shared _Log.
    /// </summary>
    public class SelraNiaExcelLogic
    {
        /// <summary>
        /// Per-file state, keyed by the string the ExcelFileInfo getter computes. Within this class
        /// an entry is removed only in OnSaveFile, when an "automation" entry is moved to its real
        /// key.
        /// </summary>
        private Dictionary<string, ExcelFileInfo> ABExcelFileInfoDic = new Dictionary<string, ExcelFileInfo>();
        /// <summary>
        /// Sentinel text placed in column 1 of rows that must not be edited. GetItem reports such
        /// rows as invalid, and OpenGAL refuses to open a picker for them.
        /// </summary>
        private const string NOT_FOR_EDIT = "NotForEdit";
        /// <summary>
        /// Checked at the top of the sheet change handler. Code that writes cells sets it to true
        /// just before the write and back to false just after, so the write is not treated as a
        /// user edit. Being static, it is shared by all instances.
        /// </summary>
        public static bool IsChangeEventOff { get; set; }
        /// <summary>
        /// Not cached: each read goes through the ExcelFileInfo getter, so it follows whichever
        /// file's entry that getter resolves to at the moment.
        /// </summary>
        public Worksheet ExcelActiveSheet { get { return ExcelFileInfo.ExcelActiveSheet; } }

        private Worksheet _DataSheet;

        /// <summary>
        /// Cached "Data" worksheet of the current application. The cache belongs to this instance,
        /// not to a file key, so it keeps pointing at the first sheet it found for as long as the
        /// probe below succeeds.
        /// </summary>
        public Worksheet DataSheet
        {
            get
            {
                if (_DataSheet == null)
                {
                    // This first lookup is outside any try, so a workbook with no sheet named
                    // "Data" raises here, to the caller of the property.
                    _DataSheet = (Worksheet)excelApp.Sheets["Data"];
                }
                try
                {
                    // Reads a property only as a probe: if the cached COM wrapper can no longer be
                    // used, this access throws, and the catch fetches the sheet again by name.
                    var rangeTEst = _DataSheet.Application;

                }
                catch (Exception e)
                {
                    Log.ClientLog.Error("Error in getting datasheet - initializing", e);
                    _DataSheet = (Worksheet)excelApp.Sheets["Data"];
                }
                return _DataSheet;
            }
        }
        /// <summary>
        /// Cache from lower-case user name to id and name. The first entry added for a name is
        /// kept. It is filled by picker results, id lookups, template user defaults and
        /// AddResolvedUser, and read by GetIDValues to turn names typed in cells back into ids.
        /// </summary>
        static Dictionary<string, IDValue> resolvedUsers = new Dictionary<string, IDValue>();
        /// <summary>
        /// Adds a user only when the lower-cased name is not cached yet, so an existing id for the
        /// same name is never overwritten. Example: after (12, "Ann"), a call with (40, "ANN")
        /// changes nothing.
        /// </summary>
        internal static void AddResolvedUser(long userID,string userName)
        {
            if (!resolvedUsers.ContainsKey(userName.ToLower()))
            {
                IDValue usr = new IDValue();
                usr.ID = userID;
                usr.Value = userName;
                resolvedUsers.Add(userName.ToLower(), usr);

            }
        }
        private Worksheet _InfoSheet;

        /// <summary>
        /// Cached "Info" worksheet, or null when the workbook has none. A null result is not
        /// cached, so every later read tries the lookup again.
        /// </summary>
        public Worksheet InfoSheet
        {
            get
            {
                if (_InfoSheet == null)
                {
                    try
                    {
                        // Indexing Sheets by a name that does not exist throws. The catch turns
                        // that into null, and InitAB passes that on to the SelraNiaLogic
                        // constructor as false.
                        _InfoSheet = (Worksheet)excelApp.Sheets["Info"];
                    }
                    catch (Exception)
                    {
                        _Log.Debug("Error in getting Info Sheet");
                        _InfoSheet = null;
                    }
                }
                return _InfoSheet;
            }
        }
        /// <summary>
        /// Null until InitAB has created selraNiaLogic; after that it passes through whatever
        /// SelraNiaLogic reports.
        /// </summary>
        public Boolean? CanExcel
        {
            get
            {
                return selraNiaLogic == null ? null : selraNiaLogic.CanExcel;
            }
        }
        /// <summary>
        /// Culture used to look up every localized string in this class. If the user's default
        /// culture is not available yet, the thread's current UI culture is returned instead, and
        /// that fallback is logged on each read.
        /// </summary>
        public CultureInfo UserDefaultLanguageCulture
        {
            get
            {
                if (selraNiaLogic != null && selraNiaLogic._userDefaultLanguageCulture != null)
                {
                    return selraNiaLogic._userDefaultLanguageCulture;
                }
                _Log.Info("Failed getting user default language culture, setting culture to " + Thread.CurrentThread.CurrentUICulture.Name);
                return Thread.CurrentThread.CurrentUICulture;
            }
        }

        /// <summary>
        /// Gate for features that need a live client: InfluencingFieldLookup does nothing without
        /// it, and the hyperlink handler uses it to decide which user number to put in the link.
        /// </summary>
        public bool IsIpcOpen
        {
            get
            {
                bool result = false;

                // All three conditions must hold; a zero account id means the user was never
                // resolved.
                if (selraNiaLogic != null
                    && selraNiaLogic.UserAccountId != 0
                    && ConnectionHelper.IsClientConnected())
                {
                    return true;
                }

                return result;
            }
        }

        /// <summary>
        /// True only when both the account id and the report's delegate id are non-zero and differ.
        /// Example: account 10 with delegate 25 gives true; delegate 0 or delegate 10 gives false.
        /// It reads ExcelFileInfo.ReportInfo whenever selraNiaLogic exists.
        /// </summary>
        public bool DelegateInUse
        {
            get
            {
                if (selraNiaLogic != null
                    && selraNiaLogic.UserAccountId != ExcelFileInfo.ReportInfo.DelegateID
                    && selraNiaLogic.UserAccountId != 0
                    && ExcelFileInfo.ReportInfo.DelegateID != 0)
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Gate for the change handler: sheet edits in workbooks that ExcelFileInfo does not
        /// recognise are ignored entirely.
        /// </summary>
        public Boolean IsABDoc
        {
            get
            { return ExcelFileInfo != null && ExcelFileInfo.IsABDoc(); }
        }
        public Application excelApp;
        /// <summary>
        /// Finds or lazily creates the state for the current file. When GetKey returns an empty
        /// key, the fallback key is "automation" if the host process was started with the
        /// /automation switch, and "NewFile" otherwise. As a result, every file without a key
        /// shares the single "NewFile" entry.
        /// </summary>
        public ExcelFileInfo ExcelFileInfo
        {
            get
            {
                string Key = ExcelFileInfo.GetKey(excelApp);
                if (string.IsNullOrEmpty(Key))
                {
                    if (Environment.CommandLine.Contains("/automation"))
                    {
                        Key = "automation";
                    }
                    else
                    {
                        Key = "NewFile";
                    }
                }
                if (!ABExcelFileInfoDic.ContainsKey(Key))
                {
                    // The new entry is built from the application object, not from a workbook, and
                    // is stored under the computed key, so later reads with the same key return
                    // this same instance.
                    ExcelFileInfo info = new ExcelFileInfo(excelApp);
                    
                    ABExcelFileInfoDic.Add(Key,info);
                }
                return ABExcelFileInfoDic[Key];
            }
        }
        /// <summary>
        /// Null until InitAB runs. Most members that use it, such as UpdateRow, OpenMultiLookup and
        /// ChooseDelegate, assume InitAB has already been called.
        /// </summary>
        public SelraNiaLogic selraNiaLogic;
        private static LogWrapper _Log;
        /// <summary>
        /// Static, so event registration happens once per process, whichever instance calls InitAB
        /// first.
        /// </summary>
        private static bool isInitialized = false;

        /// <summary>
        /// Only stores the application and replaces the shared logger; events are not hooked here
        /// but in InitAB, through registerEvents.
        /// </summary>
        public SelraNiaExcelLogic(Application _excelApplication)
        {
            _Log = new LogWrapper();
            this.excelApp = _excelApplication;
        }

        #region Initalize AB & Excel

        /// <summary>
        /// Subscribes four application-level events (selection change, sheet change, follow
        /// hyperlink and before double-click) once per process. A second call, from any instance,
        /// does nothing.
        /// </summary>
        private void registerEvents()
        {
            if (!isInitialized)
            {
                isInitialized = true;
                excelApp.SheetSelectionChangeEvent += new Application_SheetSelectionChangeEventHandler(excelApp_SheetSelectionChangeEvent);

                excelApp.SheetChangeEvent += new Application_SheetChangeEventHandler(_excelApplication_SheetChangeEvent);
                excelApp.SheetFollowHyperlinkEvent += new Application_SheetFollowHyperlinkEventHandler(excelApp_SheetFollowHyperlinkEvent);
                excelApp.SheetBeforeDoubleClickEvent += new Application_SheetBeforeDoubleClickEventHandler(excelApp_SheetBeforeDoubleClickEvent);

                Log.ClientLog.Info("Excel events registered succesfully");
            }
        }
        /// <summary>
        /// Text of the most recently selected cell. The date check in IsEditProtectedCells uses it
        /// to undo an invalid date, and clears it after that one use.
        /// </summary>
        string OldValue;
        void excelApp_SheetSelectionChangeEvent(Object Sh, Range Target)
        {
            // The displayed text is remembered on each selection so an invalid date typed
            // afterwards can be put back.
            OldValue = Target.Text.ToString();
        }
        /// <summary>
        /// Runs before Excel starts in-cell editing. The result left in Cancel decides whether
        /// Excel opens the cell for typing.
        /// </summary>
        void excelApp_SheetBeforeDoubleClickEvent(object Sh, Range Target, ref bool Cancel)
        {
            Worksheet excelSheet = (Worksheet)Sh;
            // Excel's in-cell edit is cancelled up front; IsEditProtectedCells sets Cancel back to
            // false only for columns that allow direct typing, such as dates and item ids, or on
            // error.
            Cancel = true;
            IsEditProtectedCells(excelSheet, Target, ref Cancel);


        }

        /// <summary>
        /// Shared by the double-click handler and the sheet change handler. It picks an action from
        /// the data type of the column's row-1 header in ReportInfo.ColumnsDic: user-list picker,
        /// multi-lookup dialog, template defaults, date check, or item id. IsAfterEvent is true
        /// after a committed change, and then the resulting Cancel means "do not mark the row
        /// dirty".
        /// </summary>
        private void IsEditProtectedCells(Worksheet sheet, Range Target, ref bool Cancel, bool IsAfterEvent = false)
        {
            try
            {
                // Events are off while the target is selected so the selection event does not
                // overwrite OldValue with the cell being edited; the original selection is
                // restored at the end when showEditCell is still true.
                excelApp.EnableEvents = false;
                bool showEditCell = true;
                // The current selection is saved before Target is selected, so it can be restored
                // at the end when showEditCell stays true.
                Range selectedRange = (Range)excelApp.Selection;

                Target.Select();

                excelApp.EnableEvents = true;

                // Row 1 holds the column key: a numeric field id for custom fields, or a system
                // name such as "TO", "CC" or "TemplateName". The key is looked up in ColumnsDic.
                var columnName = sheet.Cells[1, Target.Column].Text.ToString();

                if (ExcelFileInfo.ReportInfo != null && ExcelFileInfo.ReportInfo.ColumnsDic.ContainsKey(columnName))
                {
                    // The type checks below are separate ifs, not else-ifs, but a column has a
                    // single DataType, so at most one of them runs. The TemplateName check further
                    // down is independent of the data type.
                    int DataType = ExcelFileInfo.ReportInfo.ColumnsDic[columnName].DataType;
                    if (DataType == (int)ExcelFieldType.DataTypeUserListJson)
                    {
                        // forceOpen is true on double-click and false after a change. When the
                        // picker returns false, the handler cancels and the original selection is
                        // not restored.
                        showEditCell = OpenGAL(!IsAfterEvent, Target);
                        if (!showEditCell)
                        {
                            Cancel = true;
                        }
                    }
                    if (DataType == (int)ExcelFieldType.DataTypeMultiLookup)
                    {
                        // Before the edit (double-click), the multi-lookup dialog replaces typing,
                        // so Cancel is true. After a change event it is false, so the row is still
                        // marked dirty.
                        Cancel = !IsAfterEvent;
                        showEditCell = OpenMultiLookup();
                    }
                    // Single lookups refresh template defaults both on double-click and after a
                    // change, using the cell's current raw value, or "" when the cell is empty.
                    if (DataType == (int)ExcelFieldType.DataTypeSingleLookup)
                    {
                        string text = Target.Value2 == null ? "" : Target.Value2.ToString();
                        // A FieldID of zero or less has no template defaults to look up, so the
                        // call is skipped.
                        if (ExcelFileInfo.ReportInfo.ColumnsDic[columnName].FieldID > 0)
                        {
                            InfluencingFieldLookup(ExcelFileInfo.ReportInfo.ColumnsDic[columnName].FieldID, text, Target.Row, DataType);
                        }
                    }
                    // Float fields drive template defaults only after a committed change with a
                    // value, never on double-click.
                    if (DataType == (int)ExcelFieldType.DataTypeFloat && ExcelFileInfo.ReportInfo.ColumnsDic[columnName].FieldID > 0 && IsAfterEvent && Target.Value2 != null)
                    {
                        InfluencingFieldLookup(ExcelFileInfo.ReportInfo.ColumnsDic[columnName].FieldID, Target.Value2.ToString(), Target.Row, DataType);
                    }

                    if (DataType == (int)ExcelFieldType.DataTypeDate)
                    {
                        // The displayed text is checked rather than the stored value. An empty
                        // cell is accepted, and GetDateOrDateTime returning DateTime.MinValue is
                        // the signal that the text could not be read as a date.
                        string date = Target.Text.ToString();
                        if (!string.IsNullOrEmpty(date) && ExcelItemLineToSync.GetDateOrDateTime(date, ExcelFileInfo.ReportInfo.UseDateTime) == DateTime.MinValue)
                        {
                            showEditCell = false;
                            LocalizedMessageBox.Show("Date is not valid", "", MessageBoxExButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                            
                            // The old text is restored only once; OldValue is cleared so a second
                            // invalid entry without reselecting leaves the cell as typed.
                            if (OldValue != null)
                            {
                                excelApp.EnableEvents = false;
                                Target.Value = OldValue;
                                OldValue = null;
                                excelApp.EnableEvents = true;
                            }
                        }
                        // Dates are always editable in place. After a change this also lets the
                        // caller mark the row dirty, even when an invalid date was just reverted.
                        Cancel = false;
                    }

                    // Item id cells open for typing on double-click, and the original selection is
                    // not restored, so the id cell stays selected.
                    if (DataType == (int)ExcelFieldType.DataTypeItemId)
                    {
                        showEditCell = false;
                        Cancel = false;
                    }
                }

                // Runs for both double-click and change, whether or not ReportInfo lists the
                // column.
                if (columnName == "TemplateName")
                {
                    HandleTemplateNameChange();
                }
                // When showEditCell is false (picker cancelled, invalid date, or item id column),
                // Target stays selected instead of returning to the earlier selection.
                if (showEditCell)
                {
                    selectedRange.Select();

                }
            }
            catch (Exception Ex)
            {
                // Any failure falls back to Excel's normal behaviour: the cell can be edited, and
                // after a change the row is still marked dirty.
                _Log.Error("IsEditProtectedCells", Ex);
                Cancel = false;
            }
            finally
            {
                // Runs even on error, so a failure between the two toggles above cannot leave
                // Excel with events switched off.
                excelApp.EnableEvents = true;
            }
        }

        /// <summary>
        /// Keeps the TemplateName cell in line with the stored item. The caller has just selected
        /// Target, so the active cell is the edited cell. Failures, for example when no
        /// "FieldTemplatesJSON" lookup exists and GetLookupIDValue returns null, are caught and
        /// logged.
        /// </summary>
        private void HandleTemplateNameChange()
        {
            try
            {
                Range ActiveCell = excelApp.ActiveCell;
                string value = ActiveCell.Value != null ? ActiveCell.Value.ToString() : "";
                // Column 1 of each row holds the serialized item; the template cell is reset to
                // the item's stored template for existing (positive DocID) items, so the template
                // of a synced item cannot be changed from the sheet.
                string jsonItem = excelApp.Cells[ActiveCell.Row, 1].Value + "";
                ExcelItem item = GetExcelItemFromJSON(jsonItem);
                if (item.DocID > 0)
                {
                    // Maps the item's stored template id to its display name through the
                    // "FieldTemplatesJSON" lookup. The cell is rewritten only when that name
                    // differs from what the user typed.
                    LookupValue lookupValue = GetLookupIDValue("FieldTemplatesJSON").Find(i => i.ID == item.Template.ID);
                    if (lookupValue != null  && lookupValue.Value != value)
                    {
                        // Set just before the write; the finally block clears it again even if the
                        // write fails.
                        IsChangeEventOff = true;
                        ActiveCell.Value = lookupValue.Value;
                    }
                }
            }
            catch (Exception ex)
            {
                _Log.Error("Failed validating Template change", ex);
            }
            finally
            {
                IsChangeEventOff = false;
            }
        }

        /// <summary>
        /// Handles clicks on item links in the sheet and opens the item through a "selrania" URI
        /// instead of letting Excel follow an address.
        /// </summary>
        void excelApp_SheetFollowHyperlinkEvent(Object Sh, Hyperlink Target)
        {
            // Only internal hyperlinks have an empty Address; external links are left for Excel to
            // open.
            if (string.IsNullOrEmpty(Target.Address))
            {
                // By default the link carries the delegate id the file is currently working as.
                string ItemLinkUserNumber = ExcelFileInfo.AsDelegateID.ToString();
                try
                {
                    if (!IsIpcOpen)
                    {
                        // The settings call can fail when the client is not connected; the catch
                        // then keeps the delegate id.
                        int val = ABClientAPI.IpcProxy.ABSettings.Report.ItemLinkUserNumber;
                        // When the client is not connected, a negative configured user number
                        // replaces the delegate id; other values keep the delegate id.
                        ItemLinkUserNumber = val < 0 ? val.ToString() : ItemLinkUserNumber;
                    }
                }
                catch (Exception ex)
                {
                    _Log.Error("Excel failed retriving ItemLinkUserNumber for excel hyperLink", ex);
                }

                // Starting a process with a URI hands it to whatever handler is registered for the
                // "selrania" scheme.
                var hyperLink = "selrania://" + ItemLinkUserNumber + "/" + Target.Name; // Target.Name is the id of the item on the hyperlink
                _Log.Info("Excel open hyperLink " + hyperLink);
                // The URI string is used as the process file name, so the program registered for
                // that scheme is launched with it.
                Process proc_oSnapshot = new Process();
                proc_oSnapshot.StartInfo = new ProcessStartInfo { FileName = hyperLink };
                proc_oSnapshot.Start();
            }
        }

        /// <summary>
        /// A file whose ExcelFileInfo.ID is 0 is not tied to a report and cannot be refreshed, so
        /// only a message is shown. Otherwise the refresh is left to SelraNiaLogic, which returns
        /// an error text (empty on success) and receives the delegate it may use to close the
        /// current file.
        /// </summary>
        public void RefreshExcel(Action closeCurrentFileDelegate)
        {
            long excelReportID = ExcelFileInfo.ID;
            string additionalInfo = ExcelFileInfo.AdditionalInfo;
            if (excelReportID != 0)
            {
                string msg = selraNiaLogic.RefreshExcel(excelReportID, additionalInfo, closeCurrentFileDelegate);
                if (!string.IsNullOrEmpty(msg))
                {
                    LocalizedMessageBox.Show(msg, "", MessageBoxExButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                }
            }
            else
            {
                LocalizedMessageBox.Show(ExcelStrings.ResourceManager.GetString("CannotRefreshThisExcel", UserDefaultLanguageCulture), "", MessageBoxExButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// Runs after every committed cell change in any sheet. It does nothing for files that are
        /// not AB documents or while IsChangeEventOff is set. Otherwise it gives
        /// IsEditProtectedCells a chance to handle the change before the rows are flagged dirty.
        /// </summary>
        void _excelApplication_SheetChangeEvent(Object Sh, Range Target)
        {
            if (IsABDoc)
            {
                Worksheet excelSheet = (Worksheet)Sh;
                // Checked before any work so programmatic writes made under IsChangeEventOff do
                // not mark rows dirty or open pickers.
                if (IsChangeEventOff)
                {
                    return;
                }
                bool IsProtectedCell = false;
                // Cancel is reused here as a "protected" flag: when a picker or validation sets it
                // true, the row is not marked dirty.
                IsEditProtectedCells(excelSheet, Target, ref IsProtectedCell, true);
                if (!IsProtectedCell)
                {
                    SetDirty(Target);
                }
            }
        }

        /// <summary>
        /// Public entry for flagging every row of a range as dirty; it is also called from
        /// OpenMultiLookup after a write made with change handling off.
        /// </summary>
        public void SetDirty(Range target)
        {
            SetIsDirty(target.Worksheet, target, true);
        }

        /// <summary>
        /// This passes true, the same as SetDirty, so it also marks the row dirty.
        /// </summary>
        private void SetNotDirty(Range target)
        {
            SetIsDirty(target.Worksheet, target, true);
        }

        /// <summary>
        /// Per-instance guard; together with the static IsChangeEventOff it stops the cell writes
        /// below from re-entering this method.
        /// </summary>
        bool IsInSetDirty = false;

        /// <summary>
        /// Rewrites the JSON in column 1 for each row of target so that IsDirty matches isDirty. A
        /// row without JSON becomes a new draft item with the next negative DocID and named cells
        /// for its fields. Rows marked NotForEdit are skipped, and sheets other than "Data" are
        /// ignored.
        /// </summary>
        private void SetIsDirty(Worksheet sheet, Range target, bool isDirty)
        {
            _Log.Debug("Enter SetIsDirty isDirty: " + isDirty);
            if (sheet.Name != "Data")
            {
                return;
            }
            // SetIsDirty writes to cells, which raises the change event again; the flag and
            // IsChangeEventOff stop that from re-entering here. Both are reset in finally so a
            // failure does not leave change handling switched off.
            if (!IsInSetDirty)
            {
                {
                    IsInSetDirty = true;
                    IsChangeEventOff = true;
                    try
                    {
                        int rowsCount = target.Rows.Count;
                        // A whole-column selection has far more rows than the sheet uses; the
                        // count is capped at the used range so the loop stays short.
                        if (ExcelActiveSheet.UsedRange.Rows.Count < rowsCount)
                        {
                            rowsCount = ExcelActiveSheet.UsedRange.Rows.Count;
                        }
                        // Excel range indexing is relative to the range and starts at 1, so
                        // Rows[0] is the row just above the range; adding 1 to row.Row brings each
                        // pass back onto the range's own rows. Example: for C5:C6, i = 0 gives row
                        // 4 and reads row 5, and i = 1 gives row 5 and reads row 6.
                        for (int i = 0; i < rowsCount; i++)
                        {
                            Range row;
                            try
                            {
                                row = target.Rows[i];
                            }
                            catch (Exception ex)
                            {
                                _Log.Error("Failed getting row " + i + " for range " + target.Address, ex);
                                continue;
                            }
                            bool isItemValid = false;
                            // Item JSON is read from the row below the range row (row.Row + 1),
                            // and SaveItem writes to the same row + 1, so both calls must keep
                            // that offset.
                            ExcelItem excelItem = GetItem(sheet, row.Row + 1, out isItemValid);

                            if (isItemValid)
                            {
                                // Null with a valid flag means column 1 was empty, or held JSON
                                // that could not be parsed. Either way the row is treated as a new
                                // line, and a new draft item replaces whatever was there.
                                if (excelItem == null)
                                {
                                    ExcelFileInfo.ReportInfo.NumberOfNewLines = ExcelFileInfo.ReportInfo.NumberOfNewLines + 1;
                                    ExcelFileInfo.SaveReportInfo();
                                    // New rows get negative DocIDs from a per-file counter: the
                                    // first new line becomes -1, the second -2, and so on. The
                                    // counter is saved to the report info before use so a later
                                    // row never reuses a number.
                                    long newDocId = ExcelFileInfo.ReportInfo.NumberOfNewLines * -1;
                                    excelItem = new ExcelItem();
                                    excelItem.DocID = newDocId;
                                    excelItem.Status = (int)SelraNia.Common.Types.StatusEnum.Draft;
                                    // Must run for the new negative id so the row's field cells
                                    // can later be found by name.
                                    AddNameRanges(sheet, row.Row + 1, newDocId);
                                }
                                excelItem.IsDirty = isDirty;
                                _Log.Debug("SetIsDirty IsDirty: " + isDirty);
                                SaveItem(sheet, row.Row + 1, excelItem);
                            }
                        }
                    }
                    finally
                    {
                        IsInSetDirty = false;
                        IsChangeEventOff = false;
                    }
                }
            }
            _Log.Debug("Exit SetIsDirty");
        }

        private void AddNameRange(Worksheet sheet, string name, Range range)
        {
           sheet.Names.Add(name, range);
        }

        /// <summary>
        /// Names each field cell of a row "Field" + header + "_" + id. Example: a header "12" in
        /// column 3 with DocID 7 names the cell in column 3 "Field12_7". Non-numeric headers such
        /// as "TO" get no name.
        /// </summary>
        private void AddNameRanges(Worksheet sheet, int row, long docID)
        {
            // Excel names cannot contain '-', so a negative id such as -3 gives names like
            // "Field12__3".
            string strDocID = docID.ToString().Replace("-", "_");
            // Column index starts at 1 and stops before Cols, so the last column counted by Cols
            // never gets a name.
            for (int j = 1; j < ExcelFileInfo.ReportInfo.Cols; j++)
            {
                string strKey = sheet.Cells[1, j].Text.ToString();
                if (!string.IsNullOrEmpty(strKey) && ExcelItemLineToSync.IsNumeric(strKey))
                {
                    strKey = "Field" + strKey + "_" + strDocID;
                    Range range = sheet.Cells[row, j];
                    AddNameRange(sheet, strKey, range);
                }
            }
        }

        /// <summary>
        /// Static reader for the item stored in column 1 of a row. There are four outcomes: JSON
        /// gives the parsed item; "NotForEdit" gives null and invalid; an empty cell gives null and
        /// valid; JSON that fails to parse is logged and gives null and valid.
        /// </summary>
        public static ExcelItem GetItem(Worksheet sheet, int row
            , out bool isItemValid
            )
        {
            isItemValid = true;
            ExcelItem excelItem = null;
            // Concatenating with "" turns an empty cell's null value into an empty string.
            string ExcelItemJson = sheet.Cells[row, 1].Value + "";
            if (!string.IsNullOrEmpty(ExcelItemJson))
            {
                // Rows marked NotForEdit report isItemValid = false, so callers skip them. An
                // empty cell is valid but returns null, and SetIsDirty treats that as a new line.
                if (ExcelItemJson == NOT_FOR_EDIT)
                {
                    isItemValid = false;
                    return null;
                }
                try
                {
                    excelItem = GetExcelItemFromJSON(ExcelItemJson);
                }
                catch (Exception ex)
                {
                    LogWrapper Log = new LogWrapper();
                    Log.Error("Error parsing item JSON: " + ExcelItemJson, ex);
                    excelItem = null;
                }
            }

            return excelItem;
        }
        /// <summary>
        /// Static writer that pairs with GetItem: the item is serialised into column 1 of the given
        /// row. It logs through the static _Log, which the constructor sets, so an instance must
        /// have been created first.
        /// </summary>
        public static void SaveItem(Worksheet sheet, int row, ExcelItem excelItem)
        {
            _Log.Debug("Enter SaveItem");
            // Writing the JSON cell raises the sheet change event; the flag makes the handler
            // ignore this write. If serialising or writing throws, the flag stays on.
            IsChangeEventOff = true;
            Range ItemRange = sheet.Cells[row, 1];
            string json = JSONHelper.ToJSONReadOnly(excelItem);
            ItemRange.Value = json;
            IsChangeEventOff = false;
            _Log.Debug("Exit SaveItem");
        }
        #endregion
        #region AB Logic

        /// <summary>
        /// Start-up sequence for every user action: register events once, create SelraNiaLogic once
        /// per instance, switch the UI culture to the user's language, then re-initialise the
        /// current file's state. OpenGAL, OpenMultiLookup and InfluencingFieldText call it with
        /// isOutlook = true.
        /// </summary>
        public void InitAB(bool isOutlook)
        {
            registerEvents();

            if (selraNiaLogic == null)
            {
                // The Info-sheet flag is taken from the file open at the first call only; later
                // calls keep the same SelraNiaLogic.
                selraNiaLogic = new SelraNiaLogic(InfoSheet != null);
            }
            try
            {
                // Resource lookups elsewhere pass UserDefaultLanguageCulture explicitly; this also
                // switches dialogs that rely on the thread culture.
                Thread.CurrentThread.CurrentUICulture = UserDefaultLanguageCulture;
                _Log.Debug("Excel InitAB Set CurrentUICulture: " + UserDefaultLanguageCulture.ThreeLetterISOLanguageName);
            }
            catch (Exception  ex)
            {
                _Log.Error("InitAB - Failed setting UI culture!!!", ex);
            }
           
            bool IpcOpen = IsIpcOpen;
            DocumentChange(isOutlook);

        }

        public void OnSaveFile()
        {
            // The key is captured before saving, since saving can give the file a different key. A
            // file stored under "NewFile" is not moved here.
            string key = ExcelFileInfo.Key;
            ExcelFileInfo.OnSaveFile();
            // An automation file was stored under the "automation" key before it had a real one;
            // after saving it is moved to its new key so later lookups through ExcelFileInfo find
            // the same instance, then re-initialised.
            if (key == "automation")
            {
                ExcelFileInfo info = ABExcelFileInfoDic[key];
                ABExcelFileInfoDic.Remove(key);
                ABExcelFileInfoDic.Add(info.Key, info);
                ExcelFileInfo.InitAB(selraNiaLogic, false);
            }
        }

        public void DocumentChange()
        {
            DocumentChange(false);
        }

        /// <summary>
        /// Re-initialises the current file's state with the shared SelraNiaLogic; DocumentChange()
        /// is the same call with isOutlook false.
        /// </summary>
        public void DocumentChange(
            bool isOutlook)
        {
            ExcelFileInfo.InitAB(selraNiaLogic, isOutlook);
        }

        /// <summary>
        /// Ribbon action for syncing the active row. It does nothing without a licence (a message
        /// is shown) or when the client is not connected; errors are only logged.
        /// </summary>
        public void UpdateTask()
        {
            //Update task flow insert and update task
            if (!IsExcelAddinLicenseExists())
            {
                return;
            }
            try
            {
                if (ConnectionHelper.IsClientConnected())
                {
                    // The file state is refreshed before its delegate id is copied into
                    // SelraNiaLogic, so the sync runs as the delegate chosen for this file.
                    DocumentChange();
                    selraNiaLogic.UserAccountDelegateId = ExcelFileInfo.AsDelegateID;
                    int iRow = excelApp.ActiveCell.Row;
                    // Rows 1 and 2 are not item rows and are ignored.
                    if (iRow < 3)
                    {
                        return;
                    }
                    bool forceUpdate = false;
                    // forceUpdate comes back true when a server update or error message was
                    // written. If nothing happened, the user is asked once whether to repeat the
                    // row with forceUpdate set.
                    UpdateRow(iRow, ref forceUpdate);
                    if (!forceUpdate)
                    {
                        forceUpdate = true;
                        if (LocalizedMessageBox.Show("", Strings.forceUpdate, MessageBoxExButtons.YesNo) == DialogResultEx.Yes)
                        {
                            UpdateRow(iRow, ref forceUpdate);
                        }
                    }

                }
            }
            catch (Exception Ex)
            {
                _Log.Error(Ex);
            }

        }

        /// <summary>
        /// Syncs one sheet row in four steps: build the line from the row, check the user's rights
        /// on items that already exist, send the item when needed, and write the outcome back to
        /// the row. On entry forceUpdate is passed to the line builder; on exit it is true once an
        /// update or a status message was produced.
        /// </summary>
        public void UpdateRow(int iRow, ref bool forceUpdate)
        {


            #region excelItem
            Log.ClientLog.Debug("Entered UpdateRow for row " + iRow + " and for delegate " + ExcelFileInfo.AsDelegateID);
            selraNiaLogic.UserAccountDelegateId = ExcelFileInfo.AsDelegateID;
            string ipcVersion;
            // Built before the rights check because it also reads the row's ranges, used below to
            // write status and ids.
            ExcelItemLineToSync excelItem = new ExcelItemLineToSync(this, iRow, ExcelFileInfo.AsDelegateID, forceUpdate, out ipcVersion);


            #endregion excelItem

            #region check rights
            string error = "";
            bool isItemValid = false; 
            // Reads the stored item separately from the line object. This copy is checked for
            // rights and, after a successful sync, saved back to column 1.
            ExcelItem ExRow = GetItem(DataSheet, iRow, out isItemValid);
            Log.ClientLog.Debug("UpdateRow - Get item returned item " + (ExRow == null ? -1 : ExRow.DocID));
            // The permission check applies only to items already on the server (positive DocID)
            // that have recipients; the current user or delegate must be sender, recipient or CC.
            if (ExRow != null && ExRow.DocID > 0 && ExRow.TO != null)
            {
                //if user is not found on a line that was found in csm - no permissions.
                IEnumerable<long> toid = ExRow.TO.Select(x => x.ID);
                Log.ClientLog.Debug("UpdateRow - To IDs: " + string.Join(",", toid.Select(x=>x.ToString()).ToArray()));
                // Example: with delegate 7, a From that is not 7, TO ids [3, 9] and a CC list
                // without 7, the row gets NoItemPermission and is not sent.
                if (!ExRow.IsInFrom(selraNiaLogic.UserAccountDelegateId) && (!toid.Contains(selraNiaLogic.UserAccountDelegateId) && !ExRow.IsInCC(selraNiaLogic.UserAccountDelegateId)))
                {
                    error = Strings.NoItemPermission;
                }
            }
            #endregion

            // Default recipients are added only for rows that need syncing and passed the rights
            // check.
            if (excelItem.Item != null && excelItem.NeedToSync && string.IsNullOrEmpty(error))
            {
                // Changes and returns the same line object; recipients are filled from template
                // defaults only when TO is empty.
                excelItem = AddDefaultRecipients(excelItem);
                

                // Set as soon as an update is attempted, so UpdateTask and UpdateAllTask do not
                // offer the force prompt for this row.
                forceUpdate = true;
                Log.ClientLog.Debug("UpdateRow - Updating doc " + excelItem.Item.DocID + " started");
                error = selraNiaLogic.UpdateDoc(excelItem, ipcVersion);
                Log.ClientLog.Debug("UpdateRow - Updating doc " + excelItem.Item.DocID + " finished");
                
                
            }
            else if (!string.IsNullOrEmpty(excelItem.ReturnMsg))
            {
                // A message from building the line, for example a validation message, is shown
                // when the row is not sent or failed the rights check.
                error = excelItem.ReturnMsg;
            }

            // The message from UpdateDoc is written even on success, because SyncStatus.Yes is
            // checked only inside this block.
            if (!string.IsNullOrEmpty(error))
            {
                Log.ClientLog.Debug("UpdateRow - ReturnMsg: " + error);
                if (excelItem.UpdateStatusRange != null)
                {

                    forceUpdate = true;
                    excelItem.UpdateStatusRange.Value = error;
                }
                else
                {
                    Log.ClientLog.Debug("UpdateRow - UpdateStatusRange is null for row " + iRow + " return message: " + error);
                }
                if (excelItem.SyncStatus == SyncEnum.Yes)
                {

                    // After a successful sync the server DocID replaces the negative local id in
                    // the stored row JSON.
                    ExRow.DocID = excelItem.Item.DocID;
                    
                    // The sender is taken from the server result only when the stored sender has
                    // no positive id and the server's has one.
                    if (ExRow.From.ID <= 0 && excelItem.Item.From.ID > 0)
                    {
                        ExRow.From = excelItem.Item.From;
                    }
                    
                    Log.ClientLog.Debug("UpdateRow - saving item");
                    SaveItem(DataSheet, iRow, ExRow);

                    excelItem.CommentRange.Value = "";
                    if (excelItem.AddToParemtItemRange != null) {
                        excelItem.AddToParemtItemRange.Value = "";
                    }
                    // Hyperlinks are 1-based, so [1] is the first link on the id cell; cells
                    // without a link are left alone.
                    if (excelItem.DocIDRange != null && excelItem.DocIDRange.Hyperlinks.Count > 0)
                    {
                        Log.ClientLog.Debug("UpdateRow - handling Hyperlinks " + excelItem.DocIDRange.Hyperlinks.Count);
                        string docId = excelItem.Item.DocID.ToString();
                        // Read before TextToDisplay is changed, so it still holds the old local
                        // id, e.g. "-2".
                        object hyperlinksRangetext = excelItem.DocIDRange.Text;
                        excelItem.DocIDRange.Hyperlinks[1].TextToDisplay = docId;
                        // The address is URL-decoded so the ExtraParams JSON tail can be found by
                        // plain IndexOf; the rebuilt address is written back in decoded form.
                        string address = System.Web.HttpUtility.UrlDecode(excelItem.DocIDRange.Hyperlinks[1].Address);
                        int ExtraParamsIndex = address.IndexOf("ExtraParams");
                        if (ExtraParamsIndex != -1)
                        {
                            // Link formats supported: an ExtraParams JSON tail is rebuilt whole.
                            // Otherwise "DocID=" is rewritten, keeping any "&UserID..." suffix.
                            // For example "...DocID=-2&UserID=5" becomes "...DocID=812&UserID=5".
                            address = address.Substring(0, ExtraParamsIndex) + "ExtraParams={\"DocID\":" + docId + ",\"Page\":\"Item\"}";
                        }
                        else
                        {
                            int index = address.IndexOf("DocID=");
                            int UserIDIndex = address.IndexOf("&UserID");
                            if (index != -1)
                            {
                                string prefix = address.Substring(0, index);
                                string UserId = "";
                                if (UserIDIndex != -1)
                                {
                                    // Everything from "&UserID" to the end is kept, including any
                                    // parameters after the user id.
                                    UserId = address.Substring(UserIDIndex, address.Length - UserIDIndex);
                                }
                                address = prefix + "DocID=" + docId + UserId;
                            }
                            else
                            {
                                // This branch runs only when "DocID=" is absent, so the
                                // replacement finds nothing and leaves the address unchanged.
                                address = address.Replace("DocID=" + hyperlinksRangetext, "DocID=" + docId);
                            }
                        }
                        Log.ClientLog.Debug("UpdateRow - hyperLink address: " + address + ", id: "+ docId);
                        excelItem.DocIDRange.Hyperlinks[1].Address = address;
                        // The cell value is set to the server id as well, so the displayed id, the
                        // link text and the stored JSON all agree.
                        excelItem.DocIDRange.Value = docId;
                    }
                    if (excelItem.StatusRange != null)
                    {
                        Log.ClientLog.Debug("UpdateRow - handling status");
                        // Status ids are mapped to display text through the "FieldStatusJSON"
                        // lookup. When that lookup is missing or has no entry for the status, the
                        // cell is left unchanged.
                        List<LookupValue> values = excelItem.ExcelLogic.GetLookupIDValue("FieldStatusJSON");

                        if (values != null)
                        {
                            LookupValue lookup = values.Find(i => i.ID == excelItem.Item.Status);
                            if (lookup != null)
                            {
                                excelItem.StatusRange.Value = lookup.Value;
                            }
                        }

                    }
                    Log.ClientLog.Debug("UpdateRow - set not dirty");
                    // This is the line object's SetNotDirty, not this class's private method of
                    // the same name.
                    excelItem.SetNotDirty();
                }
            }
        }

        /// <summary>
        /// Fills TO and CC from the template's defaults when the item has no recipients and a
        /// positive template id. A self-task template puts the working user in TO first. Rows in
        /// the defaults table with FieldID -1 and the name TO or CC then supply comma-separated
        /// user ids.
        /// </summary>
        private ExcelItemLineToSync AddDefaultRecipients(ExcelItemLineToSync excelItem)
        {
            // Defaults apply only when the item has no TO recipients; existing recipients are
            // kept.
            if (excelItem.Item.TO == null || excelItem.Item.TO.Count == 0)
            {
                if (excelItem.Item.Template.ID > 0)
                {

                    Log.ClientLog.Debug("Entered AddDefaultRecipients Item has no recipients");
                    // The template is read from the client cache for the delegate the file works
                    // as; a missing template or an empty Template table adds nothing.
                    CTemplateDataset template = ClientProxy.Instance.CacheAPI.GetObject<CTemplateDataset>(ExcelFileInfo.AsDelegateID, excelItem.Item.Template.ID);
                    if (template != null && template.Template.Count > 0)
                    {
                        if (!template.Template[0].IsSelfTaskNull() && template.Template[0].SelfTask)
                        {
                            // A self-task template sets the acting user or delegate as the only
                            // recipient. The TO default below is then skipped because TO is no
                            // longer empty.
                            excelItem.Item.TO = new List<IDNameItemWithStatus>() { new IDNameItemWithStatus() { ID = ExcelFileInfo.AsDelegateID, Name = "" } };
                        }


                        // FieldID -1 marks recipient defaults rather than custom field defaults.
                        string filterExpression = string.Format("TemplateID = {0} AND FieldID = -1 AND ( NAME = 'TO' OR NAME = 'CC' )", template.Template[0].TemplateID);
                        _Log.Debug("InfluencingFieldLookup get fieldsDefault filterExpression: " + filterExpression);
                        // DataTable.Select returns plain DataRows, which are cast to the typed
                        // rows one by one.
                        var select = template.FieldsDefaults.Select(filterExpression);
                        List<CTemplateDataset.FieldsDefaultsRow> fieldsDefaults = new List<CTemplateDataset.FieldsDefaultsRow>();
                        select.ToList().ForEach(i => fieldsDefaults.Add((CTemplateDataset.FieldsDefaultsRow)i));


                        if (fieldsDefaults.Count > 0)
                        {
                            long userid = -1;

                            fieldsDefaults.ForEach(i =>
                            {
                                if (i.Name == "TO")
                                {

                                    // Checked again for each default row, so only the first TO
                                    // default that yields at least one id is applied, and a
                                    // self-task recipient is never replaced.
                                    if (excelItem.Item.TO == null || excelItem.Item.TO.Count == 0)
                                    {
                                        excelItem.Item.TO = new List<IDNameItemWithStatus>();
                                        foreach (string userID in i.Value.Split(','))
                                        {
                                            // Ids that fail to parse leave userid unchanged from
                                            // the previous entry; only values above zero are
                                            // added.
                                            long.TryParse(userID, out userid);
                                            if (userid > 0)
                                            {
                                                excelItem.Item.TO.Add(new IDNameItemWithStatus() { ID = userid, Name = "" });
                                            }
                                        }
                                    }
                                }
                                if (i.Name == "CC")
                                {
                                    if (excelItem.Item.CC == null || excelItem.Item.CC.Count == 0)
                                    {
                                        excelItem.Item.CC = new List<IDNameItem>();
                                        foreach (string userID in i.Value.Split(',')) {
                                            // long.TryParse sets userid to 0 when an entry does
                                            // not parse, so bad entries such as "abc" fail the > 0
                                            // check and are skipped. Example: "12,abc,40" adds 12
                                            // and 40.
                                            long.TryParse(userID, out userid);
                                            if (userid > 0)
                                            {
                                                excelItem.Item.CC.Add(new IDNameItem() { ID = userid, Name = "" });
                                            }
                                        }
                                    }
                                }
                            });
                        }
                        Log.ClientLog.Debug("Exiting AddDefaultRecipients Item recipients - " + excelItem.Item.TO.Count);

                    }
                }
            }
            return excelItem;
        }

        /// <summary>
        /// Ribbon action for syncing every item row of the active sheet, from row 4 to the row of
        /// Excel's last used cell. It needs a licence and a connection, and it skips the "Info"
        /// sheet. Each row gets a fresh forceUpdate flag on the first pass.
        /// </summary>
        public void UpdateAllTask()
        {
            //Update task flow insert and update task
            if (!IsExcelAddinLicenseExists())
            {
                return;
            }
            try
            {
                if (ConnectionHelper.IsClientConnected() && ExcelActiveSheet.Name != "Info")
                {
                    DocumentChange();
                    selraNiaLogic.UserAccountDelegateId = ExcelFileInfo.AsDelegateID;
                    // xlCellTypeLastCell is the bottom-right cell Excel has in use, so its row
                    // bounds the loops below.
                    Range lastCell = ExcelActiveSheet.Cells.SpecialCells(XlCellType.xlCellTypeLastCell);
                    Range usedRange = ExcelActiveSheet.get_Range("A1", lastCell);
                    int iRow = lastCell.Row;
                    int iCol = lastCell.Column;
                    bool forceUpdate = false;
                    // Item rows on this path start at row 4, unlike UpdateTask which accepts row
                    // 3.
                    for (int i = 4; i <= iRow; i++)
                    {
                        bool UpdateRowForceUpdate = false;
                        UpdateRow(i, ref UpdateRowForceUpdate);
                        // The prompt to force the update appears only if no row produced an update
                        // or message.
                        forceUpdate = forceUpdate || UpdateRowForceUpdate;
                        UpdateRowForceUpdate = false;
                    }
                    if (!forceUpdate)
                    {
                        forceUpdate = true;
                        if (LocalizedMessageBox.Show("", Strings.forceUpdate, MessageBoxExButtons.YesNo) == DialogResultEx.Yes)
                        {
                            // One shared forceUpdate flag is passed on, already true, so every row
                            // is forced.
                            for (int i = 4; i <= iRow; i++)
                            {

                                UpdateRow(i, ref forceUpdate);
                            }
                        }
                    }

                }
            }
            catch (Exception Ex)
            {
                _Log.Error(Ex);
            }

        }

        /// <summary>
        /// Opens the user picker for the first cell of range, or of the active cell. It returns
        /// false after showing "InvalidItem" when the row has no item JSON, is NotForEdit, or an
        /// error occurs. It returns true when range has no cells or the export type is neither
        /// report, document nor admin console.
        /// </summary>
        public bool OpenGAL(bool forceOpen, Range range = null)
        {
            InitAB(true);
            if (range == null)
            {
                range = excelApp.ActiveCell;
            }
            // Only the first cell is handled: each branch returns, so later cells in a multi-cell
            // range are never resolved.
            foreach (Range r in range) {
                string columnName = GetFirstLineValue(r);
                string text = r.Text.ToString();
                // Column 1 of the same row holds the item JSON; ReportResolveUsers rewrites that
                // cell.
                Range key = excelApp.Cells[r.Row, 1];
                string itemJson = key.Value + "";
                if (string.IsNullOrEmpty(itemJson) || itemJson == NOT_FOR_EDIT)
                {
                    LocalizedMessageBox.Show(ExcelStrings.ResourceManager.GetString("InvalidItem", UserDefaultLanguageCulture), "Error", MessageBoxExButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                    return false;
                }
                try
                {
                    // Report and document files keep user ids in the item JSON; admin-console
                    // files have no item to update, so only the cell text changes.
                    if (ExcelFileInfo.ReportInfo.ExportType == ReportExportType.Report || ExcelFileInfo.ReportInfo.ExportType == ReportExportType.Document)
                    {
                        return ReportResolveUsers(itemJson, columnName, text, forceOpen, key, r);
                    }
                    else if (ExcelFileInfo.ReportInfo.ExportType == ReportExportType.AdminConsole)
                    {

                        return AdminConsoleResolveUsers(r, forceOpen);
                    }
                }
                catch (Exception ex)
                {
                    LocalizedMessageBox.Show(ExcelStrings.ResourceManager.GetString("InvalidItem", UserDefaultLanguageCulture), "Error", MessageBoxExButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                    return false;
                }

            }
            return true;
        }

        /// <summary>
        /// Admin-console variant: only column 4 accepts users. The picked names are cached in
        /// resolvedUsers and written to the cell joined by commas. No item JSON is updated and the
        /// row is not marked dirty.
        /// </summary>
        private bool AdminConsoleResolveUsers(Range cell, bool forceOpen)
        {
            bool returnStatus;
            List<IDValue> values = new List<IDValue>();
            // Only column 4 takes users in admin-console sheets.
            if (cell.Column == 4)
            {
                try
                {


                    // The list passed in is always empty, so the picker starts blank whatever the
                    // cell holds.
                    List<IDValue> results = selraNiaLogic.OpenGAL(values, forceOpen);

                    _Log.Debug("adding new resolved users to resolvedUsers Dic");
                    foreach (IDValue idValue in results)
                    {
                        if (!resolvedUsers.ContainsKey(idValue.Value.ToLower()))
                        {
                            _Log.Debug("adding user to resolvedUsers Dic, ID: " + idValue.ID + ", Name: " + idValue.Value.ToLower());
                            resolvedUsers.Add(idValue.Value.ToLower(), idValue);
                        }
                        else
                        {
                            _Log.Debug("the user (ID: " + idValue.ID + ", Name: " + idValue.Value.ToLower() + ") alreadu exists in resolvedUsers Dic");
                        }
                    }
                    // Commas inside a name are swapped for '¸' (cedilla) because ',' separates
                    // names in the cell; GetIDValues and ReportResolveUsers swap them back.
                    string names = string.Join(",", results.Select(name => { return name.Value.Replace(",", "¸"); }).ToArray());
                    string ids = string.Join(",", results.Select(name => { return name.ID.ToString(); }).ToArray());

                    IsChangeEventOff = true;
                    cell.Value = names;
                    IsChangeEventOff = false;

                    returnStatus = true;
                }
                catch (Exception ex)
                {
                    LocalizedMessageBox.Show(ExcelStrings.ResourceManager.GetString("InvalidItem", UserDefaultLanguageCulture), "Error", MessageBoxExButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                    returnStatus = false;
                }
            }
            else
            {
                LocalizedMessageBox.Show(ExcelStrings.ResourceManager.GetString("InvalidItem", UserDefaultLanguageCulture), "Error", MessageBoxExButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                return false;
            }
            return returnStatus;
        }

        /// <summary>
        /// Turns the names typed in a TO, CC or user-list cell into resolved users through the
        /// picker, stores them in the row's item JSON with IsDirty set, and writes the names back
        /// to the cell. Any other column shows "InvalidUserField" and returns false.
        /// </summary>
        private bool ReportResolveUsers(string excelItemJSON, string columnName, string text, bool forceOpen, Range excelItemRange, Range activeCell)
        {
            bool returnStatus;
            ExcelItem excelItem = GetExcelItemFromJSON(excelItemJSON);
            List<IDValue> values = new List<IDValue>();
            // TO and CC columns are fixed system fields; numeric columns qualify only when their
            // declared type is user list.
            bool hasGal = (columnName == "TO" || columnName == "CC");
            if (columnName == "TO" && !string.IsNullOrEmpty(text))
            {
                // Example: "Ann, Bob," becomes "Ann" and "Bob" with ID 0; empty pieces are dropped
                // and the picker is left to resolve ids.
                var tmp = text.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries).Select(name => { return name.Trim(); }).ToList();
                foreach (string s in tmp)
                {
                    values.Add(new IDValue { ID = 0, Value = s });
                }
            }
            if (columnName == "CC" && !string.IsNullOrEmpty(text))
            {
                var tmp = text.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries).Select(name => { return name.Trim(); }).ToList();
                foreach (string s in tmp)
                {
                    values.Add(new IDValue { ID = 0, Value = s });
                }
            }

            // For numeric columns the column's Value string, not its DataType, is compared with
            // the user-list type number.
            if (
                ExcelItemLineToSync.IsNumeric(columnName) && ExcelFileInfo.ReportInfo.ColumnsDic.ContainsKey(columnName) && ExcelFileInfo.ReportInfo.ColumnsDic[columnName].Value == ((int)ExcelFieldType.DataTypeUserListJson).ToString())
            {
                if (!string.IsNullOrEmpty(text))
                {
                    var tmp = text.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries).Select(name => { return name.Trim(); }).ToList();
                    foreach (string s in tmp)
                    {
                        values.Add(new IDValue { ID = 0, Value = s });

                    }
                }
                hasGal = true;

            }
            if (hasGal)
            {
                // Restores commas that were stored as '¸' before the names go to the picker.
                values.ForEach(i => i.Value = i.Value.Replace("¸", ","));

                // The picker gets the typed names and returns the chosen users; its result
                // replaces the previous users of this field.
                List<IDValue> results = selraNiaLogic.OpenGAL(values, forceOpen);

                _Log.Debug("adding new resolved users to resolvedUsers Dic");
                foreach (IDValue idValue in results)
                {
                    if (!resolvedUsers.ContainsKey(idValue.Value.ToLower()))
                    {
                        _Log.Debug("adding user to resolvedUsers Dic, ID: " + idValue.ID + ", Name: " + idValue.Value.ToLower());
                        resolvedUsers.Add(idValue.Value.ToLower(), idValue);
                    }
                    else
                    {
                        _Log.Debug("the user (ID: " + idValue.ID + ", Name: " + idValue.Value.ToLower() + ") alreadu exists in resolvedUsers Dic");
                    }
                }

                // Names are joined for display with commas swapped for '¸', and ids are joined
                // plainly. Example: users 12 "Doe, Jane" and 40 "Bob" give "Doe¸ Jane,Bob" and
                // "12,40".
                string names = string.Join(",", results.Select(name => { return name.Value.Replace(",", "¸"); }).ToArray());
                string ids = string.Join(",", results.Select(name => { return name.ID.ToString(); }).ToArray());

                if (columnName == "TO")
                {
                    excelItem.TO = results.Select(x => new IDNameItemWithStatus { ID = x.ID, Name = x.Value }).ToList();
                }
                else if (columnName == "CC")
                {
                    excelItem.CC = results.Select(x => new IDNameItem(x.ID, x.Value)).ToList();
                }
                else if (ExcelFileInfo.ReportInfo.ColumnsDic[columnName].Value == ((int)ExcelFieldType.DataTypeUserListJson).ToString())
                {
                    // A user-list custom field stores the comma-joined ids in Key, e.g. "12,40".
                    FieldValue fv = excelItem.FieldsValues.Find(i => i.FieldID.ToString() == columnName);
                    if (fv != null)
                    {
                        fv.Key = ids;
                    }
                    else
                    {
                        // A numeric column reaches this branch only through the IsNumeric check
                        // above, so long.Parse of the header succeeds.
                        excelItem.FieldsValues.Add(new FieldValue() { DocID = excelItem.DocID, FieldID = long.Parse(columnName), Key = ids });
                    }
                }

                // The item JSON and the display cell are written while change handling is off, so
                // the row is marked dirty here in the JSON rather than through SetDirty.
                IsChangeEventOff = true;
                excelItem.IsDirty = true;
                excelItemJSON = JSONHelper.ToJSONReadOnly(excelItem);
                excelItemRange.Value = excelItemJSON;
                activeCell.Value = names;
                IsChangeEventOff = false;
            }
            else
            {
                LocalizedMessageBox.Show(ExcelStrings.ResourceManager.GetString("InvalidUserField", UserDefaultLanguageCulture), "Error", MessageBoxExButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                return false;
            }
            returnStatus = true;
            return returnStatus;
        }

        /// <summary>
        /// Builds id/name pairs for a user cell from up to two comma lists. Example: ids "12,40"
        /// with names "Ann,Bob" gives (12, Ann) and (40, Bob); extra ids beyond the names are
        /// ignored. Names alone are resolved from resolvedUsers, ids alone through the service, and
        /// two empty inputs give an empty list.
        /// </summary>
        public static List<IDValue> GetIDValues(string ids, string names)
        {
            LogWrapper Log = new LogWrapper();
            List<IDValue> IDValues = new List<IDValue>();
            if (!string.IsNullOrEmpty(ids) && !string.IsNullOrEmpty(names))
            {
                // Ids and names are matched by position; every id must parse as long, and there
                // must be at least as many ids as names.
                List<long> IDList = ids.Split(new string[] { "," }, StringSplitOptions.None).ToList().ConvertAll<long>(new Converter<string, long>(long.Parse));
                string[] names_ = names.Split(new string[] { "," }, StringSplitOptions.None);

                for (int i = 0; i < names_.Length; i++)
                {
                    IDValues.Add(new IDValue(IDList[i], names_[i].Trim()));
                }
            }
            else if (string.IsNullOrEmpty(ids) && !(string.IsNullOrEmpty(names)))
            {
                Log.Debug("cell contains unresolved user names, getting users from 'resolvedUsers Dic'");
                // Names are split on "," without trimming, so a name written after ", " keeps its
                // leading space and is looked up with it.
                foreach (string name in names.Split(new string[] { "," }, StringSplitOptions.None).ToList())
                {
                    Log.Debug("checking username: " + name);
                    // Names are matched case-insensitively through lower-case keys; a name that is
                    // not cached is dropped.
                    if (resolvedUsers.ContainsKey(name.ToLower()))
                    {
                        IDValue user = resolvedUsers[name.ToLower()];
                        Log.Debug("username: " + name + " exists in resolvedUsersDic, PrincipalID: " + user.ID);
                        IDValues.Add(user);
                    }
                    else if (name.Contains("¸"))
                    {
                        // Example: "Doe¸ Jane" is looked up as "doe, jane", the cache key made
                        // from the picked name "Doe, Jane".
                        string n = name.ToLower().Replace('¸', ',');
                        if (resolvedUsers.ContainsKey(n))
                        {
                            IDValue user = resolvedUsers[n];
                            Log.Debug("username: " + name + " exists in resolvedUsersDic, PrincipalID: " + user.ID);
                            IDValues.Add(user);
                        }
                    }
                    else
                    {
                        Log.Debug("username: " + name + " doesnt exists in resolvedUsersDic");
                    }
                }
            }
            else if (!string.IsNullOrEmpty(ids) && string.IsNullOrEmpty(names))
            {
                Log.Debug("input parameters contains only user ids with no names");
                foreach (string id in ids.Split(new string[] { "," }, StringSplitOptions.None).ToList())
                {
                    Log.Debug("checking userid: " + id);
                    try
                    {
                        long userID = -1;
                        if (long.TryParse(id, out userID))
                        {
                            // Names looked up by id are cached, so a later names-only call can
                            // resolve them.
                            string userName = ClientProxy.Instance.DelegateAgentAPI.GetUserName(userID);
                            if (!string.IsNullOrEmpty(userName))
                            {
                                Log.Debug("user: " + id + " found, user name: " + userName);
                                IDValue value = new IDValue() { ID = userID, Value = userName };
                                IDValues.Add(value);
                                if (!resolvedUsers.ContainsKey(userName.ToLower()))
                                {
                                    resolvedUsers.Add(userName.ToLower(), value);
                                }
                            }
                            else
                            {
                                Log.Debug("user: " + id + " not found");
                            }
                        }
                        else
                        {
                            Log.Debug("failed casting id: " + id + " to long");
                        }
                    }
                    catch (Exception Exc)
                    {
                        // An exception is logged for that id only, and the loop moves on to the
                        // next id.
                        Log.Debug("error occured when getting principal name for id: " + id, Exc);
                    }
                }
            }
            return IDValues;
        }

        /// <summary>
        /// Multi-lookup dialog for the active cell. The choices come from the
        /// "Field&lt;key&gt;JSON" lookup, filtered by the value of a parent lookup field when the
        /// template defines one. The result is written as text, template defaults are applied, and
        /// the row is marked dirty. A read-only template field, or a column that is not
        /// multi-lookup, shows a message and returns false.
        /// </summary>
        public bool OpenMultiLookup()
        {
           InitAB(true);
            Range ActiveCell = excelApp.ActiveCell;
            string columnName = GetFirstLineValue(ActiveCell);
            bool isItemValid = false;
            ExcelItem excelItem = GetItem(DataSheet, ActiveCell.Row, out isItemValid);
            // The single '&' evaluates both sides, so GetItem's outcome is still checked, but the
            // null check on selraNiaLogic does not short-circuit.
            var template =  selraNiaLogic != null  & isItemValid && excelItem != null && excelItem.Template.ID>0 ?ClientProxy.Instance.CacheAPI.GetObject<CTemplateDataset>(selraNiaLogic.UserAccountDelegateId, excelItem.Template.ID):null;
            var templateField = template != null && ExcelFileInfo.ReportInfo != null ?template.Fields.FindByFieldID(
            ExcelFileInfo.ReportInfo.ColumnsDic[columnName].FieldID):null;

            // Editing is refused when the template marks the field read-only; without a template
            // or template field the check passes.
            if (!(templateField != null && templateField.IsReadOnly) && ExcelFileInfo.ReportInfo != null && ExcelFileInfo.ReportInfo.ColumnsDic.ContainsKey(columnName) && (ExcelFileInfo.ReportInfo.ColumnsDic[columnName].DataType == (int)ExcelFieldType.DataTypeMultiLookup))
            {
                // Returns "0" when there is no parent field, "" when the parent field has no
                // value, or the parent's comma-separated lookup ids.
                string parentLookupID = GetParentLookupID(ActiveCell, columnName);
                string lookupRangeName = "Field" + columnName + "JSON";
                string lookupJSON = GetLookupJSON(lookupRangeName);
                if (!string.IsNullOrEmpty(lookupJSON))
                {
                    // Removes the "$type" hint naming another assembly's LookupValue, so the JSON
                    // can be read into this assembly's LookupValue class.
                    lookupJSON = lookupJSON.Replace("\"$type\":\"SelraNia.Shared.Web.Common.Entities.Templates.LookupValue, SelraNia.Shared.Web.Common\",", "");
                    var lookupValueCollection = JSONHelper.ToObject<List<LookupValue>>(lookupJSON);
                    // An empty parent id means the parent field has no value, so no choices are
                    // offered. "0" means no parent field, so the list is not filtered.
                    if (string.IsNullOrEmpty(parentLookupID)) { lookupValueCollection = new List<LookupValue>() ; }
                    if (parentLookupID != "0")
                    {
                        // Parsed lazily, once for each item tested. Example: a parent id "3,7"
                        // keeps choices whose ParentID is 3 or 7. When the list was emptied for
                        // "", nothing is tested and the empty id is never parsed.
                        var parentIdArray = from i in parentLookupID.Split(',') select long.Parse(i);
                        List<LookupValue> ParsedNewValues = new List<LookupValue>();
                        foreach (LookupValue item in lookupValueCollection)
                        {
                            if (parentIdArray.Contains(item.ParentID))
                            {
                                ParsedNewValues.Add(item);
                            }
                        }
                        lookupValueCollection = ParsedNewValues;
                    }
                    string s = null;
                    // The dialog receives the allowed choices and the cell's current text, and
                    // returns the text to store.
                    s = selraNiaLogic.OpenMultiLookup(lookupValueCollection, ActiveCell.Text.ToString());
                    IsChangeEventOff = true;
                    // Text format keeps comma-separated ids or names from being reformatted by
                    // Excel.
                    ActiveCell.NumberFormat = "@";
                    ActiveCell.Value = s;
                    IsChangeEventOff = false;
                    // The new selection can change other fields through template defaults, so they
                    // are applied before the row is flagged.
                    InfluencingFieldLookup(ExcelFileInfo.ReportInfo.ColumnsDic[columnName].FieldID, s, ActiveCell.Row, (int)ExcelFieldType.DataTypeMultiLookup);
                    // The value is written with change handling off, so the row is marked dirty
                    // explicitly.
                    SetDirty(ActiveCell);
                }
            }
            else
            {
                LocalizedMessageBox.Show(ExcelStrings.ResourceManager.GetString("InvalidMultiLookupFields", UserDefaultLanguageCulture), "Error", MessageBoxExButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Finds the lookup parent of a field from the template's Fields table. The result is the
        /// parent field's Key on this row, "" when the row has no value for that parent, or "0"
        /// when there is no template, no parent, or any error.
        /// </summary>
        private string GetParentLookupID(Range ActiveCell, string columnName)
        {
            string parentLookupID = "0";
            try
            {
                string ipcver;
                ExcelItemLineToSync excelItem = new ExcelItemLineToSync(
                    this, ActiveCell.Row, ExcelFileInfo.AsDelegateID, true, out ipcver);
                // The line object is built with forceUpdate true only to read the row's current
                // item and template.
                CTemplateDataset template = ABClientAPI.TemplateManager.GetTemplate(ExcelFileInfo.AsDelegateID, excelItem.Item.Template.ID);
                if (template == null)
                {
                    _Log.Debug("got null template " + excelItem.Item.Template.ID);
                    return parentLookupID;
                }
                // columnName is put into the filter unquoted, so it must be a numeric field id
                // here.
                string filterExpression = string.Format("FieldID = {0} ", columnName);
                System.Data.DataRow[] fieldsRow = template.Fields.Select(filterExpression);
                if (fieldsRow != null)
                {
                    // Select returns an empty array rather than null when nothing matches, so
                    // indexing [0] throws in that case; the catch then keeps the default "0".
                    long parntFieldID = ((CTemplateDataset.FieldsRow)fieldsRow[0]).LookupParentID;
                    if (parntFieldID > 0)
                    {
                        FieldValue value = excelItem.Item.FieldsValues.Where(f => f.FieldID == parntFieldID).FirstOrDefault();
                        // A parent with no value yields "", and OpenMultiLookup then offers no
                        // choices.
                        parentLookupID = value != null ? value.Key : string.Empty;
                    }
                }
            }
            catch (Exception ex)
            {
                _Log.Error(ex);
            }
            return parentLookupID;
        }

        /// <summary>
        /// Fills other cells of a row from the template's default table when a lookup or number
        /// field changes. Matching default rows are chosen by lookup id (single and multi lookups)
        /// or by numeric range (floats). Each default is written to its column on the same row, and
        /// user-list defaults are collected and written last. Nothing happens when the client is
        /// not connected or fieldID is not positive.
        /// </summary>
        public void InfluencingFieldLookup(long fieldID, string value, int row, int dataType = (int)ExcelFieldType.DataTypeSingleLookup)
        {
            _Log.Debug("Entering InfluencingFieldLookup");
            if (IsIpcOpen && fieldID > 0)
            {
                try
                {
                    // Events are off while defaults are written so these writes do not re-run this
                    // method through the change handler; the finally block turns them back on.
                    excelApp.EnableEvents = false;
                    string ipcver;
                    ExcelItemLineToSync excelItem = new ExcelItemLineToSync(this, row, ExcelFileInfo.AsDelegateID, true, out ipcver);

                    CTemplateDataset template = ABClientAPI.TemplateManager.GetTemplate(ExcelFileInfo.AsDelegateID,excelItem.Item.Template.ID);

                    // A failure reading the user's settings or the template's duration is logged,
                    // and the defaults are still applied.
                    try {
                        var useDateTime = ClientProxy.Instance.DelegateAgentAPI.GetUserSettings(selraNiaLogic.UserAccountDelegateId, false).UseDateTime;
                        if (template != null && template.Template[0].TemplateID > 0)
                        {
                            var duration = template.Template[0].Duration;
                        }
                    } catch ( Exception ex )
                    {
                        Log.GetLog().Error(
                            $"failed getting useDateTime for user: {selraNiaLogic.UserAccountDelegateId}" +
                            $"templateID: {excelItem.Item.Template.ID}", ex);
                    }

                    List<CTemplateDataset.FieldsDefaultsRow> fieldsDefaults = new List<CTemplateDataset.FieldsDefaultsRow>();
                    Dictionary<long, string> userNamesMapper = null;
                    if (dataType == (int)ExcelFieldType.DataTypeFloat)
                    {
                        _Log.Debug("InfluencingFieldLookup field dataType Float");
                        int range;
                        if (int.TryParse(value, out range))
                        {
                            if (template == null)
                            {
                                _Log.Debug("Influencing value " + range + " " + value + " got null template " + excelItem.Item.Template.ID);
                                // Returning here still runs the finally block, so events are
                                // switched back on.
                                return;
                            }
                            string filterExpression = string.Format("TemplateID = {0} AND FieldID = {1} ", excelItem.Item.Template.ID, fieldID);
                            _Log.Debug("InfluencingFieldLookup get fieldsDefault filterExpression: " + filterExpression);
                            var select = template.FieldsDefaults.Select(filterExpression);
                            select.ToList().ForEach(i => fieldsDefaults.Add((CTemplateDataset.FieldsDefaultsRow)i));
                            // A float default applies when the whole number lies within its JSON
                            // range, inclusive at both ends. For example, with Lower 1 and Upper
                            // 5, a value of 5 matches and 6 does not. Values with decimals fail
                            // int parsing and apply nothing.
                            fieldsDefaults = fieldsDefaults.Where(f => !string.IsNullOrEmpty(f.Range) &&
                                                                         (range >= ((FieldDefaultRange)JSONHelper.ToObject<FieldDefaultRange>(f.Range)).Lower &&
                                                                          range <= ((FieldDefaultRange)JSONHelper.ToObject<FieldDefaultRange>(f.Range)).Upper)).ToList();

                        }
                        else
                        {
                            _Log.Error("InfluencingFieldLookup field to parse value to int! value: " + value);
                        }
                    }
                    else if (dataType == (int)ExcelFieldType.DataTypeSingleLookup || dataType == (int)ExcelFieldType.DataTypeMultiLookup)
                    {
                        _Log.Debug("InfluencingFieldLookup field dataType: " + dataType);
                        // The cell text is matched against the field's lookup list, and the
                        // matched ids form the filter. Example: matches with ids 4 and 9 give
                        // "LookupID IN (4,9)". No match applies no defaults.
                        List<LookupValue> lookupValues = ExcelItemLineToSync.GetMultiLookup(GetLookupIDValue("Field" + fieldID + "JSON"), value, "");
                        if (lookupValues != null && lookupValues.Count > 0)
                        {
                            string Listof = string.Join(",", lookupValues.Select(l => { return l.ID.ToString(); }).ToArray());

                            if (template == null)
                            {
                                _Log.Debug("Influencing value " + Listof + " " + value + " got null template " + excelItem.Item.Template.ID);
                                return;
                            }
                            string filterExpression = string.Format("TemplateID = {0} AND FieldID = {1} AND LookupID IN ({2})", excelItem.Item.Template.ID, fieldID, Listof);
                            _Log.Debug("InfluencingFieldLookup get fieldsDefault filterExpression: " + filterExpression);
                            var select = template.FieldsDefaults.Select(filterExpression);
                            select.ToList().ForEach(i => fieldsDefaults.Add((CTemplateDataset.FieldsDefaultsRow)i));
                        }
                    }

                    // Field key to comma-joined user entries, collected across all default rows
                    // before anything is written.
                    Dictionary<string, string> users = new Dictionary<string, string>();

                    fieldsDefaults.ForEach(i =>
                    {
                        // CustomFieldID -1 marks a system field, which is keyed by name (e.g.
                        // "TO") instead of by number.
                        string strFieldID = i.CustomFieldID == -1 ? i.Name : i.CustomFieldID.ToString();
                        _Log.Debug("InfluencingFieldLookup set fieldsDefault: fieldID: " + strFieldID + " value: " + i.Value);
                        // A default is applied only when the field has both a cell on this row and
                        // a column in the report.
                        if (excelItem.FieldsRangeDic.ContainsKey(strFieldID) && ExcelFileInfo.ReportInfo.ColumnsDic.ContainsKey(strFieldID))
                        {
                            ExcelField excelField = ExcelFileInfo.ReportInfo.ColumnsDic[strFieldID];
                            Range fieldRange = excelItem.FieldsRangeDic[strFieldID];
                            if (excelField.DataType == (int)ExcelFieldType.DataTypeUserListJson)
                            {
                                // The id-to-name map for the template's defaults is fetched once
                                // per call, on the first user field.
                                if (userNamesMapper == null)
                                    userNamesMapper = TypeHelper.GetNameIDMapperFromFieldDefaults(ExcelFileInfo.AsDelegateID, excelItem.Item.Template.ID);

                                long principalID = -1;
                                string userName = null;

                                foreach (string userId in i.Value.Split(','))
                                {
                                    // TryParse leaves principalID at 0 for text that does not
                                    // parse, which goes to the else branch and passes the raw text
                                    // on. Example: "12,x" gives "Ann|12" if 12 resolves to Ann,
                                    // then "x".
                                    long.TryParse(userId, out principalID);
                                    if (principalID > 0)
                                    {
                                        userName = userNamesMapper.ContainsKey(principalID) ? userNamesMapper[principalID] : null;
                                        // A name missing from the map is asked from the service by
                                        // id.
                                        if (string.IsNullOrEmpty(userName))
                                        {
                                            userName = ABClientAPI.IpcProxy.DelegateAgentAPI.GetUserName(principalID);
                                        }

                                        if (!string.IsNullOrEmpty(userName))
                                        {
                                            _Log.Debug("userName found userID: " + principalID + " userName: " + userName);
                                            if (!resolvedUsers.ContainsKey(userName.ToLower()))
                                            {
                                                IDValue resolvedUser = new IDValue() { ID = principalID, Value = userName };
                                                resolvedUsers.Add(userName.ToLower(), resolvedUser);
                                            }
                                            // Resolved users are sent on as "name|id"; unresolved
                                            // ones are sent as the raw id text.
                                            userName = userName + "|" + principalID;
                                        }
                                        else
                                        {
                                            _Log.Debug("Excel Influencing Field could not find mapping for user " + principalID + $" in field {excelField.FieldID} {excelField.Key}");
                                            userName = userId;
                                        }
                                    }
                                    else
                                    {
                                        _Log.Error($"Excel Influencing Field " +
                                            $"could not find mapping for user {userId}" +
                                            $" in field {excelField.FieldID} {excelField.Key}");
                                        userName = userId;
                                    }

                                    if (!string.IsNullOrEmpty(userName))
                                    {
                                        if (users.ContainsKey(strFieldID))
                                        {
                                            // Example: two default rows for "TO" yielding "Ann|12"
                                            // and "Bob|40" end up as "Ann|12,Bob|40".
                                            users[strFieldID] += "," + userName;
                                        }
                                        else
                                        {
                                            users.Add(strFieldID, userName);
                                        }
                                    }
                                    else
                                    {
                                        _Log.Error("InfluencingFieldLookup recived empty displayName for field " + strFieldID + " with value " + userId);
                                    }
                                }
                                // This returns from the lambda only, skipping the direct cell
                                // write; user values are written after the loop so several
                                // defaults for one field are joined first.
                                return;
                            }
                            // A StartDate default also rewrites the DueDate cell from the item's
                            // current due date; the StartDate cell itself is written by the
                            // general step below.
                            if (excelField.Key == "StartDate")
                            {
                                if (excelItem.Item.DueDate.HasValue)
                                {
                                    DateTime start = excelItem.Item.DueDate.Value;
                                    List<LookupValue> valuesStart = GetLookupIDValue("FieldDueDateJSON");
                                    Range rangeStart = excelItem.FieldsRangeDic["DueDate"];
                                    // Day-first date only when SelraNiaLogic is missing; otherwise
                                    // hours and minutes are added, and a due date with seconds or
                                    // milliseconds uses the sortable format.
                                    string formatToUse = "dd/MM/yyyy";
                                    DateTime? startFromValue = GetValueFormater.GetValueDate(i.Value, valuesStart);
                                    if (this.selraNiaLogic != null)
                                    {
                                        formatToUse = "dd/MM/yyyy HH:mm";
                                        if (excelItem.Item.DueDate.Value.Second > 0 || excelItem.Item.DueDate.Value.Millisecond > 0)
                                        {
                                            // Seconds or milliseconds in the due date switch to a
                                            // full ISO-like format so they are not lost.
                                            formatToUse = "yyyy-MM-ddTHH:mm:ss";
                                        }
                                    }
                                    rangeStart.Value2 = GetValueFormater.GetValue((int)ExcelFieldType.DataTypeDate, excelItem.Item.DueDate.Value.ToString(formatToUse), valuesStart);
                                }
                            }
                            List<LookupValue> values = GetLookupIDValue("Field" + excelField.Key + "JSON");
                            if (excelField.DataType == (int)ExcelFieldType.DataTypeSingleLookup || excelField.DataType == (int)ExcelFieldType.DataTypeMultiLookup)
                            {
                                fieldRange.NumberFormat = "@";
                            }
                            // The default's raw value is converted for the column type, using the
                            // field's lookup list to map ids to display text.
                            fieldRange.Value2 = GetValueFormater.GetValue(excelField.DataType, i.Value, values);
                        }
                    });

                    // Written after all defaults, through SetValueUser, so each user field gets
                    // its joined list in one write.
                    foreach (KeyValuePair<string, string> user in users)
                    {
                        ExcelField excelField = ExcelFileInfo.ReportInfo.ColumnsDic[user.Key];
                        Range fieldRange = excelItem.FieldsRangeDic[user.Key];
                        GetValueFormater.SetValueUser(this, user.Value, fieldRange, excelField);
                    }
                }
                catch
                {
                    throw;
                }
                finally
                {
                    excelApp.EnableEvents = true;
                }
            }
            else
            {
                _Log.Error("InfluencingFieldLookup ipc closed! " + fieldID);
                return;
            }
            _Log.Debug("Exiting InfluencingFieldLookup");
        }

        /// <summary>
        /// Ribbon action that recalculates influenced field values for every selected row. Each
        /// row's fields are collected into one request, sent to the service once, and the returned
        /// values are written back to the matching cells with events off. Rows whose line has no
        /// item are left out.
        /// </summary>
        public void InfluencingFieldText()
        {
            InitAB(true);
            InfluencingField InfluencingFields = new InfluencingField();
            Range SelectedRanges = (Range)excelApp.Selection;
            Dictionary<long, ExcelItemLineToSync> DocIDExcelItemDic = new Dictionary<long, ExcelItemLineToSync>();
            // Areas covers selections of several separate blocks; each block's rows are visited in
            // turn.
            foreach (Range area in SelectedRanges.Areas)
            {
                foreach (Range row in area.Rows)
                {
                    string ipcver;
                    ExcelItemLineToSync excelItem = new ExcelItemLineToSync(this, row.Row, ExcelFileInfo.AsDelegateID, true, out ipcver);
                    if (excelItem.Item != null)
                    {
                        // Rows are keyed by DocID; if two selected rows share an id, only the last
                        // one receives the returned values.
                        DocIDExcelItemDic[excelItem.Item.DocID] = excelItem;
                        List<FieldValue> fields = new List<FieldValue>();
                        excelItem.Item.FieldsValues.ForEach(i => {
                            FieldValue field = new FieldValue()
                            {
                                DocID = excelItem.Item.DocID,
                                FieldID = i.FieldID,
                                Value = i.Value,
                                Key = i.Key
                            };
                            fields.Add(field);
                        });
                        ItemFields itemFields = new ItemFields() { DocID = excelItem.Item.DocID, TemplateID = excelItem.Item.Template.ID, Fields = fields };
                        InfluencingFields.ItemsFields.Add(itemFields);

                    }
                }
            }
            // The service call is made before events are switched off, so a failure here leaves
            // Excel's event state unchanged.
            InfluencingFields = ClientProxy.Instance.EntityAPI.GetInfluencingValues(ExcelFileInfo.AsDelegateID, InfluencingFields);
            try
            {
                excelApp.EnableEvents = false;
                InfluencingFields.ItemsFields.ForEach(i =>
                {
                    if (DocIDExcelItemDic.ContainsKey(i.DocID))
                    {
                        ExcelItemLineToSync excelItem = DocIDExcelItemDic[i.DocID];
                        i.Fields.ForEach(f =>
                        {
                            // Returned fields without a cell on the row or a report column are
                            // ignored.
                            if (excelItem.FieldsRangeDic.ContainsKey(f.FieldID.ToString()))
                            {
                                Range fieldRange = excelItem.FieldsRangeDic[f.FieldID.ToString()];
                                if (ExcelFileInfo.ReportInfo.ColumnsDic.ContainsKey(f.FieldID.ToString()))
                                {
                                    ExcelField excelField = ExcelFileInfo.ReportInfo.ColumnsDic[f.FieldID.ToString()];
                                    List<LookupValue> values = GetLookupIDValue("Field" + excelField.Key + "JSON");
                                    if (excelField.DataType == (int)ExcelFieldType.DataTypeUserListJson)
                                    {
                                        // User fields go through SetValueUser; all other types are
                                        // converted by GetValue with the field's lookup list.
                                        GetValueFormater.SetValueUser(this, f.Value, fieldRange, excelField);
                                    }
                                    else
                                    {
                                        fieldRange.Value2 = GetValueFormater.GetValue(excelField.DataType, f.Value, values);
                                    }
                                }
                            }
                        });
                    }
                });
            }
            catch
            {
                throw;
            }
            finally
            {
                excelApp.EnableEvents = true;
            }
            Range currentCell = excelApp.ActiveCell;
        }

        /// <summary>
        /// Reads the row-1 header of the range's first column, always from the active sheet.
        /// Example: "$C$5:$D$6" splits into "C", "5:", "D", "6", so "C1" is read.
        /// </summary>
        private string GetFirstLineValue(Range range)
        {
            // A "$C$5" address splits into "C" and "5", so this reads row 1 of the same column,
            // the header holding the field key.
            string CellAddress = range.Address.Split(new string[] { "$" }, StringSplitOptions.RemoveEmptyEntries)[0] + "1";
            return ExcelActiveSheet.get_Range(CellAddress).Text.ToString();
        }

        /// <summary>
        /// Returns null when no lookup named rangeName exists or it is empty, so callers must check
        /// for null before searching the list.
        /// </summary>
        public List<LookupValue> GetLookupIDValue(string rangeName)
        {
            string lookupJSON = GetLookupJSON(rangeName);
            List<LookupValue> values = null;
            if (!string.IsNullOrEmpty(lookupJSON))
            {
                values = JSONHelper.ToObject<List<LookupValue>>(lookupJSON);
            }
            return values;
        }

        /// <summary>
        /// Scans every workbook name for rangeName and returns its JSON, or "" when no usable name
        /// matches. A cell that does not hold a complete JSON array is replaced by JSON built from
        /// the matching table range.
        /// </summary>
        public string GetLookupJSON(string rangeName)
        {
            string lookupJSON = "";
            foreach (Name currentName in excelApp.Names)
            {

                string refersTo = currentName.Value;
                string keyName = currentName.Name;
                // A name whose range was deleted refers to "=#REF!#REF!" and is skipped.
                if (rangeName == keyName && refersTo != "=#REF!#REF!")
                {
                    lookupJSON = currentName.RefersToRange.Value.ToString();
                    // A value ending in "]" is taken as complete JSON. Otherwise the choices come
                    // from the matching "Field...Table" two-column range, name then id, and rows
                    // whose id is not positive are left out.
                    if (lookupJSON.EndsWith("]"))
                    {
                        break;
                    }
                    try
                    {
                        // TrimStart/TrimEnd remove characters, not prefixes, so the key is only
                        // safe when it does not itself start or end with letters from "Field" or
                        // "JSON".
                        string TableName = "Field" + keyName.TrimStart("Field".ToCharArray()).TrimEnd("JSON".ToCharArray()) + "Table";
                        foreach (Name name in excelApp.Names) {
                            if (name.Name == TableName) {
                                object rangeValue = (name.RefersToRange).Value;
                                List<IDValue> tableValue = new List<IDValue>();
                                // Length counts every cell of the 2-D array, so halving it gives
                                // the row count of a two-column table.
                                for (int i = 1; i <= ((object[,])rangeValue).Length / 2; i++) {
                                    long lookupId;
                                    // Column 2 holds the id and column 1 the name. TryParse gives
                                    // 0 for text, so header or blank rows are skipped.
                                    long.TryParse(((object[,])rangeValue)[i, 2].ToString(), out lookupId);
                                    if (lookupId > 0)
                                    {
                                        tableValue.Add(new IDValue(lookupId, ((object[,])rangeValue)[i, 1].ToString()));
                                    }
                                }
                                lookupJSON = JSONHelper.ToJSONReadOnly(tableValue);
                                break;
                            }
                        }
                        // The outer loop stops at the first matching name, whether or not a table
                        // was found; without a table the incomplete text is returned.
                        break;
                    }
                    catch (Exception ex)
                    {
                        Log.ClientLog.Error("GetLookupJSON failed for field " + keyName, ex);
                        break;
                    }

                }
            }
            return lookupJSON;
        }
        #endregion


        #region Ribbon Events
        /// <summary>
        /// Lets the user pick whom to work as for this file. Picking another user requires that
        /// user's Excel permission; otherwise the previous delegate is restored. The ribbon label
        /// is set to "working as" plus the name, or reset to the default label when the user picks
        /// themself.
        /// </summary>
        public void ChooseDelegate(NetOffice.OfficeApi.IRibbonControl control)
        {
            _Log.Info("Choose delegate started");
            try
            {
                long previousDelegate = ExcelFileInfo.AsDelegateID;
                DelegateChooserDialog Frm = new DelegateChooserDialog();
                Dictionary<long, string> userDataSource = selraNiaLogic.GetDelegateChooserDatasource();
                Frm.Datasource = userDataSource;
                Frm.SelectedDelegate = ExcelFileInfo.AsDelegateID;
                if (Frm.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    ExcelFileInfo.AsDelegateID = Frm.SelectedDelegate;
                    // Choosing someone other than the signed-in user requires that user's Excel
                    // permission; otherwise the earlier delegate is restored.
                    if (ExcelFileInfo.AsDelegateID != selraNiaLogic.UserAccountId)
                    {
                        if (!ClientProxy.Instance.DelegateAgentAPI.GetUserSettings(ExcelFileInfo.AsDelegateID, false).CanExcel)
                        {
                            LocalizedMessageBox.Show(Strings.NoExcelLicense, "", MessageBoxExButtons.OK, System.Windows.Forms.MessageBoxIcon.Error, System.Windows.Forms.MessageBoxDefaultButton.Button1, System.Windows.Forms.MessageBoxOptions.RightAlign | System.Windows.Forms.MessageBoxOptions.RtlReading);
                            ExcelFileInfo.AsDelegateID = previousDelegate;
                        }
                        else {

                            // Only the part before the first comma of the display name goes into
                            // the label.
                            string[] name = userDataSource[ExcelFileInfo.AsDelegateID].Split(',');
                            // Example: a display name "Doe, Jane" gives the label text plus "Doe".
                            ExcelFileInfo.AsDelegateLabel = ExcelStrings.ResourceManager.GetString("WorkingAsDelegate", UserDefaultLanguageCulture) + name[0];
                        }
                    }
                    else
                    {
                        ExcelFileInfo.AsDelegateLabel = ExcelStrings.ResourceManager.GetString("WorkAsDelegate", UserDefaultLanguageCulture);
                    }
                }
            }
            catch (Exception Ex)
            {
                _Log.Error(Ex);
            }
            finally
            {
                _Log.Info("Choose delegate finished");
            }
            
        }

        /// <summary>
        /// Returns false without a message while selraNiaLogic is null, that is before InitAB; the
        /// "NoLicense" message is shown only when SelraNiaLogic reports no licence.
        /// </summary>
        public bool IsExcelAddinLicenseExists()
        {
            bool isExists = false;
            if (selraNiaLogic != null)
            {
                isExists = selraNiaLogic.IsExcelAddinLicenseExists();
                if (!isExists)
                {
                    string s = ExcelStrings.ResourceManager.GetString("NoLicense", UserDefaultLanguageCulture);
                    LocalizedMessageBox.Show(s, "", MessageBoxExButtons.OK, System.Windows.Forms.MessageBoxIcon.Error, System.Windows.Forms.MessageBoxDefaultButton.Button1, System.Windows.Forms.MessageBoxOptions.RightAlign | System.Windows.Forms.MessageBoxOptions.RtlReading);
                    _Log.Error(s);
                }
            }
            return isExists;
        }

        /// <summary>
        /// Reads a row's stored JSON in either the current or the older item format.
        /// </summary>
        public static ExcelItem GetExcelItemFromJSON(string json)
        {
            ExcelItem excelItem = null;
            try
            {
                excelItem = JSONHelper.ToObject<ExcelItem>(json);
            }
            catch (Exception)
            {
                Log.GetLog().DebugFormat("Error parsing ExcelItem {0}, trying to parse ExcelItemOld", json);
                // Rows written in the older format fail to parse as ExcelItem and are converted;
                // if that parse also fails, the exception reaches the caller.
                excelItem = ConvertExcelItemOldToExcelItem(JSONHelper.ToObject<ExcelItemOld>(json));
            }

            return excelItem;
        }

        /// <summary>
        /// Maps the older flat item format to ExcelItem. Senders, CC and TO come from parallel id
        /// and name strings, and every parsed user is also added to Rights, as administrator,
        /// viewer or recipient respectively. Creator and folder keep only the name and only the id
        /// respectively.
        /// </summary>
        private static ExcelItem ConvertExcelItemOldToExcelItem(ExcelItemOld item)
        {
            ExcelItem newItem = new ExcelItem();
            newItem.AppearsIn = item.AppearsIn;
            newItem.CreatedBy = new IDNameItem(0, item.CreatedBy);
            newItem.CreatedOn = item.CreatedOn;
            newItem.Description = item.Description;
            newItem.DocID = item.DocID;
            newItem.DocType = item.DocType;
            newItem.DueDate = item.DueDate;
            newItem.Folder = new IDNameItem(item.FolderID, "");
            newItem.ModifiedOn = item.ModifiedOn;
            newItem.OriginalDueDate = item.OriginalDueDate;
            newItem.Priority = item.Priority;
            newItem.PublishedDate = item.PublishedDate;
            newItem.Reference = item.Reference;
            newItem.ReminderAll = item.ReminderAll;
            newItem.ReminderMe = item.ReminderMe;
            newItem.StartDate = item.StartDate;
            newItem.Status = item.Status;
            newItem.StatusDate = item.StatusDate;
            newItem.Subject = item.Subject;
            newItem.Template = new IDNameItem(item.TemplateID, "");
            // From keeps only the first id and name; all senders are added to Rights as owners.
            long FromId = -1;
            string From = "";
            newItem.Rights = new List<IDNameItemWithAccessRight>();
            if (!string.IsNullOrEmpty(item.FromIds))
            {
                var ids = item.FromIds.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                if (ids.Length > 0)
                {
                    long.TryParse(ids[0], out FromId);
                }
                    
            }
            if (!string.IsNullOrEmpty(item.From))
            {
                var from = item.From.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                if (from.Length > 0)
                    From = from[0];
            }
            newItem.From = new IDNameItem(FromId, From);
            if (!string.IsNullOrEmpty(item.FromIds) && !string.IsNullOrEmpty(item.From))
            {
                var ids = item.FromIds.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                // Names are split on ", " while ids use ","; pairs are added only when the counts
                // match, otherwise that list is left empty.
                var froms = item.From.Split(new string[] { ", " }, StringSplitOptions.RemoveEmptyEntries);
                if (ids.Length == froms.Length)
                {
                    for (int i = 0; i < ids.Length; i++)
                    {
                        long fromId;
                        if (long.TryParse(ids[i], out fromId))
                        {
                            newItem.Rights.Add(new IDNameItemWithAccessRight(fromId, froms[i], (int)SelraNia.Common.Types.DocRightsEnum.ADMINISTRATOR));
                        }
                    }
                }
            }

            newItem.CC = new List<IDNameItem>();
            if (!string.IsNullOrEmpty(item.CCIds) && !string.IsNullOrEmpty(item.CC))
            {
                var ids = item.CCIds.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                // Names are split on ", ", ids on ","; a CC name that itself contains ", " changes
                // the count and leaves the CC list empty.
                var ccs = item.CC.Split(new string[] { ", " }, StringSplitOptions.RemoveEmptyEntries);
                if (ids.Length == ccs.Length)
                {
                    for (int i = 0; i < ids.Length; i++)
                    {
                        long ccId;
                        if (long.TryParse(ids[i], out ccId))
                        {
                            newItem.CC.Add(new IDNameItem(ccId, ccs[i]));
                            newItem.Rights.Add(new IDNameItemWithAccessRight(ccId, ccs[i], (int)SelraNia.Common.Types.DocRightsEnum.VIEWER));
                        }
                    }
                }
            }
            newItem.TO = new List<IDNameItemWithStatus>();
            if (!string.IsNullOrEmpty(item.TOIds) && !string.IsNullOrEmpty(item.TO))
            {
                var ids = item.TOIds.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                var tos = item.TO.Split(new string[] { ", " }, StringSplitOptions.RemoveEmptyEntries);
                if (ids.Length == tos.Length)
                {
                    for (int i = 0; i < ids.Length; i++)
                    {
                        long toId;
                        if (long.TryParse(ids[i], out toId))
                        {
                            newItem.TO.Add(new IDNameItemWithStatus() { ID = toId, Name = tos[i] });
                            newItem.Rights.Add(new IDNameItemWithAccessRight(toId, tos[i], (int)SelraNia.Common.Types.DocRightsEnum.RECIPIENT));
                        }
                    }
                }
            }
            // Field values are copied into new FieldValue objects, keeping DocID, key, principal
            // and value.
            newItem.FieldsValues = new List<FieldValue>();
            if (item.FieldsValues != null)
            {
                item.FieldsValues.ForEach(fv => newItem.FieldsValues.Add(
                    new FieldValue()
                    {
                        DocID = fv.DocID,
                        FieldID = fv.FieldID,
                        Key = fv.Key,
                        PrincipalID = fv.PrincipalID,
                        PrincipalName = fv.PrincipalName,
                        Value = fv.Value
                    }));
            }


            return newItem;
        }

        #endregion
        /// <summary>
        /// Ribbon label callback: each control id maps to a localized string, and ids not listed
        /// give "". The "Delegate" button shows the file's delegate label when one was set by
        /// ChooseDelegate.
        /// </summary>
        public string GetLabel(NetOffice.OfficeApi.IRibbonControl control)
        {
            string lableString = "";
            switch (control.Id)
            {
                case "SyncStatus":
                    lableString = ExcelStrings.ResourceManager.GetString("Sync", UserDefaultLanguageCulture);
                    break;
                case "SyncFile":
                    lableString = ExcelStrings.ResourceManager.GetString("SyncFile", UserDefaultLanguageCulture);
                    break;
                case "SyncLine":
                    lableString = ExcelStrings.ResourceManager.GetString("SyncLine", UserDefaultLanguageCulture);
                    break;
                case "RefreshExcel":
                    lableString = ExcelStrings.ResourceManager.GetString("RefreshExcel", UserDefaultLanguageCulture);
                    break;
                case "Options":
                    lableString = ExcelStrings.ResourceManager.GetString("Options", UserDefaultLanguageCulture);
                    break;
                case "Delegate":
                    if (ExcelFileInfo == null || string.IsNullOrEmpty(ExcelFileInfo.AsDelegateLabel))
                    {
                        lableString = ExcelStrings.ResourceManager.GetString("WorkAsDelegate", UserDefaultLanguageCulture);
                    }
                    else
                    {
                        lableString = ExcelFileInfo.AsDelegateLabel;
                    }
                    break;
                case "Operations":
                    lableString = ExcelStrings.ResourceManager.GetString("Operations", UserDefaultLanguageCulture);
                    break;
                case "ResolveUsers":
                    lableString = ExcelStrings.ResourceManager.GetString("ResolveUsers", UserDefaultLanguageCulture);
                    break;
                case "MultiLookup":
                    lableString = ExcelStrings.ResourceManager.GetString("MultiLookup", UserDefaultLanguageCulture);
                    break;
                case "InfluencingField":
                    lableString = ExcelStrings.ResourceManager.GetString("InfluencingField", UserDefaultLanguageCulture);
                    break;
            }

            return lableString;
        }


        public void Error(Exception Ex)
        {
            _Log.Error(Ex);
        }

        /// <summary>
        /// Logs through the shared logger; sendToSystem is passed on unchanged and defaults to
        /// true.
        /// </summary>
        public void Error(string str ,Exception Ex, bool sendToSystem = true)
        {
            _Log.Error(str,Ex, sendToSystem);
        }
    }
}
