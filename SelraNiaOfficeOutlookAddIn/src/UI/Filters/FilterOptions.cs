namespace SelraNia.Office.OutlookAddIn.UI.Filters
{
	/// <summary>
	/// Which SelraNia items the view shows: all, tasks (action mails) or meetings (action documents).
	/// </summary>
	internal enum DocTypeOptions
	{
		All,
		ActionMail,
		ActionDoc
	}

	/// <summary>
	/// How the items relate to the user: any, sent from, sent to, or copied to the user.
	/// </summary>
	internal enum RelationOptions
	{
		All,
		From,
		To,
		CC
	}

	/// <summary>
	/// Which statuses the view shows: all, unread, open or completed.
	/// </summary>
	internal enum StatusOptions
	{
		All,
		Unread,
		Open,
		Completed
	}
}
