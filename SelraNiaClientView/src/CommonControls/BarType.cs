namespace SelraNia.Client.View.CommonControls
{
	/// <summary>
	/// What a DelegateControl bar tells: who sent or started the item, or on whose behalf the user
	/// works.
	/// </summary>
	public enum BarType
	{
		Information,
		Delegate
	}
}
