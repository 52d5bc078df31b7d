namespace SelraNia.Client.UI.Documents.UserControls
{
	partial class AttachmentsPanel
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AttachmentsPanel));
			Janus.Windows.GridEX.GridEXLayout gridEXLayout1 = new Janus.Windows.GridEX.GridEXLayout();
			this.abJanusGrid1 = new SelraNia.Client.UI.CommonControls.ABJanusGrid();
			this.toolStrip1 = new System.Windows.Forms.ToolStrip();
			this.dropDownButtonNew = new System.Windows.Forms.ToolStripDropDownButton();
			this.menuItemAttachmentEmbedded = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemAttachmentLink = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemAttachmentUrl = new System.Windows.Forms.ToolStripMenuItem();
			this.btnOpen = new System.Windows.Forms.ToolStripButton();
			this.btnSave = new System.Windows.Forms.ToolStripButton();
			this.btnEdit = new System.Windows.Forms.ToolStripButton();
			this.btnDelete = new System.Windows.Forms.ToolStripButton();
			this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
			this.cmiEdit = new System.Windows.Forms.ToolStripMenuItem();
			this.cmiSave = new System.Windows.Forms.ToolStripMenuItem();
			this.ContextMenuNewAttachmentEmbedded = new System.Windows.Forms.ToolStripMenuItem();
			this.ContextMenuNewAttachmentLink = new System.Windows.Forms.ToolStripMenuItem();
			this.ContextMenuNewAttachmentUrl = new System.Windows.Forms.ToolStripMenuItem();
			this.contextMenuItemEmbedded = new System.Windows.Forms.ToolStripMenuItem();
			this.contextMenuItemLink = new System.Windows.Forms.ToolStripMenuItem();
			this.contextMenuItemUrl = new System.Windows.Forms.ToolStripMenuItem();
			((System.ComponentModel.ISupportInitialize)(this.abJanusGrid1)).BeginInit();
			this.toolStrip1.SuspendLayout();
			this.SuspendLayout();
			// 
			// abJanusGrid1
			// 
			this.abJanusGrid1.AccessibleDescription = null;
			this.abJanusGrid1.AccessibleName = null;
			this.abJanusGrid1.AllowEdit = Janus.Windows.GridEX.InheritableBoolean.False;
			resources.ApplyResources(this.abJanusGrid1, "abJanusGrid1");
			this.abJanusGrid1.BackgroundImage = null;
			this.abJanusGrid1.BorderStyle = Janus.Windows.GridEX.BorderStyle.None;
			this.abJanusGrid1.ColumnAutoResize = true;
			this.abJanusGrid1.ContextMenuStrip = this.BaseContextMenuStrip;
			resources.ApplyResources(gridEXLayout1, "gridEXLayout1");
			this.abJanusGrid1.DesignTimeLayout = gridEXLayout1;
			this.abJanusGrid1.GroupByBoxVisible = false;
			this.abJanusGrid1.HideSelection = Janus.Windows.GridEX.HideSelection.Highlight;
			this.abJanusGrid1.Name = "abJanusGrid1";
			this.abJanusGrid1.VisualStyle = Janus.Windows.GridEX.VisualStyle.VS2005;
			this.abJanusGrid1.SelectionChanged += new System.EventHandler(this.abJanusGrid1_SelectionChanged);
			this.abJanusGrid1.DoubleClick += new System.EventHandler(this.abJanusGrid1_DoubleClick);
			// 
			// toolStrip1
			// 
			this.toolStrip1.AccessibleDescription = null;
			this.toolStrip1.AccessibleName = null;
			resources.ApplyResources(this.toolStrip1, "toolStrip1");
			this.toolStrip1.BackgroundImage = null;
			this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.dropDownButtonNew,
			this.btnOpen,
			this.btnSave,
			this.btnEdit,
			this.btnDelete});
			this.toolStrip1.Name = "toolStrip1";
			// 
			// dropDownButtonNew
			// 
			this.dropDownButtonNew.AccessibleDescription = null;
			this.dropDownButtonNew.AccessibleName = null;
			resources.ApplyResources(this.dropDownButtonNew, "dropDownButtonNew");
			this.dropDownButtonNew.BackgroundImage = null;
			this.dropDownButtonNew.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.menuItemAttachmentEmbedded,
			this.menuItemAttachmentLink,
			this.menuItemAttachmentUrl});
			this.dropDownButtonNew.Image = SelraNia.Client.Resources.Graphics.ImagesByContext.GridIcons16x16.ActivityType.AttachAdded;
			this.dropDownButtonNew.Name = "dropDownButtonNew";
			// 
			// menuItemAttachmentEmbedded
			// 
			this.menuItemAttachmentEmbedded.AccessibleDescription = null;
			this.menuItemAttachmentEmbedded.AccessibleName = null;
			resources.ApplyResources(this.menuItemAttachmentEmbedded, "menuItemAttachmentEmbedded");
			this.menuItemAttachmentEmbedded.BackgroundImage = null;
			this.menuItemAttachmentEmbedded.Image = SelraNia.Client.Resources.Graphics.ImagesByContext.GridIcons16x16.ActivityType.AttachAdded;
			this.menuItemAttachmentEmbedded.Name = "menuItemAttachmentEmbedded";
			this.menuItemAttachmentEmbedded.ShortcutKeyDisplayString = null;
			this.menuItemAttachmentEmbedded.Tag = "EMBEDDED";
			this.menuItemAttachmentEmbedded.Click += new System.EventHandler(this.newEmbedded);
			// 
			// menuItemAttachmentLink
			// 
			this.menuItemAttachmentLink.AccessibleDescription = null;
			this.menuItemAttachmentLink.AccessibleName = null;
			resources.ApplyResources(this.menuItemAttachmentLink, "menuItemAttachmentLink");
			this.menuItemAttachmentLink.BackgroundImage = null;
			this.menuItemAttachmentLink.Image = SelraNia.Client.Resources.Graphics.ImagesByContext.ToolbarIcons16x16.Link;
			this.menuItemAttachmentLink.Name = "menuItemAttachmentLink";
			this.menuItemAttachmentLink.ShortcutKeyDisplayString = null;
			this.menuItemAttachmentLink.Tag = "LINK";
			this.menuItemAttachmentLink.Click += new System.EventHandler(this.newLink);
			// 
			// menuItemAttachmentUrl
			// 
			this.menuItemAttachmentUrl.AccessibleDescription = null;
			this.menuItemAttachmentUrl.AccessibleName = null;
			resources.ApplyResources(this.menuItemAttachmentUrl, "menuItemAttachmentUrl");
			this.menuItemAttachmentUrl.BackgroundImage = null;
			this.menuItemAttachmentUrl.Image = ((System.Drawing.Image)(SelraNia.Client.Resources.Binaries.Resx.Images.Link16));
			this.menuItemAttachmentUrl.Name = "menuItemAttachmentUrl";
			this.menuItemAttachmentUrl.ShortcutKeyDisplayString = null;
			this.menuItemAttachmentUrl.Tag = "URL";
			this.menuItemAttachmentUrl.Click += new System.EventHandler(this.newUrl);
			// 
			// btnOpen
			// 
			this.btnOpen.AccessibleDescription = null;
			this.btnOpen.AccessibleName = null;
			resources.ApplyResources(this.btnOpen, "btnOpen");
			this.btnOpen.BackgroundImage = null;
			this.btnOpen.Image = ((System.Drawing.Image)(SelraNia.Client.Resources.Binaries.Resx.Images.Open));
			this.btnOpen.Name = "btnOpen";
			this.btnOpen.Click += new System.EventHandler(this.btnOpen_Click);
			// 
			// btnSave
			// 
			this.btnSave.AccessibleDescription = null;
			this.btnSave.AccessibleName = null;
			resources.ApplyResources(this.btnSave, "btnSave");
			this.btnSave.BackgroundImage = null;
			this.btnSave.Image = ((System.Drawing.Image)(SelraNia.Client.Resources.Binaries.Resx.Images.Save));
			this.btnSave.Name = "btnSave";
			this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
			// 
			// btnEdit
			// 
			this.btnEdit.AccessibleDescription = null;
			this.btnEdit.AccessibleName = null;
			resources.ApplyResources(this.btnEdit, "btnEdit");
			this.btnEdit.BackgroundImage = null;
			this.btnEdit.Image = ((System.Drawing.Image)(SelraNia.Client.Resources.Binaries.Resx.Images.DocumentEdit));
			this.btnEdit.Name = "btnEdit";
			this.btnEdit.Click += new System.EventHandler(this.btnEdit_Click);
			// 
			// btnDelete
			// 
			this.btnDelete.AccessibleDescription = null;
			this.btnDelete.AccessibleName = null;
			resources.ApplyResources(this.btnDelete, "btnDelete");
			this.btnDelete.BackgroundImage = null;
			this.btnDelete.Image = SelraNia.Client.Resources.Graphics.ImagesByContext.Outlook16x16Icons.Delete;
			this.btnDelete.Name = "btnDelete";
			this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
			// 
			// saveFileDialog1
			// 
			resources.ApplyResources(this.saveFileDialog1, "saveFileDialog1");
			// 
			// cmiEdit
			// 
			this.cmiEdit.AccessibleDescription = null;
			this.cmiEdit.AccessibleName = null;
			resources.ApplyResources(this.cmiEdit, "cmiEdit");
			this.cmiEdit.BackgroundImage = null;
			this.cmiEdit.Image = ((System.Drawing.Image)(SelraNia.Client.Resources.Binaries.Resx.Images.DocumentEdit));
			this.cmiEdit.Name = "cmiEdit";
			this.cmiEdit.ShortcutKeyDisplayString = null;
			this.cmiEdit.Click += new System.EventHandler(this.cmiEdit_Click);
			// 
			// cmiSave
			// 
			this.cmiSave.AccessibleDescription = null;
			this.cmiSave.AccessibleName = null;
			resources.ApplyResources(this.cmiSave, "cmiSave");
			this.cmiSave.BackgroundImage = null;
			this.cmiSave.Image = ((System.Drawing.Image)(SelraNia.Client.Resources.Binaries.Resx.Images.Save));
			this.cmiSave.Name = "cmiSave";
			this.cmiSave.ShortcutKeyDisplayString = null;
			this.cmiSave.Click += new System.EventHandler(this.btnSave_Click);
			// 
			// ContextMenuNewAttachmentEmbedded
			// 
			this.ContextMenuNewAttachmentEmbedded.AccessibleDescription = null;
			this.ContextMenuNewAttachmentEmbedded.AccessibleName = null;
			resources.ApplyResources(this.ContextMenuNewAttachmentEmbedded, "ContextMenuNewAttachmentEmbedded");
			this.ContextMenuNewAttachmentEmbedded.BackgroundImage = null;
			this.ContextMenuNewAttachmentEmbedded.Name = "ContextMenuNewAttachmentEmbedded";
			this.ContextMenuNewAttachmentEmbedded.ShortcutKeyDisplayString = null;
			this.ContextMenuNewAttachmentEmbedded.Click += new System.EventHandler(this.newEmbedded);
			// 
			// ContextMenuNewAttachmentLink
			// 
			this.ContextMenuNewAttachmentLink.AccessibleDescription = null;
			this.ContextMenuNewAttachmentLink.AccessibleName = null;
			resources.ApplyResources(this.ContextMenuNewAttachmentLink, "ContextMenuNewAttachmentLink");
			this.ContextMenuNewAttachmentLink.BackgroundImage = null;
			this.ContextMenuNewAttachmentLink.Name = "ContextMenuNewAttachmentLink";
			this.ContextMenuNewAttachmentLink.ShortcutKeyDisplayString = null;
			this.ContextMenuNewAttachmentLink.Click += new System.EventHandler(this.newLink);
			// 
			// ContextMenuNewAttachmentUrl
			// 
			this.ContextMenuNewAttachmentUrl.AccessibleDescription = null;
			this.ContextMenuNewAttachmentUrl.AccessibleName = null;
			resources.ApplyResources(this.ContextMenuNewAttachmentUrl, "ContextMenuNewAttachmentUrl");
			this.ContextMenuNewAttachmentUrl.BackgroundImage = null;
			this.ContextMenuNewAttachmentUrl.Name = "ContextMenuNewAttachmentUrl";
			this.ContextMenuNewAttachmentUrl.ShortcutKeyDisplayString = null;
			this.ContextMenuNewAttachmentUrl.Click += new System.EventHandler(this.newUrl);
			// 
			// contextMenuItemEmbedded
			// 
			this.contextMenuItemEmbedded.AccessibleDescription = null;
			this.contextMenuItemEmbedded.AccessibleName = null;
			resources.ApplyResources(this.contextMenuItemEmbedded, "contextMenuItemEmbedded");
			this.contextMenuItemEmbedded.BackgroundImage = null;
			this.contextMenuItemEmbedded.Name = "contextMenuItemEmbedded";
			this.contextMenuItemEmbedded.ShortcutKeyDisplayString = null;
			this.contextMenuItemEmbedded.Click += new System.EventHandler(this.newEmbedded);
			this.contextMenuItemEmbedded.Image = SelraNia.Client.Resources.Graphics.ImagesByContext.GridIcons16x16.ActivityType.AttachAdded;
			// 
			// contextMenuItemLink
			// 
			this.contextMenuItemLink.AccessibleDescription = null;
			this.contextMenuItemLink.AccessibleName = null;
			resources.ApplyResources(this.contextMenuItemLink, "contextMenuItemLink");
			this.contextMenuItemLink.BackgroundImage = null;
			this.contextMenuItemLink.Name = "contextMenuItemLink";
			this.contextMenuItemLink.ShortcutKeyDisplayString = null;
			this.contextMenuItemLink.Click += new System.EventHandler(this.newLink);
			this.contextMenuItemLink.Image = SelraNia.Client.Resources.Graphics.ImagesByContext.ToolbarIcons16x16.Link;
			// 
			// contextMenuItemUrl
			// 
			this.contextMenuItemUrl.AccessibleDescription = null;
			this.contextMenuItemUrl.AccessibleName = null;
			resources.ApplyResources(this.contextMenuItemUrl, "contextMenuItemUrl");
			this.contextMenuItemUrl.BackgroundImage = null;
			this.contextMenuItemUrl.Name = "contextMenuItemUrl";
			this.contextMenuItemUrl.ShortcutKeyDisplayString = null;
			this.contextMenuItemUrl.Click += new System.EventHandler(this.newUrl);
			this.contextMenuItemUrl.Image = ((System.Drawing.Image)(SelraNia.Client.Resources.Binaries.Resx.Images.Link16));
			// 
			// AttachmentsPanel
			// 
			this.AccessibleDescription = null;
			this.AccessibleName = null;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackgroundImage = null;
			this.Controls.Add(this.abJanusGrid1);
			this.Controls.Add(this.toolStrip1);
			this.Name = "AttachmentsPanel";
			((System.ComponentModel.ISupportInitialize)(this.abJanusGrid1)).EndInit();
			this.toolStrip1.ResumeLayout(false);
			this.toolStrip1.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

		private System.Windows.Forms.ToolStrip toolStrip1;
		private System.Windows.Forms.ToolStripButton btnOpen;
		private System.Windows.Forms.ToolStripButton btnSave;
		private System.Windows.Forms.ToolStripButton btnDelete;
		private System.Windows.Forms.ToolStripButton btnEdit;
		private System.Windows.Forms.SaveFileDialog saveFileDialog1;
		private SelraNia.Client.UI.CommonControls.ABJanusGrid abJanusGrid1;
		private System.Windows.Forms.ToolStripMenuItem cmiEdit;
		private System.Windows.Forms.ToolStripMenuItem cmiSave;
		private System.Windows.Forms.ToolStripDropDownButton dropDownButtonNew;
		private System.Windows.Forms.ToolStripMenuItem menuItemAttachmentEmbedded;
		private System.Windows.Forms.ToolStripMenuItem menuItemAttachmentLink;
		private System.Windows.Forms.ToolStripMenuItem menuItemAttachmentUrl;
		private System.Windows.Forms.ToolStripMenuItem ContextMenuNewAttachmentEmbedded;
		private System.Windows.Forms.ToolStripMenuItem ContextMenuNewAttachmentLink;
		private System.Windows.Forms.ToolStripMenuItem ContextMenuNewAttachmentUrl;
		private System.Windows.Forms.ToolStripMenuItem contextMenuItemEmbedded;
		private System.Windows.Forms.ToolStripMenuItem contextMenuItemLink;
		private System.Windows.Forms.ToolStripMenuItem contextMenuItemUrl;
	}
}
