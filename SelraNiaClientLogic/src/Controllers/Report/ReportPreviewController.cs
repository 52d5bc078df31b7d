/*
 * Shows a generated report in a preview form and runs static Excel exports. The constructor keeps
 * the report dataset and turns on export only for a Table layout. Each export creates a new
 * ReportExporter, subscribes to its Completed event and runs ExecuteExcel. Completion, or a
 * failure before the exporter runs, raises the static ExportToExcelFinished event with a flag that
 * says whether errors occurred. Callers subscribe to that event before starting an export so they
 * can restore their UI afterwards.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using SelraNia.Client.UI;
using SelraNia.Common.ClientDataSets;
using SelraNia.Client.UI.Report.Forms;
using SelraNia.Shared.Resources;
using SelraNia.Client.Common;
using SelraNia.Client.UI.MessageBoxExLib;
using Messages = SelraNia.Shared.Resources.Messages;

namespace SelraNia.Client.Logic.Controllers.Report
{
  /// <summary>
  /// Controller for ReportPreview
  /// </summary>
  public class ReportPreviewController : BaseController
  {
    private const int maxExcelDocNameLength = 31;

    private const string TABLE_TAG = "table";
    private const int REPORT_FIRST_ROW = 2;
    private const double DEFAULT_COL_WIDTH = 75.0;

    /// <summary>
    /// Initializes a new instance of the <see cref="ReportPreviewController" /> class.
    /// </summary>
    public ReportPreviewController(long userID, ReportDataSet reportDs)
      : base(userID, new ReportPreview())
    {
      // The dataset now belongs to this controller, and Dispose disposes it together with the
      // form.
      DataSource = reportDs;
      (Form as ReportPreview).CanExportToExcel = (reportDs.ABReports[0].LayoutType == (int)SelraNia.Common.Types.LayoutType.Table);
    }

    /// <summary>
    /// Sets the text.
    /// </summary>
    public void SetText(string text)
    {
      (Form as ReportPreview).Text = text;
    }

    /// <summary>
    /// Sets the HTML.
    /// </summary>
    /// <param name="html">The html.</param>
    public void SetHtml(string html)
    {
      (Form as ReportPreview).SetHtml(html);
    }

    /// <summary>
    /// Navigates the specified URI.
    /// </summary>
    /// <param name="uri">The URI.</param>
    public void Navigate(string uri)
    {
      (Form as ReportPreview).Navigate(uri);
    }

    /// <summary>
    /// Opens this instance.
    /// </summary>
    internal override void Open()
    {
      base.Open();
    }

    /// <summary>
    /// Disposes all unmanaged and managed resources.
    /// </summary>
    public override void Dispose()
    {
      // The IsDisposed check guards the disposal, and the form and dataset fields are set to null
      // afterwards.
      if (!IsDisposed)
      {
        Form.Dispose();
        DataSource.Dispose();
        Form = null;
        DataSource = null;
      }
    }

    /// <summary>
    /// Saving the dataset.
    /// </summary>
    internal override bool Save()
    {
      // A preview has nothing to save, so this always reports success.
      return true;
    }

    /// <summary>
    /// Handles the closing of the form.
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">The <see cref="System.ComponentModel.CancelEventArgs"/> instance containing the event data.</param>
    protected override void Form_Closing(object sender, CancelEventArgs e)
    {
    }
   
    /// <summary>
    /// Registers the events.
    /// </summary>
    protected override void RegisterEvents()
    {
      // The base events are registered first, and then the preview's export button is connected to
      // this controller.
      base.RegisterEvents();
      (Form as ReportPreview).ExportToExcel += new EventHandler(Doc_ExportToExcel);
    }

    /// <summary>
    /// Being static, this event is shared by every preview and by static callers. It is raised with
    /// a null sender and true when errors occurred.
    /// </summary>
    public static event EventHandler<EventArgs<bool>> ExportToExcelFinished;

    private void Doc_ExportToExcel(object sender, EventArgs e)
    {
      HandleExportToExcel();
    }

    protected virtual void HandleExportToExcel()
    {
      // Exports this preview's own dataset for this controller's user.
      ExportToExcel(this.DataSource as ReportDataSet, this.UserID);
    }

    public static void ExportToExcel(ReportDataSet ReportDS, long userID)
    {
      try
      {
        ReportExporter exporter = new ReportExporter(userID, ReportDS);
        // The export's result is reported only through the static ExportToExcelFinished event.
        exporter.Completed += new ReportExportCompletedEventHandler(Exporter_Completed);
        exporter.ExecuteExcel();
      }
      catch (Exception e)
      {
        // The finished event is raised with true before the exception is rethrown, so listeners
        // waiting on it can restore their UI.
        OnExportToExcelFinished(true);
        throw e;
      }
    }

    private static void Exporter_BeforeView(object sender, System.ComponentModel.CancelEventArgs e)
    {
      ReportExporter exporter = (ReportExporter)sender;
      ISynchronizeInvoke si = (ISynchronizeInvoke)exporter.ProgressWindow;

      if (exporter.ErrorCount > 0)
      {
        DialogResultEx result = DialogResultEx.None;
        if (si != null && si.InvokeRequired)
        {
          result =
              (DialogResultEx)si
                  .Invoke(new MessageBoxDelegate(ShowReportGenerationError),
                           new object[] { exporter.ProgressWindow });
        }
        else
        {
          result = ShowReportGenerationError(exporter.ProgressWindow);
        }
        e.Cancel = (result == DialogResultEx.No);
      }
    }

    private static DialogResultEx ShowReportGenerationError(IWin32Window window)
    {
      return
          LocalizedMessageBox.Show(window,
                                    Messages.Errors
                                              .ErrorsOccurredDuringReportGeneration,
                                    Captions.SelraNia,
                                    MessageBoxExButtons.YesNo);
    }

    private static void Exporter_Completed(object sender, ReportExportCompletedEventArgs args)
    {
      // Any error count of 1 or more counts as completed with errors; for example, 0 errors gives
      // false and 3 gives true.
      OnExportToExcelFinished(args.ErrorCount >= 1);
    }

    private static void OnExportToExcelFinished(bool completedWithErrors)
    {
      // Nothing is raised when there are no subscribers.
      if (ExportToExcelFinished != null)
      {
        ExportToExcelFinished(null, new SelraNia.Client.Common.EventArgs<bool>(completedWithErrors));
      }
    }

    private delegate DialogResultEx MessageBoxDelegate(IWin32Window exporter);
  }
}
