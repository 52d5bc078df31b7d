using SelraNia.Common.API;
using SelraNia.Client.Process.Proxy;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.Config;
using SelraNia.Common.Logging;
using SelraNia.Common.Types;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading;
using SelraNia.Shared.Resources;

namespace SelraNia.Client.Logic.Helpers
{
    /// <summary>
    /// handling the bokamrks in the documents
    /// </summary>
    public class BookmarkHelper
    {
        /// <summary>
        /// Dictionary of the Date fields replacment. 
        /// </summary>
        private Dictionary<string, Func<string>> ReplaceDateBookmarkDic;
        /// <summary>
        /// Dictionary of the item fields replacment. 
        /// </summary>
        private Dictionary<string, Func<CDocDataSet, string>> ReplaceItemBookmarkDic;
        /// <summary>
        /// Dictionary of the item fields set in the document
        /// </summary>
        private Dictionary<string, Func<CDocDataSet, string, CDocDataSet>> SetItemBookmarkDic;

        private bool UseDateTime;

        #region constructor
        private BookmarkHelper()
        {
            InitResetConditionDic();
        }

        /// <summary>
        /// initiailizing the bookmark replacment dictionaries. the key is the bookmark itself 
        /// the value is the function that we use to get the value of the bookmark
        /// </summary>
        private void InitResetConditionDic()
        {
            ReplaceDateBookmarkDic = new Dictionary<string, Func<string>>
                {
                    {"dd", ReplaceShortDayBookmark},
                    {"dddd", ReplaceDayNameBookmark},
                    {"yy", ReplaceShortYearBookmark},
                    {"yyyy", ReplaceLongYearBookmark},
                    {"MM", ReplaceShortMonthBookmark},
                    {"MMMM", ReplaceMonthNameBookmark},
                    {"mm", ReplaceMinutesBookmark},
                    {"tt", ReplaceAMPMBookmark},
                    {"hh", ReplaceHourBookmark},
                };

            ReplaceItemBookmarkDic = new Dictionary<string, Func<CDocDataSet, string>>
                {
                    {"SUBJECT", ReplaceSubjectBookmark},
                    {"TO", ReplaceToBookmark},
                    {"CC", ReplaceCCBookmark},
                    {"DOCID", ReplaceDocIDBookmark},
                    {"DUEDATE", ReplaceDueDateBookmark},
                    {"CREATIONDATE", ReplaceCreationDateBookmark},
                    {"STARTDATE", ReplaceStartDateBookmark},
                };

            SetItemBookmarkDic = new Dictionary<string, Func<CDocDataSet, string, CDocDataSet>>()
                {
                    { "SUBJECT", SetSubjectBookmark },
                    { "TO", SetToBookmark },
                    { "CC", SetCCBookmark },
                    { "DUEDATE", SetDueDateBookmark },
                    { "CREATIONDATE", SetCreationDateBookmark },
                    { "STARTDATE", SetStartDateBookmark },
                };
        }
        #endregion

        #region singleton
        /// <summary>
        /// This is lazily created without locking. Its UseDateTime field is shared by every caller.
        /// </summary>
        private static BookmarkHelper m_Instance;
        public static BookmarkHelper Instance
        {
            get
            {
                if (m_Instance == null)
                {
                    m_Instance = new BookmarkHelper();
                }
                return m_Instance;
            }
        }
        #endregion

