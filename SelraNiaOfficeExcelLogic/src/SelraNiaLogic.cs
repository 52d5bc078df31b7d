/*
 * Connects the Excel add-in to the client proxy and pushes spreadsheet rows back to the server as
 * documents. The constructor connects over IPC when needed, reads the account, culture and
 * settings, and fills a static table that maps a (current status, requested status) pair to a form
 * action. UpdateDoc does the main work: it loads the document or creates a draft, runs
 * RunValidations, copies system and custom fields from the row, validates, then saves, publishes
 * or applies a mapped status change, and finally moves folders and links parents. The static
 * UpdateInfluencingValues applies a template's default values to a row when a lookup cell changes,
 * using a static template cache. The remaining public methods refresh the workbook, open user and
 * multi-lookup pickers and cache delegate and license data, and most failures come back as
 * localized message strings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using SelraNia.Client.View.CommonControls.Users;
using System.Collections;
using SelraNia.Client.Logic.Helpers;
using SelraNia.Office.Excel.Logic.Entities;
using SelraNia.Client.Logic;
using SelraNia.Client.Common.IPC.Offline;
using SelraNia.Common.Excel;
using SelraNia.Common.Entities;


using SelraNia.Client.Common.Interfaces.ClientProxy;
using System.Globalization;
using SelraNia.Client.Process.Proxy;
using SelraNia.Client.Common.Resolve;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.Validation;
using SelraNia.Client.API;
using System.Diagnostics;
using SelraNia.Common.Logging;
using ExcelApi = SelraNia.Common.Excel;
using SelraNia.Common.Types;
using SelraNia.Client.View.Dialogs;
using SelraNia.Client.View;
using SelraNia.Shared.Resources;
using SelraNia.Shared.Resources.Enums;
using SelraNia.Client.Common.IPC;
using SelraNia.Common;
using SelraNia.Common.Helpers;
using SelraNia.Client.UI.MessageBoxExLib;
using System.Security.Permissions;
using SelraNia.Client.Logic.ExceptionManagement;
using System.Data;
using LookupValue = SelraNia.Office.Excel.Logic.Entities.LookupValue;
using StatusEnum = SelraNia.Common.Types.StatusEnum;
using DocRightsEnum = SelraNia.Common.Types.DocRightsEnum;
using DocTypeEnum = SelraNia.Common.Types.DocTypeEnum;
using FieldDataTypeEnum = SelraNia.Common.Types.FieldDataTypeEnum;
using ServerErrorCodes = SelraNia.Common.Logging.ServerErrorCodes;
using ValidationError = SelraNia.Shared.Resources.Enums.ValidationError;


namespace SelraNia.Office.Excel.Logic {
    public class SelraNiaLogic {
        #region Data Members

        /// <summary>
        /// Shared by every instance. Keys are "from_to" strings built by GetStatusesKey from the
        /// integer status values. Values are invoked by UpdateDoc as (account id, ref document,
        /// null). The table is filled only once, by the first constructor that reaches
        /// InitStatusUpdateDic.
        /// </summary>
        public static Dictionary<string, StatusUpdate> StatusUpdateDic = new Dictionary<string, StatusUpdate>();
        /// <summary>
        /// The constructor sets both ids to the proxy's account. UserAccountDelegateId is the id
        /// this class passes to its document, folder, report and cache calls.
        /// </summary>
        public Int64 UserAccountId, UserAccountDelegateId;
        /// <summary>
        /// Built on the first call to GetDelegateChooserDatasource and returned unchanged by every
        /// later call.
        /// </summary>
        Dictionary<Int64, string> _availableDelegates;
        /// <summary>
        /// Static cache of templates keyed by template id, filled lazily by
        /// UpdateInfluencingValues. An entry is never replaced, so later calls for the same
        /// template keep using the first copy loaded.
        /// </summary>
        private static Dictionary<Int64, CTemplateDataset> _InfluencingFields;
        public UsersTextBox usersTextBox;
        /// <summary>
        /// Per-instance cache from account id to a comma-separated list of template ids, filled by
        /// FillIfNotContainsProcessManagers.
        /// </summary>
        private Dictionary<Int64, string> ProcessManagers = new Dictionary<Int64, string>();
        public CultureInfo _userDefaultLanguageCulture;
        /// <summary>
        /// Three states: null means not yet checked, and otherwise it holds the cached answer of
        /// IsExcelAddinLicenseExists.
        /// </summary>
        private bool? bIsExcelAddinLicenseExists = null;
        private LogWrapper _Log;
        private bool _isConnected = false;
        /// <summary>
        /// True only when the user's settings allow Excel and the caller reports an info sheet. It
        /// stays null if the constructor throws before the assignment.
        /// </summary>
        public bool? CanExcel;
        
       

        #endregion

        #region Constructors

        /// <summary>
        /// Every exception is logged through Error and swallowed. A failure therefore leaves every
        /// field after the failing step at its default, for example a null culture or a null
        /// usersTextBox.
        /// </summary>
        public SelraNiaLogic(bool hasInfoSheet) {
            _Log = new LogWrapper();
			
            try {

                // The IPC initialisation in InitAB runs only when the client is not already
                // connected.
                if (!Client.Logic.Helpers.ConnectionHelper.IsClientConnected())
                {
                    InitAB();
                }

                Common.Config.APIManager.AssemblyName = "SelraNia.Client.Logic";

                // Both ids start as the logged-in account. The delegate id is the one later used
                // for server calls.
                UserAccountId = ClientProxy.Instance.DelegateAgentAPI.UserAccountId;
                UserAccountDelegateId = UserAccountId;
                _userDefaultLanguageCulture = ClientProxy.Instance.DelegateAgentAPI.GetCurrentCulture;
                Common.ClientDataSets.CSettingsDataSet userSettigsDS = ClientProxy.Instance.DelegateAgentAPI.GetUserSettings(UserAccountId, false);
                usersTextBox = new UsersTextBox();

                // Combines the account's Excel permission with the hasInfoSheet flag supplied by
                // the caller.
                CanExcel = userSettigsDS.CanExcel && hasInfoSheet;

                // Runs after the proxy calls above, so if any of them throws, this instance never
                // fills the shared status table.
                InitStatusUpdateDic();

            }
            catch (Exception ex) {
                Error(ex);
            }
        }

       

        #endregion
        #region Private Methods
        /// <summary>
        /// Fills the table only while it is empty, so repeated construction adds no duplicate keys.
        /// Each entry allows one status transition. Reopening from Completed, Frozen, Canceled,
        /// Declined or Draft all map to ReopenTasks. UpdateDoc rejects any pair missing from this
        /// table with the InvalidStatus message.
        /// </summary>
        private void InitStatusUpdateDic()
        {
            if (StatusUpdateDic.Count == 0)
            {
                StatusUpdateDic.Add(GetStatusesKey(StatusEnum.New, StatusEnum.WaitingToPublish), EntityFormActionsHelper.Instance.Publish);
                StatusUpdateDic.Add(GetStatusesKey(StatusEnum.WaitingToPublish, StatusEnum.InProgress), EntityFormActionsHelper.Instance.ImOnIt);
                StatusUpdateDic.Add(GetStatusesKey(StatusEnum.WaitingToPublish, StatusEnum.Completed), EntityFormActionsHelper.Instance.Complete);
                StatusUpdateDic.Add(GetStatusesKey(StatusEnum.WaitingToPublish, StatusEnum.Canceled), EntityFormActionsHelper.Instance.Cancel);
                StatusUpdateDic.Add(GetStatusesKey(StatusEnum.WaitingToPublish, StatusEnum.Frozen), EntityFormActionsHelper.Instance.Freeze);
                StatusUpdateDic.Add(GetStatusesKey(StatusEnum.WaitingToPublish, StatusEnum.Declined), EntityFormActionsHelper.Instance.Decline);
                StatusUpdateDic.Add(GetStatusesKey(StatusEnum.InProgress, StatusEnum.Completed), EntityFormActionsHelper.Instance.Complete);
                StatusUpdateDic.Add(GetStatusesKey(StatusEnum.InProgress, StatusEnum.Canceled), EntityFormActionsHelper.Instance.Cancel);
                StatusUpdateDic.Add(GetStatusesKey(StatusEnum.InProgress, StatusEnum.Frozen), EntityFormActionsHelper.Instance.Freeze);
                StatusUpdateDic.Add(GetStatusesKey(StatusEnum.InProgress, StatusEnum.Declined), EntityFormActionsHelper.Instance.Decline);
                StatusUpdateDic.Add(GetStatusesKey(StatusEnum.Completed, StatusEnum.InProgress), EntityFormActionsHelper.Instance.ReopenTasks);
                StatusUpdateDic.Add(GetStatusesKey(StatusEnum.Frozen, StatusEnum.InProgress), EntityFormActionsHelper.Instance.ReopenTasks);
                StatusUpdateDic.Add(GetStatusesKey(StatusEnum.Canceled, StatusEnum.InProgress), EntityFormActionsHelper.Instance.ReopenTasks);
                StatusUpdateDic.Add(GetStatusesKey(StatusEnum.Declined, StatusEnum.InProgress), EntityFormActionsHelper.Instance.ReopenTasks);
                StatusUpdateDic.Add(GetStatusesKey(StatusEnum.Draft, StatusEnum.InProgress), EntityFormActionsHelper.Instance.ReopenTasks);
                StatusUpdateDic.Add(GetStatusesKey(StatusEnum.Draft, StatusEnum.Completed), EntityFormActionsHelper.Instance.Complete);
            }
        }

        /// <summary>
        /// Casts both enum values to int and defers to the integer overload, so keys built from
        /// enums and keys built from raw row statuses match.
        /// </summary>
        private string GetStatusesKey(StatusEnum fromStatus, StatusEnum toStatus)
        {
            return GetStatusesKey((int)fromStatus, (int)toStatus);
        }

        private string GetStatusesKey(int fromStatus, int toStatus)
        {
            // For example, a from value of 3 and a to value of 5 give the key "3_5".
            return fromStatus.ToString() + "_" + toStatus.ToString();
        }

        /// <summary>
        /// First tries a one-way connectivity check. An IpcAccessDeniedException falls back to
        /// blocking until the account id is known, and any other exception is logged. The elapsed
        /// time is logged at the end.
        /// </summary>
        private void InitAB()
        {
            try
            {
                LoggingTimer time = new LoggingTimer();

                _Log.Info("Excel Addin Initializing IPC");
                IProxy proxy = ABClientAPI.IpcProxy;
                _Log.Debug("Excel Addin Checking connectivity to server");
                try
                {
                    // If this call returns without throwing, the connection is treated as
                    // established.
                    proxy.CheckConnectivityStatus(IpcClientCommunicationTypeEnum.OneWayCommunication);
                    _isConnected = true;
                }
                catch (Client.Common.IPC.Exceptions.IpcAccessDeniedException)
                {
                    _Log.Info("Excel Addin Could not connect to server");
                    //initializes IPC Channel
                    // blocks until user account ID is known
                    if (proxy.DelegateAgentAPI.BlockWhileAccountIDUnknown())
                    {
                        _isConnected = true;
                    }
                    else
                    {
                        //waited too long
                        _Log.Error("Excel Addin Account not valid", true);
                    }
                }

                // Logs the message returned by time.End, which includes the elapsed time of the
                // whole initialisation.
                _Log.Info(time.End("Excel Addin IPC Init completed."));
            }
            catch (Exception e)
            {
                _Log.Error(e.Message, e, true);
            }
        }

       
        #endregion
        #region Public Methods

        ///<summary>
        ///Update the influencing field values
        ///</summary>
        public static bool UpdateInfluencingValues(Int64 userID, ExcelItem item, string fieldIDStr, string lookupID, SelraNiaExcelLogic ExcelLogic, ref bool hasInfluencingField) {
            // Returns false for a null item, for a template that is not cached and cannot be
            // loaded, or for any exception. It returns true in every other case, including when
            // nothing was changed. hasInfluencingField is only ever set to true here and is never
            // reset. Any changes already made to the item remain if a later step throws.
            LogWrapper Log = new LogWrapper();

            try {
                if (item == null) {
                    Log.Error("Excel setInfluencingFieldValues got null entity", true);
                    return false;
                }

                // A row without a template has no influencing fields, so this counts as success
                // with nothing changed.
                if (item.Template.ID <= 0)
                    return true; // No Template - No Influencing Field

                //Get Template 
                CTemplateDataset templateDS = ABClientAPI.TemplateManager.GetTemplate(userID, item.Template.ID);
               
                // Chooses hour or day precision for the StartDate shift below. The user setting is
                // read first and then overridden by the template's duration type when the template
                // was loaded. A failure keeps whatever value had been assigned.
                bool useDateTime = false;

                try
                {
                    useDateTime = ClientProxy.Instance.DelegateAgentAPI.GetUserSettings(userID, false).UseDateTime;

                    if (templateDS != null)
                    {
                        useDateTime = templateDS.Template[0].Duration == (int)DurationType.HoursDuration;
                    }
                }
                catch (Exception ex)
                {
                    Common.Logging.Log.GetLog().Error("failed getting useDateTime for user: " + userID + "templateID: " + item.Template.ID, ex);
                }

                Int64 templateFieldID = -1;


                // When parsing fails, TryParse leaves 0. That id is rejected below only when the
                // template is not yet cached.
                Int64.TryParse(fieldIDStr, out templateFieldID);


                if (_InfluencingFields == null)
                    _InfluencingFields = new Dictionary<long, CTemplateDataset>();


                //init the static _influencing fields dictionary
                if (!_InfluencingFields.ContainsKey(item.Template.ID)) {

                    if (templateDS == null || templateFieldID <= 0) {
                        Log.Error("Excel setInfluencingFieldValues got null template entity " + templateFieldID, true);
                        return false;
                    }

                    _InfluencingFields.Add(item.Template.ID, templateDS);

                }
                bool IsInfluencing = false;
                try
                {
                    // Any failure here, such as a field id not found in the template, leaves
                    // IsInfluencing false. The method then returns true with no changes.
                    IsInfluencing = _InfluencingFields.ContainsKey(item.Template.ID) && _InfluencingFields[item.Template.ID].GetFieldByID(templateFieldID).IsInfluencing;
                }
                catch (Exception ex)
                {
                    Log.Info("Is influencing didnt find in template " + item.Template.ID + " field " + templateFieldID, ex);
                }

                if (IsInfluencing) {

                   hasInfluencingField = true;

                    Log.Debug("Excel Set Influencing Field Values started for template " + item.Template.ID + " and field " + templateFieldID
                                        + " and lookup " + lookupID);


                    // ToIdList keeps only numeric ids, so the lookup text cannot change the filter
                    // expression. For example, "12, 7,x" becomes "LookupID IN (12,7)".
                    string sql = string.Format("TemplateID = {0} AND FieldID = {1} AND LookupID IN ({2})", item.Template.ID, templateFieldID, ToIdList(lookupID));
                    //if its a multi lookup then all the lock fields are already in the fields so we get them all by template id and field id
                    bool isMultiLookup = false;
                    float luid = 0;
                    
                    // For a FLOAT field the cell holds a number rather than a lookup id. All
                    // default rows of the field are selected and then kept by range instead of by
                    // id. If the number cannot be parsed, the LogicException is caught below and
                    // the method returns false.
                    if (_InfluencingFields[item.Template.ID].GetFieldByID(templateFieldID).DataType == (int)FieldDataTypeEnum.FLOAT)
                    {
                        if (!float.TryParse(lookupID,out luid))
                        {
                          throw new LogicException("",ServerErrorCodes.DefaultValuesParameterException);
                        }
                        isMultiLookup = true;
                        sql = string.Format("TemplateID = {0} AND FieldID = {1} ", item.Template.ID, templateFieldID);
                    }

                    // Runs the filter against the cached template's default-value table, not
                    // against a fresh server copy.
                    DataRow[] dr = _InfluencingFields[item.Template.ID].FieldsDefaults.Select(sql);

                    //At least one row was found
                    if (dr.Length != 0) {
                        Log.Debug("Excel setInfluencingFieldValues found " + dr.Length + " default values for template " + item.Template.ID);
                        foreach (DataRow row in dr) {
                            CTemplateDataset.FieldsDefaultsRow fieldRow = (CTemplateDataset.FieldsDefaultsRow)row;

                            if(isMultiLookup)
                            {
                                // Rows without a stored range cannot match a numeric value and are
                                // skipped.
                                if(string.IsNullOrEmpty(fieldRow.Range))
                                    continue;


                                // Both bounds are inclusive. For example, with the range 5 to 10,
                                // the value 7.5 applies the row, while 12 or 4.9 skip it.
                                if(luid < JSONHelper.ToObject<FieldDefaultRange>(fieldRow.Range).Lower ||
                                   luid > JSONHelper.ToObject<FieldDefaultRange>(fieldRow.Range).Upper )
                                    continue;
                            }

                            // A CustomFieldID of -1 marks a default for a built-in item property,
                            // selected by the row's Name. Names not listed in the switch are
                            // ignored.
                            if (fieldRow.CustomFieldID == -1) // Update non custom item
                            {

                                switch (fieldRow.Name) {
                                    case "Subject":
                                        Log.Debug("Excel changing Subject due to influencing field " + fieldRow.Value);
                                        item.Subject = fieldRow.Value;
                                        break;
                                    case "Description":
                                        Log.Debug("Excel changing Description due to influencing field " + fieldRow.Value);
                                        item.Description = fieldRow.Value;
                                        break;
                                    // The value is a count of hours added to the start date,
                                    // whatever the template's duration mode. Text that does not
                                    // parse gives 0, so the due date becomes the start date.
                                    // Negative values, a missing start and DateTime.MinValue leave
                                    // the due date alone. For example, a start at 09:00 with the
                                    // value 8 gives a due time of 17:00.
                                    case "Duration":
                                        Log.Debug("Excel changing Duration due to influencing field " + fieldRow.Value);
                                        int value;
                                        Int32.TryParse(fieldRow.Value, out value);
                                        if (value < 0)
                                            break;
                                        if (!item.StartDate.HasValue)
                                            break;

                                        if (item.StartDate != DateTime.MinValue)
                                            item.DueDate = item.StartDate.Value.AddHours((double)value);
                                        break;
                                    case ColumnNameEnum.TO:
                                        Log.Debug("Excel changing Recipients due to influencing field " + fieldRow.Value);
                                        // The value is a comma-separated list of account ids, and
                                        // entries that are not numeric are dropped. The whole TO
                                        // list is replaced by entries that carry only IDs, with no
                                        // names set.
                                        List<string> recipients = fieldRow.Value == null ? (new List<string>()) : fieldRow.Value.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries).ToList();
                                        List<Int64> idRecipients = new List<long>();
                                        foreach (string recip in recipients) {
                                            Int64 id = -1;
                                            if (Int64.TryParse(recip, out id)) {
                                                idRecipients.Add(id);
                                            }
                                        }
                                        item.TO = idRecipients.Select(x => new ExcelApi.IDNameItemWithStatus { ID = x }).ToList();
                                        break;
                                    case ColumnNameEnum.CC:
                                        Log.Debug("Excel changing Viewers due to influencing field " + fieldRow.Value);
                                        // Same parsing as TO. The viewer list is replaced entirely
                                        // by ID-only entries.
                                        List<string> viewers = fieldRow.Value == null ? (new List<string>()) : fieldRow.Value.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries).ToList();
                                        List<Int64> idViewers = new List<long>();
                                        foreach (string viewer in viewers) {
                                            Int64 id = -1;
                                            if (Int64.TryParse(viewer, out id)) {
                                                idViewers.Add(id);
                                            }
                                        }
                                        item.CC = idViewers.Select(x => new IDNameItem { ID = x }).ToList();
                                        break;
                                    // Moves the item to the default start date and shifts the due
                                    // date so the existing span is kept. This needs both dates
                                    // present and a parseable value. For example, a span of 3 days
                                    // and a new start on day 10 gives a due date on day 13.
                                    case "StartDate":
                                        Log.Debug("Excel changing Viewers due to influencing field " + fieldRow.Value);
                                        DateTime startDate;
                                        if (!DateTime.TryParse(fieldRow.Value, out startDate))
                                            break;
                                        if (!item.DueDate.HasValue)
                                            break;



                                        if (!item.StartDate.HasValue)
                                            break;

                                        TimeSpan span = item.DueDate.Value - item.StartDate.Value;

                                        if (useDateTime)
                                        {
                                            item.DueDate = startDate.AddHours(span.TotalHours);
                                        }
                                        else
                                        {
                                            item.DueDate = startDate.AddDays(span.TotalDays);

                                        }
                                        item.StartDate = startDate;
                                        break;
                                }
                            }
                            else {// Update custom field
                                // Reuses the row's value for this custom field if one exists.
                                // Otherwise it adds a new one whose Key and Value both start as
                                // the raw default.
                                ExcelApi.FieldValue field = item.FieldsValues.Find(fv => fv.FieldID == fieldRow.CustomFieldID);
                                if (field == null) {
                                    field = new ExcelApi.FieldValue {
                                        DocID = item.DocID,
                                        FieldID = fieldRow.CustomFieldID,
                                        Key = fieldRow.Value,
                                        Value = fieldRow.Value
                                    };
                                    item.FieldsValues.Add(field);
                                }
                                Log.Debug("Excel changing custom field " + fieldRow.CustomFieldID.ToString() + " due to influencing field " + fieldRow.Value);

                                // Defaults to TEXT with extra "0" when the sheet has no column for
                                // this field. Extra is read only for CheckBox columns, where "1"
                                // selects the merging branch below.
                                FieldDataTypeEnum datatType = FieldDataTypeEnum.TEXT;
                                string extra = "0";
                                string defaultValue = fieldRow.Value;
                                if (ExcelLogic.ExcelFileInfo.ReportInfo.ColumnsDic.ContainsKey(fieldRow.CustomFieldID.ToString())) {
                                    datatType = (FieldDataTypeEnum)ExcelLogic.ExcelFileInfo.ReportInfo.ColumnsDic[fieldRow.CustomFieldID.ToString()].DataType;
                                    if (datatType == FieldDataTypeEnum.CheckBox)
                                        extra = ExcelLogic.ExcelFileInfo.ReportInfo.ColumnsDic[fieldRow.CustomFieldID.ToString()].Extra;
                                    Log.Debug("Checking DataType for custom field: " + fieldRow.CustomFieldID.ToString());
                                    if ( datatType == FieldDataTypeEnum.BOOL && defaultValue != null) {
                                        Log.Debug("Excel custom field is bool");
                                        // A YesNo default of "1" becomes the localized Yes caption
                                        // and anything else becomes No. This matches the caption
                                        // comparison in FillCustomFields. The cached template row
                                        // keeps its stored value.
                                        defaultValue = defaultValue.Trim() == "1" ? Captions.ResourceManager.GetString("Yes", ClientProxy.Instance.DelegateAgentAPI.GetCurrentCulture) : Captions.ResourceManager.GetString("No", ClientProxy.Instance.DelegateAgentAPI.GetCurrentCulture);
                                    }
                                }
                                else {
                                    Log.Debug("custom field: " + fieldRow.CustomFieldID.ToString() + " doesnt exist in the ColumnsDic");
                                }

                                Log.Debug("Adding value: " + defaultValue + " to item");

                                // Multi-valued fields, meaning a CheckBox whose extra is "1" or a
                                // MULTILOOKUP, merge the default ids into the existing keys
                                // without repeats. Every other type simply overwrites. For
                                // example, keys "3,5" with the default "5,8" give "3,5,8", and
                                // Value is then set to the same id list.
                                if(!string.IsNullOrEmpty(field.Value))
                                {
                                    if ((datatType == FieldDataTypeEnum.CheckBox && extra == "1") || datatType ==  FieldDataTypeEnum.MULTILOOKUP)
                                    {
                                        var values = field.Key.Split(',').ToList();
                                        foreach (var fValue in defaultValue.Split(',').ToList())
                                        {
                                            // The match is an exact string compare with no
                                            // trimming, so "5" and " 5" count as different
                                            // entries.
                                            if (!values.Contains(fValue))
                                            {
                                                values.Add(fValue);
                                            }
                                        }
                                        field.Value = string.Join(",", values.ToArray());
                                        field.Key = string.Join(",", values.ToArray());
                                    }
                                    else
                                    {
                                        field.Value = defaultValue;
                                        field.Key = defaultValue;
                                    }
                                }
                                else
                                {
                                    field.Value = defaultValue;
                                    field.Key = defaultValue;
                                }
                               
                            }
                        }
                    }
                }
            }
            catch (Exception ex) {
                // The item keeps any changes made before the failure.
                Log.Error("Excel setInfluencingFieldValues Failed for template " + item.Template.ID, ex, true);
                return false;
            }

            return true;
        }

        /// <summary>
        /// The sign of id chooses the source: a negative value is a report id (so -42 opens report
        /// 42) and a positive value is a view id. Zero does nothing. An empty return means success,
        /// and otherwise a localized error text is returned. closeCurrentFileDelegate runs only
        /// after the new workbook has been opened.
        /// </summary>
        public string RefreshExcel(Int64 id, string additionalInfo, Action closeCurrentFileDelegate) {
            string msg = "";

            try {
                if (id < 0) {
                    id = -id;

                    ReportDataSet[] reportDSs;

                    reportDSs = ClientProxy.Instance.ReportsAPI.GetReportsByIDs(UserAccountDelegateId,
                                                        new long[] {
                                                            id
                                                        });

                    if (reportDSs.Length != 0) {
                        ClientProxy.Instance.ReportsAPI.OpenReport(UserAccountDelegateId, reportDSs[0]);
                        if (closeCurrentFileDelegate != null)
                            closeCurrentFileDelegate();
                    }
                    else {
                        _Log.Error("Error in RefreshExcel - reportDSs returned null", true);
                        msg = ExcelStrings.ResourceManager.GetString("ErrorWhileRefreshingExcel", _userDefaultLanguageCulture);// "An error occurred while refereshing the excel. Please contact your account administrator";
                    }
                }
                else if (id > 0) {

                    string excelSTR = ClientProxy.Instance.ReportsAPI.GetExcelByViewID(UserAccountDelegateId, id, additionalInfo);
                    // The server returns this literal marker instead of workbook content when the
                    // account may not open the view.
                    if (excelSTR == "NoPermission") {
                        _Log.Error("Error in RefreshExcel - User " + UserAccountDelegateId + " has no permission for View " + id, true);
                        msg = ExcelStrings.ResourceManager.GetString("NoPermissionsToRefreshThisExcel", _userDefaultLanguageCulture); // "You do not have permissions to refresh this excel";
                    }
                    else if (!string.IsNullOrEmpty(excelSTR)) {
                        ClientProxy.Instance.ReportsAPI.OpenView(UserAccountDelegateId, id, excelSTR);
                        if (closeCurrentFileDelegate != null)
                            closeCurrentFileDelegate();
                    }
                    else {
                        _Log.Error("Error in RefreshExcel - excel string is empty", true);
                        msg = ExcelStrings.ResourceManager.GetString("ErrorWhileRefreshingExcel", _userDefaultLanguageCulture); // "An error occurred while refereshing the excel. Please contact your account administrator";
                    }

                }


            }
            catch (Exception ex) {
                _Log.Error("Error in RefreshExcel", ex, true);
                msg = ExcelStrings.ResourceManager.GetString("ErrorWhileRefreshingExcel", _userDefaultLanguageCulture); // "An error occurred while refereshing the excel. Please contact your account administrator";
            }


            return msg;
        }

        /// <summary>
        /// Returns a localized "updated" text with a timestamp on success, and otherwise a
        /// validation, permission or error message. It also sets the calling thread's UI culture,
        /// which stays set after the call returns. SyncStatus becomes Yes only on full success, and
        /// becomes Error only in the general exception handler.
        /// </summary>
        public string UpdateDoc(ExcelItemLineToSync excelItem, string parentIds = "") {
            System.Threading.Thread.CurrentThread.CurrentUICulture = _userDefaultLanguageCulture;

            string msg = "";
            bool wasRightsInvalid = false;
            try {
                CDocDataSet cDoc = null;
                // The template is taken from the client cache and only when the row has one. A
                // null typeDS skips the template permission check and the custom fields.
                CTemplateDataset typeDS = (excelItem.Item.Template.ID > 0) ? ClientProxy.Instance.CacheAPI.GetObject<CTemplateDataset>(UserAccountDelegateId, excelItem.Item.Template.ID) : null;

                if (excelItem.Item.DocID > 0) {
                    _Log.Debug("UpdateDoc - getting item " + excelItem.Item.DocID);
                    // An existing document is reloaded from the server. If no document comes back,
                    // the update stops with NoItemPermission before any validation or save.
                    DataEntity<CDocDataSet> primaryDocDS = ClientProxy.Instance.EntityAPI.ActionItem.GetEntity(UserAccountDelegateId, excelItem.Item.DocID);
                    long primaryDocID = primaryDocDS != null && primaryDocDS.Data != null ? primaryDocDS.Data.PrimaryDoc.DocID : -1;
                    if (primaryDocID > 0) {
                        _Log.Debug("UpdateDoc - found item " + primaryDocID);
                        cDoc = primaryDocDS.Data;
                    }
                    else {
                        _Log.Debug("UpdateDoc - didn't found item " + primaryDocID + ", canceling update!!!");
                        return Strings.NoItemPermission;
                    }

                }
                else {
                    // Only new documents check the template's CanUse flag. The LogicException is
                    // turned into the returned message by the catch below.
                    if (typeDS != null) {
                        if (!typeDS.Template[0].CanUse) {
                            throw new LogicException(Strings.TemplateNoPermission, ServerErrorCodes.UNAUTHORIZED_ACCESS);
                        }
                    }

                    // Decides the draft's type. It starts as Action, the row's DocType overrides
                    // that, and the template's DocType wins when a template is loaded.
                    DocTypeEnum draftDocType = (DocTypeEnum.Action);
                    try {
                        draftDocType = (DocTypeEnum)excelItem.Item.DocType;
                    }
                    catch (Exception ex) {
                        _Log.Error("Update Doc - Error setting doc type for item " + excelItem.Item.DocID, ex, true);
                    }
                    if (typeDS != null && typeDS.Template.Count > 0) {
                        draftDocType = (DocTypeEnum)typeDS.Template[0].DocType;
                    }


                    // The log shows 1 for an Action and 2 for any other type.
                    _Log.Debug("Update Doc - Creating draft for user " + UserAccountDelegateId + " of type " + (draftDocType == DocTypeEnum.Action ? 1 : 2));
                    cDoc = ABClientAPI.DocFactory.CreateDraft(UserAccountDelegateId, draftDocType, typeDS, null, null);
                    // A new draft takes its status from the row and its start date from the date
                    // part of the row's CreatedOn, or from today when that is empty.
                    cDoc.PrimaryDoc.UserStatus = excelItem.Item.Status;
                    cDoc.PrimaryDoc.StartDate = excelItem.Item.CreatedOn.HasValue ? excelItem.Item.CreatedOn.Value.Date : DateTime.Now.Date;
                }

                _Log.Debug("Update Doc - Running validations");

                bool forceCopyDescription = false;

                // RunValidations may shorten the row's subject, rewrite its description and the
                // sheet cells, flag ignored changes in wasRightsInvalid, and request a forced
                // description copy. When it returns false, msg holds the reason and nothing is
                // saved.
                if (RunValidations(cDoc, typeDS, ref excelItem, out msg, ref wasRightsInvalid, out forceCopyDescription)) {
                    _Log.Debug("Update Doc - filling system fields, force copy description: " + forceCopyDescription.ToString());
                    // System and custom fields are filled before the validator runs, so the
                    // validator checks the merged document.
                    FillSystemFields(cDoc, excelItem, forceCopyDescription);

                    if (typeDS != null) {
                        _Log.Debug("Update Doc - filling custom fields " + excelItem.Item.DocID);
                        FillCustomFields(cDoc, excelItem, typeDS);
                    }
                    else {
                        _Log.Debug("Update Doc - no custom fields to fill for doc " + excelItem.Item.DocID);
                    }

                    try {
                        _Log.Debug("Update Doc - GetValidator started ");


                        // The validator works on the filled document. A ValidationException is
                        // rethrown only when it carries errors, so one with an empty error list is
                        // ignored.
                        var validator = ValidatorFactory.GetValidator(UserAccountDelegateId, cDoc, typeDS, false);
                        validator.Validate();

                        _Log.Debug("Update Doc - GetValidator finished ");

                    }
                    catch (ValidationException validationException) {
                        _Log.Debug("Update Doc - GetValidator failed ");
                        if (validationException.ValidationErrors.Count > 0) {
                            throw validationException;
                        }

                    }
                    // Saves or publishes directly when the status is unchanged, when the row is a
                    // meeting, or when Draft is requested. Draft and Saved call Save, and every
                    // other status calls Publish. For a new document, numerator bookmarks are
                    // replaced first.
                    if (cDoc.PrimaryDoc.UserStatus == excelItem.Item.Status || excelItem.Item.DocType == (int)DocTypeEnum.Meeting || excelItem.Item.Status == (int)StatusEnum.Draft) {
                        _Log.Debug("Update Doc -setting numerator before publish");
                        SetExcelItemNumeratorBeforePublish(UserAccountDelegateId, ref cDoc, typeDS);
                        if (excelItem.Item.Status == (int)StatusEnum.Draft || excelItem.Item.Status == (int)StatusEnum.Saved) {
                            _Log.Debug("Update Doc - saving item");
                            EntityFormActionsHelper.Instance.Save(UserAccountDelegateId, ref cDoc, null);
                        }
                        else {
                            _Log.Debug("Update Doc - publishing item");
                            EntityFormActionsHelper.Instance.Publish(UserAccountDelegateId, ref cDoc, null);
                        }
                    }
                    else {
                        // Any other status change is looked up in the shared table using the
                        // document's current status and the requested status. Only New to
                        // WaitingToPublish also needs numerator bookmarks, since it is the only
                        // mapped transition that publishes.
                        string key = GetStatusesKey(cDoc.PrimaryDoc.UserStatus, excelItem.Item.Status);

                        _Log.Debug("Update Doc - got status key " + key);

                        if (key == GetStatusesKey(StatusEnum.New, StatusEnum.WaitingToPublish))
                        {
                            SetExcelItemNumeratorBeforePublish(UserAccountDelegateId, ref cDoc, typeDS);
                        }

                        if (StatusUpdateDic.ContainsKey(key)) {
                            StatusUpdateDic[key](UserAccountDelegateId, ref cDoc, null);
                            try {
                                // Reloads the document after the action so the values written back
                                // below match the server. If the reload fails, it is logged and
                                // the document from the action is kept.
                                DataEntity<CDocDataSet> primaryDocDS = ClientProxy.Instance.EntityAPI.ActionItem.GetEntity(UserAccountDelegateId, excelItem.Item.DocID);
                                _Log.Debug("Update Doc - recieved doc " + (primaryDocDS != null && primaryDocDS.Data != null ? primaryDocDS.Data.PrimaryDoc.DocID : -1));
                                cDoc = primaryDocDS.Data;
                            }
                            catch (Exception e) {
                                _Log.Debug("Excel Addin failed to retreive cDoc from server after status update ", e);
                            }

                        }
                        else {
                            // A transition missing from the table leaves the document unsaved.
                            // This non-empty message also stops the success handling below.
                            msg = ExcelStrings.ResourceManager.GetString("InvalidStatus", _userDefaultLanguageCulture); // "Status Change Is not Allowed";
                        }
                    }


                    if (excelItem.Item.Folder.ID != (Int64)SystemFolders.Recycle &&       // if deleted
                        excelItem.Item.Folder.ID != (Int64)SystemFolders.Root &&         // if inbox
                        excelItem.Item.Folder.ID != cDoc.PrimaryDoc.FolderID &&      // and folder id changed
                        excelItem.Item.DocID > 0 &&                                 // and docID > 0
                        excelItem.Item.Folder.ID > 0)                               // and new folder id > 0
                    {
                        //move to new folder
                        _Log.Debug("Update Doc - move from folder " + cDoc.PrimaryDoc.FolderID + " to folder " + excelItem.Item.Folder.ID);
                        // The document's current folder is passed as the source folder, so the
                        // move starts from where the server document actually is.
                        ClientProxy.Instance.FolderAPI.MoveToFolder(UserAccountDelegateId, new List<long>() { excelItem.Item.DocID }, excelItem.Item.Folder.ID, cDoc.PrimaryDoc.FolderID);
                        _Log.Debug("Update Doc - move from folder finished");
                    }

                    // Parent linking happens after the document was saved. Any parent error makes
                    // the result a failure message even though the document itself was stored.
                    msg += AddParentsToDoc(parentIds, cDoc);

                    if (string.IsNullOrEmpty(msg)) {
                        _Log.Debug("Update Doc - update succeeded");
                        // Writes the server's id, status and sender back to the row, so a newly
                        // created row is linked to its document on the next sync.
                        excelItem.SyncStatus = SyncEnum.Yes;
                        excelItem.Item.DocID = cDoc.PrimaryDoc.DocID;
                        excelItem.Item.Status = cDoc.PrimaryDoc.UserStatus;
                        excelItem.Item.From.ID = cDoc.PrimaryDoc.FromUser;
                        // Update Rights in case of update from opened and unsynced Create
                        if (excelItem.Item.Rights == null || excelItem.Item.Rights.Count == 0) {
                            // A row with no rights yet gets its sender as the only administrator.
                            excelItem.Item.Rights = new List<IDNameItemWithAccessRight>() { new IDNameItemWithAccessRight(excelItem.Item.From.ID, "", (int)DocRightsEnum.ADMINISTRATOR) };

                        }


                        // The timestamp uses the thread's current culture. Setting
                        // CurrentUICulture above does not change that formatting.
                        msg = ExcelStrings.ResourceManager.GetString("UpdatedSuccessfully", _userDefaultLanguageCulture) + " " + DateTime.Now.ToString();

                        if (wasRightsInvalid) {
                            msg += ExcelStrings.ResourceManager.GetString("InvalidRight", _userDefaultLanguageCulture); //" (invalid rights were ignored)";
                        }




                    }

                }

            }
            catch (ValidationException validationException) {
                _Log.Error(validationException.Message, validationException, true);
                msg = validationException.GetErrorsString();
            }
            catch (LogicException lex) {
                _Log.Debug("Excel Addin logic Error ", lex);
                _Log.Error(lex.Message, lex, true);

                // HelpLink is preferred when present and is used as the user-facing text.
                // Otherwise the exception message is used.
                msg = lex.HelpLink ?? lex.Message;
            }
            catch (Exception ex) {
                _Log.Error("Excel Addin unknown Error ", ex, true);
                // For a server idle error with a message, the literal backslash-n sequences in the
                // text become real line breaks. Other logic errors are translated, and non-logic
                // errors fall back to HelpLink or Message.
                LogicException logicEx = ExceptionHandler.ExtractLogicException(ex);
                if (logicEx != null) {
                    if (logicEx.ErrorCode == ServerErrorCodes.ServerIdleGeneralException && !string.IsNullOrEmpty(logicEx.Message)) {
                         msg = logicEx.Message.Replace("\\n", "\n");
                    }
                    else {
                        msg = ExceptionHandler.Translate(logicEx);
                    }
                }
                else {
                    msg = (ex.Message.Contains("LogicException")) && !string.IsNullOrEmpty(ex.HelpLink) ? ex.HelpLink : ex.Message;

                }

                excelItem.SyncStatus = SyncEnum.Error;

                _Log.Debug("Excel Addin Error Updating Doc from Excel addin ", ex);


            }
            finally {

                _Log.Debug("Excel Addin updated item ID:" + excelItem.Item.DocID.ToString() + "\r\n Return Msg: " + msg);


            }

            return msg;

        }

        /// <summary>
        /// Each entry in parentIds is a document id. The parent is loaded, the current document is
        /// added as its child, and the parent is saved if it is New or Draft and published
        /// otherwise. An empty list does nothing and returns an empty string. Each error overwrites
        /// msg, so only the last failure is reported. Exceptions other than validation and logic
        /// errors reach the caller's handler.
        /// </summary>
        private string AddParentsToDoc(string parentIds, CDocDataSet cDoc) {

            string msg = String.Empty;

            try {
                foreach (string id in parentIds.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries)) {
                    long parentDocId;

                    if (long.TryParse(id, out parentDocId)) {
                        _Log.Debug("Get Parent Doc - docID: " + parentDocId);
                        DataEntity<CDocDataSet> primaryDocDS = ClientProxy.Instance.EntityAPI.ActionItem.GetEntity(UserAccountDelegateId, parentDocId);
                        if (primaryDocDS != null) {
                            _Log.Debug("AddDocChild childID: " + cDoc.PrimaryDoc.DocID + " ParentID: " + parentDocId);
                            primaryDocDS.Data.AddDocChild(cDoc);

                            CDocDataSet parentDoc = primaryDocDS.Data;
                            if (primaryDocDS.Data.PrimaryDoc.Status == (int)StatusEnum.New || primaryDocDS.Data.PrimaryDoc.Status == (int)StatusEnum.Draft) {
                                _Log.Debug("Update Parent Doc - docID: " + parentDocId + " - saving item");
                                EntityFormActionsHelper.Instance.Save(UserAccountDelegateId, ref parentDoc, null);
                            }
                            else {
                                _Log.Debug("Update Parent Doc - docID: " + parentDocId + " - publishing item");
                                EntityFormActionsHelper.Instance.Publish(UserAccountDelegateId, ref parentDoc, null);
                            }
                            continue;
                        }
                        else { 
                            _Log.Debug("Parent Doc - docID: " + parentDocId + " not found");
                            msg = string.Format(Shared.Resources.Messages.Errors.ErrorExistingItemNotFoundOrNotAuthorized, parentDocId);
                        }
                    }
                    else
                        msg = Shared.Resources.Messages.Errors.PrimaryDocNotFound + ": " + id;
                }

                _Log.Debug("AddParentsToDoc- Adding succeeded");

            }
            catch (ValidationException validationException) {
                _Log.Error(validationException.Message, validationException, true);
                msg = validationException.GetErrorsString();
            }
            catch (LogicException lex) {
                _Log.Debug("Excel Addin logic Error ", lex);
                _Log.Error(lex.Message, lex, true);

                msg = lex.HelpLink ?? lex.Message;
            }

            return msg;
        }

        /// <summary>
        /// Works only on documents not yet stored, where DocID is negative. Bookmarks are replaced
        /// in place on docDS through the ref parameter, using the first parent from the cache when
        /// its id is positive.
        /// </summary>
        private void SetExcelItemNumeratorBeforePublish(Int64 userID, ref CDocDataSet docDS, CTemplateDataset templateDS) {
            // if new item
            if (docDS.PrimaryDoc.DocID < 0) {
                CDocDataSet parentDS = null;
                // if has parent get parent ds
                if (docDS != null && docDS.DocParents != null && docDS.DocParents.Count > 0 && docDS.DocParents[0].ParentID > 0) {
                    // get cached parent - no need for processing because the only use is for parentDS.DocsWorkflow
                    parentDS = ClientProxy.Instance.CacheAPI.GetObject<CDocDataSet>(userID, docDS.DocParents[0].ParentID);
                }
                // and replace bookmarks
                BookmarkHelper.Instance.ReplaceDocNumeratorBookmarks(ref docDS, parentDS, templateDS);
            }
        }

        /// <summary>
        /// Only the document's owner, or a manager of its template, may change subject,
        /// description, priority, dates and recipients. Every other user can change only viewers
        /// and add a comment. RunValidations flags any ignored changes through invalidSystemField.
        /// </summary>
        private void FillSystemFields(CDocDataSet cDoc, ExcelItemLineToSync excelItem, bool forceCopyDescription = false) {
            bool isNew = (excelItem.Item.DocID < 1);

            // Only item owner may update system fields - excel update fails and does nothng if not first checked here !!!
            if (cDoc.IsItemsOwner(UserAccountDelegateId) || FillIfNotContainsProcessManagers(UserAccountDelegateId).Split(',').Contains(excelItem.Item.Template.ID.ToString())) {

                // Since Subject is NOT NULL and the duplicate template doesnt have a subject value the full address is copied to the new doc(if not new only paramaters that have values are updated)
                if (!string.IsNullOrEmpty(excelItem.Item.Subject) || !isNew)
                    cDoc.PrimaryDoc.Subject = excelItem.Item.Subject;

                // Since Description is NULL and the duplicate template doesnt have a description value this value is copied to the new doc(if not new only paramaters that have values are updated)
                if ((isNew || forceCopyDescription) && !string.IsNullOrEmpty(excelItem.Item.Description))
                    cDoc.PrimaryDoc.DescriptionHTML = cDoc.PrimaryDoc.DescriptionText = excelItem.Item.Description;

                // Priority is always overwritten for these users, even on an existing document.
                cDoc.PrimaryDoc.Priority = excelItem.Item.Priority;

                if (excelItem.Item.DueDate.HasValue){
                    // Dates are compared to the minute, so seconds alone never trigger an update.
                    // For example, 10:30:15 and 10:30:45 count as equal and the stored date is
                    // kept.
                    if(cDoc.PrimaryDoc.IsDueDateNull() || cDoc.PrimaryDoc.DueDate.ToString("dd/MM/yyyy HH:mm") != excelItem.Item.DueDate.Value.ToString("dd/MM/yyyy HH:mm"))
                        cDoc.PrimaryDoc.DueDate = excelItem.Item.DueDate.Value; 
                }

                if (excelItem.Item.StartDate.HasValue){
                    if(cDoc.PrimaryDoc.IsStartDateNull() || cDoc.PrimaryDoc.StartDate.ToString("dd/MM/yyyy HH:mm") != excelItem.Item.StartDate.Value.ToString("dd/MM/yyyy HH:mm"))
                        cDoc.PrimaryDoc.StartDate = excelItem.Item.StartDate.Value; 
                }

                // Since Recipients is NOT NULL and the duplicate template doesn't has recipients value the creator is copied to the new doc (if not new only paramaters that have values are updated)
                List<IDValue> recipients = excelItem.Item.TO != null ? excelItem.Item.TO.Select(x => new IDValue(((ExcelApi.IDNameItem)x).ID, ((ExcelApi.IDNameItem)x).Name)).ToList() : new List<IDValue>();
                // Recipients are replaced only when the row has at least one and the sheet has a
                // TO column, or when the document is new and has recipients. An empty TO cell
                // never clears them.
                if ((excelItem.Item.TO != null && recipients.Count > 0 && excelItem.ExcelLogic.ExcelFileInfo.ReportInfo.ColumnsDic.ContainsKey(ColumnNameEnum.TO)) ||
                    (isNew && recipients.Count > 0)) // new is in else because it changes rights
                {
                    cDoc.SetDocUsers(recipients, DocRightsEnum.RECIPIENT);
                }
            }

            List<IDValue> viewers = excelItem.Item.CC != null ? excelItem.Item.CC.Select(x => new IDValue(x.ID, x.Name)).ToList() : new List<IDValue>();
            // With a CC column present, the viewers are set even when the cell is empty, so an
            // empty list is passed to SetDocUsers. A new document without a CC column gets viewers
            // only if there are some.
            if ((excelItem.Item.CC != null && excelItem.ExcelLogic.ExcelFileInfo.ReportInfo.ColumnsDic.ContainsKey(ColumnNameEnum.CC)) ||
                (isNew && viewers.Count > 0)) {
                cDoc.SetDocUsers(viewers, DocRightsEnum.VIEWER);
            }

            // add comment
            if (!string.IsNullOrEmpty(excelItem.Comment.Trim())) {
                cDoc.AddActivity(UserAccountDelegateId, excelItem.Comment.Trim());
            }
        }

        /// <summary>
        /// Callers pass a non-null template, because the loop below reads typeData.Fields directly.
        /// Date precision comes from the template's duration type, and falls back to the user
        /// setting.
        /// </summary>
        private void FillCustomFields(CDocDataSet cDoc, ExcelItemLineToSync excelItem, CTemplateDataset typeData) {
            bool useDateTime = ClientProxy.Instance.DelegateAgentAPI.GetUserSettings(UserAccountDelegateId, false).UseDateTime;

            if (typeData != null && typeData.Template[0].TemplateID > 0)
            {
                useDateTime = typeData.Template[0].Duration == (int)DurationType.HoursDuration;
            }
           

            bool isNew = (excelItem.Item.DocID < 1);
            string value = "";

            foreach (CTemplateDataset.FieldsRow templateField in typeData.Fields) {

                // Template fields with no value in the row are logged and left untouched on the
                // document.
                ExcelApi.FieldValue templateFieldValue = excelItem.Item.FieldsValues.Find(fv => fv.FieldID == templateField.FieldID);

                if (templateFieldValue != null) {
                    try {
                        // find custom field index on excel document
                        int index = -1;
                        // Finds this field's row on the document. A new item accepts the first row
                        // for the field, and an existing item needs a row belonging to its DocID.
                        for (int i = 0; i < cDoc.CustomFields.Count; i++) {
                            if (cDoc.CustomFields[i].FieldID == templateField.FieldID) {
                                if (cDoc.CustomFields[i].DocID == excelItem.Item.DocID || excelItem.Item.DocID < 0) {
                                    index = i;
                                    break;
                                }
                            }
                        }

                        // if the custom field doesn't exists on the excel document it means that the custom field was added on the excel template 
                        if (index < 0) {
                            // add new custom field row
                            index = cDoc.CustomFields.Count;

                            CDocDataSet.UsersRow usrRow = cDoc.GetUserByID(UserAccountDelegateId);
                            cDoc.CustomFields.AddCustomFieldsRow(cDoc.PrimaryDoc, templateField.FieldID, usrRow, null, 0, 0, Entity.NULL_DATE, null, null, 0, 0);
                        }

                        _Log.Debug("item.CustomFields Dic contains field: " + templateField.FieldID.ToString() + " dataType: " + templateField.FieldDataType.ToString());

                        value = templateFieldValue.Value;
                        _Log.Debug("field: " + templateField.FieldID.ToString() + " value is: " + (value != null ? value.ToString() : "null"));

                        // A new document skips empty cells. An existing document writes empty
                        // cells too, which overwrites the stored values with whatever an empty
                        // string converts to.
                        if (!string.IsNullOrEmpty(value) || !isNew) {

                            // convert value from string depending on custom field data type
                            if(templateField.FieldDataType == FieldDataTypeEnum.BOOL)
                            {
                                // Only the exact localized "Yes" caption stores 1, and any other
                                // text stores 0. The caption is the same one
                                // UpdateInfluencingValues writes for bool defaults.
                                string yes = Captions.ResourceManager.GetString("Yes", _userDefaultLanguageCulture);
                                cDoc.CustomFields[index].IntValue = value == yes ? 1 : 0;
                            }
                                
                            if(templateField.FieldDataType == FieldDataTypeEnum.DATE)
                                cDoc.CustomFields[index].DateValue = ExcelItemLineToSync.GetDateOrDateTime(value, useDateTime);

                            if(templateField.FieldDataType == FieldDataTypeEnum.NUMBER)
                                cDoc.CustomFields[index].FloatValue = excelItem.GetDouble(value);

                            if(templateField.FieldDataType == FieldDataTypeEnum.TEXT)
                                cDoc.CustomFields[index].StringValue = value;

                            if(templateField.FieldDataType == FieldDataTypeEnum.LOOKUP)
                            {
                                // Lookups store the Key, which is the id, rather than the
                                // displayed Value.
                                value = templateFieldValue.Key;
                                cDoc.CustomFields[index].IntValue = excelItem.GetInt(value);
                            }

                            if (templateField.FieldDataType == FieldDataTypeEnum.MULTILOOKUP) // multpi lookup
                            {
                                value = templateFieldValue.Key; // key is sent as comma seperated list
                                cDoc.CustomFields[index].StringValue = value;
                            }

                            if(templateField.FieldDataType == FieldDataTypeEnum.CheckBox)
                            {
                                value = templateFieldValue.Key; // key is sent as comma seperated list
                                cDoc.CustomFields[index].StringValue = value;
                            }
                        }

                        
                    }
                    catch (Exception e) {
                        _Log.Error("Failed setting custom field: "+templateField.FieldID.ToString(), e, true);
                    }
                }
                else
                    _Log.Info(templateField.FieldID.ToString() + " not in item.CustomFields Dic");
            }
        }

        /// <summary>
        /// Returns true only when primaryMsg stays empty. Later checks overwrite earlier messages,
        /// so only the last one found is returned. An exception is logged with the stage reached
        /// and fails validation only if a message was already set. The method can also change the
        /// row and the sheet when the subject is shortened.
        /// </summary>
        private bool RunValidations(CDocDataSet cDoc, CTemplateDataset typeData, ref ExcelItemLineToSync excelItem, out string primaryMsg, ref bool invalidSystemField, out bool forceCopyDescription) {

            forceCopyDescription = false;

            primaryMsg = string.Empty;

            long lockingField;

            string stage = string.Empty;

            try {

                bool useDateTime = false;

                try
                {

                    stage = "getting delegate's dateTime";

                    // Reads the template separately from typeData only to decide whether due dates
                    // compare at hour or at day precision.
                    CTemplateDataset templateDS = ABClientAPI.TemplateManager.GetTemplate(UserAccountDelegateId, excelItem.Item.Template.ID);

                    useDateTime = ClientProxy.Instance.DelegateAgentAPI.GetUserSettings(UserAccountDelegateId, false).UseDateTime;

                    if (templateDS != null && templateDS.Template[0].TemplateID > 0)
                    {
                        useDateTime = templateDS.Template[0].Duration == (int)DurationType.HoursDuration;
                    }
                    
                }
                catch (Exception ex)
                {
                    _Log.Error("failed getting useDateTime for user: " + UserAccountDelegateId, ex, true);
                }

                // not in sync rights validation is used when an item was sent to a recipeint, the recipient sees it, 
                // but the excel still has rights for the primary recipients
                stage = "Check subject";
                // These checks apply only to users who are neither owner nor template manager.
                // FillSystemFields ignores their changes, so a difference here sets
                // invalidSystemField, which adds the "invalid rights ignored" note to the success
                // text instead of failing.
                if (cDoc.PrimaryDoc.Subject != null && excelItem.Item.Subject != null)
                {
                    // The template ID is looked up among the comma-separated IDs of the manager list.
                    if (!cDoc.IsItemsOwner(UserAccountDelegateId) && !FillIfNotContainsProcessManagers(UserAccountDelegateId).Split(',').Contains(excelItem.Item.Template.ID.ToString())) // if not cc, only recipient
                    {
                        stage = "Check if subject changed";
                        if (cDoc.PrimaryDoc.Subject.Trim() != excelItem.Item.Subject.Trim()) {
                            _Log.Info("DocID: " + excelItem.Item.DocID + " Subject changed cDoc: |" + cDoc.PrimaryDoc.Subject.Trim() + "|, Item: |" + excelItem.Item.Subject.Trim() + "|");
                            invalidSystemField = true;
                        }


                        stage = "Check if priority changed";
                        if (cDoc.PrimaryDoc.Priority != excelItem.Item.Priority) {
                            _Log.Info("DocID: " + excelItem.Item.DocID + " Priority changed cDoc: |" + cDoc.PrimaryDoc.Priority + "|, Item: |" + excelItem.Item.Priority + "|");
                            invalidSystemField = true;
                        }

                        stage = "update due date";
                        // trim time if not using datetime so the doc wont be marked unsynced if only the time is different
                        // An item without a due date has none to compare. A row without one
                        // leaves the item's as it is (see FillSystemFields), so it is no change.
                        DateTime? cDocDueDate = cDoc.PrimaryDoc.IsDueDateNull() ? (DateTime?)null : cDoc.PrimaryDoc.DueDate;
                        DateTime? itemDueDate = excelItem.Item.DueDate.HasValue ? excelItem.Item.DueDate : cDocDueDate;
                        // For example, without useDateTime, a document due on day 5 at 14:00 and a
                        // row due on day 5 at 09:00 both reduce to day 5 and count as unchanged.
                        if (!useDateTime) {
                            stage = "update due date trim time";
                            cDocDueDate = cDocDueDate.HasValue ? cDocDueDate.Value.Date : cDocDueDate;
                            itemDueDate = itemDueDate.HasValue ? itemDueDate.Value.Date : itemDueDate;
                        }

                        stage = "due date has changed";
                        if (cDocDueDate != itemDueDate) {
                            _Log.Info("DocID: " + excelItem.Item.DocID + " DueDate changed cDoc: |" + cDocDueDate + "|, Item: |" + itemDueDate + "|");
                            invalidSystemField = true;
                        }

                        stage = "due date has changed";
                        // Only the number of recipients is compared. Swapping one recipient for
                        // another therefore counts as no change.
                        if (cDoc.Rights.GetRowsByRight(DocRightsEnum.RECIPIENT).Count() != (excelItem.Item.TO != null ? excelItem.Item.TO.Count : 0)) {
                            _Log.Info("DocID: " + excelItem.Item.DocID + " TO Count changed cDoc: |" + cDoc.Rights.GetRowsByRight(DocRightsEnum.RECIPIENT).Count() + "|, Item: |" + (excelItem.Item.TO != null ? excelItem.Item.TO.Count : 0) + "|");
                            invalidSystemField = true;
                        }
                    }
                }
                // subject, priority, due date, recipeints
                // subject and  recipeints cant be nul or empty so render them invalid if they are null thus forcing the item to be resynced

                stage = "getting subjectMaxChars";
                // The limit comes from the logged-in account's settings, not the delegate's.
                // Values below 1 fall back to 255.
                int subjectMaxChars = ClientProxy.Instance.DelegateAgentAPI.GetUserSettings(ClientProxy.Instance.DelegateAgentAPI.UserAccountId, false).SubjectMaxChars;

                if (subjectMaxChars < 1)
                {
                    stage = "setting subjectMaxChars default";
                    subjectMaxChars = 255;
                }

                stage = "check if subject empty";
                // Fails only when the document and the row both lack a subject. A subject on
                // either side is enough to pass this check.
                if (string.IsNullOrEmpty(cDoc.PrimaryDoc.Subject) && (excelItem.Item.Subject == null || excelItem.Item.Subject.Trim() == string.Empty)) {
                    primaryMsg = ValidationError.ResourceManager.GetString("SubjectEmpty", _userDefaultLanguageCulture); // "Subject is empty";
                }
                else {
                    if (excelItem.Item.Subject.Length > subjectMaxChars)
                    {
                        stage = "subject is too long!!!";
                        string title = ValidationError.ResourceManager.GetString("SubjectLengthTooLong", _userDefaultLanguageCulture); // "Subject is too Long!";
                        string text = ValidationError.ResourceManager.GetString("PromptCopyToDescriptionPrefix", _userDefaultLanguageCulture) + subjectMaxChars.ToString() + ValidationError.ResourceManager.GetString("PromptCopyToDescriptionSuffix", _userDefaultLanguageCulture); // "Subject is too Long! Subject would be copied to description if ok is selected.");
                        stage = "copy subject to description";
                        // The dialog shows only an OK button. The shortening happens only when OK
                        // is the result, and otherwise the subject is left as it is.
                        if (LocalizedMessageBox.Show(text, title, MessageBoxExButtons.OK) == DialogResultEx.OK) {
                            string subject = excelItem.Item.Subject;
                            // Cuts to the smaller of the limit and 255, then back to the last
                            // space when one exists after the first character. For example, with a
                            // limit of 20, "alpha beta gamma delta epsilon" is cut to "alpha beta
                            // gamma del" and then to "alpha beta gamma".
                            string textMin255Chars = excelItem.Item.Subject.Substring(0, Math.Min(subjectMaxChars, 255));
                            int lastSpaceIdx = textMin255Chars.LastIndexOf(" ");
                            if (lastSpaceIdx < 1)
                            {
                                lastSpaceIdx = textMin255Chars.Length;
                            }
                            excelItem.Item.Subject = textMin255Chars.Substring(0, lastSpaceIdx);
                            string description = excelItem.Item.Description;

                            if (!cDoc.PrimaryDoc.IsDescriptionHTMLNull()) {
                                // Add strings so the user will see the previous description when he opens the excel
                                // You cant show description of item because a custom html05 description lies under another sheet called "Description" 
                                excelItem.Item.Description = subject + " " + cDoc.PrimaryDoc.DescriptionHTML;
                                description = subject + " " + description;
                            }
                            else {
                                excelItem.Item.Description = subject;
                                description = subject;
                            }


                            // Writes the shortened subject and the extended description back into
                            // the sheet, so the workbook shows what is about to be saved.
                            if (excelItem.SubjectRange != null) {
                                excelItem.SubjectRange.Value = excelItem.Item.Subject;
                            }


                            if (excelItem.DescriptionRange != null) {
                                excelItem.DescriptionRange.Value = description;
                            }

                            // This makes FillSystemFields copy the description even for an
                            // existing document, where it would otherwise be left alone.
                            forceCopyDescription = true;

                        }
                    }
                    else if (excelItem.Item.Subject.Length > 255)
                    {
                        stage = "SubjectLengthTooLong error message";
                        primaryMsg = ValidationError.ResourceManager.GetString("SubjectLengthTooLong", _userDefaultLanguageCulture); // "Subject exceeded the max allowed length of " + subjectMaxChars + " and would be shortened!");
                    }
                }

                // A locked lookup value blocks the update and replaces any earlier message. The
                // recipient check runs only for items that are not locked.
                if (cDoc != null && typeData != null && IsLockedItem(cDoc, typeData, out lockingField)) {
                    stage = "LockedItem error message";
                    primaryMsg = Shared.Resources.Messages.Errors.LockedItem;

                }
                else {
                    stage = "get recipients list";
                    // Check Recipients
                    if ((excelItem.Item.TO != null ? excelItem.Item.TO.Select(x => new IDValue(((ExcelApi.IDNameItem)x).ID, ((ExcelApi.IDNameItem)x).Name)).ToList() : new List<IDValue>()).Count < 1 && excelItem.Item.TO != null && string.IsNullOrEmpty(cDoc.PrimaryDoc.Recipients)) {
                        stage = "NoRecipients error message";
                        primaryMsg = ValidationError.ResourceManager.GetString("NoRecipients", _userDefaultLanguageCulture); // "No Recipients in item";
                    }
                }
            }
            catch (Exception ex) {
                _Log.Error("Excel addin RunValidations error "+stage, ex, true);
            }

            return primaryMsg == string.Empty;
        }
        /// <summary>
        /// Gets the template IDs the given account manages, filling the relevant dictionary when the account isn't in it yet.
        /// </summary>
        /// <param name="userAccountDelegateId"></param>
        /// <returns>the template IDs of the processes the account manages</returns>
        private string FillIfNotContainsProcessManagers(Int64 userAccountDelegateId)
        {
            // The first lookup for an account is stored even when it fails, as an empty string,
            // and is never retried. Callers split the result on commas and look for the template
            // id text. For example, "12,40" matches template 40, and an empty result matches no
            // positive id.
            _Log.Debug("Entering FillIfNotContainsProcessManagers accountID: " + userAccountDelegateId);
            if (!ProcessManagers.ContainsKey(userAccountDelegateId))
            {
                string templateIDs = "";
                try
                {
                    templateIDs = ClientProxy.Instance.DelegateAgentAPI.GetProcessManagerOf(userAccountDelegateId);
                }
                catch (Exception ex)
                {
                    _Log.Error("Excel addin get ProcessManagerOf accountID: " + userAccountDelegateId, ex, true);
                }
                ProcessManagers.Add(userAccountDelegateId, templateIDs);
            }

            _Log.Debug("Exiting FillIfNotContainsProcessManagers templateIDs: " + ProcessManagers[userAccountDelegateId]);
            return ProcessManagers[userAccountDelegateId];
        }

        private bool IsLockedItem(CDocDataSet data, CTemplateDataset template, out long lockingField) {
            bool islocked = false;
            lockingField = -1;
            long docID = -1;

            // Only documents created from a custom template are checked. Any other document is
            // reported as not locked.
            if (data != null && data.PrimaryDoc.CustomTemplateID > 0) {
                try
                {
                    docID = data.PrimaryDoc.DocID;

                    foreach (CDocDataSet.CustomFieldsRow field in data.CustomFields)
                    {
                        if ((FieldDataTypeEnum)field.FieldDataType == FieldDataTypeEnum.LOOKUP)
                        {
                            if (!field.IsIntValueNull())
                            {
                                _Log.Debug("Checking locked item: Getting lookup " + field.IntValue + " for template " + template.Template[0].TemplateID);

                                // Finds the template's lookup entry for the stored single-lookup
                                // id. Values without an entry, or without the Lock flag set, are
                                // skipped.
                                string sql = string.Format("FieldID = {0} AND LookupID = {1}", field.FieldID, field.IntValue);
                                DataRow[] rows = template.LookupValues.Select(sql);

                                if (rows.Length == 0)
                                    continue;

                                CTemplateDataset.LookupValuesRow lookup = rows[0] as CTemplateDataset.LookupValuesRow;
                                if (lookup == null || lookup.IsLockNull() || lookup.Lock == false)
                                    continue;

                                islocked = true;
                                lockingField = field.FieldID;
                                // For a single lookup, the first locking value found ends the scan
                                // of every field.
                                break;

                            }

                        }
                        else if ((FieldDataTypeEnum)field.FieldDataType == FieldDataTypeEnum.MULTILOOKUP)
                        {
                            if (!field.IsStringValueNull() && field.StringValue.Length > 0)
                            {
                                _Log.Debug("Checking locked item: Getting multi lookups " + field.StringValue + " for template " + template.Template[0].TemplateID);

                                // ToIdList makes sure only numeric ids from the stored comma list
                                // reach the filter.
                                string sql = string.Format("FieldID = {0} AND LookupID IN ({1})", field.FieldID, ToIdList(field.StringValue));

                                foreach (DataRow row in template.LookupValues.Select(sql))
                                {
                                    CTemplateDataset.LookupValuesRow lookup = row as CTemplateDataset.LookupValuesRow;
                                    if (lookup != null && !lookup.IsLockNull() && lookup.Lock)
                                    {
                                        islocked = true;
                                        lockingField = field.FieldID;
                                        // This break leaves only the inner loop, so later fields
                                        // are still scanned and may replace lockingField.
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception ex) {
                    // A failure while checking is logged and the item is treated as not locked, so
                    // the update carries on.
                    _Log.Error("Excel Failed to check if item is locked - continuing anyway..." + docID, ex, true);
                    islocked = false;

                }
            }
            return islocked;
        }

        private static string ToIdList(string ids) {
            List<string> validIds = new List<string>();
            // Entries that are not numeric or are empty are dropped, and each id is rewritten in
            // invariant culture. For example, " 4,,x,9" gives "4,9", and null gives an empty
            // string.
            foreach (string id in (ids ?? string.Empty).Split(',')) {
                long parsedId;
                if (long.TryParse(id, out parsedId))
                    validIds.Add(parsedId.ToString(CultureInfo.InvariantCulture));
            }
            return string.Join(",", validIds.ToArray());
        }

        /// <summary>
        /// Resolves each name through the text box's resolver. The address-book dialog opens when
        /// any name fails to resolve or when forceOpen is set, and it starts with only the names
        /// that resolved. Each final entry is mapped to an account id through its mail address, and
        /// repeat ids are dropped. A null input is returned as null, and on an exception the list
        /// built so far is returned.
        /// </summary>
        public List<IDValue> OpenGAL(List<IDValue> oldUsers, bool forceOpen) {
            List<IDValue> newUsers = new List<IDValue>();

            try {
                if (oldUsers == null)
                    return oldUsers;

                List<IResolvable> resolvedUsers = new List<IResolvable>();
                List<IResolvable> unresolvedUsers = new List<IResolvable>();
                List<IResolvable> GALResolvedUsers = new List<IResolvable>();

                foreach (var oldUser in oldUsers) {
                    IResolvable resolvedName = usersTextBox.Resolver.ResolveUserName(oldUser.Value);

                    //if user wasnt resolved save them in a different list to be sent to the gal list
                    if (!resolvedName.ResolvedSuccessfully || (string.IsNullOrEmpty(resolvedName.SMTPAddress)))
                        unresolvedUsers.Add(resolvedName);
                    else resolvedUsers.Add(resolvedName);

                }
                if ((unresolvedUsers.Count > 0) || forceOpen) //if there are unresolved users show the GAL dialog
                    GALResolvedUsers = usersTextBox.Resolver.OpenGAL(string.Empty, resolvedUsers, false);
                else GALResolvedUsers = resolvedUsers;

                Dictionary<long, string> usersDictionary = new Dictionary<long, string>();
                foreach (IResolvable resolvedName in GALResolvedUsers) {
                    if (!resolvedName.ResolvedSuccessfully || string.IsNullOrEmpty(resolvedName.SMTPAddress)) {

                        // A name that is still unresolved is kept only if it matches an original
                        // entry case-insensitively after trimming and that entry has a positive
                        // id. The original text is kept rather than the resolver's.
                        List<IDValue> oldUser = oldUsers.Where(u => u.Value.ToLower().Trim() == resolvedName.Name.ToLower().Trim()).ToList();
                        //To avoid duplacate users, add only users that are in the GAL and add only the original name
                        if ((oldUser.Count > 0) && (oldUser[0].ID > 0)) {
                            usersDictionary.Add(oldUser[0].ID, oldUser[0].Value);
                            newUsers.Add(new IDValue(oldUser[0].ID, oldUser[0].Value));
                        }
                    }
                    else {
                        long userID = ClientProxy.Instance.DelegateAgentAPI.GetUserAccountID(resolvedName.SMTPAddress);

                        if (!usersDictionary.ContainsKey(userID)) {
                            usersDictionary.Add(userID, resolvedName.Name);
                            newUsers.Add(new IDValue(userID, resolvedName.Name));
                        }
                    }
                }
            }
            catch (Exception ex) {
                _Log.Error("Excel Addin Error OpenGAL " + ex, true);
            }

            return newUsers;
        }


        public string OpenMultiLookup(List<LookupValue> lookupValues, string selectedValues) {

            // Cancelling the dialog, an empty lookup list or any exception returns the original
            // text unchanged.
            var newLookUp = selectedValues;

            try{

                if(lookupValues == null || lookupValues.Count == 0)
                    return newLookUp;

                List<KeyValuePair<long, string>> lookupValuesList = new List<KeyValuePair<long, string>>();

                foreach(LookupValue value in lookupValues)
                {
                    lookupValuesList.Add(new KeyValuePair<long, string>(value.ID, value.Value));
                }

                List<long> selectedValuesList = new List<long>();

                // Get matching multi-lookup values
                foreach(string val in selectedValues.Split(','))
                {
                    LookupValue lookup = lookupValues.Find(v => v.Value.Trim() == val.Trim());

                    if(lookup != null)
                        selectedValuesList.Add(lookup.ID);
                }

                MultiLookupDialog multiLookupDialog = new MultiLookupDialog(lookupValuesList, selectedValuesList);

                if (multiLookupDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK) {
                    List<LookupValue> selectedValuesname = new List<LookupValue>();

                    foreach (var value in multiLookupDialog.SelectedValuesChoosen) {
                        selectedValuesname.Add(lookupValues.Find(val => val.ID == value));
                    }

                    // Returns the chosen display names joined with ", ", in the order the dialog
                    // reports them.
                    newLookUp = string.Join(", ", selectedValuesname.Select(i => i.Value).ToArray());

                }
            }
            catch (Exception ex) {
                _Log.Error("Excel Addin Error open multi lookup dialog " + ex, true);
            }

            return newLookUp;
        }

        /// <summary>
        /// The logged-in account comes first, followed by every account it is a delegate of. Each
        /// value has the form "&lt;name&gt;,&lt;email&gt;", or just the name when the email lookup
        /// fails or is empty. The dictionary is built on the first call and returned unchanged
        /// afterwards.
        /// </summary>
        public Dictionary<Int64, String> GetDelegateChooserDatasource() {
            // delegates and favourites - filled once
            if (_availableDelegates == null) {
                SortedList<string, Int64> personalDelegators = ClientProxy.Instance.DelegateAgentAPI.DelegateOf;

                _availableDelegates = new Dictionary<long, string>();
                string email = string.Empty;
                try
                {
                    email = ClientProxy.Instance.DelegateAgentAPI.GetUserEmail(ClientProxy.Instance.DelegateAgentAPI.UserAccountId);
                }
                catch (Exception ex)
                {
                    Common.Logging.Log.ClientLog.Warn("GetDelegateChooserDatasource - Failed getting user email for user " + ClientProxy.Instance.DelegateAgentAPI.UserAccountId, ex);
                    email = string.Empty;
                }

                _availableDelegates.Add(ClientProxy.Instance.DelegateAgentAPI.UserAccountId, ClientProxy.Instance.DelegateAgentAPI.UserName + (!string.IsNullOrEmpty(email) ? "," + email : ""));

                foreach (KeyValuePair<string, Int64> kvp in personalDelegators) {
                    try
                    {
                     email   = ClientProxy.Instance.DelegateAgentAPI.GetUserEmail(kvp.Value);
                    }
                    catch (Exception ex)
                    {
                        Common.Logging.Log.ClientLog.Warn("GetDelegateChooserDatasource - Failed getting user email for user " + kvp.Value, ex);
                        email = string.Empty;
                    }

                    _availableDelegates.Add(kvp.Value, kvp.Key + (!string.IsNullOrEmpty(email) ? "," + email : ""));

                }
            }

            return _availableDelegates;
        }

        /// <summary>
        /// Depends only on the logged-in account's Excel setting, unlike CanExcel, which also needs
        /// an info sheet. The cache is set to false before the settings call, so if that call
        /// throws, false stays cached for later calls.
        /// </summary>
        public bool IsExcelAddinLicenseExists()
        {
            if (!bIsExcelAddinLicenseExists.HasValue)
            {
                bIsExcelAddinLicenseExists = false;
                CSettingsDataSet cSettings = ClientProxy.Instance.DelegateAgentAPI.GetUserSettings(ClientProxy.Instance.DelegateAgentAPI.UserAccountId, false);
                if (cSettings.CanExcel)
                {
                    bIsExcelAddinLicenseExists = true;
                }
            }
            return bIsExcelAddinLicenseExists.Value;
        }

        public void Error(Exception Ex) {
            // Both overloads send the value to the instance logger with the same flag used by the
            // class's other error logs.
            _Log.Error(Ex, true);
        }

        public void Error(string Ex) {
            _Log.Error(Ex, true);
        }

        #endregion







    }
}
