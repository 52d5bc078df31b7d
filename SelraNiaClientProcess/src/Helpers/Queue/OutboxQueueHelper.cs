/*
 * Turns document operations into serialized commands and queues them on the polling outbox, one
 * queue entry per command, tagged with the account ID and a primary document ID. Each public
 * method catches failures and logs them through the base class instead of throwing. The only
 * exception is FreezeComplete, whose first-document lookup sits outside its try block.
 */
using System;
using SelraNia.Client.Process.Command;
using SelraNia.Client.Process.Command.Context;
using SelraNia.Client.Process.Managers.Queue;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.Offline;
using SelraNia.Common.Types;

namespace SelraNia.Client.Process.Helpers.Queue
{
    public class OutboxQueueHelper : QueueHelper
    {
        /// <summary>
        /// Serializes the command to bytes, wraps them in a QueueEntry through the base helper, and
        /// adds it to the shared outbox.
        /// </summary>
        private static void EnqueueCommand(long accountID, long entityID, BaseCommand<CDocDataSet> command)
        {

            var serializedData = command.ToByteArray();

            var queueEntry = CreateQueueEntry(accountID, entityID, serializedData);
            
            QueueManager.PollingOutbox.Enqueue(queueEntry);
        }


        public static void EnqueueCreateDocCommand(long accountID, CDocDataSet dsDoc)
        {
            try
            {
                var createDocCommand = new CreateDocCommand(new CDocCommandContext(accountID, dsDoc));
                EnqueueCommand(accountID, dsDoc.PrimaryDoc.DocID, createDocCommand);
            }
            catch (Exception exception)
            {
                LogError(accountID, dsDoc, "EnqueueCreateDocCommand", exception);
            }

        }

        /// <summary>
        /// Each document becomes its own command inside its own try block, so one failing document
        /// is logged and the rest are still queued. An empty array queues nothing.
        /// </summary>
        public static void EnqueueUpdateDocsCommand(long accountID, CDocDataSet[] cDocs)
        {
            foreach (var cDoc in cDocs)
            {
                try
                {
                    
                    var updateDocCommand = new UpdateDocsCommand(new CDocCommandContext(accountID, cDoc));
                    EnqueueCommand(accountID, cDoc.PrimaryDoc.DocID, updateDocCommand);

                }
                catch (Exception exception)
                {
                    LogError(accountID, cDoc, "EnqueueUpdateDocsCommand", exception);
                }
            }
        }

        /// <summary>
        /// Queues one command for all documents, with the entry's entity ID taken from the first
        /// document. cDocs[0] is read before the try block, so an empty or null array throws to the
        /// caller rather than being logged.
        /// </summary>
        public static void EnqueueFreezeCompleteCommand(long accountID, CDocDataSet[] cDocs, TaskComplete[] completeParams)
        {
                var docToFreeze = cDocs[0];
                try
                {
                    var freezeCompleteCommand = new FreezeCompleteCommand(new CompleteParamsCDocContext(accountID, cDocs, completeParams));
                    EnqueueCommand(accountID, docToFreeze.PrimaryDoc.DocID, freezeCompleteCommand);
                }
                catch (Exception exception)
                {
                    LogError(accountID, docToFreeze, "EnqueueFreezeCompleteCommand", exception);
                }
            
        }

    }
}
