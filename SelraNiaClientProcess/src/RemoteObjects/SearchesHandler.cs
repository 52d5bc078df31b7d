/*
 * Forwards search requests from the client process to SearchAPI.Instance and routes SOAP and web
 * failures through the base handler's HandleSoapException and HandleWebException. Each method
 * makes one SearchAPI call inside a try block. Only SoapException and WebException are caught, so
 * any other exception reaches the caller unchanged. When a handler returns instead of throwing,
 * the method falls through and returns null, and any out parameter is also set to null, so callers
 * must treat null as a failed call. Overloads taking a searchID call the PerformExisting* methods,
 * while those taking a CSearchDataSet pass the dataset on. The class keeps no state of its own.
 */
using SelraNia.Client.Common.Interfaces.IpcProcess.Searches;
using SelraNia.Client.Process.Managers;
using SelraNia.Client.Process;
using SelraNia.Client.Common;
using SelraNia.Client.Common.Interfaces;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.DataSets;
using SelraNia.Client.Web;
using SelraNia.Common.Types;
using SelraNia.Common.Logging;
using SelraNia.Client.Common.Commands;
using SelraNia.Client.Common.IPC.Exceptions;
using System.Web.Services.Protocols;
using System.Net;

namespace SelraNia.Client.Process.RemoteObjects
{
    public class SearchesHandler : BaseHandler, ISearchesHandler
    {
        /// <summary>
        /// Runs the search described by searchCDS; result starts as null, so a failure that a
        /// handler absorbs returns null.
        /// </summary>
        public EntityIDDataSet PerformSearch(long accountID, CSearchDataSet searchCDS)
        {
            EntityIDDataSet result = null;
            try
            {
                result = SearchAPI.Instance.PerformSearch(accountID, searchCDS);
            }
            catch (SoapException sop)
            {
                HandleSoapException(sop);
            }
            catch (WebException webEx)
            {
                HandleWebException(webEx);
            }
            return result;
        }

        /// <summary>
        /// Same as the overload above, but SearchAPI also fills docCDS with the documents alongside
        /// the returned ID dataset.
        /// </summary>
        public EntityIDDataSet PerformSearch(long accountID, CSearchDataSet searchCDS, out CDocDataSet docCDS)
        {
            try
            {
                return SearchAPI.Instance.PerformSearch(accountID, searchCDS, out docCDS);
            }
            catch (SoapException sop)
            {
                HandleSoapException(sop);
            }
            catch (WebException webEx)
            {
                HandleWebException(webEx);
            }
            // An out parameter must be assigned on every path that returns, so after a handled
            // failure both docCDS and the return value are null.
            docCDS = null;
            return null;
        }

        /// <summary>
        /// Runs the stored search searchID through PerformExistingSearch instead of taking a search
        /// dataset.
        /// </summary>
        public EntityIDDataSet PerformSearch(long accountID, long searchID)
        {
            try
            {
                return SearchAPI.Instance.PerformExistingSearch(accountID, searchID);
            }
            catch (SoapException sop)
            {
                HandleSoapException(sop);
            }
            catch (WebException webEx)
            {
                HandleWebException(webEx);
            }
            return null;
        }

        /// <summary>
        /// Stored-search form of the out overload; after a handled failure both docCDS and the
        /// return value are null.
        /// </summary>
        public EntityIDDataSet PerformSearch(long accountID, long searchID, out CDocDataSet docCDS)
        {
            try
            {
                return SearchAPI.Instance.PerformExistingSearch(accountID, searchID, out docCDS);
            }
            catch (SoapException sop)
            {
                HandleSoapException(sop);
            }
            catch (WebException webEx)
            {
                HandleWebException(webEx);
            }
            docCDS = null;
            return null;
        }

        /// <summary>
        /// Returns a single CDocDataSet instead of the ID dataset; null after a handled failure.
        /// </summary>
        public CDocDataSet PerformSearchThick(long accountID, CSearchDataSet searchCDS)
        {
            try
            {
                return SearchAPI.Instance.PerformSearchThick(accountID, searchCDS);
            }
            catch (SoapException sop)
            {
                HandleSoapException(sop);
            }
            catch (WebException webEx)
            {
                HandleWebException(webEx);
            }
            return null;
        }

        /// <summary>
        /// Stored-search form of PerformSearchThick, calling PerformExistingSearchThick.
        /// </summary>
        public CDocDataSet PerformSearchThick(long accountID, long searchID)
        {
            try
            {
                return SearchAPI.Instance.PerformExistingSearchThick(accountID, searchID);
            }
            catch (SoapException sop)
            {
                HandleSoapException(sop);
            }
            catch (WebException webEx)
            {
                HandleWebException(webEx);
            }
            return null;
        }

