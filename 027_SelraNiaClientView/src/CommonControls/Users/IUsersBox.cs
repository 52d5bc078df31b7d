namespace SelraNia.Client.View.CommonControls.Users
{
	/// <summary>
	/// Marks the boxes in which users are typed and resolved.
	/// </summary>
	public interface IUsersBox
	{
	}
}
