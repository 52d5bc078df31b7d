// Stands in for the SelraNia server's item logic: tasks, meetings and decisions kept as CDocDataSets,
// with their recipients (Rights), custom fields, attachments and activities; statuses move by the
// state machine of the item's template; every change is queued for the polling of the users it
// concerns.
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.DataSets;
using SelraNia.Common.Logging;
using SelraNia.Common.StateMachines;
using SelraNia.Common.Types;

namespace SelraNia.Server
{
    /// <summary>
    /// The item logic; callers hold the store's lock.
    /// </summary>
    internal static class Items
    {
        /// <summary>Columns of Docs that only the server sets.</summary>
        private static readonly string[] ServerColumns =
        {
            "DocID", "TStamp", "Status", "UserStatus", "StatusDate", "CreatedBy", "CreateByDelegate", "CreatedOn",
            "ModifiedBy", "ModifiedOn", "DetailsTStamp", "FolderID", "FolderName", "AttachmentCount", "IsDirty",
            "CustomTemplateName", "Recipients", "IsPrimary"
        };

        /// <summary>User statuses after which the user has nothing left to do on the item.</summary>
        private static readonly StatusEnum[] Closed =
        {
            StatusEnum.Completed, StatusEnum.Rejected, StatusEnum.Forwarded, StatusEnum.Canceled, StatusEnum.Closed,
            StatusEnum.Declined
        };

        /// <summary>Statuses the client gives a new item it publishes at once.</summary>
        private static readonly StatusEnum[] Publishing =
        {
            StatusEnum.Published, StatusEnum.MeetingPublished, StatusEnum.DecisionPublished, StatusEnum.Sent
        };

        private static Store S
        {
            get { return Store.Instance; }
        }

        #region Finding

        public static CDocDataSet Find(long docID)
        {
            return S.Items.FirstOrDefault(i => i.PrimaryDoc.DocID == docID);
        }

        /// <summary>
        /// The item, when the account may see it.
        /// </summary>
        public static CDocDataSet Get(long docID, long accountID)
        {
            CDocDataSet item = Find(docID);
            if (item == null)
            {
                throw ServiceBase.Fail(ServerErrorCodes.DOC_DOESNT_EXIST, "Item #" + docID + " does not exist.");
            }
            if (RightOf(item, accountID) == DocRightsEnum.NONE)
            {
                throw ServiceBase.Fail(ServerErrorCodes.NO_PERMISSION, "User #" + accountID + " has no right on item #" + docID + ".");
            }
            return item;
        }

        /// <summary>
        /// The items the account may see and has not moved to its recycle bin.
        /// </summary>
        public static IEnumerable<CDocDataSet> Visible(long accountID)
        {
            return S.Items.Where(i => RightOf(i, accountID) != DocRightsEnum.NONE && !InRecycle(i, accountID));
        }

        /// <summary>
        /// The account's strongest right on the item (ADMINISTRATOR first), its own or a group's.
        /// </summary>
        public static DocRightsEnum RightOf(CDocDataSet item, long accountID)
        {
            HashSet<long> principals = new HashSet<long>(Users.GroupsOf(accountID));
            principals.Add(accountID);
            int best = 0;
            foreach (CDocDataSet.RightsRow row in item.Rights)
            {
                if (principals.Contains(row.PrincipalID) && (best == 0 || row.Right < best))
                {
                    best = row.Right;
                }
            }
            return (DocRightsEnum)best;
        }

        public static bool InRecycle(CDocDataSet item, long accountID)
        {
            return S.Recycle.Select("DocID = " + item.PrimaryDoc.DocID + " AND PrincipalID = " + accountID).Length > 0;
        }

        #endregion

        #region Create and update

