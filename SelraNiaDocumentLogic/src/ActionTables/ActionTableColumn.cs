/*
 * Maps one column of an action table to one item field, in both directions. The column's
 * placeholder text is parsed once in the constructor and selects either a built-in field (subject,
 * description, recipients, sender, dates) or a custom field. When a table row is read,
 * FillRowContent turns each cell's text into a RowContent value, ApplyValueToItem copies that
 * value into the item dataset, and VerifyValues may then adjust the due date. When a row is
 * written, ApplyValueFromItem renders the dataset value back into a cell. Dates are parsed and
 * formatted with one shared culture, and cell text that starts with + or - is read as a day offset
 * from another date.
 */
using System;
using System.Collections.Generic;
using System.Text;
using SelraNia.Shared.Resources.Enums;
using SelraNia.Client.Logic.Helpers;
using SelraNia.Common.ClientDataSets;
using SelraNia.Document.Common.Interfaces.Host;
using SelraNia.Client.Common.Resolve;
using SelraNia.Common.Types;
using DocRightsEnum = SelraNia.Common.Types.DocRightsEnum;
using FieldDataTypeEnum = SelraNia.Common.Types.FieldDataTypeEnum;
using SelraNia.Client.Process.Proxy;
using SelraNia.Common.Entities;

namespace SelraNia.Document.Logic.ActionTables
{
    public class ActionTableColumn
    {
        /// <summary>
        /// Placeholders come in three forms: xxxNamexxx for built-in fields,
        /// xxxSingleCustomFieldxNamexxx for custom fields, and [AB_Name], where a positive numeric
        /// Name marks a custom field.
        /// </summary>
        private const string FIELD_PREFIX = "xxx";
        private const string FIELD_SUFFIX = "xxx";
        private const string CUSTOM_FIELD_PREFIX = "xxxSingleCustomFieldx";
        private const string CUSTOM_FIELD_SUFFIX = "xxx";
        private const string NEW_FORMAT_PREFIX = "[AB_";
        private const string NEW_FORMAT_SUFFIX = "]";

        #region -- Variables --

        private int _index;
        private string _placeholderName;
        private bool _isCustomField;
        private string _fieldName;
        /// <summary>
        /// Gives access to the owning table, used for its text direction, and to the document
        /// logic, used for the current user ID.
        /// </summary>
        private ActionTableInfo _tableInfo;

        #endregion -- Variables --

        public ActionTableColumn(int index, string placeholderName, ActionTableInfo tableInfo)
        {
            if (index < 0)
                throw new ArgumentOutOfRangeException("index", "Index must not be negative.");
            if (String.IsNullOrEmpty(placeholderName))
                throw new ArgumentNullException("placeholderName");
            if (tableInfo == null)
                throw new ArgumentNullException("tableInfo");

            _index = index;
            _placeholderName = placeholderName;
            _tableInfo = tableInfo;

            // ParseFieldName reads _placeholderName, so it must run after that field is assigned.
            ParseFieldName();
        }

        #region -- Properties --

        public int Index
        {
            get { return _index; }
        }

        public string PlaceholderName
        {
            get { return _placeholderName; }
        }

        public bool IsCustomField
        {
            get { return _isCustomField; }
        }

        public string FieldName
        {
            get { return _fieldName; }
        }

        #endregion -- Properties --

        #region -- Methods --

