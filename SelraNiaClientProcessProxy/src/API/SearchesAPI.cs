using System;

using SelraNia.Client.Common.Interfaces.ClientProxy;
using SelraNia.Client.Common.Interfaces.IpcProcess.Searches;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.DataSets;

namespace SelraNia.Client.Process.Proxy.API
{
	#region class SearchesAPI

	/// <summary>
	/// Client-side relay for search calls. Every method fetches the ISearchesHandler remote object
	/// from Base on each call and forwards its arguments unchanged, so validation, account checks
	/// and all database work happen in the handler process, and remote failures reach the caller as
	/// the handler's exceptions.
	/// </summary>
	public class SearchesAPI : Base, ISearches
	{
    /// <summary>
    /// Performs the specified search, based on the parameters entered into the CsearchDataSet that is
    /// passed in.
    /// </summary>
    /// <param name="accountID">ID per account exists in accountSettings</param>
    /// <param name="searchCDS">A CSearchDataset with subcollections - SelectFilter and CriteriaFilter. </param>
    /// <returns>An EntityIDDataSet with a collection of DocIDs
    /// Searches with parameters specifed in the CSearchDataSet
    /// the search look at custom and system fields.  Returns a collection of EntityID's of docs that
    /// meets the criteria.  Works for both quick or super search</returns>
    public EntityIDDataSet PerformSearch(long accountID, CSearchDataSet searchCDS)
    {
      // Returns only matching IDs; use an overload with an out CDocDataSet or a Thick or Heavy
      // method when the document data is needed as well.
      return GetRemoteObject<ISearchesHandler>().PerformSearch(accountID, searchCDS);
    }

    /// <summary>
    /// Performs the specified search, based on the parameters entered into the CsearchDataSet that is
    /// passed in.
    /// </summary>
    /// <param name="accountID">ID per account exists in accountSettings</param>
    /// <param name="searchCDS">A CSearchDataset with subcollections - SelectFilter and CriteriaFilter.</param>
    /// <param name="docCDS">A list of docIDs that met the search criteria.</param>
    /// <returns>An EntityIDDataSet with a collection of DocIDs
    /// Searches with parameters specifed in the CSearchDataSet
    /// the search look at custom and system fields.  Returns a collection of EntityID's of docs that
    /// meets the criteria.  Works for both quick or super search</returns>
    public EntityIDDataSet PerformSearch(long accountID, CSearchDataSet searchCDS, out CDocDataSet docCDS)
    {
      // The out parameter is filled by the remote call. If that call throws, docCDS is never
      // assigned here and the exception propagates to the caller.
      return GetRemoteObject<ISearchesHandler>().PerformSearch(accountID, searchCDS, out docCDS);
    }

    /// <summary>
    /// Performs the specified search, based on the parameters observed in the cDocDataset that is
    /// passed in.  Asscoiated tables - Search and Criterion.
    /// </summary>
    /// <param name="accountID">ID per account exists in accountSettings</param>
    /// <param name="searchID">SearchID is the search entity in the SearchDS.  Resides in this dataset
    ///												and gets populated with the SelectParameters and the Criterion tables</param>
    /// <returns>An EntityIDDataset w/ a list of entityIDs from the docID</returns>
    ///  Obtains the searches performed in the client/server session.  Gets the meta data for the search from theSearch
    ///table.  Gets the search parameters from the Criterion table.
    public EntityIDDataSet PerformSearch(long accountID, long searchID)
    {
      // The search is identified by its stored ID, so the criteria are read on the handler side
      // rather than sent from the client.
      return GetRemoteObject<ISearchesHandler>().PerformSearch(accountID, searchID);
    }

    /// <summary>
    /// Performs the specified search, based on the parameters observed in the cDocDataset that is
    /// passed in.  Asscoiated tables - Search and Criterion.
    /// </summary>
    /// <param name="accountID">ID per account exists in accountSettings</param>
    /// <param name="searchID">Search is the table that its doing the search on. </param>
    /// <param name="docCDS">List of doc meta data from teh system fields.</param>
    /// <returns>An EntityIDDataset w/ a list of entityIDs from the docID</returns>
    ///  Obtains the searches performed in the client/server session.  Gets the meta data for the search from theSearch
    ///table.  Gets the search parameters from the Criterion table.
    public EntityIDDataSet PerformSearch(long accountID, long searchID, out CDocDataSet docCDS)
    {
      // Same as the ID-only overload, but the document data comes back through the out parameter
      // in the same round trip.
      return GetRemoteObject<ISearchesHandler>().PerformSearch(accountID, searchID, out docCDS);
    }

