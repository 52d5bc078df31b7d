namespace SelraNia.Common.ClientDataSets {
    using System;
    using System.Data;
    using System.Xml.Schema;
    using System.ComponentModel;
    using System.Collections.Generic;


    using SelraNia.Common;
    using SelraNia.Common.Types;
    using System.Data.SqlTypes;
    using SelraNia.Shared.StateMachines;
    
    
    public partial class CDocDataSet : System.Data.DataSet, IPreviewDataSet {
        
        #region Help Methods

        /// <summary>
        /// Retrieves the CustomFieldsRow by field id and document id.
        /// </summary>
        /// <param name="template">CTemplateDataset</param>
        /// <param name="fieldID">long</param>
        /// <param name="docID">long</param>
        /// <param name="principalID">long</param>
        /// <returns>CustomFieldsRow</returns>
        public CustomFieldsRow GetCustomFieldByID(CTemplateDataset template, long fieldID, long docID, long principalID) {
            // Builds a new CustomFields row for this doc and field, filled from the template and
            // from any stored value. A new field takes the template default. The row is added and
            // committed, then left in edit mode for the caller.
            CustomFieldsRow customFieldsRow = CustomFields.NewCustomFieldsRow();

            CTemplateDataset.FieldsRow[] fieldsRow = template.GetFieldRowByFieldId(fieldID);
            // The template is expected to hold the field; an empty result throws here.
            CTemplateDataset.FieldsRow fieldRow = fieldsRow[0];

            customFieldsRow.DocID = docID;
            customFieldsRow.FieldID = fieldRow.FieldID;
            customFieldsRow.FieldName = fieldRow.Name;
            customFieldsRow.FieldUsage = fieldRow.Usage;
            // A principal of -1 is stored as 0.
            customFieldsRow.PrincipalID = principalID == -1 ? 0 : principalID;
            customFieldsRow.FieldDataType = fieldRow.DataType;

            CustomFieldsRow customField = GetCustomFieldRow(fieldRow.FieldID, docID);

            bool isNewCustomField = (customField == null);

            switch ((FieldDataTypeEnum) customFieldsRow.FieldDataType) {
            case FieldDataTypeEnum.DATE:
                if (isNewCustomField) {
                    //Create default value
                    string defaultValue = GetDefaultCustomFieldValue(template, fieldID);
                    if (defaultValue != null && !defaultValue.Equals(string.Empty)) {
                        //defaultValue: Today, Today+2, Today-2
                        if (defaultValue.Equals("Today")) {
                            customFieldsRow.DateValue = DateTime.Today;
                            customFieldsRow.BindableDateValue = DateTime.Today;
                            customFieldsRow.FieldDisplayString = DateTime.Today.ToShortDateString();
                        } else if (defaultValue[5] == '+') {
                            int calc = int.Parse(defaultValue.Substring("Today".Length + 1, defaultValue.Length - "Today".Length - 1));
                            customFieldsRow.DateValue = DateTime.Today.AddDays(calc);
                            customFieldsRow.BindableDateValue = DateTime.Today.AddDays(calc);
                            customFieldsRow.FieldDisplayString = DateTime.Today.AddDays(calc).ToShortDateString();
                        } else if (defaultValue[5] == '-') {
                            int calc = int.Parse(defaultValue.Substring("Today".Length + 1, defaultValue.Length - "Today".Length - 1));
                            customFieldsRow.DateValue = DateTime.Today.AddDays(-calc);
                            customFieldsRow.BindableDateValue = DateTime.Today.AddDays(-calc);
                            customFieldsRow.FieldDisplayString = DateTime.Today.AddDays(-calc).ToShortDateString();
                        }
                    }
                } else {
                    if (!customField.IsDateValueNull()) {
                        customFieldsRow.DateValue = customField.DateValue;
                        customFieldsRow.BindableDateValue = customField.BindableDateValue;
                        customFieldsRow.FieldDisplayString = customField.FieldDisplayString;
                    }
                }
                break;
            case FieldDataTypeEnum.FLOAT:
                if (isNewCustomField) {
                    //Create default value
                    string defaultValue = GetDefaultCustomFieldValue(template, fieldID);
                    if (defaultValue != null && !defaultValue.Equals(string.Empty)) {
                        customFieldsRow.FloatValue = double.Parse(defaultValue);
                    }
                    // Only a non-empty default is parsed as a number; the display string keeps the
                    // raw default even when it is null or empty.
                    customFieldsRow.FieldDisplayString = defaultValue;
                } else {
                    if (!customField.IsFloatValueNull()) {
                        customFieldsRow.FloatValue = customField.FloatValue;
                    }
                    customFieldsRow.FieldDisplayString = customField.IsFieldDisplayStringNull() ? null : customField.FieldDisplayString;
                }
                break;
            case FieldDataTypeEnum.TEXT:
            case FieldDataTypeEnum.SEARCH:
                if (isNewCustomField) {
                    //Create default value
                    string defaultValue = GetDefaultCustomFieldValue(template, fieldID);
                    customFieldsRow.StringValue = defaultValue;
                    customFieldsRow.FieldDisplayString = defaultValue;
                } else {
                    customFieldsRow.StringValue = customField.IsStringValueNull() ? null : customField.StringValue;
                    customFieldsRow.FieldDisplayString = customField.IsFieldDisplayStringNull() ? null : customField.FieldDisplayString;
                }
                break;
            case FieldDataTypeEnum.BOOL:
                if (isNewCustomField) {
                    //Create default value
                    string defaultValue = GetDefaultCustomFieldValue(template, fieldID);
                    if (defaultValue != null && !defaultValue.Equals(string.Empty)) {
                        // Bool defaults are stored as integers, so the default text must parse as
                        // an int.
                        customFieldsRow.IntValue = int.Parse(defaultValue);
                    }
                } else {
                    if (!customField.IsIntValueNull()) {
                        customFieldsRow.IntValue = customField.IntValue;
                    }
                }
                break;
            case FieldDataTypeEnum.USER:
                if (!isNewCustomField) {
                    customFieldsRow.StringValue = customField.IsStringValueNull() ? null : customField.StringValue;
                    customFieldsRow.FieldDisplayString = customField.IsFieldDisplayStringNull() ? null : customField.FieldDisplayString;
                }
                break;
            case FieldDataTypeEnum.LOOKUP:
                if (isNewCustomField) {
                    CTemplateDataset.LookupValuesRow[] lookupValues = template.GetLookupValuesByFieldId(fieldID);
                    // When several lookup values are marked default, the last one wins for a
                    // single lookup.
                    foreach (CTemplateDataset.LookupValuesRow lookupValue in lookupValues) {
                        if (lookupValue.IsDefault) {
                            customFieldsRow.FieldDisplayString = lookupValue.Value;
                            customFieldsRow.StringValue = null;
                            customFieldsRow.IntValue = (int) lookupValue.LookupID;
                        }
                    }
                } else {
                    customFieldsRow.FieldDisplayString = customField.IsFieldDisplayStringNull() ? null : customField.FieldDisplayString;
                    customFieldsRow.StringValue = null;
                    if (!customField.IsIntValueNull()) {
                        customFieldsRow.IntValue = customField.IntValue;
                    }
                }
                break;
            case FieldDataTypeEnum.MULTILOOKUP:
                if (isNewCustomField) {
                    CTemplateDataset.LookupValuesRow[] lookupValues = template.GetLookupValuesByFieldId(fieldID);
                    foreach (CTemplateDataset.LookupValuesRow lookupValue in lookupValues) {
                        if (lookupValue.IsDefault) {
                            // Multi-lookup defaults are joined with commas in table order, both
                            // for display names and for lookup IDs. For example, IDs 3 and 7 give
                            // "3,7".
                            if (!customFieldsRow.IsFieldDisplayStringNull() && !string.IsNullOrEmpty(customFieldsRow.FieldDisplayString)) {
                                customFieldsRow.FieldDisplayString += "," + lookupValue.Value;
                                customFieldsRow.StringValue += "," + lookupValue.LookupID;
                            } else {
                                customFieldsRow.FieldDisplayString = lookupValue.Value;
                                customFieldsRow.StringValue = lookupValue.LookupID.ToString();
                            }
                        }
                    }
                } else {
                    customFieldsRow.FieldDisplayString = customField.IsFieldDisplayStringNull() ? null : customField.FieldDisplayString;
                    // The stored value is read only when the display string is present.
                    customFieldsRow.StringValue = customField.IsFieldDisplayStringNull() ? null : customField.StringValue;
                }
                break;
            }

            // AcceptChanges makes the row look Unchanged, so filling it in does not mark it as a
            // change. BeginEdit then holds later edits until EndEdit or CancelEdit.
            CustomFields.Rows.Add(customFieldsRow);
            customFieldsRow.AcceptChanges();
            customFieldsRow.BeginEdit();

            return customFieldsRow;
        }

        private string GetDefaultCustomFieldValue(CTemplateDataset template, long fieldID) {
            string defaultValue = null;
            // If the template has several property rows for the field, the last one wins.
            foreach (CTemplateDataset.FieldPropertiesRow row in template.FieldProperties.Rows) {
                if (row.FieldID == fieldID) {
                    defaultValue = row.Value;
                }
            }
            return defaultValue;
        }

        private string GetUpdatedCustomFieldName(CTemplateDataset template, long fieldID) {
            string updatedFieldName = null;

            CTemplateDataset.FieldsRow[] fields = template.GetFieldRowByFieldId(fieldID);
            CTemplateDataset.FieldsRow fieldRow = fields[0];
            if (!fieldRow.IsNameNull()) {
                updatedFieldName = fieldRow.Name;
            }

            return updatedFieldName;
        }

        private CustomFieldsRow GetCustomFieldRow(long fieldID, long docID) {
            CustomFieldsRow dataRow = null;

            foreach (CustomFieldsRow row in this.CustomFields.Rows) {
                if (docID == row.DocID && fieldID == row.FieldID) {
                    dataRow = row;
                    break;
                }
            }

            return dataRow;
        }

        private CustomFieldsRow GetResponseFieldRow(long fieldID, long userID) {
            CustomFieldsRow dataRow = CustomFields.FindByDocIDFieldIDPrincipalID(PrimaryDoc.DocID, fieldID, userID);
            return dataRow;
        }

        /// <summary>
        /// Get the CustomFieldsRows by usage
        /// </summary>
        /// <param name="fieldUsage">FieldUsageEnum</param>
        private CustomFieldsRow[] GetCustomFieldRowsByUsageSortedByPrincipalID(FieldUsageEnum fieldUsage) {
            string filter = string.Format("{0} = {1}", CustomFields.FieldUsageColumn.ColumnName, (int) fieldUsage);
            // Rows are sorted by PrincipalID in descending order, so principal 0 comes last.
            return (CustomFieldsRow[]) CustomFields.Select(filter, CustomFields.PrincipalIDColumn.ColumnName + " DESC");
        }
        #endregion

        /// <summary>
        /// Returns true, if user has the TO right
        /// </summary>
        /// <param name="userID">User ID</param>
        /// <returns>Returns true, if user has the TO right</returns>
        public bool IsUserRecipient(long userID) {
            CDocDataSet.RightsRow row = Rights.FindByPrincipalIDRight(userID, (int)DocRightsEnum.RECIPIENT);
            bool found = row != null;
            return found;
        }

        #region CustomFields

        /// <summary>
        /// Get all the custom fields by id.
        /// </summary>
        /// <param name="fieldId">Field ID.</param>
        /// <returns>DataRows[].</returns>
        public CustomFieldsRow[] GetCustomFieldRowsByFieldId(long fieldId) {
            CustomFieldsRow[] dataRows = null;
            string filter = string.Format("{0}={1}", CustomFields.FieldIDColumn.ColumnName, fieldId);
            dataRows = (CustomFieldsRow[]) CustomFields.Select(filter);
            return dataRows;
        }

        /// <summary>
        /// Get all the custom fields by name.
        /// </summary>
        /// <param name="fieldName">Field Name.</param>
        /// <returns>DataRows[].</returns>
        public CustomFieldsRow[] GetCustomFieldRowsByName(string fieldName) {
            List<CustomFieldsRow> dataRows = new List<CustomFieldsRow>();
            foreach (CustomFieldsRow customField in CustomFields) {
                if (customField.FieldName.Equals(fieldName)) {
                    dataRows.Add(customField);
                }
            }
            return dataRows.ToArray();
        }

        /// <summary>
        /// Get response custom fields sorted by principal id.
        /// </summary>
        /// <param name="template">Action item template.</param>
        /// <returns>CustomFieldsRow[]</returns>
        public CustomFieldsRow[] GetResponseFieldsSortedByPrincipalID(CTemplateDataset template) {
            if (template == null) {
                return new CustomFieldsRow[0];
            }

            List<CustomFieldsRow> dataRows = new List<CustomFieldsRow>();
            CustomFieldsRow[] customFieldRows;
            foreach (UsersRow row in Users) {
                customFieldRows = GetResponseFieldsById(row.PrincipalID, template);
                for (int i = 0; i < customFieldRows.Length; i++) {
                    dataRows.Add(customFieldRows[i]);
                }
            }
            return dataRows.ToArray();
        }

        #endregion

        /// <summary>
        /// Returns true, if userID has got any rights for primary doc
        /// </summary>
        /// <param name="userID">User ID</param>
        /// <returns>Returns true, if userID has got any rights for primary doc</returns>
        public bool HasAnyRights(long userID) {
            bool found = false;

            string filter = string.Format("{0}={1}", Rights.PrincipalIDColumn.ColumnName, userID);
            RightsRow[] rights = (RightsRow[]) Rights.Select(filter);
            if (rights != null && rights.Length > 0) {
                found = true;
            }

            return found;
        }

        /// <summary>
        /// Returns true, if userID is an action initiator
        /// </summary>
        /// <param name="userID">User ID</param>
        /// <returns>Returns true, if specified user is an action initiator</returns>
        public bool IsItemsOwner(long userID) {

            bool found = false;

            UsersRow[] owners = GetUserRowsByRight(DocRightsEnum.ADMINISTRATOR);
            if (owners != null && owners.Length > 0) {
                foreach (UsersRow owner in owners) {
                    if (owner.PrincipalID == userID) {
                        found = true; 
                        break;
                    }
                }
            }

            return found;
        }

        /// <summary>
        /// Returns true, if specified user is related to the item in either a role of AI, TO, CC, Delegate or Absentee
        /// </summary>
        /// <param name="userID">User ID</param>
        /// <returns>Returns true, if specified user is related to the item</returns>
        public bool RelatedToItem(long userID) {
            bool found = false;

            string filter = string.Format("{0}={1}", Users.PrincipalIDColumn.ColumnName, userID);
            DataView dv =
                new DataView(
                    Users, filter, null, DataViewRowState.CurrentRows);
            if (dv.Count > 0) {
                found = true;
            }

            return found;
        }

        /// <summary>
        /// Returns all document participants (TO, CC Users)
        /// </summary>
        /// <returns>Returns all document participants (TO, CC Users)</returns>
        public UsersRow[] GetParticipantsUsersRows() {
            return GetUserRowsByRight(ParticipantRight);
        }

        /// <summary>
        /// Get the absentees rows.
        /// </summary>
        public UsersRow[] GetAbsenteesUsersRows() {
            return GetUserRowsByRight(AbsenteeRight);
        }

        public UsersRow[] GetDistributionsUsersRows() {
            return GetUserRowsByRight(DistributionRight);
        }

        /// <summary>
        /// Get TO users row
        /// </summary>
        /// <returns>UsersRow[]</returns>
        public UsersRow[] GetTOUsersRows() {
            return GetUserRowsByRight(TORight);
        }

        /// <summary>
        /// Get CC users row
        /// </summary>
        /// <returns>UsersRow[]</returns>
        public UsersRow[] GetCCUsersRows() {
            return GetUserRowsByRight(CCRight);
        }

        /// <summary>
        /// Returns the from user row
        /// </summary>
        public UsersRow GetFromUserRow() {
            return GetUserByID(PrimaryDoc.FromUser);
        }

        /// <summary>
        /// Get the owner row
        /// </summary>
        public UsersRow GetOwnerRow() {
            return GetUserByID(PrimaryDoc.CreatedBy);
        }

        public UsersRow GetUserByID(long ownerID) {
            string filter = string.Format("{0}={1}", Users.PrincipalIDColumn.ColumnName, ownerID);

            UsersRow[] userRows = (UsersRow[]) Users.Select(filter);

            if (userRows.Length.Equals(0)) {
                return null;
            }
            
            return userRows[0];
        }

        /// <summary>
        /// Find any user by email
        /// </summary>
        /// <param name="Email">Email to search by</param>
        /// <returns>UsersRow</returns>
        public UsersRow GetUserByEmail(string Email) {
                        
            // Single quotes are doubled to escape them inside the DataTable filter literal.
            string filter = String.Format("Email = '{0}'", Email == null ? null : Email.Replace("'", "''"));

            UsersRow[] userRows = (UsersRow[])Users.Select(filter);

            if (userRows.Length.Equals(0)) {
                return null;
            }

            return userRows[0];
        }

        /// <summary>
        /// Retrieves the users who have the specified right.
        /// </summary>
        /// <returns>An array of users. Return NULL if no user was found.</returns>
        public UsersRow[] GetUserRowsByRight(DocRightsEnum right) {
            UsersRow[] userRows = null;
            int i = 0;

            string filter = string.Format("{0}={1}", Rights.RightColumn.ColumnName, (int) right);

            List<long> usersList = null;
            RightsRow[] rows = (RightsRow[]) Rights.Select(filter);
            // This returns null rather than an empty array when no user holds the right, so
            // callers must check for null.
            if (rows.Length.Equals(0)) {
                return null;
            }

            usersList = new List<long>();
            foreach (RightsRow row in rows) {
                usersList.Add(row.PrincipalID);
            }

            userRows = new UsersRow[usersList.Count];
            foreach (long userID in usersList) {
                // An entry is null when a rights row has no matching user row.
                userRows[i] = Users.FindByPrincipalID(userID);
                i++;
            }

            return userRows;
        }

        /// <summary>
        /// Gets the count of users that have the give right on this document.
        /// </summary>
        /// <param name="right">a document right</param>
        /// <returns>the count of users that have the give right on this document.</returns>
        public int GetUsersCountWithRight(DocRightsEnum right) {
            // This returns 0 when Rights is null or empty.
            if (Rights == null || Rights.Count == 0) {
                return 0;
            }

            DataView view = new DataView(Rights);
            view.RowFilter = string.Format("{0}={1}", Rights.RightColumn.ColumnName, (int) right);
            return view.Count;
        }

        /// <summary>
        /// Retrieves all the child documents.
        /// </summary>
        public DocsRow[] GetChildDocRows() {
            // Position 0 of Docs holds the primary doc, so every row after it counts as a child.
            // With 4 rows this returns rows 1 to 3.
            if (Docs != null && Docs.Count > 1) {
                DocsRow[] childRows = new DocsRow[Docs.Count - 1];
                for (int i = 1; i < Docs.Count; i++) {
                    childRows[i - 1] = Docs[i];
                }

                return childRows;
            }

            return new DocsRow[0];
        }

        /// <summary>
        /// Remove all child rows
        /// </summary>
        public void DelChildDocRows() {
            int count = Docs.Count;
            if (Docs != null && Docs.Count > 1) {
                // The loop keeps removing the row at position 1 while counting down, so each pass
                // drops the next child; position 0 stays the primary doc.
                for (int i = 1; i < count; count--) {
                    Docs.RemoveDocsRow(Docs[i]);
                }
            }
        }

        /// <summary>
        /// Gets a child document row by reference number.
        /// </summary>
        /// <param name="guid">Guid</param>
        /// <returns>Returns a child document row if found. Null otherwise.</returns>
        public DocsRow GetChildByGuid(string guid) {
            if (guid == null) { throw new ArgumentNullException("guid"); }

            DocsRow[] childrenRows = GetChildDocRows();

            // Deleted rows are compared by their Original reference, because reading the current
            // value of a deleted row throws. This lets a child already marked deleted still be
            // found.
            for (int i = 0; i <= childrenRows.Length - 1; i++) {
                DocsRow row = childrenRows[i];

                if (row.RowState == DataRowState.Deleted) {
                    if (
                        ((string) row["Reference", DataRowVersion.Original]) == guid) {
                        return row;
                    }
                } else {
                    if (row.Reference == guid) {
                        return row;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Gets a parent document row by reference number.
        /// </summary>
        /// <param name="guid">Reference number</param>
        /// <returns>Returns a parent document row if found. Null otherwise.</returns>
        public DocParentsRow GetParentByGuid(string guid) {
            if (guid == null) { throw new ArgumentNullException("guid"); }

            foreach (DocParentsRow row in DocParents) {
                if (row.RowState != DataRowState.Deleted && row.Reference == guid) {
                    return row;
                }
            }

            return null;
        }

        /// <summary>
        ///  Adds a parent document to this context's document parents
        /// </summary>
        /// <param name="parentDocToAdd"> a parent dataset to be added </param>
        public void AddDocParent(CDocDataSet parentDocToAdd) {
            AddDocParent(parentDocToAdd, true);
        }

        public void AddDocParent(CDocDataSet parentDocToAdd, bool canView) {
            // A parent is added only once per DocID. The same check in AddDocChild keeps children
            // unique by DocID.
            if (DocParents.FindByParentID(parentDocToAdd.PrimaryDoc.DocID) == null) {
                DocParents.AddDocParentsRow(parentDocToAdd.PrimaryDoc.DocID, parentDocToAdd.PrimaryDoc.Subject, canView,
                                            parentDocToAdd.PrimaryDoc.StartDate, parentDocToAdd.PrimaryDoc.DocType,
                                            parentDocToAdd.PrimaryDoc.Reference);
            }
        }

        /// <summary>
        ///  Adds a child document to CDocDataSet Docs Table</summary>
        /// <param name="childDocToAdd">the CDocDataSet of child doc to be added</param>
        public void AddDocChild(CDocDataSet childDocToAdd) {
            if (Docs.FindByDocID(childDocToAdd.PrimaryDoc.DocID) == null) {
                // Users referenced by the child's user columns must exist in this set before the
                // row is imported.
                SynchUsers(childDocToAdd.PrimaryDoc, childDocToAdd.Users);
                // ImportRow copies the row along with its state. The row is then found at the end
                // of the table and marked as a child.
                Docs.ImportRow(childDocToAdd.PrimaryDoc);
                DocsRow row = (DocsRow) Docs.Rows[Docs.Rows.Count - 1];
                row.IsPrimary = false;

                // Ensure that the row state is 'Added'. This will ensure that updates to the database are made.
                row.AcceptChanges();
                row.SetAdded();

                // The new child goes last, one above the current highest ordinal.
                if (row.Table.Columns.Contains(ORDINAL_COL_NAME)) {
                    row.Ordinal = GetMaxOrdinal() + 1;
                }
            }
        }

        private void SynchUsers(DocsRow docsRow, UsersDataTable usersTable) {
            SynchUsers(
                docsRow, usersTable, Docs.CreateByDelegateColumn.ColumnName, Docs.CreatedByColumn.ColumnName,
                Docs.FromUserColumn.ColumnName, Docs.MinutedByColumn.ColumnName, Docs.ModifiedByColumn.ColumnName);
        }

        private void SynchUsers(DataRow row, UsersDataTable usersTable, params string[] columns) {
            foreach (string columnName in columns) {
                SynchSingleUser(row, usersTable, columnName);
            }
        }

        private void SynchSingleUser(DataRow row, UsersDataTable usersTable, string column) {
            if (row.IsNull(column)) {
                return;
            }

            long ID = (long) row[column];

            // An unknown user is matched by email first. On a match, the source row's PrincipalID
            // is rewritten to the existing ID instead of adding a duplicate. When ur1 is null,
            // ImportRow receives null.
            if (this.Users.FindByPrincipalID(ID) == null) {
                UsersRow ur1 = usersTable.FindByPrincipalID(ID);
                UsersRow ur2 = null;

                if (ur1 != null) {
                    ur2 = GetUserByEmail(ur1.Email);
                }

                if (ur2 == null) {
                    this.Users.ImportRow(ur1);
                } else {
                    ur1.PrincipalID = ur2.PrincipalID;
                }
            }
        }

        #region Activities

        /// <summary>
        /// Adds activity entry
        /// </summary>
        /// <param name="userID">User ID associated with activity</param>
        /// <param name="text">Activity description</param>
        public void AddActivity(long userID, string text) {
            AddActivity(userID, text, DateTime.Now);
        }

        /// <summary>
        /// Adds activity entry
        /// </summary>
        /// <param name="userID">User ID associated with activity</param>
        /// <param name="text">Activity description</param>
        public void AddActivity(long userID, string text, string richText) {
            AddActivity(userID, text, richText, DateTime.Now);
        }

        /// <summary>
        /// Adds activity entry
        /// </summary>
        public void AddActivity(long userID, string text, DateTime date) {
            this.AddActivity(userID, text, text, date);
        }

        /// <summary>
        /// Adds activity entry
        /// </summary>
        /// <param name="userID">User ID associated with activity</param>
        /// <param name="text">Activity description</param>
        public void AddActivity(long userID, string text, string richText, DateTime date) {
            this.AddActivity(userID, userID, text, richText, date);
        }

        /// <summary>
        /// Adds activity entry
        /// </summary>
        /// <param name="userID">User ID associated with activity</param>
        /// <param name="delegateID">Created by delegate ID</param>
        /// <param name="text">Activity description</param>
        public void AddActivity(long userID, long delegateID, string text, string richText) {
            AddActivity(userID, delegateID, text, richText, DateTime.Now);
        }

        /// <summary>
        /// Adds activity entry
        /// </summary>
        /// <param name="userID">User ID associated with activity</param>
        /// <param name="delegateID">Created by delegate ID</param>
        /// <param name="text">Activity description</param>
        public void AddActivity(long userID, long delegateID, string text, string richText, DateTime date) {
            if (Activities != null) {
                // New activities are user activities that can be edited and deleted, with
                // transaction 0.
                ActivitiesRow activity = Activities.NewActivitiesRow();
                activity.ActivityType = (int) Types.ActivityTypeEnum.User;
                activity.CreatedBy = userID;
                activity.CreatedByDelegate = delegateID;
                activity.TransactionID = 0;
                activity.CreatedOn = date;
                activity.Description = text;
                activity.RichDescription = richText;
                activity.CanEdit = activity.CanDelete = true;
                Activities.AddActivitiesRow(activity);
            } else {
                throw new System.NullReferenceException("Activities table is null");
            }
        }

        #endregion

        public bool IsQuickDoc() {
            if (this.PrimaryDoc.DocType != (int) DocTypeEnum.Meeting) {
                return false;
            }

            bool isQuickDoc = true;

            // Any live attachment whose context is ActionDoc means the item is not a quick doc.
            foreach (CDocDataSet.AttachmentsRow ar in this.Attachments.Rows) {
                if (ar.RowState != DataRowState.Deleted) {
                    if (AttachmentInfo.GetContext((AttachmentTypeEnum) ar.AttachType) ==
                        AttachmentContextEnum.ActionDoc) {
                        isQuickDoc = false;
                    }
                }
            }

            return isQuickDoc;
        }

        /// <summary>
        /// Finds the child document by reference number given and mark it as deleted.
        /// </summary>
        /// <param name="refNum">Child document reference number.</param>
        public void DeleteChild(string refNum) {
            bool found, deleted;
            DeleteChild(refNum, out found, out deleted);
        }

        /// <summary>
        /// Finds the child document by reference number given and mark it as deleted.
        /// </summary>
        /// <param name="refNum">Child document reference number.</param>
        /// <param name="found">True, if child document found.</param>
        /// <param name="deleted">True, if child document found and deleted.</param>
        public void DeleteChild(string refNum, out bool found, out bool deleted) {
            found = deleted = false;
            DocsRow childRow = GetChildByGuid(refNum);

            if (childRow != null) {
                found = true;
                // A child that is already deleted is reported as found but not deleted, so
                // deleting twice does nothing.
                if (childRow.RowState != DataRowState.Deleted) {
                    deleted = true;
                    childRow.Delete();
                }
            }
        }

        /// <summary>
        /// Checks if any of items in collection provided contains any embedded attachments.
        /// </summary>
        /// <param name="cdocs">Collection of Action Items</param>
        /// <returns>Returns true if any of the items contains an embedded attachment.</returns>
        public static bool HasEmbeddedAttahment(CDocDataSet[] cdocs) {
            if (cdocs == null) {
                return false;
            }

            bool embedded = false;
            foreach (CDocDataSet cdoc in cdocs) {
                // Only unsaved attachments, which have a negative AttachID, are considered.
                string fiter =
                    string.Format("{0} < 0 and ({1} = {2} or {1} = {3} or {1} = {4} or {1} = {5})",
                                  cdoc.Attachments.AttachIDColumn.ColumnName,
                                  cdoc.Attachments.AttachTypeColumn.ColumnName, (int) AttachmentTypeEnum.DOCUMENT_LINK,
                                  (int) AttachmentTypeEnum.DOCUMENT_LINK, (int) AttachmentTypeEnum.DOCUMENT_LINK,
                                  (int) AttachmentTypeEnum.DOCUMENT_EMBEDDED);
                AttachmentsRow[] rows = (AttachmentsRow[]) cdoc.Attachments.Select(fiter);
                if (rows != null && rows.Length > 0) {
                    embedded = true;
                    break;
                }
            }

            return embedded;
        }

        #region UTC time offset

        /// <summary>
        /// Takes the current date and time from the computer and decides what timezone it's from.
        /// The difference will be stored as a ticks value in the dataSets extended properties
        /// as 'UtcOffSet'
        /// </summary>
        public void SetUtcOffset() {
            SetUtcOffset(DateTime.Now);
        }

        /// <summary>
        /// Compares the datetime given against the utc time and decides what timezone the given time was 
        /// recorded in. The difference will be stored as a ticks value in the
        /// dataSets extended properties as 'UtcOffSet'.
        /// Time argument must be in 'Local' time, NOT utc.
        /// </summary>
        /// <param name="time">Datetime for the given timezone</param>
        public void SetUtcOffset(DateTime time) {
            if (time.Kind != DateTimeKind.Local) {
                throw new ArgumentException("Time isn't local.", "time");
            }

            // The offset is the local time minus the current UTC time, stored as ticks. Calling
            // this 5 seconds after taking the time adds about 5 seconds to the offset.
            long offsetTicks = time.Subtract(DateTime.UtcNow).Ticks;
            this.ExtendedProperties[utcOffsetKeyName] = offsetTicks;
        }

        /// <summary>
        /// Calculates the timespan offset of UTC with those of the dataset last saved in.
        /// </summary>
        /// <returns>The time sapn offset of UTC</returns>
        public System.TimeSpan GetUtcOffset() {
            System.TimeSpan timeSpan = TimeSpan.MinValue;
            // The stored value is read back only as a string. A value stored as a long by
            // SetUtcOffset, and not yet round-tripped through XML, parses to nothing, and MinValue
            // is returned.
            string ticks = this.ExtendedProperties[utcOffsetKeyName] as string;

            long ticksLong;
            if (long.TryParse(ticks, out ticksLong)) {
                timeSpan = new System.TimeSpan(ticksLong);
            }

            return timeSpan;
        }

        #endregion

        public bool GetInitiatorReminderUpdateFlag() {
            if (this.ExtendedProperties[initiatorReminderKeyName] != null) {
                // Flags are set as bool but read as string. A bool still in memory gives null
                // here, so this returns false until the set has been serialized and reloaded.
                string flag = this.ExtendedProperties[initiatorReminderKeyName] as string;
                bool val = false;
                if (Boolean.TryParse(flag, out val)) {
                    return val;
                } else {
                    return false;
                }
            } else {
                return false;
            }
        }

        public void SetInitiatorReminderUpdateFlag(long userID) {
            // Once the flag exists it is never changed here, even when its value is false.
            if (this.ExtendedProperties[initiatorReminderKeyName] != null) {
                return;
            }

            // Check if its the person making the edit, or
            // person just has the Owner or Site Delegate rights, or if the user has the Initiator right... 
            if (this.PrimaryDoc.FromUser != userID) {
                if (!this.IsItemsOwner(userID)) {
                    this.ExtendedProperties[initiatorReminderKeyName] = true;
                } 
            }
        }

        public void SetInitiatorReminderUpdateFlag(bool val) {
            this.ExtendedProperties[initiatorReminderKeyName] = val;
        }

        public void SetRecipientReminderUpdateFlag(bool val) {
            this.ExtendedProperties[recipientReminderKeyName] = val;
        }

        public bool GetRecipientReminderUpdateFlag() {
            if (this.ExtendedProperties[recipientReminderKeyName] != null) {
                string flag = this.ExtendedProperties[recipientReminderKeyName] as string;
                bool val = false;
                if (Boolean.TryParse(flag, out val)) {
                    return val;
                } else {
                    return false;
                }
            } else {
                return false;
            }
        }

        public StatusEnum GetUserStatus(long userID) {
            StatusEnum status = StatusEnum.NoStatus;

            string filter = string.Format("{0}={1}", Rights.PrincipalIDColumn.ColumnName, userID);
            RightsRow[] rows = (RightsRow[]) Rights.Select(filter);
            if (rows.Length > 0) {
                // Only the first rights row of the user is used, and a null status counts as 0.
                status = (StatusEnum) (!rows[0].IsUserStatusNull() ? rows[0].UserStatus : 0);
            }

            return status;
        }

        public int GetAttachmentSize() {
            int result = 0;
            
            foreach (CDocDataSet.AttachmentsRow attachmentRow in Attachments) {
                // Deleted rows and attachments without binary data are skipped; the total is in
                // bytes.
                if (attachmentRow.RowState != DataRowState.Deleted 
                    && !attachmentRow.IsBinaryDataNull()
                    && attachmentRow.BinaryData != null) {
                    result += attachmentRow.BinaryData.Length;
                }
            }
            return result;
        }

        public bool HasEmbeddedAttachments(bool inheritedAlso) {
            DataRow[] rows = GetEmbeddedAttachments(inheritedAlso);
            return rows.Length > 0;
        }

        public DataRow[] GetEmbeddedAttachments(bool inheritedAlso) {
            string filter = string.Format("{0}={1}", Attachments.AttachTypeColumn.ColumnName,
                                          (int) AttachmentTypeEnum.DOCUMENT_EMBEDDED);
            if (!inheritedAlso) {
                // Inherited embedded attachments carry no binary data, so they are left out unless
                // requested.
                filter += string.Format(" and {0} not is null", Attachments.BinaryDataColumn.ColumnName);
            }

            return Attachments.Select(filter);
        }

        public bool IsDocumentLinkAttachments() {
            System.Data.DataRow[] rows = GetDocumentLinkAttachments();
            return rows.Length > 0;
        }

        public System.Data.DataRow[] GetDocumentLinkAttachments() {
            string filter = string.Format("{0}={1}", Attachments.AttachTypeColumn.ColumnName,
                                          (int)AttachmentTypeEnum.DOCUMENT_LINK);
            return Attachments.Select(filter);
        }

        /// <summary>
        /// Update the DueDate to be equal to StartDate plus Timeline duration.
        /// </summary>
        public bool RecalculateDueDateFromStartDate(int duration) {
            if (this.HasTimeline) {
                // The due date is the start day at midnight plus the duration in days: start 10:30
                // on day 1 with duration 2 gives day 3 at 00:00.
                this.PrimaryDoc.DueDate = this.PrimaryDoc.StartDate.Date.AddDays((Convert.ToDouble(duration)));
                return true;
            } else {
                return false;
            }
        }

        /// <summary>
        /// Set the Dirty default property so that when the cdoc is saved, the modifiedOn property is updated.
        /// </summary>
        public void ApplyDirtyProperty() {
            // The flag is added only once; its presence alone marks the set as dirty.
            if (!this.ExtendedProperties.ContainsKey(DIRTY_PROPERTY_NAME)) {
                this.ExtendedProperties.Add(DIRTY_PROPERTY_NAME, true);
            }
        }

        /// <summary>
        /// Clears the Dirty default flag so that when the cdoc is saved again, the modifiedOn property will not be updated.
        /// </summary>
        public void ClearDirtyProperty() {
            if (this.ExtendedProperties.ContainsKey(DIRTY_PROPERTY_NAME)) {
                this.ExtendedProperties.Remove(DIRTY_PROPERTY_NAME);
            }
        }

        /// <summary>
        /// Returns true if the Dirty flag property has been applied.
        /// </summary>
        public bool HasDirtyProperty() {
            return this.ExtendedProperties.ContainsKey(DIRTY_PROPERTY_NAME);
        }

        public static void CopyActivities(CDocDataSet source, CDocDataSet target) {
            CopyActivities(source.PrimaryDoc.DocID, source, target);
        }

        /// <summary>
        /// Copys activities from source to target
        /// </summary>
        /// <param name="docID">ID of a document</param>
        /// <param name="source">Source doc</param>
        /// <param name="target">Target doc</param>
        public static void CopyActivities(long docID, CDocDataSet source, CDocDataSet target) {
            //Copy activities
            foreach (CDocDataSet.ActivitiesRow row in source.Activities) {
                // The creating user and the delegate are copied into the target set before their
                // activities. When either user is also missing from the source, ImportRow receives
                // null.
                if (target.Users.FindByPrincipalID(row.CreatedBy) == null) {
                    target.Users.ImportRow(source.Users.FindByPrincipalID(row.CreatedBy));
                }

                if (target.Users.FindByPrincipalID(row.CreatedByDelegate) == null) {
                    target.Users.ImportRow(source.Users.FindByPrincipalID(row.CreatedByDelegate));
                }
                // The values are added in column order, keeping the source ActivityID and
                // re-homing each activity to docID.
                target.Activities.Rows.Add(
                    row.ActivityID,
                    row.TStamp,
                    row.CreatedOn,
                    row.CreatedBy,
                    row.CreatedByDelegate,
                    row.ActivityType,
                    row.Description,
                    row.RichDescription,
                    row.SysText,
                    row.CanEdit,
                    row.CanDelete,
                    row.TransactionID,
                    docID);
            }
        }

        #region Sub Action item Ordinal column related Functions

        /// <summary>
        /// Offsets the ordinal of a sub item with the given reference number by the given number. 
        /// </summary>
        /// <param name="refNum">The reference number of the sub item which ordinal needs to be offset.</param>
        /// <param name="steps">
        ///   <para>steps to offset by.</para>
        ///   <para>Negative value indicates moving up. Positive value indicates moving down.</para>
        ///   <para>Zero is not allowed and will throw exception.</para>
        /// </param>
        /// <exception cref="ArgumentNullException" />
        /// <exception cref="ArgumentOutOfRangeException">Thrown when <paramref name="steps"/> is zero.</exception>
        public void OffsetOrdinal(string refNum, int steps) {
            if (refNum == null) {
                throw new ArgumentNullException("refNum");
            }
            if (steps == 0) {
                throw new ArgumentOutOfRangeException("steps", "'steps' argument must not be zero.");
            }

            List<DocsRow> orderedRows = GetOrderedSubItems();
            // Renumbering first makes the ordinals run 1..n with no gaps or repeats, so the range
            // shifts below hold. For example, ordinals 2,5,5 become 1,2,3.
            EnsureConsecutiveOrdinal(orderedRows);

            // This is null when no sub item carries the reference (compared case-insensitively),
            // and the next line then throws.
            DocsRow targetRow = GetRowByRefNum(refNum, orderedRows);
            int oldOrdinal = targetRow.Ordinal;
            int newOrdinal = targetRow.Ordinal + steps;
            // The move is clamped to the first and last position. Ordinal 2 with steps -5 lands on
            // 1; ordinal 3 of 4 with steps +10 lands on 4.
            if (newOrdinal < 1) {
                newOrdinal = 1;
            }

            // This reads the last row in the sorted list.
            int maxOrdinal = orderedRows[orderedRows.Count - 1].Ordinal;
            if (newOrdinal > maxOrdinal) {
                newOrdinal = maxOrdinal;
            }

            targetRow.Ordinal = newOrdinal;
            // Moving down shifts the rows between the old and new positions up by one. Moving 1 to
            // 3 in 1,2,3 gives the old 2 and 3 the values 1 and 2. Moving up does the reverse, so
            // the ordinals stay consecutive.
            if (steps > 0) {
                foreach (DocsRow currentRow in orderedRows) {
                    if (!currentRow.Equals(targetRow) && currentRow.Ordinal > oldOrdinal && currentRow.Ordinal <= newOrdinal) {
                        currentRow.Ordinal--;
                    }
                }
            } else {
                foreach (DocsRow currentRow in orderedRows) {
                    if (!currentRow.Equals(targetRow) && currentRow.Ordinal < oldOrdinal && currentRow.Ordinal >= newOrdinal) {
                        currentRow.Ordinal++;
                    }
                }
            }
            targetRow.Ordinal = newOrdinal;
        }

        private static void ExchangeOrdinal(IEnumerable<DocsRow> rows, int oldOrdinal, int newOrdinal) {
            foreach (DocsRow row in rows) {
                // Only the first row with the old ordinal is changed.
                if (row.Ordinal == oldOrdinal) {
                    row.Ordinal = newOrdinal;
                    return;
                }
            }
        }

        private static DocsRow GetRowByRefNum(string refNum, IEnumerable<DocsRow> rows) {
            foreach (DocsRow row in rows) {
                if (!row.IsNull("Reference") &&
                    row.Reference.Equals(refNum, StringComparison.InvariantCultureIgnoreCase)) {
                    return row;
                }
            }
            return null;
        }

        public void EnsureConsecutiveSubItemOrdinal() {
            EnsureConsecutiveOrdinal(GetOrderedSubItems());
        }

        /// <summary>
        /// Ensures all sub item rows have consecutive ordinal
        /// </summary>
        private static void EnsureConsecutiveOrdinal(IEnumerable<DocsRow> orderedItems) {
            // Ordinals are rewritten 1-based in list order; rows already holding the right value
            // are left untouched so their row state does not change.
            int i = 1;
            foreach (DocsRow row in orderedItems) {
                if (row.IsNull(ORDINAL_COL_NAME) || row.Ordinal != i) {
                    row.Ordinal = i;
                }
                i++;
            }
        }

        /// <summary>
        /// Gets all the sub items (Reference Actions) without changing the actual order.
        /// </summary>
        /// <returns>List contains all the sub items (Reference Actions) ordered by ordinal. List.Count will be 0 if no sub items found.</returns>
        public List<DocsRow> GetOrderedSubItems() {
            // Row 0 is the primary doc and is skipped. Deleted rows are still in Rows but are
            // left out of the list.
            List<DocsRow> docsByOrdinalAndCreatedOn = new List<DocsRow>(Docs.Rows.Count);
            for (int i = 1; i < Docs.Rows.Count; i++) {
                DocsRow row = Docs.Rows[i] as DocsRow;

                if (row.RowState != DataRowState.Deleted) {
                    docsByOrdinalAndCreatedOn.Add(row);
                }
            }

            docsByOrdinalAndCreatedOn.Sort(CompareDocsRowByOrdinalAndCreatedOn);

            return docsByOrdinalAndCreatedOn;
        }

        private static int CompareDocsRowByOrdinalAndCreatedOn(CDocDataSet.DocsRow x, CDocDataSet.DocsRow y) {
            // A deleted row has no current version to read, so any pair that includes one returns
            // 1 without reading Ordinal or CreatedOn. This ordering is not symmetric, so where
            // deleted rows end up is not defined.
            if (x.RowState == DataRowState.Deleted || y.RowState == DataRowState.Deleted) {
                return 1;
            }

            // Rows with no ordinal sort after rows that have one, and ties among them fall back to
            // CreatedOn.
            if (x.IsNull(ORDINAL_COL_NAME)) {
                if (y.IsNull(ORDINAL_COL_NAME)) {
                    return CompareDocsRowByCreatedOn(x, y);
                } else {
                    return 1;
                }
            } else {
                if (y.IsNull(ORDINAL_COL_NAME)) {
                    return -1;
                }
            }

            int result = x.Ordinal.CompareTo(y.Ordinal);
            if (result == 0) {
                result = CompareDocsRowByCreatedOn(x, y);
            }
            return result;
        }

        private static int CompareDocsRowByCreatedOn(CDocDataSet.DocsRow x, CDocDataSet.DocsRow y) {
            // A null CreatedOn sorts last, and two nulls count as equal.
            if (x.IsNull("CreatedOn")) {
                if (y.IsNull("CreatedOn")) {
                    return 0;
                } else {
                    return 1;
                }
            } else if (y.IsNull("CreatedOn")) {
                return -1;
            }
            return x.CreatedOn.CompareTo(y.CreatedOn);
        }
        #endregion
    }
}
