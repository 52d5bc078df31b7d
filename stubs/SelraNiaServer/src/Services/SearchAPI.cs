// Stands in for the SelraNia server's SearchAPI.asmx (SOAP namespace http://selrania.com/webservices/):
// saved searches and their runs over the stored items.
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml.Serialization;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.DataSets;
using SelraNia.Common.Logging;
using SelraNia.Common.Types;

namespace SelraNia.Server.Services
{
    /// <summary>
    /// The search service.
    /// </summary>
    [WebService(Namespace = Namespace)]
    [WebServiceBinding(Name = "SearchAPISoap", Namespace = Namespace)]
    public class SearchAPI : ServiceBase
    {
        #region Running

        /// <summary>
        /// The IDs (with time stamps) of the items the account sees that match the search.
        /// </summary>
        [WebMethod]
        public EntityIDDataSet PerformSearch(long accountID, CSearchDataSet searchCDS)
        {
            long account = Account(accountID);
            return Read(() => Searches.Ids(Searches.Run(searchCDS, account)));
        }

        /// <summary>
        /// As PerformSearch, with the found items in one data set.
        /// </summary>
        [WebMethod(MessageName = "PerformSearch1")]
        [SoapDocumentMethod(Namespace + "PerformSearch1", RequestElementName = "PerformSearch1", ResponseElementName = "PerformSearch1Response")]
        [return: XmlElement("PerformSearch1Result")]
        public EntityIDDataSet PerformSearchWithDocs(long accountID, CSearchDataSet searchCDS, out CDocDataSet docCDS)
        {
            long account = Account(accountID);
            CDocDataSet docs = null;
            EntityIDDataSet ids = Read(() =>
            {
                long[] found = Searches.Run(searchCDS, account);
                docs = Searches.Aggregate(found, account);
                return Searches.Ids(found);
            });
            docCDS = docs;
            return ids;
        }

        [WebMethod]
        public EntityIDDataSet PerformExistingSearch(long accountID, long searchID)
        {
            long account = Account(accountID);
            return Read(() => Searches.Ids(Searches.Run(Searches.Get(searchID, account), account)));
        }

        [WebMethod(MessageName = "PerformExistingSearch1")]
        [SoapDocumentMethod(Namespace + "PerformExistingSearch1", RequestElementName = "PerformExistingSearch1", ResponseElementName = "PerformExistingSearch1Response")]
        [return: XmlElement("PerformExistingSearch1Result")]
        public EntityIDDataSet PerformExistingSearchWithDocs(long accountID, long searchID, out CDocDataSet docCDS)
        {
            long account = Account(accountID);
            CDocDataSet docs = null;
            EntityIDDataSet ids = Read(() =>
            {
                long[] found = Searches.Run(Searches.Get(searchID, account), account);
                docs = Searches.Aggregate(found, account);
                return Searches.Ids(found);
            });
            docCDS = docs;
            return ids;
        }

        [WebMethod]
        public CDocDataSet PerformSearchThick(long accountID, CSearchDataSet searchCDS)
        {
            long account = Account(accountID);
            return Read(() => Searches.Aggregate(Searches.Run(searchCDS, account), account));
        }

        [WebMethod]
        public CDocDataSet PerformExistingSearchThick(long accountID, long searchID)
        {
            long account = Account(accountID);
            return Read(() => Searches.Aggregate(Searches.Run(Searches.Get(searchID, account), account), account));
        }

        /// <summary>
        /// The found items, each in its own data set.
        /// </summary>
        [WebMethod]
        [return: XmlArrayItem("CDocDataSet")]
        public CDocDataSet[] PerformSearchHeavy(long accountID, CSearchDataSet searchCDS)
        {
            long account = Account(accountID);
            return Read(() => Views(Searches.Run(searchCDS, account), account));
        }

        [WebMethod]
        [return: XmlArrayItem("CDocDataSet")]
        public CDocDataSet[] PerformExistingSearchHeavy(long accountID, long searchID)
        {
            long account = Account(accountID);
            return Read(() => Views(Searches.Run(Searches.Get(searchID, account), account), account));
        }