    /// <summary>
    /// Performs the specified search, based on the parameters entered into the CsearchDataset that is 
    /// passed in.
    /// </summary>
    /// <param name="accountID">ID per account exists in accountSettings</param>
    /// <param name="searchCDS">CSearchDataset with SelectFilter and CriteriaFilter subCollections. </param>
    /// <returns>a single cdocdataset that is a holder of cdocs</returns>
    /// Performs a search based on a CSEarchdataset passed in.  Creates a new search..
    public CDocDataSet PerformSearchThick(long accountID, CSearchDataSet searchCDS)
    {
      // Returns document data in a single CDocDataSet instead of an ID list, so the result of one
      // call is larger than with PerformSearch.
      return GetRemoteObject<ISearchesHandler>().PerformSearchThick(accountID, searchCDS);
    }

    /// <summary>
    /// Performs the specified search, based on the parameters observed in the cDocDataset that is
    /// passed in.  Asscoiated tables - Search and Criterion.
    /// </summary>
    /// <param name="accountID">ID per account exists in accountSettings</param>
    /// <param name="searchID">Search is the search that is getting performed on.</param>
    /// <returns>A single CDocDataset </returns>
    /// Performs a search based on a searchID no CSEarchdataset passed in. 
    public CDocDataSet PerformSearchThick(long accountID, long searchID)
    {
      // Saved-search form of the thick search; only the ID crosses the process boundary.
      return GetRemoteObject<ISearchesHandler>().PerformSearchThick(accountID, searchID);
    }

    /// <summary>
    /// Performs the specified search, based on the parameters entered into the CsearchDataset that is 
    /// passed in.
    /// </summary>
    /// <param name="accountID">ID per account exists in accountSettings</param>
    /// <param name="cSearchDS">CSearchDataset with SelectFilter and CriteriaFilter subcollections. </param>
    /// <returns>CDocDataset that has an array of Cdocs for results of the search</returns>
    ///Performs a search based on a CSEarchdataset passed in.  Will query every field
    public CDocDataSet[] PerformSearchHeavy(long accountID, CSearchDataSet cSearchDS)
    {
      // Returns an array of CDocDataSet rather than one dataset, so callers must handle several
      // result sets.
      return GetRemoteObject<ISearchesHandler>().PerformSearchHeavy(accountID, cSearchDS);
    }

    /// <summary>
    /// Returns the matching IDs and the per-document array together in one round trip. The array
    /// arrives through the out parameter and is left unassigned if the remote call throws.
    /// </summary>
    public EntityIDDataSet PerformSearchHeavyFast(long accountID, CSearchDataSet cSearchDS, out CDocDataSet[] cDocDS)
    {
      return GetRemoteObject<ISearchesHandler>().PerformSearchHeavyFast(accountID, cSearchDS, out cDocDS);
    }

    /// <summary>
    /// Performs the specified search, based on the parameters observed in the cDocDataset that is
    /// passed in.  Asscoiated tables - Search and Criterion.
    /// </summary>
    /// <param name="accountID">ID per account exists in accountSettings</param>
    /// <param name="searchID">SearchID </param>
    /// <returns>CDocDataset array</returns>
    /// <remarks>Will query every field for the doc no matter what the ListViewColumns are set to</remarks>
    public CDocDataSet[] PerformSearchHeavy(long accountID, long searchID)
    {
      // Saved-search form of the heavy search; only the ID is sent.
      return GetRemoteObject<ISearchesHandler>().PerformSearchHeavy(accountID, searchID);
    }

    /// <summary>
    /// Saved-search form of PerformSearchHeavyFast, giving both IDs and document data from one
    /// remote call.
    /// </summary>
    public EntityIDDataSet PerformSearchHeavyFast(long accountID, long searchID, out CDocDataSet[] cDocDS)
    {
      return GetRemoteObject<ISearchesHandler>().PerformSearchHeavyFast(accountID, searchID, out cDocDS);
    }

