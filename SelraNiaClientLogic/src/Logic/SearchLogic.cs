using System;
using SelraNia.Client.Process.Proxy;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.DataSets;
using SelraNia.Common.Types;
using SelraNia.Common.API;

namespace SelraNia.Client.Logic.Logic
{
    /// <summary>
    /// Every member forwards to ClientProxy.Instance.SearchesAPI, with no validation or caching
    /// here, so proxy exceptions reach the caller unchanged. Any new member should go through the
    /// same proxy instance.
    /// </summary>
    public class SearchLogic : ISearchLogic
    {
        #region Online Search API

        /// <summary>
        /// search and execute the CSDS in the server, and call the callback method
        /// </summary>
        public void PerformSearch(
            long accountID, 
            long searchID, 
            ShowSearchResultsCallback callback)
        {
            CDocDataSet docCs = null;

            // The search runs synchronously before the callback. If it throws, the callback is
            // never invoked, so callers cannot rely on it as a completion signal.
            EntityIDDataSet results = PerformSearch(accountID, searchID, out docCs);

            // A null callback is allowed: the search still runs on the server, and its results are
            // simply discarded.
            if (callback != null)
                callback(docCs, results, true);
        }

        /// <summary>
        /// search and execute the CSDS in the server
        /// </summary>
        public EntityIDDataSet PerformSearch(
            long accountID, 
            CSearchDataSet searchCDS)
        {
            return ClientProxy.Instance.SearchesAPI.PerformSearch(accountID, searchCDS);
        }

        /// <summary>
        /// Search and execute the CSDS in the server.
        /// </summary>
        public EntityIDDataSet PerformSearch(long accountID, CSearchDataSet searchCDS, out CDocDataSet docCDS)
        {
            return ClientProxy.Instance.SearchesAPI.PerformSearch(accountID, searchCDS, out docCDS);
        }

        /// <summary>
        /// search and execute the CSDS in the server with search ID
        /// </summary>
        public EntityIDDataSet PerformSearch(long accountID, long searchID)
        {
            return ClientProxy.Instance.SearchesAPI.PerformSearch(accountID, searchID);
        }

        /// <summary>
        /// search and execute the CSDS in the server with search ID
        /// </summary>
        public EntityIDDataSet PerformSearch(long accountID, long searchID, out CDocDataSet docCDS)
        {
            return ClientProxy.Instance.SearchesAPI.PerformSearch(accountID, searchID, out docCDS);
        }

        /// <summary>
        /// perform search in Thick API and return CDSs
        /// </summary>
        public CDocDataSet PerformSearchThick(long accountID, CSearchDataSet searchCDS)
        {
            return ClientProxy.Instance.SearchesAPI.PerformSearchThick(accountID, searchCDS);
        }

        /// <summary>
        /// perform search in Thick API and return CDSs
        /// </summary>
        public CDocDataSet PerformSearchThick(long accountID, long searchID)
        {
            return ClientProxy.Instance.SearchesAPI.PerformSearchThick(accountID, searchID);
        }

        /// <summary>
        /// perform the search in Heavy API, and return CDSs
        /// </summary>
        public CDocDataSet[] PerformSearchHeavy(long accountID, CSearchDataSet cSearchDS)
        {
            return ClientProxy.Instance.SearchesAPI.PerformSearchHeavy(accountID, cSearchDS);
        }


        /// <summary>
        /// One call returns both the entity IDs and, through cDocDS, the document data sets. This
        /// avoids a second round trip through SearchResultsToArray.
        /// </summary>
        public EntityIDDataSet PerformSearchHeavyFast(long accountID, CSearchDataSet cSearchDS, out CDocDataSet[] cDocDS)
        {
            return ClientProxy.Instance.SearchesAPI.PerformSearchHeavyFast(accountID, cSearchDS, out cDocDS);
        }

        /// <summary>
        /// perform the search in Heavy API, and return CDSs
        /// </summary>
        public CDocDataSet[] PerformSearchHeavy(long accountID, long searchID)
        {
            return ClientProxy.Instance.SearchesAPI.PerformSearchHeavy(accountID, searchID);
        }