        /// <summary>
        /// Stores a new item the account creates; a status the client gives for publishing sends it.
        /// </summary>
        public static CDocDataSet Create(CDocDataSet incoming, long accountID, long callerID)
        {
            CDocDataSet item = (CDocDataSet)incoming.Copy();
            item.EnforceConstraints = false;
            JoinNewUsers(item);
            CDocDataSet.DocsRow doc = item.PrimaryDoc;
            if (doc == null)
            {
                throw ServiceBase.Fail(ServerErrorCodes.INVALID_DATA, "The item has no Docs row.");
            }
            if (doc.IsNull("DocType") || doc.DocType < (int)DocTypeEnum.Task || doc.DocType > (int)DocTypeEnum.Decision)
            {
                throw ServiceBase.Fail(ServerErrorCodes.WRONG_ENTITY_TYPE, "The item's DocType is not a task, meeting or decision.");
            }
            Renumber(item, doc.DocID, S.NextID("Doc"));

            CTemplateDataset template = Templates.Find(doc.IsNull("CustomTemplateID") ? 0 : doc.CustomTemplateID) ??
                Templates.Default(accountID, (DocTypeEnum)doc.DocType);
            if (template == null || template.Template[0].DocType != doc.DocType)
            {
                throw ServiceBase.Fail(ServerErrorCodes.TEMPLATE_DOESNT_EXIST, "No template of this item's type.");
            }
            doc.CustomTemplateID = template.Template[0].TemplateID;
            doc.CustomTemplateName = template.Template[0].Name;
            doc.CreatedBy = accountID;
            if (callerID != accountID)
            {
                doc.CreateByDelegate = callerID;
            }
            if (doc.IsNull("FromUser") || doc.FromUser <= 0)
            {
                doc.FromUser = accountID;
            }
            doc.ModifiedBy = accountID;
            doc.CreatedOn = doc.ModifiedOn = DateTime.Now;
            doc.TStamp = doc.DetailsTStamp = 1;
            doc.IsPrimary = true;
            StatusEnum requested = doc.IsNull("Status") ? StatusEnum.Draft : (StatusEnum)doc.Status;
            doc.Status = (int)StatusEnum.NoStatus;

            if (item.Rights.FindByPrincipalIDRight(accountID, (int)DocRightsEnum.ADMINISTRATOR) == null)
            {
                AddRight(item, accountID, DocRightsEnum.ADMINISTRATOR);
            }
            foreach (CDocDataSet.RightsRow row in item.Rights)
            {
                CheckPrincipal(row.PrincipalID);
                row["UserStatus"] = DBNull.Value;
            }
            foreach (CDocDataSet.ActivitiesRow row in item.Activities.ToArray())
            {
                NewActivity(item, row, accountID, callerID);
            }
            foreach (CDocDataSet.AttachmentsRow row in item.Attachments.ToArray())
            {
                NewAttachment(item, row, accountID, callerID);
            }

            Apply(item, accountID, DocRightsEnum.ADMINISTRATOR, Publishing.Contains(requested) ? ActionName.Send : ActionName.Save);
            S.Items.Add(item);
            Stored(item);
            Notify(item, DistributionEventTypeEnum.NEW);
            return item;
        }

        /// <summary>
        /// Takes over the changes the account made to an item: the details, recipients and common
        /// custom fields when it administers the item, its own response fields, and new activities
        /// and attachments. With <paramref name="publish"/> (or a publishing status) the item is sent
        /// when its state machine allows.
        /// </summary>
        public static CDocDataSet Update(CDocDataSet incoming, long accountID, long callerID, bool publish)
        {
            // The rows the client deleted (still in its changes, e.g. recipients set anew) are gone.
            incoming.AcceptChanges();
            CDocDataSet.DocsRow source = incoming.PrimaryDoc;
            if (source == null)
            {
                throw ServiceBase.Fail(ServerErrorCodes.INVALID_DATA, "The item has no Docs row.");
            }
            CDocDataSet item = Get(source.DocID, accountID);
            CDocDataSet.DocsRow doc = item.PrimaryDoc;
            if (!source.IsNull("TStamp") && source.TStamp < doc.TStamp)
            {
                throw ServiceBase.Fail(ServerErrorCodes.OPTIMISTIC_LOCKING, "Item #" + doc.DocID + " was changed since it was read.");
            }
            DocRightsEnum right = RightOf(item, accountID);
            item.EnforceConstraints = false;

            if (right == DocRightsEnum.ADMINISTRATOR)
            {
                foreach (DataColumn column in item.Docs.Columns)
                {
                    if (!ServerColumns.Contains(column.ColumnName) && !column.ColumnName.StartsWith("Can") &&
                        incoming.Docs.Columns.Contains(column.ColumnName))
                    {
                        doc[column] = source[column.ColumnName];
                    }
                }
                JoinNewUsers(incoming);
                UpdateRights(item, incoming, accountID);
                ReplaceFields(item, incoming, r => r.PrincipalID == 0 || !Users.Exists(r.PrincipalID));
                doc.DetailsTStamp = doc.DetailsTStamp + 1;
            }
            if (right == DocRightsEnum.ADMINISTRATOR || right == DocRightsEnum.RECIPIENT)
            {
                ReplaceFields(item, incoming, r => r.PrincipalID == accountID);
            }
            UpdateAttachments(item, incoming, accountID, callerID, right == DocRightsEnum.ADMINISTRATOR);
            AddActivities(item, incoming, accountID, callerID);

            doc.ModifiedBy = accountID;
            doc.ModifiedOn = DateTime.Now;
            bool publishing = publish || (!source.IsNull("Status") && Publishing.Contains((StatusEnum)source.Status));
            if (publishing && Allowed(new EntityState(Templates.Machine(doc), (StatusEnum)doc.Status, StatusEnum.NoStatus), ActionName.Send, right))
            {
                Apply(item, accountID, right, ActionName.Send);
            }
            Changed(item, DistributionEventTypeEnum.UPDATE);
            return item;
        }

