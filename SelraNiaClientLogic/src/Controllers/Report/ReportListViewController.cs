/*
 * Runs the report list screen. It wires the form's produce and Excel-export actions, loads the
 * report list from the server and rebuilds the user's favorite-report settings from it. It enables
 * each button according to the rights on the selected row and applies permission-dialog results to
 * a report dataset. It also keeps the list in step with item-change notifications. An Excel export
 * disables the button and subscribes to the static ReportPreviewController.ExportToExcelFinished
 * event; the finished handler then unsubscribes and enables the button again.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using SelraNia.Client.Common;
using SelraNia.Client.Logic.Controllers.CommonControls;
using SelraNia.Client.Logic.Controllers.Report.DialogControllers;
using SelraNia.Client.Logic.ExceptionManagement;
using SelraNia.Client.Logic.Helpers;
using SelraNia.Client.Logic.Managers;
using SelraNia.Client.Process.Proxy;
using SelraNia.Client.UI;
using SelraNia.Client.UI.CommonControls;
using SelraNia.Client.UI.MessageBoxExLib;
using SelraNia.Client.UI.Report.Forms;
using SelraNia.Client.UI.Utils;
using SelraNia.Common.ClientDataSets;

using SelraNia.Common.Types;
using SelraNia.Shared.Resources;
using SelraNia.Client.Logic.ExceptionManagement;
using SelraNia.Common.Validation;
using SelraNia.Common.Logging;
using Messages = SelraNia.Shared.Resources.Messages;

namespace SelraNia.Client.Logic.Controllers.Report
{
  /// <summary>
  /// Controller for managing the report list.
  /// </summary>
  public class ReportListViewController : BaseListViewController
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="ReportListViewController" /> class.
    /// </summary>
    /// <param name="userID">The user ID.</param>
    public ReportListViewController(long userID)
      : base(userID, new ReportListView(), ReportManager.Instance)
    {

    }

    /// <summary>
    /// Gets the form.
    /// </summary>
    private ReportListView MyForm
    {
      // Evaluates to null when Form is not a ReportListView.
      get { return Form as ReportListView; }
    }               

    /// <summary>
    /// Registers the events.
    /// </summary>
    protected override void RegisterEvents()
    {
      base.RegisterEvents();

      // The base events are registered first, and then the two report-specific actions are added
      // to them.
      MyForm.ProduceReport += ReportListViewController_ProduceReport;
      MyForm.ExportToExcel += new EventHandler<DataRowEventArgs>(ReportListViewController_ExportToExcel);
    }

    /// <summary>
    /// Handles the ProduceReport event of the ReportListViewController control.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="SelraNia.Client.UI.DataRowEventArgs"/> instance containing the event data.</param>
    private void ReportListViewController_ProduceReport(object sender, DataRowEventArgs e)
    {
      ConnectionHelper.EnsureClientConnected();
      // The grid row is a CEntityList list row, and its EntityID is the report ID sent to the
      // server.
      long reportID = ((CEntityList.ListRow)e.Row).EntityID;
      ReportDataSet reportDS = (Manager as ReportManager).GetReportDefinition(UserID, reportID);

      // The result is not used; the "no documents" message is shown inside CheckReportExist.
      CheckReportExist(reportDS);
    }

    //Report to Excel
    /// <summary>
    /// Exports to excel.
    /// </summary>
    public void ExportToExcel(long reportID)
    {
      ConnectionHelper.EnsureClientConnected();

      ReportDataSet reportDS = (Manager as ReportManager).GetReportDefinition(UserID, reportID);

      // The handler is attached before the export starts and detaches itself when the event fires;
      // this path leaves EnableExcel as it is, but the handler still sets it to true.
      ReportPreviewController.ExportToExcelFinished += ReportPreviewController_ExportToExcelFinished;
      ReportPreviewController.ExportToExcel(reportDS, UserID);
    }

    /// <summary>
    /// Handles the ExportToExcel event of the ReportListViewController control.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="SelraNia.Client.UI.DataRowEventArgs"/> instance containing the event data.</param>
    private void ReportListViewController_ExportToExcel(object sender, DataRowEventArgs e)
    {
      ConnectionHelper.EnsureClientConnected();
      long reportID = ((CEntityList.ListRow)e.Row).EntityID;

      // Excel export stays disabled until ExportToExcelFinished fires; if fetching the definition
      // or starting the export throws, the handler is detached and the button re-enabled here.
      MyForm.EnableExcel = false;

      try
      {
        ReportDataSet reportDS = (Manager as ReportManager).GetReportDefinition(UserID, reportID);
        ReportPreviewController.ExportToExcelFinished += ReportPreviewController_ExportToExcelFinished;
        ReportPreviewController.ExportToExcel(reportDS, UserID);
      }
      catch
      {
        // If ReportPreviewController.ExportToExcel failed, it has already raised the finished
        // event, so the handler may have detached itself. Removing it again has no effect, and
        // re-enabling here also covers a failure in GetReportDefinition, which happens before the
        // handler is attached.
        ReportPreviewController.ExportToExcelFinished -= ReportPreviewController_ExportToExcelFinished;
        MyForm.EnableExcel = true;
        throw;
      }
    }

    private void ReportPreviewController_ExportToExcelFinished(object sender, EventArgs<bool> e)
    {
      // Detaches first so that each export gets one callback; a static event would otherwise keep
      // this controller referenced.
      ReportPreviewController.ExportToExcelFinished -= ReportPreviewController_ExportToExcelFinished;
      MyForm.EnableExcel = true;
    }

    /// <summary>
    /// Checks if report exist, if so opens the report.
    /// </summary>
    /// <param name="reportDS">The report dataset.</param> 
    private bool CheckReportExist(ReportDataSet reportDS)
    {
      bool docExists = false;

      if (reportDS != null)
      {
        // ShowNoDocumentsFound is passed as a callback for OpenReportView to use. When the call
        // returns false, the message is shown here directly as well.
        docExists = ReportDefinitionController.OpenReportView(UserID, reportDS, ShowNoDocumentsFound);
        if (!docExists)
        {
          MessagesHandler.Instance.ShowInformation(Messages.Information.ReportNoDocumentsFound);
        }
      }
      return docExists;
    }

    private void ShowNoDocumentsFound()
    {
      // The callback may run off the UI thread, so the message box is marshalled onto the form's
      // thread with Invoke.
      if (MyForm.InvokeRequired)
      {
        MyForm.Invoke(new MethodInvoker(ShowNoDocumentsFoundMessageBox));
        return;
      }
      ShowNoDocumentsFoundMessageBox();
    }

    private void ShowNoDocumentsFoundMessageBox()
    {
      MessagesHandler.Instance.ShowInformation(Messages.Information.ReportNoDocumentsFound);
    }

    /// <summary>
    /// Refreshes the datasource.
    /// </summary>
    public override void RefreshDataSource()
    {
      CEntityList dataSource = DownloadDataFromServer(false);
      // A null result leaves the current binding unchanged.
      if (dataSource == null) return;
      ThreadSafeRefreshDataSource(dataSource);
    }

    /// <summary>
    /// Downloads the data from web service.
    /// </summary>
    /// <param name="refreshResult">if set to <c>true</c> then we should refresh display results.</param>;
    protected override CEntityList DownloadDataFromServer(bool refreshResult)
    {
      ConnectionHelper.EnsureClientConnected();

      CEntityList entityList = ClientProxy.Instance.ReportsAPI.GetAllAvailableReports(UserID);

      // The user's settings are fetched here and their FavoriteReports table is rebuilt from the
      // downloaded list.
      CSettingsDataSet settingsDS = ClientProxy.Instance.DelegateAgentAPI.GetUserSettingsByDlegateID(UserID);
      if (settingsDS != null)
      {
        // The table is rebuilt from scratch and keeps only rows that are both favorite and active.
        // For example, a favorite active A and a favorite inactive B leave only A, and when no
        // settings are returned this step is skipped.
        settingsDS.FavoriteReports.Clear();
        foreach (CEntityList.ListRow entity in entityList.List)
        {
          if (entity.IsFavorite && entity.IsActive)
          {
            settingsDS.FavoriteReports.AddFavoriteReportsRow(entity.EntityID, entity.TStamp, entity.Name);
          }
        }
      }

      return entityList;
    }

    /// <summary>
    /// Creates the list view.
    /// </summary>
    protected override SelraNia.Client.UI.BaseListViewer CreateListView()
    {
      return new ReportListView();
    }

    private void ReportListViewController_Permissions(object sender, DataRowEventArgs e)
    {
      Permissions(e.Row as CEntityList.ListRow);
    }

    /// <summary>
    /// Opens permissions dialog.
    /// </summary>
    /// <param name="userID">The user ID.</param>
    /// <param name="reportDataSet">The report dataset.</param>
    public static void OpenPermissionsDialog(long userID, ReportDataSet reportDataSet)
    {
      PermissionsDialog perDiag = new PermissionsDialog();
      ReportPermissionDialogController perCont = new ReportPermissionDialogController(userID, perDiag, reportDataSet);
      // Editability and the creator come from the first ABReports row.
      perDiag.EnabledControls = reportDataSet.ABReports[0].CanEdit;
      // The creator must have a row in Principals; if Select finds none, indexing [0] throws.
      perDiag.CreatedBy = (reportDataSet.Principals
                                              .Select("PrincipalID="
                                              + reportDataSet.ABReports[0].CreatedBy)[0]["PrincipalName"]).ToString();

      // Changes are applied only when the dialog returns OK and the user can edit the report.
      if (perCont.ShowPermissions() == DialogResult.OK && reportDataSet.ABReports[0].CanEdit)// Update only if user has permission
      {
        // Accepting changes first makes every row Unchanged, so Delete below marks rows as Deleted
        // instead of removing them, and the loop can keep enumerating.
        reportDataSet.Rights.AcceptChanges();
        foreach (DataRow dr in reportDataSet.Rights.Rows)
        {
          // Rights whose principal is missing from the dialog result are deleted. For example, if
          // the original rights are for 1 and 2 and the dialog returns 2 and 5, then 1 is deleted,
          // 2 is updated by the merge and 5 is added.
          if (perCont.RightTableValues.Select("PrincipalID=" + (dr as ReportDataSet.RightsRow).PrincipalID).Length == 0)
            dr.Delete();
        }
        reportDataSet.Rights.Merge(perCont.RightTableValues);
        // Accepting changes removes the rows marked Deleted before the dataset is sent to
        // UpdateReports.
        reportDataSet.AcceptChanges();
        ReportManager.Instance.UpdateReports(userID, new ReportDataSet[] { reportDataSet });
      }
    }

    protected override void BaseListViewController_GridSelectionChanged(object sender, DataRowEventArgs e)
    {
      // The base selection handling runs before the report-specific buttons are set.
      base.BaseListViewController_GridSelectionChanged(sender, e);

      CEntityList.ListRow reportRow = (CEntityList.ListRow)e.Row;
      if (reportRow == null) return;

      // Starts as true, so if the setting cannot be fetched the error is logged and creating or
      // editing is treated as allowed.
      bool canCreateOrEditReports = true;
      try
      {
        canCreateOrEditReports = ClientProxy.Instance.DelegateAgentAPI.GetSettingsByUser(UserID).CanCreateReport;
      }
      catch (Exception ex)
      {
        Log.ClientLog.Error("Failed to  set user role's permission for create/ edit report", ex);
      }

      MyForm.EnableProduce = reportRow.CanUse;
      // Delete and Duplicate need both the row's own right and the user's create-report setting;
      // Produce and Toggle Favorite need only CanUse.
      MyForm.EnableDelete = reportRow.CanDelete && canCreateOrEditReports;
      MyForm.EnableDuplicate = reportRow.CanUse && canCreateOrEditReports;
      MyForm.EnableOpen = true;
      MyForm.EnableToggleFavorite = reportRow.CanUse;

    }

    internal override void Open()
    {
      base.Open();

      // These two toolbar items are hidden for reports.
      MyForm.ShowToggleActive = false;
      MyForm.ShowBestPractice = false;
    }

    protected override void Manager_Closed(object sender, DataSetEventArgs e)
    {
      // Only the first ABReports row is read here.
      UpdateSelectedRowName((e.Data as ReportDataSet).ABReports[0].Name,
            (e.Data as ReportDataSet).ABReports[0].ReportID);

    }

    public override void UpdateSelectedRowName(string updatedValue, long entityID)
    {
      ((BaseForm)(Form as ReportListView)).Bind(DownloadDataFromServer(false).List);
      FilterView();
    }   
 

    /// <summary>
    /// When an item change in the Entity list it is being updated here
    /// </summary>
    protected override void ABClientAPI_ItemChange(object sender, DataSetEventArgs e)
    {
      try
      {
        // Notifications meant for other users are ignored.
        if (this.UserID != e.UserID)
        {
          return;
        }

        // Only Created and Modified operations that carry a ReportDataSet change the list; any
        // other operation leaves it as it is.
        if (e.Operation == DataSetEventArgs.DataSetOperation.Created ||
                e.Operation == DataSetEventArgs.DataSetOperation.Modified)
        {
          ReportDataSet reportDSet = e.Data as ReportDataSet;
          if (reportDSet != null)
          {
            CEntityList.ListRow row = EntityListDS.List.FindByEntityID(e.ItemID);
            if (row == null)//add report in the list
            {
              // An ID not yet in the list is added as an active favorite, and its access right is
              // taken from the first Rights row of the notification.
              CEntityList.ListRow newRow = EntityListDS.List.NewListRow();
              newRow.EntityID = e.ItemID;
              newRow.IsActive = true;
              newRow.IsFavorite = true;
              newRow.AccessRight = reportDSet.Rights[0].Right;
              newRow.CanDelete = reportDSet.ABReports[0].CanDelete;
              newRow.CanEdit = reportDSet.ABReports[0].CanEdit;
              newRow.CanSetRight = reportDSet.ABReports[0].CanEdit;
              newRow.CanUse = reportDSet.ABReports[0].CanUse;
              newRow.Name = reportDSet.ABReports[0].Name;
              newRow.TStamp = reportDSet.ABReports[0].TStamp;
              EntityListDS.List.AddListRow(newRow);
            }
            else
            {
              int eTimestamp = e.ItemTimeStamp;
              int rowTimestamp = row.TStamp;
              // Nothing is changed when the notification's timestamp equals the row's, but the
              // list is still rebound below.
              if (e.ItemTimeStamp != row.TStamp)
              {
                // The access right is replaced only when the existing row can be edited and the
                // notification has at least one Rights row.
                if (row.CanEdit && reportDSet.Rights.Count > 0)
                {
                  row.AccessRight = reportDSet.Rights[0].Right;
                }
                row.CanDelete = reportDSet.ABReports[0].CanDelete;
                row.CanEdit = reportDSet.ABReports[0].CanEdit;
                row.CanSetRight = reportDSet.ABReports[0].CanEdit;
                row.CanUse = reportDSet.ABReports[0].CanUse;
                row.Name = reportDSet.ABReports[0].Name;
                row.TStamp = reportDSet.ABReports[0].TStamp;
              }
            }
            // Rebinds after every Created or Modified report notification, whether or not a row
            // changed.
            this.BindData();
          }
        }
      }
      catch (Exception ex)
      {
        // Errors are handled by the UI exception handler and are not passed back to whatever
        // raised the notification.
        UIExceptionHandler.HandleException(ex);
      }
    }
  }
}
