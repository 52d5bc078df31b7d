/*
 * Declares folder operations in two styles: methods taking folder IDs and returning Folder
 * objects, and user-scoped methods taking a userID and returning IDs or bool.
 */
using SelraNia.Common.Entities;
using SelraNia.Common.DataSets;
using System.Collections.Generic;

namespace SelraNia.Common.API
{
	public interface IFolderLogic
	{
		Folder CreateFolder(long parentFolderID, string name);

		Folder RenameFolder(long folderID, string newName);
		Folder MoveFolder(long folderID, long newParentID);
		void DeleteFolder(long folderID);
		List<Folder> GetSubFolders(long folderID);
		List<Folder> GetFolders(EntityIDDataSet idDS);
	
		List<FolderItem> GetUserFolders(long userID, bool filterEmpty);
		/// <summary>
		/// This overload returns a long ID, while the two-argument CreateFolder returns a Folder.
		/// </summary>
		long CreateFolder(long folderID, long userID, long parentFolderID, string folderName);
		bool DeleteFolder(long userID, long folderID);
		bool MoveToFolder(long userID, List<long> docIDs, long folderID, long oldFolderID);
	}
}
