/*
 * Search operations for one account. A search runs from either a search definition or a stored
 * search ID, and saved searches get rights, directives and favorites.
 */
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.DataSets;

namespace SelraNia.Client.Common.Interfaces.ClientProxy
{
	public interface ISearches
	{
		EntityIDDataSet PerformSearch(long accountID, CSearchDataSet searchCDS);
		/// <summary>
		/// Overloads with an out CDocDataSet return the ID result and also hand back a document
		/// data set, so one call yields both.
		/// </summary>
		EntityIDDataSet PerformSearch(long accountID, CSearchDataSet searchCDS, out CDocDataSet docCDS);
		EntityIDDataSet PerformSearch(long accountID, long searchID);
		EntityIDDataSet PerformSearch(long accountID, long searchID, out CDocDataSet docCDS);
		/// <summary>
		/// The Thick variants return a single CDocDataSet instead of an ID data set.
		/// </summary>
		CDocDataSet PerformSearchThick(long accountID, CSearchDataSet searchCDS);
		CDocDataSet PerformSearchThick(long accountID, long searchID);

		CDocDataSet[] PerformSearchHeavy(long accountID, CSearchDataSet cSearchDS);
		/// <summary>
		/// HeavyFast returns the ID data set and hands the array of document data sets through its
		/// out parameter. PerformSearchHeavy returns only the array.
		/// </summary>
		EntityIDDataSet PerformSearchHeavyFast(long accountID, CSearchDataSet cSearchDS, out CDocDataSet[] cDocDS);
		CDocDataSet[] PerformSearchHeavy(long accountID, long searchID);
		EntityIDDataSet PerformSearchHeavyFast(long accountID, long searchID, out CDocDataSet[] cDocDS);

		CDocDataSet[] SearchResultsToArray(long accountID, long searchID, EntityIDDataSet results);
		CDocDataSet AggregateSearchResults(long accountID, EntityIDDataSet results);

		CSearchDataSet CreateSearch(long accountID, CSearchDataSet searchCDS, bool addToFavorites);
		CSearchDataSet[] UpdateSearches(long accountID, CSearchDataSet[] searchDataSets);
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
