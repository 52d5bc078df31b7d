/*
 * Implements the entity operations of IEntity by passing each call, with its arguments unchanged,
 * to the IEntityHandler obtained from the inherited GetRemoteObject, and returning the handler's
 * result as is. Document and action-item operations are reached through two sub-APIs created once
 * per instance. MoveToRecycle, UpdateDocs, UpdateDocsScheduling and PublishDocs also report the
 * affected entities to EntityEventsHelper after the handler returns. EntityChanged subscriptions
 * are stored on that helper rather than on the instance. The OCCM methods pass true when fetching
 * the handler.
 */
#region

using System;
using System.Collections.Generic;
using SelraNia.Client.Common;
using SelraNia.Client.Common.Interfaces.ClientProxy;
using SelraNia.Client.Common.Interfaces.ClientProxy.Commands;
using SelraNia.Client.Common.Interfaces.IpcProcess.Entity;
using SelraNia.Client.Common.IPC;
using SelraNia.Client.Process.Proxy.Helpers;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.DataSets;
using SelraNia.Common.Entities;
using SelraNia.Common.Excel;
using SelraNia.Common.JobScheduler;
using SelraNia.Common.Logging;
using SelraNia.Common.SoapExtension;
using SelraNia.Common.Types;
using SelraNia.Common.Entities.Objects;
using SelraNia.Common.Entities.Objects.Appointment;

#endregion

namespace SelraNia.Client.Process.Proxy.API
{
    public class EntityAPI : Base, IEntity
    {
        /// <summary>
        /// Runs once per application domain, before the first EntityAPI is created or a static
        /// member is used, so the helper call is made a single time however many instances exist.
        /// </summary>
        static EntityAPI()
        {
            SelraNia.Client.Common.Utils.Win32ApiHelper.AllowSetForegroundWindow(-1);
        }
        
        #region Private Members

        /// <summary>
        /// documentAPI and actionItemAPI are set only in the constructor and never reassigned, so
        /// Document and ActionItem return the same non-null objects for the life of this EntityAPI.
        /// </summary>
        private DocumentAPI documentAPI;
        private ActionItemAPI actionItemAPI;

        #endregion

        /// <summary>
        /// Each EntityAPI builds its own DocumentAPI and ActionItemAPI; instances do not share
        /// them, unlike the event subscriptions below.
        /// </summary>
        public EntityAPI()
        {
            documentAPI = new DocumentAPI();
            actionItemAPI = new ActionItemAPI();
        }

       

        #region Events

        /// <summary>
        /// The custom add and remove store handlers on EntityEventsHelper, so every EntityAPI
        /// instance shares one subscriber list. A handler added through one instance can be removed
        /// through another.
        /// </summary>
        public event EventHandler<EntityChangedEventArgs> EntityChanged
        {
            add { EntityEventsHelper.EntityChanged += value; }
            remove { EntityEventsHelper.EntityChanged -= value; }
        }

        #endregion

        #region Interface Properties

        public IDocument Document
        {
            get { return documentAPI; }
        }

        public IActionItem ActionItem
        {
            get { return actionItemAPI; }
        }

        #endregion

        #region Interface Methods

        #region Repository Methods

        public bool isViewExist(long userID, long docID)
        {
            return GetRemoteObject<IEntityHandler>().isViewExist(userID, docID);
        }

        public bool isParentStatus(long userID, long docID)
        {
            return GetRemoteObject<IEntityHandler>().isParentStatus(userID, docID);
        }

        /// <summary>
        /// The remote move runs first, and listeners are told only after it returns, so an
        /// exception from the handler reaches the caller with no notification made.
        /// </summary>
        public void MoveToRecycle(long accountID, long[] docIDs)
        {
            GetRemoteObject<IEntityHandler>().MoveToRecycle(accountID, docIDs);

            // Passes the caller's own docIDs array, because the handler call returns nothing that
            // could be reported instead.
            EntityEventsHelper.OnEntitiesDeleted(accountID, docIDs);
        }

        /// <summary>
        /// Forwards the restore only; unlike MoveToRecycle, no EntityEventsHelper call is made
        /// here.
        /// </summary>
        public void RestoreFromRecycle(long accountID, long[] docIDs)
        {
            GetRemoteObject<IEntityHandler>().RestoreFromRecycle(accountID, docIDs);
        }

        public byte[] GetAttachmentData(long accountID, long attachID)
        {
            return GetRemoteObject<IEntityHandler>().GetAttachmentData(accountID, attachID);
        }

        /// <summary>
        /// Returns nothing, so the attachment bytes are not available from this call's return
        /// value; progressDetails goes to the handler unchanged.
        /// </summary>
        public void GetAttachmentDataAsync(long accountID, long attachID, AttachmentProgressNotifierDetails progressDetails)
        {
            GetRemoteObject<IEntityHandler>().GetAttachmentDataAsync(accountID, attachID, progressDetails);
        }

