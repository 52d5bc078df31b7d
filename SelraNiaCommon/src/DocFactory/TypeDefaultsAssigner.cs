/*
 * Fills a document from its template once a type has been assigned. ApplyDefaults validates the
 * template against the document, fills in missing text, copies the owner permission flags, and
 * computes the due date. It then adds the template's attachments and its default recipients and
 * viewers. SetDefaultAttachments runs before SetDefaultUsers, and it requires the acting user to
 * be in the document's Users table already.
 */
using System;
using System.Data;

using SelraNia.Common.API;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.Types;
using SelraNia.Common.Entities;

namespace SelraNia.Common.DocFactory
{
    public class TypeDefaultsAssigner
    {
        #region Public Methods

        /// <summary>
        /// Validates first, so every later step can read Template[0] and PrimaryDoc without checks.
        /// Subject, descriptions and recipients change only when the document left them null or
        /// empty. The permission flags and the due date are always overwritten.
        /// </summary>
        public static void ApplyDefaults(long userID, CTemplateDataset type, CDocDataSet docToSet, IDocFactoryActions docFactoryActions)
        {
            ValidateInput(userID, type, docToSet);

            if (string.IsNullOrEmpty(docToSet.PrimaryDoc.Subject))
            {
                docToSet.PrimaryDoc.Subject = type.Template[0].DefaultSubject;
            }

            if (string.IsNullOrEmpty(docToSet.PrimaryDoc.DescriptionHTML))
            {
                docToSet.PrimaryDoc.DescriptionHTML = type.Template[0].DefaultDescription;
            }

            if (string.IsNullOrEmpty(docToSet.PrimaryDoc.DescriptionText))
            {
                docToSet.PrimaryDoc.DescriptionText = type.Template[0].DefaultDescription;
            }

            docToSet.PrimaryDoc.OwnerCanReject = type.Template[0].AllowReject;
            // OwnerCanClose comes from the skip-pending-approval flag, and the single
            // AllowModifyCCList flag controls both the owner and the CC users.
            docToSet.PrimaryDoc.OwnerCanClose = type.Template[0].AllowSkipPendingApproval;
            docToSet.PrimaryDoc.OwnerCanForward = type.Template[0].AllowForward;
            docToSet.PrimaryDoc.OwnerCanModifyCC = type.Template[0].AllowModifyCCList;
            docToSet.PrimaryDoc.CcCanModifyCc = type.Template[0].AllowModifyCCList;

            // The current due date is read from the first Docs row, not looked up through
            // PrimaryDoc.
            docToSet.PrimaryDoc.DueDate = GetDefaultDueDate(type.Template[0].HasDueDate, type.Template[0].DefaultDuration, docToSet.Docs[0].DueDate);

            if (string.IsNullOrEmpty(docToSet.PrimaryDoc.Recipients))
            {
                docToSet.PrimaryDoc.Recipients = type.Template[0].TaskTo;
            }

            // Attachments
            SetDefaultAttachments(userID, type, docToSet);

            SetDefaultUsers(userID, type, docToSet, docFactoryActions);
        }

        private static void SetDefaultUsers(long userID, CTemplateDataset type, CDocDataSet docToSet, IDocFactoryActions docFactoryActions)
        {
            // TaskTo principals get RECIPIENT rights and TaskCC principals get VIEWER rights, in
            // that order.
            SetDefaultUsers(userID, type, docToSet, docFactoryActions, type.Template.TaskToColumn, DocRightsEnum.RECIPIENT);
            SetDefaultUsers(userID, type, docToSet, docFactoryActions, type.Template.TaskCCColumn, DocRightsEnum.VIEWER);
        }

        private static void SetDefaultUsers(long userID, CTemplateDataset type, CDocDataSet docToSet, IDocFactoryActions docFactoryActions, DataColumn column, DocRightsEnum right)
        {
            // A null or blank column adds no users and no rights.
            if (type.Template[0].IsNull(column) || string.IsNullOrEmpty(type.Template[0][column].ToString()))
            {
                return;
            }

            // The column holds a comma-separated list of IDs; stray commas at either end are
            // trimmed, so ",5,12," becomes the filter "PrincipalID IN(5,12)". Only IDs that have a
            // current row in the template's Principals table are matched, so unknown IDs are
            // skipped without error.
            DataView dvPrincipals = new DataView(
                type.Principals,
                "PrincipalID IN(" + type.Template[0][column].ToString().Trim(new char[] { ',' }) + ")",
                "",
                DataViewRowState.CurrentRows);

            foreach (DataRowView principalRowView in dvPrincipals)
            {
                CTemplateDataset.PrincipalsRow principalRow = principalRowView.Row as CTemplateDataset.PrincipalsRow;
                // Users are added before rights, so each rights row refers to a principal that is
                // already in the document's Users table.
                DocFactoryHelper.AddUsersRow(principalRow.PrincipalID, principalRow.PrincipalName, principalRow.Email, docToSet);
                DocFactoryHelper.AddUserRightRow(principalRow.PrincipalID, docToSet, right);
            }
        }

