/*
 * Maximized preview form that shows report HTML in a WebBrowser, loaded either from a string by
 * SetHtml or from a location by Navigate. Save and Print open the browser control's own dialogs
 * for the loaded page. The Excel button only raises ExportToExcel for a subscriber to handle, and
 * CanExportToExcel enables or disables that button.
 */
using System;
using System.Windows.Forms;

namespace SelraNia.Client.UI.Report.Forms
{
	public partial class ReportPreview : BaseForm
	{
		#region Attributes

		/// <summary>
		/// Backing delegate for ExportToExcel; it is null until a handler is added, so
		/// OnExportToExcel checks it before calling.
		/// </summary>
		private EventHandler m_ExportToExcel = null;

		#endregion

		public ReportPreview()
		{
			InitializeComponent();
			this.WindowState = FormWindowState.Maximized;
		}

		#region [public properties]

		public bool CanExportToExcel
		{
			get { return btnExcel.Enabled; }
			set { btnExcel.Enabled = value; }
		}
		#endregion

		protected override string HelpTopic
		{
			get { return "Understanding/reports.html"; }
		}

		public void SetText(string text)
		{
			this.Text = text;
		}

		public void SetHtml(string html)
		{
			// Setting DocumentText replaces whatever page is currently loaded.
			wbPreview.DocumentText = html;
		}

		public void Navigate(String uri)
		{
			wbPreview.Navigate(uri);
		}

		private void btnSave_Click(object sender, EventArgs e)
		{
			this.OnReportSave();
		}

		private void btnPrint_Click(object sender, EventArgs e)
		{
			this.OnReportPrint();
		}

		private void btnExcel_Click(object sender, EventArgs e)
		{
			this.OnExportToExcel(EventArgs.Empty);
		}

		private void OnExportToExcel(EventArgs e)
		{
			if (m_ExportToExcel != null)
				m_ExportToExcel(this, e);
		}

		public event EventHandler ExportToExcel
		{
			add{m_ExportToExcel+=value;}
			remove{m_ExportToExcel-=value;}
		}

		private void OnReportPrint()
		{
			wbPreview.ShowPrintDialog();
		}

		private void OnReportSave()
		{
			wbPreview.ShowSaveAsDialog();
		}

		private System.Windows.Forms.ToolStrip tsMain;
		private System.Windows.Forms.WebBrowser wbPreview;
		private ToolStripButton btnSave;
		private ToolStripButton btnPrint;
		private ToolStripButton btnExcel;
	}
}
