using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;

namespace SelraNia.Client.UI.CommonControls
{
	public partial class PermissionsDialog : BaseOkCancelDialog
	{
		private System.ComponentModel.IContainer components;

		private System.Windows.Forms.ToolStrip toolStrip1;
		private System.Windows.Forms.ToolStripButton cAddUser;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
		private System.Windows.Forms.ToolStripButton cRemove;
		private SelraNia.Common.ClientDataSets.CTemplateDataset cTemplateDataset1;
		private ABJanusGrid gridPrincipals;
		private Label lblCreatedBy;
		private Label lblPrincipal;
		private Label lblRight;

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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PermissionsDialog));
			Janus.Windows.GridEX.GridEXLayout gridPrincipals_DesignTimeLayout = new Janus.Windows.GridEX.GridEXLayout();
			this.toolStrip1 = new System.Windows.Forms.ToolStrip();
			this.cAddUser = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.cRemove = new System.Windows.Forms.ToolStripButton();
			this.cTemplateDataset1 = new SelraNia.Common.ClientDataSets.CTemplateDataset();
			this.gridPrincipals = new ABJanusGrid();
			this.lblCreatedBy = new Label();
			this.lblPrincipal = new Label();
			this.lblRight = new Label();
			this.mainPanel.SuspendLayout();
			this.toolStrip1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.cTemplateDataset1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gridPrincipals)).BeginInit();
			this.SuspendLayout();
			// 
			// mainPanel
			// 
			this.mainPanel.AccessibleDescription = null;
			this.mainPanel.AccessibleName = null;
			resources.ApplyResources(this.mainPanel, "mainPanel");
			this.mainPanel.BackgroundImage = null;
			this.mainPanel.Controls.Add(this.gridPrincipals);
			this.mainPanel.Controls.Add(this.toolStrip1);
			this.mainPanel.Controls.Add(this.lblCreatedBy);
			// 
			// ilGridImages
			// 
			resources.ApplyResources(this.ilGridImages, "ilGridImages");
			// 
			// toolStrip1
			// 
			this.toolStrip1.AccessibleDescription = null;
			this.toolStrip1.AccessibleName = null;
			resources.ApplyResources(this.toolStrip1, "toolStrip1");
			this.toolStrip1.BackgroundImage = null;
			this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.cAddUser,
            this.toolStripSeparator1,
            this.cRemove});
			this.toolStrip1.Name = "toolStrip1";
			// 
			// cAddUser
			// 
			this.cAddUser.AccessibleDescription = null;
			this.cAddUser.AccessibleName = null;
			resources.ApplyResources(this.cAddUser, "cAddUser");
			this.cAddUser.BackgroundImage = null;
			this.cAddUser.Name = "cAddUser";
			this.cAddUser.Click += new System.EventHandler(this.cAddUser_Click);
			this.cAddUser.Image = SelraNia.Client.Resources.Binaries.Resx.Images.Add;
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.AccessibleDescription = null;
			this.toolStripSeparator1.AccessibleName = null;
			resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			// 
			// cRemove
			// 
			this.cRemove.AccessibleDescription = null;
			this.cRemove.AccessibleName = null;
			resources.ApplyResources(this.cRemove, "cRemove");
			this.cRemove.BackgroundImage = null;
			this.cRemove.Name = "cRemove";
			this.cRemove.Click += new System.EventHandler(this.cRemove_Click);
			this.cRemove.Image = SelraNia.Client.Resources.Graphics.ImagesByContext.Outlook16x16Icons.Delete;
			// 
			// cTemplateDataset1
			// 
			this.cTemplateDataset1.DataSetName = "CTemplateDataset";
			this.cTemplateDataset1.SchemaSerializationMode = System.Data.SchemaSerializationMode.IncludeSchema;
			// 
			// gridPrincipals
			// 
			this.gridPrincipals.AccessibleDescription = null;
			this.gridPrincipals.AccessibleName = null;
			resources.ApplyResources(this.gridPrincipals, "gridPrincipals");
			this.gridPrincipals.BackgroundImage = null;
			this.gridPrincipals.ColumnAutoResize = true;
			this.gridPrincipals.ControlStyle.ButtonAppearance = Janus.Windows.GridEX.ButtonAppearance.Regular;
			this.gridPrincipals.DataMember = "TemplateRights";
			this.gridPrincipals.DataSource = this.cTemplateDataset1;
			resources.ApplyResources(gridPrincipals_DesignTimeLayout, "gridEXLayout2");
			this.gridPrincipals.DesignTimeLayout = gridPrincipals_DesignTimeLayout;
			this.gridPrincipals.EditorsControlStyle.ButtonAppearance = Janus.Windows.GridEX.ButtonAppearance.Regular;
			this.gridPrincipals.GroupByBoxVisible = false;
			this.gridPrincipals.HideSelection = Janus.Windows.GridEX.HideSelection.Highlight;
			this.gridPrincipals.Name = "gridPrincipals";
			this.gridPrincipals.VisualStyle = Janus.Windows.GridEX.VisualStyle.Office2003;
			this.gridPrincipals.RowCountChanged += new System.EventHandler(this.gridPrincipals_RowCountChanged);
			this.gridPrincipals.SelectionChanged += new System.EventHandler(this.selectionChanged);
			this.gridPrincipals.KeyDown += new System.Windows.Forms.KeyEventHandler(this.PermissionsDialog_KeyDown);
			// 
			// lblCreatedBy
			// 
			this.lblCreatedBy.AccessibleDescription = null;
			this.lblCreatedBy.AccessibleName = null;
			resources.ApplyResources(this.lblCreatedBy, "lblCreatedBy");
			this.lblCreatedBy.BackColor = global::System.Drawing.SystemColors.Control;
			this.lblCreatedBy.ForeColor = System.Drawing.Color.Black;
			this.lblCreatedBy.Name = "lblCreatedBy";
			// 
			// lblPrincipal
			// 
			this.lblPrincipal.AccessibleDescription = null;
			this.lblPrincipal.AccessibleName = null;
			resources.ApplyResources(this.lblPrincipal, "lblPrincipal");
			this.lblPrincipal.Name = "lblPrincipal";
			// 
			// lblRight
			// 
			this.lblRight.AccessibleDescription = null;
			this.lblRight.AccessibleName = null;
			resources.ApplyResources(this.lblRight, "lblRight");
			this.lblRight.Name = "lblRight";
			// 
			// PermissionsDialog
			// 
			this.AccessibleDescription = null;
			this.AccessibleName = null;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackgroundImage = null;
			this.Controls.Add(this.lblPrincipal);
			this.Controls.Add(this.lblRight);
			this.Icon = null;
			this.Name = "PermissionsDialog";
			this.ShowBottomPanel = true;
			this.ShowDelegateBar = true;
			this.Controls.SetChildIndex(this.lblRight, 0);
			this.Controls.SetChildIndex(this.lblPrincipal, 0);
			this.Controls.SetChildIndex(this.mainPanel, 0);
			this.mainPanel.ResumeLayout(false);
			this.mainPanel.PerformLayout();
			this.toolStrip1.ResumeLayout(false);
			this.toolStrip1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.cTemplateDataset1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gridPrincipals)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
