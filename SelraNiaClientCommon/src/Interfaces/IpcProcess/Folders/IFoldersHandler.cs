using System.Collections.Generic;
using SelraNia.Client.Common.IPC.Attributes;
using SelraNia.Common.DataSets;
using SelraNia.Common.Entities;

namespace SelraNia.Client.Common.Interfaces.IpcProcess.Folders
{
	/// <summary>
	/// Folder contract; folder jobs are queued, and FolderJobsCount reports how many are still
	/// waiting.
	/// </summary>
	[WellKnownClientType("foldershandler.rem")]
	public interface IFoldersHandler
	{
		FolderDataSet GetSubFolders(long accountID, long folderID);

		/// <summary>
		/// Gets all folders contained in idDS.
		/// </summary>
		/// <param name="accountID"></param>
		/// <param name="idDS"></param>
		/// <returns></returns>
		FolderDataSet GetFolders(long accountID, EntityIDDataSet idDS);

		/// <summary>
		/// Property to get a count of how many folders waiting to process.
		/// </summary>
		int FolderJobsCount { get; }

		/// <summary>
		/// Returns all folders for the given user.
		/// </summary>
		/// <param name="userID"></param>
		/// <param name="filterEmpty"></param>
		/// <returns></returns>
		List<FolderItem> GetUserFolders(long userID, bool filterEmpty);

		/// <summary>
		/// Create folder in database
		/// </summary>
		/// <param name="folderID"></param>
		/// <param name="userID"></param>
		/// <param name="parentFolderID"></param>
		/// <param name="folderName"></param>
		/// <returns>Actual folder id</returns>
		long CreateFolder(long folderID, long userID, long parentFolderID, string folderName);

		/// <summary>
		/// Returns whether the folder was deleted.
		/// </summary>
		bool DeleteFolder(long userID, long folderID);

		/// <summary>
		/// oldFolderID is the folder the documents are moved out of.
		/// </summary>
		bool MoveToFolder(long userID, List<long> docIDs, long folderID, long oldFolderID);
	}
}
