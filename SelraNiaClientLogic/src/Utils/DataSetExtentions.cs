using System;
using System.Text;
using System.Data;

namespace SelraNia.Client.Logic.Utils
{
    /// <summary>
    /// Static helpers that decide whether a DataSet holds edits worth saving, skipping columns
    /// whose differences are not real user edits.
    /// </summary>
    static class DataSetExtentions
    {
        #region Static Methods

        public static bool GetChangesVerbose(this DataSet target)
        {
            return GetChangesVerbose(target, ChangesOptions.None);
        }

        /// <summary>
        /// ForceDirty wins before anything is inspected, so it reports true even for a DataSet with
        /// no changes.
        /// </summary>
        public static bool GetChangesVerbose(this DataSet target, ChangesOptions options)
        {
            if ((options & ChangesOptions.ForceDirty) == ChangesOptions.ForceDirty)
                return true;

            int i_NumModifiedRows = 0;

            if (!target.HasChanges())
                return false;

            foreach (DataTable dt in target.Tables)
            {
                if (DoesTableHaveChanges(dt))
                {
                    int i_NumDeleted = NumberOfDeletedRows(dt);
                    int i_NumInserted = NumberOfAddedRows(dt);
                    int i_NumModified = NumberOfModifiedRows(dt);

                    // Added and deleted rows alone count here; modified rows need the
                    // column-by-column check below.
                    i_NumModifiedRows = i_NumDeleted + i_NumInserted;

                    // If a row has been deleted or inserted in at least one of the given Tables.
                    if (i_NumModifiedRows > 0)
                        return true;

                    if (i_NumModified > 0)
                    {
                        // The OriginalRows view indexes the original version, while theRow.Row
                        // indexes the current one, so each column compares old against new text
                        // after trimming.
                        foreach (DataRowView theRow in new DataView(dt, "", "", DataViewRowState.OriginalRows))
                        {
                            if (theRow.Row.RowState == DataRowState.Modified)
                                for (int i = 0; i < dt.Columns.Count; i++)
                                {
                                    string strOldColVal = theRow[i].ToString().Trim();
                                    string strNewColVal = theRow.Row[i].ToString().Trim();
                                    if (strOldColVal.CompareTo(strNewColVal) != 0)
                                    {
                                        // This is a 'horisontal' patch only for the "Today" field !
                                        // There are cases where the user got the screen refreshed.
                                        // There is a need to prevent a scenario where the value was a real date that was judged
                                        // to be a change and saved.
                                        if ((dt.Columns[i].ColumnName == "Value") &&
                                            (strOldColVal.Contains(SelraNia.Client.Logic.Controllers.Templates.TemplateController.TODAY)) &&
                                            (strOldColVal.CompareTo(strNewColVal.Replace(Shared.Resources.Captions.Today, SelraNia.Client.Logic.Controllers.Templates.TemplateController.TODAY)) == 0))
                                            continue;

                                        // Any column whose name contains "Reminder" is never
                                        // counted as a change.
                                        if (dt.Columns[i].ColumnName.Contains("Reminder"))
                                            continue;

                                        // check changes in HTML
                                        if ((dt.Columns[i].ColumnName == "DescriptionHTML") && ((options & ChangesOptions.IgnoreHTML) == ChangesOptions.IgnoreHTML))
                                            continue;

                                        if (dt.Columns[i].ColumnName == "FieldDisplayString")
                                            continue;

                                        return true;
                                    }
                                }
                        }
                    }
                }
            }
            // This is reached only when no counted difference was found, so it always returns
            // false here.
            return i_NumModifiedRows > 0;
        }

        /// <summary>
        /// Builds "Name: value; " pairs for every column, using the row's current values.
        /// </summary>
        private static string GetAllRowData(DataTable table, DataRow row)
        {
            StringBuilder sb = new StringBuilder();

            for (int i = 0; i < table.Columns.Count; i++)
            {
                sb.Append(table.Columns[i].ColumnName).Append(": ").Append(row.ItemArray[i].ToString()).Append("; ");
            }

            return sb.ToString();
        }

        /// <summary>
        /// ModifiedOriginal is used so a modified row is counted once, not once per version.
        /// </summary>
        public static bool DoesTableHaveChanges(DataTable table)
        {
            DataView dv = new DataView(table, "", "", DataViewRowState.Added | DataViewRowState.Deleted | DataViewRowState.ModifiedOriginal);
            return dv.Count != 0;
        }
        public static int NumberOfDeletedRows(DataTable table)
        {
            DataView dv = new DataView(table, "", "", DataViewRowState.Deleted);
            return dv.Count;
        }
        public static int NumberOfAddedRows(DataTable table)
        {
            DataView dv = new DataView(table, "", "", DataViewRowState.Added);
            return dv.Count;
        }
        public static int NumberOfModifiedRows(DataTable table)
        {
            // Counts rows whose current values differ from the original, in RowState terms only.
            DataView dv = new DataView(table, "", "", DataViewRowState.ModifiedCurrent);
            return dv.Count;
        }