    /// <summary>
    /// Creates an array of C-Doc datasets 
    /// </summary>
    /// <param name="accountID">ID per account exists in accountSettings</param>
    /// <param name="searchID">SearchID in search table</param>
    /// <param name="results">An array of all docID from the search </param>
    /// <returns>An array of all CDocDataSets</returns>
    /// Used by the web to decrease the trip to the server for the aggregation of the search results
    public CDocDataSet[] SearchResultsToArray(long accountID, long searchID, EntityIDDataSet results)
    {
      // Takes IDs already returned by an earlier search and turns them into document datasets, so
      // the search itself does not have to run again.
      return GetRemoteObject<ISearchesHandler>().SearchResultsToArray(accountID, searchID, results);
    }

    /// <summary>
    /// Creates new search to be inserted into the Search table
    /// </summary>
    /// <param name="accountID">ID per account exists in accountSettings</param>
    /// <param name="searchCDS">CSearchDataset with standard search fields</param>
    /// <param name="addToFavorites">When true, it will add to favorites</param>
    /// <returns>A SearchCDataset that has the PK of the search inserted into the DB</returns>
    /// creates a new customized and remembered search.  Search objects are specific by the 
    /// supertype of document (meta doc, email, image) and corresponding type of that supertype (folder, user,
    /// library) as well as the TYPES who are allowed to perform this search.
    /// Remembers selected columns in the view, the sort order per column and the desired search
    public CSearchDataSet CreateSearch(long accountID, CSearchDataSet searchCDS, bool addToFavorites)
    {
      // The reference passed in is replaced by the dataset the handler returns. Callers should use
      // the returned value, which is the one described as holding the new search's key, and not
      // rely on their own instance being updated.
      searchCDS = GetRemoteObject<ISearchesHandler>().CreateSearch(accountID, searchCDS, addToFavorites);
      return searchCDS;
    }

    /// <summary>
    /// Use to update Searches in the Search Template.
    /// </summary>
    /// <param name="accountID">ID per account exists in accountSettings</param>
    /// <param name="searchDataSets">Array of CSearchDatasets to update</param>
    /// <returns>Updated array of CSearchDatasets</returns>
    /// Client created search objects are saved here when WF updates from teh ComputerName_CompayName_UserName_updateOut table
    public CSearchDataSet[] UpdateSearches(long accountID, CSearchDataSet[] searchDataSets)
    {
      // The whole array is sent in a single call, and the returned array is the handler's result,
      // not the array passed in.
      return GetRemoteObject<ISearchesHandler>().UpdateSearches(accountID, searchDataSets);
    }

    /// <summary>
    /// To be used to change the rights a Template has. If a User is part of a Group, the rights will be passed
    /// along to a User that is also part of that Group. It can be overridden in Group2usr
    /// </summary>
    /// <param name="accountID">ID per account exists in accountSettings</param>
    /// <param name="searchID">PK of the search per the Search Template - search PK</param>
    /// <param name="regularUsers">An array of userID that are on the web system</param> 
    /// <param name="adminUsers">An array of userID that are on the web system</param>
    /// <returns>An updated CSearchDataset</returns>
    /// Gets rights for Search from the Search2user table.  JCT is Joint Collection Table.
    /// On DB purposes for many-to-many relationships on DB
    public CSearchDataSet SetSearchRights(long accountID, long searchID, long[] regularUsers, long[] adminUsers)
    {
      // Regular and admin users are sent as two separate arrays. How duplicates, overlaps between
      // them or empty arrays are treated is decided by the handler.
      return GetRemoteObject<ISearchesHandler>().SetSearchRights(accountID, searchID, regularUsers, adminUsers);
    }

    /// <summary>
    /// Use to update the Search User Directives
    /// </summary>
    /// <param name="accountID">ID per account exists in accountSettings</param>
    /// <param name="searchID">PK of the Search table in the DB - populated on the creation of the search</param>
    /// <param name="userDirectives">User Directives from the client up to here.</param>
    /// <returns>A CDocDataset w/ UserDirective updated to the DB</returns>
    /// Updates the user directives -- the sorting of the search results.  N.B. - This does not update the
    /// view.  It only updates the sort of the view.
    public CSearchDataSet SetUserDirectives(long accountID, long searchID, string userDirectives)
    {
      // Only the sort directives are sent, as one string, and the updated search dataset is
      // returned.
      return GetRemoteObject<ISearchesHandler>().SetUserDirectives(accountID, searchID, userDirectives);
    }

