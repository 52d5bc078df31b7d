// Stands in for the document operations the SelraNia server's DocAPI, TaskAPI, DecisionAPI and
// MeetingAPI services share (the operations the client calls through DocumentAPI.Instance,
// TaskAPI.Instance and MeetingAPI.Instance).
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml.Serialization;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.DataSets;
using SelraNia.Common.Entities.Objects;
using SelraNia.Common.Entities.Objects.Appointment;
using SelraNia.Common.Excel;
using SelraNia.Common.Logging;
using SelraNia.Common.Types;

namespace SelraNia.Server.Services
{
    /// <summary>
    /// The shared document operations.
    /// </summary>
    public abstract class DocServiceBase : ServiceBase
    {
        #region Items

        [WebMethod]
        [return: XmlArrayItem("CDocDataSet")]
        public CDocDataSet[] CreateDoc(long accountID, CDocDataSet ds)
        {
            long account = Account(accountID);
            return Change(() => new[] { Items.View(Items.Create(ds, account, CallerID), account) });
        }

        [WebMethod]
        [return: XmlArrayItem("CDocDataSet")]
        public CDocDataSet[] GetClientDoc(long accountID, long docID)
        {
            long account = Account(accountID);
            return Read(() => new[] { Items.View(Items.Get(docID, account), account) });
        }

        /// <summary>
        /// The items of those IDs the account may see (others are left out).
        /// </summary>
        [WebMethod]
        [return: XmlArrayItem("CDocDataSet")]
        public CDocDataSet[] GetClientDocs(long accountID, long[] docIDs)
        {
            long account = Account(accountID);
            return Read(() => (docIDs ?? new long[0]).Select(Items.Find)
                .Where(i => i != null && Items.RightOf(i, account) != DocRightsEnum.NONE)
                .Select(i => Items.View(i, account)).ToArray());
        }

        /// <summary>
        /// The items the account may see with one of the references or IDs.
        /// </summary>
        [WebMethod]
        [return: XmlArrayItem("CDocDataSet")]
        public CDocDataSet[] GetClientDocsEx(long accountID, string[] references, long[] docIDs)
        {
            long account = Account(accountID);
            HashSet<string> refs = new HashSet<string>(references ?? new string[0]);
            HashSet<long> ids = new HashSet<long>(docIDs ?? new long[0]);
            return Read(() => Items.Visible(account)
                .Where(i => ids.Contains(i.PrimaryDoc.DocID) || (!i.PrimaryDoc.IsNull("Reference") && refs.Contains(i.PrimaryDoc.Reference)))
                .Select(i => Items.View(i, account)).ToArray());
        }

        [WebMethod]
        [return: XmlArrayItem("CDocDataSet")]
        public CDocDataSet[] UpdateDocs(long accountID, [XmlArrayItem("CDocDataSet")] CDocDataSet[] cds)
        {
            long account = Account(accountID);
            return Change(() => (cds ?? new CDocDataSet[0]).Select(d => Items.View(Items.Update(d, account, CallerID, false), account)).ToArray());
        }

        /// <summary>
        /// Saves the drafts' changes and sends them.
        /// </summary>
        [WebMethod]
        [return: XmlArrayItem("CDocDataSet")]
        public CDocDataSet[] PublishDocs(long accountID, [XmlArrayItem("CDocDataSet")] CDocDataSet[] docs)
        {
            long account = Account(accountID);
            return Change(() => (docs ?? new CDocDataSet[0]).Select(d => Items.View(Items.Update(d, account, CallerID, true), account)).ToArray());
        }

        /// <summary>
        /// Starts the item (see <see cref="Items.Start"/>).
        /// </summary>
        [WebMethod]
        [return: XmlArrayItem("CDocDataSet")]
        public CDocDataSet[] StartItem(long accountID, CDocDataSet cds)
        {
            long account = Account(accountID);
            return Change(() => new[] { Items.View(Items.Start(cds, account, CallerID), account) });
        }

        [WebMethod]
        public void MoveToRecycle(long accountID, long[] docIDs)
        {
            long account = Account(accountID);
            Change(() =>
            {
                foreach (long id in docIDs ?? new long[0])
                {
                    CDocDataSet item = Items.Get(id, account);
                    if (!Items.InRecycle(item, account))
                    {
                        S.Recycle.Rows.Add(id, account);
                    }
                    // The item leaves the account's active items (as Newer answers it): a negative time stamp.
                    Items.Queue(account, account, id, DistributionEventTypeEnum.FOLDER_CHANGE, -item.PrimaryDoc.TStamp);
                }
            });
        }

