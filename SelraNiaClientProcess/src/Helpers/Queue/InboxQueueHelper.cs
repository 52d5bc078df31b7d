using System;
using System.Collections;
using System.Collections.Generic;
using SelraNia.Client.Common.Interfaces.ClientProxy;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.Logging;
using SelraNia.Common.Offline;
using SelraNia.Client.API;
using SelraNia.Client.Process.Command.Context;
using SelraNia.Client.Process.Interfaces;
using SelraNia.Client.Process.Managers.Queue;

namespace SelraNia.Client.Process.Helpers.Queue
{
    public class InboxQueueHelper : QueueHelper
    {
        public static void EnqueueUpdateCommand(long accountID, CDocDataSet[] updatedDatasets)
        {
            foreach (CDocDataSet updatedDataset in updatedDatasets)
            {
                try
                {
                    EnqueueUpdateCommand(accountID, updatedDataset);
                }
                catch (Exception ex)
                {
                    LogError(accountID, updatedDataset, "EnqueueUpdateCommandForInbox", ex);
                }
            }
        }

        public static void EnqueueUpdateCommand(long accountID, CDocDataSet updatedDataset, bool forceRefresh)
        {
            CDocCommandContext cContext = new CDocCommandContext(accountID, updatedDataset, forceRefresh);
            byte[] context = cContext.ToByteArray();
            QueueEntry queueEntry = CreateQueueEntry(accountID, updatedDataset.PrimaryDoc.DocID, context);

            QueueManager.PollingInbox.Enqueue(queueEntry);
        }

        public static void EnqueueUpdateCommand(long accountID, CDocDataSet updatedDataset)
        {
            EnqueueUpdateCommand(accountID, updatedDataset,false);
        }

        public static void EnqueueDeleteCommand(long accountID, CDocDataSet[] cDocs)
        {
            foreach (CDocDataSet cDoc in cDocs)
            {
                try
                {
                    long entityID = cDoc.PrimaryDoc.DocID;
                    EnqueueDeleteCommand(accountID, entityID);
                }
                catch (Exception ex)
                {
                    LogError(accountID, cDoc, "EnqueueDeleteCommand", ex);
                }
            }
        }

        public static void EnqueueDeleteCommand(long accountID, long entityID)
        {
            try
            {
                DeleteCommandContext context = new DeleteCommandContext(accountID);
                byte[] commandContext = context.ToByteArray();
                QueueEntry queueEntry = CreateQueueEntry(accountID, entityID, commandContext);

                QueueManager.PollingInbox.Enqueue(queueEntry);
            }
            catch (Exception ex)
            {
                LogError(accountID, entityID.ToString(), "EnqueueDeleteCommand", ex);
            }
        }
    }
}