        /// <summary>
        /// Returns an array of CDocDataSet; a handled failure gives a null array rather than an
        /// empty one, so callers need a null check before iterating.
        /// </summary>
        public CDocDataSet[] PerformSearchHeavy(long accountID, CSearchDataSet cSearchDS)
        {
            try
            {
                return SearchAPI.Instance.PerformSearchHeavy(accountID, cSearchDS);
            }
            catch (SoapException sop)
            {
                HandleSoapException(sop);
            }
            catch (WebException webEx)
            {
                HandleWebException(webEx);
            }
            return null;
        }

        /// <summary>
        /// Returns the ID dataset and passes the document array out through cDocDS as SearchAPI
        /// fills it.
        /// </summary>
        public EntityIDDataSet PerformSearchHeavyFast(long accountID, CSearchDataSet cSearchDS, out CDocDataSet[] cDocDS)
        {
            try
            {
                return SearchAPI.Instance.PerformSearchHeavyFast(accountID, cSearchDS, out cDocDS);
            }
            catch (SoapException sop)
            {
                HandleSoapException(sop);
            }
            catch (WebException webEx)
            {
                HandleWebException(webEx);
            }
            // Both outputs become null when a handler returns without throwing.
            cDocDS = null;
            return null;
        }

        /// <summary>
        /// Stored-search form of PerformSearchHeavy, calling PerformExistingSearchHeavy.
        /// </summary>
        public CDocDataSet[] PerformSearchHeavy(long accountID, long searchID)
        {
            try
            {
                return SearchAPI.Instance.PerformExistingSearchHeavy(accountID, searchID);
            }
            catch (SoapException sop)
            {
                HandleSoapException(sop);
            }
            catch (WebException webEx)
            {
                HandleWebException(webEx);
            }
            return null;
        }

        /// <summary>
        /// Stored-search form of PerformSearchHeavyFast; it follows the same null-on-failure rule
        /// for the return value and for cDocDS.
        /// </summary>
        public EntityIDDataSet PerformSearchHeavyFast(long accountID, long searchID, out CDocDataSet[] cDocDS)
        {
            try
            {
                return SearchAPI.Instance.PerformExistingSearchHeavyFast(accountID, searchID, out cDocDS);
            }
            catch (SoapException sop)
            {
                HandleSoapException(sop);
            }
            catch (WebException webEx)
            {
                HandleWebException(webEx);
            }
            cDocDS = null;
            return null;
        }
        /// <summary>
        /// Passes searchID and an existing results dataset to SearchAPI unchanged and returns the
        /// CDocDataSet array it builds from them.
        /// </summary>
        public CDocDataSet[] SearchResultsToArray(long accountID, long searchID, EntityIDDataSet results)
        {
            try
            {
                return SearchAPI.Instance.SearchResultsToArray(accountID, searchID, results);
            }
            catch (SoapException sop)
            {
                HandleSoapException(sop);
            }
            catch (WebException webEx)
            {
                HandleWebException(webEx);
            }
            return null;
        }


        /// <summary>
        /// Hands the given result IDs to SearchAPI.AggregateSearchResults, which returns them as
        /// one CDocDataSet.
        /// </summary>
        public CDocDataSet AggregateSearchResults(long accountID, EntityIDDataSet results)
        {
            try
            {
                return SearchAPI.Instance.AggregateSearchResults(accountID, results);
            }
            catch (SoapException sop)
            {
                HandleSoapException(sop);
            }
            catch (WebException webEx)
            {
                HandleWebException(webEx);
            }
            return null;
        }


        /// <summary>
        /// Passes searchCDS and the addToFavorites flag to SearchAPI.CreateSearch and returns the
        /// dataset it gives back; null after a handled failure.
        /// </summary>
        public CSearchDataSet CreateSearch(long accountID, CSearchDataSet searchCDS, bool addToFavorites)
        {
            CSearchDataSet result = null;
            try
            {
                result = SearchAPI.Instance.CreateSearch(accountID, searchCDS, addToFavorites);
            }
            catch (SoapException sop)
            {
                HandleSoapException(sop);
            }
            catch (WebException webEx)
            {
                HandleWebException(webEx);
            }
            return result;
        }

        /// <summary>
        /// Sends all the given search datasets in one call and returns SearchAPI's array as it
        /// comes.
        /// </summary>
        public CSearchDataSet[] UpdateSearches(long accountID, CSearchDataSet[] searchDataSets)
        {
            CSearchDataSet[] result = null;
            try
            {
                result = SearchAPI.Instance.UpdateSearches(accountID, searchDataSets);
            }
            catch (SoapException sop)
            {
                HandleSoapException(sop);
            }
            catch (WebException webEx)
            {
                HandleWebException(webEx);
            }
            return result;
        }

