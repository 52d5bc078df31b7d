using System;
using System.Collections.Generic;

using SelraNia.Common.ClientDataSets;
using SelraNia.Common.API;
using SelraNia.Common.Types;
using SelraNia.Common.Entities;

namespace SelraNia.Common.DocFactory
{
    /// <summary>
    /// Duplicates Document to a new one.
    /// </summary>
    public class DuplicateDocFactory : BaseDocFactory
    {
        /// <summary>
        /// Date and time to use at the DuplicateDocument Method. If there's no value,
        /// the getter method will return the current VM datetime.
        /// </summary>
        private Nullable<DateTime> m_now = null;
        /// <summary>
        /// Returns the value set through the setter when there is one, otherwise DateTime.Now read
        /// at each access, so one duplication can see several different times unless a value is set
        /// first.
        /// </summary>
        protected Nullable<DateTime> Now
        {
            get
            {
                return ((m_now == null) ? DateTime.Now : m_now);
            }
            set
            {
                m_now = value;
            }
        }

        /// <summary>
        /// If true, all rights records that are not the creator will be deleted from the 
        /// PrimaryDoc.
        /// </summary>
        private bool m_forceOwnership = false;

        public CDocDataSet Duplicate(long userID, CDocDataSet dsDoc, bool copyAttachments, bool copySubDocs, bool carrySubDocs)
        {
            return this.Duplicate(userID, dsDoc, copyAttachments, copySubDocs, carrySubDocs, false, false);
        }

        /// <summary>
        /// Validates the source, runs the duplication and then restores the source folder. The
        /// result has its changes accepted and constraints enforced again, so a constraint that the
        /// copy breaks throws here rather than later.
        /// </summary>
        public CDocDataSet Duplicate(long userID, CDocDataSet dsDoc, bool copyAttachments, bool copySubDocs, bool carrySubDocs, bool forceOwnership, bool isSubItem)
        {
            CDocDataSet dsDuplicateDoc = null;

            if (dsDoc == null || dsDoc.Docs.Count == 0)
            {
                throw new DocFactoryException(DocFactoryException.DocFactoryExceptionType.INVALID_PRIMARY_DOC);
            }

            // This is stored in a field that later steps read, so one instance should not run two
            // duplications at once.
            m_forceOwnership = forceOwnership;

            dsDuplicateDoc = DuplicateDocument(userID, dsDoc, copyAttachments, copySubDocs, carrySubDocs, isSubItem);

            //set the original folderid
            dsDuplicateDoc.PrimaryDoc.FolderID = dsDoc.PrimaryDoc.FolderID;

            // The copy must be accepted before constraints are switched back on, so the edited
            // rows count as the current data.
            dsDuplicateDoc.AcceptChanges();
            dsDuplicateDoc.EnforceConstraints = true;

            return dsDuplicateDoc;
        }

        /// <summary>
        /// Applies the template and all its associated data to the primary CDoc.
        /// Also handles the items common to all document types, like setting the
        /// modifyOn and other dates with respect to the passed in parameter, setting
        /// the "type" of the document, which is denormalized in status and setting
        /// the rights.
        /// </summary>
        /// <param name="userID"></param>
        /// <param name="dsDoc"></param>
        /// <param name="template"></param>
        /// <param name="docType"></param>
        /// <returns></returns>
        protected override CDocDataSet.DocsRow SetDocRow(long userID, CDocDataSet dsDoc, CTemplateDataset template, DocTypeEnum docType)
        {
            // Checks run before the base call, so a bad argument never reaches the base class. The
            // user ID must be 1 or more.
            if (dsDoc == null)
            {
                throw new DocFactoryException(DocFactoryException.DocFactoryExceptionType.INVALID_DOCUMENT);
            }

            if (dsDoc.Docs.Count == 0)
            {
                throw new DocFactoryException(DocFactoryException.DocFactoryExceptionType.INVALID_PRIMARY_DOC);
            }

            if (userID < 1)
            {
                throw new DocFactoryException(DocFactoryException.DocFactoryExceptionType.INVALID_USER);
            }

            base.SetDocRow(userID, dsDoc, template, docType);

            CDocDataSet.DocsRow drDoc = dsDoc.PrimaryDoc;

            // Ownership moves to the user when the caller forces it or when the user did not
            // create the source. Otherwise the creator fields are kept, but MinutedBy and
            // ModifiedBy below always change.
            if (m_forceOwnership || drDoc.CreatedBy != userID)
            {
                drDoc.CreatedBy = userID;
                drDoc.CreateByDelegate = userID;
                drDoc.FromUser = userID;
            }

            drDoc.MinutedBy = userID;
            drDoc.ModifiedBy = userID;

            return drDoc;
        }