    /// <summary>
    /// Delete searches from teh client
    /// </summary>
    /// <param name="accountID">ID per account exists in accountSettings</param>
    /// <param name="searchIDs">An array of searchID</param>
    /// <returns>void</returns>
    public void DeleteSearches(long accountID, long[] searchIDs)
    {
      // Sends every ID in one call. No result is returned, so failures are seen only as exceptions
      // from the remote call.
      GetRemoteObject<ISearchesHandler>().DeleteSearches(accountID, searchIDs);
    }

    /// <summary>
    /// Adds the search to the favorite searches in the FavoriteSearch table
    /// </summary>
    /// <param name="accountID">ID per account exists in accountSettings</param>
    /// <param name="searchIDs">List of searches to be set as favorites</param>
    /// <returns>Void</returns>
    /// Inserts a whole array of favorites at once
    public void AddToFavorites(long accountID, long[] searchIDs)
    {
      // Adds all IDs in a single call with no per-ID result.
      GetRemoteObject<ISearchesHandler>().AddToFavorites(accountID, searchIDs);
    }

    /// <summary>
    /// Remove the favorites from the FavoriteSearch table
    /// </summary>
    /// <param name="accountID">ID per account exists in accountSettings</param>
    /// <param name="searchIDs">Array of searchIDs to be sent down to the server to be removed</param>
    /// <returns>None</returns>
    public void RemoveFromFavorites(long accountID, long[] searchIDs)
    {
      // Removes all IDs in a single call with no per-ID result.
      GetRemoteObject<ISearchesHandler>().RemoveFromFavorites(accountID, searchIDs);
    }

    /// <summary>
    /// Gets all the avaliable searches from the Search table
    /// </summary>
    /// <param name="accountID">ID per account exists in accountSettings</param>
    /// <returns>A CEntityList which is used for the local client for the Searches Template</returns>
    public CEntityList GetAllAvailableSearches(long accountID)
    {
      return GetRemoteObject<ISearchesHandler>().GetAllAvailableSearches(accountID);
    }

    /// <summary>
    /// Gets favorite searches for the Search Template Pane in the client
    /// </summary>
    /// <param name="accountID">ID per account exists in accountSettings</param>
    /// <returns>EntityNameDataSet w/ all searches that means the passed in criteria </returns>
    /// Used to populate Search Pane with Favorite Searches
    public EntityNameDataSet GetFavoriteSearches(long accountID)
    {
      return GetRemoteObject<ISearchesHandler>().GetFavoriteSearches(accountID);
    }

    /// <summary>
    /// Gets the searches for the Search Template Pane in the client
    /// </summary>
    /// <param name="accountID">ID per account exists in accountSettings</param>
    /// <param name="ids">All search IDs that meet the criteria from the Query</param>
    /// <returns>An array of CSearchDataSets that will then be merged off the client side</returns>
    /// Returns search according to a query into the database.  Called from the Search Template Pane
    public CSearchDataSet[] GetSearchesByDataSet(long accountID, EntityIDDataSet ids)
    {
      // The IDs are passed as an EntityIDDataSet, so the output of a search can be passed straight
      // in.
      return GetRemoteObject<ISearchesHandler>().GetSearchesByDataSet(accountID, ids);
    }

    /// <summary>
    /// Gets the searches according to the select stuff
    /// </summary>
    /// <param name="accountID">ID per account exists in accountSettings</param>
    /// <param name="searchIDs">An array of search ids</param>
    /// <returns>An array of CSearchDataSets that will then be merged off the client side</returns>
    /// Useful if you just want to get the CSearchDatasets
    /// without the query involved in the GetSearchesByDataSet method or something custom
    public CSearchDataSet[] GetSearchesByIDs(long accountID, long[] searchIDs)
    {
      // Same lookup as GetSearchesByDataSet, but the IDs are given as a plain array.
      return GetRemoteObject<ISearchesHandler>().GetSearchesByIDs(accountID, searchIDs);
    }

    /// <summary>
    /// Aggregates the search results.  Used in the quick and detailed search
    /// </summary>
    /// <param name="accountID">ID per account exists in accountSettings</param>
    /// <param name="results">List of docIds that met the criteria from the search</param>
    /// <returns>A list of docIds</returns>
    public CDocDataSet AggregateSearchResults(long accountID, EntityIDDataSet results)
    {
      // Turns an ID result into a single CDocDataSet, while SearchResultsToArray produces one
      // dataset per entry.
      return GetRemoteObject<ISearchesHandler>().AggregateSearchResults(accountID, results);
    }
	}

	#endregion
}