        [WebMethod]
        public void RestoreFromRecycle(long accountID, long[] docIDs)
        {
            long account = Account(accountID);
            Change(() =>
            {
                foreach (long id in docIDs ?? new long[0])
                {
                    CDocDataSet item = Items.Get(id, account);
                    foreach (DataRow row in S.Recycle.Select("DocID = " + id + " AND PrincipalID = " + account))
                    {
                        S.Recycle.Rows.Remove(row);
                    }
                    Items.Queue(account, account, id, DistributionEventTypeEnum.FOLDER_CHANGE, item.PrimaryDoc.TStamp);
                }
            });
        }

        [WebMethod]
        public bool GetIsUserAdmin(long accountID, long docID)
        {
            long account = Account(accountID);
            return Read(() => Items.RightOf(Items.Get(docID, account), account) == DocRightsEnum.ADMINISTRATOR);
        }

        /// <summary>
        /// The item with all its activities.
        /// </summary>
        [WebMethod]
        public CDocDataSet GetItemActivities(long accountID, long docID)
        {
            long account = Account(accountID);
            return Read(() => Items.View(Items.Get(docID, account), account));
        }

        /// <summary>
        /// The item with the activities the account wrote.
        /// </summary>
        [WebMethod]
        public CDocDataSet GetUserActivities(long accountID, long docID)
        {
            long account = Account(accountID);
            return Read(() =>
            {
                CDocDataSet view = Items.View(Items.Get(docID, account), account);
                foreach (CDocDataSet.ActivitiesRow row in view.Activities.Where(a => a.IsNull("CreatedBy") || a.CreatedBy != account).ToArray())
                {
                    view.Activities.Rows.Remove(row);
                }
                view.AcceptChanges();
                return view;
            });
        }

        /// <summary>
        /// Adds an activity to the item and answers it as an ActivityDataSet row.
        /// </summary>
        [WebMethod]
        public ActivityDataSet AddDocActivity(long accountID, long entityID, ActivityTypeEnum activityType, string description, string richDescription, object[] parameters)
        {
            long account = Account(accountID);
            return Change(() =>
            {
                CDocDataSet item = Items.Get(entityID, account);
                DocRightsEnum right = Items.RightOf(item, account);
                if (right != DocRightsEnum.ADMINISTRATOR && right != DocRightsEnum.RECIPIENT)
                {
                    throw Fail(ServerErrorCodes.NO_PERMISSION, "User #" + account + " may not add activities to item #" + entityID + ".");
                }
                CDocDataSet.ActivitiesRow row = Items.AddActivity(item, account, CallerID, activityType, description, richDescription);
                ActivityDataSet result = new ActivityDataSet();
                DataRow activity = result.ABActivities.NewRow();
                activity["ActivityID"] = row.ActivityID;
                activity["TStamp"] = row.TStamp;
                activity["EntityID"] = entityID;
                activity["CreatedBy"] = account;
                if (CallerID != account)
                {
                    activity["CreatedByDelegate"] = CallerID;
                }
                activity["CreatedByJobTitle"] = Users.JobTitle(account);
                activity["CreatedOn"] = row.CreatedOn;
                activity["ActivityType"] = (int)activityType;
                activity["Description"] = row.Description;
                activity["RichDescription"] = row.RichDescription;
                activity["ParamsXML"] = string.Join(";", (parameters ?? new object[0]).Select(p => Convert.ToString(p)));
                result.ABActivities.Rows.Add(activity);
                result.AcceptChanges();
                Items.Changed(item, DistributionEventTypeEnum.UPDATE);
                return result;
            });
        }

        /// <summary>
        /// The stand-in has no mail transport: with CreateActivity the item records the sending; with
        /// ReturnUpdatedItem the item is answered.
        /// </summary>
        [WebMethod]
        [return: XmlArrayItem("CDocDataSet")]
        public CDocDataSet[] SendItemByEmail(long accountID, [XmlArrayItem("CDocDataSet")] CDocDataSet[] items, SendEmailOptions[] options)
        {
            long account = Account(accountID);
            return Change(() =>
            {
                List<CDocDataSet> result = new List<CDocDataSet>();
                for (int i = 0; i < (items ?? new CDocDataSet[0]).Length; i++)
                {
                    SendEmailOptions option = options != null && i < options.Length ? options[i] : SendEmailOptions.None;
                    CDocDataSet item = Items.Get(items[i].PrimaryDoc.DocID, account);
                    Items.SentByEmail(item, account, CallerID, option);
                    if ((option & SendEmailOptions.ReturnUpdatedItem) != 0)
                    {
                        result.Add(Items.View(item, account));
                    }
                }
                return result.ToArray();
            });
        }

