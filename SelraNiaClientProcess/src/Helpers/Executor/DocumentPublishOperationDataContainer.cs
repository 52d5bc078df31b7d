/*
 * Keeps a single shared table of publish operations keyed by operation guid, so publish progress
 * can be read back later through GetOperationInfo. AddPublishOperation stores the entry,
 * subscribes to the dialog's four publish events, and then removes old finished entries. The
 * dialog's events then update the entry's running and aborted flags, its completion time and its
 * item list. All access to the table goes through lockObj, because dialog events, refresh calls
 * and readers can arrive from different threads.
 */
using System;
using System.Collections.Generic;
using SelraNia.Client.Common.View;
using SelraNia.Common.Logging;

namespace SelraNia.Client.Process.Helpers.Executor
{
    internal class DocumentPublishOperationDataContainer : IDocumentPublishOperationDataProvider
    {
        /// <summary>
        /// Completed entries stay in the table this long after TimeCompleted before CleanUpOldItems
        /// may drop them.
        /// </summary>
        private const int ITEM_EXPIRY_TIMEOUT = 10;      //minutes

        private static readonly DocumentPublishOperationDataContainer s_instance = new DocumentPublishOperationDataContainer();

        /// <summary>
        /// Singleton instance of class
        /// </summary>
        public static DocumentPublishOperationDataContainer Instance
        {
            get { return s_instance; }
        }

        /// <summary>
        /// Guards every read and write of m_operations.
        /// </summary>
        private object lockObj = new object();

        /// <summary>
        /// Keyed by the operation guid. A guid keeps its first entry, because later adds with the
        /// same key are ignored.
        /// </summary>
        private Dictionary<string, DocumentPublishOperationInfo> m_operations = new Dictionary<string, DocumentPublishOperationInfo>();

        private DocumentPublishOperationDataContainer()
        {
        }

        #region Event Handlers

        #region ProgressDialog

        /// <see cref="SelraNia.Client.Common.View.ItemPublishStartedEventHandler">ItemPublishStartedEventHandler</see>
        public void HandleItemPublishStarted(object sender, PublishProgressEventArgs e)
        {
            // Exceptions are logged here and not rethrown, so a failure never reaches the dialog
            // that raised the event.
            try
            {
                SetOperationStatus(e.OperationGuid, true, null);
            }
            catch (Exception ex)
            {
                
                Log.ClientLog.Error("Error in HandleItemPublishStarted method", ex);
            }
        }

        /// <see cref="SelraNia.Client.Common.View.ItemPublishCompletedEventHandler">ItemPublishCompletedEventHandler</see>
        public void HandleItemPublishComplete(object sender, PublishProgressEventArgs e)
        {
            try
            {
                // Appends this item batch to the operation's stored items. A null ItemList throws
                // inside AddItemData and ends up logged here.
                AddItemData(e.OperationGuid, e.ItemList);
            }
            catch (Exception ex)
            {
                
                Log.ClientLog.Error("Error in HandleItemPublishStarted method", ex);
            }
        }

        /// <see cref="SelraNia.Client.Common.View.PublishCompleteEventHandler">PublishCompleteEventHandler</see>
        public void HandlePublishComplete(object sender, BasePublishEventArgs e)
        {
            try
            {
                // Sets running to false and leaves the aborted flag as it is, so a normally
                // finished operation gets its TimeCompleted stamp.
                SetOperationStatus(e.OperationGuid, false, null);
            }
            catch (Exception ex)
            {
                
                Log.ClientLog.Error("Error in HandleItemPublishStarted method", ex);
            }
        }

        /// <see cref="SelraNia.Client.Common.View.PublishCompleteEventHandler">PublishCompleteEventHandler</see>
        public void HandlePublishStopped(object sender, BasePublishEventArgs e)
        {
            try
            {
                // Marks the operation aborted. Because IsAborted becomes true, SetOperationStatus
                // does not stamp TimeCompleted, so CleanUpOldItems does not select this entry.
                SetOperationStatus(e.OperationGuid, false, true);
            }
            catch (Exception ex)
            {
                
                Log.ClientLog.Error("Error in HandleItemPublishStarted method", ex);
            }
        }

        #endregion ProgressDialog

        #region BrowseDocDetail

        public void RefreshStarted(string guid)
        {
            try
            {
                lock (lockObj)
                {
                    // The indexer throws KeyNotFoundException for an unknown guid, and the catch
                    // below logs it. The dialog call runs while lockObj is held.
                    m_operations[guid].Dialog.RefreshStarted();
                }
            }
            catch (Exception ex)
            {
                Log.ClientLog.Error("Error in RefreshStarted method ", ex);
            }
        }


        public void RefreshCompleted(string guid)
        {
            try
            {
                lock (lockObj)
                {
                    // Same lookup rule as RefreshStarted: an unknown guid is only logged.
                    m_operations[guid].Dialog.RefreshCompleted();
                }
            }
            catch (Exception ex)
            {
                Log.ClientLog.Error("Error in RefreshCompleted method. Guid = "+guid, ex);
            }
        }
        #endregion BrowseDocDetail

        #endregion Event Handlers
   

