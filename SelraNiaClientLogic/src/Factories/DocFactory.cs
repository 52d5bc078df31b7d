/*
 * Builds and reshapes client-side document datasets (CDocDataSet) for three item kinds: Task,
 * Meeting and Decision. Duplicate copies an existing item through duplicateDocument, which resets
 * dates, ownership, rights, permission flags and IDs, and strips content according to the flags;
 * IItemDuplicateEvents exit-point modules then run on the copy. Every CreateDraft overload ends in
 * the six-argument CreateDraft. That method first calls createDraftDoc for a bare owned draft,
 * then layers on type-specific status and template recipients, template defaults, reminders,
 * attachments, prefilled custom values and the parent link, and finally runs IEntityEvents exit
 * points for the Create event. GetFlatDocView and GetUserStatusTable turn a document into display
 * DataTables. User names, e-mails, reminder defaults and cached templates all come from
 * ClientProxy.Instance, and the one shared instance is created by the static constructor.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Text;

using SelraNia.Client.Common.ExitPoints;
using SelraNia.Client.Common.Interfaces;
using SelraNia.Client.Common.Resolve;
using SelraNia.Client.Common.Utils;
using SelraNia.Client.Logic.ExceptionManagement;
using SelraNia.Client.Logic.Helpers;
using SelraNia.Client.Logic.Resolve;
using SelraNia.Client.Process.Proxy;
using SelraNia.Common.API;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.Config;
using SelraNia.Common.DataSets;
using SelraNia.Common.Entities;
using SelraNia.Common.ExitPoints;
using SelraNia.Common.Helpers;
using SelraNia.Common.Logging;
using SelraNia.Common.Types;
using SelraNia.Common.Utilities;
using SelraNia.Shared.Resources;
using SelraNia.Shared.Resources.Messages;




namespace SelraNia.Client.Logic.Factories
{
    /// <summary>
    /// Summary description for DocFactory.
    /// </summary>
    public class DocFactory : IDocFactory
    {

        /// <summary>
        /// The single shared instance; it is hidden from debugger variable windows and assigned
        /// only once, by the static constructor.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static readonly DocFactory s_Instance;
        private const string DEFAULT_SELRANIA_FOLDER_ = "SelraNia";

        /// <summary>
        /// A static constructor runs once, before the type is first used, so Instance never returns
        /// null to callers.
        /// </summary>
        static DocFactory()
        {
            s_Instance = new DocFactory();
        }

        /// <summary>
        /// Empty constructor.
        /// </summary>
        protected DocFactory()
        {
        }

        /// <summary>
        /// Singleton instance of "this" type.
        /// </summary>
        public static DocFactory Instance
        {
            // The getter is marked non-user code so debuggers step over it.
            [DebuggerNonUserCode]
            get { return s_Instance; }
        }

        #region IDocFactory

        /// <summary>
        /// Duplicates an existing document and replaces it with the current user
        /// Doesn't send an alert mail
        /// Doesn't link the duplicate to the source
        /// </summary>
        /// <param name="userID">User id</param>
        /// <param name="dsDoc">The dataset to be dueplicated</param>
        /// <param name="copyAttachments">A Bool val determines if copy the attachments</param>
        /// <param name="copySubDocs">A Bool val determines if copy sub documents</param>
        /// <param name="carrySubDocs">A Bool val determines if document links the sub items</param>
        /// <param name="evaluateDynamicFields">A Bool val determines if evaluate dynamic fields</param>
        /// <returns>CDocDataSet</returns>
        public CDocDataSet Duplicate(long userID, CDocDataSet dsDoc,
            bool copyAttachments, bool copySubDocs, bool carrySubDocs, bool evaluateDynamicFields)
        {
            // Uses forceOwnership = false and isSubItem = false, so the requesting user becomes
            // FromUser and the administrator rights are rewritten as for a top-level item.
            return Duplicate(userID, dsDoc, copyAttachments, copySubDocs, carrySubDocs, evaluateDynamicFields, false, false);
        }

        /// <summary>
        /// Duplicates an existing document and replaces it with the current user
        /// Doesn't send an alert mail
        /// Doesn't link the duplicate to the source
        /// </summary>
        /// <param name="userID">User id</param>
        /// <param name="dsDoc">The dataset to be dueplicated</param>
        /// <param name="copyAttachments">A Bool val determines if copy the attachments</param>
        /// <param name="copySubDocs">A Bool val determines if copy sub documents</param>
        /// <param name="carrySubDocs">A Bool val determines if document links the sub items</param>
        /// <param name="evaluateDynamicFields">A Bool val determines if evaluate dynamic fields</param>
        /// <param name="forceOwnership">A Bool val determines if force the user to own the documents</param>
        /// <param name="isSubItem">A Bool val determines if the duplicated doc is a sub item</param>
        /// <returns>CDocDataSet</returns>
        public CDocDataSet Duplicate(long userID, CDocDataSet dsDoc,
            bool copyAttachments, bool copySubDocs, bool carrySubDocs, bool evaluateDynamicFields, bool forceOwnership, bool isSubItem)
        {
            // Stays null when there is nothing to copy, so callers get null back for a null
            // dataset or one with no Docs rows.
            CDocDataSet dsDuplicate = null;

            // Both parts of the check are needed: duplicateDocument and the status switch index
            // Docs[0] without further checks.
            if (dsDoc != null && dsDoc.Docs.Rows.Count > 0)
            {
                // Duplicate dataset
                dsDuplicate = duplicateDocument(userID, dsDoc, copyAttachments, copySubDocs, carrySubDocs, evaluateDynamicFields, forceOwnership, isSubItem);
                // The copy keeps the source's folder ID. The folder name, by contrast, was
                // replaced inside duplicateDocument from the host folder selection.
                dsDuplicate.Docs[0].FolderID = dsDoc.PrimaryDoc.FolderID;

                #region Set Status

                // The status is reset by type: Task to Draft, Decision to Pending, Meeting to
                // Open. Any other type keeps the status copied from the source.
                switch (dsDoc.Docs[0].DocType)
                {
                    case (int)DocTypeEnum.Task:
                        dsDuplicate.Docs[0].Status = (int)StatusEnum.Draft;
                        break;
                    case (int)DocTypeEnum.Decision:
                        dsDuplicate.Docs[0].Status = (int)StatusEnum.Pending;
                        break;
                    case (int)DocTypeEnum.Meeting:
                        dsDuplicate.Docs[0].Status = (int)StatusEnum.Open;
                        break;
                }

                // Accepting here makes the reset copy the baseline. A later RejectChanges in the
                // loop then undoes only what an extension changed, not the duplication itself.
                dsDuplicate.AcceptChanges();
                #endregion

                #region Process exit point

                // One stopwatch times the whole loop over all modules. It does not time each
                // module separately.
                Stopwatch watch = new Stopwatch();
                // Only modules that implement IItemDuplicateEvents are loaded. With none, the loop
                // is skipped and only the timing trace and final AcceptChanges happen.
                IList<IExitPointModule<IItemDuplicateEvents>>
                    dupExtensions = ExitPointsManager.Instance.LoadModules<IItemDuplicateEvents>();

                watch.Start();

                foreach (IExitPointModule<IItemDuplicateEvents> extension in dupExtensions)
                {
                    IExitPointResult<DataSet> result;

                    try
                    {
                        // The source is passed by value and the duplicate by ref, so a module may
                        // swap in a different dataset object. The code after the loop works on
                        // whatever object it leaves.
                        result = extension.Instance.OnDuplicateItem(dsDoc, ref dsDuplicate);
                    }
                    catch (Exception exp)
                    {
                        // A throwing module is logged and skipped. Its half-made edits are neither
                        // accepted nor rejected here; they stay pending until the next module's
                        // outcome or the final AcceptChanges.
                        ExitPointsAssistant.HadleExitPointError(extension, exp);

                        // The loop continues, so one faulty module does not stop the modules after
                        // it.
                        continue;
                    }

                    // The result is traced before it is acted on, including a null result.
                    ExitPointsAssistant.TraceExitPointResult(extension, result);

                    // This exit point can return null result, so escape if.
                    if (result != null && result.Status == ExitPointStatus.Canceled)
                    {
                        // Canceled reverts the duplicate to its last accepted state. The duplicate
                        // is still returned afterwards; the operation is not aborted.
                        dsDuplicate.RejectChanges();
                    }

                    // Modified and Accepted are both kept by committing, which also moves the
                    // rollback point forward for the next module.
                    if (result != null && result.Status == ExitPointStatus.Modified)
                    {
                        dsDuplicate.AcceptChanges();
                    }

                    if (result != null && result.Status == ExitPointStatus.Accepted)
                    {
                        dsDuplicate.AcceptChanges();
                    }

                    // A null result is treated like Canceled: the module's edits are rolled back.
                    if (result == null)
                    {
                        dsDuplicate.RejectChanges();
                    }
                }

                // The timing is traced once for all loaded modules together.
                watch.Stop();
                ExitPointsAssistant.TraceExitPointTiming(dupExtensions, watch.ElapsedMilliseconds);
                // Commits whatever is still pending, including edits left by a module that threw,
                // so the caller gets a dataset with no pending changes.
                dsDuplicate.AcceptChanges();

                #endregion
            }
            // This is the duplicate after all exit points have run, or null for empty input.
            return dsDuplicate;
        }

        #endregion

        /// <summary>
        /// Duplicate the source doc dataset
        /// </summary>
        /// <param name="userID"></param>
        /// <param name="dsSourceDoc"></param>
        /// <param name="copyAttachments"></param>
        /// <param name="copysubDocs"></param>
        /// <param name="carrySubDocsForward"></param>
        /// <param name="evaluateDynamicFields"></param>
        /// <param name="forceOwnership"></param>
        /// <param name="isSubItem"></param>
        /// <returns></returns>
        private CDocDataSet duplicateDocument(long userID, CDocDataSet dsSourceDoc, bool copyAttachments, bool copysubDocs, bool carrySubDocsForward,
                        bool evaluateDynamicFields, bool forceOwnership, bool isSubItem)
        {
            //duplicate the source doc dataset
            CDocDataSet duplicateSet = dsSourceDoc.Copy() as CDocDataSet;
            // Constraints are switched off while rows are re-keyed, reassigned and deleted. They
            // are switched back on only at the end, once the set is consistent again.
            duplicateSet.EnforceConstraints = false;
            // The timestamp is taken once, so CreatedOn, ModifiedOn, StatusDate, StartDate and the
            // due-date base all share the same instant.
            DateTime now = DateTime.Now;

            #region Handle Dates

            // Handle due date explicitly, because the date parts must be copied but the original times must not.
            TimeSpan dueDateSpan;

            // A span is kept only when both the source due date and the start date are real dates,
            // meaning neither null nor the entity null date.
            if (
                !dsSourceDoc.Docs[0].IsDueDateNull() &&
                !Entity.IsNullDate(dsSourceDoc.Docs[0].DueDate) &&
                !dsSourceDoc.Docs[0].IsStartDateNull() &&
                !Entity.IsNullDate(dsSourceDoc.Docs[0].StartDate)
                )
            {
                // Only calendar days count. For example, a start of day 3 at 14:00 and a due date
                // of day 5 at 09:00 give exactly 2 days.
                dueDateSpan = dsSourceDoc.Docs[0].DueDate.Date - dsSourceDoc.Docs[0].StartDate.Date;
            }
            else
            {
                // Any missing date gives a zero span, so a copied due date then lands on the
                // duplication instant itself.
                dueDateSpan = now - now;
            }

            #endregion Handle Dates

            // Copy as new document
            duplicateSet.Docs[0].ModifiedOn = duplicateSet.Docs[0].StatusDate = duplicateSet.Docs[0].CreatedOn = now;
            // The duplicate starts now and its end is open, so nothing from the source's timeline
            // carries over.
            duplicateSet.Docs[0].StartDate = now;
            duplicateSet.Docs[0].EndDate = DateTime.MaxValue;
            // This needs only a source due date, not a start date. With no start date the zero
            // span applies and the due date becomes now.
            if (
                !dsSourceDoc.Docs[0].IsDueDateNull() &&
                !Entity.IsNullDate(dsSourceDoc.Docs[0].DueDate))
            {
                // With the 2-day example, a duplicate made on day 10 at 11:00 is due on day 12 at
                // 11:00. The time of day comes from the duplication time, not from the source.
                duplicateSet.Docs[0].DueDate = now + dueDateSpan;
            }
            // The copy has not been published, so the published date is cleared.
            duplicateSet.Docs[0].SetPublishedDateNull();

            // Reminders are rebuilt only when the duplicate ended up with a real due date.
            if (!duplicateSet.PrimaryDoc.IsDueDateNull())
            {
                // This rejects both MinValue itself and any date in year 1, not just the exact
                // minimum.
                if (!duplicateSet.PrimaryDoc.DueDate.Equals(DateTime.MinValue) &&
                    duplicateSet.PrimaryDoc.DueDate.Year != DateTime.MinValue.Year)
                {
                    // Asks the server for this user's default recipient reminder, relative to the
                    // new due date.
                    DateTime reminder = ClientProxy.Instance.DelegateAgentAPI.GetDefaultReminderDate(userID,
                                                                       duplicateSet.Docs[0].DueDate,
                                                                       DefaultReminderType.ReminderRecipientHours);
                    // MinValue means there is no default, so the copied reminder is cleared rather
                    // than left pointing at the source's schedule.
                    if (reminder.Equals(DateTime.MinValue))
                    {
                        duplicateSet.Docs[0].SetUserReminderNull();
                    }
                    else
                    {
                        duplicateSet.Docs[0].UserReminder = reminder;
                    }

                    // The same lookup is repeated for the initiator-side reminder, with its own
                    // reminder type.
                    reminder = ClientProxy.Instance.DelegateAgentAPI.GetDefaultReminderDate(userID,
                                                                 duplicateSet.Docs[0].DueDate,
                                                                 DefaultReminderType.ReminderSelfTasksFromMeHours);
                    if (reminder.Equals(DateTime.MinValue))
                    {
                        duplicateSet.Docs[0].SetInitiatorReminderNull();
                    }
                    else
                    {
                        duplicateSet.Docs[0].InitiatorReminder = reminder;
                    }
                }
            }

            // The ownership must be the following:
            // The user requesting the duplicate, should become owner of the doc //

            // Find out whether a user row already exists with current-user-id,
            // If yes, use the last user row with this id as the users row.
            // If no users row exists, create a new one.
            CDocDataSet.UsersRow usersRow = duplicateSet.Users.FindByPrincipalID(userID);
            // The requester needs a Users row before rights can refer to them. One is added only
            // when no row with that principal ID exists yet.
            if (usersRow == null)
            {
                usersRow = duplicateSet.Users.NewUsersRow();
                usersRow.PrincipalID = userID;
                // The name and e-mail are fetched live. GetEmail returns the system address for
                // the long.MaxValue account without calling the API.
                usersRow.PrincipalName = ClientProxy.Instance.DelegateAgentAPI.GetUserName(userID);
                usersRow.Email = GetEmail(userID);
                duplicateSet.Users.AddUsersRow(usersRow);
            }
            // For a sub item, FromUser is left as copied. The rights loop below depends on that:
            // it keeps the administrator row of that FromUser.
            if (!isSubItem)
            {
                duplicateSet.PrimaryDoc.FromUser = userID;
            }

            // Look for existing ownership
            var rights = new List<CDocDataSet.RightsRow>();
            // Whether the requester already holds administrator rights decides how the loop treats
            // the other administrator rows.
            bool hasOwnerRights = duplicateSet.Rights.FindByPrincipalIDRight(userID, (int)DocRightsEnum.ADMINISTRATOR) != null;
            // This flag ensures that at most one existing administrator row is re-pointed to the
            // requester.
            bool pickedUpForReplacement = false;
            // Rows are only collected here and deleted after the loop, because deleting while
            // enumerating the table would break the enumeration.
            foreach (CDocDataSet.RightsRow rightRow in duplicateSet.Rights)
            {
                // Rows already marked deleted are skipped. Only administrator rows take part in
                // the ownership rewrite.
                if (rightRow.RowState != DataRowState.Deleted && rightRow.Right == (int)DocRightsEnum.ADMINISTRATOR)
                {
                    // Case one: the requester is already an administrator, so every other
                    // administrator row is dropped. For a sub item, the administrator row of the
                    // copied FromUser survives.
                    if (hasOwnerRights)
                    {
                        //Replace current user ownership rights with someone else
                        if (rightRow.PrincipalID != userID && !(isSubItem && rightRow.PrincipalID == duplicateSet.PrimaryDoc.FromUser))
                        {
                            // Queued for deletion at the end of duplicateDocument, after the
                            // custom-field work.
                            rights.Add(rightRow);
                        }
                    }
                    else if (pickedUpForReplacement)
                    {
                        //Set current user as owner (only one will be duplicated within the loop)
                        if (!(isSubItem && rightRow.PrincipalID == duplicateSet.PrimaryDoc.FromUser))
                        {
                            // Case two: one row was already re-pointed to the requester, so the
                            // remaining administrator rows are queued for deletion, again sparing
                            // the sub-item FromUser. Example: A and B are administrators and U is
                            // not, top level. Then A's row becomes U's and B's row is queued.
                            rights.Add(rightRow);
                        }
                    }
                    else
                    {
                        //Set current user as owner (only one will be duplicated within the loop)
                        rightRow.PrincipalID = userID;
                        // Case three, the first administrator row met: it is taken over by the
                        // requester instead of a new row being added. Because the requester had no
                        // administrator row, the principal/right pair cannot clash.
                        pickedUpForReplacement = true;
                    }
                }
            }

            // Add the user ownership over the new document
            var ownerRight = duplicateSet.Rights.FindByPrincipalIDRight(userID, (int)DocRightsEnum.ADMINISTRATOR);
            // When the source had no administrator rows at all, nothing was re-pointed, so a fresh
            // administrator row is created for the requester.
            if (ownerRight == null)
            {
                ownerRight = duplicateSet.Rights.NewRightsRow();
                ownerRight.PrincipalID = userID;
                ownerRight.Right = (int)DocRightsEnum.ADMINISTRATOR;
                duplicateSet.Rights.AddRightsRow(ownerRight);
            }
            // From here on docRow is the duplicate's first Docs row, which the rest of the method
            // treats as the primary document.
            CDocDataSet.DocsRow docRow = duplicateSet.Docs[0];
            // The new key is assigned before the custom-field pass, which moves copied field rows
            // from the source DocID to this one.
            docRow.DocID = GeneralFactory.NextKey();
            docRow.CreatedBy = userID;
            docRow.CreateByDelegate = userID;
            docRow.MinutedBy = userID;
            docRow.ModifiedBy = userID;

            // A new reference is made so the copy does not share the source's reference. The "N"
            // format gives 32 hex digits without hyphens.
            docRow.Reference = Guid.NewGuid().ToString("N");

            // Folder
            if(ABClient.API.HostFolders != null)
                docRow.FolderName = ABClient.API.HostFolders.SelectedSelraNiaFolderFullPath;

            // Install the new Doc Row as primary
            docRow.CanEdit = docRow.CanAddAttachment = docRow.UserDelegatePrivacy = docRow.CanAddActivity = docRow.CanPublish = docRow.CanAddSub = docRow.CanAddViewers = true;
            // The duplicate starts as an editable new item. Every state-changing action (reject,
            // reopen, restore, freeze, forward, complete, delete, recycle) is off until the item
            // is saved and reloaded.
            docRow.CanReject = docRow.CanReopen = docRow.CanRestore = docRow.CanFreeze = docRow.CanUnreject = docRow.CanForward = docRow.CanMoveToRecycle = docRow.CanComplete = docRow.CanDelete = false;
            docRow.CanCancel = docRow.CanStart = false;

            // Mail
            docRow.MailOptionKey = (int)SendMailEnum.REQUESTED;

            // -1 remains for any type other than the three handled, and is then written to the
            // rights rows below.
            int taskType = -1;
            // The per-recipient status differs from the document status set in Duplicate. A Task
            // document becomes Draft while its other principals get New.
            switch (dsSourceDoc.Docs[0].DocType)
            {
                case (int)DocTypeEnum.Task:
                    taskType = (int)StatusEnum.New;
                    break;
                case (int)DocTypeEnum.Decision:
                    taskType = (int)StatusEnum.Pending;
                    break;
                case (int)DocTypeEnum.Meeting:
                    taskType = (int)StatusEnum.Open;
                    break;
            }
            // Each non-deleted rights row for someone other than the requester has its user status
            // reset, so recipients start fresh on the copy.
            foreach (CDocDataSet.RightsRow rightsRow in duplicateSet.Rights)
            {
                // The requester's own rows keep whatever status was copied.
                if (rightsRow.RowState != DataRowState.Deleted && rightsRow.PrincipalID != userID)
                {
                    rightsRow.UserStatus = taskType;
                }
            }

            // Delete activities
            duplicateSet.Activities.Clear();
            // Activities are always dropped. Attachments are dropped unless the caller asked to
            // copy them.
            if (!copyAttachments)
            {
                // Delete attachments
                duplicateSet.Attachments.Clear();
            }
            else
            {
                // Copied attachments are credited to the requester, both as the attacher and as
                // the delegate.
                foreach (CDocDataSet.AttachmentsRow attachRow in duplicateSet.Attachments)
                {
                    if (attachRow.RowState != DataRowState.Deleted)
                    {
                        attachRow.AttachedBy = attachRow.AttachedByDelegate = userID;
                    }
                }
            }
            // Sub-items
            if (!copysubDocs)
            {
                // Delete all sub docs
                int index = 0;
                // index counts the primary rows kept, and rowCounter is the physical position in
                // Rows. Both are needed because a deleted row may or may not stay in the
                // collection.
                int rowCounter = 0;
                // The loop ends when rowCounter passes the last row. For a table holding only
                // primary rows, the index check ends it as well.
                while (duplicateSet.Docs.Rows.Count > index && rowCounter < duplicateSet.Docs.Rows.Count)
                {
                    // A row that is already deleted stays in the collection, so only the cursor
                    // moves past it.
                    if (duplicateSet.Docs.Rows[rowCounter].RowState == DataRowState.Deleted)
                    {
                        ++rowCounter;
                        continue;
                    }

                    // Primary rows are kept and both counters advance past them.
                    if (((CDocDataSet.DocsRow)duplicateSet.Docs.Rows[rowCounter]).IsPrimary)
                    {
                        ++index;
                        ++rowCounter;
                    }
                    else
                    {
                        // rowCounter is not advanced here. Deleting an Added row removes it, so
                        // the next row shifts into this slot. Deleting an Unchanged or Modified
                        // row only marks it Deleted, and the next pass steps over it.
                        duplicateSet.Docs.Rows[rowCounter].Delete();
                    }
                }
            }
            // Parents
            duplicateSet.DocParents.Clear();

            // Custom data
            bool canUse = false;
            // This stays null when the template lookup throws, so SetCustomFieldDynamicValue is
            // only reached with a template that was actually loaded.
            CTemplateDataset dsTemplate = null;
            try
            {
                // The template comes from the cache under the requester's identity, so whether it
                // can be used reflects that user's permissions.
                dsTemplate = ClientProxy.Instance.CacheAPI.GetObject<CTemplateDataset>(userID, duplicateSet.Docs[0].CustomTemplateID);
                if (dsTemplate != null)
                {
                    // Edit or use permission is enough to keep the template on the copy.
                    canUse = dsTemplate.Template[0].CanEdit || dsTemplate.Template[0].CanUse;
                }
            }
            catch (Exception) { canUse = false; }

            // Any failure counts as "cannot use": a null template, a lookup exception, or missing
            // permission.
            if (!canUse)
            {
                // Without a usable template the copy is turned into a plain item: template ID 0,
                // the localized type name as template name, and no custom fields.
                duplicateSet.Docs[0].CustomTemplateID = 0;
                duplicateSet.Docs[0].CustomTemplateName = GetDefaultTypeName((DocTypeEnum)duplicateSet.Docs[0].DocType);
                duplicateSet.CustomFields.Clear();
            }
            else
            {
                // Rows to drop are collected first and deleted after the enumeration, as the
                // comment inside the loop explains.
                List<CDocDataSet.CustomFieldsRow> doomed = new List<CDocDataSet.CustomFieldsRow>();
                foreach (CDocDataSet.CustomFieldsRow customFieldsRow in duplicateSet.CustomFields)
                {
                    // Only creator fields are kept. All other usages are deleted after
                    // the loop, because a row cannot be deleted while the table is being
                    // enumerated.
                    if (customFieldsRow.FieldUsage == (int)FieldUsageEnum.CREATOR_ONLY || customFieldsRow.FieldUsage == (int)FieldUsageEnum.CREATOR_AND_RECIPIENTS)
                    {
                        // Only field rows of the source's primary document are moved to the new
                        // DocID. Creator-usage rows of other documents keep their DocID but still
                        // have PrincipalID zeroed.
                        if (customFieldsRow.DocID == dsSourceDoc.Docs[0].DocID)
                        {
                            customFieldsRow.DocID = duplicateSet.Docs[0].DocID;
                            // With evaluateDynamicFields, date fields whose template default is
                            // relative to today are recomputed for the copy's date.
                            if (evaluateDynamicFields)
                            {
                                SetCustomFieldDynamicValue(dsTemplate, customFieldsRow);
                            }
                        }
                        // Creator-usage values are document-level and stored under principal 0.
                        // This matches how getFieldValueByUsage and CreateDraft look them up.
                        customFieldsRow.PrincipalID = 0;
                        continue;
                    }
                    else
                    {
                        // Recipient-usage rows hold other people's responses and do not belong on
                        // a fresh copy.
                        doomed.Add(customFieldsRow);
                        continue;
                    }
                }
                foreach (CDocDataSet.CustomFieldsRow row in doomed)
                {
                    row.Delete();
                }
            }

            //Remove extra additional users rights
            foreach (var row in rights)
            {
                // Deleted only now, after every loop over Rights has finished.
                row.Delete();
            }

            // Committing removes the rows marked deleted and clears all pending changes before
            // constraints are checked again.
            duplicateSet.AcceptChanges();
            // Setting this back to true makes ADO.NET validate all keys and relations. A leftover
            // inconsistency throws here instead of surfacing later.
            duplicateSet.EnforceConstraints = true;
            return duplicateSet;
        }

        #region create draft

        /// <summary>
        /// Sets the new document row as draft
        /// </summary>
        /// <param name="userID"></param>
        /// <param name="type"></param>
        /// <param name="dsDoc"></param>
        private void createDraftDoc(long userID, DocTypeEnum type, CDocDataSet dsDoc, CTemplateDataset template)
        {
            // Find out whether a user row already exists with current-user-id,
            // If yes, use the last user row with this id as the users row.
            // If no users row exists, create a new one.
            CDocDataSet.UsersRow usersRow = dsDoc.Users.NewUsersRow();
            // A new user row is always added without a lookup first. The caller passes a freshly
            // created, empty dataset, so no duplicate can exist.
            usersRow.PrincipalID = userID;
            usersRow.Email = GetEmail(userID);

            // This records whether the directory resolver supplied the display name. If it did
            // not, the delegate API is asked instead.
            bool isEntryFound = false;
            try
            {
                // Silent resolution by e-mail. Any exception is swallowed, so a resolver failure
                // only means falling back to GetUserName.
                IResolvable res = ResolverAgent.Instance.ResolveUserSilent(usersRow.Email);
                if (res != null && res.ResolvedSuccessfully == true)
                {
                    usersRow.PrincipalName = res.Name;
                    isEntryFound = true;
                }
            }
            catch (Exception) { }

            // The long.MaxValue account is not sent to GetUserName. Its name stays unset when the
            // resolver does not know it.
            if (!isEntryFound && userID != Int64.MaxValue)
                usersRow.PrincipalName = ClientProxy.Instance.DelegateAgentAPI.GetUserName(userID);

            // The user row must be present before the rights row that points to the same
            // principal.
            dsDoc.Users.AddUsersRow(usersRow);

            // The ownership must be the following:
            // The user requesting the new draft document, will become the owner of the document
            // Thus set this particular user to have ownership art application-level.
            CDocDataSet.RightsRow ownerRow = dsDoc.Rights.NewRightsRow();
            // The creator of a draft is always its sole administrator at this stage. Template
            // recipients and viewers are added later by CreateDraft.
            ownerRow.PrincipalID = userID;
            ownerRow.Right = (int)DocRightsEnum.ADMINISTRATOR;
            dsDoc.Rights.AddRightsRow(ownerRow);
            // The Docs row is filled completely before AddDocsRow, so the typed table only ever
            // sees a complete row.
            CDocDataSet.DocsRow docRow = dsDoc.Docs.NewDocsRow();
            // A new local key. Custom field rows and AddUsersToDoc rely on Docs[0].DocID being set
            // before they run.
            docRow.DocID = GeneralFactory.NextKey();
            // Start, due, created and decided dates all begin at the moment of creation.
            // CreateDraft may move start and due later.
            docRow.StartDate = DateTime.Now;
            docRow.EndDate = DateTime.MaxValue;
            docRow.DueDate = DateTime.Now;
            docRow.CreatedOn = DateTime.Now;
            docRow.DecidedOn = DateTime.Now;
            docRow.CreatedBy = userID;
            docRow.FromUser = userID;
            docRow.AttachmentCount = 0;
            // Text fields start as empty strings rather than null, so callers can read them
            // without null checks.
            docRow.Subject = "";
            docRow.DescriptionText = "";
            docRow.DescriptionHTML = "";
            docRow.Recipients = "";
            docRow.Priority = (int)SelraNia.Common.Types.PriorityEnum.Normal;
            docRow.DelegatePrivacy = (int)DelegatePrivacyFlags.NONE;

            // A new 32-hex-digit reference, without hyphens, for the draft.
            docRow.Reference = Guid.NewGuid().ToString("N");

            // No decision has been made yet, so the decider is an empty string rather than null.
            docRow.DecidedBy = string.Empty;

            // Install the new Doc Row as primary
            docRow.CanEdit = docRow.CanAddAttachment = docRow.UserDelegatePrivacy = docRow.CanAddActivity = docRow.CanPublish = docRow.CanAddSub = docRow.CanAddViewers = true;
            // Like a duplicate, a draft may only be edited, extended and published; every
            // lifecycle action is off.
            docRow.CanReject = docRow.CanReopen = docRow.CanRestore = docRow.CanFreeze = docRow.CanUnreject = docRow.CanForward = docRow.CanMoveToRecycle = docRow.CanComplete = docRow.CanDelete = false;
            docRow.CanCancel = docRow.CanStart = false;
            // The template ID and name are taken from the template when there is one. Otherwise
            // the ID is 0 and CreateDraft later fills in the default type name.
            if (template != null)
            {
                docRow.CustomTemplateID = template.Template[0].TemplateID;
                docRow.CustomTemplateName = template.Template[0].Name;
            }
            else
            {
                docRow.CustomTemplateID = 0;
            }
            // A fixed folder ID. The folder name next to it comes from the host selection when one
            // is available.
            docRow.FolderID = 100;
            // Without host folders the name falls back to the literal "ActionBox".
            docRow.FolderName = ABClient.API.HostFolders != null ? ABClient.API.HostFolders.SelectedSelraNiaFolderFullPath : "ActionBox";
            docRow.IsPrimary = true;
            // Both the mail option key and the send options start as "requested".
            docRow.MailOptionKey = docRow.SendMailOptions = (int)SendMailEnum.REQUESTED;
            docRow.NotifyModified = docRow.NotifyClosedByRecipients = docRow.NotifyClosed = true;
            // The row is flagged clean because everything so far is default content, not user
            // input.
            docRow.IsDirty = false;

            // Get defaults from settings
            if (userID != Int64.MaxValue)
            {
                // The owner-capability defaults are read per user from the server. The
                // long.MaxValue account skips these calls and keeps the column defaults.
                docRow.OwnerCanClose = ClientProxy.Instance.DelegateAgentAPI.DefaultTaskOwnerCanClose(userID);
                docRow.OwnerCanForward = ClientProxy.Instance.DelegateAgentAPI.DefaultTaskOwnerCanForward(userID);
                docRow.OwnerCanModifyCC = ClientProxy.Instance.DelegateAgentAPI.DefaultTaskOwnerCanEditCC(userID);
                docRow.CcCanModifyCc = true;
                docRow.OwnerCanReject = ClientProxy.Instance.DelegateAgentAPI.DefaultTaskOwnerCanReject(userID);
            }

            // Priority is written a second time, with the same Normal value as above.
            docRow.Priority = (int)SelraNia.Common.Types.PriorityEnum.Normal;
            // The timestamp starts at zero for a row that has never been stored.
            docRow.TStamp = 0;
            dsDoc.Docs.AddDocsRow(docRow);
            // Default reminders are computed only for Tasks and only for real users, relative to
            // the due date, which is now at this point.
            if (type == DocTypeEnum.Task && userID != Int64.MaxValue)
            {
                DateTime reminder = ClientProxy.Instance.DelegateAgentAPI.GetDefaultReminderDate(userID, docRow.DueDate, DefaultReminderType.ReminderRecipientHours);
                // A MinValue reminder means there is no default, and the reminder is then left
                // unset.
                if (reminder != DateTime.MinValue)
                {
                    docRow.UserReminder = reminder;
                }

                reminder = ClientProxy.Instance.DelegateAgentAPI.GetDefaultReminderDate(userID, docRow.DueDate, DefaultReminderType.ReminderSelfTasksFromMeHours);
                if (reminder != DateTime.MinValue)
                {
                    docRow.InitiatorReminder = reminder;
                }
            }

            // Only creator-side fields get rows on a new draft. Recipient response rows are not
            // created here.
            if (template != null)
            {
                CreateCustomFieldRows(dsDoc, template, userID, new FieldUsageEnum[] { FieldUsageEnum.CREATOR_ONLY, FieldUsageEnum.CREATOR_AND_RECIPIENTS });
            }
            // Accepting makes this default state the baseline. Edits made later in CreateDraft
            // then show up as pending changes for the exit-point call.
            dsDoc.AcceptChanges();        // Must be AcceptChanges()!
        }

        /// <summary>
        /// Looks up the resource string named after the enum member, for example "Task", in the
        /// localized type-name resources. It is used whenever a document has no custom template.
        /// </summary>
        private string GetDefaultTypeName(DocTypeEnum dType)
        {
            return SelraNia.Shared.Resources.Enums.DocTypeEnum.ResourceManager.GetString(dType.ToString());
        }

        /// <summary>
        /// Core draft builder; all other CreateDraft overloads end here. Steps run in a fixed
        /// order: bare draft, type defaults, template defaults and reminders, attachments,
        /// prefilled values, parent link, parent field mapping, then exit points. An exit point can
        /// cancel by throwing a LogicException.
        /// </summary>
        public CDocDataSet CreateDraft(long userID, DocTypeEnum type, CTemplateDataset templateDS,
            CDocDataSet customFieldsValuesDS, CDocDataSet parentDS, bool childCanViewParent)
        {
            // The dataset is created empty, which is what createDraftDoc assumes when it adds the
            // user row without a lookup.
            CDocDataSet docDS = new CDocDataSet();

            // After this call, Docs[0] exists and the creator is owner and user.
            createDraftDoc(userID, type, docDS, templateDS);

            // Add approval rights and default values
            CDocDataSet.DocsRow docRow = docDS.Docs[0];

            // The switch runs after the row already exists. An invalid type therefore throws only
            // after createDraftDoc has made its server calls.
            switch (type)
            {
                case DocTypeEnum.Task:
                    docRow.DocType = (int)DocTypeEnum.Task;
                    docRow.Status = (int)StatusEnum.Draft;
                    if (templateDS != null)
                    {
                        // Template "to" principals become recipients and "cc" principals become
                        // viewers. Principals that already hold that right are skipped.
                        AddUsersToDoc(docDS, templateDS, templateDS.Template[0].TaskTo, DocRightsEnum.RECIPIENT);
                        AddUsersToDoc(docDS, templateDS, templateDS.Template[0].TaskCC, DocRightsEnum.VIEWER);
                    }

                    break;
                // A Meeting also records the creator as the one who takes the minutes.
                case DocTypeEnum.Meeting:
                    docRow.DocType = (int)DocTypeEnum.Meeting;
                    docRow.Status = (int)StatusEnum.Open;
                    docRow.MinutedBy = userID;
                    if (templateDS != null)
                    {
                        // Meetings use the Task recipient lists from the template, not separate
                        // meeting lists.
                        AddUsersToDoc(docDS, templateDS, templateDS.Template[0].TaskTo, DocRightsEnum.RECIPIENT);
                        AddUsersToDoc(docDS, templateDS, templateDS.Template[0].TaskCC, DocRightsEnum.VIEWER);
                    }
                    break;
                // Decisions take their participants from the template's own decision to/cc lists.
                case DocTypeEnum.Decision:
                    docRow.DocType = (int)DocTypeEnum.Decision;
                    docRow.Status = (int)StatusEnum.Pending;
                    if (templateDS != null)
                    {
                        AddUsersToDoc(docDS, templateDS, templateDS.Template[0].DecisionTo, DocRightsEnum.RECIPIENT);
                        AddUsersToDoc(docDS, templateDS, templateDS.Template[0].DecisionCC, DocRightsEnum.VIEWER);
                    }

                    break;
                // None and Multi are rejected as caller errors with ArgumentException. Any other
                // unlisted value throws NotImplementedException.
                case DocTypeEnum.None:
                case DocTypeEnum.Multi:
                    // Both None and Multi are rejected before any default is applied.
                    // Values outside the enum throw NotImplementedException instead.
                    throw new ArgumentException("Illegal document type value", "type");
                default:
                    throw new NotImplementedException("Illegal document type value");
            }

            // A draft without a template is given its localized type name as its template name.
            if (docRow.CustomTemplateID == 0)
            {
                docRow.CustomTemplateName = GetDefaultTypeName((DocTypeEnum)docRow.DocType);
            }

            if (templateDS != null)
            {
                // Applies the template's field-level defaults to the document through the shared
                // assigner.
                SelraNia.Common.DocFactory.TypeDefaultsAssigner.ApplyDefaults(userID, templateDS, docDS, GlobalSettings.Logic.DocFactoryActions);

                // This runs after ApplyDefaults. The reminders are computed from the creation-time
                // due date and then shifted by the template duration.
                UpdateReminders(ref docDS, templateDS);

                // Template attachments are considered only when the template has any.
                if (templateDS.TemplateAttachments.Rows.Count != 0)
                {
                    foreach (CTemplateDataset.TemplateAttachmentsRow rowTp in
                        templateDS.TemplateAttachments.Rows)
                    {
                        // The attach type is cast from the stored int. It decides whether the
                        // attachment is ActionMail-context and is then written on the new row.
                        AttachmentTypeEnum aType = (AttachmentTypeEnum)rowTp.AttachType;
                        // Only template attachments of the ActionMail context are copied. The
                        // objectData is null, so only the reference and its AttachID are carried
                        // over.
                        if (AttachmentInfo.GetContext(aType)
                            == AttachmentContextEnum.ActionMail)
                        {
                            // The template's attachment ID is kept so the new row still refers to
                            // the same stored attachment. The new row carries no object data.
                            long rowId = rowTp.AttachID;
                            string rowName = rowTp.Name;
                            string notes = rowTp.IsNotesNull() ? null : rowTp.Notes;
                            string displayText = rowTp.IsDisplayTextNull() ? null : rowTp.DisplayText;
                            byte[] objectData = null;

                            // The attachment is credited to the creator's user row, which
                            // createDraftDoc added.
                            CDocDataSet.AttachmentsRow curAttachRow = docDS.Attachments.AddAttachmentsRow(rowName, (int)aType, notes, DateTime.Now,
                                docDS.Users.FindByPrincipalID(userID), null, objectData, displayText, true, true);
                            // Assigned after the add, replacing the ID the row received when it
                            // was created.
                            curAttachRow.AttachID = rowId;
                        }

                    }
                }
            }

            // customFieldsValuesDS acts as a prefill source. Its delegate privacy setting is taken
            // over as well as its field values.
            if (customFieldsValuesDS != null)
            {
                docDS.PrimaryDoc.DelegatePrivacy = customFieldsValuesDS.PrimaryDoc.DelegatePrivacy;
            }

            // Email and subscription default options
            docDS.PrimaryDoc.MailOptionKey = (int)SendMailEnum.REQUESTED;

            // Field values are prefilled only for fields this draft already has rows for. Fields
            // present only in the source are ignored.
            if (customFieldsValuesDS != null)
            {
                // The count is read once. LoadDataRow below updates existing rows in place, so the
                // count does not grow during the loop.
                int customFieldsCount = docDS.CustomFields.Count;
                for (int i = 0; i < customFieldsCount; i++)
                {
                    CDocDataSet.CustomFieldsRow row = docDS.CustomFields[i];
                    // Only the prefill source's document-level values (principal 0) of its first
                    // document are used.
                    CDocDataSet.CustomFieldsRow preValuesRow = customFieldsValuesDS.CustomFields.FindByDocIDFieldIDPrincipalID(customFieldsValuesDS.Docs[0].DocID, row.FieldID, 0);
                    if (preValuesRow != null)
                    {
                        // Copy prevalues data, but set the new doc ID
                        try
                        {
                            // The whole source row is copied, with column 0 replaced by the new
                            // DocID. This relies on DocID being the first column of CustomFields.
                            object[] itemArray = preValuesRow.ItemArray;
                            itemArray[0] = row.DocID;
                            // LoadDataRow looks up a row by primary key and overwrites it when
                            // found. Because the key now matches the draft's own row, that row is
                            // replaced and accepted in one step.
                            docDS.CustomFields.LoadDataRow(itemArray, true);
                        }
                        catch (Exception exp)
                        {
                            // A failed prefill is only logged, and the draft keeps its default
                            // value for that field.
                            Log.ClientLog.Error("Error in loading data row", exp);
                        }
                    }
                }
            }

            #region if Doc has parent

            // A parent links the draft to it and, depending on childCanViewParent, carries over
            // its subject, description and dates.
            if (parentDS != null)
            {
                // Get folder from parent
                if (!parentDS.PrimaryDoc.IsFolderNameNull())
                {
                    // The folder name is inherited only when the parent has one.
                    docDS.PrimaryDoc.FolderName = parentDS.PrimaryDoc.FolderName;
                }

                // Add parent to doc child prop.
                docDS.DocParents.AddDocParentsRow(parentDS.PrimaryDoc.DocID,
                                                  parentDS.PrimaryDoc.Subject,
                                                  childCanViewParent,
                                                  DateTime.Now,
                                                  parentDS.PrimaryDoc.DocType,
                                                  SelraNia.Common.GuidHelper.CreateReference());

                //set child subject 
                if (childCanViewParent)
                {
                    //Copy the doc parent subject into the child subject
                    string parentSubject = parentDS.PrimaryDoc.Subject;
                    // A null subject is treated as empty before the parent prefix is added.
                    string curentSubject = (docDS.PrimaryDoc.Subject == null ? string.Empty : docDS.PrimaryDoc.Subject);

                    // A per-user server setting decides whether the parent's subject is copied in.
                    bool showParentSubject = ClientProxy.Instance.DelegateAgentAPI.DefaultTaskCopySubjectFromParent(userID);

                    // For example, parent "Budget" and an empty child subject give "Budget>>".
                    if (!String.IsNullOrEmpty(parentSubject) && showParentSubject)
                    {
                        curentSubject = parentSubject + ">>" + curentSubject;
                    }

                    // Handle Subject
                    docDS.PrimaryDoc.Subject = curentSubject;

                    // Descriptions are copied from any parent except a Meeting. Each is copied
                    // only into a field that is still empty, so template text wins.
                    if (parentDS.Docs[0].DocType != (int)DocTypeEnum.Meeting)
                    {
                        // Copy parent description HTML.
                        if (docDS.Docs[0].IsDescriptionHTMLNull() || docDS.Docs[0].DescriptionHTML == string.Empty)
                        {
                            // A null parent description becomes an empty string rather than null.
                            docDS.Docs[0].DescriptionHTML = (parentDS.Docs[0].IsDescriptionHTMLNull()) ? string.Empty : parentDS.Docs[0].DescriptionHTML;
                        }

                        // Copy parent description text.
                        if (docDS.Docs[0].IsDescriptionTextNull() || docDS.Docs[0].DescriptionText == string.Empty)
                        {
                            docDS.Docs[0].DescriptionText = (parentDS.Docs[0].IsDescriptionTextNull()) ? string.Empty : parentDS.Docs[0].DescriptionText;
                        }
                    }
                    // The dates are recomputed only when a Task is created under a Task. Other
                    // combinations keep the dates set so far.
                    if (parentDS.Docs[0].DocType == (int)DocTypeEnum.Task && docDS.Docs[0].DocType == (int)DocTypeEnum.Task)
                    {
                        // This overwrites the start and due dates that createDraftDoc and the
                        // template gave, so the reminders below are computed again from the
                        // result.
                        SetItemStartDueDateAccordingToParentAndType(templateDS, parentDS, docDS);

                        // The recipient reminder is recalculated from the new due date. A MinValue
                        // default leaves the earlier value in place.
                        DateTime reminder = ClientProxy.Instance.DelegateAgentAPI.GetDefaultReminderDate(userID,
                                                                             docDS.Docs[0].DueDate,
                                                                             DefaultReminderType.ReminderRecipientHours);
                        if (reminder != DateTime.MinValue)
                        {
                            docDS.Docs[0].UserReminder = reminder;
                        }

                        // The initiator reminder is treated the same way, with its own default
                        // type.
                        reminder = ClientProxy.Instance.DelegateAgentAPI.GetDefaultReminderDate(userID,
                                                                   docDS.Docs[0].DueDate,
                                                                    DefaultReminderType.ReminderSelfTasksFromMeHours);

                        if (reminder != DateTime.MinValue)
                        {
                            docDS.Docs[0].InitiatorReminder = reminder;
                        }
                    }
                }
            }

            #endregion

            // Placeholder text in the description is refreshed only when there is HTML to refresh.
            if (!docDS.Docs[0].IsDescriptionHTMLNull() && docDS.Docs[0].DescriptionHTML != string.Empty)
            {
                // The description is refreshed using both the prefill values and the parent, so
                // placeholders can draw on either.
                EntityFormActionsHelper.Instance.RefreshDescription(docDS.PrimaryDoc.DescriptionHTML, docDS, customFieldsValuesDS, parentDS);
            }
            // Everything up to here becomes the baseline, before the optional parent-field
            // mapping.
            docDS.AcceptChanges();
            // Custom-field mapping runs only for a Task whose prefill source is a Meeting. The
            // parent passed on is the prefill source, not parentDS.
            if (docDS.PrimaryDoc.DocType == (int)DocTypeEnum.Task && customFieldsValuesDS != null && customFieldsValuesDS.PrimaryDoc.DocType == (int)DocTypeEnum.Meeting)
            {
                try
                {
                    // The mapping steps return the same dataset they were given.
                    docDS = SetFieldsFromDocParent(docDS, customFieldsValuesDS);
                }
                catch (Exception exp)
                {
                    // A mapping failure is logged and the draft is returned without the rest of
                    // the mapping.
                    Log.ClientLog.Error("Error occured when setting fields from parent custom fields", exp);
                }
            }
            // This can throw a LogicException when a module cancels. The draft is then not
            // returned at all.
            ActivateExitPoint(docDS);
            return docDS;
        }

        /// <summary>
        /// Sets the doc's mapped custom fields from its parent's custom fields
        /// </summary>
        /// <param name="item">The doc's dataset</param>
        /// <param name="parent">The doc's parent dataset</param>
        /// <returns>The updated doc dataset</returns>
        private CDocDataSet SetFieldsFromDocParent(CDocDataSet item, CDocDataSet parent)
        {
            //set recipients from parent doc custom fields of current doc's template mapping
            item = StartDateFromDocParent(item, parent);
            // Order: start date first, then recipients, then creator. Each step reads its own
            // mapping setting and returns the same dataset.
            item = RecipientsFromDocParent(item, parent);
            item = CreatorFromDocParent(item, parent);
            return item;
        }

        /// <summary>
        /// Sets the doc's mapped 'Creator' field from its parent's custom fields
        /// </summary>
        /// <param name="item">The doc's dataset</param>
        /// <param name="parent">The doc's parent dataset</param>
        /// <returns>The updated doc dataset</returns>
        public CDocDataSet CreatorFromDocParent(CDocDataSet item, CDocDataSet parent)
        {
            // Creator mapping is switched off entirely unless the AllowChangeFromUser setting is
            // true.
            if (GlobalSettings.Logic.SettingsLogic.Read<bool>(SettingsKey.AllowChangeFromUser))
            {
                // The creator mapping is gated by the AllowChangeFromUser setting read just above.
                // The recipient and start-date mappings have no such gate.
                Log.ClientLog.Debug("Getting CreatorFromDocParent");
                // This setting maps parent template IDs to the ID of the parent custom field that
                // holds the new creator's e-mail.
                string creatorFromDocParentDictionaryStr = GlobalSettings.Logic.SettingsLogic.Read<string>(SettingsKey.CreatorFromDocParent);

                Log.ClientLog.Debug("retrieved CreatorFromDocParent, value: " + (creatorFromDocParentDictionaryStr != null ? creatorFromDocParentDictionaryStr : ""));
                // The setting text is parsed into a template-to-field dictionary.
                Dictionary<long, long> dictionary = ParsingHelper.ParseLongLongDic(creatorFromDocParentDictionaryStr);
                Log.ClientLog.Debug("Checking if Doc parent templateID " + parent.PrimaryDoc.CustomTemplateID + " exists in CreatorFromDocParent dictionary");
                // Nothing changes unless the parent's template has a mapping entry.
                if (dictionary.ContainsKey(parent.PrimaryDoc.CustomTemplateID))
                {
                    Log.ClientLog.Debug("templateID " + parent.PrimaryDoc.CustomTemplateID + " exists in CreatorFromDocParent dictionary, getting value");
                    long creatorFromDocParentCustomFieldID = dictionary[parent.PrimaryDoc.CustomTemplateID];

                    Log.ClientLog.Debug("Creator custom field ID is " + creatorFromDocParentCustomFieldID + " getting custom field value from parent doc " + parent.PrimaryDoc.DocID);
                    // Builds a DataTable filter on the field ID column. The first matching row is
                    // treated as the value holder.
                    string filterExpression = parent.CustomFields.FieldIDColumn.ColumnName + " = " + creatorFromDocParentCustomFieldID;
                    CDocDataSet.CustomFieldsRow[] parentCustomFieldIDRows = (CDocDataSet.CustomFieldsRow[])parent.CustomFields.Select(filterExpression);
                    // The value must be a non-empty string. The logging shows it is sent as e-mail
                    // addresses.
                    if (parentCustomFieldIDRows != null && parentCustomFieldIDRows.Length > 0)
                    {
                        Log.ClientLog.Debug("custom field " + creatorFromDocParentCustomFieldID + " exists in Parent doc " + parent.PrimaryDoc.DocID + " custom fields, checking value");
                        if (!parentCustomFieldIDRows[0].IsStringValueNull() && !string.IsNullOrEmpty(parentCustomFieldIDRows[0].StringValue))
                        {
                            Log.ClientLog.Debug("custom field " + creatorFromDocParentCustomFieldID + " value is legal, getting value");
                            string mail = parentCustomFieldIDRows[0].StringValue;

                            Log.ClientLog.Debug("custom field " + creatorFromDocParentCustomFieldID + " value is " + mail + ", Getting user IDs");
                            // The server resolves the addresses into comma-separated entries. Each
                            // entry is split on "|" into ID, name and e-mail.
                            string resultStr = ClientProxy.Instance.DelegateAgentAPI.GetUsersStringByMails(parentCustomFieldIDRows[0].StringValue);
                            Log.ClientLog.Debug("Retrieved users: " + resultStr + " for emails: " + mail);
                            // Empty segments are dropped, so an empty result gives an empty list
                            // and nothing changes.
                            List<string> resultList = resultStr.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries).ToList();
                            if (resultList.Count > 0)
                            {
                                // All administrator rows are collected first, then removed outside
                                // the enumeration.
                                List<CDocDataSet.RightsRow> rightRowsToDelete = new List<CDocDataSet.RightsRow>();
                                List<long> principalsToRemove = new List<long>();
                                foreach (CDocDataSet.RightsRow rightRow in item.Rights.Rows)
                                {
                                    if (rightRow.Right == (int)DocRightsEnum.ADMINISTRATOR)
                                    {
                                        rightRowsToDelete.Add(rightRow);
                                    }
                                }
                                // RemoveRightsRow takes the row out of the table at once. This
                                // happens before the first entry is parsed, so an entry that
                                // cannot be parsed leaves the item with no administrator row.
                                foreach (CDocDataSet.RightsRow row in rightRowsToDelete)
                                {
                                    principalsToRemove.Add(row.PrincipalID);
                                    item.Rights.RemoveRightsRow(row);
                                }
                                // Only the first resolved user becomes creator. Later entries are
                                // ignored.
                                string[] mailIDName = resultList[0].Split(new string[] { "|" }, StringSplitOptions.RemoveEmptyEntries);
                                // An entry needs at least three parts: ID, name and e-mail.
                                if (mailIDName.Length > 2)
                                {
                                    string principalIDString = mailIDName[0];
                                    string principalName = mailIDName[1];
                                    string email = mailIDName[2];

                                    long principalID;
                                    if (long.TryParse(principalIDString, out principalID))
                                    {
                                        // An existing user row for the principal is reused.
                                        // Otherwise a new one is built from the resolved name and
                                        // e-mail.
                                        CDocDataSet.UsersRow userRow = item.Users.FindByPrincipalID(principalID);
                                        if (userRow == null)
                                        {
                                            Log.ClientLog.Debug("Adding user " + principalIDString + " to new sub item");
                                            userRow = item.Users.NewUsersRow();
                                            userRow.PrincipalID = principalID;
                                            userRow.PrincipalName = principalName;
                                            userRow.Email = email;
                                            item.Users.AddUsersRow(userRow);
                                        }
                                        // The resolved user gets administrator rights on the item.
                                        item.Rights.AddRightsRow(userRow, (int)DocRightsEnum.ADMINISTRATOR, item.Rights.Count, 0, DateTime.Now, Entity.NULL_DATE);
                                        // FromUser is set along with ownership, which
                                        // CreatorFromDocParentDifferent later compares against.
                                        item.PrimaryDoc.FromUser = principalID;
                                    }
                                }
                            }
                        }
                        else
                        {
                            Log.ClientLog.Debug("custom field " + creatorFromDocParentCustomFieldID + " is null in parent doc " + parent.PrimaryDoc.DocID);
                        }
                    }
                    else
                    {
                        Log.ClientLog.Debug("custom field " + creatorFromDocParentCustomFieldID + " doesn't exists in Parent doc " + parent.PrimaryDoc.DocID + " custom fields");
                    }
                }
                else
                {
                    Log.ClientLog.Debug("templateID " + parent.PrimaryDoc.CustomTemplateID + " doesn't exists in CreatorFromDocParent dictionary");
                }
            }
            return item;
        }

        /// <summary>
        /// Sets the doc's mapped 'Recipients' field from its parent's custom fields
        /// </summary>
        /// <param name="item">The doc's dataset</param>
        /// <param name="parent">The doc's parent dataset</param>
        /// <returns>The updated doc dataset</returns>
        public CDocDataSet RecipientsFromDocParent(CDocDataSet item, CDocDataSet parent)
        {
            // Replaces the item's recipients with the users named in a mapped parent custom field.
            // It follows the same setting, filter and resolution chain as the creator mapping but
            // has no AllowChangeFromUser gate.
            Log.ClientLog.Debug("Getting RecipientsFromDocParent");
            string recipientsFromDocParentDictionaryStr = GlobalSettings.Logic.SettingsLogic.Read<string>(SettingsKey.RecipientsFromDocParent);
            Log.ClientLog.Debug("retrieved RecipientsFromDocParent, value: " + (recipientsFromDocParentDictionaryStr != null ? recipientsFromDocParentDictionaryStr : ""));
            // A separate setting holds the template-to-field mapping for recipients.
            Dictionary<long, long> dictionary = ParsingHelper.ParseLongLongDic(recipientsFromDocParentDictionaryStr);
            Log.ClientLog.Debug("Checking if Doc parent templateID " + parent.PrimaryDoc.CustomTemplateID + " exists in RecipientsFromDocParent dictionary");
            if (dictionary.ContainsKey(parent.PrimaryDoc.CustomTemplateID))
            {
                Log.ClientLog.Debug("templateID " + parent.PrimaryDoc.CustomTemplateID + " exists in RecipientsFromDocParent dictionary, getting value");
                long recipientsFromDocParentCustomFieldID = dictionary[parent.PrimaryDoc.CustomTemplateID];

                Log.ClientLog.Debug("Recipients custom field ID is " + recipientsFromDocParentCustomFieldID + " getting custom field value from parent doc " + parent.PrimaryDoc.DocID);
                // A DataTable filter on the mapped field ID; only the first matching row is read.
                string filterExpression = parent.CustomFields.FieldIDColumn.ColumnName + " = " + recipientsFromDocParentCustomFieldID;
                CDocDataSet.CustomFieldsRow[] fieldRows = (CDocDataSet.CustomFieldsRow[])parent.CustomFields.Select(filterExpression);
                if (fieldRows != null && fieldRows.Length > 0)
                {
                    Log.ClientLog.Debug("custom field " + recipientsFromDocParentCustomFieldID + " exists in Parent doc " + parent.PrimaryDoc.DocID + " custom fields, checking value");

                    //Get new recipients from parent 'Recipients' custom field
                    if (!fieldRows[0].IsStringValueNull() && !string.IsNullOrEmpty(fieldRows[0].StringValue))
                    {
                        Log.ClientLog.Debug("custom field " + recipientsFromDocParentCustomFieldID + " value is legal, getting value");
                        string mail = fieldRows[0].StringValue;

                        Log.ClientLog.Debug("custom field " + recipientsFromDocParentCustomFieldID + " value is " + mail + ", Getting user IDs");
                        // The value is resolved into "ID|name|e-mail" entries separated by commas.
                        string resultStr = ClientProxy.Instance.DelegateAgentAPI.GetUsersStringByMails(fieldRows[0].StringValue);
                        Log.ClientLog.Debug("Retrieved users: " + resultStr + " for emails: " + mail);
                        List<string> resultList = resultStr.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries).ToList();
                        // Existing recipients are removed only when at least one address resolved,
                        // so an unresolvable value leaves them in place.
                        if (resultList.Count > 0)
                        {
                            List<CDocDataSet.RightsRow> rightRowsToDelete = new List<CDocDataSet.RightsRow>();
                            List<long> principalsToRemove = new List<long>();
                            // Only recipient rows are removed. Viewers and administrators stay.
                            foreach (CDocDataSet.RightsRow rightRow in item.Rights.Rows)
                            {
                                if (rightRow.Right == (int)DocRightsEnum.RECIPIENT)
                                {
                                    rightRowsToDelete.Add(rightRow);
                                }
                            }
                            foreach (CDocDataSet.RightsRow row in rightRowsToDelete)
                            {
                                principalsToRemove.Add(row.PrincipalID);
                                item.Rights.RemoveRightsRow(row);
                            }
                            // A removed principal that still holds another right, such as viewer,
                            // is taken off the removal list so their user row survives.
                            foreach (CDocDataSet.RightsRow rightRow in item.Rights.Rows)
                            {
                                if (principalsToRemove.Contains(rightRow.PrincipalID))
                                {
                                    principalsToRemove.Remove(rightRow.PrincipalID);
                                }
                            }
                            // User rows are removed only for principals who are left with no
                            // rights at all.
                            foreach (long principal in principalsToRemove)
                            {
                                item.Users.RemoveUsersRow(item.Users.FindByPrincipalID(principal));
                            }
                        }
                        // Every entry with three parts and a numeric ID becomes a recipient.
                        // Malformed entries are skipped one by one.
                        foreach (string currentRecipient in resultList)
                        {
                            string[] mailIDName = currentRecipient.Split(new string[] { "|" }, StringSplitOptions.RemoveEmptyEntries);
                            if (mailIDName.Length > 2)
                            {
                                string principalIDString = mailIDName[0];
                                string principalName = mailIDName[1];
                                string email = mailIDName[2];

                                long principalID;
                                if (long.TryParse(principalIDString, out principalID))
                                {
                                    // Existing user rows are reused, so someone who was a viewer
                                    // gains recipient rights without a second user row.
                                    CDocDataSet.UsersRow userRow = item.Users.FindByPrincipalID(principalID);
                                    if (userRow == null)
                                    {
                                        Log.ClientLog.Debug("Adding user " + principalIDString + " to new sub item");
                                        userRow = item.Users.NewUsersRow();
                                        userRow.PrincipalID = principalID;
                                        userRow.PrincipalName = principalName;
                                        userRow.Email = email;
                                        item.Users.AddUsersRow(userRow);
                                    }
                                    // The recipient row is appended for the resolved principal.
                                    item.Rights.AddRightsRow(userRow, (int)DocRightsEnum.RECIPIENT, item.Rights.Count, 0, DateTime.Now, Entity.NULL_DATE);
                                }
                            }
                        }
                    }
                    else
                    {
                        Log.ClientLog.Debug("custom field " + recipientsFromDocParentCustomFieldID + " is null in parent doc " + parent.PrimaryDoc.DocID);
                    }
                }
                else
                {
                    Log.ClientLog.Debug("custom field " + recipientsFromDocParentCustomFieldID + " doesn't exists in Parent doc " + parent.PrimaryDoc.DocID + " custom fields");
                }
            }
            else
            {
                Log.ClientLog.Debug("templateID " + parent.PrimaryDoc.CustomTemplateID + " doesn't exists in RecipientsFromDocParent dictionary");
            }
            return item;
        }

        /// <summary>
        /// Sets the doc's start and due date according to its parent's StartDateFromDocParent custom field
        /// </summary>
        /// <param name="item">The doc's dataset</param>
        /// <param name="parent">The doc's parent dataset</param>
        /// <returns>The updated doc dataset</returns>
        public CDocDataSet StartDateFromDocParent(CDocDataSet item, CDocDataSet parent)
        {
            // Moves the item's start date to a date held in a mapped parent custom field, keeping
            // the gap between start and due unchanged.
            Log.ClientLog.Debug("Getting StartDateFromDocParent");
            string startDateFromDocParentDictionaryStr = GlobalSettings.Logic.SettingsLogic.Read<string>(SelraNia.Common.API.SettingsKey.StartDateFromDocParent);
            Log.ClientLog.Debug("retrieved StartDateFromDocParent, value: " + (startDateFromDocParentDictionaryStr != null ? startDateFromDocParentDictionaryStr : ""));
            // The start-date mapping uses its own setting, parsed into a template-to-field
            // dictionary.
            Dictionary<long, long> dictionary = ParsingHelper.ParseLongLongDic(startDateFromDocParentDictionaryStr);
            Log.ClientLog.Debug("Checking if Doc parent templateID " + parent.PrimaryDoc.CustomTemplateID + " exists in StartDateFromDocParent dictionary");
            if (dictionary.ContainsKey(parent.PrimaryDoc.CustomTemplateID))
            {
                Log.ClientLog.Debug("templateID " + parent.PrimaryDoc.CustomTemplateID + " exists in StartDateFromDocParent dictionary, getting value");
                long startDateFromDocParentCustomFieldID = dictionary[parent.PrimaryDoc.CustomTemplateID];

                Log.ClientLog.Debug("StartDate custom field ID is " + startDateFromDocParentCustomFieldID + " getting custom field value from parent doc " + parent.PrimaryDoc.DocID);
                string filterExpression = parent.CustomFields.FieldIDColumn.ColumnName + " = " + startDateFromDocParentCustomFieldID;
                CDocDataSet.CustomFieldsRow[] fieldRows = (CDocDataSet.CustomFieldsRow[])parent.CustomFields.Select(filterExpression);
                if (fieldRows != null && fieldRows.Length > 0)
                {
                    Log.ClientLog.Debug("custom field " + startDateFromDocParentCustomFieldID + " exists in Parent doc " + parent.PrimaryDoc.DocID + " custom fields, checking value");

                    // Null dates and MinValue dates are both treated as no value.
                    if (!fieldRows[0].IsDateValueNull() && fieldRows[0].DateValue != DateTime.MinValue)
                    {
                        DateTime newStartDate = fieldRows[0].DateValue;
                        Log.ClientLog.Debug("new StartDate: " + newStartDate.ToString());

                        // The span is taken before the start date changes. For example, start day
                        // 1 09:00 and due day 3 17:00 give 2 days 8 hours.
                        TimeSpan dueDateSpan = item.PrimaryDoc.DueDate - item.PrimaryDoc.StartDate;

                        // With that span and a parent date of day 10 at 00:00, the new start is
                        // day 10 at 00:00.
                        item.PrimaryDoc.StartDate = newStartDate;

                        DateTime newDueDate = newStartDate.Add(dueDateSpan);
                        Log.ClientLog.Debug("new StartDate: " + newDueDate.ToString());

                        // In the same example the new due date is day 12 at 08:00. The whole span
                        // keeps its hours and minutes.
                        item.PrimaryDoc.DueDate = newDueDate;
                    }
                    else
                    {
                        Log.ClientLog.Debug("custom field " + startDateFromDocParentCustomFieldID + " is null in parent doc " + parent.PrimaryDoc.DocID);
                    }
                }
                else
                {
                    Log.ClientLog.Debug("custom field " + startDateFromDocParentCustomFieldID + " doesn't exists in Parent doc " + parent.PrimaryDoc.DocID + " custom fields");
                }
            }
            else
            {
                Log.ClientLog.Debug("templateID " + parent.PrimaryDoc.CustomTemplateID + " doesn't exists in StartDateFromDocParent dictionary");
            }
            return item;
        }

        /// <summary>
        /// Read-only twin of StartDateFromDocParent. It returns true only when a mapped, non-empty
        /// parent date exists and differs from the item's start date. In every other case,
        /// including a missing mapping, it returns false.
        /// </summary>
        public bool StartDateFromDocParentDifferent(CDocDataSet item, CDocDataSet parent)
        {

            Log.ClientLog.Debug("Entering StartDateFromDocParentDifferent");
            bool result = false;
            Log.ClientLog.Debug("Getting StartDateFromDocParent");
            string startDateFromDocParentDictionaryStr = GlobalSettings.Logic.SettingsLogic.Read<string>(SelraNia.Common.API.SettingsKey.StartDateFromDocParent);
            Log.ClientLog.Debug("retrieved StartDateFromDocParent, value: " + (startDateFromDocParentDictionaryStr != null ? startDateFromDocParentDictionaryStr : ""));
            Dictionary<long, long> dictionary = ParsingHelper.ParseLongLongDic(startDateFromDocParentDictionaryStr);
            Log.ClientLog.Debug("Checking if Doc parent templateID " + parent.PrimaryDoc.CustomTemplateID + " exists in StartDateFromDocParent dictionary");
            if (dictionary.ContainsKey(parent.PrimaryDoc.CustomTemplateID))
            {
                Log.ClientLog.Debug("templateID " + parent.PrimaryDoc.CustomTemplateID + " exists in StartDateFromDocParent dictionary, getting value");
                long startDateFromDocParentCustomFieldID = dictionary[parent.PrimaryDoc.CustomTemplateID];

                Log.ClientLog.Debug("StartDate custom field ID is " + startDateFromDocParentCustomFieldID + " getting custom field value from parent doc " + parent.PrimaryDoc.DocID);
                string filterExpression = parent.CustomFields.FieldIDColumn.ColumnName + " = " + startDateFromDocParentCustomFieldID;
                CDocDataSet.CustomFieldsRow[] fieldRows = (CDocDataSet.CustomFieldsRow[])parent.CustomFields.Select(filterExpression);
                if (fieldRows != null && fieldRows.Length > 0)
                {
                    Log.ClientLog.Debug("custom field " + startDateFromDocParentCustomFieldID + " exists in Parent doc " + parent.PrimaryDoc.DocID + " custom fields, checking value");

                    if (!fieldRows[0].IsDateValueNull() && fieldRows[0].DateValue != DateTime.MinValue)
                    {
                        DateTime newStartDate = fieldRows[0].DateValue;
                        // This is an exact DateTime comparison, so a different time of day on the
                        // same date also counts as different.
                        result = (item.PrimaryDoc.StartDate != newStartDate);

                    }
                    else
                    {
                        Log.ClientLog.Debug("custom field " + startDateFromDocParentCustomFieldID + " is null in parent doc " + parent.PrimaryDoc.DocID);
                    }
                }
                else
                {
                    Log.ClientLog.Debug("custom field " + startDateFromDocParentCustomFieldID + " doesn't exists in Parent doc " + parent.PrimaryDoc.DocID + " custom fields");
                }
            }
            else
            {
                Log.ClientLog.Debug("templateID " + parent.PrimaryDoc.CustomTemplateID + " doesn't exists in StartDateFromDocParent dictionary");
            }

            Log.ClientLog.Debug("Exiting StartDateFromDocParentDifferent, result: " + result.ToString());
            return result;
        }

        /// <summary>
        /// Read-only twin of RecipientsFromDocParent. It reports whether applying the mapping would
        /// change the recipient set, and returns false when there is no mapping, no value or no
        /// resolved users.
        /// </summary>
        public bool RecipientsFromDocParentDifferent(CDocDataSet item, CDocDataSet parent)
        {
            Log.ClientLog.Debug("Entering RecipientsFromDocParentDifferent");
            bool result = false;
            Log.ClientLog.Debug("Getting RecipientsFromDocParent");
            string recipientsFromDocParentDictionaryStr = GlobalSettings.Logic.SettingsLogic.Read<string>(SettingsKey.RecipientsFromDocParent);
            Log.ClientLog.Debug("retrieved RecipientsFromDocParent, value: " + (recipientsFromDocParentDictionaryStr != null ? recipientsFromDocParentDictionaryStr : ""));
            Dictionary<long, long> dictionary = ParsingHelper.ParseLongLongDic(recipientsFromDocParentDictionaryStr);
            Log.ClientLog.Debug("Checking if Doc parent templateID " + parent.PrimaryDoc.CustomTemplateID + " exists in RecipientsFromDocParent dictionary");
            if (dictionary.ContainsKey(parent.PrimaryDoc.CustomTemplateID))
            {
                Log.ClientLog.Debug("templateID " + parent.PrimaryDoc.CustomTemplateID + " exists in RecipientsFromDocParent dictionary, getting value");
                long recipientsFromDocParentCustomFieldID = dictionary[parent.PrimaryDoc.CustomTemplateID];

                Log.ClientLog.Debug("Recipients custom field ID is " + recipientsFromDocParentCustomFieldID + " getting custom field value from parent doc " + parent.PrimaryDoc.DocID);
                string filterExpression = parent.CustomFields.FieldIDColumn.ColumnName + " = " + recipientsFromDocParentCustomFieldID;
                CDocDataSet.CustomFieldsRow[] fieldRows = (CDocDataSet.CustomFieldsRow[])parent.CustomFields.Select(filterExpression);
                if (fieldRows != null && fieldRows.Length > 0)
                {
                    Log.ClientLog.Debug("custom field " + recipientsFromDocParentCustomFieldID + " exists in Parent doc " + parent.PrimaryDoc.DocID + " custom fields, checking value");

                    //Get new recipients from parent 'Recipients' custom field
                    if (!fieldRows[0].IsStringValueNull() && !string.IsNullOrEmpty(fieldRows[0].StringValue))
                    {
                        Log.ClientLog.Debug("custom field " + recipientsFromDocParentCustomFieldID + " value is legal, getting value");
                        string mail = fieldRows[0].StringValue;

                        Log.ClientLog.Debug("custom field " + recipientsFromDocParentCustomFieldID + " value is " + mail + ", Getting user IDs");
                        string resultStr = ClientProxy.Instance.DelegateAgentAPI.GetUsersStringByMails(fieldRows[0].StringValue);
                        Log.ClientLog.Debug("Retrieved users: " + resultStr + " for emails: " + mail);
                        // This list counts every resolved entry, including any that later fail to
                        // parse.
                        List<string> resultList = resultStr.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries).ToList();
                        if (resultList.Count > 0)
                        {
                            // The item's current recipients are gathered for comparison.
                            List<CDocDataSet.RightsRow> rightRows = new List<CDocDataSet.RightsRow>();
                            foreach (CDocDataSet.RightsRow rightRow in item.Rights.Rows)
                            {
                                if (rightRow.Right == (int)DocRightsEnum.RECIPIENT)
                                {
                                    rightRows.Add(rightRow);
                                }
                            }

                            // A different count is enough. For example, two resolved users against
                            // three current recipients gives true without comparing IDs.
                            if (rightRows.Count != resultList.Count)
                            {
                                result = true; //item has different number of recipients than parent
                            }
                            else
                            {
                                // With equal counts, each resolved ID must match an existing
                                // recipient. The first one that does not ends the search with
                                // true.
                                foreach (string mailIDName in resultList)
                                {
                                    string[] mailIDNameArray = mailIDName.Split(new string[] { "|" }, StringSplitOptions.RemoveEmptyEntries);
                                    if (mailIDNameArray.Length > 2)
                                    {
                                        string principalIDString = mailIDNameArray[0];

                                        long principalID;
                                        if (long.TryParse(principalIDString, out principalID))
                                        {
                                            // Entries that fail to split or parse are skipped
                                            // here, not treated as a mismatch.
                                            if (rightRows.Find(r => r.PrincipalID == principalID) == null)
                                            {
                                                result = true; //parent has recipients not on item
                                                break;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        Log.ClientLog.Debug("custom field " + recipientsFromDocParentCustomFieldID + " is null in parent doc " + parent.PrimaryDoc.DocID);
                    }
                }
                else
                {
                    Log.ClientLog.Debug("custom field " + recipientsFromDocParentCustomFieldID + " doesn't exists in Parent doc " + parent.PrimaryDoc.DocID + " custom fields");
                }
            }
            else
            {
                Log.ClientLog.Debug("templateID " + parent.PrimaryDoc.CustomTemplateID + " doesn't exists in RecipientsFromDocParent dictionary");
            }
            Log.ClientLog.Debug("Exiting RecipientsFromDocParentDifferent, result: " + result.ToString());
            return result;
        }

        /// <summary>
        /// Read-only twin of CreatorFromDocParent, gated by the same AllowChangeFromUser setting.
        /// It returns true only when the first resolved user's ID differs from the item's FromUser.
        /// </summary>
        public bool CreatorFromDocParentDifferent(CDocDataSet item, CDocDataSet parent)
        {

            Log.ClientLog.Debug("Entering CreatorFromDocParentDifferent");
            bool result = false;
            // When the setting is off, the answer is always false, matching CreatorFromDocParent
            // doing nothing.
            if (GlobalSettings.Logic.SettingsLogic.Read<bool>(SettingsKey.AllowChangeFromUser))
            {
                Log.ClientLog.Debug("Getting CreatorFromDocParent");
                string creatorFromDocParentDictionaryStr = GlobalSettings.Logic.SettingsLogic.Read<string>(SettingsKey.CreatorFromDocParent);
                Log.ClientLog.Debug("retrieved CreatorFromDocParent, value: " + (creatorFromDocParentDictionaryStr != null ? creatorFromDocParentDictionaryStr : ""));
                Dictionary<long, long> dictionary = ParsingHelper.ParseLongLongDic(creatorFromDocParentDictionaryStr);
                Log.ClientLog.Debug("Checking if Doc parent templateID " + parent.PrimaryDoc.CustomTemplateID + " exists in CreatorFromDocParent dictionary");
                if (dictionary.ContainsKey(parent.PrimaryDoc.CustomTemplateID))
                {
                    Log.ClientLog.Debug("templateID " + parent.PrimaryDoc.CustomTemplateID + " exists in CreatorFromDocParent dictionary, getting value");
                    long creatorFromDocParentCustomFieldID = dictionary[parent.PrimaryDoc.CustomTemplateID];

                    Log.ClientLog.Debug("Creator custom field ID is " + creatorFromDocParentCustomFieldID + " getting custom field value from parent doc " + parent.PrimaryDoc.DocID);
                    string filterExpression = parent.CustomFields.FieldIDColumn.ColumnName + " = " + creatorFromDocParentCustomFieldID;
                    CDocDataSet.CustomFieldsRow[] parentCustomFieldIDRows = (CDocDataSet.CustomFieldsRow[])parent.CustomFields.Select(filterExpression);
                    if (parentCustomFieldIDRows != null && parentCustomFieldIDRows.Length > 0)
                    {
                        Log.ClientLog.Debug("custom field " + creatorFromDocParentCustomFieldID + " exists in Parent doc " + parent.PrimaryDoc.DocID + " custom fields, checking value");
                        if (!parentCustomFieldIDRows[0].IsStringValueNull() && !string.IsNullOrEmpty(parentCustomFieldIDRows[0].StringValue))
                        {
                            Log.ClientLog.Debug("custom field " + creatorFromDocParentCustomFieldID + " value is legal, getting value");
                            string mail = parentCustomFieldIDRows[0].StringValue;

                            Log.ClientLog.Debug("custom field " + creatorFromDocParentCustomFieldID + " value is " + mail + ", Getting user IDs");
                            string resultStr = ClientProxy.Instance.DelegateAgentAPI.GetUsersStringByMails(parentCustomFieldIDRows[0].StringValue);
                            Log.ClientLog.Debug("Retrieved users: " + resultStr + " for emails: " + mail);
                            List<string> resultList = resultStr.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries).ToList();
                            if (resultList.Count > 0)
                            {
                                // Only the first resolved entry matters, as in the mapping method
                                // itself.
                                string[] mailIDName = resultList[0].Split(new string[] { "|" }, StringSplitOptions.RemoveEmptyEntries);
                                if (mailIDName.Length > 2)
                                {
                                    string principalIDString = mailIDName[0];

                                    long principalID;
                                    if (long.TryParse(principalIDString, out principalID))
                                    {
                                        // The comparison is against FromUser, not against the
                                        // administrator rows.
                                        result = (item.PrimaryDoc.FromUser != principalID);
                                    }
                                }
                            }
                        }
                        else
                        {
                            Log.ClientLog.Debug("custom field " + creatorFromDocParentCustomFieldID + " is null in parent doc " + parent.PrimaryDoc.DocID);
                        }
                    }
                    else
                    {
                        Log.ClientLog.Debug("custom field " + creatorFromDocParentCustomFieldID + " doesn't exists in Parent doc " + parent.PrimaryDoc.DocID + " custom fields");
                    }
                }
                else
                {
                    Log.ClientLog.Debug("templateID " + parent.PrimaryDoc.CustomTemplateID + " doesn't exists in CreatorFromDocParent dictionary");
                }
            }

            Log.ClientLog.Debug("Exiting CreatorFromDocParentDifferent, result: " + result.ToString());
            return result;
        }


        /// <summary>
        /// Set start and due date for doc according to parent/type and setting
        /// </summary>
        /// <param name="templateDS"></param>
        /// <param name="parentDS"></param>
        /// <param name="docDS"></param>
        public virtual void SetItemStartDueDateAccordingToParentAndType(CTemplateDataset templateDS, CDocDataSet parentDS, CDocDataSet docDS)
        {
            // Both checks throw when the dataset or its primary document is null, before anything
            // is changed.
            ExceptionHelper.ThrowIfArgumentNull(docDS, "docDS");
            ExceptionHelper.ThrowIfArgumentNull(docDS.PrimaryDoc, "docDS.PrimaryDoc");

            // Handle start date
            docDS.PrimaryDoc.StartDate = DateTime.Now;

            // A parent due date counts only if it is set and its calendar date is not before now.
            // Because the date part is midnight, a parent due later today still fails the check,
            // unless the check runs at exactly midnight.
            bool isParentValid = (parentDS != null && !parentDS.PrimaryDoc.IsDueDateNull()
                                    && !Entity.IsNullDate(parentDS.PrimaryDoc.DueDate)
                                    && parentDS.PrimaryDoc.DueDate.Date >= DateTime.Now);

            // Handle due date
            if (templateDS == null || templateDS.Template[0].DefaultDuration <= 0)
            {
                // Taking due date from active parent
                if (isParentValid)
                {
                    // Without a usable template duration, the child inherits the parent's full due
                    // date and time.
                    docDS.PrimaryDoc.DueDate = parentDS.PrimaryDoc.DueDate;
                }
                else
                {
                    // Otherwise the child is due immediately, at the same instant as its start.
                    docDS.PrimaryDoc.DueDate = DateTime.Now;
                }
            }
            else
            {
                // A template with a positive default duration decides the due date on its own, and
                // the parent is ignored.
                if (templateDS.Template[0].HasDueDate)
                {
                    // For hour-based durations the value is added as hours. For any other type it
                    // is treated as hours and converted, so 48 becomes AddDays(2).
                    bool hours = (templateDS.Template[0].Duration == (int)DurationType.HoursDuration);
                    docDS.PrimaryDoc.DueDate = hours
                                                ? docDS.PrimaryDoc.StartDate.AddHours(templateDS.Template[0].DefaultDuration)
                                                : docDS.PrimaryDoc.StartDate.AddDays(templateDS.Template[0].DefaultDuration / 24);
                }
                else
                {
                    // A template without a due date clears it to the entity null date.
                    docDS.PrimaryDoc.DueDate = Entity.NULL_DATE;
                }
            }
        }

        /// <summary>
        /// Shifts the default reminders by the template's default duration, measured in hours.
        /// Reminders are cleared when the template has no due date. CreateDraft calls it right
        /// after the template defaults are applied.
        /// </summary>
        private void UpdateReminders(ref CDocDataSet docDS, CTemplateDataset templateDS)
        {
            // This does nothing without a template duration, or when the document has no template
            // name.
            if (templateDS == null || templateDS.Template[0] == null || templateDS.Template[0].IsDefaultDurationNull()
                || docDS.PrimaryDoc == null || docDS.PrimaryDoc.IsCustomTemplateNameNull()) { return; }

            double duration = templateDS.Template[0].DefaultDuration;
            bool hasDueDate = templateDS.Template[0].HasDueDate;
            // A zero duration with a due date leaves the reminders exactly as computed.
            if (duration == 0 && hasDueDate) { return; }

            // Each reminder is shifted only if it exists. For example, a duration of 24 moves both
            // reminders one day later.
            if (!docDS.PrimaryDoc.IsInitiatorReminderNull())
            {
                // Reminders are moved forward by the duration in hours here, whatever the
                // template's duration type.
                docDS.PrimaryDoc.InitiatorReminder = docDS.PrimaryDoc.InitiatorReminder.AddHours(duration);
            }
            if (!docDS.PrimaryDoc.IsUserReminderNull())
            {
                docDS.PrimaryDoc.UserReminder = docDS.PrimaryDoc.UserReminder.AddHours(duration);
            }
            // Without a due date the shifted values are overwritten with the entity null date, so
            // the order of the two steps does not matter in that case.
            if (!hasDueDate)
            {
                docDS.PrimaryDoc.InitiatorReminder = Entity.NULL_DATE;
                docDS.PrimaryDoc.UserReminder = Entity.NULL_DATE;
            }
        }

        /// <summary>
        /// Adds principals from a comma-separated ID list with the given right, creating user rows
        /// as needed. Template principal data is used when available; otherwise it is fetched from
        /// the server.
        /// </summary>
        private void AddUsersToDoc(CDocDataSet dsDocument, CTemplateDataset dsTemplate, string csvUsersId, DocRightsEnum docRightsEnum)
        {
            // A null or empty list, or a missing dataset, returns without changing anything.
            if (string.IsNullOrEmpty(csvUsersId) || dsDocument == null || dsTemplate == null)
            {
                return;
            }

            // Outer commas are trimmed and the rest is split. For example, "12,,x,34," gives "12",
            // "", "x" and "34", and only 12 and 34 parse.
            string[] usersIdArray = csvUsersId.Trim(',').Split(',');
            List<CTemplateDataset.PrincipalsRow> principalsList = new List<CTemplateDataset.PrincipalsRow>();

            for (int i = 0; i < usersIdArray.Length; i++)
            {
                long principalID;

                // Entries that are not numbers are skipped silently.
                if (long.TryParse(usersIdArray[i], out principalID))
                {
                    // Name and e-mail come from the template's principals table when the principal
                    // is listed there.
                    CTemplateDataset.PrincipalsRow row = dsTemplate.Principals.FindByPrincipalID(principalID);

                    // For an unlisted principal, name and e-mail are fetched from the server one
                    // at a time.
                    if (row == null)
                    {
                        string name = ClientProxy.Instance.DelegateAgentAPI.GetUserName(principalID);
                        string email = ClientProxy.Instance.DelegateAgentAPI.GetEmailByID(principalID);

                        // The new principals row only holds the fetched data. It is never added to
                        // the template's table, so the template is not modified.
                        row = dsTemplate.Principals.NewPrincipalsRow();
                        row.PrincipalID = principalID;
                        row.PrincipalName = name;
                        row.Email = email;
                    }

                    principalsList.Add(row);
                }
            }

            // The principal list is built completely before the document is touched.
            foreach (CTemplateDataset.PrincipalsRow principal in principalsList)
            {
                // No approval rights yet
                if (dsDocument.Rights.FindByPrincipalIDRight(principal.PrincipalID, (int)docRightsEnum) == null)
                {
                    // A user row is added only when missing, so a principal named in both the to
                    // and cc lists shares one user row.
                    if (dsDocument.Users.FindByPrincipalID(principal.PrincipalID) == null)
                    {
                        CDocDataSet.UsersRow usersRow = dsDocument.Users.NewUsersRow();
                        usersRow.PrincipalID = principal.PrincipalID;
                        usersRow.PrincipalName = principal.PrincipalName;
                        usersRow.Email = principal.Email;
                        dsDocument.Users.AddUsersRow(usersRow);
                    }

                    // Each new right starts with the Sent user status.
                    CDocDataSet.RightsRow rightsRow = dsDocument.Rights.NewRightsRow();
                    rightsRow.PrincipalID = principal.PrincipalID;
                    rightsRow.Right = (int)docRightsEnum;
                    rightsRow.UserStatus = (int)StatusEnum.Sent;
                    dsDocument.Rights.AddRightsRow(rightsRow);
                }
            }
        }

        #endregion create draft
        #region older methods

        /// <summary>
        /// Sets the document rows as draft.
        /// </summary>
        /// <param name="userID"></param>
        /// <param name="outlookMAPIObject">object representing an Outlook Object</param>
        /// <returns>CDocDataSet</returns>
        public CDocDataSet CreateDraftForWarmUpRoutine(long userID, DocTypeEnum type, object outlookMAPIObject)
        {
            // The Outlook object is handed to the resolver first, so the ResolveUserSilent call
            // inside createDraftDoc can use it.
            ResolverAgent.Instance.SetOutlookMAPIObejct(outlookMAPIObject);
            // This uses the template-object overload with no template.
            return CreateDraft(userID, type, null);
        }

        /// <summary>
        /// Sets the document rows as draft.
        /// </summary>
        /// <param name="userID"></param>
        /// <returns>CDocDataSet</returns>
        public CDocDataSet CreateDraft(long userID, DocTypeEnum type)
        {
            // The cast picks the template-dataset overload; a bare null would be ambiguous with
            // the long templateID overload.
            return CreateDraft(userID, type, (CTemplateDataset)null);
        }

        /// <summary>
        /// Sets the document rows as draft.
        /// </summary>
        /// <param name="userID"></param>
        /// <returns>CDocDataSet</returns>
        public CDocDataSet CreateDraft(long userID, DocTypeEnum type, long templateID)
        {
            // Only a positive template ID is looked up in the cache. Zero or negative means no
            // template.
            CTemplateDataset dsTemplate = (templateID > 0) ? ClientProxy.Instance.CacheAPI.GetObject<CTemplateDataset>(userID, templateID) : null;

            return CreateDraft(userID, type, dsTemplate);
        }

        /// <summary>
        /// Sets the document rows as draft.
        /// </summary>
        /// <param name="userID"></param>
        /// <returns>CDocDataSet</returns>
        public CDocDataSet CreateDraft(long userID, DocTypeEnum type, CTemplateDataset templateDS)
        {
            // No prefill source and no parent.
            return CreateDraft(userID, type, templateDS, null, null);
        }

        /// <summary>
        /// Same as the template-ID overload, but with a prefill source and a parent.
        /// </summary>
        public CDocDataSet CreateDraft(long userID, DocTypeEnum type, long templateID,
            CDocDataSet customFieldsValuesDS, CDocDataSet parentDS)
        {
            // A positive ID is fetched from the cache for this user. Any other value means no
            // template.
            CTemplateDataset dsTemplate = (templateID > 0) ? ClientProxy.Instance.CacheAPI.GetObject<CTemplateDataset>(userID, templateID) : null;

            return CreateDraft(userID, type, dsTemplate, customFieldsValuesDS, parentDS);
        }

        public CDocDataSet CreateDraft(long userID, DocTypeEnum type, CTemplateDataset templateDS,
            CDocDataSet customFieldsValuesDS, CDocDataSet parentDS)
        {
            // childCanViewParent defaults to true, so the subject, description and date rules for
            // parents apply.
            return CreateDraft(userID, type, templateDS, customFieldsValuesDS, parentDS, true);
        }
        #endregion

        #region exit point

        /// <summary>
        ///By default, don't set ASP.NET contextual attributes.
        /// </summary>
        /// <returns></returns>
        private static ExitPointContext CreateExitPointContext()
        {
            // The current account ID is used both as the user and as the delegate in the
            // exit-point account.
            long userId = ClientProxy.Instance.DelegateAgentAPI.UserAccountId;
            return new ExitPointContext(
                new ExitPointAccount { UserId = userId, DelegateId = userId }
             );
        }

        /// <summary>
        ///This method handles exit point errors by writing to the
        ///diagnostics servise and doesn't rethrow the exception.
        /// </summary>
        /// <param name="module">The faulted exit point module.</param>
        /// <param name="error">The error or execption thrown by the module.</param>
        private static void HandleExitPointError<T>(IExitPointModule<T> module, Exception error)
        {
            // The error is written to the exit-point log together with the module's name and
            // location. Nothing is rethrown, so callers continue with the next module.
            ExitPointsLog.WriteEntry(
                "Implementer '{0}' defined in '{1}' has thrown exception.",
                error, ExitPointsLog.Level.Error, module.Name, module.Location
            );
        }

        /// <summary>
        /// Activate all exit points for given client data-set.
        /// </summary>
        /// <param name="entity">The data entity to refresh.</param>
        private static void ActivateExitPoint(CDocDataSet entity)
        {
            // Exit points are skipped for a null entity, and for drafts whose first user row is
            // the long.MaxValue account.
            if (entity == null || (entity.Users.Count > 0 &&
                entity.Users[0].PrincipalID == Int64.MaxValue))
            {
                return;
            }

            //
            // Create watch to track the time process.
            // Create list to manege the exit point extnesion.
            // Create context for exit point extneions.
            var watch = new Stopwatch();
            // Only IEntityEvents modules are loaded here, unlike Duplicate, which loads
            // IItemDuplicateEvents.
            var extensions = ExitPointsManager.Instance.LoadModules<IEntityEvents>();
            // One context is created and shared by every module in this call.
            var context = CreateExitPointContext();

            //
            // Set watch and start tracking.
            watch.Start();

            //
            // Check some previous condition.
            if (extensions.Count > 0)
            {
                //
                // For each exit point extneions pass the
                // enity and the result with the status.
                foreach (var extension in extensions)
                {
                    IExitPointResult<DataSet> result;

                    // Each module sees the dataset by ref and may replace it. The caller keeps its
                    // own reference, so a replaced dataset does not reach the value CreateDraft
                    // returns.
                    try
                    {
                        //
                        // Invoke the exit point logic and get result.
                        // Where the source is the current sender object.
                        result = extension.Instance.BeforeItemEvent(context, ItemEvent.Create, ref entity);

                        //
                        // Handle not implified returns.
                        if (result == null)
                        {
                            // A null result is logged as an error and ends the whole method at
                            // once. Later modules and the timing trace are skipped, and the entity
                            // keeps any pending edits.
                            ExitPointsLog.WriteEntry(
                                "Implementer '{0}' defined in '{1}' returned no result.",
                                ExitPointsLog.Level.Error, extension.Name, extension.Location
                            );
                            // This is a return, not a continue, so it behaves differently from the
                            // Duplicate loop, where a null result only rolls back.
                            return;
                        }
                    }
                    catch (Exception exp)
                    {
                        //
                        // Handle exit point exception.
                        HandleExitPointError(extension, exp);

                        //
                        // In order to return last status.
                        continue;
                    }

                    //
                    // Trace updated result from exit point extension.
                    Log.ClientLog.Debug(
                        String.Format(
                            "Module '{0}' of exit point '{1}' returned '{2}' status with '{3}' reason on '{4}' event.",
                            extension.Name, typeof(IEntityEvents).Name, result.Status, result.Reason, ItemEvent.Create
                        )
                    );

                    //
                    // Check the status in the result.
                    switch (result.Status)
                    {
                        // Accepted and Modified both commit the current state, which becomes the
                        // rollback point for the next module.
                        case ExitPointStatus.Accepted:
                        case ExitPointStatus.Modified:
                            // The cal was must accpet the change entity.
                            entity.AcceptChanges();
                            break;

                        // Canceled rolls back to the last accepted state and throws a
                        // LogicException with the module's reason, so no draft reaches the caller.
                        case ExitPointStatus.Canceled:
                            // Reject changes in the entity.
                            entity.RejectChanges();

                            // Exit method and throw an exception.
                            throw new LogicException(result.Reason, ServerErrorCodes.CANCELED_BY_EXIT_POINT);

                        // Any other status is rejected and turned into NotImplementedException,
                        // which also ends the loop.
                        default:
                            entity.RejectChanges();
                            throw new NotImplementedException(result.Status.ToString());
                    }
                }
            }

            //
            // Stop track and trace time.
            watch.Stop();

            //
            // Trace process time.
            ExitPointsAssistant.TraceExitPointTiming(extensions, watch.ElapsedMilliseconds);
        }

        #endregion

        #region Flat view
        /// <summary>
        /// Get the flat document view.
        /// </summary>
        /// <param name="userID">The user ID.</param>
        /// <param name="dsSourceDoc">The source document.</param>
        /// <param name="doc_Fields">The DataTable fields array.</param>
        /// <param name="customFields">The custom fields array.</param>
        /// <returns>DataTable object.</returns>
        public DataTable GetFlatDocView(long userID, CDocDataSet dsSourceDoc,
            Hashtable doc_Fields, Hashtable customFields)
        {
            // Clone custom fields hash table.
            Hashtable newCustom = (Hashtable)customFields.Clone();

            // Clone our source doc "table".
            DataTable table = dsSourceDoc.Docs.Copy();
            // The primary key is dropped because a column that is part of a constraint cannot be
            // removed. Without this, removing the key column would throw.
            table.PrimaryKey = null;

            // Remove unused fields from cloned table.
            foreach (DataColumn column in dsSourceDoc.Docs.Columns)
            {
                // Keep DocID and remove unused fields.
                if (doc_Fields.ContainsValue(column.ColumnName) == false && column.ColumnName != "DocID" && column.ColumnName != "IsPrimary")
                {
                    // The loop runs over the source table's columns while removing from the copy,
                    // so the collection being enumerated is never changed. DocID and IsPrimary are
                    // always kept.
                    table.Columns.Remove(column.ColumnName);
                }
            }

            // Init custom fields ids array.
            long[] fieldsIDs = new long[newCustom.Count];
            // The custom field keys are the field IDs. They are later unboxed with (long), so
            // callers must store them as long values.
            newCustom.Keys.CopyTo(fieldsIDs, 0);

            // Get all custom fields in one go.
            FieldDataSet[] customFieldsDS = ClientProxy.Instance.CacheAPI.GetObjects<FieldDataSet>(userID, fieldsIDs);

            // Add custom fields columns.
            for (int i = 0; i < customFieldsDS.Length; i++)
            {
                // Each returned field gets a string column named after it. Its hashtable entry is
                // replaced by that column, and the caller's hashtable is untouched because a clone
                // is used.
                newCustom[customFieldsDS[i].ABFields[0].FieldID] = table.Columns.Add(customFieldsDS[i].ABFields[0].Name, typeof(string));
            }

            // Run on cloned table and add custom fields values.
            for (int i = 0; i < table.Rows.Count; i++)
            {
                // Get document row.
                CDocDataSet.DocsRow docRow = dsSourceDoc.Docs[i];

                // Row i of the copy matches row i of the source because Copy keeps order and
                // deleted rows. Deleted rows and rows without a template keep DBNull in every
                // custom column.
                if (docRow.RowState != DataRowState.Deleted && !docRow.IsCustomTemplateIDNull() && docRow.CustomTemplateID != 0)
                {
                    // Get template.
                    CTemplateDataset templateDataSet = ClientProxy.Instance.CacheAPI.GetObject<CTemplateDataset>(userID, docRow.CustomTemplateID);

                    // Run on new custom fields.
                    foreach (DictionaryEntry item in newCustom)
                    {
                        // Entries still holding their original value, meaning fields the cache did
                        // not return, get no column and are skipped.
                        if (item.Value is DataColumn)
                        {
                            // Each cell holds the display text for the field, based on its usage
                            // and on who is viewing.
                            table.Rows[i][(DataColumn)item.Value] = getFieldValueByUsage(userID, templateDataSet, dsSourceDoc, docRow.DocID, (long)item.Key);
                        }
                    }
                }
            }

            // Returns a detached table; changes to it do not reach the source dataset.
            return table;
        }

        /// <summary>
        /// Gets the value according to FieldUsageEnum.
        /// </summary>
        /// <param name="userID">The user ID.</param>
        /// <param name="template">Current template dataset.</param>
        /// <param name="docs">Current document dataset.</param>
        /// <param name="docID">Custom field document ID.</param>
        /// <param name="fieldID">FieldsID array.</param>
        /// <returns></returns>
        private object getFieldValueByUsage(long userID, CTemplateDataset template, CDocDataSet docs, long docID, long fieldID)
        {
            // A field missing from the document's template gives DBNull, so an unrelated template
            // leaves the cell empty.
            CTemplateDataset.FieldsRow fieldsRow = template.Fields.FindByFieldID(fieldID);

            if (fieldsRow == null)
            {
                return DBNull.Value;
            }

            switch ((FieldUsageEnum)fieldsRow.Usage)
            {
                // Creator fields hold one document-level value under principal 0, the same for
                // every viewer.
                case FieldUsageEnum.CREATOR_ONLY:
                case FieldUsageEnum.CREATOR_AND_RECIPIENTS:
                    // Creator field values are document-level and are stored under
                    // PrincipalID 0.
                    CDocDataSet.CustomFieldsRow localRow = docs.CustomFields.FindByDocIDFieldIDPrincipalID(docID, fieldID, 0);
                    return getFieldViewValue(userID, template, fieldID, extractFieldValue(localRow));

                // Response fields depend on the viewer: the creator sees everyone's answers, while
                // anyone else sees only their own.
                case FieldUsageEnum.RECIPIENTS_PUBLIC:
                case FieldUsageEnum.RECIPIENTS_PRIVATE:
                    // FindByDocID is assumed to find the row, since docID came from the same
                    // table.
                    if (docs.Docs.FindByDocID(docID).CreatedBy == userID)
                    {
                        StringBuilder builder = new StringBuilder();
                        string expression =
                            docs.CustomFields.DocIDColumn.ColumnName + " = " + docID + " And " +
                            docs.CustomFields.FieldIDColumn.ColumnName + " = " + fieldID + " And " +
                            docs.CustomFields.PrincipalIDColumn.ColumnName + " <> 0";
                        // The view shows current rows only, so deleted responses are left out.
                        // Principal 0 is excluded because that is the document-level slot.
                        DataView dv = new DataView(docs.CustomFields, expression, "", DataViewRowState.CurrentRows);

                        // With no responses the creator sees an empty cell, not an empty string.
                        if (dv.Count == 0) return DBNull.Value;

                        // Each response is written as "name: value, " using the responder's user
                        // row. Order follows the view's default.
                        foreach (DataRowView drv in dv)
                        {
                            CDocDataSet.CustomFieldsRow row = (CDocDataSet.CustomFieldsRow)drv.Row;
                            builder.
                                Append(docs.Users.FindByPrincipalID(row.PrincipalID).PrincipalName).
                                Append(": ").
                                Append(getFieldViewValue(userID, template, fieldID, extractFieldValue(row))).
                                Append(", ");
                        }

                        // Cuts the final ", ", so two responses read as name, colon, value, a
                        // comma and the second pair.
                        return builder.ToString(0, builder.Length - 2);
                    }
                    else
                    {
                        // A non-creator reads only the row stored under their own principal ID. A
                        // missing row gives DBNull through extractFieldValue.
                        return getFieldViewValue(userID, template, fieldID, extractFieldValue(docs.CustomFields.FindByDocIDFieldIDPrincipalID(docID, fieldID, userID)));
                    }

                // Other usage values have no displayable value in the flat view.
                default:
                    return DBNull.Value;
            }
        }

        /// <summary>
        /// Extract values from CDocDataSet.CustomFieldsRow
        /// </summary>
        /// <param name="row">CustomFildsRow object</param>
        /// <returns>CustomFildsRow value.</returns>
        private object extractFieldValue(CDocDataSet.CustomFieldsRow row)
        {
            // A missing row gives null, which getFieldViewValue turns into DBNull.
            if (row == null)
            {
                return null;
            }

            // The value columns are checked in a fixed order: string, int, float, date. The first
            // non-null one wins, so a row with both a string and a date yields the string.
            if (!row.IsStringValueNull())
            {
                return row.StringValue;
            }

            if (!row.IsIntValueNull())
            {
                return row.IntValue;
            }

            if (!row.IsFloatValueNull())
            {
                return row.FloatValue;
            }

            if (!row.IsDateValueNull())
            {
                return row.DateValue;
            }

            // A row with every value column null counts as no value.
            return null;
        }

        /// <summary>
        /// Gets  the display value of a custom field according to its properties.
        /// </summary>
        /// <param name="userID">User ID.</param>
        /// <param name="template">TemplateDataSet object.</param>
        /// <param name="fieldID">Custom field ID.</param>
        /// <param name="value">Custom field value.</param>
        /// <returns>Custom field value.</returns>
        private object getFieldViewValue(long userID, CTemplateDataset template, long fieldID, object value)
        {
            // A missing value is shown as DBNull, so the DataTable cell stays empty.
            if (value == null)
            {
                return DBNull.Value;
            }

            // The field definition is read from the cache under the viewer's identity. A null
            // result is reported as insufficient privileges.
            FieldDataSet fieldDataSet = ClientProxy.Instance.CacheAPI.GetObject<FieldDataSet>(userID, fieldID);

            if (fieldDataSet == null)
            {
                ExceptionHandler.Instance.Publish(Errors.InsufficientPrivileges);
            }

            // The stored value is formatted by the field's data type. Each branch casts to the
            // type it expects.
            switch ((FieldDataTypeEnum)fieldDataSet.ABFields[0].DataType)
            {
                case FieldDataTypeEnum.BOOL:
                    // Booleans are shown through their string form.
                    return value.ToString();

                case FieldDataTypeEnum.DATE:
                    // Dates use the current culture's short date format, without time.
                    return ((DateTime)value).ToShortDateString();

                case FieldDataTypeEnum.FLOAT:
                    // Floats keep at most two decimals without padding. For example, 3.14159 shows
                    // as "3.14" and 2.0 as "2".
                    return ((double)value).ToString("0.##");

                case FieldDataTypeEnum.TEXT:
                case FieldDataTypeEnum.USER:
                    return value;

                case FieldDataTypeEnum.LOOKUP:
                    // A single lookup ID is replaced by its text from the template's lookup table.
                    return getLookupValue(template, (long)value);

                case FieldDataTypeEnum.MULTILOOKUP:
                    // A multi-lookup value is a comma-separated list of lookup IDs. Each ID is
                    // resolved in turn.
                    string[] items = ((string)value).Split(',');

                    if (items == null || items.Length == 0)
                    {
                        return null;
                    }

                    StringBuilder builder = new StringBuilder();

                    for (int i = 0; i < items.Length; i++)
                    {
                        builder.Append(getLookupValue(template, long.Parse(items[i])) + ", ");
                    }

                    // The last ", " is removed, so IDs 7 and 9 show as their two texts joined by
                    // ", ".
                    return builder.ToString(0, builder.Length - 2);

                default:
                    return value;
            }
        }

        /// <summary>
        /// Gets the look up value.
        /// </summary>
        /// <param name="template">TemplateDataSet object</param>
        /// <param name="lookupID">The lookup key ID.</param>
        /// <returns>Loock up value.</returns>
        private string getLookupValue(CTemplateDataset template, long lookupID)
        {
            // Lookup IDs are matched in the template's lookup table with a DataTable filter.
            CTemplateDataset.LookupValuesRow[] rows =
                (CTemplateDataset.LookupValuesRow[])template.LookupValues.Select("LookupID = " + lookupID);

            if (rows != null && rows.Length > 0)
            {
                return rows[0].Value;
            }

            // An unknown lookup ID shows as an empty string.
            return "";
        }

        /// <summary>
        /// Gets the user status table.
        /// </summary>
        /// <param name="userID">The user ID.</param>
        /// <param name="dsDoc">A CDocDataSet object.</param>
        /// <returns>A DataTable object.</returns>
        public DataTable GetUserStatusTable(long userID, CDocDataSet dsDoc)
        {
            // The table is returned even for a null dataset, just without columns or rows.
            DataTable dt = new DataTable();

            if (dsDoc != null)
            {
                CTemplateDataset.FieldsRow[] rows = null;
                // The template is fetched from the cache. When it is null, the table holds only
                // the three fixed columns.
                CTemplateDataset dsTemplate = ClientProxy.Instance.CacheAPI.GetObject<CTemplateDataset>(userID, dsDoc.Docs[0].CustomTemplateID);

                // The filter is finished below, once it is known whether the viewer is the
                // creator.
                string expression = "Usage in (";
                string m_sortBy = "SortIndex";

                string resUserName = Captions.ResponseFieldsColumnUserName;
                string resUserStatus = Captions.ResponseFieldsColumnUserStatus;
                string resStatusDate = Captions.ResponseFieldsColumnStatusDate;

                // The three fixed columns use English names as keys, with localized captions for
                // display.
                dt.Columns.Add("User Name", System.Type.GetType("System.String")).Caption = resUserName;
                dt.Columns.Add("User Statuses", System.Type.GetType("System.Int32")).Caption = resUserStatus;
                dt.Columns.Add("Statuses Date", System.Type.GetType("System.DateTime")).Caption = resStatusDate;

                DataColumn dataColumn;
                DataRow dataRow = null;
                long colKey;

                // Response-field columns are added only when the template could be loaded.
                if (dsTemplate != null)
                {
                    // The creator also gets private response columns. Others only get public ones.
                    if (dsDoc.Docs[0].CreatedBy == userID)
                    {
                        // The creator's filter lists both private and public usages.
                        expression += ((int)FieldUsageEnum.RECIPIENTS_PRIVATE).ToString() + ", " +
                            ((int)FieldUsageEnum.RECIPIENTS_PUBLIC).ToString() + ")";
                    }
                    else
                    {
                        expression += ((int)FieldUsageEnum.RECIPIENTS_PUBLIC).ToString() + ")";
                    }

                    // The response fields are ordered by SortIndex, which also sets the order of
                    // the columns.
                    rows = dsTemplate.Fields.Select(expression, m_sortBy) as CTemplateDataset.FieldsRow[];

                    foreach (CTemplateDataset.FieldsRow row in rows)
                    {
                        colKey = row.FieldID;
                        // Columns are keyed by the field ID as a string. Rows later fill them with
                        // the same key.
                        dataColumn = new DataColumn(colKey.ToString());
                        dataColumn.Caption = row.Name;
                        // This extended property marks the column as a response field for code
                        // that reads the table.
                        dataColumn.ExtendedProperties.Add("ResponseField", true);

                        // The column type follows the field's data type. Lookup, multi-lookup,
                        // text and user fields become strings because their display text is
                        // stored.
                        switch (row.DataType)
                        {
                            case (int)FieldDataTypeEnum.MULTILOOKUP:
                            case (int)FieldDataTypeEnum.LOOKUP:
                            case (int)FieldDataTypeEnum.TEXT:
                            case (int)FieldDataTypeEnum.USER:
                                dataColumn.DataType = System.Type.GetType("System.String");
                                dt.Columns.Add(dataColumn);
                                break;

                            case (int)FieldDataTypeEnum.FLOAT:
                                dataColumn.DataType = System.Type.GetType("System.Double");
                                dt.Columns.Add(dataColumn);
                                break;

                            case (int)FieldDataTypeEnum.DATE:
                                dataColumn.DataType = System.Type.GetType("System.DateTime");
                                dt.Columns.Add(dataColumn);
                                break;

                            // Bool fields get a Boolean column and are filled from the row's int
                            // value.
                            case (int)FieldDataTypeEnum.BOOL:
                                // Apparantly since we also save the display string
                                // of the boolean value there's no sense in odering
                                // it by int.
                                dataColumn.DataType = System.Type.GetType("System.Boolean");
                                dt.Columns.Add(dataColumn);
                                break;
                        }
                    }
                }

                // Rows are built only for recipients, sorted by SortIndex. Viewers and
                // administrators get no row.
                expression = "Right = " + ((int)DocRightsEnum.RECIPIENT).ToString();
                m_sortBy = "SortIndex";

                CDocDataSet.RightsRow[] drows = dsDoc.Rights.Select(expression, m_sortBy) as CDocDataSet.RightsRow[];

                dataRow = null;

                foreach (CDocDataSet.RightsRow rightsRow in drows)
                {
                    // The viewer's own recipient entry is left out of the table.
                    if (rightsRow.PrincipalID != userID)
                    {
                        dataRow = dt.NewRow();
                        dataRow["User Name"] = rightsRow.UsersRow.PrincipalName;
                        // A null user status shows as 0.
                        dataRow["User Statuses"] = (rightsRow.IsUserStatusNull()) ? 0 : rightsRow.UserStatus;
                        // A null status date falls back to the document's creation time.
                        dataRow["Statuses Date"] = (rightsRow.IsStatusDateNull()) ? dsDoc.Docs[0].CreatedOn : rightsRow.StatusDate;

                        if (dsTemplate != null)
                        {
                            foreach (CTemplateDataset.FieldsRow frow in rows)
                            {
                                // Each response is looked up by document, field and this
                                // recipient's principal ID. A missing response leaves DBNull.
                                CDocDataSet.CustomFieldsRow crow = dsDoc.CustomFields.FindByDocIDFieldIDPrincipalID(dsDoc.Docs[0].DocID, frow.FieldID, rightsRow.PrincipalID);
                                object fieldValue = DBNull.Value;

                                if (crow != null)
                                {
                                    switch (frow.DataType)
                                    {
                                        // We need to Display string for this fields for the "Export-to-excel" option.
                                        case (int)FieldDataTypeEnum.MULTILOOKUP:
                                        case (int)FieldDataTypeEnum.LOOKUP:
                                        case (int)FieldDataTypeEnum.TEXT:
                                        case (int)FieldDataTypeEnum.USER:
                                            // String-like fields show the stored display string,
                                            // or "" when it is null.
                                            fieldValue = (crow.IsFieldDisplayStringNull()) ? "" : crow.FieldDisplayString;
                                            break;

                                        case (int)FieldDataTypeEnum.FLOAT:
                                            if (!crow.IsFloatValueNull())
                                                fieldValue = crow.FloatValue;
                                            break;

                                        case (int)FieldDataTypeEnum.DATE:
                                            if (!crow.IsDateValueNull())
                                                fieldValue = crow.DateValue;
                                            break;

                                        case (int)FieldDataTypeEnum.BOOL:
                                            // A bool response is taken from IntValue, since the
                                            // row has no separate bool column.
                                            if (!crow.IsIntValueNull())
                                                fieldValue = crow.IntValue;
                                            break;
                                    }
                                }

                                dataRow[frow.FieldID.ToString()] = fieldValue;
                            }
                        }

                        // The row is added only after every field cell is set.
                        dt.Rows.Add(dataRow);
                    }
                }
            }

            return dt;
        }

        /// <summary>
        /// Creates a custom field rows.
        /// </summary>
        /// <param name="dsDoc">A CDocDataSet object.</param>
        /// <param name="dsTemplate">A template data set.</param>
        /// <param name="userId">User Id</param>
        /// <param name="usageValues">Field usages to create rows for.</param>
        public void CreateCustomFieldRows(CDocDataSet dsDoc, CTemplateDataset dsTemplate, long userId, FieldUsageEnum[] usageValues)
        {
            // An empty filter means no rows are created, which happens when usageValues is null or
            // empty.
            string filterExpression = string.Empty;

            if ((usageValues != null) && (usageValues.Length > 0))
            {
                // The filter selects enabled template fields whose usage is in the given list.
                filterExpression += "Enabled = True AND Usage in (";

                foreach (SelraNia.Common.Types.FieldUsageEnum fieldUsage in usageValues)
                    filterExpression += ((int)fieldUsage).ToString() + ",";

                // The trailing comma is cut and the list closed, giving Enabled = True AND Usage
                // in (x,y) for two usages.
                filterExpression = filterExpression.Remove(filterExpression.LastIndexOf(',')) + ")";
            }

            if (filterExpression != string.Empty)
            {
                // Matching fields come back in the table's default order, and one custom-field row
                // is created for each.
                CTemplateDataset.FieldsRow[] fieldsRows = (CTemplateDataset.FieldsRow[])dsTemplate.Fields.Select(filterExpression);

                foreach (CTemplateDataset.FieldsRow fieldsRow in fieldsRows)
                {
                    CDocDataSet.CustomFieldsRow row = dsDoc.CustomFields.NewCustomFieldsRow();
                    // The creator's values are stored under principal 0 as document-level values.
                    // Any other user's values are stored under their own ID, as responses.
                    row.PrincipalID = (userId == dsDoc.Docs[0].CreatedBy ? 0 : userId);
                    row.FieldID = fieldsRow.FieldID;
                    row.FieldName = fieldsRow.Name;
                    row.DocID = dsDoc.Docs[0].DocID;
                    // Restore last values as default
                    SetCustomFieldDefaultValue(dsTemplate, fieldsRow, row, userId);
                    // The data type and usage are written after the default is restored, so the
                    // default helpers must not depend on them.
                    row.FieldDataType = fieldsRow.DataType;
                    row.FieldUsage = fieldsRow.Usage;
                    dsDoc.CustomFields.AddCustomFieldsRow(row);
                }
            }
        }

        #endregion

        #region Restore Last Values as Defaults
        /// <summary>
        /// Sets the current field default value
        /// </summary>
        /// <param name="dsTemplate">Template DataSet</param>
        /// <param name="fieldRow">Field row in the dataset</param>
        /// <param name="customFieldRow">Custom field row</param>
        /// <param name="userId">User ID</param>
        private void SetCustomFieldDefaultValue(
            CTemplateDataset dsTemplate,
            CTemplateDataset.FieldsRow fieldRow,
            CDocDataSet.CustomFieldsRow customFieldRow,
            long userId)
        {
            // Check if we need to do anchthing
            if ((dsTemplate == null) || (fieldRow == null)) { return; }

            // This holds the template default text used by the type-specific restore helpers, and
            // is also written to the error log on failure.
            string restoredValue;
            long templateId = (dsTemplate != null ? dsTemplate.Template[0].TemplateID : 0);

            // The filter selects the stored template default for this field.
            string filterExpression = string.Format("TemplateID = {0} AND FieldID = -1 AND CustomFieldID = {1}", templateId, fieldRow.FieldID);

            // Only the first matching default row is used.
            DataRow[] dirtyDefaultValue = dsTemplate.FieldsDefaults.Select(filterExpression);

            // This key identifies the user's personal default for this field and template. The
            // helpers and local storage use it to find a saved value.
            string restoreToken = CustomCommandsHelper.GetPersonalDefaultValueKey(fieldRow.FieldID, templateId, userId);

            // Empty default value will be the user's stored default
            restoredValue = dirtyDefaultValue.Length > 0 ? dirtyDefaultValue[0]["Value"] as string : null;

            // Every failure in the restore helpers, parsing included, is logged and swallowed, so
            // the field simply keeps no default.
            try
            {
                switch (fieldRow.DataType)
                {
                    case (int)SelraNia.Common.Types.FieldDataTypeEnum.BOOL:
                        // The text is reduced to "1" or "0". For example, " TRUE " and "1" give
                        // "1", while null or any other text gives "0".
                        CustomCommandsHelper.RestoreDefaultBool(restoredValue != null &&
                            (restoredValue.ToLower().Trim() == "true" || restoredValue == "1") ? "1" : "0", restoreToken, customFieldRow);
                        break;
                    case (int)SelraNia.Common.Types.FieldDataTypeEnum.LOOKUP:
                        CustomCommandsHelper.RestoreDefaultLookup(restoredValue, restoreToken, fieldRow, customFieldRow);
                        break;
                    case (int)SelraNia.Common.Types.FieldDataTypeEnum.MULTILOOKUP:
                        CustomCommandsHelper.RestoreDefaultMultiLookup(restoredValue, restoreToken, fieldRow, customFieldRow);
                        break;
                    case (int)SelraNia.Common.Types.FieldDataTypeEnum.TEXT:
                        // Text fields treat a missing template default as an empty string.
                        restoredValue = restoredValue ?? string.Empty;
                        CustomCommandsHelper.RestoreDefaultText(restoredValue, restoreToken, customFieldRow);
                        break;
                    case (int)SelraNia.Common.Types.FieldDataTypeEnum.USER:
                        // User fields are restored from the personal default key only, with no
                        // template default.
                        CustomCommandsHelper.RestoreDefaultUser(restoreToken, customFieldRow);
                        break;
                    case (int)SelraNia.Common.Types.FieldDataTypeEnum.FLOAT:
                        CustomCommandsHelper.RestoreDefaultNumeric(restoredValue, restoreToken, customFieldRow);
                        break;
                    case (int)SelraNia.Common.Types.FieldDataTypeEnum.DATE:
                        // The date default is relative to today, with the time part at midnight.
                        DateTime dueDate = DateTime.Today;
                        double result = 0;

                        if (!string.IsNullOrEmpty(restoredValue))
                        {
                            // The first five characters, the length of "Today", are skipped and
                            // the rest is read as a day offset. For example, "Today+3" gives today
                            // plus 3 days. A value of exactly "Today" fails to parse and stays
                            // today. A value shorter than five characters throws and is logged
                            // below.
                            if (Double.TryParse(restoredValue.Substring("Today".Length), out result))
                            {
                                dueDate = dueDate.AddDays(result);
                            }
                            else
                            {
                                dueDate = DateTime.Today;
                            }
                            // A template default is written only when one exists. Otherwise the
                            // row is left unchanged by this step.
                            customFieldRow.DateValue = dueDate;
                            customFieldRow.FieldDisplayString = dueDate.ToShortDateString();
                        }
                        // A non-empty personal value in local storage is applied after the
                        // template default and so overrides it.
                        string privateValue = ClientProxy.Instance.LocalStorageAPI.Read<string>(restoreToken, string.Empty);
                        if (!string.IsNullOrEmpty(privateValue))
                        {
                            Log.ClientLog.Debug("Restoring default value from private defaults! " + privateValue);
                            // The stored text is converted with the current culture and used as
                            // the display string as well.
                            customFieldRow.DateValue = Convert.ToDateTime(privateValue);
                            customFieldRow.FieldDisplayString = privateValue;
                        }
                        break;
            }
        }
        catch (Exception exp)
        {
        // The log entry names the template, the field and the template default that was being
        // applied.
        Log.ClientLog.Error("Failed setting default value for Template " + templateId + ", field " + fieldRow.FieldID + " with default value " + restoredValue, exp);
    }
}

        /// <summary>
        /// Sets dynamic value for DATE field with "TODAY + X"-like default alue
        /// </summary>
        /// <param name="customFieldRow"></param>
        /// <param name="defaultValueRow"></param>
        private void SetDateFieldDefaultValue(CDocDataSet.CustomFieldsRow customFieldRow, CTemplateDataset.FieldPropertiesRow defaultValueRow)
        {
            // Check if we need to do anchthing
            if (string.IsNullOrEmpty(defaultValueRow.Value))
            {
                // An empty default clears both the date and its display string.
                customFieldRow.SetDateValueNull();
                customFieldRow.FieldDisplayString = "";
                return;
            }

            // The same relative-date rule as in SetCustomFieldDefaultValue applies: the first five
            // characters are skipped and the rest is read as a day offset from today.
            DateTime dueDate = DateTime.Today;
            double result = 0;

            // An unparsable offset falls back to today. A value shorter than five characters
            // throws here, and this method has no handler of its own.
            if (Double.TryParse(defaultValueRow.Value.Substring("Today".Length), out result))
            {
                dueDate = dueDate.AddDays(result);
            }
            else
            {
                dueDate = DateTime.Today;
            }
            // The display string is written together with the date so the two stay consistent.
            customFieldRow.DateValue = dueDate;
            customFieldRow.FieldDisplayString = dueDate.ToShortDateString();
        }

        /// <summary>
        /// Restore default value for field
        /// </summary>
        /// <param name="dsTemplate">Template dataset</param>
        /// <param name="customFieldRow">Custom field row</param>
        private void SetCustomFieldDynamicValue(CTemplateDataset dsTemplate, CDocDataSet.CustomFieldsRow customFieldRow)
        {
            // Only date fields have a dynamic value. Every other type is left as copied.
            if (customFieldRow.FieldDataType == (int)FieldDataTypeEnum.DATE)
            {
                // The date default comes from the template's field properties, looked up by data
                // type and field ID.
                CTemplateDataset.FieldPropertiesRow defaultValueRow = GetFieldDefaultValueRow(dsTemplate, customFieldRow.FieldDataType, customFieldRow.FieldID);
                // SetDateFieldDefaultValue is reached only with a non-empty value, so its
                // empty-value branch is not used from here.
                if ((defaultValueRow != null) && !defaultValueRow.IsValueNull() && !string.IsNullOrEmpty(defaultValueRow.Value))
                {
                    // The date is recomputed relative to today, so a copied "Today+N" field moves
                    // with the duplication date.
                    SetDateFieldDefaultValue(customFieldRow, defaultValueRow);
                }
            }
        }
        #endregion

        #region Defaults Getting Metods
        /// <summary>
        /// private method which will get the default value row from the Template field properties table.
        /// </summary>
        /// <param name="template">A CTemplateDataset object.</param>
        /// <param name="field">Custom field row.</param>
        /// <returns>The default value row.</returns>
        private CTemplateDataset.FieldPropertiesRow GetFieldDefaultValueRow(CTemplateDataset template, CTemplateDataset.FieldsRow field)
        {
            // Convenience overload that reads the data type and ID from the template field row.
            return GetFieldDefaultValueRow(template, field.DataType, field.FieldID);
        }
        /// <summary>
        /// private method which will get the default value row from the Template field properties table.
        /// </summary>
        /// <param name="template">A CTemplateDataset object.</param>
        /// <param name="dataType">Custom field data type.</param>
        /// <param name="fieldId">Custom field ID.</param>
        /// <returns>The default value row.</returns>
        private CTemplateDataset.FieldPropertiesRow GetFieldDefaultValueRow(CTemplateDataset template, int dataType, long fieldId)
        {
            //default return value.
            string key = "";

            // Each supported data type has its own property key. Any other type keeps the empty
            // key, which the lookup below then searches for.
            switch (dataType)
            {
                case (int)SelraNia.Common.Types.FieldDataTypeEnum.BOOL:
                    key = "AB_Bool.AB_Bool_DefaultValue";
                    break;
                case (int)SelraNia.Common.Types.FieldDataTypeEnum.TEXT:
                    key = "AB_Text.AB_Text_DefaultValue";
                    break;
                case (int)SelraNia.Common.Types.FieldDataTypeEnum.FLOAT:
                    key = "AB_Numeric.AB_Numeric_DefaultValue";
                    break;
                case (int)SelraNia.Common.Types.FieldDataTypeEnum.DATE:
                    key = "AB_Date.AB_Date_DefaultValue";
                    break;
            }

            // The lookup is by field ID and key in FieldProperties, returning null when there is
            // no such property.
            return template.FieldProperties.FindByFieldIDKey(fieldId, key);
        }

        /// <summary>
        /// Private method which will return a string of the default look up fileld from the Template Field Values table.
        /// </summary>
        /// <param name="field">Field row in the CTemplateDataset.  </param>
        /// <returns></returns>
        private string getLookUpDefaultValue(CTemplateDataset.FieldsRow field)
        {
            // Builds the lookup default as IDs: a single ID for a lookup field, or a
            // comma-separated list for a multi-lookup field.
            string lookUpDefaultValue = "";

            // Rows are visited in the order the child relation returns them, so the first flagged
            // default wins for single lookups.
            foreach (CTemplateDataset.LookupValuesRow lookUpValuesRow in field.GetLookupValuesRows())
            {
                if (lookUpValuesRow.IsDefault)
                {
                    lookUpDefaultValue += lookUpValuesRow.LookupID.ToString();

                    // A single lookup stops at its first default before any comma is added.
                    if (field.DataType == (int)SelraNia.Common.Types.FieldDataTypeEnum.LOOKUP)
                        break;

                    lookUpDefaultValue += ",";
                }
            }

            // The trailing comma from the last multi-lookup entry is removed, so defaults 7 and 9
            // give "7,9". No defaults give "".
            return lookUpDefaultValue.Trim(',');
        }

        /// <summary>
        /// Private method which will return a string of the default look up fileld display string.
        /// </summary>
        /// <param name="field">Field row in the CTemplateDataset.  </param>
        /// <returns></returns>
        private string getLookUpDefaultValueDisplayString(CTemplateDataset.FieldsRow field)
        {
            // Display-text counterpart of getLookUpDefaultValue: the same selection, but lookup
            // texts are joined instead of IDs.
            string lookUpDefaultValue = "";

            foreach (CTemplateDataset.LookupValuesRow lookUpValuesRow in field.GetLookupValuesRows())
            {
                if (lookUpValuesRow.IsDefault)
                {
                    // Texts are joined exactly as stored, with no space after the comma.
                    lookUpDefaultValue += lookUpValuesRow.Value;

                    if (field.DataType == (int)SelraNia.Common.Types.FieldDataTypeEnum.LOOKUP)
                        break;

                    lookUpDefaultValue += ",";
                }
            }

            // Trim removes the trailing separator, but also any comma at the very start or end of
            // the first or last text.
            return lookUpDefaultValue.Trim(',');
        }
        #endregion

        #region Helpers

        /// <summary>
        /// Gets user email address
        /// </summary>
        /// <param name="userId"></param>
        /// <returns></returns>
        private string GetEmail(long userId)
        {
            // Handle system account
            if (userId == long.MaxValue)
            {
                // The long.MaxValue account gets the shared system address without a server call.
                return CommonStrings.SystemEMail;
            }

            // Every other user's address is fetched from the delegate API on each call, without
            // caching here.
            return ClientProxy.Instance.DelegateAgentAPI.GetUserEmail(userId);
        }

        #endregion
    }
}
