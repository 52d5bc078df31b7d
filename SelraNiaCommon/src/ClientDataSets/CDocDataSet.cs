/*
 * Adds document-level helpers to a typed DataSet that holds a document's Docs, Activities,
 * Attachments, Users, Rights, parents, custom fields and attachment permissions, treating the
 * first Docs row as the primary doc. Flags such as IsDraft, HasTimeline and CreatorName are worked
 * out on each read from that row and the Users table. Counters and flow settings are kept as boxed
 * values in the DataSet's ExtendedProperties, and a fallback is returned when a key is absent. The
 * custom-field helpers filter CustomFields with DataTable.Select expressions built from the
 * primary doc's DocID and a FieldUsageEnum value. The template-driven overloads walk a
 * CTemplateDataset's enabled fields in SortIndex order, reuse a matching CustomFields row or build
 * one from the template, and return the rows as an array; a failure on one field is logged and
 * that field is left out. Several of these methods read Docs[0] or PrimaryDoc, so the Docs table
 * needs at least one row before they are called.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Data;
using System.Data.SqlTypes;
using System.Diagnostics;
using SelraNia.Common;
using SelraNia.Common.Entities;
using SelraNia.Common.Logging;
using SelraNia.Common.Types;

namespace SelraNia.Common.ClientDataSets
{
    /// <summary>
    /// Represents a strongly typed in-memory cache of data.
    /// </summary>
    [global::System.Serializable()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.ComponentModel.ToolboxItem(true)]
    [global::System.Xml.Serialization.XmlSchemaProviderAttribute("GetTypedDataSetSchema")]
    [global::System.Xml.Serialization.XmlRootAttribute("CDocDataSet")]
    [global::System.ComponentModel.Design.HelpKeywordAttribute("vs.data.DataSet")]
    public partial class CDocDataSet : DataSet, IPreviewDataSet
    {
        /// <summary>
        /// Key names for UTC offset and reminder-ignore settings; the ExtendedProperties-backed
        /// properties below use their own literal keys rather than these constants.
        /// </summary>
        const string utcOffsetKeyName = "UtcOffset";
        const string initiatorReminderKeyName = "InitiatorReminderIgnore";
        const string recipientReminderKeyName = "RecipientReminderIgnore";

        string m_preview;
        public const string PREVIEW_COL_NAME = "Preview";

        public const string ORDINAL_COL_NAME = "Ordinal";
        public const string DIRTY_PROPERTY_NAME = "DirtyCDocDataSet";

        private DocsDataTable tableDocs;
        private ActivitiesDataTable tableActivities;
        private AttachmentsDataTable tableAttachments;
        private UsersDataTable tableUsers;
        private RightsDataTable tableRights;
        private DocParentsDataTable tableDocParents;
        private CustomFieldsDataTable tableCustomFields;
        private AttachmentPermissionsDataTable tableAttachmentPermissions;
        private DataRelation relationUsersDocs;
        private DataRelation relationUsersDocs1;
        private DataRelation relationUsersDocs2;
        private DataRelation relationUsersDocs3;
        private DataRelation relationUsersDocs4;
        private DataRelation relationUsersActivities;
        private DataRelation relationUsersActivities1;
        private DataRelation relationUsersAttachments;
        private DataRelation relationUsersAttachments1;
        private DataRelation relationUsersRights;
        private DataRelation relationDocs_CustomFields;
        private DataRelation relationUsers_CustomFields;
        private DataRelation relationAttachments_AttachmentPermissions;

        /// <summary>
        /// The primary doc, the first row of Docs.
        /// Can be null.
        /// </summary>
        public DocsRow PrimaryDoc
        {
            // Returns null both when the Docs table is absent and when it has no rows, so any
            // caller that dereferences PrimaryDoc needs at least one Docs row.
            get
            {
                if (Docs != null && Docs.Count > 0)
                {
                    return Docs[0];
                }
                return null;
            }
        }

        [System.ComponentModel.Browsable(false)]
        public bool IsDraft
        {
            get
            {
                // A missing primary doc is never reported as a draft.
                if (PrimaryDoc == null)
                {
                    return false;
                }
                // Draft, Discarded and Saved all count as draft-like statuses here.
                bool draftOrDeleted = (PrimaryDoc.Status == (int)StatusEnum.Draft ||
                                        PrimaryDoc.Status == (int)StatusEnum.Discarded ||
                                        PrimaryDoc.Status == (int)StatusEnum.Saved);
                // A discarded doc that already has a positive ID is not a draft unless IsQuickDoc
                // says so; e.g. Status Discarded, DocID 42, not quick gives false, while the same
                // row with DocID -7 falls through and gives true.
                if (PrimaryDoc.Status == (int)StatusEnum.Discarded && PrimaryDoc.DocID > 0 && !IsQuickDoc())
                {
                    return false;
                }

                // A negative DocID counts as a draft whatever the status; e.g. Status Saved with
                // DocID 10 gives true through draftOrDeleted, and any status with DocID -1 gives
                // true.
                return (PrimaryDoc.DocID < 0) || draftOrDeleted;
            }
        }

        [System.ComponentModel.Browsable(false)]
        public bool IsDocument
        {
            get
            {
                bool result = false;
                // True only when the primary doc exists and its DocType equals
                // DocTypeEnum.Meeting; every other type, and a missing primary doc, give false.
                if (PrimaryDoc != null && PrimaryDoc.DocType == (int)DocTypeEnum.Meeting)
                {
                    result = true;
                }
                return result;
            }
        }

        [System.ComponentModel.Browsable(false)]
        public string CreatorName
        {
            get
            {
                if (PrimaryDoc != null && PrimaryDoc.IsCreatedByNull() == false)
                {
                    // Builds a filter of the form column=17 from the creator's ID, with the number
                    // inserted unquoted into the Select expression.
                    string userFilter = String.Format("{0}={1}", Users.PrincipalIDColumn.ColumnName, PrimaryDoc.CreatedBy.ToString());
                    UsersRow[] userRows = Users.Select(userFilter) as UsersRow[];
                    // The first matching Users row wins; no match, a null CreatedBy or a missing
                    // primary doc all yield an empty string rather than null.
                    if (userRows.Length > 0)
                    {
                        return userRows[0].PrincipalName;
                    }
                    return string.Empty;
                }
                else
                {
                    return string.Empty;
                }
            }
        }

        #region Statics
        /// <summary>
        /// Fixed role-to-right mappings; DistributionRight and CCRight both return VIEWER, so the
        /// two cannot be told apart by value.
        /// </summary>
        public static DocRightsEnum AdministratorRight { get { return DocRightsEnum.ADMINISTRATOR; } }
        public static DocRightsEnum ParticipantRight { get { return DocRightsEnum.MEETING_PARTICIPANT; } }
        public static DocRightsEnum DistributionRight { get { return DocRightsEnum.VIEWER; } }
        public static DocRightsEnum AbsenteeRight { get { return DocRightsEnum.MEETING_ABSENT; } }
        public static DocRightsEnum TORight { get { return DocRightsEnum.RECIPIENT; } }
        public static DocRightsEnum CCRight { get { return DocRightsEnum.VIEWER; } }
        #endregion Statics

        [XmlIgnoreAttribute()]
        public bool HasResponseCustomFields
        {
            get
            {
                // Depends on GetCustomFieldRowsByUsage, which reads PrimaryDoc.DocID, so this
                // cannot be answered for a dataset with no Docs rows.
                CDocDataSet.CustomFieldsRow[] responseFields = GetCustomFieldRowsByUsage(FieldUsageEnum.RECIPIENTS_PUBLIC);
                if (responseFields.Length > 0)
                {
                    return true;
                }
                return false;
            }
        }

        [XmlIgnoreAttribute()]
        public bool HasCreatorFields
        {
            get
            {
                //treat creatoronly and creator&recipients fields as creator fields
                CDocDataSet.CustomFieldsRow[] creatorOnlyFields = GetCustomFieldRowsByUsage(FieldUsageEnum.CREATOR_ONLY);
                // Runs two separate Select queries over the primary doc's custom fields, so like
                // HasResponseCustomFields it needs a primary doc.
                CDocDataSet.CustomFieldsRow[] creatorandrecipientsFields = GetCustomFieldRowsByUsage(FieldUsageEnum.CREATOR_AND_RECIPIENTS);

                if (creatorOnlyFields.Length > 0 || creatorandrecipientsFields.Length > 0)
                {
                    return true;
                }
                return false;
            }
        }

        [XmlIgnoreAttribute()]
        public bool HasTimeline
        {
            get
            {
                // A due date equal to Entity.NULL_DATE means there is no timeline; a missing
                // primary doc also gives false.
                return (PrimaryDoc != null && PrimaryDoc.DueDate != Entity.NULL_DATE);
            }
        }

        [XmlIgnoreAttribute()]
        public int TopDisplayedActivities
        {
            [DebuggerNonUserCode]
            get
            {
                // An absent key means the count was never set and is reported as -1; a stored
                // value outside the int range makes Convert.ToInt32 throw an OverflowException.
                if (!this.ExtendedProperties.Contains("TopDisplayedActivities"))
                {
                    return -1;
                }

                return Convert.ToInt32(this.ExtendedProperties["TopDisplayedActivities"]);
            }
            [DebuggerNonUserCode]
            set
            {
                // Stores the value boxed in ExtendedProperties; CurrentActivities,
                // TotalActivities, ItemDuration and the two reminder durations follow the same
                // get-or-minus-one pattern, each with its own key.
                this.ExtendedProperties["TopDisplayedActivities"] = value;
            }
        }

        [XmlIgnoreAttribute()]
        public int CurrentActivities
        {
            [DebuggerNonUserCode]
            get
            {
                if (!this.ExtendedProperties.Contains("CurrentActivities"))
                {
                    return -1;
                }

                return Convert.ToInt32(this.ExtendedProperties["CurrentActivities"]);
            }
            [DebuggerNonUserCode]
            set
            {
                this.ExtendedProperties["CurrentActivities"] = value;
            }
        }

        [XmlIgnoreAttribute()]
        public int TotalActivities
        {
            [DebuggerNonUserCode]
            get
            {
                if (!this.ExtendedProperties.Contains("TotalActivities"))
                {
                    return -1;
                }

                return Convert.ToInt32(this.ExtendedProperties["TotalActivities"]);
            }
            [DebuggerNonUserCode]
            set
            {
                this.ExtendedProperties["TotalActivities"] = value;
            }
        }

        [XmlIgnoreAttribute()]
        public int UserActivities
        {
            get
            {
                if (!this.ExtendedProperties.Contains("UserActivities"))
                {
                    CommonSessionInfo session = CommonSessionInfo.GetThreadSession();
                    if (session != null)
                    {
                        // With no stored value, counts the user-type Activities rows created by
                        // the session account; e.g. three such rows for the current AccountID give
                        // 3. A stored value always takes priority over this count.
                        return Activities.Select(string.Format("ActivityType = {0} and CreatedBy = {1}", (int)ActivityTypeEnum.User, session.AccountID)).Length;
                    }

                    // Without a thread session there is no account to count for, so -1 is
                    // returned, as for the other unset counters.
                    return -1;
                }

                return Convert.ToInt32(this.ExtendedProperties["UserActivities"]);
            }
            set
            {
                this.ExtendedProperties["UserActivities"] = value;
            }
        }

        [XmlIgnoreAttribute()]
        public int ItemDuration
        {
            [DebuggerNonUserCode]
            get
            {
                if (!this.ExtendedProperties.Contains("ItemDuration"))
                {
                    return -1;
                }

                return Convert.ToInt32(this.ExtendedProperties["ItemDuration"]);
            }
            [DebuggerNonUserCode]
            set
            {
                this.ExtendedProperties["ItemDuration"] = value;
            }
        }

        [XmlIgnoreAttribute()]
        public int RemindMeDuration
        {
            [DebuggerNonUserCode]
            get
            {
                if (!this.ExtendedProperties.Contains("RemindMeDuration"))
                {
                    return -1;
                }

                return Convert.ToInt32(this.ExtendedProperties["RemindMeDuration"]);
            }
            [DebuggerNonUserCode]
            set
            {
                this.ExtendedProperties["RemindMeDuration"] = value;
            }
        }

        [XmlIgnoreAttribute()]
        public int RemindRecipientsDuration
        {
            [DebuggerNonUserCode]
            get
            {
                if (!this.ExtendedProperties.Contains("RemindRecipientsDuration"))
                {
                    return -1;
                }

                return Convert.ToInt32(this.ExtendedProperties["RemindRecipientsDuration"]);
            }
            [DebuggerNonUserCode]
            set
            {
                this.ExtendedProperties["RemindRecipientsDuration"] = value;
            }
        }

        [XmlIgnoreAttribute()]
        public FlowType FlowType
        {
            [DebuggerNonUserCode]
            get
            {
                if (!this.ExtendedProperties.Contains("FlowType"))
                {
                    // An unset flow type reads as NoFlow; the value is stored as an int and cast
                    // back, so any integer stored under this key comes back as a FlowType even if
                    // it matches no member.
                    return FlowType.NoFlow;
                }
                return (FlowType)Convert.ToInt32(this.ExtendedProperties["FlowType"]);
            }
            [DebuggerNonUserCode]
            set
            {
                this.ExtendedProperties["FlowType"] = (int)value;
            }
        }

        [XmlIgnoreAttribute()]
        public SplitItem SplitToRecipients
        {
            [DebuggerNonUserCode]
            get
            {
                if (!this.ExtendedProperties.Contains("SplitItem"))
                {
                    // Unset means SplitItem.None; as with FlowType, the enum is kept as its int
                    // value.
                    return SplitItem.None;
                }
                return (SplitItem)Convert.ToInt32(this.ExtendedProperties["SplitItem"]);
            }
            [DebuggerNonUserCode]
            set
            {
                this.ExtendedProperties["SplitItem"] = (int)value;
            }
        }

        [XmlIgnoreAttribute()]
        public SelraNia.Common.Types.DocSendActionEnum SendAction
        {
            [DebuggerNonUserCode]
            get
            {
                if (!this.ExtendedProperties.Contains("SendAction"))
                {
                    // An unset send action reads as Publish.
                    return SelraNia.Common.Types.DocSendActionEnum.Publish;
                }
                return (SelraNia.Common.Types.DocSendActionEnum)Convert.ToInt32(this.ExtendedProperties["SendAction"]);
            }
            [DebuggerNonUserCode]
            set
            {
                this.ExtendedProperties["SendAction"] = (int)value;
            }
        }

        private string GetCustomFieldValue(CDocDataSet.CustomFieldsRow oCustomFieldsRow)
        {
            // Only TEXT, LOOKUP and FLOAT produce text; every other data type, and a null lookup
            // or float value, yields an empty string.
            string value = "";

            switch ((FieldDataTypeEnum)oCustomFieldsRow.FieldDataType)
            {
                case FieldDataTypeEnum.TEXT:
                    value = oCustomFieldsRow.StringValue;
                    break;

                case FieldDataTypeEnum.LOOKUP:
                    // LOOKUP values are read from IntValue, so a lookup is rendered as its integer
                    // key; e.g. 7 becomes "7".
                    value = oCustomFieldsRow.IsIntValueNull() ? "" : oCustomFieldsRow.IntValue.ToString();
                    break;

                case FieldDataTypeEnum.FLOAT:
                    // FloatValue.ToString uses the current culture, so 1.5 may render as "1,5" and
                    // then matches only thin-client settings written the same way.
                    value = oCustomFieldsRow.IsFloatValueNull() ? "" : oCustomFieldsRow.FloatValue.ToString();
                    break;
            }

            return value;
        }

        public bool IsServerThinClient(string thinClient)
        {
            // Expects thinClient as pipe-separated id=value pairs, e.g. "12=1|40=abc".
            Log.GetLog().Debug("Checking if server is in thin client mode, parameters are: " + thinClient);
            if (!String.IsNullOrEmpty(thinClient))
            {
                // Maps each primary-doc custom field ID to its text value; rows belonging to other
                // docs are ignored.
                Dictionary<long, string> dic = new Dictionary<long, string>();
                foreach (CDocDataSet.CustomFieldsRow customFieldRow in this.CustomFields)
                {
                    // PrimaryDoc is read for every row, so a dataset that has custom field rows
                    // but no Docs rows throws here.
                    if (customFieldRow.DocID == this.PrimaryDoc.DocID)
                    {
                        // A repeated FieldID is logged and the first value is kept, so a later
                        // duplicate cannot change the outcome.
                        if (dic.ContainsKey(customFieldRow.FieldID))
                        {
                            SelraNia.Common.Logging.Log.GetLog().Info(string.Format("IsServerThinClient recieved duplicate key exception. the key is: {0}, value is {1}", customFieldRow.FieldID, GetCustomFieldValue(customFieldRow)));
                        }
                        else
                        {
                            dic.Add(customFieldRow.FieldID, GetCustomFieldValue(customFieldRow));
                        }
                    }
                }

                string[] pairs = thinClient.Split(new string[] { "|" }, StringSplitOptions.RemoveEmptyEntries);
                foreach (string pairValue in pairs)
                {
                    // Empty pieces are dropped, so "12=" splits into one part and is skipped,
                    // which means no setting can require an empty value; "a=b=c" splits into three
                    // parts and is skipped as well.
                    string[] setting = pairValue.Split(new string[] { "=" }, StringSplitOptions.RemoveEmptyEntries);
                    if (setting.Length == 2)
                    {
                        Int64 id = 0;
                        // A non-numeric ID such as "x=1" is ignored rather than failing the call.
                        if (Int64.TryParse(setting[0], out id))
                        {
                            string requiredCustomFieldValue = setting[1];
                            // The comparison is exact and case-sensitive; with field 40 holding
                            // "abc", the pair 40=abc returns true at once and later pairs are not
                            // checked.
                            if (dic.ContainsKey(id) && dic[id] == requiredCustomFieldValue)
                            {
                                return true;
                            }
                        }
                    }
                }
            }

            // Reached for a null or empty thinClient, or when no pair matched.
            return false;
        }

        public CDocDataSet.CustomFieldsRow[] GetCreatorFields()
        {
            // Returns null, not an empty array, both when there are no Docs rows and when no field
            // matches, so callers must check for null.
            if (this.Docs.Count == 0)
            {
                return null;
            }

            CDocDataSet.CustomFieldsRow[] CustomFieldRows = null;
            // The filter has the form usage in (a,b) AND docId = n, which selects the creator-only
            // and creator-and-recipients rows of the primary doc in table order, unsorted.
            string sFilter = string.Format("{0} in ({1},{2}) AND {3} = {4}",
                                        this.CustomFields.FieldUsageColumn.ColumnName,
                                        (int)FieldUsageEnum.CREATOR_AND_RECIPIENTS,
                                        (int)FieldUsageEnum.CREATOR_ONLY,
                                        this.CustomFields.DocIDColumn.ColumnName,
                                        this.Docs[0].DocID);
            CustomFieldRows = this.CustomFields.Select(sFilter) as CDocDataSet.CustomFieldsRow[];

            if (CustomFieldRows == null || CustomFieldRows.Length == 0) return null;
            return CustomFieldRows;
        }

        public CDocDataSet.CustomFieldsRow[] GetCreatorFields(CTemplateDataset template)
        {
            // A null template gives an empty array, unlike the parameterless overload, which
            // returns null.
            if (template == null) return new CDocDataSet.CustomFieldsRow[0];
            List<CDocDataSet.CustomFieldsRow> resultlist = new List<CDocDataSet.CustomFieldsRow>();
            // Formatting true yields True, which the DataView filter reads as a boolean literal,
            // so only enabled template fields are walked.
            string sFilter = string.Format("{0} in ({1},{2}) AND {3} = {4}",
                                                 template.Fields.UsageColumn.ColumnName,
                                                (int)FieldUsageEnum.CREATOR_AND_RECIPIENTS,
                                                (int)FieldUsageEnum.CREATOR_ONLY,
                                                template.Fields.EnabledColumn.ColumnName,
                                                true);
            string sSort = string.Format("{0} ASC", template.Fields.SortIndexColumn.ColumnName);

            // The view orders fields by SortIndex ascending, and that is the order of the returned
            // array.
            DataView oTempView = new DataView(template.Fields, sFilter, sSort, DataViewRowState.CurrentRows);

            foreach (DataRowView field in oTempView)
            {
                // Built from Docs[0] before the try block, so an empty Docs table throws out of
                // the method instead of being logged per field.
                string sidFilter = string.Format("{0} = {1} AND {2} = {3}", 
                                                 this.CustomFields.DocIDColumn.ColumnName, this.Docs[0].DocID,
                                                 this.CustomFields.FieldIDColumn.ColumnName, field[template.Fields.FieldIDColumn.ColumnName]);

                DataRow[] rows;
                try
                {
                    // The template FieldID value is unboxed directly to long; any other stored
                    // type throws InvalidCastException, which the catch below logs before moving
                    // on to the next field.
                    long id = (long)field[template.Fields.FieldIDColumn.ColumnName];
                    rows = template.GetFieldRowByFieldId(id);
                    if (rows.Length > 0)
                    {
                        // An existing row for this field on the primary doc is preferred over a
                        // newly built one, so values already entered are kept.
                        CDocDataSet.CustomFieldsRow myDataRow = GetCustomFieldRow(id, this.Docs[0].DocID);
                        
                        // No row found in custom fields. add a new one from the template
                        if (myDataRow == null)
                        {
                            // Builds the row from the template for the primary doc, passing -1 in
                            // the position where the response-field methods pass a user ID.
                            myDataRow = GetCustomFieldByID(template, id, this.Docs[0].DocID, -1);
                        }
                        if (myDataRow != null)
                        {
                            // The name is reset through GetUpdatedCustomFieldName on every call,
                            // including for rows that already existed.
                            myDataRow.FieldName = GetUpdatedCustomFieldName(template, id);
                            resultlist.Add(myDataRow);
                        }
                    }
                }
                catch
                {
                    // A failure on one field is logged and only that field is skipped; the rest of
                    // the list is still built.
                    Log.ClientLog.Error("Failed to select custom field : " + field[template.Fields.FieldIDColumn.ColumnName] +
                        "from custom fields table , item id:  " + this.PrimaryDoc.DocID);
                }
            }
            return resultlist.ToArray();
        }

        /// <summary>
        /// filter all custom fields rows rows of the main doc (not the sent doc)
        /// </summary>
        /// <param name="customFields"></param>
        /// <returns></returns>
        private CDocDataSet.CustomFieldsRow[] GetPrimaryDocCustomFieldRows(CDocDataSet.CustomFieldsRow[] customFields)
        {
            // filter all master custom fields rows
            int count = 0;
            int j = 0;
            // The first pass counts matches to size the array exactly, and the second copies them
            // in input order; e.g. five inputs with two on Docs[0] give a two-element array. At
            // least one Docs row is required.
            for (int i = 0; i < customFields.Length; i++)
            {
                if (customFields[i].DocID == this.Docs[0].DocID)
                {
                    count++;
                }
            }
            CDocDataSet.CustomFieldsRow[] customFieldRows = new CDocDataSet.CustomFieldsRow[count];
            for (int i = 0; i < customFields.Length; i++)
            {
                if (customFields[i].DocID == this.Docs[0].DocID)
                {
                    customFieldRows[j] = customFields[i];
                    j++;
                }
            }

            return customFieldRows;
        }

        public CDocDataSet.CustomFieldsRow[] GetCreatorAndRecipentsFields(CTemplateDataset template)
        {
            // Walks the template like GetCreatorFields(template) but only for
            // CREATOR_AND_RECIPIENTS usage, and leaves FieldName as stored rather than resetting
            // it.
            if (template == null) return new CDocDataSet.CustomFieldsRow[0];
            List<CDocDataSet.CustomFieldsRow> resultlist = new List<CDocDataSet.CustomFieldsRow>();
            string sFilter = string.Format("{0} = {1} AND {2} = {3}",                                                
                                                 template.Fields.UsageColumn.ColumnName,
                                                (int)FieldUsageEnum.CREATOR_AND_RECIPIENTS,
                                                template.Fields.EnabledColumn.ColumnName,
                                                true);
            string sSort = string.Format("{0} ASC", template.Fields.SortIndexColumn.ColumnName);
            DataView oTempView = new DataView((DataTable)template.Fields, sFilter, sSort, DataViewRowState.CurrentRows);

            foreach (DataRowView field in oTempView)
            {
                string sidFilter = string.Format("{0} = {1} AND {2} = {3}", 
                    this.CustomFields.DocIDColumn.ColumnName, this.Docs[0].DocID,
                    this.CustomFields.FieldIDColumn.ColumnName, field[template.Fields.FieldIDColumn.ColumnName]);
                try
                {
                    long id = (long)field[template.Fields.FieldIDColumn.ColumnName];
                    DataRow[] rows = template.GetFieldRowByFieldId(id);
                    if (rows.Length > 0)
                    {
                        // Reuses the primary doc's existing row when there is one; otherwise a row
                        // is built from the template, with -1 in place of a user ID.
                        CDocDataSet.CustomFieldsRow myDataRow = GetCustomFieldRow(id, this.Docs[0].DocID);

                        // No row found in custom fields. add a new one from the template
                        if (myDataRow == null)
                        {
                            myDataRow = GetCustomFieldByID(template, id, this.Docs[0].DocID, -1);
                        }
                        if (myDataRow != null)
                        {
                            resultlist.Add(myDataRow);
                        }
                    }
                }

                catch
                {
                    // As in the other template walks, errors are logged per field and the loop
                    // continues.
                    Log.ClientLog.Error("Failed to select custom field : " + field[template.Fields.FieldIDColumn.ColumnName] +
                        "from custom fields table , item id:  " + this.PrimaryDoc.DocID);
                }

            }
            return resultlist.ToArray();
        }

        public CDocDataSet.CustomFieldsRow[] GetResponseFieldsById(long userID)
        {
            // Rows come from the primary doc's RECIPIENTS_PUBLIC fields, so a missing primary doc
            // throws before any filtering.
            CDocDataSet.CustomFieldsRow[] responseFields = GetCustomFieldRowsByUsage(FieldUsageEnum.RECIPIENTS_PUBLIC);
            int count = 0;
            // A null or empty result is handed back unchanged rather than replaced with a new
            // array.
            if (responseFields == null || responseFields.Length < 1) return responseFields;
            // Counts and then copies in two passes so the result is sized exactly; e.g. six
            // response rows of which two belong to user 9 give a two-element array for userID 9.
            foreach (CDocDataSet.CustomFieldsRow field in responseFields)
            {
                if (field.PrincipalID == userID)
                {
                    count++;
                }
            }
            CDocDataSet.CustomFieldsRow[] customFieldRows = new CDocDataSet.CustomFieldsRow[count];

            count = 0;
            foreach (CDocDataSet.CustomFieldsRow field in responseFields)
            {
                if (field.PrincipalID == userID)
                {
                    customFieldRows[count] = field;
                    count++;
                }
            }

            return customFieldRows;
        }

        public CDocDataSet.CustomFieldsRow[] GetResponseFieldsById(long userID, CTemplateDataset template)
        {
            CDocDataSet.CustomFieldsRow myDataRow;
            // Non-recipients, as decided by IsUserRecipient, get an empty array even when the
            // template defines response fields.
            if (template == null || IsUserRecipient(userID) == false) return new CDocDataSet.CustomFieldsRow[0];
            List<CDocDataSet.CustomFieldsRow> resultlist = new List<CDocDataSet.CustomFieldsRow>();
            string sFilter = string.Format("{0} = {1} AND {2} = {3}",
                                            template.Fields.UsageColumn.ColumnName,
                                            (int)FieldUsageEnum.RECIPIENTS_PUBLIC,
                                            template.Fields.EnabledColumn.ColumnName,
                                            true);
            string sSort = string.Format("{0} ASC", template.Fields.SortIndexColumn.ColumnName);
            DataView oTempView = new DataView((DataTable)template.Fields, sFilter, sSort, DataViewRowState.CurrentRows);

            foreach (DataRowView field in oTempView)
            { 
                string sidFilter = string.Format("{0} = {1} AND {2} = {3} AND {4} = {5}", 
                                            this.CustomFields.DocIDColumn.ColumnName, this.Docs[0].DocID,
                                            this.CustomFields.FieldIDColumn.ColumnName, field[template.Fields.FieldIDColumn.ColumnName],
                                            this.CustomFields.PrincipalIDColumn.ColumnName,userID);
                try
                {
                    long id = (long)field[template.Fields.FieldIDColumn.ColumnName];
                    DataRow[] rows = template.GetFieldRowByFieldId(id);
                    if (rows.Length > 0)
                    {

                        // Looks up this user's own response row for the field; rows belonging to
                        // other users are not reused.
                        myDataRow = GetResponseFieldRow(id, userID);

                        // No row found in custom fields. add a new one from the template
                        if (myDataRow == null)
                        {
                            // A newly built row starts with an empty display string so that the
                            // default-value step below applies to it; a null result here throws on
                            // the next line and is logged by the outer catch.
                            myDataRow = GetCustomFieldByID(template, id, this.Docs[0].DocID, userID);
                            myDataRow.FieldDisplayString = string.Empty;

                            // empty value based on data type
                            switch (myDataRow.FieldDataType)
                            {
                                // Seeds a typed empty value: blank text for TEXT, HYPERLINK and
                                // PHONE, today's date for DATE, and zero for FLOAT, NUMBER and
                                // CURRENCY; other types keep whatever the builder set.
                                case (int)FieldDataTypeEnum.TEXT:
                                case (int)FieldDataTypeEnum.HYPERLINK:
                                case (int)FieldDataTypeEnum.PHONE:
                                    myDataRow.StringValue = string.Empty;
                                    break;
                                case (int)FieldDataTypeEnum.DATE:
                                    myDataRow.DateValue = DateTime.Today;
                                    break;
                                case (int)FieldDataTypeEnum.FLOAT:
                                    myDataRow.FloatValue = 0.0;
                                    break;
                                case (int)FieldDataTypeEnum.NUMBER:
                                case (int)FieldDataTypeEnum.CURRENCY:
                                    myDataRow.IntValue = 0;
                                    break;
                            }
                        }
                        if (myDataRow != null)
                        {
                            // set default value if exists
                            if (string.IsNullOrEmpty(myDataRow.FieldDisplayString))
                            {
                                // Defaults apply to any row whose display string is empty,
                                // including an existing row the user has not filled in; the
                                // template ID comes from the first Template row.
                                long templateID = template != null ? template.Template[0].TemplateID : 0;
                                // Defaults for custom fields are looked up with FieldID -1 and the
                                // custom field ID in CustomFieldID; only the first matching row is
                                // used.
                                var defaultsDataRows = template.FieldsDefaults.Select(string.Format("TemplateID = {0} AND FieldID = {1} AND CustomFieldID = {2}", templateID, -1, id));
                                if (defaultsDataRows.Length > 0)
                                {
                                    try
                                    {
                                        // The cast and the parsing share one try block, so a
                                        // malformed default is logged and the previously seeded
                                        // value stays in place.
                                        CTemplateDataset.FieldsDefaultsRow defaultsRow = (CTemplateDataset.FieldsDefaultsRow)defaultsDataRows[0];
                                        switch (myDataRow.FieldDataType)
                                        {
                                            case (int)FieldDataTypeEnum.TEXT:
                                            case (int)FieldDataTypeEnum.HYPERLINK:
                                            case (int)FieldDataTypeEnum.PHONE:
                                                myDataRow.StringValue = defaultsRow.Value;
                                                myDataRow.FieldDisplayString = defaultsRow.Value;
                                                break;
                                            case (int)FieldDataTypeEnum.NUMBER:
                                            case (int)FieldDataTypeEnum.CURRENCY:
                                                int val = -1;
                                                int.TryParse(defaultsRow.Value, out val);
                                                // Only positive parses are applied: "25" sets
                                                // IntValue to 25 and the display to "25", while "0",
                                                // "-3" or "abc" leave the row unchanged.
                                                if (val > 0)
                                                {
                                                    myDataRow.IntValue = val;
                                                    myDataRow.FieldDisplayString = val.ToString();
                                                }
                                                break;
                                            case (int)FieldDataTypeEnum.FLOAT:
                                                float floatVal = -1;
                                                // Uses the same positive-only rule as NUMBER;
                                                // float.TryParse uses the current culture, so "2.5"
                                                // may fail to parse where a comma is the decimal
                                                // separator.
                                                float.TryParse(defaultsRow.Value, out floatVal);
                                                if (floatVal > 0)
                                                {
                                                    myDataRow.FloatValue = floatVal;
                                                    myDataRow.FieldDisplayString = floatVal.ToString();
                                                }
                                                break;
                                            case (int)FieldDataTypeEnum.DATE:
                                                DateTime dateVal = DateTime.Today;
                                                double iDays = 0;
                                                // Date defaults are read as "Today" followed by a
                                                // day offset: "Today+3" gives today plus three days
                                                // and "Today-1" gives yesterday. Plain "Today"
                                                // leaves an empty remainder that fails to parse and
                                                // gives today. A value shorter than five characters
                                                // makes Substring throw, which the catch logs.
                                                if (double.TryParse(defaultsRow.Value.Substring("Today".Length), out iDays))
                                                {
                                                    dateVal = dateVal.AddDays(iDays);
                                                }
                                                else
                                                {
                                                    dateVal = DateTime.Today;
                                                }
                                                myDataRow.DateValue = dateVal;
                                                // The display string uses the current culture's
                                                // short date format.
                                                myDataRow.FieldDisplayString = dateVal.ToShortDateString();
                                                break;
                                        }
                                    }
                                    catch (Exception)
                                    {
                                        Log.ClientLog.Error("Failed to select default value for response field : " + id);
                                    }
                                }
                            }

                            myDataRow.FieldName = GetUpdatedCustomFieldName(template, id);
                            // For a row in a table, AcceptChanges makes the seeded and default
                            // values the row's original values, so the row reports no pending
                            // changes until it is edited.
                            myDataRow.AcceptChanges();
                            // Opens an edit session on each returned row, so later changes can be
                            // committed with EndEdit or rolled back to these values with
                            // CancelEdit.
                            myDataRow.BeginEdit();

                            resultlist.Add(myDataRow);
                        }
                    }
                }

                catch
                {
                    Log.ClientLog.Error("Failed to select custom field : " + field[template.Fields.FieldIDColumn.ColumnName] +
                        "from custom fields table , item id:  " + this.PrimaryDoc.DocID);
                }
            }
            return resultlist.ToArray();
        }

        private CDocDataSet.CustomFieldsRow[] GetCustomFieldRowsByUsage(FieldUsageEnum fieldUsage)
        {
            // Needs a primary doc; without one, PrimaryDoc.DocID throws NullReferenceException,
            // which HasResponseCustomFields, HasCreatorFields and GetResponseFieldsById(long) pass
            // on to their callers.
            string sFilter = string.Format("{0} = {1} and {2} = {3}",
                                            this.CustomFields.DocIDColumn.ColumnName,
                                            this.PrimaryDoc.DocID,
                                            this.CustomFields.FieldUsageColumn.ColumnName,
                                            (int)fieldUsage);

            // Rows come back in table order, not sorted by SortIndex.
            return this.CustomFields.Select(sFilter) as CDocDataSet.CustomFieldsRow[];
        }

        /// <summary>
        /// Sorted list of RECIPIENTS_PUBLIC fields
        /// </summary>
        /// <param name="userID"></param>
        /// <returns></returns>
        public CDocDataSet.CustomFieldsRow[] GetSortedResponseFieldsByUserId(long userID, CTemplateDataset template)
        {
            CDocDataSet.CustomFieldsRow myDataRow;
            // Makes the same recipient and template checks as GetResponseFieldsById(userID,
            // template), but no empty-value seeding or template defaults are applied to newly
            // built rows.
            if (template == null || IsUserRecipient(userID) == false) return new CDocDataSet.CustomFieldsRow[0];
            List<CDocDataSet.CustomFieldsRow> resultlist = new List<CDocDataSet.CustomFieldsRow>();
            string sFilter = string.Format("{0} = {1} AND {2} = {3}",
                                                 template.Fields.UsageColumn.ColumnName,
                                                (int)FieldUsageEnum.RECIPIENTS_PUBLIC,
                                                template.Fields.EnabledColumn.ColumnName,
                                                true);
            string sSort = string.Format("{0} ASC", template.Fields.SortIndexColumn.ColumnName);
            DataView oTempView = new DataView((DataTable)template.Fields, sFilter, sSort, DataViewRowState.CurrentRows);
            foreach (DataRowView field in oTempView)
            {
                string sidFilter = string.Format("{0} = {1} AND {2} = {3} AND {4} = {5}", 
                                                 this.CustomFields.DocIDColumn.ColumnName, this.Docs[0].DocID,
                                                 this.CustomFields.FieldIDColumn.ColumnName, field[template.Fields.FieldIDColumn.ColumnName],
                                                 this.CustomFields.PrincipalIDColumn.ColumnName, userID);
                try
                { 
                    long id = (long)field[template.Fields.FieldIDColumn.ColumnName];
                    DataRow[] rows = template.GetFieldRowByFieldId(id);
                    if (rows.Length > 0)
                    {
                        // Only this user's own response row is reused; if there is none, a row is
                        // built from the template for the primary doc and this user.
                        myDataRow = GetResponseFieldRow(id, userID);
                            
                        // No row found in custom fields. add a new one from the template
                        if (myDataRow == null)
                        {
                            myDataRow = GetCustomFieldByID(template, id, this.Docs[0].DocID, userID);
                        }
                        if (myDataRow != null)
                        {
                            myDataRow.FieldName = GetUpdatedCustomFieldName(template, id);
                            // As in the overload above, the row is accepted and then put into edit
                            // mode before it is returned.
                            myDataRow.AcceptChanges();
                            myDataRow.BeginEdit();
                            resultlist.Add(myDataRow);
                        }
                    }
                }
                catch
                {
                    // Logs the field, user and item and skips to the next field; the partial list
                    // is still returned.
                    Log.ClientLog.Error("Failed to select respond field : " + field[template.Fields.FieldIDColumn.ColumnName] +
                        "from custom fields table that belongs to user:" + userID + " item id:  " + this.PrimaryDoc.DocID);
                }
            }
            return resultlist.ToArray();
        }

        public CTemplateDataset.FieldsRow[] GetSortedListOfResponseFields(CTemplateDataset template)
        {
            // Returns template field definitions only, not per-user values, ordered by SortIndex;
            // nothing from this dataset is read, so it works without any Docs rows.
            if (template == null) return new CTemplateDataset.FieldsRow[0];
            string sFilter = string.Format("{0} = {1} AND {2} = {3}", 
                                            template.Fields.UsageColumn.ColumnName,
                                            (int)FieldUsageEnum.RECIPIENTS_PUBLIC,
                                            template.Fields.EnabledColumn.ColumnName,
                                            true);
            string sSort = string.Format("{0} ASC", template.Fields.SortIndexColumn.ColumnName);
            return (CTemplateDataset.FieldsRow[])template.Fields.Select(sFilter, sSort);
        }
    }
}
