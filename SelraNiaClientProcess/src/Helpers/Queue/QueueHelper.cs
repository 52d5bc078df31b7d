/*
 * Provides the shared pieces for queue helpers: building a QueueEntry from account, entity and
 * serialized command bytes, and logging enqueue failures with those IDs.
 */
using System;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.Logging;
using SelraNia.Common.Offline;

namespace SelraNia.Client.Process.Helpers.Queue
{
    public class QueueHelper
    {

        protected static QueueEntry CreateQueueEntry(long accountID, long entityID, byte[] serializedData)
        {
            return new QueueEntry
            {
                UserID = accountID,
                EntityID = entityID,
                Array = serializedData
            };
        }

        /// <summary>
        /// Uses the placeholder text whenever reading the primary document ID fails, for example on
        /// a null dataset. This way logging an error never throws on its own.
        /// </summary>
        protected static void LogError(long accountID, CDocDataSet cDoc, string message, Exception ex)
        {
            string entityID = "ID not available";
            try
            {
                entityID = cDoc.PrimaryDoc.DocID.ToString();
            }
            catch
            {
                
            }

            LogError(accountID, entityID, message, ex);
        }

        protected static void LogError(long accountID, string entityID, string message, Exception ex)
        {
            // Example output: message "EnqueueCreateDocCommand", account 5 and entity 42 give
            // "Error occured on 'EnqueueCreateDocCommand'. userID=5, entityID=42".
            Log.ClientLog.Error(
                String.Format(
                    "Error occured on '{0}'. userID={1}, entityID={2}",
                    message,
                    accountID,
                    entityID
                    ),
                ex);
        }



    }
}