        private static void Renumber(CDocDataSet item, long oldID, long newID)
        {
            item.PrimaryDoc.DocID = newID;
            foreach (CDocDataSet.CustomFieldsRow row in item.CustomFields)
            {
                if (row.DocID == oldID)
                {
                    row.DocID = newID;
                }
            }
            foreach (CDocDataSet.ActivitiesRow row in item.Activities)
            {
                row.DocID = newID;
            }
        }

        /// <summary>
        /// A user the client took from the address book comes as a Users row with a negative PrincipalID and the
        /// user's e-mail address: its rights are those of the server's user of that address.
        /// </summary>
        private static void JoinNewUsers(CDocDataSet item)
        {
            foreach (CDocDataSet.UsersRow user in item.Users.Where(u => u.PrincipalID < 0 && !u.IsEmailNull()).ToArray())
            {
                long id = Users.ByEmail(user.Email);
                if (id != 0)
                {
                    foreach (CDocDataSet.RightsRow row in item.Rights.Where(r => r.PrincipalID == user.PrincipalID))
                    {
                        row.PrincipalID = id;
                    }
                    item.Users.Rows.Remove(user);
                }
            }
        }

        private static void CheckPrincipal(long principalID)
        {
            if (!Users.Exists(principalID))
            {
                throw ServiceBase.Fail(ServerErrorCodes.PRINCIPAL_DOESNT_EXIST, "User #" + principalID + " does not exist.");
            }
        }

        /// <summary>
        /// Gives the principal a right on the item (a recipient of a sent item starts as New).
        /// </summary>
        public static void Join(CDocDataSet item, long principalID, DocRightsEnum right)
        {
            CheckPrincipal(principalID);
            if (item.Rights.FindByPrincipalIDRight(principalID, (int)right) == null)
            {
                AddRight(item, principalID, right).UserStatus = (int)(right == DocRightsEnum.RECIPIENT ? StatusEnum.New : (StatusEnum)item.PrimaryDoc.Status);
            }
        }

        private static CDocDataSet.RightsRow AddRight(CDocDataSet item, long principalID, DocRightsEnum right)
        {
            CDocDataSet.RightsRow row = item.Rights.NewRightsRow();
            row.PrincipalID = principalID;
            row.Right = (int)right;
            row.SortIndex = item.Rights.Count;
            item.Rights.AddRightsRow(row);
            return row;
        }

        /// <summary>
        /// The recipients the administrator gave: new ones join with the status a recipient starts
        /// with, removed ones leave; the creator stays administrator.
        /// </summary>
        private static void UpdateRights(CDocDataSet item, CDocDataSet incoming, long accountID)
        {
            foreach (CDocDataSet.RightsRow row in item.Rights.ToArray())
            {
                bool creator = row.PrincipalID == item.PrimaryDoc.CreatedBy && row.Right == (int)DocRightsEnum.ADMINISTRATOR;
                if (!creator && incoming.Rights.FindByPrincipalIDRight(row.PrincipalID, row.Right) == null)
                {
                    item.Rights.Rows.Remove(row);
                }
            }
            StatusEnum itemStatus = (StatusEnum)item.PrimaryDoc.Status;
            bool sent = itemStatus != StatusEnum.Draft && itemStatus != StatusEnum.Saved && itemStatus != StatusEnum.NoStatus;
            foreach (CDocDataSet.RightsRow source in incoming.Rights)
            {
                if (item.Rights.FindByPrincipalIDRight(source.PrincipalID, source.Right) == null)
                {
                    CheckPrincipal(source.PrincipalID);
                    CDocDataSet.RightsRow row = AddRight(item, source.PrincipalID, (DocRightsEnum)source.Right);
                    if (sent)
                    {
                        row.UserStatus = (int)(row.Right == (int)DocRightsEnum.RECIPIENT ? StatusEnum.New : itemStatus);
                    }
                }
            }
        }

