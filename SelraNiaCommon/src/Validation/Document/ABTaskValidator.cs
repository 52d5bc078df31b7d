/*
 * Task actions are checked here. Each public method forwards to a private one, which tests one
 * rights flag on the first Docs row. If the flag is set, the private method returns the result of
 * Validator.IsValidForRegularOperations; if not, it returns a single insufficient-privileges
 * message. Close also appends the required response-field errors from ABDocumentValidator when a
 * template is given. GetTaskDetails and getDocParentIDs turn the dataset into a TaskDetails
 * object. Apart from the session account read in GetTaskDetails, each method reads only the
 * dataset passed in.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Dynamic;
using System.Xml.XPath;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.Types;
using SelraNia.Shared.Resources;
using Messages = SelraNia.Shared.Resources.Messages;
using SelraNia.Common.Entities;

namespace SelraNia.Common.Validation.Document
{
    /// <summary>
    /// Task actions check the matching rights flag on the first Docs row, then the
    /// regular-operation checks.
    /// </summary>
    public class ABTaskValidator : Validator
    {
        /// <summary>
        /// Applies only the regular-operation checks, with no rights flag tested.
        /// </summary>
        static List<string> isValidForCreate(CDocDataSet doc)
        {
            return Validator.IsValidForRegularOperations(doc);
        }

        /// <summary>
        /// The public create check always passes; the private create check is not called from it.
        /// </summary>
        public static List<string> IsValidForCreate(CDocDataSet doc)
        {
            // A new empty list is built on each call, so a caller may add to it without affecting
            // other calls.
            return new List<string>();
        }

        public static List<string> IsValidForFreeze(CDocDataSet doc)
        {
            return isValidForFreeze(doc);
        }

        public static List<string> IsValidForForward(CDocDataSet doc)
        {
            return isValidForForward(doc);
        }

        /// <summary>
        /// Takes the user and template, unlike the other task checks, because closing also checks
        /// that user's required response fields.
        /// </summary>
        public static List<string> IsValidForClose(long userID, CDocDataSet doc, CTemplateDataset template)
        {
            return isValidForClose(userID, doc, template);
        }

        public static List<string> IsValidForReopen(CDocDataSet doc)
        {
            return isValidForReopen(doc);
        }

        public static List<string> IsValidForReject(CDocDataSet doc)
        {
            return isValidForReject(doc);
        }

        public static List<string> IsValidForDuplicate(CDocDataSet doc)
        {
            return isValidForDuplicate(doc);
        }

        static List<string> isValidForForward(CDocDataSet doc)
        {
            // Reads the first Docs row, so an empty Docs table throws before any rights check.
            if (doc.Docs[0].CanForward)
            {
                // With the right present, only the regular-operation checks can block forwarding;
                // their empty list means forwarding is allowed.
                return Validator.IsValidForRegularOperations(doc);
            }
            else
                return new List<string> { Messages.Validations.ErrorInsufficientPrivileges };
        }

        static List<string> isValidForClose(long userID, CDocDataSet doc, CTemplateDataset template)
        {
            // Closing needs either the complete or the delete right.
            if (!doc.Docs[0].CanComplete && !doc.Docs[0].CanDelete)
                return new List<string> { Messages.Validations.ErrorInsufficientPrivileges };

            // The rights failure returns early, so regular-operation and field errors are gathered
            // only once a right is present.
            List<string> errMsg = Validator.IsValidForRegularOperations(doc);
            // With no template, required response fields are not checked at all.
            if (template != null)
            {
                // Passes false, so response fields are checked only for users who are
                // administrator only.
                List<string> lst = ABDocumentValidator.IsRequiredResponseFieldFull(userID, doc, template, false);  // kontrola povinnych udaju pri uzavreni tasku
                // Field errors follow the regular-operation errors. For example, one regular error
                // and two missing fields give three messages, with the regular one first.
                errMsg.AddRange(lst);
            }
            return errMsg;
        }

        static List<string> isValidForReopen(CDocDataSet doc)
        {
            // Reopen also covers undoing a rejection, so either right is accepted.
            if (doc.Docs[0].CanReopen || doc.Docs[0].CanUnreject)
                return Validator.IsValidForRegularOperations(doc);
            else
                return new List<string> { Messages.Validations.ErrorInsufficientPrivileges };
        }

        static List<string> isValidForReject(CDocDataSet doc)
        {
            // Only CanReject is accepted; unlike reopen, no second right is an alternative.
            if (doc.Docs[0].CanReject)
                return Validator.IsValidForRegularOperations(doc);
            else
                return new List<string> { Messages.Validations.ErrorInsufficientPrivileges };
        }

        static List<string> isValidForDuplicate(CDocDataSet doc)
        {
            // Duplicating tests no rights flag, so only the regular-operation checks can block it.
            return Validator.IsValidForRegularOperations(doc);
        }

        static List<string> isValidForFreeze(CDocDataSet doc)
        {
            // Unlike a decision freeze, a task freeze with the right still goes through the
            // regular-operation checks.
            if (doc.Docs[0].CanFreeze)
            {
                return Validator.IsValidForRegularOperations(doc);
            }
            else
            {
                return new List<string> { Messages.Validations.ErrorInsufficientPrivileges };
            }
        }

        /// <summary>
        /// Maps a DocsRow to TaskDetails, putting defaults in place of nulls.
        /// </summary>
        static TaskDetails GetTaskDetails(CDocDataSet doc)
        {
            // Null columns get these defaults: dates become Entity.NULL_DATE, the folder becomes
            // ROOT_FOLDER, the notify flags become true, and Priority becomes Normal. SaveAsDraft
            // is true when Status is null or New, so any other status gives false. CC recipients
            // come from VIEWER rights and To recipients from RECIPIENT rights.
            CDocDataSet.DocsRow row = Validator.GetCDocDataSetRow(doc);
            // From is 0 when the sender is unset or is the current session's account.
            TaskDetails taskDetails = new TaskDetails
            {
                CcRecipients = Validator.getPrivilegedUsers(doc, DocRightsEnum.VIEWER),
                DatePlannedComplete = row.IsDueDateNull() ? Entity.NULL_DATE : row.DueDate,
                DateStart = row.IsStartDateNull() ? Entity.NULL_DATE : row.StartDate,
                DelegatePrivacy = (DelegatePrivacyFlags)(row.IsDelegatePrivacyNull() ? (int)DelegatePrivacyFlags.NONE : row.DelegatePrivacy),
                DescriptionHtml = row.IsDescriptionHTMLNull() ? null : row.DescriptionHTML,
                DescriptionText = row.IsDescriptionTextNull() ? null : row.DescriptionText,
                DocParentIDs = getDocParentIDs(doc),
                Flags = Validator.GetDocFlags(row),
                FolderID = row.IsFolderIDNull() ? FolderConstants.ROOT_FOLDER : row.FolderID,
                From = row.IsFromUserNull() || row.FromUser == (CommonSessionInfo.GetThreadSession().AccountID) ? 0 : row.FromUser,
                HideFromAncestors = row.IsHideFromAncestorsNull() ? false : row.HideFromAncestors,
                HideFromParentRecipient = row.IsHideFromParentRecipientsNull() ? false : row.HideFromParentRecipients,
                MailOptionsKeys = (SendMailEnum)(row.IsSendMailOptionsNull() ? (int)SendMailEnum.EVERYONE : row.SendMailOptions),
                NotifyClosed = row.IsNotifyClosedNull() ? true : row.NotifyClosed,
                NotifyClosedByOtherRecipient = row.IsNotifyClosedByRecipientsNull() ? true : row.NotifyClosedByRecipients,
                NotifyModified = row.IsNotifyModifiedNull() ? true : row.NotifyModified,
                NotifyTypes = row.IsNotifyTypesNull() ? null : row.NotifyTypes,
                Priority = (PriorityEnum)(row.IsPriorityNull() ? (int)PriorityEnum.Normal : row.Priority),
                Reference = row.IsReferenceNull() ? null : row.Reference,
                SaveAsDraft = row.IsStatusNull() ? true : (row.Status == (long)StatusEnum.New),
                Subject = row.IsSubjectNull() ? null : row.Subject,
                TemplateID = row.IsCustomTemplateIDNull() ? 0 : row.CustomTemplateID,
                ToRecipients = Validator.getPrivilegedUsers(doc, DocRightsEnum.RECIPIENT),
            };

            return taskDetails;
        }

        /// <summary>
        /// Parent IDs are kept in DocParents row order.
        /// </summary>
        static long[] getDocParentIDs(CDocDataSet ds)
        {
            // The array is sized from Rows.Count, so each row gets one slot, and an empty
            // DocParents table gives an empty array rather than null.
            long[] docParentIDs = new long[ds.DocParents.Rows.Count];
            int i = 0;
            foreach (DataRow item in ds.DocParents.Rows)
            {
                // The cast throws InvalidCastException if a row in the table is not a
                // DocParentsRow.
                CDocDataSet.DocParentsRow docParrentRow = (CDocDataSet.DocParentsRow)item;
                // IDs are copied unchanged, so negative IDs of unsaved parents stay in the array.
                docParentIDs[i] = docParrentRow.ParentID;
                i++;
            }
            return docParentIDs;
        }
    }
}
