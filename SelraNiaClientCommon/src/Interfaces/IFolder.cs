/*
 * Declares folder operations for a user or account. It lists sub-folders and user folders, creates
 * and deletes folders, moves items between folders, and reports a count of folder jobs.
 */
using SelraNia.Common.DataSets;
using System.Collections.Generic;
using System;
using SelraNia.Common.Entities;

namespace SelraNia.Client.Common.Interfaces
{
    public interface IFolder
        {
            FolderDataSet GetSubFolders(long accountID, long folderID);
            FolderDataSet GetFolders(long accountID, EntityIDDataSet idDS);
            int FolderJobsCount { get; }
            List<FolderItem> GetUserFolders(long userID, bool filterEmpty);
            /// <summary>
            /// Takes a folderID as well as the parent folder ID, and returns a long.
            /// </summary>
            long CreateFolder(long folderID, long userID, long parentFolderID, String folderName);
            bool DeleteFolder(long userID, long folderID);
            bool MoveToFolder(long userID, List<long> docIDs, long folderID, long oldFolderID);
        }
}
