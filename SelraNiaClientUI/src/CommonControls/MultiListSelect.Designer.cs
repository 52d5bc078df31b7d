using System;
using System.Windows.Forms;

namespace SelraNia.Client.UI.CommonControls
{
	public partial class MultiListSelect : BaseOkCancelDialog
	{
		private static string COL_KEY = "key";
		private static string COL_VALUE = "value";

		private System.ComponentModel.IContainer components = null;

		private Button btnUp;
		private Button btnDown;
		private Janus.Windows.EditControls.UIGroupBox gepSelected;
		private ListBox lstSelected;
		private Janus.Windows.EditControls.UIGroupBox grpAvailable;
		private ListBox lstAvailable;
		private Button btnRemove;
		private Button btnAdd;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(
				typeof(MultiListSelect));
			this.btnUp = new System.Windows.Forms.Button();
			this.btnDown = new System.Windows.Forms.Button();
			this.gepSelected = new Janus.Windows.EditControls.UIGroupBox();
			this.lstSelected = new System.Windows.Forms.ListBox();
			this.grpAvailable = new Janus.Windows.EditControls.UIGroupBox();
			this.lstAvailable = new System.Windows.Forms.ListBox();
			this.btnRemove = new System.Windows.Forms.Button();
			this.btnAdd = new System.Windows.Forms.Button();
			this.mainPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.gepSelected)).BeginInit();
			this.gepSelected.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.grpAvailable)).BeginInit();
			this.grpAvailable.SuspendLayout();
			this.SuspendLayout();
			// 
			// mainPanel
			// 
			this.mainPanel.Controls.Add(this.btnUp);
			this.mainPanel.Controls.Add(this.grpAvailable);
			this.mainPanel.Controls.Add(this.btnDown);
			this.mainPanel.Controls.Add(this.btnAdd);
			this.mainPanel.Controls.Add(this.gepSelected);
			this.mainPanel.Controls.Add(this.btnRemove);
			resources.ApplyResources(this.mainPanel, "mainPanel");
			// 
			// btnUp
			// 
			this.btnUp.Image = SelraNia.Client.Resources.Binaries.Resx.Images.ArrowUp;
			resources.ApplyResources(this.btnUp, "btnUp");
			this.btnUp.Name = "btnUp";
			this.btnUp.UseVisualStyleBackColor = true;
			this.btnUp.Click += new System.EventHandler(this.btnUp_Click);
			// 
			// btnDown
			// 
			this.btnDown.Image = SelraNia.Client.Resources.Binaries.Resx.Images.ArrowDown;
			resources.ApplyResources(this.btnDown, "btnDown");
			this.btnDown.Name = "btnDown";
			this.btnDown.UseVisualStyleBackColor = true;
			this.btnDown.Click += new System.EventHandler(this.btnDown_Click);
			// 
			// gepSelected
			// 
			this.gepSelected.BackColor = global::System.Drawing.Color.Transparent;
			this.gepSelected.Controls.Add(this.lstSelected);
			resources.ApplyResources(this.gepSelected, "gepSelected");
			this.gepSelected.Name = "gepSelected";
			// 
			// lstSelected
			// 
			this.lstSelected.FormattingEnabled = true;
			resources.ApplyResources(this.lstSelected, "lstSelected");
			this.lstSelected.Name = "lstSelected";
			this.lstSelected.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.lstSelected_MouseDoubleClick);
			this.lstSelected.Click += new System.EventHandler(this.lstSelected_Click);
			this.lstSelected.SelectedIndexChanged += new System.EventHandler(this.lstSelected_SelectedIndexChanged);
			// 
			// grpAvailable
			// 
			this.grpAvailable.BackColor = global::System.Drawing.Color.Transparent;
			this.grpAvailable.Controls.Add(this.lstAvailable);
			resources.ApplyResources(this.grpAvailable, "grpAvailable");
			this.grpAvailable.Name = "grpAvailable";
			// 
			// lstAvailable
			// 
			this.lstAvailable.HorizontalScrollbar = true;
			this.lstAvailable.FormattingEnabled = true;
			resources.ApplyResources(this.lstAvailable, "lstAvailable");
			this.lstAvailable.Name = "lstAvailable";
			this.lstAvailable.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.lstAvailable_MouseDoubleClick);
			this.lstAvailable.Click += new System.EventHandler(this.lstAvailable_Click);
			this.lstAvailable.SelectedIndexChanged += new System.EventHandler(this.lstAvailable_SelectedIndexChanged);
			// 
			// btnRemove
			// 
			this.btnRemove.Image = SelraNia.Client.Resources.Binaries.Resx.Images.ArrowLeft;
			resources.ApplyResources(this.btnRemove, "btnRemove");
			this.btnRemove.Name = "btnRemove";
			this.btnRemove.UseVisualStyleBackColor = true;
			this.btnRemove.Click += new System.EventHandler(this.btnRemove_Click);
			// 
			// btnAdd
			// 
			this.btnAdd.Image = SelraNia.Client.Resources.Binaries.Resx.Images.ArrowRight;
			resources.ApplyResources(this.btnAdd, "btnAdd");
			this.btnAdd.Name = "btnAdd";
			this.btnAdd.UseVisualStyleBackColor = true;
			this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
			// 
			// MultiListSelect
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ShowBottomPanel = true;
			this.ShowDelegateBar = true;
			this.Name = "MultiListSelect";
			this.mainPanel.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.gepSelected)).EndInit();
			this.gepSelected.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.grpAvailable)).EndInit();
			this.grpAvailable.ResumeLayout(false);
			this.ResumeLayout(false);
		}
	}
}
