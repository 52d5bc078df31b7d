namespace SelraNia.Office.OutlookAddIn.Managers
{
	using SelraNia.Common.Logging;
	using SelraNia.Office.OutlookAddIn.Helpers;
	using Microsoft.Office.Interop.Outlook;
	using OutlookMAPIFolder = Microsoft.Office.Interop.Outlook.MAPIFolder;
	using Folders = Microsoft.Office.Interop.Outlook.Folders;

	/// <summary>
	/// The loading half of OutlookFolderManager: the distinct startup steps in their order, and the
	/// Outlook events of the SelraNia folders.
	/// </summary>
	internal partial class OutlookFolderManager
	{
		#region Initialization

		/// <summary>
		/// Loads the user's mailbox into the folder manager: fixes the delegated-accounts folder
		/// name, makes sure the ActionBox folder exists, loads its items (and with loadDelegates
		/// the delegators' folders), adds the AB Today folder and, on the first load, refreshes the
		/// settings and polling in the background. Loading the mailbox again is harmless.
		/// </summary>
		internal void InitializeFolderManager(bool syncTemplates, bool loadDelegates, long userID)
		{
			Log.ClientLog.Debug(string.Format("InitializeFolderManager - UserID: {0}, SyncTemplates: {1}, LoadDelegates: {2}", userID, syncTemplates, loadDelegates));

			m_syncTemplates = syncTemplates;
			m_loadDelegates = loadDelegates;
			m_syncUserID = userID;

			OutlookMAPIFolder mailBox = GetPrimaryMailbox();

			FixDelegatedAccountsFolderName();

			addSelraNiaMailBox(userID, _am.GetMainUserName(), mailBox, true, m_loadDelegates);

			OutlookMAPIFolder selraNiaFolder = GetSelraNiaFolder(mailBox);
			if (selraNiaFolder != null && OutlookFolderHelper.FindFolder(Consts.SELRANIA_TODAY, selraNiaFolder, false) == null)
			{
				createSelraNiaTodayFolder(userID, selraNiaFolder);
			}

			if (m_loadDelegates)
			{
				BeginRefreshSettingsInBackground(userID);
			}
		}

		#endregion

		#region Folder events

		/// <summary>
		/// Follows the folders and items added to one SelraNia folder. A folder is registered once
		/// per path; the collections are kept so their events stay attached and are released on
		/// dispose.
		/// </summary>
		private void registerFolderEvents(OutlookMAPIFolder folder)
		{
			string path = folder.FullFolderPath;
			if (m_registeredFoldersCollection.Contains(path))
			{
				return;
			}

			m_registeredFoldersCollection.Add(path);
			m_folderPathTable[folder.EntryID] = path;

			Folders folders = folder.Folders;
			folders.FolderAdd += ABFolderFolders_FolderAdd;
			folders.FolderChange += ABFolderFolders_FolderChange;
			folders.FolderRemove += ABFolderFolders_FolderRemove;
			m_folderCollections.Add(folders);

			Items items = folder.Items;
			items.ItemAdd += ABFolderItems_ItemAdd;
			m_itemCollections.Add(items);
		}

		#endregion
	}
}
