using System;
using System.Collections.Generic;
using System.Data;
using SelraNia.Client.Common;
using SelraNia.Client.Common.Interfaces.Managers;
using SelraNia.Client.Logic.Controllers;
using SelraNia.Client.Logic.Controllers.Search;
using SelraNia.Client.Logic.Helpers;
using SelraNia.Client.Logic.Logic;
using SelraNia.Client.Process.Proxy;
using SelraNia.Client.UI.Documents;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.DataSets;
using SelraNia.Common.Types;
using System.Threading;

namespace SelraNia.Client.Logic.Managers
{
	/// <summary>
	/// Search Manager.
	/// </summary>
	internal class SearchManager : BaseEntityManager, ISearchManager
	{

		#region Private Members

		/// <summary>
		/// Instance of the class
		/// </summary>
		private static SearchManager instance;

		/// <summary>
		/// These are static and are replaced on each open, so only the most recently opened search
		/// view and result view are kept.
		/// </summary>
		private static SearchViewController m_Controller;
		private static SearchResultsViewController m_ResultController;
		/// <summary>
		/// This is set in the private constructor, which runs once from the static constructor, so
		/// it is shared by every caller.
		/// </summary>
		private static SearchLogic m_SearchLogic;

		#endregion

		#region Constructor

		/// <summary>
		/// Gets the instance.
		/// </summary>
		/// <value>The instance.</value>
		public static SearchManager Instance
		{
			get { return instance; }
		}

