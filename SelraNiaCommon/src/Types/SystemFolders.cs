namespace SelraNia.Common.Types
{
	/// <summary>
	/// Folders the system creates, with their fixed ids from FolderConstants. ABQL queries may
	/// name them instead of the numbers, e.g. FolderID = {Recycle}.
	/// </summary>
	public enum SystemFolders
	{
		Root = (int)FolderConstants.ROOT_FOLDER,
		Recycle = (int)FolderConstants.RECYCLE_FOLDER
	}
}