        //Note: current - has the begining content
        //Proposed - has the content as seen by the user
        public static bool FieldsHasChangedInRow(DataRow row)
        {
            // check if the row was updated
            if ((row.RowState == DataRowState.Added) || (row.RowState == DataRowState.Deleted) || (!row.HasVersion(DataRowVersion.Proposed)))
                return false;

            // Proposed is compared with Current, so this only sees edits still pending inside
            // BeginEdit, not edits already ended.
            for (int i = 0; i < row.Table.Columns.Count; i++)
            {
                string strProposed = row[i, DataRowVersion.Proposed].ToString();
                string strCurrent = row[i, DataRowVersion.Current].ToString();
                // strOriginal is read but never compared; reading it still requires the row to
                // have an Original version.
                string strOriginal = row[i, DataRowVersion.Original].ToString();

                if (strProposed.CompareTo(strCurrent) != 0)
                {
                    // show FolderID as changed only if the document was not primary (e.g. the document was new, not just new version!)
                    if (row.Table.Columns[i].ColumnName == "FolderID" && row.Table.DataSet is SelraNia.Common.ClientDataSets.CDocDataSet &&
                        (row.Table.DataSet as SelraNia.Common.ClientDataSets.CDocDataSet).PrimaryDoc.DocID > 0)
                        continue;

                    // This is a 'horisontal' patch only for the "Today" field !
                    // There are cases where the user got the screen refreshed.
                    // There is a need to prevent a scenario where the value was a real date that was judged
                    // to be a change and saved.
                    if ((row.Table.Columns[i].ColumnName == "Value") && (strProposed.Contains(SelraNia.Client.Logic.Controllers.Templates.TemplateController.TODAY)) &&
                        strProposed.CompareTo(strCurrent.Replace(Shared.Resources.Captions.Today, SelraNia.Client.Logic.Controllers.Templates.TemplateController.TODAY)) == 0)
                        continue;

                    // in case reminders are empty (ie: not set)
                    if (row.Table.Columns[i].ColumnName.Contains("UserReminder") && strProposed == SelraNia.Common.Entities.Entity.NULL_DATE.ToString() && strCurrent == "")
                        continue;

                    // An unset reminder is proposed as NULL_DATE text while the stored value is
                    // empty; the pair is not a real edit.
                    if (row.Table.Columns[i].ColumnName.Contains("InitiatorReminder") && strProposed == SelraNia.Common.Entities.Entity.NULL_DATE.ToString() && strCurrent == "")
                        continue;

                    // in case the HTML cannot be cleared (no text)
                    if ((row.Table.Columns[i].ColumnName.Contains("DescriptionHTML")) &&
                        ((row.Table.Columns.Contains("DescriptionText") && ((row["DescriptionText", DataRowVersion.Proposed]).ToString().Length == 0)) ||
                        (strCurrent == string.Empty)))
                        continue;

                    // FieldDisplayString is never treated as a change.
                    if ((row.Table.Columns[i].ColumnName == "FieldDisplayString"))
                        continue;

                    // In case it is a custom field that is not filled - it will initial as 0 and won't be changed
                    if (row.Table.Columns[i].ColumnName.Contains("IntValue") && row is SelraNia.Common.ClientDataSets.CDocDataSet.CustomFieldsRow && strProposed == "0" && strCurrent == "")
                        continue;

                    // The top will not ignore text custom fields - to prevent equal strings with case diffrences
                    if (row.Table.Columns[i].ColumnName == "StringValue" && row is SelraNia.Common.ClientDataSets.CDocDataSet.CustomFieldsRow
                        && ((SelraNia.Common.ClientDataSets.CDocDataSet.CustomFieldsRow)row).FieldDataType == 7 && strProposed.ToLower().CompareTo(strCurrent.ToLower()) == 0)
                        continue;

                    // When auto url checker is Off - we don't want to make changes only because someone switched on / off
                    if (row.Table.Columns[i].ColumnName.Contains("ValidUri"))
                        continue;

                    // if there is a true change - return a non zero result from this method
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Unlike GetChangesVerbose, added or deleted rows count at once and modified rows are
        /// judged by pending Proposed values.
        /// </summary>
        public static bool HasChangesEditMode(DataSet target)
        {
            foreach (DataTable dataTable in target.Tables)
            {
                int i_NumDeleted = NumberOfDeletedRows(dataTable);
                int i_NumInserted = NumberOfAddedRows(dataTable);

                // If a row has been deleted or inserted in at least one of the given Tables.
                if (i_NumDeleted + i_NumInserted > 0)
                    return true;

                // Rows that are Added or Deleted are skipped inside FieldsHasChangedInRow, so only
                // edited rows reach the column check.
                foreach (DataRow row in dataTable.Rows)
                    if (FieldsHasChangedInRow(row))
                        return true;
            }

            return false;
        }

        /// <summary>
        /// Same as HasChangesEditMode but added and deleted rows are never counted.
        /// </summary>
        public static bool HasChangesEditModeModifiedOnly(DataSet target)
        {
            foreach (DataTable dataTable in target.Tables)
            {
                foreach (DataRow row in dataTable.Rows)
                    if (FieldsHasChangedInRow(row))
                        return true;
            }

            return false;
        }
        #endregion

    }
}
