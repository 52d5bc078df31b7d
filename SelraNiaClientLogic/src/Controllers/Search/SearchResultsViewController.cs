using System.Windows.Forms;
using SelraNia.Client.Logic.ExceptionManagement;
using SelraNia.Client.Logic.Logic;
using SelraNia.Client.Logic.Managers;
using SelraNia.Client.UI;
using SelraNia.Client.UI.Search.Forms;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.DataSets;
using SelraNia.Shared.Resources;
using Messages = SelraNia.Shared.Resources.Messages;

namespace SelraNia.Client.Logic.Controllers.Search
{
    /// <summary>
    /// Handles the functionality of the case manager &amp; case results view.
    /// </summary>
    public class SearchResultsViewController : BaseListViewController
    {
        SelraNia.Client.Logic.Logic.SearchLogic m_SearchLogic = new SearchLogic();

        /// <summary>
        /// Initializes a new instance of the SearchResultsViewController
        /// </summary>
        /// <param name="userID">The ID of the logged in user.</param>
        /// <param name="docID">The ID of the case for search.</param>
        public SearchResultsViewController(long userID, long docID)
            : base(userID, new SearchResultsView(), SearchManager.Instance)
        {
            // The search runs once, during construction, after the base controller has been set up
            // with its results view.
            this.DownloadDataFromServer(userID, docID);
        }


        protected override CEntityList DownloadDataFromServer(bool refreshResult)
        {
            // This overload returns no list; the shown results come only from the search made with
            // the user and case IDs.
            return null;
        }

        protected void DownloadDataFromServer(long userID, long docID)
        {

            CDocDataSet docs = null;

            // The documents come back through the out parameter, and the matching IDs are the
            // return value.
            EntityIDDataSet ids = m_SearchLogic.PerformSearch(userID, docID, out docs);
            // The no-results message appears when either result set is null or empty, but the
            // results view is still given both sets afterwards in every case.
            if (docs == null || ids == null || docs.Docs.Count == 0 || ids.IDS.Count == 0)
                MessagesHandler.Instance.ShowMessage(this.Form, Messages.Information.SearchNoDocumentsFound);

            ((SearchResultsView)(object)Form).ShowSearchResults(docs, ids);




        }
        protected override BaseListViewer CreateListView()
        {
            return new SearchResultsView();
        }
    }
}
