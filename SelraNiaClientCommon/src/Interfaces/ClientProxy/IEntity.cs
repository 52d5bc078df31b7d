/*
 * Declares the main entity API for a client. It exposes Document and ActionItem sub-APIs and
 * raises EntityChanged. It covers recycle-bin moves, attachment fetches, document retrieval and
 * update, publishing, timestamp checks, folders, calendar references, reminders and window-opening
 * calls. Batch operations take arrays of IDs or CDocDataSet and return arrays. Async variants
 * return void and take a progress-details object instead. Calls that open, edit or respond to
 * items return an IntPtr rather than data.
 */
using System;
using System.Collections.Generic;
using SelraNia.Common;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.DataSets;
using SelraNia.Common.Entities;
using SelraNia.Common.Entities.Objects;
using SelraNia.Common.Entities.Objects.Appointment;
using SelraNia.Common.Excel;
using SelraNia.Common.JobScheduler;
using SelraNia.Common.Meeting;
using SelraNia.Common.SoapExtension;
using SelraNia.Common.Types;
using SelraNia.Client.Common.Interfaces.ClientProxy.Commands;

namespace SelraNia.Client.Common.Interfaces.ClientProxy
{
    public interface IEntity
    {
        IDocument Document { get; }
        IActionItem ActionItem { get; }

        event EventHandler<EntityChangedEventArgs> EntityChanged;

        void MoveToRecycle(long accountID, long[] docIDs);
        void RestoreFromRecycle( long accountID, long[] docIDs);
        byte[] GetAttachmentData(long accountID, long attachID);
        void GetAttachmentDataAsync(long accountID, long attachID, AttachmentProgressNotifierDetails progressDetails);

        CDocDataSet[] GetClientDocs(long accountID, long[] docIDs);
        /// <summary>
        /// This extended lookup takes string references alongside the document IDs.
        /// </summary>
        CDocDataSet[] GetClientDocsEx(long accountID, string[] references, long[] docIDs);

        CDocDataSet[] UpdateDocs( long accountID, CDocDataSet[] cds);

        /// <summary>
        /// Takes CalendarReferenceItem data rather than full datasets, yet returns CDocDataSet
        /// arrays.
        /// </summary>
        CDocDataSet[] UpdateDocsScheduling(long accountID, CalendarReferenceItem[] data);
        
        void UpdateDocsAsync(long accountID, CDocDataSet[] cds, ProgressNotifierDetails progressDetails);
        
        CDocDataSet[] PublishDocs( long accountID, CDocDataSet[] docs);
        void PublishDocsAsync(long accountID, CDocDataSet[] cds, ProgressNotifierDetails progressDetails);

        /// <summary>
        /// Both UpdateTimestamps overloads take an entity set and return the same set type. The
        /// name-based overload adds a details flag.
        /// </summary>
        EntityIDDataSet UpdateTimestamps(long accountID, EntityIDDataSet entities);
        EntityNameDataSet UpdateTimestamps(long accountID, EntityNameDataSet entities, bool details);
        EntityIDDataSet GetNewestVersionsMTDs(long accountID, EntityIDDataSet exisitingItemsAndTimeStamps);
        
        CDocDataSet[] GetNewestMTDs(long accountID, long searchID, EntityIDDataSet results);
        bool isViewExist(long userID, long docID);

        bool isParentStatus(long userID, long docID);

        /// <summary>
        /// Open has ID and dataset overloads, and so does Respond. All of them return IntPtr.
        /// </summary>
        IntPtr Open(long accountID, long entityID);
        IntPtr DuplicateQD(long accountID, CDocDataSet cDoc);
        IntPtr Open(long accountID, CDocDataSet cDoc);
        IntPtr Edit(long accountID, CDocDataSet cDoc);
        IntPtr Respond(long accountID, CDocDataSet cDoc);
        IntPtr Respond(long accountID, long docId);
        void UpdateUserReminders(long accountID, UserReminderDetails[] userReminders);
        IntPtr OpenRecurrentTasksWindow(long accountID);

        void GetInfluencingValuesAsync(long accountID, InfluencingField values, ProgressNotifierDetails progressDetails);
        
        /// <summary>
        /// The synchronous form returns an InfluencingField, while the Async form above returns
        /// nothing.
        /// </summary>
        InfluencingField GetInfluencingValues(long accountID, InfluencingField values);
        CDocDataSet GetItemActivities(long accountID, long docID);
        CDocDataSet GetUserActivities(long accountID, long docID);
        CDocDataSet[] SendItemByEmail(long accountID, CDocDataSet[] items, SendEmailOptions[] options);
        void SendItemByEmailAsync(long accountID, CDocDataSet[] items, SendEmailOptions[] options, ProgressNotifierDetails callback);

        /// <summary>
        /// itemIDs and fullPaths are separate arrays, and a single options object covers the whole
        /// call.
        /// </summary>
        CDocDataSet[] UpdateItemsFolder(long accountID, long[] itemIDs, string[] fullPaths, UpdateFolderOptions options);
        CDocDataSet[] MoveFolderItems(long accountID, string sourcePath, string targetPath, UpdateFolderOptions options);
        List<LimitedDoc> GetDocsByKeyField(long accountID, long docID, long typeID, long fieldID, string value, long lastXDays);
        List<CalendarReferenceItem> GetDocsByCalendarReference(long accountID, string calendarReference);
        List<CalendarReferenceItem> GetDocsCalendarReferenceByUserID(long accountID);
        bool SynchronizeTemplates(long accountID);
        /// <summary>
        /// Commands are passed by ref, so the implementation may assign a new object to the
        /// caller's variable.
        /// </summary>
        void ExecuteCommand(ref CanCancelCommand cmd);
        void ExecuteCommand(ref CanArchiveCommand cmd);

        /// <summary>
        /// Takes an isNew flag along with the recurrence and returns nothing.
        /// </summary>
        void SaveRecurrentTaskAsync(long id, bool isNew, CDocDataSet data, CRecurrence recurrence, ProgressNotifierDetails details);
        
        /// <summary>
        /// Returns a long. The parameters array carries untyped values alongside the plain and rich
        /// descriptions.
        /// </summary>
        long AddUserActivity(long accountID, long entityID, string description, string richDescription, object[] parameters);
    }
}
