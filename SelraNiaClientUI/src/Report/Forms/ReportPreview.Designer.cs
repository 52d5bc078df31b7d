using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using SelraNia.Client.Resources.Binaries.Resx;

namespace SelraNia.Client.UI.Report.Forms
{
	partial class ReportPreview
	{
		/// <summary>
		/// Variable del diseñador requerida.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Maneja todos los recursos que se estén utilizando.
		/// </summary>
		/// <param name="disposing">Es true si los recursos administrados se deben eliminar, false en caso contrario.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Método necesario para admitir el Diseñador. No se puede modificar
		/// el contenido de este método con el editor de código.
		/// </summary>
		private void InitializeComponent()
		{
		    System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SelraNia.Client.UI.Report.Forms.ReportPreview));
		    this.tsMain = new System.Windows.Forms.ToolStrip();
		    this.btnSave = new System.Windows.Forms.ToolStripButton();
		    this.btnPrint = new System.Windows.Forms.ToolStripButton();
		    this.btnExcel = new System.Windows.Forms.ToolStripButton();
		    this.wbPreview = new System.Windows.Forms.WebBrowser();

		    this.tsMain.SuspendLayout();
		    this.SuspendLayout();
		    // 
		    // tsMain
		    // 
		    this.tsMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnSave,
            this.btnPrint,
            this.btnExcel});
		    resources.ApplyResources(this.tsMain, "tsMain");
		    this.tsMain.Name = "tsMain";
		    // 
		    // btnSave
		    // 
		    this.btnSave.Image = global::SelraNia.Client.Resources.Binaries.Resx.Images.Save;
		    resources.ApplyResources(this.btnSave, "btnSave");
		    this.btnSave.Name = "btnSave";
		    this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
		    // 
		    // btnPrint
		    // 
		    this.btnPrint.Image = global::SelraNia.Client.Resources.Binaries.Resx.Images.Print;
		    resources.ApplyResources(this.btnPrint, "btnPrint");
		    this.btnPrint.Name = "btnPrint";
		    this.btnPrint.Click += new System.EventHandler(this.btnPrint_Click);
		    // 
		    // btnExcel
		    // 
		    this.btnExcel.Image = global::SelraNia.Client.Resources.Binaries.Resx.Images.Excel;
		    resources.ApplyResources(this.btnExcel, "btnExcel");
		    this.btnExcel.Name = "btnExcel";
		    this.btnExcel.Click += new System.EventHandler(this.btnExcel_Click);
		    // 
		    // wbPreview
		    // 
		    resources.ApplyResources(this.wbPreview, "wbPreview");
		    this.wbPreview.MinimumSize = new System.Drawing.Size(20, 19);
		    this.wbPreview.Name = "wbPreview";
		    // 
		    // ReportPreview
		    // 
		    resources.ApplyResources(this, "$this");
		    this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		    this.Controls.Add(this.wbPreview);
		    this.Controls.Add(this.tsMain);
		    this.Name = "ReportPreview";
		    this.ShowDelegateBar = true;
		    this.Controls.SetChildIndex(this.tsMain, 0);
		    this.Controls.SetChildIndex(this.wbPreview, 0);
		    this.tsMain.ResumeLayout(false);
		    this.tsMain.PerformLayout();
		    this.ResumeLayout(false);
		    this.PerformLayout();

		}



	}
}