        /// <summary>
        /// Copies one row's value for this column's field into the target dataset. A null value in
        /// rc leaves the target unchanged, because FillRowContent never sets a value for an empty
        /// cell.
        /// </summary>
        internal void ApplyValueToItem(RowContent rc, ref CDocDataSet target, CTemplateDataset template, ResolvedUsers resolvedUsers)
        {
            switch (_placeholderName)
            {
                case "xxxSubjectxxx":
                    if (rc.Subject != null)
                    {
                        // The subject of the item has been found
                        // Remove control characters before apply it to the item
                        target.PrimaryDoc.Subject = rc.Subject.Replace("\x02", "");
                        return;
                    }
                    break;
                case "xxxDescriptionxxx":
                    // Text and HTML are set separately, so a row that carries only text still
                    // updates the text.
                    if (rc.DescriptionText != null)
                        target.PrimaryDoc.DescriptionText = rc.DescriptionText;
                    if (rc.DescriptionHtml != null)
                    {
                        target.PrimaryDoc.DescriptionHTML = rc.DescriptionHtml;
                        return;
                    }
                    break;
                case "xxxToxxx":
                    if (rc.To != null)
                    {
                        // The cell text is passed as a semicolon-separated list, with RECIPIENT
                        // rights.
                        CDocUtils.AddUsersToDataset(target, rc.To, new char[] { ';' }, DocRightsEnum.RECIPIENT, resolvedUsers, false);
                        return;
                    }
                    break;
                case "xxxFromxxx":
                    if (rc.From != null)
                    {
                        List<IResolvable> tmp;
                        CDocUtils.AddUsersToDataset(target, rc.From, new char[] { ';' }, DocRightsEnum.ADMINISTRATOR, resolvedUsers,
                            true, out tmp, true);
                        
                        // The call fills tmp, and only its first entry is used: its SMTP address
                        // is looked up in the dataset, and the matching user's principal becomes
                        // FromUser if such a row exists.
                        if (tmp.Count > 0)
                        {
                            CDocDataSet.UsersRow fromUser = target.GetUserByEmail(tmp[0].SMTPAddress);
                            if (fromUser != null)
                                target.PrimaryDoc.FromUser = fromUser.PrincipalID;
                        }
                        return;
                    }
                    break;
                case "xxxCCxxx":
                    if (rc.CC != null)
                    {
                        CDocUtils.AddUsersToDataset(target, rc.CC, new char[] { ';' }, DocRightsEnum.VIEWER, resolvedUsers, false);
                        return;
                    }
                    break;
                case "xxxDueDatexxx":
                    if (rc.DueDate != null)
                    {
                        target.PrimaryDoc.DueDate = rc.DueDate.Value;
                        // A due time earlier than the start time on the same calendar day is
                        // raised to the start time. For example, start 14:00 and due 09:00 on the
                        // same day give a due time of 14:00. An earlier due date on a different
                        // day is kept.
                        if (target.PrimaryDoc.DueDate < target.PrimaryDoc.StartDate && 
                            target.PrimaryDoc.DueDate.Date == target.PrimaryDoc.StartDate.Date)
                            target.PrimaryDoc.DueDate = target.PrimaryDoc.StartDate;
                        return;
                    }
                    break;
                case "xxxStartDatexxx":
                    if (rc.StartDate != null)
                    {
                        target.PrimaryDoc.StartDate = rc.StartDate.Value;
                        // Only when the row has no due date is the due date recalculated, from the
                        // first template row's DefaultDuration, so an explicit due date is never
                        // replaced here.
                        if(rc.DueDate == null)
                            target.RecalculateDueDateFromStartDate(template.Template[0].DefaultDuration);
                        return;
                    }
                    break;
                default:
                    // A custom value is applied only if its cell was non-empty; ParseDate is
                    // passed in for date-typed values.
                    if (_isCustomField && rc.CustomFields.ContainsKey(_fieldName))
                    {
                        string value = rc.CustomFields[_fieldName];
                        CDocUtils.SetCustomFieldValue(_tableInfo.DocLogic.UserID, target, template, ParseDate, null, _fieldName, value, resolvedUsers);
                        return;
                    }
                    break;
            }
        }