        public CDocDataSet[] GetClientDocs(long accountID, long[] docIDs)
        {
            return GetRemoteObject<IEntityHandler>().GetClientDocs(accountID, docIDs);
        }

        public CDocDataSet[] GetClientDocsEx(long accountID, string[] references, long[] docIDs)
        {
            return GetRemoteObject<IEntityHandler>().GetClientDocsEx(accountID, references, docIDs);
        }

        /// <summary>
        /// Reports to EntityEventsHelper the data sets returned by the handler, not the docs passed
        /// in, and then returns that same array.
        /// </summary>
        public CDocDataSet[] UpdateDocs(long accountID, CDocDataSet[] docs)
        {
            CDocDataSet[] results = GetRemoteObject<IEntityHandler>().UpdateDocs(accountID, docs);

            // Reached only if the remote update returned; if the handler throws, no notification
            // is made.
            EntityEventsHelper.OnEntitiesUpdated(accountID, results);
            
            return results;
        }

        /// <summary>
        /// Unlike UpdateDocs, this returns nothing and makes no EntityEventsHelper call.
        /// </summary>
        public void UpdateDocsAsync(long accountID, CDocDataSet[] cds, ProgressNotifierDetails progressDetails)
        {
            GetRemoteObject<IEntityHandler>().UpdateDocsAsync(accountID, cds, progressDetails);
        }

        /// <summary>
        /// Takes calendar reference items instead of doc data sets but follows the UpdateDocs
        /// pattern: remote call, notification with the returned array, then return.
        /// </summary>
        public CDocDataSet[] UpdateDocsScheduling(long accountID, CalendarReferenceItem[] data)
        {
            CDocDataSet[] results = GetRemoteObject<IEntityHandler>().UpdateDocsScheduling(accountID, data);

            EntityEventsHelper.OnEntitiesUpdated(accountID, results);

            return results;
        }

        public CDocDataSet[] PublishDocs(long accountID, CDocDataSet[] docs)
        {
            CDocDataSet[] results = GetRemoteObject<IEntityHandler>().PublishDocs(accountID, docs);

            EntityEventsHelper.OnEntitiesUpdated(accountID, results);

            return results;
        }

        public void PublishDocsAsync(long accountID, CDocDataSet[] docs, ProgressNotifierDetails progressDetails)
        {
            GetRemoteObject<IEntityHandler>().PublishDocsAsync(accountID, docs, progressDetails);
        }

        public InfluencingField GetInfluencingValues(long accountID, InfluencingField values)
        {
            return GetRemoteObject<IEntityHandler>().GetInfluencingValues(accountID, values);
        }

        public void GetInfluencingValuesAsync(long accountID, InfluencingField values, ProgressNotifierDetails progressDetails)
        {
            GetRemoteObject<IEntityHandler>().GetInfluencingValuesAsync(accountID, values, progressDetails);
        }

        public EntityIDDataSet GetNewestVersionsMTDs(long accountID, EntityIDDataSet exisitingItemsAndTimeStamps)
        {
            return GetRemoteObject<IEntityHandler>().GetNewestVersionsMTDs(accountID, exisitingItemsAndTimeStamps);
        }

        public CDocDataSet[] GetNewestMTDs(long accountID, long searchID, EntityIDDataSet results)
        {
            return GetRemoteObject<IEntityHandler>().GetNewestMTDs(accountID, searchID, results);
        }

        public EntityIDDataSet UpdateTimestamps(long accountID, EntityIDDataSet entities)
        {
            return GetRemoteObject<IEntityHandler>().UpdateTimestamps(accountID, entities);
        }

        /// <summary>
        /// This overload is keyed by EntityNameDataSet; the details flag exists only here and is
        /// passed on unchanged.
        /// </summary>
        public EntityNameDataSet UpdateTimestamps(long accountID, EntityNameDataSet entities, bool details)
        {
            return GetRemoteObject<IEntityHandler>().UpdateTimestamps(accountID, entities, details);
        }

        #endregion

        #region OCCM Methods

        /// <summary>
        /// The OCCM methods fetch the handler with true, while every other method in this class
        /// uses the parameterless GetRemoteObject. Each returns the handler's IntPtr unchanged.
        /// </summary>
        public IntPtr Open(long accountID, long entityID)
        {
            return GetRemoteObject<IEntityHandler>(true).Open(accountID, entityID);
        }

        public IntPtr Open(long accountID, CDocDataSet cDoc)
        {
            return GetRemoteObject<IEntityHandler>(true).Open(accountID, cDoc);
        }

        public IntPtr DuplicateQD(long accountID, CDocDataSet cDoc)
        {
            return GetRemoteObject<IEntityHandler>(true).DuplicateQD(accountID, cDoc);
        }

        public IntPtr Edit(long accountID, CDocDataSet cDoc)
        {
            return GetRemoteObject<IEntityHandler>(true).Edit(accountID, cDoc);
        }

