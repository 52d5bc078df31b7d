/*
 * Keeps the user's recurring task jobs for a grid and runs their create, edit, duplicate, delete
 * and enable actions through the scheduling service. Two collections share state: a map from
 * document reference to its recurrence, and a list of task data sets. LoadRecurrentItemJobs
 * refills both from the scheduler, and UpdateItemInLists and RemoveItemFromLists keep them in
 * step, so edit, duplicate and enable need a prior load to find a reference. Before a task is
 * opened, its recurrence and a New or Update action are stored in the data set's extended
 * properties. The delegate agent's account ID is recorded as creator on new drafts and duplicates.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Text;
using System.Windows.Forms;
using System.Data;

using SelraNia.Common;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.Entities;
using SelraNia.Common.JobScheduler;
using SelraNia.Common.Logging;
using SelraNia.Common.Meeting;
using SelraNia.Common.Types;

using SelraNia.Client.Common.Cache;
using SelraNia.Client.Common.Enums;
using SelraNia.Client.Common.View;
using SelraNia.Client.Logic.Factories;
using SelraNia.Client.Logic.Helpers;
using SelraNia.Client.Process.Proxy;
using SelraNia.Client.UI.MessageBoxExLib;

namespace SelraNia.Client.Presenters.Forms
{
    internal partial class RecurrentTasksFormPresenter : GenericPresenter, IDisposable

    {
        /// <summary>
        /// Keyed by PrimaryDoc.Reference, holding one recurrence per reference.
        /// </summary>
        Dictionary<string, CRecurrence> RecurrenceList;
        List<CDocDataSet> itemsList;

        IRecurrentTaskGrid _view;
        long _creatorId;

        public List<CDocDataSet> Items { get { return itemsList; } }

        public RecurrentTasksFormPresenter(long userID, IRecurrentTaskGrid view) : base(userID)
        {
            // This creator ID comes from the delegate agent account and is kept apart from the
            // base presenter's user ID. It drives the settings lookup and the creator stamped on
            // new items.
            _creatorId = ClientProxy.Instance.DelegateAgentAPI.UserAccountId;
            _view = view;
            RecurrenceList = new Dictionary<string, CRecurrence>();
            itemsList = new List<CDocDataSet>();
        }

        public Dictionary<long, string> GetSortedTypes(out bool addBaseType)
        {
            // addBaseType carries the creator's AllowNonTypeItems setting, while the templates
            // come from the presenter user's Task favourites.
            addBaseType = ClientProxy.Instance.DelegateAgentAPI.GetUserSettings(_creatorId, false).AllowNonTypeItems;
            var favorites = new Dictionary<long, string>();
            var templates = ClientProxy.Instance.DelegateAgentAPI.GetFavoriteTemplatesTableFromSettings(_userID, DocTypeEnum.Task);

            // Current rows are read in ascending name order, and Add throws if a template ID
            // repeats.
            foreach (DataRowView rowView in new DataView(templates, string.Empty, templates.NameColumn.ColumnName + " ASC", DataViewRowState.CurrentRows))
            {
                favorites.Add((long)rowView[templates.TemplateIDColumn.ColumnName], (string)rowView[templates.NameColumn.ColumnName]);
            }

            return favorites;
        }

        public string GetRecipientNames(CDocDataSet cdoc)
        {
            StringBuilder sb = new StringBuilder();

            var assignmentUsers = cdoc.GetTOUsersRows();
            // Null or empty TO users give an empty string. Otherwise the principal names are
            // joined with ", ", for example "A, B".
            if (assignmentUsers == null || assignmentUsers.Length <= 0) { return String.Empty; }

            bool firstName = true;
            foreach (var user  in assignmentUsers)
            {
                if (!firstName) { sb.Append(", "); }
                sb.Append(user.PrincipalName);
                firstName = false;
            }
            return sb.ToString();
        }

        public string GetFromUsersNames(CDocDataSet cdoc)
        {
            long creatorID;
            // The delegate creator is preferred over CreatedBy when it is set.
            if (!cdoc.PrimaryDoc.IsCreateByDelegateNull())
            {
                creatorID = cdoc.PrimaryDoc.CreateByDelegate;
            }
            else
            {
                creatorID = cdoc.PrimaryDoc.CreatedBy;
            }
            string creatorName = String.Empty;
            try
            {
                var user = cdoc.GetUserByID(creatorID);
                // The name is taken from the data set's own user rows when present, otherwise from
                // the service. Any failure is logged and an empty name is returned.
                creatorName = user != null ? user.PrincipalName : ClientProxy.Instance.DelegateAgentAPI.GetUserName(creatorID);
            }
            catch(Exception exc)
            {
                Log.ClientLog.Error("Failed GetFromUsersNames in recurrent items!!! ", exc);
            }
            return creatorName;
        }

        public void AddDraftRecurrenceTask(long typeID, string typeName)
        {
            try
            {                
                //add new presenter and open the new doc form in Draft mode
                var template = ClientProxy.Instance.CacheAPI.GetObject<CTemplateDataset>(this.UserID, typeID);

                // The draft is built from the cached template for the chosen type.
                CDocDataSet data = DocFactory.Instance.CreateDraft(UserID,DocTypeEnum.Task,template);
              
                //add the creator user in Users table 
                var creator = data.Users.FindByPrincipalID(_creatorId);
                // The creator is added to Users when absent; apart from its ID, the row is filled
                // with zeros and empty strings.
                if (creator == null)
                {
                    data.Users.AddUsersRow(_creatorId, 0, string.Empty, 0, String.Empty, String.Empty, String.Empty);
                }

                data.PrimaryDoc["CreateByDelegate"] = _creatorId;

                if (data != null)
                {
                    // A new draft carries no recurrence yet, only the New action.
                    AddRecurrenceInformationToData(null, data, RecurrenceAction.New);

                    OpenRecurrentTask(data);
                }
                else
                {
                    throw new Exception("Failed to create new Recurrent Task with subId: " + typeID);
                }
            }
            catch (Exception e)
            {
                Log.ClientLog.Error(e.Message, e);
                // Errors are logged here and then passed on to the caller.
                throw e;
            }
        }
        /// <summary>
        /// Throws when the reference has no loaded recurrence; the form is opened with the existing
        /// recurrence and the Update action.
        /// </summary>
        public void UpdateRecurrenceTask(string reference)
        {
            try
            {
                var data = itemsList.Find(item => item.PrimaryDoc.Reference == reference);
                CRecurrence recurrence = null;
                RecurrenceList.TryGetValue(reference, out recurrence);

                if (recurrence == null)
                {
                    throw new Exception("Update Task has failed");
                }

                AddRecurrenceInformationToData(recurrence, data, RecurrenceAction.Update);

                OpenRecurrentTask(data);
            }
            catch (Exception exc)
            {
                Log.ClientLog.Error(exc.Message, exc);
                throw exc;
            }
        }
        public void RemoveRecurrentTask(string reference, out bool userCanceled)
        {
            // This starts true so that a No answer reports a cancel. It becomes false before the
            // scheduler call, so a failed removal is not reported as a cancel.
            userCanceled = true;
             
            try
            {         
                DialogResultEx dialogresult = LocalizedMessageBox.Show(Shared.Resources.Messages.Confirmations.DeleteEntry
                             , Shared.Resources.Captions.SelraNia, MessageBoxExButtons.YesNo, MessageBoxIcon.Warning);
            
                if (dialogresult == DialogResultEx.Yes)
                {
                    userCanceled = false;
                    // The job is removed from the scheduler first and only then from the local
                    // collections.
                    ClientProxy.Instance.SchedulingAPI.Remove(UserID, reference);
                    var data = itemsList.Find(item => item.PrimaryDoc.Reference == reference);
                    RemoveItemFromLists(data);
                }
            }
            catch (Exception exc)
            {
                Log.ClientLog.Error(exc.Message, exc);
                throw exc;
            }
        }
        public void DuplicateRecurrentTask(string reference)
        {
            try
            {
                bool typeConverted;

                var orig = itemsList.Find(item => item.PrimaryDoc.Reference == reference);
                var dup = DocDuplicationHelper.Instance.Duplicate(UserID, orig, true, false, false, false, out typeConverted);

                var creator = dup.Users.FindByPrincipalID(_creatorId);
                if (creator == null)
                {
                    dup.Users.AddUsersRow(_creatorId, 0, string.Empty, 0, String.Empty, String.Empty, String.Empty);
                }

                dup.PrimaryDoc.CreateByDelegate = _creatorId;

                // When duplication changed the copy's type, the user is told, with the original's
                // template name in the message.
                if (typeConverted)
                {
                    LocalizedMessageBox.Show( string.Format(Shared.Resources.Messages.Information.DuplicateItemTypeConverted, orig.PrimaryDoc.CustomTemplateName),
                                             Shared.Resources.Captions.SelraNia,
                                             MessageBoxExButtons.OK,
                                             MessageBoxIcon.Information);
                }

                CRecurrence recurrence = null;
                RecurrenceList.TryGetValue(reference, out recurrence);

                CRecurrence duplicateRecurrence = recurrence.Duplicate();
                // A missing duplicate recurrence or copy ends in an exception naming the
                // original's DocID, or -1 when no original was found.
                if (duplicateRecurrence == null || dup == null)
                {
                    long docId = (orig != null) ? orig.PrimaryDoc.DocID : -1;
                    throw new Exception(string.Format("Duplicate Recurrent task with ID {0} has failed", docId));
                }

                // The copy opens as a New item that carries the duplicated recurrence.
                AddRecurrenceInformationToData(duplicateRecurrence, dup, RecurrenceAction.New);

                OpenRecurrentTask(dup);
            }
            catch (Exception exc)
            {
                Log.ClientLog.Error(exc.Message, exc);
                throw exc;
            }
        }

        public void LoadRecurrentItemJobs()
        {          
            // Both collections are emptied first, so jobs no longer returned by the scheduler
            // disappear. Every returned item is then added through UpdateItemInLists.
            RecurrenceList.Clear();
            itemsList.Clear();
            ScheduledItem[] scheduledItems = ClientProxy.Instance.SchedulingAPI.LoadRecurrentItemJobs(UserID); 
            foreach (ScheduledItem scheduledItem in scheduledItems)
            {
                UpdateItemInLists(scheduledItem.ItemData, scheduledItem.Recurrence);
            }
        }
        public void EnableDisableJob(string reference, bool enable)
        {
            try
            {
                // The local flag changes before the scheduler call. A reference that is not loaded
                // throws, and the error is logged and rethrown.
                RecurrenceList[reference].Enabled = enable;
                if (enable)
                {
                    ClientProxy.Instance.SchedulingAPI.Enable(UserID, reference);
                }
                else
                {
                    ClientProxy.Instance.SchedulingAPI.Disable(UserID, reference);

                }
            }
            catch (Exception e)
            {
                Log.ClientLog.Error(e.Message, e);
                throw e;
            }
        }
        public bool IsEnabled(CDocDataSet cdoc)
        {
            try
            {
                CRecurrence recurrence;
                // A reference with no loaded recurrence ends in the catch, so the item reports
                // disabled and the error is logged.
                RecurrenceList.TryGetValue(cdoc.PrimaryDoc.Reference, out recurrence);
                return recurrence.Enabled;
            }
            catch (Exception e)
            {
                Log.ClientLog.Error(e.Message, e);
                return false;
            }
        }

        public void UpdateItemInLists(CDocDataSet item, CRecurrence recurr)
        {
            // Any earlier recurrence under the same reference is replaced.
            if (RecurrenceList.ContainsKey(item.PrimaryDoc.Reference))
            {
                RecurrenceList.Remove(item.PrimaryDoc.Reference);
            }
            RecurrenceList.Add(item.PrimaryDoc.Reference, recurr);

            // The match is on the data set object itself. An item is removed and re-added, so an
            // updated item moves to the end of the list.
            if (itemsList.Contains(item))
            {
                itemsList.Remove(item);
            }
            itemsList.Add(item);          
        }
        public void RemoveItemFromLists(CDocDataSet item)
        {
            // Removing a reference or item that is not present leaves the collections unchanged.
            RecurrenceList.Remove(item.PrimaryDoc.Reference);
            itemsList.Remove(item);
        }

        private void ResetDates(CDocDataSet item)
        {
            var dueDate = item.PrimaryDoc.DueDate;
            var startDate = item.PrimaryDoc.StartDate;

            if (dueDate != Entity.NULL_DATE)
            {
                var duration = (long)dueDate.Subtract(startDate).TotalHours;
                item.PrimaryDoc.StartDate = DateTime.Now;
                item.PrimaryDoc.DueDate = duration > 0 ? DateTime.Now.AddHours(duration) : DateTime.Now;
            }

            item.PrimaryDoc.InitiatorReminder = Entity.NULL_DATE;
            item.PrimaryDoc.UserReminder = Entity.NULL_DATE;

            item.AcceptChanges();
        }

        /// <summary>
        /// Any earlier recurrence and action on the data set are overwritten, so a reopened data
        /// set carries only the latest action. For a new draft the stored recurrence is null.
        /// </summary>
        private static void AddRecurrenceInformationToData(CRecurrence recurrence, CDocDataSet data, RecurrenceAction action)
        {
            if (data.ExtendedProperties.Contains(EntityFormPresenter.RECURRENCE_KEY))
            {
                data.ExtendedProperties[EntityFormPresenter.RECURRENCE_KEY] = recurrence;
            }
            else
            {
                data.ExtendedProperties.Add(EntityFormPresenter.RECURRENCE_KEY, recurrence);
            }

            //update exisiting or create 
            if (data.ExtendedProperties.Contains(EntityFormPresenter.RECURRENCE_ACTION_KEY))
            {
                data.ExtendedProperties[EntityFormPresenter.RECURRENCE_ACTION_KEY] = action;
            }
            else
            {
                data.ExtendedProperties.Add(EntityFormPresenter.RECURRENCE_ACTION_KEY, action);
            }
        }
    }
}
