/*
 * Declares saved and ad-hoc search: each PerformSearch family runs either a client search data set
 * or a stored search ID, returning IDs, one thick client data set, or an array of them. Further
 * calls create, edit, share, favorite and delete searches.
 */
using SelraNia.Common.ABQL.SimpleSearch;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.DataSets;
using SelraNia.Common.Types;
using SelraNia.Shared.StateMachines.Engine;

namespace SelraNia.Common.API
{
	public interface ISearchLogic
    {
	    EntityIDDataSet PerformSearch(long accountID, CSearchDataSet searchCDS);
	    /// <summary>
	    /// The out overloads return ID results and the docs as a client data set in one call.
	    /// </summary>
	    EntityIDDataSet PerformSearch(long accountID, CSearchDataSet searchCDS, out CDocDataSet docCDS);
	    EntityIDDataSet PerformSearch(long accountID, long searchID);
	    EntityIDDataSet PerformSearch(long accountID, long searchID, out CDocDataSet docCDS);
        /// <summary>
        /// This overload returns nothing and hands results to a callback instead.
        /// </summary>
        void PerformSearch(long accountID, long searchID, ShowSearchResultsCallback callback);
	    /// <summary>
	    /// Thick returns one client data set, Heavy an array of them, and HeavyFast returns IDs
	    /// with that array as an out value.
	    /// </summary>
	    CDocDataSet PerformSearchThick(long accountID, CSearchDataSet searchCDS);
	    CDocDataSet PerformSearchThick(long accountID, long searchID);
	    CDocDataSet[] PerformSearchHeavy(long accountID, CSearchDataSet cSearchDS);
	    CDocDataSet[] PerformSearchHeavy(long accountID, long searchID);
    	EntityIDDataSet PerformSearchHeavyFast(long accountID, CSearchDataSet cSearchDS, out CDocDataSet[] docCDS);
        EntityIDDataSet PerformSearchHeavyFast(long accountID, long searchID, out CDocDataSet[] docCDS);

        /// <summary>
        /// Converts an ID data set from a search into client data sets for the given account and
        /// search.
        /// </summary>
        CDocDataSet[] SearchResultsToArray(long accountID, long searchID, EntityIDDataSet entityDS);

        CSearchDataSet CreateSearch(long accountID, CSearchDataSet searchCDS, bool addToFavorites);
	    CSearchDataSet[] UpdateSearches(long accountID, CSearchDataSet[] searchDataSets);
    	CSearchDataSet SetSearchDetails(long accountID, SearchDetailsStruct search);
      	/// <summary>
      	/// Takes regular and admin users as separate ID arrays.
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
		/// <summary>
		/// Checks a single doc for one account.
		/// </summary>
		bool IsCrossDataSearchResult(long accountID, long docID);
    }
}
