using System;
using SelraNia.Common.Helpers;
using SelraNia.Common.Entities;
using SelraNia.Common.Config;
using SelraNia.Common.API;

using System.Collections.Generic;

using System.Data;

namespace SelraNia.Common.Helpers
{
    /// <summary>
    /// Provide validation methods for cetrain objects.
    /// Support writing to system log in case of failure.
    /// 
    /// All classes and methods will be made static, since:
    ///     There is no casting of this object and the logging level cannot be changed anyways (explained in the ConfigHelper class)
    ///     Moreover, there is no need to save instances of this class since every method is based only on parameters.
    /// </summary>
    public static class ValidationHelper
    {
        /// <summary>
        /// Validation method that checks that the string is not null or empty.
        /// </summary>
        /// <param name="str">Parameter Description</param>
        /// <returns>Validation result.</returns>
        public static bool ValidateStringNotEmpty(string str)
        {
            return !(string.IsNullOrEmpty(str));
        }

        /// <summary>
        /// function checks if str is not longer than maxLength
        /// </summary>
        /// <param name="str">Parameter Description</param>
        /// <param name="maxLength">Parameter Description</param>
        /// <returns>Validation result.</returns>
        public static bool ValidateStringNotTooLong(string str, int maxLength)
        {
            // Throws when str is null, unlike ValidateStringNotEmpty which treats null as a plain
            // failure. An empty string passes for any maxLength of zero or more.
            SelraNia.Common.Logging.ExceptionHelper.ThrowIfArgumentNull(str, "str");

            return str.Length <= maxLength;
        }

        /// <summary>
        /// Validation method that checks that date1 is <= date 2
        /// </summary>
        /// <param name="date1">Parameter Description</param>
        /// <param name="date2">Parameter Description</param>
        /// <returns>Validation result.</returns>
        public static bool ValidateDate1BeforeDate2(DateTime date1, DateTime date2)
        {
            // When the UseDateTime setting is off, unreadable or throws, only the calendar day is
            // compared. So 10:00 and 09:00 on the same day count as in order.
            bool UseDateTime = false;
            try
            {
                UseDateTime = GlobalSettings.Logic.SettingsLogic.Read<bool>(SettingsKey.UseDateTime);
            }
            catch (Exception)
            {
                UseDateTime = false;
            }

            // Same day with UseDateTime off is always valid. Otherwise the full time values are
            // compared, and equal values pass.
            if (date1.Date == date2.Date && !UseDateTime)
            {
                return true;
            }

            return date1 <= date2;
        }

        /// <summary>
        /// Validation method that checks that date exist
        /// </summary>
        /// <param name="date">Parameter Description</param>        
        /// <returns>Validation result.</returns>
        public static bool ValidateDateExists(DateTime date)
        {
            return (!Entity.IsNullDate(date));
        }