        protected static void SetDefaultAttachments(long userID, CTemplateDataset type, CDocDataSet docToSet)
        {
            // Validates again on its own, because this protected method can be called without
            // going through ApplyDefaults.
            ValidateInput(userID, type, docToSet);

            CDocDataSet.UsersRow userRow = docToSet.Users.FindByPrincipalID(userID);

            // Every new attachment row links to this user's row, so the user must already be in
            // docToSet.Users.
            if (userRow == null)
            {
                throw new DocFactoryException(DocFactoryException.DocFactoryExceptionType.INVALID_USER);
            }

            foreach (CTemplateDataset.TemplateAttachmentsRow templateAttachmentRow in type.TemplateAttachments)
            {
                string notes = null;

                if (!templateAttachmentRow.IsNotesNull())
                {
                    notes = templateAttachmentRow.Notes;
                }

                CDocDataSet.AttachmentsRow attachmentRow = docToSet.Attachments.AddAttachmentsRow(
                    templateAttachmentRow.Name,               // Name            
                    templateAttachmentRow.AttachType,         // AttachType
                    notes,                                    // Notes
                    DateTime.Now,                             // AttachedOn
                    userRow,                                  // UsersRowByUser_Attachments
                    null,                                     // UsersRowByUser_Attachments_Delegate (Owner)
                    null,                                     // Image                
                    null,                                     // FileName
                    true,                                     // AttachInMail
                    true);                                    // AttachInDocument

                // The template's AttachID is set after the row is added, replacing the ID the new
                // row was given.
                attachmentRow.AttachID = templateAttachmentRow.AttachID;
            }

            // Commits the new attachment rows, so they end up Unchanged and not Added.
            docToSet.AcceptChanges();
        }

        #endregion

        #region Private Methods

        private static void ValidateInput(long userID, CTemplateDataset inputTemplate, CDocDataSet docToSet)
        {
            if (userID < 1)
            {
                throw new DocFactoryException(DocFactoryException.DocFactoryExceptionType.INVALID_USER);
            }

            if (docToSet == null)
            {
                throw new DocFactoryException(DocFactoryException.DocFactoryExceptionType.INVALID_DOCUMENT);
            }

            if (docToSet.Docs.Count == 0)
            {
                throw new DocFactoryException(DocFactoryException.DocFactoryExceptionType.INVALID_PRIMARY_DOC);
            }

            if (inputTemplate == null)
            {
                throw new DocFactoryException(DocFactoryException.DocFactoryExceptionType.INVALID_TEMPLATE);
            }

            if (inputTemplate.Template.Count == 0)
            {
                throw new DocFactoryException(DocFactoryException.DocFactoryExceptionType.INVALID_PRIMARY_TEMPLATE);
            }

            if (inputTemplate.Template[0].TemplateID < 1)
            {
                throw new DocFactoryException(DocFactoryException.DocFactoryExceptionType.INVALID_TEMPLATE_ID);
            }

            // A template can only be applied to documents of its own DocType, and a disabled
            // template is rejected even when every other check passes.
            if (inputTemplate.Template[0].DocType != docToSet.PrimaryDoc.DocType)
            {
                throw new DocFactoryException(DocFactoryException.DocFactoryExceptionType.TEMPLATE_DOC_TYPE_DIFFERENT_FROM_DOC_TYPE);
            }

            if (inputTemplate.Template[0].Disabled)
            {
                throw new DocFactoryException(DocFactoryException.DocFactoryExceptionType.USE_OF_DISABLED_TEMPLATE);
            }
        }

        /// <summary>
        /// If the template has no due date, the result is the null date.
        /// Otherwise the duration is added to the document's due date, or to
        /// today at noon when the document has no due date.
        /// </summary>
        /// <param name="defDuration">Duration of the template</param>
        /// <param name="docDueDate">Due date</param>
        /// <returns></returns>
        private static DateTime GetDefaultDueDate(bool templateHasDueDate, int defDuration, DateTime docDueDate)
        {
            // Template tab "Data Limite"
            if (defDuration < 0)
            {
                // This check runs before HasDueDate is tested, so a negative duration throws even
                // when the template has no due date.
                throw new DocFactoryException(DocFactoryException.DocFactoryExceptionType.INVALID_DURATION);
            }

            DateTime defDueDateValue = docDueDate;

            if (!templateHasDueDate)
            {
                defDueDateValue = Entity.NULL_DATE;
            }
            else
            {
                if (docDueDate.IsNullDate())
                {
                    // With no due date on the document, the count starts at today at 12:00; a
                    // duration of 3 gives noon three days from today.
                    defDueDateValue = (System.DateTime.Today.AddHours(12)).AddDays(defDuration);
                }
                else
                {
                    // An existing due date keeps its time of day; day 10 at 17:00 plus 3 gives day
                    // 13 at 17:00.
                    defDueDateValue = defDueDateValue.AddDays(defDuration);
                }
            }

            return defDueDateValue;
        }

        #endregion
    }
}