        /// <summary>
        /// This is the saved-search counterpart of the overload above. The searchID is resolved on
        /// the server rather than sent as a data set.
        /// </summary>
        public EntityIDDataSet PerformSearchHeavyFast(long accountID, long searchID, out CDocDataSet[] cDocDS)
        {
            return ClientProxy.Instance.SearchesAPI.PerformSearchHeavyFast(accountID, searchID, out cDocDS);
        }

        /// <summary>
        /// converts online search results EntityIDDataSet to array of CDocDataSets
        /// </summary>
        public CDocDataSet[] SearchResultsToArray(long accountID, long searchID, EntityIDDataSet results)
        {
            // The results are expected to come from running searchID under the same accountID,
            // since the server receives both to build the array.
            return ClientProxy.Instance.SearchesAPI.SearchResultsToArray(accountID, searchID, results);
        }
        #endregion

        #region Search API

        /// <summary>
        /// Create a search, set the user as the only one with RW right to it.
        /// </summary>
        public CSearchDataSet CreateSearch(long accountID,
            CSearchDataSet searchCDS,
            bool addToFavorites)
        {
            return ClientProxy.Instance.SearchesAPI.CreateSearch(accountID, searchCDS, addToFavorites);
        }

        /// <summary>
        /// The data sets returned by the server are what callers should keep, rather than the
        /// instances that were passed in.
        /// </summary>
        public CSearchDataSet[] UpdateSearches(long accountID, CSearchDataSet[] searchDataSets)
        {
            return ClientProxy.Instance.SearchesAPI.UpdateSearches(accountID, searchDataSets);
        }

        public CSearchDataSet SetSearchDetails(long accountID, SearchDetailsStruct search)
        {
            return null;
        }

        /// <summary>
        /// Regular and admin users are sent as two separate lists in a single call, so both sets of
        /// rights are submitted together.
        /// </summary>
        public CSearchDataSet SetSearchRights(long accountID,
            long searchID,
            long[] regularUsers,
            long[] adminUsers)
        {
            return ClientProxy.Instance.SearchesAPI.SetSearchRights(accountID, searchID, regularUsers, adminUsers);
        }

        public CSearchDataSet SetUserDirectives(long accountID, long searchID, string userDirectives)
        {
            return ClientProxy.Instance.SearchesAPI.SetUserDirectives(accountID, searchID, userDirectives);
        }

        /// <summary>
        /// Nothing is returned, so callers learn of a failure only through an exception from the
        /// proxy.
        /// </summary>
        public void DeleteSearches(long accountID, long[] searchIDs)
        {
            ClientProxy.Instance.SearchesAPI.DeleteSearches(accountID, searchIDs);
        }


        /// <summary>
        /// This takes the same ID array shape as RemoveFromFavorites, so a selection can be toggled
        /// in either direction with one call.
        /// </summary>
        public void AddToFavorites(long accountID, long[] searchIDs)
        {
            ClientProxy.Instance.SearchesAPI.AddToFavorites(accountID, searchIDs);
        }


        public void RemoveFromFavorites(long accountID, long[] searchIDs)
        {
            ClientProxy.Instance.SearchesAPI.RemoveFromFavorites(accountID, searchIDs);
        }

        /// <summary>
        /// Get all the searches
        /// </summary>
        public CEntityList GetAllAvailableSearches(long accountID)
        {
            return ClientProxy.Instance.SearchesAPI.GetAllAvailableSearches(accountID);
        }

        /// <summary>
        /// Get the favorite searches for the account user.
        /// </summary>
        public EntityNameDataSet GetFavoriteSearches(long accountID)
        {
            return ClientProxy.Instance.SearchesAPI.GetFavoriteSearches(accountID);
        }

        /// <summary>
        /// This looks searches up by an EntityIDDataSet, such as one returned by PerformSearch, so
        /// a result set can be passed straight back in.
        /// </summary>
        public CSearchDataSet[] GetSearchesByDataSet(long accountID, EntityIDDataSet ids)
        {
            return ClientProxy.Instance.SearchesAPI.GetSearchesByDataSet(accountID, ids);
        }

        public CSearchDataSet[] GetSearchesByIDs(long accountID, long[] searchIDs)
        {
            return ClientProxy.Instance.SearchesAPI.GetSearchesByIDs(accountID, searchIDs);
        }

        public bool IsCrossDataSearchResult(long accountID, long docID)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        #endregion
    }
}
