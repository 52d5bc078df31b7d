/*
 * Report list screen that adds a Produce button at the front of the base toolbar. The button
 * starts disabled until a caller sets EnableProduce. A click takes the grid's current row and
 * raises ProduceReport with its DataRow, while a double-click opens the current item through the
 * base class. Errors from either action go to HandleException.
 */
using System;
using System.Data;
using System.Windows.Forms;

namespace SelraNia.Client.UI.Report.Forms
{
	public class ReportListView : BaseListViewer
	{
		private const int btnProduceIndex = 0;
		private const int btnDuplicateIndex = 3;

		protected ToolStripButton btnProduce;

		private System.ComponentModel.IContainer components;

		public ReportListView()
			: base()
		{
			InitializeComponent();

			// Resources are looked up for the runtime type from GetType(). ApplyResources runs
			// after the image and name are set, so resource values for btnProduce can override
			// them.
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(GetType());

			btnProduce = new System.Windows.Forms.ToolStripButton();
			btnProduce.Image = Client.Resources.Graphics.ImagesByContext.ToolbarIcons16x16.Report;
			btnProduce.Name = "btnProduce";
			btnProduce.Enabled = false;
			resources.ApplyResources(this.btnProduce, "btnProduce");
			btnProduce.Click += new System.EventHandler(this.btnProduce_Click);
			//
			// toolStrip
			//
			this.toolStrip.Items.Insert(0, this.btnProduce);
		}

		#region [public properties]
		public bool EnableProduce
		{
			get { return btnProduce.Enabled; }
			set { btnProduce.Enabled = value; }
		}

		/// <summary>
		/// btnDuplicate is inherited; this only toggles its Enabled state.
		/// </summary>
		public bool EnableDuplicate
		{
			get { return btnDuplicate.Enabled; }
			set { btnDuplicate.Enabled = value; }
		}
		#endregion



		#region [Protected methods]
		protected override void gridItemsView_DoubleClick(object sender, EventArgs e)
		{
			try
			{
				base.OpenCurrentItem();
			}
			catch (Exception exp)
			{
				HandleException(exp);
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		#endregion

		#region [private methods]
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ReportListView));
			this.SuspendLayout();
			// 
			// ReportListView
			// 
			resources.ApplyResources(this, "$this");
			this.Name = "ReportListView";
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		private void btnProduce_Click(object sender, EventArgs e)
		{
			try
			{
				raiseProduceReport(this.GridList);
			}
			catch (Exception exp)
			{
				HandleException(exp);
			}
		}

		private void raiseProduceReport(Janus.Windows.GridEX.GridEX clickedGrid)
		{
			Janus.Windows.GridEX.GridEXRow currentGridRow = clickedGrid.GetRow();
			// With no current row, the click does nothing.
			if (currentGridRow == null)
				return;

			// The grid row's DataRow is expected to be a DataRowView, whose underlying DataRow is
			// passed on.
			DataRow dataRow = (currentGridRow.DataRow as DataRowView).Row;
			this.OnProduceReport(new DataRowEventArgs(dataRow));
		}
		#endregion

		protected override string HelpTopic
		{
			get { return "Understanding/reports.html"; }
		}

		public event EventHandler<DataRowEventArgs> ProduceReport;
		private void OnProduceReport(DataRowEventArgs e)
		{
			// Raised only when a handler is attached.
			if (this.ProduceReport != null) ProduceReport(this, e);
		}
	}
}