        [WebMethod]
        public EntityIDDataSet PerformSearchHeavyFast(long accountID, CSearchDataSet searchCDS, [XmlArrayItem("CDocDataSet")] out CDocDataSet[] cDocDS)
        {
            long account = Account(accountID);
            CDocDataSet[] docs = null;
            EntityIDDataSet ids = Read(() =>
            {
                long[] found = Searches.Run(searchCDS, account);
                docs = Views(found, account);
                return Searches.Ids(found);
            });
            cDocDS = docs;
            return ids;
        }

        [WebMethod]
        public EntityIDDataSet PerformExistingSearchHeavyFast(long accountID, long searchID, [XmlArrayItem("CDocDataSet")] out CDocDataSet[] cDocDS)
        {
            long account = Account(accountID);
            CDocDataSet[] docs = null;
            EntityIDDataSet ids = Read(() =>
            {
                long[] found = Searches.Run(Searches.Get(searchID, account), account);
                docs = Views(found, account);
                return Searches.Ids(found);
            });
            cDocDS = docs;
            return ids;
        }

        /// <summary>
        /// The items of a search's results, each in its own data set.
        /// </summary>
        [WebMethod]
        [return: XmlArrayItem("CDocDataSet")]
        public CDocDataSet[] SearchResultsToArray(long accountID, long searchID, EntityIDDataSet results)
        {
            long account = Account(accountID);
            return Read(() => Views(Visible(results, account), account));
        }

        [WebMethod]
        public CDocDataSet AggregateSearchResults(long accountID, EntityIDDataSet results)
        {
            long account = Account(accountID);
            return Read(() => Searches.Aggregate(Visible(results, account), account));
        }

        private static long[] Visible(EntityIDDataSet results, long account)
        {
            return (results == null ? new EntityIDDataSet.IDSRow[0] : results.IDS.ToArray()).Select(r => r.EntityID)
                .Where(id => Items.Find(id) != null && Items.RightOf(Items.Find(id), account) != DocRightsEnum.NONE).ToArray();
        }

        private static CDocDataSet[] Views(IEnumerable<long> docIDs, long account)
        {
            return docIDs.Select(id => Items.View(Items.Find(id), account)).ToArray();
        }

        #endregion

        #region Saved searches

        [WebMethod]
        public CSearchDataSet CreateSearch(long accountID, CSearchDataSet searchCDS, bool addToFavorites)
        {
            long account = Account(accountID);
            return Change(() =>
            {
                searchCDS.Search[0].SearchID = 0;
                CSearchDataSet search = Searches.Save(searchCDS, account);
                if (addToFavorites)
                {
                    Favorites.Add(account, "Search", new[] { search.Search[0].SearchID });
                }
                return Searches.View(search, account);
            });
        }

        [WebMethod]
        [return: XmlArrayItem("CSearchDataSet")]
        public CSearchDataSet[] UpdateSearches(long accountID, [XmlArrayItem("CSearchDataSet")] CSearchDataSet[] searchDataSets)
        {
            long account = Account(accountID);
            return Change(() => (searchDataSets ?? new CSearchDataSet[0]).Select(s => Searches.View(Searches.Save(s, account), account)).ToArray());
        }

        [WebMethod]
        [return: XmlArrayItem("CSearchDataSet")]
        public CSearchDataSet[] GetSearchesByIDs(long accountID, long[] searchIDs)
        {
            long account = Account(accountID);
            return Read(() => (searchIDs ?? new long[0]).Select(Searches.Find)
                .Where(s => s != null && Searches.RightOf(s, account) != SearchAccessRight.None)
                .Select(s => Searches.View(s, account)).ToArray());
        }

        [WebMethod]
        [return: XmlArrayItem("CSearchDataSet")]
        public CSearchDataSet[] GetSearchesByDataSet(long accountID, EntityIDDataSet ids)
        {
            return GetSearchesByIDs(accountID, ids == null ? new long[0] : ids.IDS.Select(r => r.EntityID).ToArray());
        }

