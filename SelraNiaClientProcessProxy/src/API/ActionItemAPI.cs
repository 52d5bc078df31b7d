/*
 * Forwards every action-item operation to the remote IEntityHandler and returns its results
 * unchanged. Each synchronous call also raises entity change notifications through
 * EntityEventsHelper, choosing Added, Updated or Deleted to match what the operation did to the
 * returned documents. The Async variants only forward the request together with its
 * ProgressNotifierDetails and raise no entity events here. GetEntity, DiscardChanges and
 * ProcessBestPractice pass straight through with no notification.
 */
using System;
using System.Collections.Generic;
using SelraNia.Client.Common.Interfaces.ClientProxy;
using SelraNia.Client.Common.Interfaces.IpcProcess.Entity;
using SelraNia.Client.Common.IPC.Offline;
using SelraNia.Client.Process.Proxy.Helpers;
using SelraNia.Common.BestPractice;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.SoapExtension;
using SelraNia.Common.Types;

namespace SelraNia.Client.Process.Proxy.API
{
	public class ActionItemAPI : Base, IActionItem
	{
		#region IActionItem Members

		public CDocDataSet[] CreateDoc(long accountID, CDocDataSet ds)
		{
			var result = GetRemoteObject<IEntityHandler>().CreateDoc(accountID, ds);
			// Only the first returned dataset is announced as added, and it must be a DataSet for
			// the call to compile. An empty result array throws IndexOutOfRangeException before
			// the caller receives the result.
			EntityEventsHelper.OnEntityAdded(accountID, result[0]);
			return result;
		}

		public void CreateDocAsync(long accountID, CDocDataSet ds, ProgressNotifierDetails progressDetails)
		{
			// Nothing is raised through EntityEventsHelper on this path, so listeners learn of the
			// change only through whatever the remote side reports.
			GetRemoteObject<IEntityHandler>().CreateDocAsync(accountID, ds, progressDetails);
		}

		public CDocDataSet[] CompleteTask(long accountID, long taskID, TaskComplete[] completeParams)
		{
			// The single taskID is passed to the remote CompleteTasks overload, so the result is
			// an array even for one task.
			var result = GetRemoteObject<IEntityHandler>().CompleteTasks(accountID, taskID, completeParams);
			// Only the first TaskComplete decides how every returned document is announced, and an
			// empty completeParams throws. For example, with MoveToRecycle true and two returned
			// docs whose PrimaryDoc.DocID are 7 and 9, a single Deleted event carries the IDs {7,
			// 9}. Otherwise each dataset is raised as its own Updated event.
			if (completeParams[0].MoveToRecycle)
			{
				var ids = new List<long>();
				foreach (var doc in result)
				{
					ids.Add(doc.PrimaryDoc.DocID);
				}
				EntityEventsHelper.OnEntitiesDeleted(accountID, ids.ToArray());
			}
			else
			{
				EntityEventsHelper.OnEntitiesUpdated(accountID, result);
			}

			return result;
		}

		public CDocDataSet[] CompleteTasks(long accountID, CDocDataSet[] tasks, TaskComplete[] completeParams)
		{
			var result = GetRemoteObject<IEntityHandler>().CompleteTasks(accountID, tasks, completeParams);
			// Same rule as CompleteTask: completeParams[0] alone chooses between one Deleted event
			// carrying IDs and per-document Updated events.
			if (completeParams[0].MoveToRecycle)
			{
				var ids = new List<long>();
				foreach (var doc in result)
				{
					ids.Add(doc.PrimaryDoc.DocID);
				}
				EntityEventsHelper.OnEntitiesDeleted(accountID, ids.ToArray());
			}
			else
			{
				EntityEventsHelper.OnEntitiesUpdated(accountID, result);
			}

			return result;
		}

		public void CompleteTasksAsync(long accountID, CDocDataSet[] tasks, TaskComplete[] completeParams, ProgressNotifierDetails progressDetails)
		{
			GetRemoteObject<IEntityHandler>().CompleteTasksAsync(accountID, tasks, completeParams, progressDetails);
		}