        /// <summary>
        /// Returns a CDocDataSet that is the result of the duplication of the 
        /// received CDocDataSet
        /// </summary>
        /// <param name="dsDoc">The CDocDataSet to duplicate</param>
        /// <param name="copyAttachments">Indicates if the attachments are to be copied</param>
        /// <returns>CDocDataSet duplicated</returns>
        protected CDocDataSet DuplicateDocument(long userID, CDocDataSet dsDoc, bool copyAttachments, bool copySubDocs, bool carrySubDocs, bool isSubItem)
        {
            // Everything works on a full copy, with constraints off while rows are changed. The
            // source set is only read, for its dates, template ID, doc type and first doc ID.
            CDocDataSet dsCopyDoc = dsDoc.Copy() as CDocDataSet;
            dsCopyDoc.EnforceConstraints = false;

            //reset the dates
            SetDates(dsDoc, dsCopyDoc);

            // Preencher anos de lembrete com o ano corrente
            SetReminders(userID, dsCopyDoc.PrimaryDoc);
            
            //check if userID is already on the users table, if not add the user
            DocFactoryHelper.AddUsersRow(userID, dsCopyDoc, base.DocFactoryActionsInterface);

            //change the fromUser and documentID for the duplicated document
            if (!isSubItem)
            {
                // A sub item keeps its FromUser. DuplicateRightsTable reads it to decide which
                // author right to keep, so this must happen before that call.
                dsCopyDoc.PrimaryDoc.FromUser = userID;
            }
            
            //set the column Rights
            DuplicateRightsTable(userID, dsCopyDoc, isSubItem);

            // The new ID must be set before TypeAssigner runs, because it moves custom fields from
            // the source doc ID to this one.
            dsCopyDoc.PrimaryDoc.DocID = BaseDocFactory.GenerateDocID(dsCopyDoc.Docs);

            // Applying Template:
            CTemplateDataset template = null;
            // A template ID of 0 or less means no template. Then the type step below is skipped,
            // and SetDocRow gets null.
            if (dsDoc.PrimaryDoc.CustomTemplateID > 0)
            {
                template = base.DocFactoryActionsInterface.GetTemplate(userID, dsDoc.PrimaryDoc.CustomTemplateID);
            }
            // The doc type comes from the source, because SetDates and the earlier steps never
            // change it.
            SetDocRow(userID, dsCopyDoc, template, (DocTypeEnum)dsDoc.PrimaryDoc.DocType);

            //set the mark recipient stutus
            SetRecipientsRowStatus(userID, dsCopyDoc);

            //Handle Activities
            DeleteActivities(dsCopyDoc);

            //Handle Attachments
            HandleAttachments(userID, dsCopyDoc, copyAttachments);

            //Handle SubDocs
            if (!copySubDocs)
            {
                // Only non primary docs are removed, so the primary doc always survives.
                DeleteSubDocs(dsCopyDoc);
            }

            //Handle Docs_Parent
            DeleteDocParents(dsCopyDoc);

            // Apply Type
            if (template != null)
            {
                // Uses the overload that moves the existing custom fields rather than creating
                // them from the template.
                TypeAssigner.AssignType(userID, dsCopyDoc, dsDoc, template, base.DocFactoryActionsInterface);
            }

            dsCopyDoc.AcceptChanges();
            return dsCopyDoc;
        }

