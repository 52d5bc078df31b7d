/*
 * Declares account-scoped operations on action items: creating, completing, forwarding, rejecting,
 * reopening and ImOnIt. It also covers entity lookup, discarding changes and best-practice
 * processing. The batch operations come in pairs. The synchronous call returns CDocDataSet[]. Its
 * Async twin returns void and takes a ProgressNotifierDetails, so its outcome cannot come back as
 * a return value.
 */
using SelraNia.Common;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.SoapExtension;
using SelraNia.Common.Types;
using System;

namespace SelraNia.Client.Common.Interfaces.ClientProxy
{
    public interface IActionItem
    {
        CDocDataSet[] CreateDoc(long accountID, CDocDataSet ds);
        void CreateDocAsync(long accountID, CDocDataSet ds, ProgressNotifierDetails progressDetails);

        CDocDataSet[] CompleteTasks(long accountID, CDocDataSet[] tasks, TaskComplete[] completeParams);
        void CompleteTasksAsync(long accountID, CDocDataSet[] tasks, TaskComplete[] completeParams, ProgressNotifierDetails progressDetails);
        /// <summary>
        /// This single-task form takes an ID instead of datasets, yet still returns an array.
        /// </summary>
        CDocDataSet[] CompleteTask(long accountID, long taskID, TaskComplete[] completeParams);

        CDocDataSet[] ForwardTasks(long accountID, CDocDataSet[] tasks, TaskForward[] forwardParams);
        void ForwardTasksAsync(long accountID, CDocDataSet[] tasks, TaskForward[] forwardParams, ProgressNotifierDetails progressDetails);

        CDocDataSet[] RejectTasks(long accountID, CDocDataSet[] tasks, TaskReject[] rejectParams);
        void RejectTasksAsync(long accountID, CDocDataSet[] tasks, TaskReject[] rejectParams, ProgressNotifierDetails progressDetails);

        CDocDataSet[] ReopenTasks(long accountID, CDocDataSet[] docs, TaskReopen[] reopenParams);
        void ReopenTasksAsync(long accountID, CDocDataSet[] docs, TaskReopen[] reopenParams, ProgressNotifierDetails progressDetails);

        CDocDataSet[] ImOnIt(long accountID, long itemID);
        CDocDataSet[] ImOnIt(long accountID, CDocDataSet ds);

        void ImOnItAsync(long accountID, CDocDataSet ds, ProgressNotifierDetails progressDetails);

        /// <summary>
        /// Returns the CDocDataSet wrapped in the offline DataEntity type rather than on its own.
        /// </summary>
        Client.Common.IPC.Offline.DataEntity<CDocDataSet> GetEntity(long accountID, long entityID);

        CDocDataSet DiscardChanges(long accountID, long entityID);

        /// <summary>
        /// Returns an IntPtr rather than a dataset.
        /// </summary>
        IntPtr ProcessBestPractice(long accountId, long practiceID, SelraNia.Common.BestPractice.BestPracticeType practiceType, CTemplateDataset cTemplete);
    }
}