        /// <summary>
        /// Replaces the custom field values the filter picks with the incoming ones.
        /// </summary>
        private static void ReplaceFields(CDocDataSet item, CDocDataSet incoming, Func<CDocDataSet.CustomFieldsRow, bool> mine)
        {
            long docID = item.PrimaryDoc.DocID;
            foreach (CDocDataSet.CustomFieldsRow row in item.CustomFields.Where(mine).ToArray())
            {
                item.CustomFields.Rows.Remove(row);
            }
            foreach (CDocDataSet.CustomFieldsRow source in incoming.CustomFields.Where(mine))
            {
                if (source.DocID == docID)
                {
                    item.CustomFields.ImportRow(source);
                }
            }
        }

        /// <summary>
        /// New attachments get their ID; attachments that came with data replace the stored data;
        /// an administrator's, or the attacher's, missing attachments are deleted.
        /// </summary>
        private static void UpdateAttachments(CDocDataSet item, CDocDataSet incoming, long accountID, long callerID, bool administrator)
        {
            foreach (CDocDataSet.AttachmentsRow row in item.Attachments.ToArray())
            {
                bool mine = administrator || (!row.IsNull("AttachedBy") && row.AttachedBy == accountID);
                if (mine && incoming.Attachments.FindByAttachID(row.AttachID) == null)
                {
                    item.Attachments.Rows.Remove(row);
                    AddActivity(item, accountID, callerID, ActivityTypeEnum.SystemAttachDeleted, row.IsNull("Name") ? string.Empty : row.Name);
                }
            }
            foreach (CDocDataSet.AttachmentsRow source in incoming.Attachments)
            {
                CDocDataSet.AttachmentsRow row = source.AttachID > 0 ? item.Attachments.FindByAttachID(source.AttachID) : null;
                if (row != null && !source.IsNull("BinaryData"))
                {
                    row.BinaryData = source.BinaryData;
                    row.Name = source.IsNull("Name") ? row.Name : source.Name;
                    AddActivity(item, accountID, callerID, ActivityTypeEnum.SystemAttachUpdated, row.IsNull("Name") ? string.Empty : row.Name);
                }
            }
            AddAttachments(item, incoming, accountID, callerID);
        }

        /// <summary>
        /// Stores the attachments the client added (those the item does not have yet) with an ID
        /// of the server's.
        /// </summary>
        private static void AddAttachments(CDocDataSet item, CDocDataSet incoming, long accountID, long callerID)
        {
            foreach (CDocDataSet.AttachmentsRow source in incoming.Attachments)
            {
                if (source.AttachID > 0 && item.Attachments.FindByAttachID(source.AttachID) != null)
                {
                    continue;
                }
                item.Attachments.ImportRow(source);
                NewAttachment(item, item.Attachments.FindByAttachID(source.AttachID), accountID, callerID);
            }
        }

        private static void NewAttachment(CDocDataSet item, CDocDataSet.AttachmentsRow row, long accountID, long callerID)
        {
            long oldID = row.AttachID;
            row.AttachID = S.NextID("Attachment");
            row.AttachedBy = accountID;
            if (callerID != accountID)
            {
                row.AttachedByDelegate = callerID;
            }
            row.AttachedOn = DateTime.Now;
            foreach (CDocDataSet.AttachmentPermissionsRow permission in item.AttachmentPermissions)
            {
                if (permission.AttachID == oldID)
                {
                    permission.AttachID = row.AttachID;
                }
            }
            AddActivity(item, accountID, callerID, ActivityTypeEnum.SystemAttachAdded, row.IsNull("Name") ? string.Empty : row.Name);
        }

        /// <summary>
        /// Stores the activities the client added (those the item does not have yet) with an ID of
        /// the server's.
        /// </summary>
        private static void AddActivities(CDocDataSet item, CDocDataSet incoming, long accountID, long callerID)
        {
            foreach (CDocDataSet.ActivitiesRow source in incoming.Activities)
            {
                if (source.ActivityID > 0 && item.Activities.FindByActivityID(source.ActivityID) != null)
                {
                    continue;
                }
                item.Activities.ImportRow(source);
                NewActivity(item, item.Activities.FindByActivityID(source.ActivityID), accountID, callerID);
            }
        }