        #endregion

        #region Attachments and reminders

        [WebMethod]
        [return: XmlElement(DataType = "base64Binary")]
        public byte[] GetAttachmentData(long accountID, long attachID)
        {
            long account = Account(accountID);
            return Read(() =>
            {
                foreach (CDocDataSet item in S.Items)
                {
                    CDocDataSet.AttachmentsRow row = item.Attachments.FindByAttachID(attachID);
                    if (row != null && Items.RightOf(item, account) != DocRightsEnum.NONE)
                    {
                        return row.IsNull("BinaryData") ? new byte[0] : row.BinaryData;
                    }
                }
                throw Fail(ServerErrorCodes.ATTACHMENT_DOESNT_EXIST, "Attachment #" + attachID + " does not exist.");
            });
        }

        /// <summary>
        /// Keeps the reminders each user set on items (ItemReminders of the item).
        /// </summary>
        [WebMethod]
        public void UpdateReminders(long accountID, UserReminderDetails[] userReminders)
        {
            long account = Account(accountID);
            Change(() =>
            {
                foreach (UserReminderDetails reminder in userReminders ?? new UserReminderDetails[0])
                {
                    CDocDataSet item = Items.Get(reminder.EntityID, account);
                    item.EnforceConstraints = false;
                    foreach (CDocDataSet.ItemRemindersRow row in item.ItemReminders.ToArray())
                    {
                        item.ItemReminders.Rows.Remove(row);
                    }
                    DataRow added = item.ItemReminders.NewRow();
                    added["DocID"] = reminder.EntityID;
                    added["ReminderDate"] = reminder.SelfReminder;
                    item.ItemReminders.Rows.Add(added);
                    item.AcceptChanges();
                }
            });
        }

        #endregion

        #region Time stamps

        /// <summary>
        /// The account's items that are new or newer than the caller's list (-1: no longer there).
        /// </summary>
        [WebMethod]
        public EntityIDDataSet UpdateTimestamps(long accountID, EntityIDDataSet entities)
        {
            long account = Account(accountID);
            return Read(() => Items.Newer(account, entities));
        }

        /// <summary>
        /// As UpdateTimestamps, with the item's subject; with <paramref name="details"/> the details
        /// time stamp is compared.
        /// </summary>
        [WebMethod(MessageName = "UpdateTimestamps1")]
        [SoapDocumentMethod(Namespace + "UpdateTimestampsDetails", RequestElementName = "UpdateTimestampsDetails", ResponseElementName = "UpdateTimestampsDetailsResponse")]
        [return: XmlElement("UpdateTimestampsDetailsResult")]
        public EntityNameDataSet UpdateTimestampsDetails(long accountID, EntityNameDataSet entities, bool details)
        {
            long account = Account(accountID);
            return Read(() =>
            {
                Dictionary<long, int> known = (entities == null ? new EntityNameDataSet.ListRow[0] : entities.List.ToArray())
                    .GroupBy(r => r.EntityID).ToDictionary(g => g.Key, g => g.First().IsTStampNull() ? 0 : g.First().TStamp);
                EntityNameDataSet result = new EntityNameDataSet();
                HashSet<long> visible = new HashSet<long>();
                foreach (CDocDataSet item in Items.Visible(account))
                {
                    CDocDataSet.DocsRow doc = item.PrimaryDoc;
                    visible.Add(doc.DocID);
                    int stamp = details ? doc.DetailsTStamp : doc.TStamp;
                    int knownStamp;
                    if (!known.TryGetValue(doc.DocID, out knownStamp) || knownStamp < stamp)
                    {
                        result.List.AddListRow(doc.DocID, stamp, doc.IsNull("Subject") ? string.Empty : doc.Subject);
                    }
                }
                foreach (long id in known.Keys.Where(id => !visible.Contains(id)))
                {
                    result.List.AddListRow(id, -1, string.Empty);
                }
                result.AcceptChanges();
                return result;
            });
        }