		/// <summary>
		/// Initializes the <see cref="SearchManager"/> class.
		/// </summary>
		static SearchManager()
		{
			instance = new SearchManager();
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="SearchManager"/> class.
		/// </summary>
		private SearchManager()
		{
			m_SearchLogic = new SearchLogic();
		}

		/// <summary>
		/// Opens the manager.
		/// </summary>
		/// <param name="userID">The user ID.</param>
		public override void OpenManager(long userID)
		{
            ConnectionHelper.EnsureClientConnected();

			m_Controller = new SearchViewController(userID);
			m_Controller.Open();
		}

		/// <summary>
		/// Opens the drill down search.
		/// </summary>
		/// <param name="userID">The user ID.</param>
		/// <param name="docID">Original doc id.</param>
		public void OpenDrillDownSearch(long userID, long docID)
		{
			m_ResultController = new SearchResultsViewController(userID, docID);
			m_ResultController.Open();
		}

		/// <summary>
		/// Opens the quick search.
		/// </summary>
		/// <param name="userID">The user ID.</param>
		public void OpenQuickSearch(long userID)
		{
			// A quick search can be cancelled early and shows no name field, so nothing here is
			// saved as a named search.
			SearchCriteriasDialogController.CriteriaCreationOptions ops = SearchCriteriasDialogController.CriteriaCreationOptions.AllowQuickCancel | SearchCriteriasDialogController.CriteriaCreationOptions.HideSearchName;
			SearchCriteriasDialogController controller = new SearchCriteriasDialogController(userID, ops);

			controller.Open();
		}

		/// <summary>
		/// Runs the immediate search.
		/// </summary>
		/// <param name="userID">The user ID.</param>
		public void RunImmediateSearch(long userID)
		{
			SearchCriteriasDialogController controller = new SearchCriteriasDialogController(userID, SearchCriteriasDialogController.CriteriaCreationOptions.None);
			controller.Open();
		}

		/// <summary>
		/// Performs the search.
		/// </summary>
		/// <param name="userID">The user ID.</param>
		/// <param name="searchID">The search ID.</param>
		/// <returns></returns>
		public EntityIDDataSet PerformSearch(long userID, long searchID)
		{
			return m_SearchLogic.PerformSearch(userID, searchID);
		}

		/// <summary>
		/// Selects the document.
		/// </summary>
		/// <param name="userID">The user ID.</param>
		/// <returns></returns>
		public long? SelectDocument(long userID)
		{

			SearchCriteriasDialogController controller = new SearchCriteriasDialogController(userID,
				SearchCriteriasDialogController.CriteriaCreationOptions.SearchAndSelect);

			// Any result other than OK, and also OK with no selection, returns null.
			if (controller.OpenDialog() == System.Windows.Forms.DialogResult.OK)
				return controller.SelectedDocID;


			return null;
		}

		/// <summary>
		/// Selects the document.
		/// </summary>
		/// <param name="userID">The user ID.</param>
		/// <returns></returns>
		public KeyValuePair<long, StatusEnum> SelectedDocumentDetails(long userID)
		{

			SearchCriteriasDialogController controller = new SearchCriteriasDialogController(userID,
				SearchCriteriasDialogController.CriteriaCreationOptions.SearchAndSelect);

			if (controller.OpenDialog() == System.Windows.Forms.DialogResult.OK)
			{
				// An OK with no selected document is reported as ID 0, the same ID that is used on
				// cancel.
				long docID = !controller.SelectedDocID.HasValue ? 0 : controller.SelectedDocID.Value;

				return new KeyValuePair<long, StatusEnum>(docID, controller.SelectedDocStatus);
			}

			// On cancel the pair is (0, StatusEnum.N), so callers should test for ID 0 rather than
			// the status alone.
			return new KeyValuePair<long, StatusEnum>(0, StatusEnum.N);
		}

		/// <summary>
		/// Shows the search results.
		/// </summary>
		/// <param name="userID">The user ID.</param>
		/// <param name="searchID">The search ID.</param>
		public void ShowSearchResults(long userID, long searchID)
		{
			SearchCriteriasDialogController sc = new SearchCriteriasDialogController(userID, SearchCriteriasDialogController.CriteriaCreationOptions.None);
			// The search runs twice, once for the full documents and once for the IDs, and the
			// dialog opens only if both return non-null.
			CDocDataSet cDocDataSet = m_SearchLogic.PerformSearchThick(userID, searchID);
			EntityIDDataSet entityIDs = Instance.PerformSearch(userID, searchID);

			if (cDocDataSet != null && entityIDs != null)
			{
				sc.ShowSearchResults(cDocDataSet, entityIDs, true);
				sc.Open();
			}
		}

		public override BaseListViewController CreateListViewController(long userID)
		{
			return new SearchViewController(userID);
		}

		public override void OpenPermissions(long userID, long entityID)
		{
			SearchViewController.OpenPermissionsDialog(userID, (CSearchDataSet)LoadItemDataSet(userID, entityID));
		}

		public override IntPtr OpenBestPractice(long userID, long entityID)
		{
			return IntPtr.Zero;
		}

		/// <summary>
		/// Toggles the favorite.
		/// </summary>
		/// <param name="userID">The user ID.</param>
		/// <param name="entityID">The entity ID.</param>
		/// <param name="isFavorite">True if the entity should be a favorite.</param>
		public override void ToggleFavorite(long userID, long entityID, bool isFavorite)
		{
			// Holds 1 or 0 as the favourite flag in the change event, matching ReportManager.
			int value = 0;

			if (isFavorite)
			{
				m_SearchLogic.AddToFavorites(userID, new long[] { entityID });
				value = 1;
			}
			else
				m_SearchLogic.RemoveFromFavorites(userID, new long[] { entityID });


			DataSet targs = LoadItemDataSet(userID, entityID);


			ABClient.OnItemChanged(new DataSetEventArgs(userID, targs, entityID, value, DataSetEventArgs.DataSetOperation.Modified, String.Empty, Thread.CurrentThread.CurrentUICulture));
		}

		public override void ToggleEnabled(long userID, long entityID, bool enable)
		{
			// ToggleEnabled is not supported for searches, and every call throws.
			throw new Exception("The method or operation is not implemented.");
		}

		/// <summary>
		/// Creates a new Search
		/// </summary>
		/// <param name="userID">The user ID.</param>
		public override void CreateEntity(long userID)
		{
			SearchCriteriasDialogController controller = new SearchCriteriasDialogController(userID,
				SearchCriteriasDialogController.CriteriaCreationOptions.CreateSearchInDataBase |
				SearchCriteriasDialogController.CriteriaCreationOptions.AllowSave);

			if (controller != null)
			{
				controller.Closed += new EventHandler<DataSetEventArgs>(controller_Closed);
				controller.Created += new EventHandler<DataSetEventArgs>(controller_Created);

				controller.Open();
			}
		}

		/// <summary>
		/// Duplicate's a Document
		/// </summary>
		/// <param name="userID">The user ID.</param>
		/// <param name="itemID">The item ID.</param>
		public override void DuplicateEntity(long userID, long itemID)
		{
		}

		/// <summary>
		/// Deletes the entry.
		/// </summary>
		/// <param name="userID">The user ID.</param>
		/// <param name="entityIDs">The entity I ds.</param>
		public override void DeleteEntry(long userID, long[] entityIDs)
		{
			m_SearchLogic.DeleteSearches(userID, entityIDs);
		}

		/// <summary>
		/// Loads the item DataSet.
		/// </summary>
		/// <param name="userID">The user ID.</param>
		/// <param name="itemID">The item ID.</param>
		/// <returns>DataSet, null on failure</returns>
		protected override DataSet LoadItemDataSet(long userID, long itemID)
		{
			// The [0] index throws if the lookup returns no searches, so the "null on failure" in
			// the summary does not hold here.
			return m_SearchLogic.GetSearchesByIDs(userID, new long[] { itemID })[0];
		}

		/// <summary>
		/// Gets the ID.
		/// </summary>
		/// <param name="dataSet">The data set.</param>
		/// <returns></returns>
		internal override long GetID(DataSet dataSet)
		{
			// A CSearchDataSet with no Search rows gives -1 here, whereas ReportManager gives 0.
			long id = -1;

			if (dataSet is CSearchDataSet)
			{
				if (((CSearchDataSet)dataSet).Search.Count > 0)
				{
					id = ((CSearchDataSet)dataSet).Search[0].SearchID;
				}
			}
			else
			{
				throw new Exception("Search manager has thrown an exception = GetID failed since dataset was not in correct format.");
			}

			return id;
		}

		/// <summary>
		/// Creates the controller.
		/// </summary>
		/// <param name="userID">The user ID.</param>
		/// <param name="dsItem">The dataset.</param>
		/// <returns></returns>
		internal override BaseController CreateController(long userID, DataSet dsItem)
		{
			SearchCriteriasDialogController.CriteriaCreationOptions opts = SearchCriteriasDialogController.CriteriaCreationOptions.None;
			CSearchDataSet cSearchdataSet = dsItem as CSearchDataSet;
			// Defaults to true so that a failed settings call does not take away create rights;
			// the error is only logged.
			bool _CanCreateSearch=true;
			try
			{
				_CanCreateSearch = ClientProxy.Instance.DelegateAgentAPI.GetSettingsByUser(userID).CanCreateSearch;
			}
			catch (Exception exception)
			{
				SelraNia.Common.Logging.Log.ClientLog.Error("Failed to  set user role's permission for create/ edit search (Manager)", exception);
			}
			// The non-short-circuit & evaluates both sides; both must hold for save rights. If the
			// row is editable but the user cannot create searches, opts stays None.
			if (cSearchdataSet.Search[0].CanEdit & _CanCreateSearch)
			{
				opts = SearchCriteriasDialogController.CriteriaCreationOptions.CreateSearchInDataBase | SearchCriteriasDialogController.CriteriaCreationOptions.AllowSave;
			}
			// A non-editable search always gets RegularPermission, whatever the create right says.
			if (!cSearchdataSet.Search[0].CanEdit)
			{
				opts = SearchCriteriasDialogController.CriteriaCreationOptions.RegularPermission;
			}
			// Search[0] is read without a null or count check, so dsItem must be a CSearchDataSet
			// with at least one row.
			return new SearchCriteriasDialogController(userID, opts, dsItem as CSearchDataSet); 
		}

		/// <summary>
		/// TimeStamps the are not equal.
		/// </summary>
		/// <param name="dataSet">The data set.</param>
		/// <param name="dsItem">The ds item.</param>
		/// <returns></returns>
		protected override bool AreTimeStampsDifferent(DataSet dataSet, DataSet dsItem)
		{
			// Both arguments must be CSearchDataSet with at least one Search row, or this throws.
			return (dataSet as CSearchDataSet).Search[0].TStamp != (dsItem as CSearchDataSet).Search[0].TStamp;
		}

		/// <summary>
		/// Overridden as a no-op, so ID changes from search controllers are ignored.
		/// </summary>
		protected override void controller_IDChange(object sender, ConrollerIdChangeEventArgs e)
		{
		}

		#endregion

	}
}