        private static void NewActivity(CDocDataSet item, CDocDataSet.ActivitiesRow row, long accountID, long callerID)
        {
            row.ActivityID = S.NextID("Activity");
            row.DocID = item.PrimaryDoc.DocID;
            row.TStamp = 1;
            if (row.IsNull("CreatedBy") || row.CreatedBy <= 0)
            {
                row.CreatedBy = accountID;
            }
            if (callerID != accountID)
            {
                row.CreatedByDelegate = callerID;
            }
            if (row.IsNull("CreatedOn"))
            {
                row.CreatedOn = DateTime.Now;
            }
            if (row.IsNull("ActivityType"))
            {
                row.ActivityType = (int)ActivityTypeEnum.User;
            }
        }

        /// <summary>
        /// Adds an activity the server writes (a status change, a comment, an attachment).
        /// </summary>
        public static CDocDataSet.ActivitiesRow AddActivity(CDocDataSet item, long accountID, long callerID, ActivityTypeEnum type, string description, string richDescription = null)
        {
            CDocDataSet.ActivitiesRow row = item.Activities.NewActivitiesRow();
            row.ActivityID = S.NextID("Activity");
            row.DocID = item.PrimaryDoc.DocID;
            row.TStamp = 1;
            row.CreatedBy = accountID;
            if (callerID != accountID)
            {
                row.CreatedByDelegate = callerID;
            }
            row.CreatedOn = DateTime.Now;
            // As the client's own activities: transaction 0, the creator's name as the system text.
            row.TransactionID = 0;
            row.SysText = Users.Name(accountID);
            row.ActivityType = (int)type;
            row.Description = description ?? string.Empty;
            row.RichDescription = richDescription ?? string.Empty;
            item.Activities.AddActivitiesRow(row);
            return row;
        }

        #endregion

        #region Statuses

        /// <summary>
        /// Moves the item (and the account's own status) by the template's state machine; an action
        /// the machine does not allow fails with WRONG_STATUS. When the item leaves its draft the
        /// recipients get their first status; when every recipient is done the item is completed.
        /// </summary>
        public static void Apply(CDocDataSet item, long accountID, DocRightsEnum right, ActionName action)
        {
            CDocDataSet.DocsRow doc = item.PrimaryDoc;
            CDocDataSet.RightsRow own = OwnRow(item, accountID, right);
            StatusEnum itemStatus = (StatusEnum)doc.Status;
            StatusEnum userStatus = own == null || own.IsNull("UserStatus") ? StatusEnum.NoStatus : (StatusEnum)own.UserStatus;

            EntityState next = new EntityState(Templates.Machine(doc), itemStatus, userStatus).GetNextState(action, right);
            if (next.ItemStatus == StatusEnum.None)
            {
                throw ServiceBase.Fail(ServerErrorCodes.WRONG_STATUS, string.Format(
                    "{0} is not allowed on item #{1} ({2}, {3}) for a {4}.", action, doc.DocID, itemStatus, userStatus, right));
            }
            doc.Status = (int)next.ItemStatus;
            doc.StatusDate = DateTime.Now;
            if (own != null)
            {
                own.UserStatus = (int)next.UserStatus;
                own.StatusDate = DateTime.Now;
            }
            if (next.ItemStatus != itemStatus)
            {
                foreach (CDocDataSet.RightsRow row in item.Rights)
                {
                    if (row == own)
                    {
                        continue;
                    }
                    if (action == ActionName.Send)
                    {
                        row.UserStatus = (int)(row.Right == (int)DocRightsEnum.RECIPIENT ? StatusEnum.New : next.ItemStatus);
                    }
                    else if (action == ActionName.Reopen ? row.Right != (int)DocRightsEnum.RECIPIENT :
                        row.IsNull("UserStatus") || !Closed.Contains((StatusEnum)row.UserStatus))
                    {
                        row.UserStatus = (int)next.ItemStatus;
                    }
                }
            }
            CompleteWhenDone(item);
        }

        /// <summary>
        /// The account's own rights row for the right; a user who has the right through a group gets
        /// a row of its own, so that its status is kept apart.
        /// </summary>
        private static CDocDataSet.RightsRow OwnRow(CDocDataSet item, long accountID, DocRightsEnum right)
        {
            CDocDataSet.RightsRow row = item.Rights.FindByPrincipalIDRight(accountID, (int)right);
            if (row == null && right != DocRightsEnum.NONE)
            {
                row = AddRight(item, accountID, right);
                row.UserStatus = (int)(right == DocRightsEnum.RECIPIENT ? StatusEnum.New : (StatusEnum)item.PrimaryDoc.Status);
            }
            return row;
        }

