/*
 * Reads one worksheet row into an ExcelItem so it can be synced. Column 1 of the row holds the
 * item's JSON, and row 1 holds a key for each column from column 2 onward. The constructor parses
 * the JSON, then walks the columns until it reaches an empty header. It copies each cell's text
 * into the item's built-in properties, or into its field values when the header is a numeric field
 * ID, and keeps the cell ranges for later writes. A changed lookup field can call
 * UpdateInfluencingValues, which may lock empty cells out of later columns or stop the sync.
 * SetNotDirty writes the item back to column 1 once a sync is done.
 */
using SelraNia.Client.Logic;
using SelraNia.Client.Process.Proxy;
using SelraNia.Common;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.Entities;
using SelraNia.Common.Excel;
using SelraNia.Common.Logging;
using SelraNia.Common.Types;
using SelraNia.Shared.Resources;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using NetOffice.ExcelApi;

namespace SelraNia.Office.Excel.Logic.Entities
{
    /// <summary>
    /// Stored in SyncStatus; the numeric values 0, 1 and 2 are explicit, so casts from int map to
    /// fixed members.
    /// </summary>
    public enum SyncEnum { No = 0, Yes = 1, Error = 2 };

    public class ExcelItemLineToSync
    {
        /// <summary>
        /// Assigned only in the constructor and exposed read-only through ExcelLogic.
        /// </summary>
        SelraNiaExcelLogic _ExcelLogic;
        /// <summary>
        /// The column-1 cell of the row, holding the item JSON that SetNotDirty rewrites.
        /// </summary>
        public NetOffice.ExcelApi.Range ItemRange { get; set; }
        /// <summary>
        /// This range and the ones below are filled only when row 1 has the matching header key
        /// (ID, Status, FolderName, Comment, UpdateStatus, Subject, Description, AddToParemtItem);
        /// otherwise they stay null.
        /// </summary>
        public NetOffice.ExcelApi.Range DocIDRange { get; set; }
        public NetOffice.ExcelApi.Range StatusRange { get; set; }
        public NetOffice.ExcelApi.Range FolderRange { get; set; }
        public NetOffice.ExcelApi.Range CommentRange { get; set; }
        public NetOffice.ExcelApi.Range UpdateStatusRange { get; set; }
        public NetOffice.ExcelApi.Range SubjectRange { get; set; }
        public NetOffice.ExcelApi.Range DescriptionRange { get; set; }
        public NetOffice.ExcelApi.Range AddToParemtItemRange { get; set; }

        /// <summary>
        /// Every scanned column's cell, keyed by its row-1 header text, for both built-in keys and
        /// numeric field IDs.
        /// </summary>
        public Dictionary<string, NetOffice.ExcelApi.Range> FieldsRangeDic { get; set; }
        public long Timestamp { get; set; }
        /// <summary>
        /// Assigned only after the JSON parses and the item is dirty or getDataIfNotDirty is true;
        /// otherwise it stays null.
        /// </summary>
        public SelraNia.Common.Excel.ExcelItem Item { get; set; }
        public string Comment { get; set; }
        public SyncEnum SyncStatus { get; set; }
        /// <summary>
        /// Cleared when a clean item needs no data, when an influencing-field update fails, or when
        /// a single-user field holds several users.
        /// </summary>
        public bool NeedToSync { get; set; }
        /// <summary>
        /// Holds the message shown to the user when a field error clears NeedToSync.
        /// </summary>
        public string ReturnMsg { get; set; }
        public SelraNiaExcelLogic ExcelLogic { get { return _ExcelLogic; } }

        /// <summary>
        /// Passes getDataIfNotDirty as false, so a clean item stops the scan and leaves NeedToSync
        /// false.
        /// </summary>
        public ExcelItemLineToSync(SelraNiaExcelLogic excelLogic, long row, long userID, out string parentIds)
            : this(excelLogic, row, userID, false, out parentIds)
        {
        }

