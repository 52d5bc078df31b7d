using System;
using System.Data;
using SelraNia.Client.Common;
using SelraNia.Client.Common.Interfaces.Managers;
using SelraNia.Client.Logic.Controllers;
using SelraNia.Client.Logic.Controllers.Report;
using SelraNia.Client.Logic.Factories;
using SelraNia.Client.Logic.Helpers;
using SelraNia.Client.Process.Proxy;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.Types;
using System.Threading;

namespace SelraNia.Client.Logic.Managers
{
	/// <summary>
	/// The ReportManagerClass Class
	/// </summary>
	internal class ReportManager : BaseEntityManager, IReportManager
	{

		#region Private Members

		/// <summary>
		/// Instance of the class
		/// </summary>
		private static ReportManager instance;

		#endregion

		#region Constructor

		/// <summary>
		/// Initializes the <see cref="ReportManager"/> class.
		/// </summary>
		static ReportManager()
		{
			// The single instance is built in the static constructor, so it exists before Instance
			// is first read and the CLR builds it only once.
			instance = new ReportManager();
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ReportManager"/> class.
		/// </summary>
		private ReportManager()
		{
		}

		#endregion

		#region Public Properties

		/// <summary>
		/// Gets the instance.
		/// </summary>
		/// <value>The instance.</value>
		public static ReportManager Instance
		{
			get
			{
				return instance;
			}
		}

		#endregion

		#region Methods

		public override BaseListViewController CreateListViewController(long userID)
		{
			return new ReportListViewController(userID);
		}

		public override void OpenManager(long userID)
		{
            // The connection is checked first so the list view does not open while offline.
            ConnectionHelper.EnsureClientConnected();

			base.OpenManager(userID);
		}

		public override void OpenPermissions(long userID, long entityID)
		{
			// LoadItemDataSet throws when the report cannot be found, so no permissions dialog
			// opens for a missing report.
			ReportListViewController.OpenPermissionsDialog(userID, (ReportDataSet)LoadItemDataSet(userID, entityID));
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
			if (isFavorite)
				ClientProxy.Instance.ReportsAPI.AddToFavorites(userID, new long[] { entityID });
			else
				ClientProxy.Instance.ReportsAPI.RemoveFromFavorites(userID, new long[] { entityID });


			// The report is reloaded after the favourite change so listeners get the server's
			// current row, not a locally patched copy.
			DataSet targs = LoadItemDataSet(userID, entityID);

			// The value slot carries the new favourite state as 1 or 0 instead of a timestamp.
			ABClient.OnItemChanged(new DataSetEventArgs(userID, targs, entityID, isFavorite ? 1 : 0, DataSetEventArgs.DataSetOperation.Modified, String.Empty, Thread.CurrentThread.CurrentUICulture));

		}

		/// <summary>
		/// Toggles the enabled status of a report. Not Implemented
		/// </summary>
		/// <param name="userID">The user ID.</param>
		/// <param name="entityID">The entity ID.</param>
		/// <param name="enable">True to enable.</param>
		public override void ToggleEnabled(long userID, long entityID, bool enable)
		{

		}

		/// <summary>
		/// Create a new Report
		/// </summary>
		/// <param name="userID">The user ID.</param>
		public override void CreateEntity(long userID)
		{
			ReportDefinitionController controller = new ReportDefinitionController(userID,
				ReportFactory.CreateReport(userID));

			controller.Closed += new EventHandler<DataSetEventArgs>(controller_Closed);
			controller.Created += new EventHandler<DataSetEventArgs>(controller_Created);
			controller.Deleted += new EventHandler<DataSetEventArgs>(controller_Deleted);

			controller.Open();
		}

		/// <summary>
		/// Duplicate's a Report
		/// </summary>
		/// <param name="userID">The user ID.</param>
		/// <param name="itemID">The item ID.</param>
		public override void DuplicateEntity(long userID, long itemID)
		{
			ReportDataSet rDS = GetReportDefinition(userID, itemID);

			if (rDS != null)
			{
                ReportDataSet newDataSet = ReportFactory.DuplicateReport(userID, rDS);

				// This checks rDS again rather than newDataSet, so a null from DuplicateReport
				// still reaches the controller.
				if (rDS != null)
				{
					ReportDefinitionController controller = new ReportDefinitionController(userID, newDataSet);
					// The duplicate opens through Open(true) rather than the plain Open used for a
					// new report.
					controller.Open(true);

					// A fresh list controller is created only to refresh the report list, so the
					// copy shows up there.
					ReportListViewController rlc = new ReportListViewController(userID);
					rlc.RefreshDataSource();
				}
			}
		}

		/// <summary>
		/// Deletes the entry.
		/// </summary>
		/// <param name="userID">The user ID.</param>
		/// <param name="entityIDs">The entity I ds.</param>
		public override void DeleteEntry(long userID, long[] entityIDs)
		{
			// Deletion goes straight to the server, and no deleted event is raised here.
			ClientProxy.Instance.ReportsAPI.DeleteReports(userID, entityIDs);

		}

        private static void ClearTempReportsPath()
        { 
        
        
        }

		/// <summary>
		/// Loads the item DataSet.
		/// </summary>
		/// <param name="userID">The user ID.</param>
		/// <param name="itemID">The item ID.</param>
		/// <returns>DataSet, null on failure</returns>
		protected override DataSet LoadItemDataSet(long userID, long itemID)
		{
			ReportDataSet retVal = null;

			try
			{
				// One ID is sent, so at most one result is expected and only the first one is
				// used.
				ReportDataSet[] dsReports = ClientProxy.Instance.ReportsAPI.GetReportsByIDs(userID, new long[] { itemID });

				if (dsReports == null || dsReports.Length == 0)
				{
					throw new Exception("Failed to find the requested report");
				}

				retVal = dsReports[0];
			}
			catch (Exception ex)
			{
				// Both a missing report and a proxy failure arrive here, and the original
				// exception text is wrapped into the message, so this method never returns null
				// despite its summary.
				throw new Exception("Failed to retrieve the requested report\nMore information:\n" + ex.ToString());
			}

			return retVal;
		}

		/// <summary>
		/// Gets the report definition.
		/// </summary>
		/// <param name="userID">The user ID.</param>
		/// <param name="reportID">The report ID.</param>
		/// <returns></returns>
		public ReportDataSet GetReportDefinition(long userID, long reportID)
		{
			return LoadItemDataSet(userID, reportID) as ReportDataSet;
		}

		/// <summary>
		/// Gets the ID.
		/// </summary>
		/// <param name="dataSet">The data set.</param>
		/// <returns></returns>
		internal override long GetID(DataSet dataSet)
		{
			// A ReportDataSet with no ABReports rows gives 0, and any other DataSet type throws.
			long id = 0;

			if (dataSet is ReportDataSet)
			{
				if (((ReportDataSet)dataSet).ABReports.Count > 0)
				{
					id = ((ReportDataSet)dataSet).ABReports[0].ReportID;
				}
			}
			else
			{
				throw new ArgumentException("Report Manager expected ReportDataSet as an argument");
			}

			return id;
		}

		/// <summary>
		/// Creates the controller.
		/// </summary>
		/// <param name="userID">The user ID.</param>
		/// <param name="dsItem">The ds task.</param>
		/// <returns></returns>
		internal override BaseController CreateController(long userID, DataSet dsItem)
		{
			return new ReportDefinitionController(userID, dsItem as ReportDataSet);
		}

		/// <summary>
		/// Updates the reports.
		/// </summary>
		/// <param name="userID">The user ID.</param>
		/// <param name="reportDs">The report ds.</param>
		/// <returns></returns>
		public ReportDataSet[] UpdateReports(long userID, ReportDataSet[] reportDs)
		{
			return ClientProxy.Instance.ReportsAPI.UpdateReports(userID, reportDs);
		}


		#endregion

	}
}