        [WebMethod]
        public EntityIDDataSet GetNewestVersionsMTDs(long userID, EntityIDDataSet exisitingItemsAndTimeStamps)
        {
            long account = Account(userID);
            return Read(() => Items.Newer(account, exisitingItemsAndTimeStamps));
        }

        #endregion

        #region Folders

        /// <summary>
        /// Puts each item in the account's folder of the path at the same index (created when
        /// missing).
        /// </summary>
        [WebMethod]
        [return: XmlArrayItem("CDocDataSet")]
        public CDocDataSet[] UpdateItemsFolder(long accountID, long[] itemIDs, string[] fullPaths, UpdateFolderOptions options)
        {
            long account = Account(accountID);
            return Change(() =>
            {
                List<CDocDataSet> result = new List<CDocDataSet>();
                for (int i = 0; i < (itemIDs ?? new long[0]).Length; i++)
                {
                    CDocDataSet item = Items.Get(itemIDs[i], account);
                    string path = fullPaths != null && i < fullPaths.Length ? fullPaths[i] : null;
                    Folders.Put(account, itemIDs[i], string.IsNullOrEmpty(path) ? 0 : Folders.ByPath(account, path, true));
                    Items.Queue(account, account, itemIDs[i], DistributionEventTypeEnum.FOLDER_CHANGE, item.PrimaryDoc.TStamp);
                    result.Add(Items.View(item, account));
                }
                return result.ToArray();
            });
        }

        /// <summary>
        /// Moves the items of the account's source folder (and, with MoveFolderAndSubFolder, of its
        /// sub-folders) to the target folder.
        /// </summary>
        [WebMethod]
        [return: XmlArrayItem("CDocDataSet")]
        public CDocDataSet[] MoveFolderItems(long accountID, string sourcePath, string targetPath, UpdateFolderOptions options)
        {
            long account = Account(accountID);
            return Change(() =>
            {
                long source = Folders.ByPath(account, sourcePath, false);
                if (source == 0)
                {
                    throw Fail(ServerErrorCodes.FOLDER_DOESNT_EXIST, "Folder '" + sourcePath + "' does not exist.");
                }
                long target = Folders.ByPath(account, targetPath, true);
                if (target == source)
                {
                    throw Fail(ServerErrorCodes.SOURCE_AND_TARGET_FOLDERS_SAME, "The source and target folders are the same.");
                }
                List<long> folders = new List<long> { source };
                for (int i = 0; options == UpdateFolderOptions.MoveFolderAndSubFolder && i < folders.Count; i++)
                {
                    folders.AddRange(Folders.SubFolders(folders[i]));
                }
                List<CDocDataSet> result = new List<CDocDataSet>();
                foreach (long id in folders.SelectMany(f => Folders.ItemsIn(account, f)).ToArray())
                {
                    CDocDataSet item = Items.Get(id, account);
                    Folders.Put(account, id, target);
                    Items.Queue(account, account, id, DistributionEventTypeEnum.FOLDER_CHANGE, item.PrimaryDoc.TStamp);
                    result.Add(Items.View(item, account));
                }
                return result.ToArray();
            });
        }

        #endregion

        #region Calendar and key fields

        [WebMethod]
        public CalendarReferenceItem[] GetDocsByCalendarReference(long accountID, string calendarReference)
        {
            long account = Account(accountID);
            return Read(() => Items.Visible(account)
                .Where(i => !i.PrimaryDoc.IsNull("CalendarReference") && i.PrimaryDoc.CalendarReference == calendarReference)
                .Select(i => CalendarItem(i, account)).ToArray());
        }

        [WebMethod]
        public CalendarReferenceItem[] GetDocsCalendarReferenceByUserID(long accountID)
        {
            long account = Account(accountID);
            return Read(() => Items.Visible(account)
                .Where(i => !i.PrimaryDoc.IsNull("CalendarReference") && i.PrimaryDoc.CalendarReference.Length > 0)
                .Select(i => CalendarItem(i, account)).ToArray());
        }

        private static CalendarReferenceItem CalendarItem(CDocDataSet item, long accountID)
        {
            CDocDataSet.DocsRow doc = item.PrimaryDoc;
            CalendarReferenceItem result = new CalendarReferenceItem();
            result.ID = doc.DocID;
            result.Subject = doc.IsNull("Subject") ? string.Empty : doc.Subject;
            result.DocType = doc.DocType;
            result.CalendarReference = doc.CalendarReference;
            result.ScheduledTo = doc.IsNull("ScheduledTo") ? (doc.IsNull("StartDate") ? DateTime.MinValue : doc.StartDate) : doc.ScheduledTo;
            result.DelegatesIDs = Users.DelegatesOf(accountID).ToList();
            return result;
        }

