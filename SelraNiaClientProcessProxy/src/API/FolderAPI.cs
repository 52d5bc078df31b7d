/*
 * Forwards the folder operations of IFolder to the IFoldersHandler from the inherited
 * GetRemoteObject and returns its results unchanged. MoveToFolder alone does more. After the move,
 * it runs polling for the delegate agent's user account through ClientProxy.Instance. It also
 * turns any exception from either call into a logged error instead of throwing.
 */
#region

using System;
using SelraNia.Client.Common.Interfaces;
using SelraNia.Client.Common.Interfaces.IpcProcess.Folders;
using System.Collections.Generic;
using SelraNia.Common.DataSets;
using SelraNia.Common.Entities;
using SelraNia.Common.Logging;
using SelraNia.Client.Common.IPC;
using SelraNia.Client.Common.IPC.Updates;

#endregion

namespace SelraNia.Client.Process.Proxy.API
{
    public class FolderAPI : Base, IFolder
    {
        public FolderDataSet GetSubFolders(long accountID, long folderID)
        {
         return GetRemoteObject<IFoldersHandler>().GetSubFolders(accountID, folderID);
        }

        public FolderDataSet GetFolders(long accountID, EntityIDDataSet idDS)
        {
            return GetRemoteObject<IFoldersHandler>().GetFolders(accountID, idDS);
        }

        /// <summary>
        /// Each read calls the handler again; the count is not cached here.
        /// </summary>
        public int FolderJobsCount
        {
            get
            {
                return GetRemoteObject<IFoldersHandler>().FolderJobsCount;
            }
        }

        public List<FolderItem> GetUserFolders(long userID, bool filterEmpty)
        {
            return GetRemoteObject<IFoldersHandler>().GetUserFolders(userID, filterEmpty);
        }

        public long CreateFolder(long folderID, long userID, long parentFolderID, string folderName)
        {
            return GetRemoteObject<IFoldersHandler>().CreateFolder(folderID, userID, parentFolderID, folderName);
        }

        public bool DeleteFolder(long userID, long folderID)
        {
            return GetRemoteObject<IFoldersHandler>().DeleteFolder(userID, folderID);
        }

        public bool MoveToFolder(long userID, List<long> docIDs, long folderID, long oldFolderID)
        {
            // Starts false and changes only when the move call returns. A failure in the move
            // itself therefore yields false, while a polling failure after it keeps the value the
            // move returned.
            bool bRetVal = false;
            try
            {
                bRetVal = GetRemoteObject<IFoldersHandler>().MoveToFolder(userID, docIDs, folderID, oldFolderID);
                // Runs polling after a move so other views pick up the change; if it
                // throws, the result of a move that succeeded is still discarded.
                ClientProxy.Instance.PollingAPI.ExecutePolling(ClientProxy.Instance.DelegateAgentAPI.UserAccountId, PollingTypeEnum.Polling);
            }
            catch (Exception ex)
            {
                // Lists the IDs comma-separated: for example, docIDs {5, 7} with folderID 9 log as
                // "Error Moving docIds: [5,7] to folder: 9".
                Log.ClientLog.Error("Error Moving docIds: [" + string.Join(",", docIDs.ConvertAll<string>(new Converter<long, string>(delegate(long d) { return d.ToString(); })).ToArray()) + "] to folder: " + folderID, ex);
            }
            return bRetVal;
        }
    }
}