        /// <summary>
        /// regularUsers and adminUsers go to SearchAPI as separate ID arrays; the method returns
        /// the search dataset SearchAPI gives back, or null after a handled failure.
        /// </summary>
        public CSearchDataSet SetSearchRights(long accountID, long searchID, long[] regularUsers, long[] adminUsers)
        {
            CSearchDataSet result = null;
            try
            {
                result = SearchAPI.Instance.SetSearchRights(accountID, searchID, regularUsers, adminUsers);
            }
            catch (SoapException sop)
            {
                HandleSoapException(sop);
            }
            catch (WebException webEx)
            {
                HandleWebException(webEx);
            }
            return result;
        }

        /// <summary>
        /// userDirectives is passed to SearchAPI as an unmodified string.
        /// </summary>
        public CSearchDataSet SetUserDirectives(long accountID, long searchID, string userDirectives)
        {
            CSearchDataSet result = null;
            try
            {
                result = SearchAPI.Instance.SetUserDirectives(accountID, searchID, userDirectives);
            }
            catch (SoapException sop)
            {
                HandleSoapException(sop);
            }
            catch (WebException webEx)
            {
                HandleWebException(webEx);
            }
            return result;
        }

        /// <summary>
        /// A void method gives the caller no result to check, so only an exception thrown from a
        /// handler reports a failure.
        /// </summary>
        public void DeleteSearches(long accountID, long[] searchIDs)
        {
            try
            {
                SearchAPI.Instance.DeleteSearches(accountID, searchIDs);
            }
            catch (SoapException sop)
            {
                HandleSoapException(sop);
            }
            catch (WebException webEx)
            {
                HandleWebException(webEx);
            }
        }
        /// <summary>
        /// All IDs in searchIDs go to SearchAPI in a single call; as with DeleteSearches, a failure
        /// shows only as an exception from a handler.
        /// </summary>
        public void AddToFavorites(long accountID, long[] searchIDs)
        {
            try
            {
                SearchAPI.Instance.AddToFavorites(accountID, searchIDs);
            }
            catch (SoapException sop)
            {
                HandleSoapException(sop);
            }
            catch (WebException webEx)
            {
                HandleWebException(webEx);
            }
        }

        /// <summary>
        /// Counterpart of AddToFavorites, with the same single call and the same error path.
        /// </summary>
        public void RemoveFromFavorites(long accountID, long[] searchIDs)
        {
            try
            {
                SearchAPI.Instance.RemoveFromFavorites(accountID, searchIDs);
            }
            catch (SoapException sop)
            {
                HandleSoapException(sop);
            }
            catch (WebException webEx)
            {
                HandleWebException(webEx);
            }
        }

        /// <summary>
        /// Returns the CEntityList that SearchAPI builds for the account, or null after a handled
        /// failure.
        /// </summary>
        public CEntityList GetAllAvailableSearches(long accountID)
        {
            CEntityList result = null;
            try
            {
                result = SearchAPI.Instance.GetAllAvailableSearches(accountID);
            }
            catch (SoapException sop)
            {
                HandleSoapException(sop);
            }
            catch (WebException webEx)
            {
                HandleWebException(webEx);
            }
            return result;
        }

        /// <summary>
        /// Favourite searches come back as an EntityNameDataSet rather than a CEntityList.
        /// </summary>
        public EntityNameDataSet GetFavoriteSearches(long accountID)
        {
            EntityNameDataSet result = null;
            try
            {
                result = SearchAPI.Instance.GetFavoriteSearches(accountID);
            }
            catch (SoapException sop)
            {
                HandleSoapException(sop);
            }
            catch (WebException webEx)
            {
                HandleWebException(webEx);
            }
            return result;
        }

        /// <summary>
        /// Looks up searches by the IDs held in an EntityIDDataSet; GetSearchesByIDs does the same
        /// from a plain long array.
        /// </summary>
        public CSearchDataSet[] GetSearchesByDataSet(long accountID, EntityIDDataSet ids)
        {
            CSearchDataSet[] result = null;
            try
            {
                result = SearchAPI.Instance.GetSearchesByDataSet(accountID, ids);
            }
            catch (SoapException sop)
            {
                HandleSoapException(sop);
            }
            catch (WebException webEx)
            {
                HandleWebException(webEx);
            }
            return result;
        }

        /// <summary>
        /// Array form of the lookup above; the order and content of the result are whatever
        /// SearchAPI returns.
        /// </summary>
        public CSearchDataSet[] GetSearchesByIDs(long accountID, long[] searchIDs)
        {
            CSearchDataSet[] result = null;
            try
            {
                result = SearchAPI.Instance.GetSearchesByIDs(accountID, searchIDs);
            }
            catch (SoapException sop)
            {
                HandleSoapException(sop);
            }
            catch (WebException webEx)
            {
                HandleWebException(webEx);
            }
            return result;
        }
    }
}