        /// <summary>
        /// MEETING_ENG and MEETING_HEB are compared in the TemplateName case to choose the meeting
        /// doc type when the template ID is not positive.
        /// </summary>
        private readonly string TASK_HEB = "משימה";
        private readonly string TASK_ENG = "Action Item";
        private readonly string MEETING_HEB = "מסמך";
        private readonly string MEETING_ENG = "Document";
        private LogWrapper _Log = new LogWrapper();

        /// <summary>
        /// Ctor
        /// </summary>
        public ExcelItemLineToSync(SelraNiaExcelLogic excelLogic, long row, long userID, bool getDataIfNotDirty, out string parentIds)
        {
            _Log.Debug("Entering ExcelItemLineToSync Ctor, row: " + row + ", userID: " + userID + ", getDataIfNotDirty: " + getDataIfNotDirty.ToString());
            FieldsRangeDic = new Dictionary<string, NetOffice.ExcelApi.Range>();
            _ExcelLogic = excelLogic;
            // Column 1 of the given 1-based Excel row holds the serialized item.
            ItemRange = ((NetOffice.ExcelApi._Worksheet)excelLogic.ExcelActiveSheet).Cells[row, 1]; ;
            _Log.Debug("itemJSON: " + (ItemRange.Value != null ? ItemRange.Value.ToString() : string.Empty));
            // A blank cell gives an empty string, which is passed to the JSON parser as is.
            string itemJSON = ItemRange.Value != null ? ItemRange.Value.ToString() : string.Empty;
            SelraNia.Common.Excel.ExcelItem item = null;
            // Assigned before any early return, so the out parameter is always set; it receives
            // the AddToParemtItem cell text if that column exists.
            parentIds = string.Empty;
            NeedToSync = true;

            // On a parse failure the error is logged and the constructor returns before Item is
            // assigned and before any column is read.
            try
            {
                item = SelraNiaExcelLogic.GetExcelItemFromJSON(itemJSON);
            }
            catch (Exception ex)
            {
                _Log.Error("Failed parsing item json: " + itemJSON, ex, false);
                return;
            }

            // A clean item stops here unless getDataIfNotDirty asks for its data, in which case
            // the row is still read into Item.
            if (!item.IsDirty)
            {
                _Log.Debug("Item is not dirty - canceling sync");
                if (!getDataIfNotDirty)
                {
                    NeedToSync = false;
                    return;
                }
            }

            Item = item;
            // The template dataset comes from the client cache. When its template ID is positive,
            // its Duration overrides the report-wide UseDateTime. For example, Duration equal to
            // HoursDuration makes dates parse as dd/MM/yyyy HH:mm.
            CTemplateDataset ds = SelraNia.Client.Process.Proxy.ClientProxy.Instance.CacheAPI.GetObject<CTemplateDataset>(userID, item.Template.ID);
            bool useDateTime = excelLogic.ExcelFileInfo.ReportInfo.UseDateTime;
            if (ds != null && ds.Template[0].TemplateID > 0)
            {
                useDateTime = ds.Template[0].Duration == (int)DurationType.HoursDuration;
            }

            // Passed by ref to UpdateInfluencingValues. Once true, an empty cell in TO, CC,
            // Subject, Description or any numeric field column is skipped instead of overwriting
            // the item's value.
            bool influencingFieldCannotChange = false;

            // Seeded with a non-empty value so the loop runs at least once; the loop ends after
            // the pass in which the row-1 header is empty.
            string absIDStr = "-1";
            // Column 1 is the JSON cell, so data columns start at 2.
            int column = 2;
            while (absIDStr != "")
            {
                // The row-1 header text is the column key: either a built-in name handled by the
                // switch or a numeric field ID.
                absIDStr = (((NetOffice.ExcelApi._Worksheet)excelLogic.ExcelActiveSheet).Cells[1, column].Text).ToString();

                NetOffice.ExcelApi.Range itemRange = ((NetOffice.ExcelApi._Worksheet)excelLogic.ExcelActiveSheet).Cells[row, column];
                // Uses indexer assignment, so a repeated header key keeps the later column's
                // range.
                FieldsRangeDic[absIDStr] = itemRange;
                // Text is the cell as displayed, so dates and numbers arrive in their shown format
                // rather than as raw values.
                string value = (itemRange.Text).ToString();
                

                
                // Removes right-to-left marks before the text is compared with names and lookup
                // values.
                value = FixExcelString(value);

                SelraNia.Common.Logging.Log.ClientLog.Info("syncing column: " + absIDStr + ", Value is: " + value);

                // Built-in columns are matched by name here; numeric headers are handled after the
                // switch.
                switch (absIDStr)
                {
                    case "ID":
                        // id
                        DocIDRange = (itemRange);

                        break;
                    case "TO":
                        if (value == null)
                        {
                            value = "";
                        }

                        // The cell is compared with the current recipient names joined by ", ".
                        // For example, recipients A and B give "A, B", and a cell with exactly
                        // that text leaves item.TO untouched.
                        bool changed = true;
                        if (item.TO != null)
                        {
                            string curTOs = string.Join(", ", item.TO.Select(x => x.Name).ToArray());
                            if (curTOs == value.Trim())
                            {
                                changed = false;
                            }
                        }

                        // When an influencing field has locked the others, an empty cell is
                        // skipped. The continue must advance column itself because it bypasses the
                        // increment at the end of the loop.
                        if (changed && string.IsNullOrEmpty(value) && influencingFieldCannotChange)
                        {
                            column++;
                            continue;
                        }

                        if (!changed)
                        {
                            break;
                        }

                        // GetIDValues parses the cell text into ID/value pairs, and the whole
                        // recipient list is replaced.
                        List<IDValue> toList = SelraNiaExcelLogic.GetIDValues("", value);
                        item.TO = toList.Select(x => new IDNameItemWithStatus() { ID = x.ID, Name = x.Value }).ToList();
                        break;
                    case "CC":
                        if (value == null)
                        {
                            value = "";
                        }

                        // Same comparison as TO, but the list is rebuilt as plain IDNameItem
                        // entries without a status.
                        bool changedCC = true;
                        if (item.CC != null)
                        {
                            string curCCs = string.Join(", ", item.CC.Select(x => x.Name).ToArray());
                            if (curCCs == value.Trim())
                            {
                                changedCC = false;
                            }
                        }

                        if (changedCC && string.IsNullOrEmpty(value) && influencingFieldCannotChange)
                        {
                            column++;
                            continue;
                        }

                        if (!changedCC)
                        {
                            break;
                        }

                        List<IDValue> ccList = SelraNiaExcelLogic.GetIDValues("", value);
                        item.CC = ccList.Select(x => new IDNameItem(x.ID, x.Value)).ToList();
                        break;
                    case "Subject":
                        if (string.IsNullOrEmpty(value) && influencingFieldCannotChange)
                        {
                            column++;
                            continue;
                        }

                        Item.Subject = value;
                        SubjectRange = (itemRange);
                        break;
                    case "Description":
                        if (string.IsNullOrEmpty(value) && influencingFieldCannotChange)
                        {
                            column++;
                            continue;
                        }

                        // html
                        value = Convert.ToString(itemRange.Value);
                        value = FixExcelString(value);
                        Item.Description = value;
                        DescriptionRange = (itemRange);
                        break;
                    case "TemplateName":
                        // The template is chosen only for new rows; an item with a DocID of 1 or
                        // more keeps its template and this column is ignored.
                        if (item.DocID >= 1)
                        {
                            break;
                        }
                        SelraNia.Common.Logging.Log.ClientLog.Info("Template name is: " + value + ", DocID is: " + item.DocID);

                        {
                            // template name
                            string templateName = value;
                            // Template names are matched exactly against the FieldTemplatesJSON
                            // lookup; no match leaves the template unchanged and only logs the
                            // list.
                            List<LookupValue> templateList = excelLogic.GetLookupIDValue("FieldTemplatesJSON");
                            LookupValue template = templateList.Find(delegate (LookupValue i)
                            {
                                return i.Value == templateName;
                            });

                            if (template != null)
                            {
                                //template found
                                item.Template = new IDNameItem(template.ID, template.Value);
                                if (item.Template.ID > 0)
                                {
                                    // The dataset is fetched again here if the first fetch
                                    // returned nothing or was for a different template.
                                    if (ds == null || ds.Template[0].TemplateID != item.Template.ID)
                                    {
                                        ds = SelraNia.Client.Process.Proxy.ClientProxy.Instance.CacheAPI.GetObject<CTemplateDataset>(userID, item.Template.ID);
                                        if (ds != null && ds.Template[0].TemplateID > 0)
                                        {
                                            useDateTime = ds.Template[0].Duration == (int)DurationType.HoursDuration;
                                        }
                                    }

                                    // When the cache returns a dataset, DocType is taken from it.
                                    if (ds != null)
                                    {
                                        item.DocType = ds.Template[0].DocType;
                                    }
                                    else
                                    {
                                        SelraNia.Common.Logging.Log.ClientLog.Info("TemplateID " + item.Template.ID + "Didnt return any results from server");
                                    }
                                }
                                else
                                {
                                    // A non-positive template ID has no dataset, so the doc type
                                    // comes from the cell text: the meeting names give Meeting and
                                    // any other text gives Task.
                                    if (value == this.MEETING_ENG || value == this.MEETING_HEB)
                                    {
                                        item.DocType = (int)DocTypeEnum.Meeting;
                                    }
                                    else
                                    {
                                        item.DocType = (int)DocTypeEnum.Task;
                                    }
                                }
                                SelraNia.Common.Logging.Log.ClientLog.Info("Template Name was found " + item.Template.ID);
                            }
                            else
                            {
                                SelraNia.Common.Logging.Log.ClientLog.Info("Template list has: " + string.Join(",", templateList.Select(x => x.ID.ToString() + "-" + x.Value.ToString()).ToArray()));
                                SelraNia.Common.Logging.Log.ClientLog.Info("Template Name wasnt found " + value);
                            }
                        }
                        break;
                    case "Priority":

                        // priority

                        string priority = value;
                        // A priority name missing from the lookup leaves item.Priority unchanged.
                        List<LookupValue> priorityList = excelLogic.GetLookupIDValue("FieldPriorityJSON");
                        LookupValue pri = priorityList.Find(delegate (LookupValue i)
                        {
                            return i.Value == priority;
                        });
                        if (pri == null)
                        {
                            break;
                        }
                        item.Priority = (int)(pri).ID;
                        break;
                    case "StartDate":
                        Item.StartDate = GetDateOrDateTime(value, useDateTime);
                        // GetDateOrDateTime returns MinValue for empty or unparsable text, and
                        // that case is replaced with the current time.
                        if (Item.StartDate == DateTime.MinValue)
                        {
                            Item.StartDate = System.DateTime.Now;
                        }
                        break;
                    case "DueDate":
                        // An empty due date keeps the item's existing value, while text that fails
                        // to parse becomes the current time.
                        if (string.IsNullOrEmpty(value))
                        {
                            break;
                        }

                        
                        Item.DueDate = GetDateOrDateTime(value, useDateTime);
                        if (Item.DueDate == DateTime.MinValue)
                        {
                            Item.DueDate = System.DateTime.Now;
                        }
                        break;
                    case "Status":
                        // status
                        string status = value;
                        // An unmatched status keeps the item's old value, but the range is still
                        // recorded.
                        LookupValue stat = excelLogic.GetLookupIDValue("FieldStatusJSON").Find(i => i.Value == status);
                        if (stat != null)
                        {
                            item.Status = (int)(stat).ID;
                        }

                        StatusRange = (itemRange);
                        break;
                    case "FolderName":
                        // folder
                        string folderName = value;
                        // An unmatched folder name keeps the item's folder, but the range is still
                        // recorded.
                        LookupValue folder = excelLogic.GetLookupIDValue("FieldFoldersJSON").Find(i => i.Value == folderName);
                        if (folder != null)
                        {
                            item.Folder = new IDNameItem((folder).ID, (folder).Value);
                        }

                        FolderRange = (itemRange);
                        break;
                    case "Comment":
                        Comment = value;
                        CommentRange = (itemRange);
                        break;
                    case "UpdateStatus":
                        UpdateStatusRange = (itemRange);
                        break;
                    case "AddToParemtItem":
                        // The raw cell text is handed to the caller through parentIds and is not
                        // stored on the item.
                        parentIds = value;
                        AddToParemtItemRange = (itemRange);
                        break;
                }


                // A numeric header is a custom field ID, and a header such as "12" selects the
                // lookup list named Field12JSON. IsNumeric also accepts dots, but long.TryParse
                // below then skips a header such as "1.5".
                if (IsNumeric(absIDStr))
                {
                    long fieldID;
                    List<LookupValue> fieldLookupValues = excelLogic.GetLookupIDValue("Field" + absIDStr + "JSON");

                    if (string.IsNullOrEmpty(value) && influencingFieldCannotChange)
                    {
                        column++;
                        continue;
                    }

                    // The column's data type comes from the report's column metadata, keyed by the
                    // same header text.
                    FieldDataTypeEnum type = (FieldDataTypeEnum)ExcelLogic.ExcelFileInfo.ReportInfo.ColumnsDic[absIDStr].DataType;
                    if (long.TryParse(absIDStr, out fieldID))
                    {
                        if (item.FieldsValues == null)
                        {
                            item.FieldsValues = new List<FieldValue>();
                        }

                        // An existing value for this field is updated in place; otherwise a blank
                        // FieldValue is added, so the column gets an entry.
                        FieldValue curChangedField = item.FieldsValues.Find(fv => fv.FieldID == fieldID);
                        if (curChangedField == null)
                        {
                            curChangedField = new FieldValue { DocID = item.DocID, FieldID = fieldID, PrincipalID = 0, Key = "", Value = "", };
                            item.FieldsValues.Add(curChangedField);
                        }

                        switch (type)
                        {
                            // Plain types keep the displayed text unchanged.
                            case FieldDataTypeEnum.TEXT:
                            case FieldDataTypeEnum.NUMBER:
                            case FieldDataTypeEnum.FLOAT:
                                curChangedField.Value = value;

                                break;
                            case FieldDataTypeEnum.dtHtml:
                                value = Convert.ToString(itemRange.Value);
                                value = FixExcelString(value);
                                curChangedField.Value = value;
                                break;
                            case FieldDataTypeEnum.LOOKUP:
                                {
                                    // parentID is the field this lookup depends on, taken from the
                                    // template's LookupParentID. parentLookupID is that parent
                                    // field's selected key in this item, or -1 when it has none.
                                    long parentLookupID = -1;
                                    long parentID = -1;

                                    var sel = "FieldID = " + absIDStr + " ";

                                    // Without a template dataset, rows is null and the value is
                                    // matched against the whole lookup list.
                                    DataRow[] rows = ds?.Fields.Select(sel);
                                    if (rows != null && rows.Length > 0)
                                    {
                                        SelraNia.Common.ClientDataSets.CTemplateDataset.FieldsRow fieldRow = (SelraNia.Common.ClientDataSets.CTemplateDataset.FieldsRow)rows[0];
                                        if (!fieldRow.IsLookupParentIDNull())
                                        {
                                            parentID = fieldRow.LookupParentID;
                                            if (parentID > 0)
                                            {
                                                // The parent's value must already be in
                                                // FieldsValues, either from the JSON or from an
                                                // earlier column in this row, for its key to narrow
                                                // the list.
                                                FieldValue parentField = Item.FieldsValues.Where(f => f.FieldID == parentID).FirstOrDefault();
                                                if (parentField != null && !string.IsNullOrEmpty(parentField.Key))
                                                {
                                                    parentLookupID = long.Parse(parentField.Key);
                                                }
                                                else
                                                {
                                                    parentLookupID = -1;
                                                }
                                            }

                                        }
                                    }

                                    if (parentID > 0)
                                    {
                                        // For example, if parent field 5 holds key 30, only lookup
                                        // values whose ParentID is 30 remain. With no parent key,
                                        // only values with ParentID -1 remain.
                                        fieldLookupValues = fieldLookupValues.Where(l => l.ParentID == parentLookupID).ToList();
                                    }

                                    LookupValue curLibValue = GetLookup(fieldLookupValues, value, absIDStr);
                                    if (curLibValue != null)
                                    {
                                        string newKey = (curLibValue).ID.ToString();
                                        string newValue = curLibValue.Value;
                                        bool previousValueChanged = false;
                                        // Influencing values are recomputed only when the selected
                                        // key differs from the stored one, so an unchanged cell
                                        // does not run them again.
                                        if (curChangedField.Key != newKey)
                                        {
                                            previousValueChanged = true;
                                        }

                                        curChangedField.Key = newKey;
                                        curChangedField.Value = newValue;
                                        if (previousValueChanged == true)
                                        {
                                            // A failed update stops the scan at once: later
                                            // columns are not read and NeedToSync is false.
                                            if (!SelraNiaLogic.UpdateInfluencingValues(userID, item, absIDStr, (curLibValue).ID.ToString(), this.ExcelLogic, ref influencingFieldCannotChange))
                                            {
                                                NeedToSync = false;
                                                ReturnMsg = "Error with influencing field!!!";
                                                return;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // Text that matches no candidate, including an empty cell,
                                        // sets both key and value to null.
                                        curChangedField.Key = curChangedField.Value = null;
                                    }
                                }
                                break;
                            case FieldDataTypeEnum.MULTILOOKUP:
                                // Each comma-separated name is matched on its own and unmatched
                                // names are dropped. For example, "Red, Blue, X" with Red=1 and
                                // Blue=2 gives Key "1,2" and Value "Red,Blue".
                                List<LookupValue> selectedLookupValues = GetMultiLookup(fieldLookupValues, value, absIDStr);
                                if (selectedLookupValues != null && selectedLookupValues.Count > 0)
                                {
                                    string listKey = string.Join(",", selectedLookupValues.Select(lv => lv.ID.ToString()).ToArray());
                                    string listValues = string.Join(",", selectedLookupValues.Select(lv => lv.Value).ToArray());
                                    bool previousValueChanged = false;

                                    if (curChangedField.Key != listKey)
                                    {
                                        previousValueChanged = true;
                                    }

                                    curChangedField.Key = listKey;
                                    curChangedField.Value = listValues;
                                    if (previousValueChanged == true)
                                    {
                                        if (!SelraNiaLogic.UpdateInfluencingValues(userID, item, absIDStr, listKey, this.ExcelLogic, ref influencingFieldCannotChange))
                                        {
                                            NeedToSync = false;
                                            ReturnMsg = "Error with influencing field!!!";
                                            return;
                                        }
                                    }
                                }
                                else
                                {
                                    // When nothing matches, the field is cleared to empty strings
                                    // rather than null, unlike the single lookup case.
                                    curChangedField.Value = curChangedField.Key = "";
                                }
                                break;
                            case FieldDataTypeEnum.USER:
                                if (value == null)
                                {
                                    value = "";
                                }

                                

                                // A column Extra setting of "1" allows several users; any other
                                // value limits the field to one.
                                string isEnabled = ExcelLogic.ExcelFileInfo.ReportInfo.ColumnsDic[absIDStr].Extra;
                                bool changedPart = true;

                                //when coming from the add-in the key is the disp name, since the participant doesnt have an id
                                if (curChangedField != null && !string.IsNullOrEmpty(curChangedField.Value)
                                    && curChangedField.Value.Trim() == value.Trim())
                                {
                                    changedPart = false;
                                }

                                if (changedPart)
                                {
                                    List<IDValue> partList = SelraNiaExcelLogic.GetIDValues(null, value);
                                    // More than one user in a single-user column marks the row as
                                    // not to sync, with a message built from the row-3 text of
                                    // that column; the key is still written below.
                                    if (isEnabled != "1" && partList.Count > 1)
                                    {
                                        NeedToSync = false;
                                        ReturnMsg = string.Format(Strings.UserFieldNotMultipleSelect,
                                        ((NetOffice.ExcelApi._Worksheet)ExcelLogic.ExcelFileInfo.ExcelActiveSheet).Cells[3, itemRange.Column].Text);

                                    }
                                    // Key and Value both become the comma-joined IDs; for example,
                                    // users 4 and 9 give "4,9".
                                    curChangedField.Key = string.Join(",", partList.Select(u => u.ID.ToString()).ToArray());
                                    curChangedField.Value = curChangedField.Key;
                                }

                                break;
                        }
                    }
                }

                // Every case that breaks out of the switches reaches this increment, while the
                // continue paths advance the column themselves.
                column++;

            }
            _Log.Debug("Exiting ExcelItemLineToSync Ctor, row: " + row + ", userID: " + userID + ", needToSync: " + NeedToSync.ToString() + ", item: " + JSONHelper.ToJSONReadOnly(item));
        }

        /// <summary>
        /// A '/' in these patterns stands for the current culture's date separator, because parsing
        /// passes a null format provider.
        /// </summary>
        public static string dateFormat = "dd/MM/yyyy";
        public static string dateTimeFormat = "dd/MM/yyyy HH:mm";
        public static string dateTimeJSONFormat = "yyyy-MM-ddTHH:mm:ss";
        /// <summary>
        /// Requires Item, which the constructor sets only for dirty items or when getDataIfNotDirty
        /// is true. The item is marked clean and its JSON is written to column 1, with
        /// IsChangeEventOff raised only for the duration of the write.
        /// </summary>
        public void SetNotDirty()
        {
            Item.IsDirty = false;
            string itemJSON = JSONHelper.ToJSONReadOnly(Item);
            SelraNiaExcelLogic.IsChangeEventOff = true;
            ItemRange.Value = itemJSON;
            SelraNiaExcelLogic.IsChangeEventOff = false;
        }
        /// <summary>
        /// Returns null, not an empty list, when the list is null or nothing matches. Names are
        /// trimmed, and curly apostrophes and quotes count as straight ones.
        /// </summary>
        public static List<LookupValue> GetMultiLookup(List<LookupValue> list, string str, string columnName)
        {
            List<LookupValue> mulit = null;
            if (list != null)
            {
                string[] splitstr = str.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);


                for (int i = 0; i < splitstr.Length; i++)
                {
                    string s = splitstr[i];
                    if (!string.IsNullOrEmpty(s))
                    {
                        LookupValue current = list.Find(delegate (LookupValue u)
                        {
                            return u.Value == s.Trim() || u.Value.Replace("’", "'").Replace("”", "\"") == s.Trim().Replace("’", "'").Replace("”", "\"");
                        });
                        if (current != null)
                        {
                            if (mulit == null)
                            {
                                mulit = new List<LookupValue>();
                            }
                            mulit.Add(current);
                        }
                    }
                }
            }
            return mulit;
        }

        /// <summary>
        /// Matches a single value with the same quote handling as GetMultiLookup but without
        /// trimming; empty text returns null.
        /// </summary>
        public LookupValue GetLookup(List<LookupValue> list, string str, string columnName)
        {
            LookupValue current = null;
            if (list != null && !string.IsNullOrEmpty(str))
            {
                _Log.Debug("Get Lookup: str: " + str + ", list: [" + string.Join(",", list.Select(i => i.Value).ToArray()) + "]");
                current = list.Find(i => i.Value == str || i.Value.Replace("”", "\"").Replace("’", "'") == str.Replace("”", "\"").Replace("’", "'"));

            }
            return current;
        }
        #region static methods
        static Dictionary<string, StatusEnum> StatusDic = new System.Collections.Generic.Dictionary<string, StatusEnum>();
        /// <summary>
        /// Only digits and dots count, so "12" and "1.2" are numeric while "-3" and " 12" are not.
        /// </summary>
        public static bool IsNumeric(string s)
        {
            if (string.IsNullOrEmpty(s))
            {
                return false;
            }
            foreach (char c in s)
            {
                if (!char.IsDigit(c) && c != '.')
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// uses the current useDateTime
        /// </summary>
        public DateTime GetDateOrDateTime(string str)
        {
            // Uses the report-wide setting, not the template-derived flag that the constructor
            // computes.
            return GetDateOrDateTime(str, ExcelLogic.ExcelFileInfo.ReportInfo.UseDateTime);
        }

        /// <summary>
        /// Empty input returns DateTime.MinValue, which callers use to mean no date.
        /// </summary>
        public static DateTime GetDateOrDateTime(string str, bool useDateTime)
        {
            DateTime dateTIme = DateTime.MinValue;
            if (!string.IsNullOrEmpty(str))
            {
                dateTIme = useDateTime ? GetDateTIme(str) : GetDate(str);
            }
            return dateTIme;
        }

        public static DateTime GetDate(string str)
        {
            DateTime dateTime = System.DateTime.MinValue;
            // Anything after the first space is dropped, so "05/03/2024 14:30" parses as the date
            // alone.
            if (str.Contains(" "))
            {
                str = str.Substring(0, str.IndexOf(" ")).Trim();
            }

            // The dd/MM/yyyy form is tried first, then yyyy-MM-ddTHH:mm:ss; if both fail, the
            // result is MinValue.
            if (!DateTime.TryParseExact(str, dateFormat, null, System.Globalization.DateTimeStyles.None, out dateTime)
                && !DateTime.TryParseExact(str, dateTimeJSONFormat, null, System.Globalization.DateTimeStyles.None, out dateTime))
            {
                dateTime = DateTime.MinValue;
            }
            return dateTime;
        }

        public static DateTime GetDateTIme(string str)
        {
            DateTime dateTime = System.DateTime.MinValue;
            // When the time pattern fails, GetDate is used, so a date-only cell still parses, at
            // midnight.
            if (!DateTime.TryParseExact(str, dateTimeFormat, null, System.Globalization.DateTimeStyles.None, out dateTime))
            {
                dateTime = GetDate(str);
            }
            return dateTime;
        }
        public int GetInt(string str)
        {
            int value = 0;
            if (!string.IsNullOrEmpty(str))
            {
                // Empty text gives 0; any other text must be a valid integer or int.Parse throws.
                value = int.Parse(str);
            }
            return value;
        }
        public double GetDouble(string str)
        {
            double value = 0;
            if (!string.IsNullOrEmpty(str))
            {
                // Empty text gives 0; any other text must parse as a double under the current
                // culture or double.Parse throws.
                value = double.Parse(str);
            }
            return value;
        }

        #endregion
        private void DebugMe()
        {
            _Log.Debug("DocID=" + Item.DocID);
            _Log.Debug("DocType=" + Item.DocType);
            _Log.Debug("Timestamp=" + Timestamp);
            _Log.Debug("Status=" + Item.Status);
            _Log.Debug("Comment=" + Comment);
        }

        private string FixHtml(string str)
        {
            // Only angle brackets are escaped; ampersands and quotes are left as they are.
            return str.Replace("<", "&lt;").Replace(">", "&gt;");
        }

        // removing the Unicode control char: RIGHT-TO-LEFT MARK, Code "0x200F", 8207
        private string FixExcelString(string str)
        {
            // Splitting on the mark and joining the parts removes every occurrence; null is
            // returned unchanged.
            if (str != null)
            {
                char[] chars = new char[] { (char)8207 };
                string[] splt = str.Split(chars, StringSplitOptions.RemoveEmptyEntries);
                str = string.Join("", splt);
            }
            return str;
        }
    }
}
