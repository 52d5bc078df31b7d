namespace SelraNia.Office.OutlookAddIn.Managers
{
	/// <summary>
	/// Outlook's send/receive group that the ActionBox folders join (InAppFolderSyncObject). The
	/// Outlook the add-in runs in here has no send/receive, so the folder manager holds none and
	/// its SyncEnd handler is never called.
	/// </summary>
	internal sealed class SyncObject
	{
	}
}