        /// <summary>
        /// Reads one cell into rc for this column. prevRc is the previous row's content and serves
        /// as the base for a relative start date; it may be null.
        /// </summary>
        internal void FillRowContent(ref RowContent rc, ref ICellWrapper cell, RowContent prevRc)
        {
            string value = cell.GetText();
            if (value != null)
                value = value.Trim().Replace("¸" , ","); /*Handling a hebrew setting where "," (commas) are send as "¸" (shin-nun final) */
            else
                value = string.Empty;
            
            // rc stays unchanged for an empty cell, so ApplyValueToItem later skips this field.
            if (value == string.Empty)
                return; // do not retrieve empty cells
            
            switch (_placeholderName)
            {
                case "xxxSubjectxxx":
                    rc.Subject = value;
                    break;
                case "xxxDescriptionxxx":
                    rc.DescriptionText = value;
                    rc.DescriptionHtml = cell.GetHtml();
                    break;
                case "xxxToxxx":
                    rc.To = value;
                    break;
                case "xxxFromxxx":
                    rc.From = value;
                    break;
                case "xxxCCxxx":
                    rc.CC = value;
                    break;
                case "xxxDueDatexxx":
                    // A relative due date such as +3 counts days from this row's StartDate, which
                    // is set only if this row's start-date cell has already been read; otherwise
                    // it counts from today. For example, a start on the 10th with +3 gives the
                    // 13th.
                    rc.DueDate = TextIsDuration(value) ? ParseDuration(value, rc.StartDate) : ParseDate(value);
                    break;
                case "xxxStartDatexxx":
                    // A relative start date counts from the previous row's due date, or from today
                    // when there is no previous row or that row had no due date.
                    rc.StartDate = TextIsDuration(value) ? ParseDuration(value, (prevRc == null ? (DateTime?)null : prevRc.DueDate)) : ParseDate(value);
                    break;
                default:
                    if (_isCustomField)
                        rc.CustomFields.Add(_fieldName, value);
                    break;
            }
        }

        /// <summary>
        /// Acts only for the due-date column. It returns true when it changed the due date, and
        /// puts the warning text in Error. A past due date is moved to the start date when a start
        /// date is set and is later than the due date. It is left alone when the set start date is
        /// on or before it, and moved to today when no start date is set. For example, with today
        /// the 10th, a start on the 12th and a due date on the 8th, the due date becomes the 12th.
        /// </summary>
        internal bool VerifyValues(ref CDocDataSet cdoc, out string Error)
        {
            bool corrected = false;
            Error = string.Empty;
            switch (_placeholderName)
            {
                case "xxxDueDatexxx":
                    if (cdoc.PrimaryDoc.DueDate != null && cdoc.PrimaryDoc.DueDate < System.DateTime.Today)
                    {
                        if(cdoc.PrimaryDoc.StartDate > DateTime.MinValue)
                        {
                            if (cdoc.PrimaryDoc.StartDate > cdoc.PrimaryDoc.DueDate)
                            {
                                cdoc.PrimaryDoc.DueDate = cdoc.PrimaryDoc.StartDate;
                                Error = ValidationWarning.DueDateBeforeToday;
                                corrected = true;
                            }
                        }
                        else
                        {
                            cdoc.PrimaryDoc.DueDate = DateTime.Today;
                            Error = ValidationWarning.DueDateBeforeToday;
                            corrected = true;
                        }
                    }
                    break;
            }
            return corrected;
        }
        