        /// <summary>
        /// Adds an operation to dictionary from which measurement data can be retrieved.
        /// Also registers events from the dialog (needed for tracking the course of the operation)
        /// </summary>
        /// <param name="guid"></param>
        /// <param name="dialog"></param>
        public void AddPublishOperation(string guid, IPublishDialog dialog)
        {
            // The order matters. The entry is stored before events are wired, so any handler that
            // fires finds it. Cleanup runs last, and it can throw ApplicationException out of this
            // method.
            DocumentPublishOperationInfo info = new DocumentPublishOperationInfo(guid, dialog);
            AddPublishOperationInfo(guid, info);
            RegisterEvents(info);
            CleanUpOldItems();
        }


        /// <summary>
        /// Each handler finds its entry through the event's OperationGuid, not through the info
        /// passed in here.
        /// </summary>
        private void RegisterEvents(DocumentPublishOperationInfo info)
        {
            info.Dialog.ItemPublishStarted += new ItemPublishStartedEventHandler(HandleItemPublishStarted);
            info.Dialog.ItemPublishComplete += new ItemPublishCompletedEventHandler(HandleItemPublishComplete);
            info.Dialog.PublishComplete += new PublishCompleteEventHandler(HandlePublishComplete);
            info.Dialog.PublishStopped += new PublishCompleteEventHandler(HandlePublishStopped);
        }

        /// <summary>
        /// Returns a publish operation information
        /// </summary>
        /// <param name="guid"></param>
        /// <returns></returns>
        public DocumentPublishOperationInfo GetOperationInfo(string guid)
        {
            // Null or empty guids throw, while an unknown guid returns null.
            if (string.IsNullOrEmpty(guid)) throw new ArgumentNullException("guid");

            lock(lockObj)
            {
                if (m_operations.ContainsKey(guid))
                {
                    // Returns the stored object itself, so callers see later updates made by the
                    // event handlers.
                    return m_operations[guid];
                }
                else
                {
                    return null;
                }
            }
        }

        private void AddPublishOperationInfo(string guid, DocumentPublishOperationInfo info)
        {
            lock (lockObj)
            {
                if (!m_operations.ContainsKey(guid))
                {
                    m_operations.Add(guid, info);
                }
            }
        }

        /// <summary>
        /// A null argument leaves that flag unchanged. For example, (guid, false, null) clears only
        /// IsRunning. TimeCompleted is set only when the entry ends up neither running nor aborted.
        /// </summary>
        private void SetOperationStatus(string guid, bool? isRunning, bool? isAborted)
        {
            lock (lockObj)
            {
                if (m_operations.ContainsKey(guid))
                {
                    if (isRunning != null)
                    {
                        m_operations[guid].IsRunning = isRunning.Value;
                    }

                    if (isAborted != null)
                    {
                        m_operations[guid].IsAborted = isAborted.Value;
                    }

                    if (!m_operations[guid].IsRunning && !m_operations[guid].IsAborted)
                    {
                        // Uses local time, matching the DateTime.Now comparison in
                        // CleanUpOldItems.
                        m_operations[guid].TimeCompleted = DateTime.Now;
                    }
                }
                else
                {
                    Log.ClientLog.Error("Publish operation with guid " + guid + " does not exist in container");
                }
            }
        }

        private void AddItemData(string guid, List<ItemDataForPublish> itemData)
        {
            // Checked before taking the lock, so a null batch never touches the table.
            if (itemData == null) throw new ArgumentNullException("itemData");

            lock (lockObj)
            {
                if (m_operations.ContainsKey(guid))
                {
                    m_operations[guid].Items.Add(itemData);
                }
                else
                {
                    Log.ClientLog.Error("Publish operation with guid: " + guid + " is not exists in container");
                }
            }
        }


        private void CleanUpOldItems()
        {
            try
            {
                lock (lockObj)
                {
                    // Keys are collected first and removed afterwards, because removing from a
                    // Dictionary while enumerating it throws.
                    List<string> itemsTobeDeeleted = new List<string>();

                    foreach (KeyValuePair<string, DocumentPublishOperationInfo> keyValuePair in m_operations)
                    {
                        DocumentPublishOperationInfo info = keyValuePair.Value;
                        // A DateTime.MinValue value means the operation never completed, and such
                        // entries are skipped. Example: an operation completed at 12:00 becomes
                        // 12:10 after adding 10 minutes. It is removed by the first
                        // AddPublishOperation call made after 12:10.
                        if (info.TimeCompleted > DateTime.MinValue && info.TimeCompleted.AddMinutes(ITEM_EXPIRY_TIMEOUT) < DateTime.Now)
                        {
                            itemsTobeDeeleted.Add(keyValuePair.Key);
                        }
                    }

                    foreach (var tobeDeeleted in itemsTobeDeeleted)
                    {
                        m_operations.Remove(tobeDeeleted);
                    }
                }
            }
            catch (Exception ex)
            {
                // Wraps any failure, so the exception propagates to the AddPublishOperation
                // caller.
                throw new ApplicationException("Error while cleaning up old items.", ex);
            }
        }
    }
}
