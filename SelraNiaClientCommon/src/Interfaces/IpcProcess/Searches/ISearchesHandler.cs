/*
 * Registered under the attribute's name. It has the same twenty-three search methods, with the
 * same signatures, as ISearches, covering both running searches and managing saved ones.
 */
using SelraNia.Client.Common.IPC.Attributes;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.DataSets;

namespace SelraNia.Client.Common.Interfaces.IpcProcess.Searches
{
	[WellKnownClientType("searcheshandler.rem")]
	public interface ISearchesHandler
	{
		EntityIDDataSet PerformSearch(long accountID, CSearchDataSet searchCDS);
		/// <summary>
		/// Besides the ID result, this overload fills an out document data set, so the caller gets
		/// both from one call.
		/// </summary>
		EntityIDDataSet PerformSearch(long accountID, CSearchDataSet searchCDS, out CDocDataSet docCDS);
		EntityIDDataSet PerformSearch(long accountID, long searchID);
		EntityIDDataSet PerformSearch(long accountID, long searchID, out CDocDataSet docCDS);
		/// <summary>
		/// Thick searches return one aggregated CDocDataSet rather than IDs.
		/// </summary>
		CDocDataSet PerformSearchThick(long accountID, CSearchDataSet searchCDS);
		CDocDataSet PerformSearchThick(long accountID, long searchID);

		CDocDataSet[] PerformSearchHeavy(long accountID, CSearchDataSet cSearchDS);
		/// <summary>
		/// Returns the IDs and delivers the per-item document data sets through the out array.
		/// </summary>
		EntityIDDataSet PerformSearchHeavyFast(long accountID, CSearchDataSet cSearchDS, out CDocDataSet[] cDocDS);
		CDocDataSet[] PerformSearchHeavy(long accountID, long searchID);
		EntityIDDataSet PerformSearchHeavyFast(long accountID, long searchID, out CDocDataSet[] cDocDS);

		CDocDataSet[] SearchResultsToArray(long accountID, long searchID, EntityIDDataSet results);
		CDocDataSet AggregateSearchResults(long accountID, EntityIDDataSet results);

		/// <summary>
		/// The addToFavorites flag lets the new search be marked as a favorite in the same call
		/// that creates it.
		/// </summary>
		CSearchDataSet CreateSearch(long accountID, CSearchDataSet searchCDS, bool addToFavorites);
		CSearchDataSet[] UpdateSearches(long accountID, CSearchDataSet[] searchDataSets);
		/// <summary>
		/// Rights are given as two user ID arrays, one for regular users and one for admin users.
		/// </summary>
		CSearchDataSet SetSearchRights(long accountID, long searchID, long[] regularUsers, long[] adminUsers);
		CSearchDataSet SetUserDirectives(long accountID, long searchID, string userDirectives);
		void DeleteSearches(long accountID, long[] searchIDs);
		void AddToFavorites(long accountID, long[] searchIDs);
		void RemoveFromFavorites(long accountID, long[] searchIDs);
		CEntityList GetAllAvailableSearches(long accountID);
		EntityNameDataSet GetFavoriteSearches(long accountID);
		CSearchDataSet[] GetSearchesByDataSet(long accountID, EntityIDDataSet ids);
		CSearchDataSet[] GetSearchesByIDs(long accountID, long[] searchIDs);
	}
}