        #region Public functions
        /// <summary>
        /// This method replaces the bookmarks in the custom fields
        /// The custom field that is the numerator and the expression may also consist of bookmarks
        /// </summary>
        /// <param name="docDS">CDocDataSet of the new doc, the source doc to copy the data from</param>
        /// <param name="parentDocDS">CDocDataSet of the parent (SubDocCreate Scenario - if exist) of the new doc</param>
        /// <param name="templateDS">CTemplateDataset used for the doc creation (if exist</param>
        public void ReplaceDocNumeratorBookmarks(ref CDocDataSet docDS, CDocDataSet parentDocDS, CTemplateDataset templateDS)
        {
            Log.ClientLog.Debug($"Entering ReplaceDocNumeratorBookmarks, DocID: {docDS.PrimaryDoc.DocID}, ParentDocID: {(parentDocDS != null ? parentDocDS.PrimaryDoc.DocID.ToString() : "null")}, TemplateID: {(templateDS != null ? (templateDS.Template != null && templateDS.Template.Count > 0 ? templateDS.Template[0].TemplateID.ToString() : "0") : "0")}");

            // The global setting is the default. A template with a positive TemplateID, or the
            // cached custom template, overrides it. The resulting field is instance state on the
            // singleton, and it is read later by the date replacers and GetCustomFieldValue.
            UseDateTime = GlobalSettings.Logic.SettingsLogic.Read<bool>(SettingsKey.UseDateTime);
            try
            {
                if (templateDS != null && templateDS.Template != null && templateDS.Template.Count > 0)
                {
                    if (templateDS.Template[0].TemplateID > 0)
                    {
                        // Only a Duration of 2 turns on date-with-time output. Any other value
                        // turns it off, even when the global setting allows it.
                        UseDateTime = templateDS.Template[0].Duration == (int)DurationType.HoursDuration;
                    }
                }
                else
                {
                    // Without a usable template, the doc's CustomTemplateID is looked up in the
                    // cache. Any failure there leaves the global setting in effect, because the
                    // catch below only logs.
                    var templateDataset = ClientProxy.Instance.CacheAPI.GetObject<CTemplateDataset>(ClientProxy.Instance.DelegateAgentAPI.UserAccountId, docDS.Docs[0].CustomTemplateID);
                    if (templateDataset != null)
                    {
                        UseDateTime = templateDataset.Template[0].Duration == (int)DurationType.HoursDuration;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetLog().Error("Failed to get UseDateTime", ex);
            }

            // With no template, there are no numerator fields, so custom fields are left
            // untouched.
            List<long> FieldHasNumberatorIDs = templateDS != null ? templateDS.Fields.Where(f => f.IsNumerator).Select(f => f.FieldID).ToList() : new List<long>();
            Log.ClientLog.Debug($"Numerator fields in Template: {string.Join(",", FieldHasNumberatorIDs.Select(i => i.ToString()).ToArray())}");

            //check if there are fieldsids as specified before, and change the values from bookmark to real value in those fields
            if (FieldHasNumberatorIDs.Count > 0)
            {
                for (int customFieldIndex = 0; customFieldIndex < docDS.CustomFields.Count; customFieldIndex++)
                {
                    CDocDataSet.CustomFieldsRow customField = docDS.CustomFields[customFieldIndex];
                    if (FieldHasNumberatorIDs.Contains(customField.FieldID))
                    {
                        // customField is a row reference, so assigning StringValue inside the
                        // callee changes the row in docDS directly.
                        ReplaceFieldNumeratorBookmarks(ref customField, docDS, parentDocDS);
                    }
                }
            }
            Log.ClientLog.Debug("Exiting ReplaceDocNumeratorBookmarks");
        }

        /// <summary>
        /// This method replaces the bookmark by the selected doc value
        /// The bookmark sent by AB_[bookmark]. any other text should be sent outside the []
        /// </summary>
        /// <param name="docDS">CDocDataSet of the srouce doc</param>
        /// <param name="parentDocDS">CDocDataSet of the parent (SubDocCreate Scenario - if exist) of the new doc</param>
        /// <param name="includeDocID">should the parsing of the bookmarks include the DocID as default, this is true 
        /// and we need it only for the user format settings</param>
        /// <returns>the parsed string</returns>
        public string ReplaceBookmarkValues(string expression, CDocDataSet docDS, CDocDataSet parentDocDS, bool includeDocID)
        {
            Log.ClientLog.Debug($"Entering ReplaceBookmarkValues, expression: {expression ?? String.Empty}, DocID: {docDS.PrimaryDoc.DocID}, ParentDocID: {(parentDocDS != null ? parentDocDS.PrimaryDoc.DocID.ToString() : "null")}");
            string result = string.Empty;
            if (!string.IsNullOrEmpty(expression))
            {
                // Splitting on both "[" and "]" flattens the expression into alternating literal
                // text and bookmark names, and the brackets themselves are dropped. So
                // "Ref-[yyyy]/[AB_SUBJECT]" becomes "Ref-", "yyyy", "/", "AB_SUBJECT", "". Literal
                // text that happens to equal a bookmark key is replaced as well.
                List<string> bookmarkFields = expression.Split(new [] { "[", "]" }, StringSplitOptions.None).ToList();
                foreach (string bookmark in bookmarkFields)
                {
                    Log.ClientLog.Debug($"Searching Bookmark for {bookmark}");
                    if (!string.IsNullOrEmpty(bookmark))
                    {
                        // Date keys are matched case-sensitively before any ToUpper, because "MM"
                        // (month) and "mm" (minutes) differ only by case. Item and parent
                        // bookmarks further down are matched case-insensitively.
                        if (ReplaceDateBookmarkDic.ContainsKey(bookmark))
                        {
                            result += ReplaceDateBookmarkDic[bookmark]();
                        }
                        else if (!includeDocID && bookmark.ToUpper() == "AB_DOCID")
                        {
                            result += "[AB_DocID]";
                        }
                        else if (!includeDocID && bookmark.ToUpper() == "ABP_DOCID")
                        {
                            result += "[ABP_DocID]";
                        }
                        else if (bookmark.ToUpper().StartsWith("AB_"))
                        {  
                            Log.ClientLog.Debug($"{bookmark} is an Item Bookmark");
                            string bookmarkItem = bookmark.ToUpper().Substring("AB_".Length);
                            if (ReplaceItemBookmarkDic.ContainsKey(bookmarkItem))
                            {
                                result += ReplaceItemBookmarkDic[bookmarkItem](docDS);
                            }
                            else
                            {
                                // An AB_ suffix that is neither a known item key nor a number is
                                // dropped entirely. It adds nothing to the result, not even its
                                // original text.
                                long customFieldId;
                                if (long.TryParse(bookmarkItem, out customFieldId))
                                {
                                    result += GetCustomFieldValue(docDS, customFieldId);
                                }
                            }

                        }
                        else if (bookmark.ToUpper().StartsWith("ABP_"))
                        {
                            Log.ClientLog.Debug($"{bookmark} is a Parent Item Bookmark");
                            string bookmarkItem = bookmark.ToUpper().Substring("ABP_".Length);
                            if (ReplaceItemBookmarkDic.ContainsKey(bookmarkItem))
                            {
                                // A parent bookmark is resolved against parentDocDS even when that
                                // is null. The item replacers and GetCustomFieldValue then return
                                // an empty string.
                                result += ReplaceItemBookmarkDic[bookmarkItem](parentDocDS);
                            }
                            else
                            {
                                long customFieldId;
                                if (long.TryParse(bookmarkItem, out customFieldId))
                                {
                                    result += GetCustomFieldValue(parentDocDS, customFieldId);
                                }
                            }

                        }
                        else
                        {
                            Log.ClientLog.Debug($"{bookmark} is not a Bookmark");
                            result += bookmark;
                        }
                    }
                }
            }
            Log.ClientLog.Debug($"Exiting ReplaceBookmarkValues, new expression is: {result}");
            return result;
        }

        /// <summary>
        /// Set Values to bookmarks
        /// The bookmark sent by AB_[bookmark]. any other text should be sent outside the []
        /// </summary>
        /// <param name="Value">The value to set</param>
        /// <param name="expression">The expression with the bookmarks</param>
        /// <param name="template"> the CTemplateDataset object for template </param>
        /// <param name="docDS">CDocDataSet of the srouce doc</param>
        /// <returns>the parsed string</returns>
        public CDocDataSet SetBookmarksValue(long userID, CTemplateDataset template, string expression, ref CDocDataSet docDS, string value)
        {
            Log.ClientLog.Debug($"Entering SetBookmarksValue, expression: {expression}, DocID: {docDS.PrimaryDoc.DocID}, value: {value}");
            if (!string.IsNullOrEmpty(expression))
            {
                List<string> bookmarkFields = expression.Split(new[] { "[", "]" }, StringSplitOptions.None).ToList();
                foreach (string bookmark in bookmarkFields)
                {
                    Log.ClientLog.Debug($"Searching Bookmark for {bookmark}");
                    if (!string.IsNullOrEmpty(bookmark))
                    {
                        // Only AB_ bookmarks are written back here. Date keys, ABP_ parent
                        // bookmarks and literal text are ignored. The same value is written to
                        // every AB_ bookmark in the expression, so "[AB_SUBJECT][AB_TO]" sets both
                        // the subject and the recipients to value.
                        if (bookmark.ToUpper().StartsWith("AB_"))
                        {
                            Log.ClientLog.Debug($"{bookmark} is an Item Bookmark");
                            string bookmarkItem = bookmark.ToUpper().Substring("AB_".Length);
                            if (SetItemBookmarkDic.ContainsKey(bookmarkItem))
                            {
                                // DOCID has no setter, so "AB_DOCID" does not match any key here.
                                // It also does not parse as a number, so it is skipped.
                                docDS = SetItemBookmarkDic[bookmarkItem](docDS, value);
                            }
                            else
                            {
                                long customFieldId;
                                if (long.TryParse(bookmarkItem, out customFieldId))
                                {
                                    SetCustomFieldValue(ref docDS, value, customFieldId, userID, template);
                                }
                            }

                        }
                        else
                        {
                            Log.ClientLog.Debug($"{bookmark} is not a Bookmark");
                        }
                    }
                }
            }
            Log.ClientLog.Debug("Exiting SetBookmarksValue");
            return docDS;
        }

        #endregion

        #region private get functions
        private string GetCustomFieldValue(CDocDataSet docDS, long customFieldID)
        {
            Log.ClientLog.Debug($"Entering GetCustomFieldValue, DocID: {(docDS != null ? docDS.PrimaryDoc.DocID.ToString() : "null")}, customFieldID: {customFieldID.ToString()}");

            string result = string.Empty;
            if (docDS != null && docDS.CustomFields != null)
            {
                // This builds a DataTable.Select filter such as "FieldID = 42". The column name is
                // taken from the typed table, so the filter follows any rename of that column.
                string filter = docDS.CustomFields.FieldIDColumn.ColumnName + " = " + customFieldID.ToString();
                CDocDataSet.CustomFieldsRow[] customFields = (CDocDataSet.CustomFieldsRow[])docDS.CustomFields.Select(filter);
                if (customFields != null && customFields.Length > 0)
                {
                    try
                    {
                        // Get the string value of this field
                        result = customFields[0].FieldDisplayString;

                        // When time is not wanted, only the text before the first space of the
                        // display string is kept. For example, "12/05/2024 14:30" becomes
                        // "12/05/2024". This assumes the display string puts the date part first.
                        if (customFields[0].FieldDataType == (int)FieldDataTypeEnum.DATE && !UseDateTime)
                        {
                            result = customFields[0].FieldDisplayString.Split(' ')[0];
                        }
                    }
                    catch (Exception)
                    {
                        result = string.Empty;
                    }
                }
            }
            return result;
        }

        #endregion

        #region private set functions
        private void SetCustomFieldValue(ref CDocDataSet docDS, string value, long customFieldID, long userID, CTemplateDataset template)
        {
            Log.ClientLog.Debug($"Entering SetCustomFieldValue, DocID: {(docDS != null ? docDS.PrimaryDoc.DocID.ToString() : "null")}, customFieldID: {customFieldID.ToString()}, value: {value}");
            if (docDS != null && docDS.CustomFields != null)
            {
                CDocUtils.SetCustomFieldValue(userID, docDS, template, ParseDate, null, customFieldID, value, new ResolvedUsers());
            }
        }
        #endregion

        #region private replace functions

        /// <summary>
        /// Replaceing Bookmakr Values in the specified Field 
        /// </summary>
        /// <param name="customField"> The Custom Field row to handle</param>
        /// <param name="docDS"> the CDocDataset object to the new doc</param>
        /// <param name="parentDocDS">the CDocDataset object to the parent of the new doc</param>
        private void ReplaceFieldNumeratorBookmarks(ref CDocDataSet.CustomFieldsRow customField, CDocDataSet docDS, CDocDataSet parentDocDS)
        {
            Log.ClientLog.Debug($"Entering ReplaceFieldNumeratorBookmarks, DocID: {docDS.PrimaryDoc.DocID}, ParentDocID: {(parentDocDS != null ? parentDocDS.PrimaryDoc.DocID.ToString() : "null")}, customFieldID: {customField.FieldID.ToString()}");
            //we only do it for Text fields
            if (customField.FieldDataType == (int)FieldDataTypeEnum.TEXT)
            {
                string prefix, suffix, numeratorString;

                string oldValue = customField.StringValue;
                SplitValue(customField.StringValue, out prefix, out suffix, out numeratorString);
                // includeDocID is false here, so a DocID bookmark in a numerator field stays as a
                // bracketed placeholder for a later pass.
                prefix = ReplaceBookmarkValues(prefix, docDS, parentDocDS, false);
                suffix = ReplaceBookmarkValues(suffix, docDS, parentDocDS, false);

                // The numerator marker is put back untouched between the resolved prefix and
                // suffix. If there was no marker, numeratorString is empty and the whole value is
                // resolved as the prefix.
                customField.StringValue = prefix + numeratorString + suffix;
                Log.ClientLog.Debug($"customField {customField.FieldID.ToString()}, value was replaced from '{oldValue}' to '{customField.StringValue}'");
            }
            Log.ClientLog.Debug("Exiting ReplaceFieldNumeratorBookmarks");
        }

        /// <summary>
        /// split the given value to prefix, suffix, and numeratorString
        /// the prefix is the part before numeratoritn, and the suffix is the part
        /// after it.
        /// we then surching the bookmarks in the prefix and the suffix, change the 
        /// fields values (if found) to the field values from the relevant source doc
        /// and concated them back for the new field value. using by that keeping the 
        /// numeratorString as is
        /// </summary>
        /// <param name="value">the value to split</param>
        /// <param name="prefix">outputParam the part before the numeratorString if exist</param>
        /// <param name="suffix">outputParam the part after the numeratorString if exist</param>
        /// <param name="numeratorString">the numeratorString if exists in the given value, or string.Empty</param>
        private void SplitValue(string value, out string prefix, out string suffix, out string numeratorString)
        {
            Log.ClientLog.Debug($"Entering SplitValue, value: {value}");
            prefix = string.Empty;
            suffix = string.Empty;
            numeratorString = string.Empty;
            if (!string.IsNullOrEmpty(value))
            {
                //check if NUMERATOR in format
                if (value.IndexOf("[NUMERATOR]") > -1)
                {
                    numeratorString = "[NUMERATOR]";
                }
                // Only the first two parts are kept. With a second "[NUMERATOR]", the text after
                // it is lost, so "A[NUMERATOR]B[NUMERATOR]C" gives prefix "A" and suffix "B".
                List<string> fieldParts = value.Split(new[] { "[NUMERATOR]" }, StringSplitOptions.None).ToList();
                if (fieldParts.Count > 0)
                {
                    prefix = fieldParts[0];
                }
                if (fieldParts.Count > 1)
                {                
                    suffix = fieldParts[1];
                }
            }
            Log.ClientLog.Debug($"Exiting SplitValue, prefix: {prefix}, suffix: {suffix}");
        }
        /// <summary>
        /// Parse the date value from string to DateTime using the current culture information. 
        /// </summary>
        /// <param name="text">Date value to parse</param>
        /// <returns>Parsed Date</returns>
        private static DateTime ParseDate(string text)
        {
            CultureInfo cultureInfo;
            try
            {
                // The delegate agent's culture is preferred. The thread culture is used only if
                // reading it throws. A string that cannot be parsed still throws from
                // DateTime.Parse.
                cultureInfo = ClientProxy.Instance.DelegateAgentAPI.GetCurrentCulture;
            }
            catch (Exception)
            {
                Log.ClientLog.Error("ParseDate - Failed getting current culture, using default culture");
                cultureInfo = Thread.CurrentThread.CurrentCulture;
            }
            return DateTime.Parse(text, cultureInfo);
        }

        private string ReplaceSubjectBookmark(CDocDataSet docDS)
        {
            Log.ClientLog.Debug("Replacing bookmark to Subject");
            string result = string.Empty;
            if (docDS != null && docDS.PrimaryDoc != null)
            {
                result = docDS.PrimaryDoc.Subject;
            }
            return result;
        }

        private string ReplaceToBookmark(CDocDataSet docDS)
        {
            Log.ClientLog.Debug("Replacing bookmark to Recipients");
            string result = string.Empty;
            string recipient = string.Empty;
            if (docDS != null)
            {
                foreach (var user in docDS.GetTOUsersRows())
                {
                    result += recipient + user.PrincipalName;
                    // The separator is empty before the first name and ", " afterwards. This gives
                    // "a, b, c" with no leading comma, and an empty string when there are no
                    // users.
                    recipient = ", ";
                }
            }
            return result;
        }

        private string ReplaceCCBookmark(CDocDataSet docDS)
        {
            Log.ClientLog.Debug("Replacing bookmark to Viewers");
            string result = string.Empty;
            string viewer = string.Empty;
            if (docDS != null)
            {
                var UsersRows = docDS.GetCCUsersRows();
                if (UsersRows != null)
                {
                    for (int userIndex = 0; userIndex < UsersRows.Length; userIndex++)
                    {
                        var user = UsersRows[userIndex];
                        result += viewer + user.PrincipalName;
                        viewer = ", ";
                    }
                }
            }
            return result;
        }

        private string ReplaceDocIDBookmark(CDocDataSet docDS)
        {
            Log.ClientLog.Debug("Replacing bookmark to DocID");
            string result = string.Empty;
            if (docDS != null && docDS.PrimaryDoc != null)
            {
                result = docDS.PrimaryDoc.DocID.ToString();
            }
            return result;
        }

        private string ReplaceDueDateBookmark(CDocDataSet docDS)
        {
            Log.ClientLog.Debug("Replacing bookmark to DueDate");
            string result = string.Empty;
            // Due and start dates are filled only for tasks. A DateTime.MinValue date is treated
            // as unset and yields an empty string.
            if (docDS != null && docDS.PrimaryDoc != null && docDS.PrimaryDoc.DocType == (int)DocTypeEnum.Task && docDS.PrimaryDoc.DueDate != DateTime.MinValue)
            {
                // The user format is split at spaces into a date part and a time part. With time
                // enabled, they are swapped to "time date". For example, "dd/MM/yyyy HH:mm" gives
                // "HH:mm dd/MM/yyyy". A format without a space always yields the date only.
                string[] DateFormat = ClientProxy.Instance.DelegateAgentAPI.DateFormat.Split(new[] { " " }, StringSplitOptions.None);
                result = docDS.PrimaryDoc.DueDate.ToString(UseDateTime && DateFormat.Length > 1 ? DateFormat[1] + " " + DateFormat[0] : DateFormat[0]);
            }
            return result;
        }

        private string ReplaceCreationDateBookmark(CDocDataSet docDS)
        {
            Log.ClientLog.Debug("Replacing bookmark to Creation Date");
            string result = string.Empty;
            if (docDS != null && docDS.PrimaryDoc != null)
            {
                string[] DateFormat = ClientProxy.Instance.DelegateAgentAPI.DateFormat.Split(new[] { " " }, StringSplitOptions.None);
                result = docDS.PrimaryDoc.CreatedOn.ToString(UseDateTime && DateFormat.Length > 1 ? DateFormat[1] + " " + DateFormat[0] : DateFormat[0]);
            }
            return result;
        }

        private string ReplaceStartDateBookmark(CDocDataSet docDS)
        {
            Log.ClientLog.Debug("Replacing bookmark to StartDate");
            string result = string.Empty;
            if (docDS != null && docDS.PrimaryDoc != null && docDS.PrimaryDoc.DocType == (int)DocTypeEnum.Task && docDS.PrimaryDoc.StartDate != DateTime.MinValue)
            {
                string[] DateFormat = ClientProxy.Instance.DelegateAgentAPI.DateFormat.Split(new[] { " " }, StringSplitOptions.None);
                result = docDS.PrimaryDoc.StartDate.ToString(UseDateTime && DateFormat.Length > 1 ? DateFormat[1] + " " + DateFormat[0] : DateFormat[0]);
            }
            return result;
        }
        #endregion

        #region private Set Functions
        private CDocDataSet SetSubjectBookmark(CDocDataSet docDS, string Value)
        {
            Log.ClientLog.Debug("Set Subject in doc by bookmark");

            if (docDS != null && docDS.PrimaryDoc != null)
            {
                docDS.PrimaryDoc.Subject = Value;
            }
            return docDS;
        }

        private CDocDataSet SetToBookmark(CDocDataSet docDS, string Value)
        {
            Log.ClientLog.Debug("Set Recipients in doc by bookmark");

            if (docDS != null)
            {
                // The value is a ';'-separated list. Recipients get Action rights, while the CC
                // setter below adds viewers with FYI rights.
                CDocUtils.AddUsersToDataset(docDS, Value, new[] { ';' }, DocRightsEnum.RECIPIENT, new ResolvedUsers(), false);
            }
            return docDS;
        }
        private CDocDataSet SetCCBookmark(CDocDataSet docDS, string Value)
        {
            Log.ClientLog.Debug("Set Viewers in doc by bookmark");

            if (docDS != null)
            {
                CDocUtils.AddUsersToDataset(docDS, Value, new[] { ';' }, DocRightsEnum.VIEWER, new ResolvedUsers(), false);
            }
            return docDS;
        }
        private CDocDataSet SetDueDateBookmark(CDocDataSet docDS, string Value)
        {
            Log.ClientLog.Debug("Set DueDate in doc by bookmark");
            if (docDS != null && docDS.PrimaryDoc != null)
            {
                // Parsing uses ParseDate's culture. Text that is not a valid date throws out of
                // SetBookmarksValue.
                docDS.PrimaryDoc.DueDate = ParseDate(Value);
            }
            return docDS;
        }

        private CDocDataSet SetCreationDateBookmark(CDocDataSet docDS, string Value)
        {
            Log.ClientLog.Debug("Set Creation Date in doc by bookmark");

            if (docDS != null && docDS.PrimaryDoc != null)
            {
                docDS.PrimaryDoc.CreatedOn = ParseDate(Value);
            }
            return docDS;
        }

        private CDocDataSet SetStartDateBookmark(CDocDataSet docDS, string Value)
        {
            Log.ClientLog.Debug("Set StartDate in doc by bookmark");

            if (docDS != null && docDS.PrimaryDoc != null)
            {
                docDS.PrimaryDoc.StartDate = ParseDate(Value);
            }
            return docDS;
        }
        #endregion

        #region private DateReplaces
        /// <summary>
        /// Replace the Bookmark [dd] to the relevant current Date value
        /// </summary>
        private string ReplaceShortDayBookmark()
        {
            Log.ClientLog.Debug("Replacing bookmark to short day");
            // Day, month, minute and hour are not zero-padded, so the 5th gives "5", not "05".
            // Hour is on the 24-hour clock, even though the key is "hh".
            return DateTime.Now.Day.ToString();
        }

        /// <summary>
        /// Replace the Bookmark [dddd] to the relevant current Date value
        /// </summary>
        private string ReplaceDayNameBookmark()
        {
            Log.ClientLog.Debug("Replacing bookmark to day name");
            // The English day name, such as "Monday", is used as the resource key for the
            // localized caption.
            return Captions.ResourceManager.GetString(DateTime.Now.DayOfWeek.ToString());
        }

        /// <summary>
        /// Replace the Bookmark [yy] to the relevant current Date value
        /// </summary>
        private string ReplaceShortYearBookmark()
        {
            Log.ClientLog.Debug("Replacing bookmark to short year");
            // This keeps everything after the first two digits. For example, 2024 gives "24".
            return DateTime.Now.Year.ToString().Substring(2);
        }

        /// <summary>
        /// Replace the Bookmark [yyyy] to the relevant current Date value
        /// </summary>
        private string ReplaceLongYearBookmark()
        {
            Log.ClientLog.Debug("Replacing bookmark to long year");
            return DateTime.Now.Year.ToString();
        }

        /// <summary>
        /// Replace the Bookmark [MM] to the relevant current Date value
        /// </summary>
        private string ReplaceShortMonthBookmark()
        {
            Log.ClientLog.Debug("Replacing bookmark to short month");
            return DateTime.Now.Month.ToString();
        }

        /// <summary>
        /// Replace the Bookmark [MMMM] to the relevant current Date value
        /// </summary>
        private string ReplaceMonthNameBookmark()
        {
            Log.ClientLog.Debug("Replacing bookmark to month name");
            // The invariant English month name, such as "January", is the resource key. This keeps
            // the lookup independent of the current culture.
            return Captions.ResourceManager.GetString(DateTime.Now.ToString("MMMM", CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Replace the Bookmark [mm] to the relevant current Date value
        /// </summary>
        private string ReplaceMinutesBookmark()
        {
            Log.ClientLog.Debug("Replacing bookmark to minutes");
            return DateTime.Now.Minute.ToString();
        }

        /// <summary>
        /// Replace the Bookmark [tt] to the relevant current Date value
        /// </summary>
        private string ReplaceAMPMBookmark()
        {
            Log.ClientLog.Debug("Replacing bookmark to time of day (AM/PM)");
            // Invariant culture always yields "AM" or "PM", whatever the user's culture.
            return DateTime.Now.ToString("tt", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Replace the Bookmark [hh] to the relevant current Date value
        /// </summary>
        private string ReplaceHourBookmark()
        {
            Log.ClientLog.Debug("Replacing bookmark to hour");
            return DateTime.Now.Hour.ToString();
        }

        #endregion
    }
}