        /// <summary>
        /// An item whose recipients are all done is completed (rejected when none completed it).
        /// </summary>
        private static void CompleteWhenDone(CDocDataSet item)
        {
            CDocDataSet.DocsRow doc = item.PrimaryDoc;
            if (doc.Status != (int)StatusEnum.Pending)
            {
                return;
            }
            CDocDataSet.RightsRow[] recipients = item.Rights.Where(r => r.Right == (int)DocRightsEnum.RECIPIENT && !Users.IsGroup(r.PrincipalID)).ToArray();
            if (recipients.Length == 0 || recipients.Any(r => r.IsNull("UserStatus") || !Closed.Contains((StatusEnum)r.UserStatus)))
            {
                return;
            }
            StatusEnum result = recipients.Any(r => r.UserStatus == (int)StatusEnum.Completed) ? StatusEnum.Completed : StatusEnum.Rejected;
            doc.Status = (int)result;
            foreach (CDocDataSet.RightsRow row in item.Rights.Where(r => r.Right == (int)DocRightsEnum.ADMINISTRATOR))
            {
                row.UserStatus = (int)result;
            }
        }

        /// <summary>
        /// Runs a status action of the account on an item, with the comment as an activity.
        /// </summary>
        public static void Act(CDocDataSet item, long accountID, long callerID, ActionName action, ActivityTypeEnum activity, string comment, string richComment)
        {
            DocRightsEnum right = RightOf(item, accountID);
            bool recipientAction = action == ActionName.Complete || action == ActionName.Reject || action == ActionName.Forward || action == ActionName.Start;
            if (recipientAction && item.Rights.Any(r => r.Right == (int)DocRightsEnum.RECIPIENT && r.PrincipalID == accountID))
            {
                right = DocRightsEnum.RECIPIENT;
            }
            Apply(item, accountID, right, action);
            AddActivity(item, accountID, callerID, activity, comment ?? string.Empty, richComment);
        }

        /// <summary>
        /// Completes, cancels (CANCEL and DELETE) or freezes the task for the account, with the
        /// comment as an activity; <paramref name="moveToRecycle"/> puts it in the account's recycle
        /// bin.
        /// </summary>
        public static void Complete(CDocDataSet item, long accountID, long callerID, CompleteActionEnum action, string comment, string richComment, bool moveToRecycle)
        {
            switch (action)
            {
                case CompleteActionEnum.CANCEL:
                case CompleteActionEnum.DELETE:
                    Act(item, accountID, callerID, ActionName.Cancel, ActivityTypeEnum.SystemTaskCancel, comment, richComment);
                    break;
                case CompleteActionEnum.FREEZE:
                    Act(item, accountID, callerID, ActionName.Freeze, ActivityTypeEnum.SystemTaskFrozen, comment, richComment);
                    break;
                default:
                    Act(item, accountID, callerID, ActionName.Complete, ActivityTypeEnum.SystemStatusDone, comment, richComment);
                    break;
            }
            if (moveToRecycle && !InRecycle(item, accountID))
            {
                S.Recycle.Rows.Add(item.PrimaryDoc.DocID, accountID);
            }
        }

        /// <summary>
        /// Reopens the task; the recipients it is reopened for (all when none are named) start
        /// again.
        /// </summary>
        public static void Reopen(CDocDataSet item, long accountID, long callerID, string comment, long[] reopenForUsers)
        {
            Act(item, accountID, callerID, ActionName.Reopen, ActivityTypeEnum.SystemReopen, comment, null);
            foreach (CDocDataSet.RightsRow row in item.Rights)
            {
                bool named = reopenForUsers == null || reopenForUsers.Length == 0 || reopenForUsers.Contains(row.PrincipalID);
                if (named && row.Right == (int)DocRightsEnum.RECIPIENT)
                {
                    row.UserStatus = (int)StatusEnum.New;
                }
            }
        }

