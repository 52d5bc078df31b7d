/*
 * Declares folder and mailbox operations: folder selection and mapping folders to entity ids,
 * granting or removing mailbox permissions for a delegate, mailing the delegate, opening a
 * document's folder and refreshing user-settings polling.
 */
using System.Collections.Generic;

namespace SelraNia.Client.Common.Interfaces.Managers
{
	public interface IFolderManager
	{
        string SelraNiaFolderIdentifier
        { get; }

        Dictionary<long, int> SelectFoldersAndGetEntityIDs();

        string SelectedSelraNiaFolderFullPath { get; }

        Dictionary<long, int> GetEntityIDsForFolders(List<string> folders);

        bool TryGivePermissionsOnMyMailBox(string newDelegate);

        bool TryRemovePermissionsFromMyMailBox(string newDelegate);

        void SendDelegateMail(string newDelegate, bool add);

        void OpenContainingFolder(long userID, long docID, bool displayMailItem);

        void RefreshUserSettingsPolling(long currentUserID, bool forceDownload);
    }
}