        /// <summary>
        /// Writes this column's value from the item dataset into a cell, which is the reverse of
        /// FillRowContent plus ApplyValueToItem. The DocID, Type and Status placeholders are only
        /// written here; nothing reads them back.
        /// </summary>
        public void ApplyValueFromItem(ref CDocDataSet cdoc, ref CTemplateDataset ctemplate, ref ICellWrapper target)
        {
            //Code to determine whether regular date formatting support appear to be enabled or not.
            bool useDateTime;
            if (ctemplate == null || ctemplate.Template[0].TemplateID <= 0) // new template, not saved yet - use user defaul setting
                useDateTime = ClientProxy.Instance.DelegateAgentAPI.GetUserSettings(_tableInfo.DocLogic.UserID, false).UseDateTime;
            else if (ctemplate.Template[0].Duration != (int)DurationType.DateTime) // new template supprt for date time formatting is not enabled 
                useDateTime = false;
            else
                useDateTime = true;

            // useDateTime picks full date-time or short date formatting, for both the date cells
            // and custom field values.
            switch (_placeholderName)
            {
                case "xxxSubjectxxx":
                    target.SetText(cdoc.PrimaryDoc.Subject);
                    return;
                case "xxxDescriptionxxx":
                    string description = string.Empty;
                    if(cdoc.PrimaryDoc.DescriptionHTML != null)
                        description = cdoc.PrimaryDoc.DescriptionHTML;
                    var direction = _tableInfo.Table.GetTableDirection();
                    target.SetHtml(description, direction);
                    return;
                case "xxxToxxx":
                    InsertUserListToCell(ref target, cdoc, DocRightsEnum.RECIPIENT);
                    return;
                case "xxxCCxxx":
                    InsertUserListToCell(ref target, cdoc, DocRightsEnum.VIEWER);
                    return;
                case "xxxDueDatexxx":
                    InsertDateToCell(ref target, cdoc.PrimaryDoc.DueDate, useDateTime);
                    return;
                case "xxxStartDatexxx":
                    // The start date is shown only for items with a timeline; otherwise NULL_DATE
                    // is passed on to the cell.
                    DateTime startDate = Entity.NULL_DATE;
                    if(cdoc.HasTimeline)
                        startDate = cdoc.PrimaryDoc.StartDate;
                    InsertDateToCell(ref target, startDate, useDateTime);
                    return;
                case "xxxFromxxx":
                    string owner = string.Empty;
                    CDocDataSet.UsersRow owneUsersRow = cdoc.GetFromUserRow();
                    if (owneUsersRow != null)
                        owner = owneUsersRow.PrincipalName;
                    target.SetText(owner);
                    return;
                case "xxxDocIDxxx":
                    target.SetText(cdoc.PrimaryDoc.DocID.ToString());
                    return;
                case "xxxTypexxx":
                    string template = string.Empty;
                    if (ctemplate != null)
                        template = ctemplate.Template[0].Name;
                    target.SetText(template);
                    return;
                case "xxxStatusxxx":
                    InsertStatusToCell(ref target, cdoc);
                    return;
                default:
                    if (_isCustomField)
                    {
                        string value = "";
                        if (useDateTime)                        
                            value = CDocUtils.GetCustomFieldValue(cdoc, _fieldName, FormatDateTime);
                        else                         
                            value = CDocUtils.GetCustomFieldValue(cdoc, _fieldName, FormatDate);

                        bool isCalendarField = false;
                        var rows = (CDocDataSet.CustomFieldsRow[])null;

                        rows = cdoc.GetCustomFieldRowsByName(_fieldName);
                        // If the item has no custom field row with this name, the cell is left
                        // unchanged. Only the first matching row's data type decides whether the
                        // value is written as a date.
                        if (rows.Length > 0)
                        {
                            if (rows[0].FieldDataType == (int)FieldDataTypeEnum.DATE)
                                isCalendarField = true;

                            if (value != null)
                            {
                                if (isCalendarField)
                                {
                                    InsertFormattedDateToCell(ref target, value);
                                }
                                else
                                    target.SetText(value);
                            }
                        }
                    }
                    return;
            }
        }

        /// <summary>
        /// Placeholder examples: xxxSingleCustomFieldxBudgetxxx gives custom field Budget, [AB_42]
        /// gives custom field 42, [AB_Subject] gives non-custom Subject, and xxxToxxx gives To. The
        /// custom form is tested first because it also starts with xxx.
        /// </summary>
        private void ParseFieldName()
        {
            _isCustomField = false;
            if (_placeholderName.StartsWith(CUSTOM_FIELD_PREFIX, StringComparison.InvariantCultureIgnoreCase) &&
                _placeholderName.EndsWith(FIELD_SUFFIX, StringComparison.InvariantCultureIgnoreCase))
            {
                _isCustomField = true;
                // Extract the fieldname between the prefix and suffix
                _fieldName = GetFieldNameFromPlaceholder(CUSTOM_FIELD_PREFIX, FIELD_SUFFIX);
                return;
            }
            if (_placeholderName.StartsWith(NEW_FORMAT_PREFIX, StringComparison.InvariantCultureIgnoreCase) &&
                _placeholderName.EndsWith(NEW_FORMAT_SUFFIX, StringComparison.InvariantCultureIgnoreCase))
            {
                _fieldName = GetFieldNameFromPlaceholder(NEW_FORMAT_PREFIX, NEW_FORMAT_SUFFIX);
                long tmp;
                long.TryParse(_fieldName, out tmp);
                // A non-numeric or zero name makes TryParse leave 0, so the column is not custom.
                _isCustomField = tmp > 0;
                return;
            }

            _isCustomField = false;
            _fieldName = GetFieldNameFromPlaceholder(FIELD_PREFIX, FIELD_SUFFIX);
        }