        /// <summary>
        /// Starts the item: a new one is created and sent, a draft is sent, a sent one is started
        /// where its state machine allows.
        /// </summary>
        public static CDocDataSet Start(CDocDataSet incoming, long accountID, long callerID)
        {
            if (incoming.PrimaryDoc.DocID <= 0)
            {
                incoming.PrimaryDoc.Status = (int)StatusEnum.Published;
                return Create(incoming, accountID, callerID);
            }
            CDocDataSet item = Update(incoming, accountID, callerID, true);
            if (View(item, accountID).PrimaryDoc.CanStart)
            {
                Act(item, accountID, callerID, ActionName.Start, ActivityTypeEnum.SystemItemStarted, string.Empty, null);
                Changed(item, DistributionEventTypeEnum.UPDATE);
            }
            return item;
        }

        /// <summary>
        /// The stand-in has no mail transport: with CreateActivity the item records the sending.
        /// </summary>
        public static void SentByEmail(CDocDataSet item, long accountID, long callerID, SendEmailOptions options)
        {
            if ((options & SendEmailOptions.CreateActivity) != 0)
            {
                AddActivity(item, accountID, callerID, ActivityTypeEnum.SystemTaskMail, "Sent by e-mail.");
                Changed(item, DistributionEventTypeEnum.UPDATE);
            }
        }

        #endregion

        #region Views and polling

        /// <summary>
        /// The item as the account sees it: its own status, folder and allowed actions, without the
        /// attachments' data (GetAttachmentData reads it).
        /// </summary>
        public static CDocDataSet View(CDocDataSet item, long accountID)
        {
            CDocDataSet view = (CDocDataSet)item.Copy();
            view.EnforceConstraints = false;
            CDocDataSet.DocsRow doc = view.PrimaryDoc;
            DocRightsEnum right = RightOf(item, accountID);
            bool administrator = right == DocRightsEnum.ADMINISTRATOR;
            bool active = right == DocRightsEnum.ADMINISTRATOR || right == DocRightsEnum.RECIPIENT;
            StatusEnum status = (StatusEnum)doc.Status;

            // A recipient sees its own status as recipient, which its actions (Start, Complete, ...) move.
            CDocDataSet.RightsRow own = item.Rights.Where(r => r.PrincipalID == accountID).OrderBy(r => r.Right == (int)DocRightsEnum.RECIPIENT ? 0 : r.Right).FirstOrDefault();
            doc.UserStatus = own != null && !own.IsNull("UserStatus") ? own.UserStatus : doc.Status;
            DataRow folder = S.ItemFolders.Select("DocID = " + doc.DocID + " AND PrincipalID = " + accountID).FirstOrDefault();
            if (folder != null)
            {
                doc.FolderID = (long)folder["FolderID"];
                doc.FolderName = Folders.Name(doc.FolderID);
            }
            else
            {
                doc.FolderID = FolderConstants.ROOT_FOLDER;
                doc.FolderName = SelraNia.Common.DocFactory.Constants.SelraNiaDefaultFolder;
            }

            EntityState state = new EntityState(Templates.Machine(doc), status, (StatusEnum)doc.UserStatus);
            DocRightsEnum actingRight = item.Rights.Any(r => r.PrincipalID == accountID && r.Right == (int)DocRightsEnum.RECIPIENT) ? DocRightsEnum.RECIPIENT : right;
            doc.CanComplete = Allowed(state, ActionName.Complete, actingRight);
            doc.CanReject = Allowed(state, ActionName.Reject, actingRight);
            doc.CanForward = Allowed(state, ActionName.Forward, actingRight);
            doc.CanCancel = Allowed(state, ActionName.Cancel, right);
            doc.CanFreeze = Allowed(state, ActionName.Freeze, right);
            doc.CanReopen = Allowed(state, ActionName.Reopen, right);
            doc.CanStart = Allowed(state, ActionName.Start, actingRight);
            doc.CanPublish = Allowed(state, ActionName.Send, right);
            doc.CanUnreject = false;
            doc.CanEdit = doc.CanDelete = doc.CanAddViewers = administrator;
            doc.CanAddActivity = doc.CanAddAttachment = doc.CanAddSub = active;
            doc.CanMoveToRecycle = right != DocRightsEnum.NONE;
            doc.CanRestore = InRecycle(item, accountID);
            doc.Recipients = string.Join("; ", item.Rights.Where(r => r.Right == (int)DocRightsEnum.RECIPIENT).Select(r => Users.Name(r.PrincipalID)));
            doc.Viewers = string.Join("; ", item.Rights.Where(r => r.Right == (int)DocRightsEnum.VIEWER).Select(r => Users.Name(r.PrincipalID)));
            doc.AttachmentCount = view.Attachments.Count;

            foreach (CDocDataSet.AttachmentsRow row in view.Attachments)
            {
                row["BinaryData"] = DBNull.Value;
                row.CanEdit = row.CanDelete = administrator || (!row.IsNull("AttachedBy") && row.AttachedBy == accountID);
            }
            foreach (CDocDataSet.ActivitiesRow row in view.Activities)
            {
                row.CanEdit = row.CanDelete = !row.IsNull("CreatedBy") && row.CreatedBy == accountID;
            }
            view.AcceptChanges();
            return view;
        }

