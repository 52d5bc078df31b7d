/*
 * Builds a new search dataset for a user: a principal row with the user's name and e-mail from the
 * proxy, a rights row, one search row holding the given criteria as XML, and a folder filter on
 * the root folder. The one-argument overload passes empty criteria.
 */
using SelraNia.Client.Process.Proxy;
using SelraNia.Common.ClientDataSets;

namespace SelraNia.Client.Logic.Factories
{
    public class SearchFactory
    {
        public static CSearchDataSet CreateSearch(long userId)
        {
            return CreateSearch(userId, new CSearchCriteriasDataSet());
        }

        public static CSearchDataSet CreateSearch(long userId, CSearchCriteriasDataSet criteria)
        {
            var dsSearch = new CSearchDataSet();
            CSearchDataSet.PrincipalsRow principal = dsSearch.Principals.AddPrincipalsRow(userId, 0, ClientProxy.Instance.DelegateAgentAPI.UserName
                                           , 1, string.Empty, string.Empty, ClientProxy.Instance.DelegateAgentAPI.GetUserEmail(userId));

            dsSearch.Rights.AddRightsRow(principal, 2);

            // The principal row is passed to the search row as several references.
            dsSearch.Search.AddSearchRow(-1, string.Empty, criteria.GetXml(), 1, principal,
                                         principal, System.DateTime.Now, principal, 0, 0, true, true, true);

            
            //SET FOLDER FILTER
            dsSearch.FolderFilter.AddFolderFilterRow(SelraNia.Common.Types.FolderConstants.ROOT_FOLDER);

            return dsSearch;
        }
    }
}