        public IntPtr Respond(long accountID, CDocDataSet cDoc)
        {
            return GetRemoteObject<IEntityHandler>(true).Respond(accountID, cDoc);
        }

        public IntPtr Respond(long accountID, long docId)
        {
            return GetRemoteObject<IEntityHandler>(true).Respond(accountID, docId);
        }

        #endregion

        #region Other Methods

        public void UpdateUserReminders(long accountID, UserReminderDetails[] userReminders)
        {
            GetRemoteObject<IEntityHandler>().UpdateUserReminders(accountID, userReminders);
        }

        public IntPtr OpenRecurrentTasksWindow(long accountID)
        {
            return GetRemoteObject<IEntityHandler>().OpenRecurrentTasksWindow(accountID);
        }

        public CDocDataSet GetItemActivities(long accountID, long docID)
        {
            return GetRemoteObject<IEntityHandler>().GetItemActivities(accountID, docID);
        }

        public CDocDataSet GetUserActivities(long accountID, long docID)
        {
            return GetRemoteObject<IEntityHandler>().GetUserActivities(accountID, docID);
        }

        /// <summary>
        /// Both arrays go to the handler unchanged, and its returned data sets come back with no
        /// EntityEventsHelper notification.
        /// </summary>
        public CDocDataSet[] SendItemByEmail(long accountID, CDocDataSet[] items, SendEmailOptions[] options)
        {
            return GetRemoteObject<IEntityHandler>().SendItemByEmail(accountID, items, options);
        }

        public void SendItemByEmailAsync(long accountID, CDocDataSet[] items, SendEmailOptions[] options, ProgressNotifierDetails callback)
        {
            GetRemoteObject<IEntityHandler>().SendItemByEmailAsync(accountID, items, options, callback);
        }

        /// <summary>
        /// Identifies items by itemIDs with a fullPaths array, whereas MoveFolderItems identifies
        /// them by source and target path; neither reports to EntityEventsHelper.
        /// </summary>
        public CDocDataSet[] UpdateItemsFolder(long accountID, long[] itemIDs, string[] fullPaths, UpdateFolderOptions options)
        {
            return GetRemoteObject<IEntityHandler>().UpdateItemsFolder(accountID, itemIDs, fullPaths, options);
        }

        public CDocDataSet[] MoveFolderItems(long accountID, string sourcePath, string targetPath, UpdateFolderOptions options)
        {
            return GetRemoteObject<IEntityHandler>().MoveFolderItems(accountID, sourcePath, targetPath, options);
        }

        public List<LimitedDoc> GetDocsByKeyField(long accountID, long docID, long typeID, long fieldID, string value, long lastXDays)
        {
            return GetRemoteObject<IEntityHandler>().GetDocsByKeyField(accountID, docID, typeID, fieldID, value, lastXDays);
        }

        public List<CalendarReferenceItem> GetDocsByCalendarReference(long accountID, string calendarReference)
        {
            return GetRemoteObject<IEntityHandler>().GetDocsByCalendarReference(accountID, calendarReference);
        }

        public List<CalendarReferenceItem> GetDocsCalendarReferenceByUserID(long accountID)
        {
            return GetRemoteObject<IEntityHandler>().GetDocsCalendarReferenceByUserID(accountID);
        }

        #region Recurrence

        public bool SynchronizeTemplates(long accountID)
        {
            return GetRemoteObject<IEntityHandler>().SynchronizeTemplates(accountID);
        }

        #endregion Recurrence

        #region Commands

        /// <summary>
        /// cmd is passed by ref through to the handler, so if the handler assigns a new command
        /// object, the caller's variable refers to it after the call.
        /// </summary>
        public void ExecuteCommand(ref CanCancelCommand cmd)
        {
            GetRemoteObject<IEntityHandler>().ExecuteCommand(ref cmd);
        }

        public void ExecuteCommand(ref CanArchiveCommand cmd)
        {
            GetRemoteObject<IEntityHandler>().ExecuteCommand(ref cmd);
        }

        #endregion Commands

        #region Recurrence

        /// <summary>
        /// Takes id rather than accountID as its first argument; isNew, data, recurrence and
        /// details are forwarded as given.
        /// </summary>
        public void SaveRecurrentTaskAsync(long id, bool isNew, CDocDataSet data, CRecurrence recurrence, ProgressNotifierDetails details)
        {
            GetRemoteObject<IEntityHandler>().SaveRecurrentTaskAsync(id, isNew, data, recurrence, details);
        }

        #endregion Recurrence

        #region UserActivity

        public long AddUserActivity(long accountID, long entityID, string description, string richDescription, object[] parameters)
        {
            return GetRemoteObject<IEntityHandler>().AddUserActivity(accountID, entityID, description, richDescription, parameters);
        }

        #endregion UserActivity

        #endregion

        #endregion
    }
}