        /// <summary>
        /// Duplicates, on the JS or C#, the Rights table, that stores the document rights
        /// of the users on a document.
        /// </summary>
        /// <param name="userID"></param>
        /// <param name="dsCopyDoc"></param>
        /// <returns></returns>
        protected CDocDataSet.RightsRow DuplicateRightsTable(long userID, CDocDataSet dsCopy, bool isSubItem)
        {
            // Removes every author right held by someone other than the user. For a sub item, the
            // author right of FromUser is also kept. If the user then has no author right, an
            // administrator right is added, so the copy always has a right for the user.
            if (userID < 1)
            {
                throw new DocFactoryException(DocFactoryException.DocFactoryExceptionType.INVALID_USER);
            }

            if (dsCopy == null)
            {
                throw new DocFactoryException(DocFactoryException.DocFactoryExceptionType.INVALID_DOCUMENT);
            }

            if (dsCopy.Docs.Count == 0)
            {
                throw new DocFactoryException(DocFactoryException.DocFactoryExceptionType.INVALID_PRIMARY_DOC);
            }

            List<CDocDataSet.RightsRow> rowsForDeletion = new List<CDocDataSet.RightsRow>();
            // Rows to delete are first collected and then deleted in a second pass, so the table
            // is never changed while this loop walks it.
            for (int iCount = 0; iCount < dsCopy.Rights.Rows.Count; iCount++)
            {
                CDocDataSet.RightsRow drRight = dsCopy.Rights[iCount];

                if (drRight.RowState != System.Data.DataRowState.Deleted
                    && drRight.Right == (int)DocRightsEnum.ADMINISTRATOR
                    && drRight.PrincipalID != userID)
                {
                    if (!isSubItem || drRight.PrincipalID != dsCopy.PrimaryDoc.FromUser)
                    {
                        rowsForDeletion.Add(drRight);
                    }
                }
            }

            DeleteRightsRows(dsCopy, rowsForDeletion);

            // Assert if user has Rights
            CDocDataSet.RightsRow drUserRight = dsCopy.Rights.FindByPrincipalIDRight(userID, (int)DocRightsEnum.ADMINISTRATOR);
            // If not, set user has Administrator on the CDoc
            if (drUserRight == null)
            {
                DocFactoryHelper.AddUsersRow(userID, dsCopy, base.DocFactoryActionsInterface);
                drUserRight = DocFactoryHelper.AddUserRightRow(userID, dsCopy, DocRightsEnum.ADMINISTRATOR);
            }

            return drUserRight;
        }

