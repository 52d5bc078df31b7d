namespace SelraNia.Client.View.CommonControls.Users
{
	/// <summary>
	/// How many principals a user picker accepts, and of which kind.
	/// </summary>
	public enum UserSelectionMode
	{
		SingleUser,
		MultipleUsers,
		SingleUserOrGroup
	}
}
