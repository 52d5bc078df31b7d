/*
 * Enumerates three meeting loading message keys, valued 0 to 2 in declared order.
 */
namespace SelraNia.Client.Resources.Enums
{
	public enum MeetingLoadingMessages
	{
		InitDocData,
		BuildingDoc,
		OpeningWord

	}

}