        /// <summary>
        /// Sets the created dated and time, the modified and other dates
        /// considering the date and time from the Now property.
        /// </summary>
        /// <param name="dsSourceDoc"></param>
        /// <param name="dsDest"></param>
        /// <returns></returns>
        protected CDocDataSet.DocsRow SetDates(CDocDataSet dsSourceDoc, CDocDataSet dsCopy)
        {
            if (dsSourceDoc == null || dsCopy == null)
            {
                throw new DocFactoryException(DocFactoryException.DocFactoryExceptionType.INVALID_DOCUMENT);
            }

            // Now is read once, so every date stamped below gets the same instant.
            DateTime dtNow = Now.Value;
            TimeSpan tsDurationPeriod;
            // The source span is kept. Example: start on day 1 at 09:00 and due on day 4 at 17:00
            // gives 3 days, or 3 days and 8 hours when time is used, and the copy becomes due that
            // long after now. If either of the two dates is not set, the span is zero.
            if ((!dsSourceDoc.PrimaryDoc.IsDueDateNull() && !dsSourceDoc.PrimaryDoc.DueDate.IsNullDate())
                && (!dsSourceDoc.PrimaryDoc.IsStartDateNull() && !dsSourceDoc.PrimaryDoc.StartDate.IsNullDate()))
            {
                if (!SelraNia.Common.DocPreview.CDocPreview.useDateTime)
                {
                    tsDurationPeriod = (dsSourceDoc.PrimaryDoc.DueDate.Date - dsSourceDoc.PrimaryDoc.StartDate.Date);
                }
                else
                {
                    tsDurationPeriod = (dsSourceDoc.PrimaryDoc.DueDate - dsSourceDoc.PrimaryDoc.StartDate);
                }
            }
            else
            {
                tsDurationPeriod = new TimeSpan(0);
            }

            dsCopy.PrimaryDoc.CreatedOn = dtNow;
            // The start date is always reset to now, so only the span between the dates carries
            // over to the copy.
            dsCopy.PrimaryDoc.ModifiedOn = dsCopy.PrimaryDoc.StartDate = dsCopy.PrimaryDoc.StatusDate = dtNow;

            if (!dsSourceDoc.PrimaryDoc.IsDueDateNull() && !dsSourceDoc.PrimaryDoc.DueDate.IsNullDate())
            {
                dsCopy.PrimaryDoc.DueDate = (dtNow + tsDurationPeriod);
            }

            if (!dsSourceDoc.PrimaryDoc.IsDecidedOnNull())
            {
                // DecidedOn is moved by the span from the source value, not set from now.
                dsCopy.PrimaryDoc.DecidedOn = (dsSourceDoc.PrimaryDoc.DecidedOn + tsDurationPeriod);
            }

            return dsCopy.PrimaryDoc;
        }

        /// <summary>
        /// Handles row state of the rows from the Rights table.
        /// </summary>
        /// <param name="userID"></param>
        /// <param name="dsDoc"></param>
        protected void SetRecipientsRowStatus(long userID, CDocDataSet dsCopyDoc)
        {
            if (dsCopyDoc == null)
            {
                throw new DocFactoryException(DocFactoryException.DocFactoryExceptionType.INVALID_DOCUMENT);
            }

            if (dsCopyDoc.Docs.Count == 0)
            {
                throw new DocFactoryException(DocFactoryException.DocFactoryExceptionType.INVALID_PRIMARY_DOC);
            }

            if (userID < 1)
            {
                throw new DocFactoryException(DocFactoryException.DocFactoryExceptionType.INVALID_USER);
            }

            int userStatus = -1;

            // Only tasks and notes have a status. For any other type, every other user's rights
            // row gets -1.
            switch (dsCopyDoc.PrimaryDoc.DocType)
            {
                case (int)DocTypeEnum.Task:
                    userStatus = (int)StatusEnum.Active;
                    break;
                case (int)DocTypeEnum.Decision:
                    userStatus = (int)StatusEnum.Read;
                    break;
            }

            // Mark All Recipients (except current user) as active / unread.
            foreach (CDocDataSet.RightsRow drRight in dsCopyDoc.Rights)
            {
                if (drRight.RowState != System.Data.DataRowState.Deleted && drRight.PrincipalID != userID)
                {
                    drRight.UserStatus = userStatus;
                }
            }

            // Accepting here means later deletions in this set start from a state with no pending
            // changes.
            dsCopyDoc.AcceptChanges();
        }

        /// <summary>
        /// Deletes all the rows in the Activities table.
        /// </summary>
        /// <param name="dsCopyDoc"></param>
        protected void DeleteActivities(CDocDataSet dsCopyDoc)
        {
            if (dsCopyDoc == null)
            {
                throw new DocFactoryException(DocFactoryException.DocFactoryExceptionType.INVALID_DOCUMENT);
            }

            if (dsCopyDoc.Activities == null)
            {
                throw new DocFactoryException(DocFactoryException.DocFactoryExceptionType.INVALID_DOCUMENT);
            }

            dsCopyDoc.Activities.Clear();
            dsCopyDoc.AcceptChanges();
        }