        /// <summary>
        /// Takes over the calendar times the client gives (ScheduledTo) and answers the items.
        /// </summary>
        [WebMethod]
        [return: XmlArrayItem("CDocDataSet")]
        public CDocDataSet[] UpdateDocsScheduling(long accountID, CalendarReferenceItem[] data)
        {
            long account = Account(accountID);
            return Change(() =>
            {
                List<CDocDataSet> result = new List<CDocDataSet>();
                foreach (CalendarReferenceItem entry in data ?? new CalendarReferenceItem[0])
                {
                    CDocDataSet item = Items.Get(entry.ID, account);
                    item.PrimaryDoc.ScheduledTo = entry.ScheduledTo;
                    item.PrimaryDoc.CalendarReference = entry.CalendarReference;
                    Items.Changed(item, DistributionEventTypeEnum.UPDATE);
                    result.Add(Items.View(item, account));
                }
                return result.ToArray();
            });
        }

        /// <summary>
        /// Other items of the template whose key field has the value, created in the last days
        /// (0: any time).
        /// </summary>
        [WebMethod]
        public LimitedDoc[] GetDocsByKeyField(long accountID, long docID, long typeID, long fieldID, string value, long lastXDays)
        {
            long account = Account(accountID);
            return Read(() => Items.Visible(account)
                .Where(i => i.PrimaryDoc.DocID != docID && i.PrimaryDoc.CustomTemplateID == typeID &&
                    (lastXDays <= 0 || (!i.PrimaryDoc.IsNull("CreatedOn") && i.PrimaryDoc.CreatedOn >= DateTime.Now.AddDays(-lastXDays))) &&
                    i.CustomFields.Any(f => f.FieldID == fieldID && !f.IsNull("StringValue") && string.Equals(f.StringValue, value, StringComparison.OrdinalIgnoreCase)))
                .Select(i =>
                {
                    CDocDataSet.DocsRow doc = i.PrimaryDoc;
                    LimitedDoc limited = new LimitedDoc();
                    limited.DocID = doc.DocID;
                    limited.Subject = doc.IsNull("Subject") ? string.Empty : doc.Subject;
                    limited.DocType = doc.DocType;
                    limited.From = Users.Name(doc.IsNull("FromUser") ? doc.CreatedBy : doc.FromUser);
                    limited.To = string.Join("; ", i.Rights.Where(r => r.Right == (int)DocRightsEnum.RECIPIENT).Select(r => Users.Name(r.PrincipalID)));
                    limited.DueDate = doc.IsNull("DueDate") ? DateTime.MinValue : doc.DueDate;
                    limited.Status = ((StatusEnum)doc.Status).ToString();
                    return limited;
                }).ToArray());
        }

        /// <summary>
        /// The values as the items' templates' influencing fields set them: each chosen lookup value
        /// of an influencing field gives the fields its template defaults name their default.
        /// </summary>
        [WebMethod]
        public InfluencingField GetInfluencingValues(long accountID, InfluencingField values)
        {
            Account(accountID);
            return Read(() =>
            {
                foreach (ItemFields item in values.ItemsFields)
                {
                    CTemplateDataset template = Templates.Find(item.TemplateID);
                    foreach (FieldValue field in template == null ? new FieldValue[0] : item.Fields.ToArray())
                    {
                        CTemplateDataset.FieldsRow definition = template.Fields.FindByFieldID(field.FieldID);
                        string[] keys = (field.Key ?? string.Empty).Split(',');
                        foreach (CTemplateDataset.FieldsDefaultsRow value in template.FieldsDefaults.Where(d => definition != null && !definition.IsNull("IsInfluencing") && definition.IsInfluencing &&
                            d.FieldID == field.FieldID && d.CustomFieldID > 0 && !d.IsNull("LookupID") && keys.Contains(d.LookupID.ToString())))
                        {
                            FieldValue target = item.Fields.Find(f => f.FieldID == value.CustomFieldID);
                            if (target == null)
                            {
                                item.Fields.Add(target = new FieldValue { DocID = item.DocID, FieldID = value.CustomFieldID });
                            }
                            target.Key = target.Value = value.Value;
                        }
                    }
                }
                return values;
            });
        }

        #endregion
    }
}