        private static bool Allowed(EntityState state, ActionName action, DocRightsEnum right)
        {
            return right != DocRightsEnum.NONE && state.GetNextState(action, right).ItemStatus != StatusEnum.None;
        }

        /// <summary>
        /// After a change: a new time stamp, the users table, and the polling of everyone concerned.
        /// </summary>
        public static void Changed(CDocDataSet item, DistributionEventTypeEnum eventType)
        {
            item.PrimaryDoc.TStamp = item.PrimaryDoc.TStamp + 1;
            Stored(item);
            Notify(item, eventType);
        }

        private static void Stored(CDocDataSet item)
        {
            CDocDataSet.DocsRow doc = item.PrimaryDoc;
            doc.AttachmentCount = item.Attachments.Count;
            HashSet<long> ids = new HashSet<long>(item.Rights.Select(r => r.PrincipalID));
            ids.Add(doc.CreatedBy);
            ids.Add(doc.IsNull("FromUser") ? 0 : doc.FromUser);
            ids.Add(doc.IsNull("ModifiedBy") ? 0 : doc.ModifiedBy);
            ids.UnionWith(item.Activities.Where(a => !a.IsNull("CreatedBy")).Select(a => a.CreatedBy));
            ids.UnionWith(item.Attachments.Where(a => !a.IsNull("AttachedBy")).Select(a => a.AttachedBy));
            ids.UnionWith(item.CustomFields.Select(f => f.PrincipalID));
            foreach (long id in ids)
            {
                Users.AddTo(item, id);
            }
            item.AcceptChanges();
        }

        /// <summary>
        /// Queues the change for every user the item concerns and for their delegates:
        /// PrincipalID is who polls, DelegateID whose item it is. A removed item has a negative
        /// time stamp.
        /// </summary>
        public static void Notify(CDocDataSet item, DistributionEventTypeEnum eventType)
        {
            CDocDataSet.DocsRow doc = item.PrimaryDoc;
            int stamp = eventType == DistributionEventTypeEnum.REMOVE ? -doc.TStamp : doc.TStamp;
            foreach (long user in Users.Expand(item.Rights.Select(r => r.PrincipalID)))
            {
                Queue(user, user, doc.DocID, eventType, stamp);
                foreach (long delegateID in Users.DelegatesOf(user))
                {
                    Queue(delegateID, user, doc.DocID, eventType, stamp);
                }
            }
        }

        public static void Queue(long principalID, long delegateID, long entityID, DistributionEventTypeEnum eventType, int stamp)
        {
            S.Polling.ABPollingQueue.AddABPollingQueueRow(principalID, delegateID, entityID, (int)DistributionEntityTypeEnum.DOC, (int)eventType, stamp);
            S.Polling.AcceptChanges();
        }

        /// <summary>
        /// The items the account sees that are new or newer than the caller's time stamps, and (with
        /// time stamp -1) the caller's items it no longer sees.
        /// </summary>
        public static EntityIDDataSet Newer(long accountID, EntityIDDataSet existing)
        {
            Dictionary<long, int> known = new Dictionary<long, int>();
            if (existing != null)
            {
                foreach (EntityIDDataSet.IDSRow row in existing.IDS)
                {
                    known[row.EntityID] = row.IsNull("TStamp") ? 0 : row.TStamp;
                }
            }
            EntityIDDataSet result = new EntityIDDataSet();
            HashSet<long> visible = new HashSet<long>();
            foreach (CDocDataSet item in Visible(accountID))
            {
                CDocDataSet.DocsRow doc = item.PrimaryDoc;
                visible.Add(doc.DocID);
                int stamp;
                if (!known.TryGetValue(doc.DocID, out stamp) || stamp < doc.TStamp)
                {
                    result.IDS.AddIDSRow(doc.DocID, doc.TStamp);
                }
            }
            foreach (long id in known.Keys.Where(id => !visible.Contains(id)))
            {
                result.IDS.AddIDSRow(id, -1);
            }
            result.AcceptChanges();
            return result;
        }

        #endregion
    }
}
