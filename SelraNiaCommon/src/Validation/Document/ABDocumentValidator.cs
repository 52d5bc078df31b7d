/*
 * Validates document-level actions (delete, publish, update) and checks that required custom
 * fields from a template are filled in. The private isValid* methods first test capability flags
 * on the dataset's first Docs row. They return a single insufficient-privileges message when none
 * applies and otherwise defer to Validator.IsValidForRegularOperations. The field checks select
 * required template fields by usage, find the matching CustomFields row for the document, field
 * and a principal, and judge emptiness through isCustomFieldNotFilled. Overloads taking a user ID
 * and template append the creator-field messages to the action result, so callers get one combined
 * list, where an empty list means valid.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.Entities;
using SelraNia.Common.Types;
using SelraNia.Shared.Resources;
using Messages = SelraNia.Shared.Resources.Messages;

namespace SelraNia.Common.Validation.Document
{
    public class ABDocumentValidator : Validator
    {
        public static List<string> IsValidForDelete(CDocDataSet doc)
        {
            return isValidForDelete(doc);
        }

        public static List<string> IsValidForPublish(long userID, CDocDataSet doc, CTemplateDataset template)
        {
            // Parent documents are checked by default when publishing.
            return IsValidForPublish(userID, doc, template, true);
        }

        public static List<string> IsValidForPublish(long userID, CDocDataSet doc, CTemplateDataset template, bool checkParents)
        {
            // Both checks always run, so a failed privilege or parent check does not stop the
            // missing-field messages from being added after it.
            List<string> errMsg = isValidForPublish(doc, checkParents);
            List<string> lst = IsRequiredCreatorFieldFull(userID, doc, template);
            errMsg.AddRange(lst);
            return errMsg;
        }

        public static List<string> IsValidForPublish(CDocDataSet doc, bool checkParents)
        {
            return isValidForPublish(doc, checkParents);
        }

        public static List<string> IsValidForPublish(CDocDataSet doc)
        {
            return isValidForPublish(doc);
        }

        public static List<string> IsValidForUpdate(long userID, CDocDataSet doc, CTemplateDataset template)
        {
            List<string> errMsg = isValidForUpdate(doc);
            List<string> lst = IsRequiredCreatorFieldFull(userID, doc, template);
            errMsg.AddRange(lst);
            return errMsg;
        }

        public static List<string> IsValidForUpdate(CDocDataSet doc)
        {
            return isValidForUpdate(doc);
        }

        /// <summary>
        /// Combines the creator-field check with the administrator-only recipient-field check, as
        /// done in _obsolete_isRequiredTemplateFieldFull.
        /// </summary>
        public static List<string> IsRequiredTemplateFieldFull(long userID, CDocDataSet doc, CTemplateDataset template)
        {
            return _obsolete_isRequiredTemplateFieldFull(userID, doc, template);
        }

        /// <summary>
        /// Checks required recipient fields against the values stored for this user. An empty list
        /// comes back when doc or template is null, when the document is not a Task, or when the
        /// user is not administrator-only and ignoreAdministratorStrict is false.
        /// </summary>
        public static List<string> IsRequiredResponseFieldFull(long userID, CDocDataSet doc, CTemplateDataset template, bool ignoreAdministratorStrict)
        {
            List<string> errMsg = new List<string>();

            if (doc == null || template == null)
            {
                return errMsg;
            }

            CDocDataSet.RightsRow rsAdmin = doc.Rights.FindByPrincipalIDRight(userID, (int)DocRightsEnum.ADMINISTRATOR);
            CDocDataSet.RightsRow rsCreator = doc.Rights.FindByPrincipalIDRight(userID, (int)DocRightsEnum.RECIPIENT);
            // Administrator-only means holding the ADMINISTRATOR right without the RECIPIENT
            // right; for example, a user with both rights gets no recipient-field checks unless
            // ignoreAdministratorStrict is set.
            bool isAdminOnly = (rsAdmin != null) && (rsCreator == null);

            if (ignoreAdministratorStrict || isAdminOnly)
            {
                // This is a DataTable.Select filter expression; the D format writes the enum
                // values as plain integers inside the IN list.
                string filter = "Required = True" + " AND " + String.Format("Usage IN ({0:D},{1:D})", (int)FieldUsageEnum.RECIPIENTS_PUBLIC, (int)FieldUsageEnum.RECIPIENTS_PRIVATE);
                DataRow[] fieldRows = template.Fields.Select(filter);
                foreach (CTemplateDataset.FieldsRow fieldRow in fieldRows)
                {
                    if (doc.Docs[0].DocType == (int)DocTypeEnum.Task)
                    {
                        long fieldID = fieldRow.FieldID;
                        FieldDataTypeEnum fieldDataType = (FieldDataTypeEnum)fieldRow.DataType;
                        long docID = doc.Docs[0].DocID;
                        // Recipient values are keyed by the user's own principal ID, unlike
                        // creator values, which are stored under NO_BODY.
                        CDocDataSet.CustomFieldsRow customFieldRow = doc.CustomFields.FindByDocIDFieldIDPrincipalID(docID, fieldID, userID);
                        bool isNotFilled = customFieldRow == null || isCustomFieldNotFilled(customFieldRow, fieldDataType);
                        if (customFieldRow == null || isNotFilled)
                        {
                            // One message is added per missing field, with the field's name
                            // substituted into the resource format.
                            errMsg.Add(String.Format(Messages.Validations.ErrorDocMissingRequiredField, fieldRow.Name));
                        }
                    }
                }
            }
            return errMsg;
        }

        /// <summary>
        /// Checks required fields filled by the creator (CREATOR_ONLY or CREATOR_AND_RECIPIENTS
        /// usage), looking their values up under the NO_BODY principal for the first Docs row. A
        /// null doc or template yields an empty list.
        /// </summary>
        public static List<string> IsRequiredCreatorFieldFull(long userID, CDocDataSet doc, CTemplateDataset template)
        {
            List<string> errMsg = new List<string>();

            if (doc == null || template == null)
            {
                return errMsg;
            }

            string filter = "Required = True" + " AND " + String.Format("Usage IN ({0:D},{1:D})", (int)FieldUsageEnum.CREATOR_ONLY, (int)FieldUsageEnum.CREATOR_AND_RECIPIENTS);
            DataRow[] fieldRows = template.Fields.Select(filter);
            foreach (CTemplateDataset.FieldsRow fieldRow in fieldRows)
            {
                long fieldID = fieldRow.FieldID;
                FieldDataTypeEnum fieldDataType = (FieldDataTypeEnum)fieldRow.DataType;
                long docID = doc.Docs[0].DocID;
                CDocDataSet.CustomFieldsRow customFieldRow = doc.CustomFields.FindByDocIDFieldIDPrincipalID(docID, fieldID, (long)PrincipalIdEnum.NO_BODY);
                // A field counts as missing when no value row exists for it or when its value is
                // judged empty for its data type.
                if (customFieldRow == null || isCustomFieldNotFilled(customFieldRow, fieldDataType))
                {
                    errMsg.Add(String.Format(Messages.Validations.ErrorDocMissingRequiredField, fieldRow.Name));
                }
            }
            return errMsg;
        }

        static List<string> isValidForDelete(CDocDataSet doc)
        {
            // Deletion is allowed when the user can delete, can move the document to the recycle
            // bin, or the document is already Discarded; only then do the regular-operation checks
            // run.
            if (doc.Docs[0].CanDelete ||
                doc.Docs[0].CanMoveToRecycle ||
                doc.Docs[0].Status == (long)StatusEnum.Discarded)
                return Validator.IsValidForRegularOperations(doc);
            else
                return new List<string> { Messages.Validations.ErrorInsufficientPrivileges };
        }

        static List<string> isValidForPublish(CDocDataSet doc, bool checkParents)
        {
            // With checkParents, the first parent row whose ParentID is negative ends validation
            // with a single message and skips the privilege check; for example, parents 5 and -3
            // yield only the parent-not-published error.
            if (checkParents)
            {
                List<string> errMsg = new List<string>();
                for (int i = 0; i < doc.DocParents.Count; i++)
                {
                    if (doc.DocParents[i].ParentID < 0)
                    {
                        errMsg.Add(Messages.Validations.ErrorDocParentNotPublished);
                        return errMsg;
                    }
                }
            }

            // Past the parent check, publishing still needs CanPublish before the
            // regular-operation checks run.
            if (doc.Docs[0].CanPublish)
                return Validator.IsValidForRegularOperations(doc);
            else
                return new List<string> { Messages.Validations.ErrorInsufficientPrivileges };
        }

        static List<string> isValidForPublish(CDocDataSet doc)
        {
            return isValidForPublish(doc, true);
        }

        static List<string> isValidForUpdate(CDocDataSet doc)
        {
            // Any one of these five capabilities is enough to move on to the regular-operation
            // checks.
            if (doc.Docs[0].CanEdit ||
                doc.Docs[0].CanAddSub ||
                doc.Docs[0].CanAddViewers ||
                doc.Docs[0].CanAddActivity ||
                doc.Docs[0].CanAddAttachment)
                return Validator.IsValidForRegularOperations(doc);
            else
                return new List<string> { Messages.Validations.ErrorInsufficientPrivileges };
        }

        /// <summary>
        /// Runs the creator-field check and then, for an administrator-only user on a Task, the
        /// recipient-field check. Its messages therefore match IsRequiredCreatorFieldFull followed
        /// by IsRequiredResponseFieldFull with ignoreAdministratorStrict false.
        /// </summary>
        static List<string> _obsolete_isRequiredTemplateFieldFull(long userID, CDocDataSet doc, CTemplateDataset template)
        {
            List<string> errMsg = new List<string>();

            if (doc == null || template == null)
            {
                return errMsg;
            }

            string filter = "Required = True" + " AND " + String.Format("Usage IN ({0:D},{1:D})", (int)FieldUsageEnum.CREATOR_ONLY, (int)FieldUsageEnum.CREATOR_AND_RECIPIENTS);
            DataRow[] fieldRows = template.Fields.Select(filter);
            foreach (CTemplateDataset.FieldsRow fieldRow in fieldRows)
            {
                long fieldID = fieldRow.FieldID;
                FieldDataTypeEnum fieldDataType = (FieldDataTypeEnum)fieldRow.DataType;
                long docID = doc.Docs[0].DocID;
                CDocDataSet.CustomFieldsRow customFieldRow = doc.CustomFields.FindByDocIDFieldIDPrincipalID(docID, fieldID, (long)PrincipalIdEnum.NO_BODY);
                if (customFieldRow == null || isCustomFieldNotFilled(customFieldRow, fieldDataType))
                {
                    errMsg.Add(String.Format(Messages.Validations.ErrorDocMissingRequiredField, fieldRow.Name));
                }
            }

            CDocDataSet.RightsRow rsAdmin = doc.Rights.FindByPrincipalIDRight(userID, (int)DocRightsEnum.ADMINISTRATOR);
            CDocDataSet.RightsRow rsCreator = doc.Rights.FindByPrincipalIDRight(userID, (int)DocRightsEnum.RECIPIENT);
            bool isAdminOnly = (rsAdmin != null) && (rsCreator == null);

            if (isAdminOnly)
            {
                string filter2 = "Required = True" + " AND " + String.Format("Usage IN ({0:D},{1:D})", (int)FieldUsageEnum.RECIPIENTS_PUBLIC, (int)FieldUsageEnum.RECIPIENTS_PRIVATE);
                DataRow[] fieldRows2 = template.Fields.Select(filter2);
                foreach (CTemplateDataset.FieldsRow fieldRow in fieldRows2)
                {
                    if (doc.Docs[0].DocType == (int)DocTypeEnum.Task)
                    {
                        long fieldID = fieldRow.FieldID;
                        FieldDataTypeEnum fieldDataType = (FieldDataTypeEnum)fieldRow.DataType;
                        long docID = doc.Docs[0].DocID;
                        CDocDataSet.CustomFieldsRow customFieldRow = doc.CustomFields.FindByDocIDFieldIDPrincipalID(docID, fieldID, userID);
                        if (customFieldRow == null || isCustomFieldNotFilled(customFieldRow, fieldDataType))
                        {
                            errMsg.Add(String.Format(Messages.Validations.ErrorDocMissingRequiredField, fieldRow.Name));
                        }
                    }
                }
            }

            return errMsg;
        }

        /// <summary>
        /// Decides emptiness per data type and treats sentinel values as empty. BOOL is empty only
        /// when IntValue is null; LOOKUP also when IntValue is 0 or -1; FLOAT when null or
        /// float.MinValue; text-like types when null or an empty string. Data types not listed fall
        /// through and count as filled.
        /// </summary>
        static bool isCustomFieldNotFilled(CDocDataSet.CustomFieldsRow fieldRow, FieldDataTypeEnum fieldType)
        {
            bool isNotFilled = false;
            switch (fieldType)
            {
                case FieldDataTypeEnum.BOOL:
                    isNotFilled = fieldRow.IsIntValueNull();
                    break;
                case FieldDataTypeEnum.LOOKUP:
                    isNotFilled = fieldRow.IsIntValueNull();
                    if (!isNotFilled)
                        isNotFilled = (fieldRow.IntValue == 0 || fieldRow.IntValue == -1);
                    break;
                case FieldDataTypeEnum.DATE:
                    isNotFilled = fieldRow.IsDateValueNull();
                    // Only the year is compared, so any date falling in the same year as
                    // Entity.NULL_DATE counts as empty.
                    if (!isNotFilled)
                        isNotFilled = (fieldRow.DateValue.Year == Entity.NULL_DATE.Year); // do zaznamu zapisuje NULL DATE
                    break;
                case FieldDataTypeEnum.FLOAT:
                    isNotFilled = fieldRow.IsFloatValueNull() || fieldRow.FloatValue == float.MinValue;
                    break;
                case FieldDataTypeEnum.TEXT:
                case FieldDataTypeEnum.MULTILOOKUP:
                case FieldDataTypeEnum.USER:
                case FieldDataTypeEnum.SEARCH:
                    isNotFilled = (fieldRow.IsStringValueNull() || fieldRow.StringValue == "");
                    break;
            }
            return isNotFilled;
        }
    }
}