		public CDocDataSet[] ForwardTasks(long accountID, CDocDataSet[] tasks, TaskForward[] forwardParams)
		{
			var result = GetRemoteObject<IEntityHandler>().ForwardTasks(accountID, tasks, forwardParams);
			// When the current owner stays on CC, the documents are still visible to this user, so
			// they are reported as updated. Otherwise they are reported as removed.
			if (forwardParams[0].AddCurrentOwnerToCC)
			{
				EntityEventsHelper.OnEntitiesUpdated(accountID, result);
			}
			else
			{
				// Because result is a CDocDataSet[], this resolves to the DataSet[] overload. It
				// raises one Deleted event per document carrying the whole dataset, not a single
				// event with IDs as in CompleteTask.
				EntityEventsHelper.OnEntitiesDeleted(accountID, result);
			}

			return result;
		}

		public void ForwardTasksAsync(long accountID, CDocDataSet[] tasks, TaskForward[] forwardParams, ProgressNotifierDetails progressDetails)
		{
			GetRemoteObject<IEntityHandler>().ForwardTasksAsync(accountID, tasks, forwardParams, progressDetails);
		}

		public CDocDataSet[] RejectTasks(long accountID, CDocDataSet[] tasks, TaskReject[] rejectParams)
		{
			var result = GetRemoteObject<IEntityHandler>().RejectTasks(accountID, tasks, rejectParams);
			// Rejected tasks are always announced as deleted, one event per returned dataset.
			EntityEventsHelper.OnEntitiesDeleted(accountID, result);
			return result;
		}

		public void RejectTasksAsync(long accountID, CDocDataSet[] tasks, TaskReject[] rejectParams, ProgressNotifierDetails progressDetails)
		{
			GetRemoteObject<IEntityHandler>().RejectTasksAsync(accountID, tasks, rejectParams, progressDetails);
		}

		public CDocDataSet[] ReopenTasks(long accountID, CDocDataSet[] docs, TaskReopen[] reopenParams)
		{
			var res = GetRemoteObject<IEntityHandler>().ReopenTasks(accountID, docs, reopenParams);
			// Reopened tasks are reported as updated, one event per returned dataset.
			EntityEventsHelper.OnEntitiesUpdated(accountID, res);
			return res;
		}

		public void ReopenTasksAsync(long accountID, CDocDataSet[] docs, TaskReopen[] reopenParams, ProgressNotifierDetails progressDetails)
		{
			GetRemoteObject<IEntityHandler>().ReopenTasksAsync(accountID, docs, reopenParams, progressDetails);
		}

		public CDocDataSet[] ImOnIt(long accountID, long itemID)
		{
			var result = GetRemoteObject<IEntityHandler>().ImOnIt(accountID, itemID);
			// ImOnIt has two synchronous overloads, by item ID or by dataset, and both report
			// every returned dataset as updated.
			EntityEventsHelper.OnEntitiesUpdated(accountID, result);
			return result;
		}

		public CDocDataSet[] ImOnIt(long accountID, CDocDataSet ds)
		{
			var result = GetRemoteObject<IEntityHandler>().ImOnIt(accountID, ds);
			EntityEventsHelper.OnEntitiesUpdated(accountID, result);
			return result;
		}

		public void ImOnItAsync(long accountID, CDocDataSet ds, ProgressNotifierDetails progressDetails)
		{
			GetRemoteObject<IEntityHandler>().ImOnItAsync(accountID, ds, progressDetails);
		}


		/// <summary>
		/// The read and discard calls below only pass through and raise no entity events.
		/// </summary>
		public DataEntity<CDocDataSet> GetEntity(long accountID, long entityID)
		{
			return GetRemoteObject<IEntityHandler>().GetEntity(accountID, entityID);
		}

		public CDocDataSet DiscardChanges(long accountID, long entityID)
		{
			return GetRemoteObject<IEntityHandler>().DiscardChanges(accountID, entityID);
		}

		public IntPtr ProcessBestPractice(long accountID, long practiceID, BestPracticeType practiceType, CTemplateDataset cTemplete)
		{
			return GetRemoteObject<IEntityHandler>().ProcessBestPractice(accountID, practiceID, practiceType, cTemplete);
		}

		#endregion
	}
}
