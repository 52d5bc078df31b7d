/*
 * Declares the local document store: checking and loading locally kept documents, read and hidden
 * state of mail items, reminders, drag-and-drop parsing, the selected template per document type
 * and sending mail. Every call except the two drag-and-drop parsers and SendMail is keyed by a
 * user id.
 */
using System;
using System.Collections.Generic;


using SelraNia.Common.ClientDataSets;
using SelraNia.Common.DataSets;
using SelraNia.Common.Types;


namespace SelraNia.Client.Common.Interfaces.Managers
{
    public interface IStorageManager
    {
        /// <summary>
        /// static when called from main UI thtead
        /// </summary>
        /// <param name="userID"></param>
        /// <param name="entityID"></param>
        /// <returns></returns>
        bool IsDocumentStoredLocally(long userID, long entityID, ref bool deletedByUser);

        int NewestDocumentStoredLocally(long userID, long entityID);

        /// <summary>
        /// static when called from main UI thtead
        /// </summary>
        /// <param name="userID"></param>
        /// <param name="entityID"></param>
        /// <returns></returns>
        CDocDataSet GetDocumentStoredLocally(long userID, long entityID);

        void SetMailItemUnread(long userID, long entityID, bool unread);

        void SetMailItemReadIfNeeded(long userID, long entityID);

        EntityIDDataSet GetDocsIdsAndTSs(long userID);

        event EventHandler<DocumentArrivedEventArgs> DocumentArrived;

        /// <summary>
        /// Both parsers take the same data string; this one yields strings and the next yields long
        /// ids.
        /// </summary>
        List<string> GetDraggedAndDroppedMessages(string data);

        List<long> GetDraggedAndDroppedMessagesIds(string data);

        long GetSelectedTemplateID(long userID, DocTypeEnum docType);

        void HideMailItem(long userID, long docID);

        void UnHideMailItem(long userID, long docID);

        /// <summary>
        /// Takes and returns a nullable DateTime, so null may go in and come back.
        /// </summary>
        DateTime? GetReminder(long userID, long docID, DateTime? reminderTime);

        void SetReminder(long userID, long docID, DateTime? reminderTime);

        /// <summary>
        /// Sets the reminder together with an ignore flag in one call, unlike SetReminder above.
        /// </summary>
        void UpdateReminderSetIgnoreUpdate(long userID, long docID, DateTime? reminderTime, bool ignore);
        
        void SendMail(CDocDataSet data, string toList);


    }
}