        /// <summary>
        /// Cuts prefix.Length characters from the front and suffix.Length from the end without
        /// checking their content. The placeholder must be at least that long, otherwise Substring
        /// throws ArgumentOutOfRangeException out of the constructor.
        /// </summary>
        private string GetFieldNameFromPlaceholder(string prefix, string suffix)
        {
            string s = _placeholderName.Substring(prefix.Length);
            s = s.Substring(0, s.Length - suffix.Length);
            return s;
        }

        private void InsertUserListToCell(ref ICellWrapper target, CDocDataSet cdoc, DocRightsEnum right)
        {
            // Uses the same semicolon separator that AddUsersToDataset receives when To and CC
            // cells are read back.
            target.SetText(CDocUtils.GetFormattedUserList(cdoc, right, ";"));
        }

        private void InsertStatusToCell(ref ICellWrapper target, CDocDataSet cdoc)
        {
            string status = string.Empty;
            // An unsaved item (DocID not positive) shows an empty status. Otherwise the status
            // enum's name is the key into the localized resource table.
            if (cdoc.PrimaryDoc.DocID > 0)
                status = SelraNia.Shared.Resources.Enums.StatusEnum.ResourceManager.GetString(((SelraNia.Common.Types.StatusEnum)cdoc.PrimaryDoc.Status).ToString());
            target.SetText(status);
        }

        private void InsertFormattedDateToCell(ref ICellWrapper target, string text)
        {
            // The cell is cleared first. A right-to-left paragraph selects the he-IL culture for
            // the text; if reading the format throws, the error is ignored and the culture stays
            // null.
            target.SetText("");
            
            System.Globalization.CultureInfo cultureINfo = null;
            try
            {
                if (target.GetRange().GetParagraphFormat().IsRightToLeft)
                    cultureINfo = new System.Globalization.CultureInfo("he-IL");
            }
            catch
            {
            }

            target.SetText(text, cultureINfo);
            
        }

        private void InsertDateToCell(ref ICellWrapper target, DateTime dt, bool useDateTime)
        {
            string text = string.Empty;
            // Dates at or below MinValue produce empty text.
            if (dt > DateTime.MinValue)
            {
                if (useDateTime)
                    text = FormatDateTime(dt);
                else
                    text = FormatDate(dt);
            }
            target.SetText("");

            System.Globalization.CultureInfo cultureINfo = null;
            try
            {
                if (target.GetRange().GetParagraphFormat().IsRightToLeft)
                    cultureINfo = new System.Globalization.CultureInfo("he-IL");
            }
            catch
            {
            }

            target.SetText(text, cultureINfo);
            
        }

        private bool TextIsDuration(string text)
        {
            // Only a leading sign counts: +3 is treated as a duration, while 3 is parsed as a
            // date.
            return !string.IsNullOrEmpty(text) && (text.StartsWith("-") || text.StartsWith("+"));
        }

        private DateTime ParseDuration(string text, DateTime? baseDate)
        {
            int duration;
            DateTime date = (baseDate == null) ? DateTime.Today : baseDate.GetValueOrDefault();
            // A signed text that is not an integer, such as +3d, falls through to ParseDate, which
            // throws FormatException if the text is not a date either.
            return int.TryParse(text, out duration) ? date.AddDays(duration) : ParseDate(text);
        }

        private DateTime ParseDate(string text)
        {
            // Uses the same culture as FormatDate and FormatDateTime, so dates written to cells
            // can be read back.
            return DateTime.Parse(text, Globals.AddinLogic.Culture);
        }

        private string FormatDate(DateTime dt)
        {
            return dt.ToString(Globals.AddinLogic.Culture.DateTimeFormat.ShortDatePattern);
        }
        private string FormatDateTime(DateTime dt)
        {
            // The full pattern includes the time, unlike the short pattern in FormatDate.
            return dt.ToString(Globals.AddinLogic.Culture.DateTimeFormat.FullDateTimePattern);
        }
        #endregion -- Methods --
    }
}