        /// <summary>
        /// Validation method that checks that all the parents are published.
        /// If one is not published, returns false, else true.        
        /// </summary>
        /// <param name="parents">Parameter Description</param>
        /// <returns>Validation result.</returns>
        public static bool ValidateParentsArePublished(ClientDataSets.CDocDataSet.DocParentsDataTable parents)
        {
            // A negative ParentID is taken as a parent that is not yet published. An empty table
            // passes.
            foreach (ClientDataSets.CDocDataSet.DocParentsRow parentRow in parents)
            {
                if (parentRow.ParentID < 0)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Validation method that checks that at least one responder has the requested right.
        /// Used mainly for "Responders" rights.
        /// </summary>
        /// <param name="rightsTable">Parameter Description</param>
        /// <param name="right">Parameter Description</param>
        /// <returns>Validation result.</returns>
        public static bool ValidateUsersWithRightExist(ClientDataSets.CDocDataSet.RightsDataTable rightsTable, Types.DocRightsEnum right)
        {
            DataView usersWithGivenRight = GetRowsWithRight(rightsTable, right);

            return (usersWithGivenRight.Count > 0);
        }

        /// <summary>
        /// Validation method that checks that a specific responder has the requested right.        
        /// </summary>
        /// <param name="rightsTable">Parameter Description</param>
        /// <param name="userID">Parameter Description</param>
        /// <param name="right">Parameter Description</param>
        /// <returns>Validation result.</returns>
        public static bool ValidateSpecificUserWithRightExist(ClientDataSets.CDocDataSet.RightsDataTable rightsTable, long userID, Types.DocRightsEnum right)
        {
            // Filters current rows only, so rows marked deleted are not counted. Right is compared
            // by its integer enum value.
            DataView usersWithGivenRight = new DataView(rightsTable,
                                              String.Format("{0} = {1} AND {2} = {3}",
                                                    rightsTable.RightColumn.ColumnName,
                                                    (int)right,
                                                    rightsTable.PrincipalIDColumn.ColumnName,
                                                    userID),
                                                rightsTable.PrincipalIDColumn.ColumnName,
                                                DataViewRowState.CurrentRows);

            return (usersWithGivenRight.Count > 0);
        }

        /// <summary>
        /// Validation method that checks for a Responder who has both the requested rights.
        /// This is used mainly for "Responders" rights, and Responders' "Recipients".
        /// If such a user exists in the right table, the method returns false, else true.
        /// </summary>
        /// <param name="rightsTable">Parameter Description</param>
        /// <param name="right1">Parameter Description</param>
        /// <param name="right2">Parameter Description</param>
        /// <returns>Validation result.</returns>
        public static bool ValidateUserWithBothRightsDoesntExist(ClientDataSets.CDocDataSet.RightsDataTable rightsTable, Types.DocRightsEnum right1, Types.DocRightsEnum right2)
        {
            // The view is sorted by PrincipalID, so any principal holding both rights has two
            // adjacent rows. Comparing each row with the one before is then enough.
            DataView usersWithGivenRights = new DataView(rightsTable,
                                                String.Format("{0} in ({1}, {2})",
                                                                rightsTable.RightColumn.ColumnName,
                                                                (int)right1,
                                                                (int)right2),
                                             rightsTable.PrincipalIDColumn.ColumnName,
                                             DataViewRowState.CurrentRows);

            // -1 is taken as a value no real principal ID has, so the first row never matches.
            long prevPrincipalID = -1;
            foreach (DataRowView row in usersWithGivenRights)
            {
                long principalID = (long)row[rightsTable.PrincipalIDColumn.ColumnName];
                // This also fails if one principal has the same right twice, because that makes
                // two adjacent rows as well.
                if (principalID == prevPrincipalID)
                {
                    return false;
                }
                prevPrincipalID = principalID;
            }

            return true;
        }

        /// <summary>
        /// Validation method that checks the number of RR, CC exceeds the given limit
        /// </summary>
        /// <param name="rightsTable">Parameter Description</param>
        /// <param name="right">Parameter Description</param>
        /// <param name="maxAmount">Parameter Description</param>
        /// <returns>Validation result.</returns>
        public static bool ValidateAmountOfUsersNotTooLong(ClientDataSets.CDocDataSet.RightsDataTable rightsTable, Types.DocRightsEnum right, int maxAmount)
        {
            DataView usersWithRight = GetRowsWithRight(rightsTable, right);

            // Equal to maxAmount passes. For example, 5 users with the right and maxAmount 5
            // returns true.
            return (usersWithRight.Count <= maxAmount);
        }

        /// <summary>
        /// Ensures that a template is not disabled.
        /// </summary>
        /// <param name="template">Parameter Description</param>
        /// <returns>Validation result.</returns>
        public static bool ValidateTemplateIsEnabled(ClientDataSets.CTemplateDataset template)
        {
            // Reads only the first Template row, so the dataset must hold at least one row.
            return !(template.Template[0].Disabled);
        }

        /// <summary>
        /// Validation method that checks if there is a "<0,user>" who is not to be ignored or has 'browse only' privilage,
        /// or if the user is part of the "uses" field. Returns true if those two conditions are met, else false.        
        /// </summary>
        /// <param name="templateRights">Parameter Description</param>
        /// <param name="userID">Parameter Description</param>
        /// <returns>Validation result.</returns>
        public static bool ValidateUserHasRightsForTemplate(ClientDataSets.CTemplateDataset.TemplateRightsDataTable templateRights, long userID)
        {
            // The view holds only this user's current rows. Having no row at all means no rights,
            // so the method returns false.
            DataView templateRightsView = new DataView(templateRights,
                                                       String.Format("{0} = {1}",
                                                       templateRights.PrincipalIDColumn.ColumnName,
                                                       userID),
                                                       templateRights.PrincipalIDColumn.ColumnName,
                                                       DataViewRowState.CurrentRows);
            if (templateRightsView.Count == 0)
            {
                return false;
            }

            foreach (DataRowView templateRights_row in templateRightsView)
            {
                // A right value of 0 or 4 on any of the user's rows denies access, even if other
                // rows grant it.
                if (((long)(templateRights_row[templateRights.RightColumn.ColumnName]) == 0L)
                   || ((long)(templateRights_row[templateRights.RightColumn.ColumnName]) == 4L))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// This method will validate creator's fields only.
        /// If one of the fields is corrupted (based on the validation level settings), the field's name will be added to the invalidCustomFields input.
        /// </summary>
        /// <param name="doc">Parameter Description</param>
        /// <param name="template">Parameter Description</param>
        /// <param name="invalidCustomFields">Parameter Description</param>
        /// <returns>Validation result.</returns>
        public static bool ValidateCreatorFields(
            ClientDataSets.CDocDataSet doc, 
            ClientDataSets.CTemplateDataset template,
            Dictionary<long, string> invalidCustomFields,
            bool isOwner)
        {
            // isOwner is passed through as isAuthorized. A non-owner only has fields with
            // FieldUsage 2 checked.
            ClientDataSets.CDocDataSet.CustomFieldsRow[] customFields = doc.GetCreatorFields();

            return ValidateCustomFields(customFields, template, invalidCustomFields, isOwner);
        }

        /// <summary>
        /// This method will validate a specific user's response fields only.
        /// If one of the fields is corrupted (based on the validation level settings), the field's name will be added to the invalidCustomFields input.
        /// </summary>
        /// <param name="doc">Parameter Description</param>
        /// <param name="template">Parameter Description</param>
        /// <param name="invalidCustomFields">Parameter Description</param>
        /// <returns>Validation result.</returns>
        public static bool ValidateResponseFields(
            long userId,
            ClientDataSets.CDocDataSet doc,
            ClientDataSets.CTemplateDataset template,
            Dictionary<long, string> invalidCustomFields)
        {
            ClientDataSets.CDocDataSet.CustomFieldsRow[] customFields = doc.GetResponseFieldsById(userId);

            // Response fields are always checked as authorized, so every field of that user is
            // checked.
            return ValidateCustomFields(customFields, template, invalidCustomFields, true);
        }

        /// <summary>
        /// Adds the ID and name of each required field that has no value to invalidCustomFields.
        /// Returns false only if this call added entries. Entries already in the dictionary are
        /// left alone. Adding a FieldID that is already a key throws.
        /// </summary>
        private static bool ValidateCustomFields(
            ClientDataSets.CDocDataSet.CustomFieldsRow[] customFields, 
            ClientDataSets.CTemplateDataset template,
            Dictionary<long, string> invalidCustomFields,
            bool isAuthorized)
        {
            // Counting before and after lets the caller reuse one dictionary across several calls.
            int startCount = invalidCustomFields.Count;
            if (customFields == null || customFields.Length == 0)
            {
                return true;
            }

            foreach (ClientDataSets.CDocDataSet.CustomFieldsRow fieldRow in customFields)
            {
                if (isAuthorized || (fieldRow.FieldUsage == (int)Types.FieldUsageEnum.CREATOR_AND_RECIPIENTS))
                {
                    ClientDataSets.CTemplateDataset.FieldsRow templateFieldRow = template.Fields.FindByFieldID(fieldRow.FieldID);
                    if (templateFieldRow == null)
                    {
                        // A field missing from the template is logged and skipped, and does not
                        // fail validation.
                        SelraNia.Common.Logging.Log.GetLog().Warn("Validating warnning: Field " + fieldRow.FieldID + " is not part of template " +  template.Template[0].TemplateID + ".");
                        continue;
                    }

                    if (templateFieldRow.Required)
                    {
                        bool fieldValueIsValid = ValidateCustomFieldValue(fieldRow);
                        if (!fieldValueIsValid)
                        {
                            invalidCustomFields.Add(fieldRow.FieldID, fieldRow.FieldName);
                        }
                    }
                }
            }
            
            return (startCount == invalidCustomFields.Count);
        }

        /// <summary>
        /// Current rows only, sorted by PrincipalID, filtered by the integer value of the right.
        /// </summary>
        private static DataView GetRowsWithRight(ClientDataSets.CDocDataSet.RightsDataTable rightsTable, Types.DocRightsEnum right)
        {
            DataView usersWithGivenRight = new DataView(rightsTable,
                                              String.Format("{0} = {1}",
                                                    rightsTable.RightColumn.ColumnName,
                                                    (int)right),
                                                rightsTable.PrincipalIDColumn.ColumnName,
                                                DataViewRowState.CurrentRows);

            return usersWithGivenRight;
        }

        /// <summary>
        /// Validates custom fields of the doc (i.e, it checks for all the doc's fields, if they contain values).
        /// </summary>
        /// <param name="fieldRow">Custom field row</param>
        /// <returns>True if the field contains a value, otherwise False.</returns>
        private static bool ValidateCustomFieldValue(ClientDataSets.CDocDataSet.CustomFieldsRow fieldRow)
        {
            bool IsValid = false;
            // Each data type has its own "no value" marker. Any type not listed here counts as
            // invalid.
            switch ((Types.FieldDataTypeEnum)fieldRow.FieldDataType)
            {
                case Types.FieldDataTypeEnum.BOOL:
                    IsValid = !fieldRow.IsIntValueNull();
                    break;
                case Types.FieldDataTypeEnum.LOOKUP:
                    IsValid = !fieldRow.IsIntValueNull();
                    if (IsValid)
                    {
                        // Zero or a negative lookup ID counts as no selection.
                        IsValid = (fieldRow.IntValue > 0);
                    }
                    break;
                case Types.FieldDataTypeEnum.DATE:
                    IsValid = !fieldRow.IsDateValueNull();
                    if (IsValid)
                    {
                        IsValid = ValidationHelper.ValidateDateExists(fieldRow.DateValue);
                    }
                    break;
                case Types.FieldDataTypeEnum.FLOAT:
                    IsValid = !fieldRow.IsFloatValueNull();
                    if (IsValid)
                    {
                        // float.MinValue is treated as an empty number.
                        IsValid = (fieldRow.FloatValue != float.MinValue);
                    }
                    break;
                case Types.FieldDataTypeEnum.TEXT:
                case Types.FieldDataTypeEnum.MULTILOOKUP:
                case Types.FieldDataTypeEnum.USER:
                case Types.FieldDataTypeEnum.SEARCH:
                    IsValid = !fieldRow.IsStringValueNull();
                    if (IsValid)
                    {
                        IsValid = !string.IsNullOrEmpty(fieldRow.StringValue);
                    }
                    break;
                default:
                    break;
            }

            return IsValid;
        }
    }
}