        /// <summary>
        /// Deletes the rows from the Attachments table
        /// if copyAttachments is set to false.
        /// </summary>
        /// <param name="dsCopyDoc"></param>
        /// <param name="copyAttachments"></param>
        protected void HandleAttachments(long userID, CDocDataSet dsCopyDoc, bool copyAttachments)
        {
            if (userID < 1)
            {
                throw new DocFactoryException(DocFactoryException.DocFactoryExceptionType.INVALID_USER);
            }

            if (dsCopyDoc == null)
            {
                throw new DocFactoryException(DocFactoryException.DocFactoryExceptionType.INVALID_DOCUMENT);
            }

            if (dsCopyDoc.Attachments == null)
            {
                throw new DocFactoryException(DocFactoryException.DocFactoryExceptionType.INVALID_DOCUMENT);
            }
     
            // When attachments are kept, the copying user becomes the one who attached them. Rows
            // already deleted are skipped.
            if (!copyAttachments)
            {
                dsCopyDoc.Attachments.Clear();
            }
            else
            {
                foreach (CDocDataSet.AttachmentsRow attachmentsRow in dsCopyDoc.Attachments)
                {
                    if (attachmentsRow.RowState != System.Data.DataRowState.Deleted)
                    {
                        attachmentsRow.AttachedBy = userID;
                        attachmentsRow.AttachedByDelegate = userID;
                    }
                }
            }
            dsCopyDoc.AcceptChanges();
        }

        /// <summary>
        /// Deletes sub docs
        /// </summary>
        /// <param name="dsCopyDoc"></param>
        protected void DeleteSubDocs(CDocDataSet dsCopyDoc)
        {
            if (dsCopyDoc == null)
            {
                throw new DocFactoryException(DocFactoryException.DocFactoryExceptionType.INVALID_DOCUMENT);
            }

            if (dsCopyDoc.Docs == null)
            {
                throw new DocFactoryException(DocFactoryException.DocFactoryExceptionType.INVALID_DOCUMENT);
            }

            // Iternary Tasks and SubTasks
            for (int i = 0; i < dsCopyDoc.Docs.Rows.Count; i++)
            {
                if (dsCopyDoc.Docs.Rows[i].RowState !=
                        System.Data.DataRowState.Deleted
                    && !((CDocDataSet.DocsRow)dsCopyDoc.Docs.Rows[i]).IsPrimary)
                {
                    dsCopyDoc.Docs.Rows[i].Delete();
                }
            }

            dsCopyDoc.AcceptChanges();
        }

        /// <summary>
        /// Deletes the rows in the Docs_Parent table
        /// </summary>
        /// <param name="dsCopyDoc"></param>
        protected void DeleteDocParents(CDocDataSet dsCopyDoc)
        {
            if (dsCopyDoc == null)
            {
                throw new DocFactoryException(DocFactoryException.DocFactoryExceptionType.INVALID_DOCUMENT);
            }

            if (dsCopyDoc.DocParents == null)
            {
                throw new DocFactoryException(DocFactoryException.DocFactoryExceptionType.INVALID_DOCUMENT);
            }

            dsCopyDoc.DocParents.Clear();
            dsCopyDoc.AcceptChanges();
        }

        /// <summary>
        /// Rows that are already deleted are skipped, so a list with duplicates or rows deleted
        /// earlier does not throw.
        /// </summary>
        protected void DeleteRightsRows(CDocDataSet dsCopyDoc, List<CDocDataSet.RightsRow> rowsForDeletion)
        {
            if (dsCopyDoc == null)
            {
                throw new DocFactoryException(DocFactoryException.DocFactoryExceptionType.INVALID_DOCUMENT);
            }

            if (rowsForDeletion == null)
            {
                throw new DocFactoryException(DocFactoryException.DocFactoryExceptionType.INVALID_ROWS_FOR_DELETION);
            }

            foreach (CDocDataSet.RightsRow drRight in rowsForDeletion)
            {
                if (drRight.RowState != System.Data.DataRowState.Deleted)
                {
                    drRight.Delete();
                }
            }

            dsCopyDoc.AcceptChanges();
        }
    }
}