        /// <summary>
        /// Gives the users the search's regular and administrator rights (replacing the rights it
        /// had).
        /// </summary>
        [WebMethod]
        public CSearchDataSet SetSearchRights(long accountID, long searchID, long[] regularUsers, long[] adminUsers)
        {
            long account = Account(accountID);
            return Change(() =>
            {
                CSearchDataSet search = Searches.Get(searchID, account);
                if (Searches.RightOf(search, account) != SearchAccessRight.Administrator)
                {
                    throw Fail(ServerErrorCodes.NO_PERMISSION, "User #" + account + " may not change search #" + searchID + ".");
                }
                search.Rights.Clear();
                foreach (long id in (regularUsers ?? new long[0]).Where(Users.Exists))
                {
                    search.Rights.Rows.Add(id, (int)SearchAccessRight.RegularUser);
                }
                foreach (long id in (adminUsers ?? new long[0]).Where(Users.Exists))
                {
                    DataRow row = search.Rights.FindByPrincipalID(id);
                    if (row == null)
                    {
                        search.Rights.Rows.Add(id, (int)SearchAccessRight.Administrator);
                    }
                    else
                    {
                        row["Right"] = (int)SearchAccessRight.Administrator;
                    }
                }
                search.Search[0].TStamp = search.Search[0].TStamp + 1;
                search.AcceptChanges();
                return Searches.View(search, account);
            });
        }

        /// <summary>
        /// The stand-in keeps no per-user directives: the search comes back unchanged.
        /// </summary>
        [WebMethod]
        public CSearchDataSet SetUserDirectives(long accountID, long searchID, string userDirectives)
        {
            long account = Account(accountID);
            return Read(() => Searches.View(Searches.Get(searchID, account), account));
        }

        [WebMethod]
        public void DeleteSearches(long accountID, long[] searchIDs)
        {
            long account = Account(accountID);
            Change(() =>
            {
                foreach (long id in searchIDs ?? new long[0])
                {
                    CSearchDataSet search = Searches.Get(id, account);
                    if (Searches.RightOf(search, account) != SearchAccessRight.Administrator)
                    {
                        throw Fail(ServerErrorCodes.NO_PERMISSION, "User #" + account + " may not delete search #" + id + ".");
                    }
                    S.Searches.Remove(search);
                    foreach (DataRow row in S.Favorites.Select("Kind = 'Search' AND EntityID = " + id))
                    {
                        S.Favorites.Rows.Remove(row);
                    }
                }
            });
        }

        [WebMethod]
        public void AddToFavorites(long accountID, long[] searchIDs)
        {
            long account = Account(accountID);
            Change(() =>
            {
                foreach (long id in searchIDs ?? new long[0])
                {
                    Searches.Get(id, account);
                }
                Favorites.Add(account, "Search", searchIDs ?? new long[0]);
            });
        }

        [WebMethod]
        public void RemoveFromFavorites(long accountID, long[] searchIDs)
        {
            long account = Account(accountID);
            Change(() => Favorites.Remove(account, "Search", searchIDs ?? new long[0]));
        }

        [WebMethod]
        public CEntityList GetAllAvailableSearches(long accountID)
        {
            long account = Account(accountID);
            return Read(() => Searches.List(Searches.Available(account), account));
        }

        [WebMethod]
        public EntityNameDataSet GetFavoriteSearches(long accountID)
        {
            long account = Account(accountID);
            return Read(() =>
            {
                EntityNameDataSet result = new EntityNameDataSet();
                foreach (CSearchDataSet search in Favorites.Of(account, "Search").Select(Searches.Find).Where(s => s != null))
                {
                    result.List.AddListRow(search.Search[0].SearchID, search.Search[0].TStamp, search.Search[0].Name);
                }
                result.AcceptChanges();
                return result;
            });
        }

        #endregion
    }
}
