namespace SelraNia.Common.Types
{
	/// <summary>
	/// Summary description for FolderConstants.
	/// </summary>
	public class FolderConstants
	{
		// This is a well known folder ID needed to create a root folder
		// and so it is impossible to change it
		public const long ROOT_FOLDER		= 100;
		/// <summary>
		/// Fixed ID used for the recycle folder, next to the root folder.
		/// </summary>
		public const long RECYCLE_FOLDER	= 101;
	}
}
