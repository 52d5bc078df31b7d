/*
 * Adds a ribbon to the inherited attachment list, with one tab whose drop-down offers a file
 * command and a link command, each calling the inherited AddAttachments with an attachment type. A
 * host reads the Ribbon and AllowMergeRibbon properties through IRibbonContainer. DataBind and
 * ToOfflineMode both set the drop-down's Enabled state from CanAttach. For reduced mode,
 * SetReducedButton trims the drop-down, and SetReducedAttachmentList removes rows from the bound
 * data set before refreshing the list.
 */
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using SelraNia.Client.Common.View;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.Types;
using Janus.Windows.UI.Dock;

namespace SelraNia.Client.View.Controls
{
	/// <summary>
	/// Attachment list with its own ribbon, which the host may merge into its main ribbon when
	/// AllowMergeRibbon is true.
	/// </summary>
	public class RibbonAttachmentsView : AttachmentsView, IRibbonContainer
	{
		private System.ComponentModel.IContainer components;
		private Janus.Windows.Ribbon.Ribbon ribbon1;
		private Janus.Windows.Ribbon.RibbonTab ribbonTab1;
		private Janus.Windows.Ribbon.RibbonGroup grpProperties;
		private Janus.Windows.Ribbon.DropDownCommand dropDownAttach;
		private Janus.Windows.Ribbon.DropDownCommand cmdAttach;
		private Janus.Windows.Ribbon.DropDownCommand cmdLink;
		/// <summary>
		/// Starts true to match the DefaultValue(true) attribute on AllowMergeRibbon.
		/// </summary>
		private bool allowMergeRibbon = true;


		/// <summary>
		/// InitializeComponent creates the ribbon and wires the three Click handlers. It sets the
		/// ribbon's child index to 0 after listView1's, so the ribbon ends first in the Controls
		/// order.
		/// </summary>
		public RibbonAttachmentsView() : base()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}
		#region IShowRibbon Members
		/// <summary>
		/// Returns the ribbon1 field itself, so any change the host makes to this ribbon also
		/// changes the one this view shows.
		/// </summary>
		public Janus.Windows.Ribbon.Ribbon Ribbon
		{
			[DebuggerNonUserCode]
			get
			{
				return ribbon1;
			}
		}

		[System.ComponentModel.DefaultValue(true)]
		public bool AllowMergeRibbon
		{
			[DebuggerNonUserCode]
			get
			{
				return allowMergeRibbon;
			}

			[DebuggerNonUserCode]
			set
			{
				allowMergeRibbon= value;
			}
		}
		#endregion

		public override void DataBind(long userID, CDocDataSet data, CTemplateDataset template)
		{
			base.DataBind(userID, data, template);

			// Reevaluated on every bind and when going offline, since CanAttach depends on the
			// bound data and the mode.
			this.dropDownAttach.Enabled = this.CanAttach;
		}
		public override void UndoDataBind()
		{
			base.UndoDataBind();
		}

		public void SetReducedContextMenu()
		{
			base.SetReducedContextMenu();
		}

		/// <summary>
		/// Called when seting the attachment list view in reduced mode.
		/// </summary>
		public void SetReducedButton()
		{
			// Reduced mode leaves only the file command in the drop-down and removes the link
			// command.
			dropDownAttach.Commands.Clear();
			// Only InitializeComponent adds cmdLink to the drop-down, so once it is removed here
			// it does not come back while this control exists.
			dropDownAttach.Commands.AddRange(new Janus.Windows.Ribbon.CommandBase[] {
                                                                                        this.cmdAttach});
		}
		/// <summary>
		/// Called when seting the attachment list view in reduced mode.
		/// </summary>
		public void SetReducedAttachmentList()
		{
			// Rows are collected first and removed afterward, because removing from
			// Attachments.Rows while enumerating it would break the foreach.
			List<CDocDataSet.AttachmentsRow> attachmentsToDelete = new List<CDocDataSet.AttachmentsRow>();
			foreach (CDocDataSet.AttachmentsRow attachment in this.Data.Attachments.Rows)
			{
				// Only Pasted and File attachments are kept. Every other type, links included, is
				// removed from the bound data set itself, not just hidden.
				if ((AttachmentTypeEnum)attachment.AttachType != AttachmentTypeEnum.EMBEDDED &&
						(AttachmentTypeEnum)attachment.AttachType != AttachmentTypeEnum.EMBEDDED)
				{
					attachmentsToDelete.Add(attachment);
				}
			}
			// Taking index 0 each pass removes the rows in the order the scan found them.
			while (attachmentsToDelete.Count > 0)
			{
				Data.Attachments.RemoveAttachmentsRow(attachmentsToDelete[0]);
				attachmentsToDelete.RemoveAt(0);
			}
			// Called once, after all removals, so the list is rebuilt from the pruned data set
			// only one time.
			RefreshData();
		}


		/// <summary>
		/// Clicking the drop-down's main part attaches a file, the same as cmdAttach.
		/// </summary>
		private void dropDownAttach_Click(object sender, Janus.Windows.Ribbon.CommandEventArgs e)
		{
			AddAttachments(AttachmentTypeEnum.EMBEDDED);
		}

		private void cmdLink_Click(object sender, Janus.Windows.Ribbon.CommandEventArgs e)
		{
			// This is the only handler that passes LINK. The other two both attach with EMBEDDED.
			this.AddAttachments(AttachmentTypeEnum.LINK);
		}

		private void cmdAttach_Click(object sender, Janus.Windows.Ribbon.CommandEventArgs e)
		{
			this.AddAttachments(AttachmentTypeEnum.EMBEDDED);
		}

		#region Offline
		public override void ToOfflineMode()
		{
			base.ToOfflineMode();
			// Same Enabled rule as in DataBind, applied again after the base class switches to
			// offline mode.
			this.dropDownAttach.Enabled = this.CanAttach;
		}
		#endregion

		#region Component Designer generated code
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RibbonAttachmentsView));
			this.ribbon1 = new Janus.Windows.Ribbon.Ribbon();
			this.ribbonTab1 = new Janus.Windows.Ribbon.RibbonTab();
			this.grpProperties = new Janus.Windows.Ribbon.RibbonGroup();
			this.dropDownAttach = new Janus.Windows.Ribbon.DropDownCommand();
			this.cmdAttach = new Janus.Windows.Ribbon.DropDownCommand();
			this.cmdLink = new Janus.Windows.Ribbon.DropDownCommand();
			((System.ComponentModel.ISupportInitialize)(this.ribbon1)).BeginInit();
			this.SuspendLayout();
			// 
			// listView1
			// 
			this.listView1.AccessibleDescription = null;
			this.listView1.AccessibleName = null;
			resources.ApplyResources(this.listView1, "listView1");
			this.listView1.BackgroundImage = null;
			// 
			// ribbon1
			// 
			this.ribbon1.AccessibleDescription = null;
			this.ribbon1.AccessibleName = null;
			resources.ApplyResources(this.ribbon1, "ribbon1");
			this.ribbon1.BackgroundImage = null;
			// 
			// 
			// 
			this.ribbon1.ControlBoxMenu.SuperTipSettings.FooterText = resources.GetString("ribbon1.ControlBoxMenu.SuperTipSettings.FooterText");
			this.ribbon1.ControlBoxMenu.SuperTipSettings.HeaderText = resources.GetString("ribbon1.ControlBoxMenu.SuperTipSettings.HeaderText");
			this.ribbon1.ControlBoxMenu.SuperTipSettings.ImageListProvider = this.ribbon1.ControlBoxMenu;
			this.ribbon1.ControlBoxMenu.SuperTipSettings.Text = resources.GetString("ribbon1.ControlBoxMenu.SuperTipSettings.Text");
			this.ribbon1.ImageList = null;
			this.ribbon1.LayoutStream = null;
			this.ribbon1.Name = "ribbon1";
			this.ribbon1.ShowCaptionBar = false;
			this.ribbon1.ShowControlBoxButton = false;
			this.ribbon1.SuperTipComponent.AutoPopDelay = 2000;
			this.ribbon1.SuperTipComponent.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(177)));
			this.ribbon1.SuperTipComponent.ImageList = null;
			this.ribbon1.Tabs.AddRange(new Janus.Windows.Ribbon.RibbonTab[] {
            this.ribbonTab1});
			// 
			// ribbonTab1
			// 
			this.ribbonTab1.Groups.AddRange(new Janus.Windows.Ribbon.RibbonGroup[] {
            this.grpProperties});
			this.ribbonTab1.Icon = null;
			this.ribbonTab1.Image = null;
			resources.ApplyResources(this.ribbonTab1, "ribbonTab1");
			this.ribbonTab1.ImageKey = null;
			this.ribbonTab1.Key = "ribbonTab1";
			this.ribbonTab1.Name = "ribbonTab1";
			// 
			// grpProperties
			// 
			this.grpProperties.AllowAutoSizeItems = false;
			this.grpProperties.Commands.AddRange(new Janus.Windows.Ribbon.CommandBase[] {
            this.dropDownAttach});
			// 
			// 
			// 
			this.grpProperties.DialogButtonSuperTipSettings.FooterText = resources.GetString("grpProperties.DialogButtonSuperTipSettings.FooterText");
			this.grpProperties.DialogButtonSuperTipSettings.HeaderText = resources.GetString("grpProperties.DialogButtonSuperTipSettings.HeaderText");
			this.grpProperties.DialogButtonSuperTipSettings.ImageListProvider = this.grpProperties;
			this.grpProperties.DialogButtonSuperTipSettings.Text = resources.GetString("grpProperties.DialogButtonSuperTipSettings.Text");
			this.grpProperties.Icon = null;
			this.grpProperties.Image = null;
			resources.ApplyResources(this.grpProperties, "grpProperties");
			this.grpProperties.ImageKey = null;
			this.grpProperties.Key = "grpProperties";
			this.grpProperties.Name = "grpProperties";
			// 
			// 
			// 
			this.grpProperties.SuperTipSettings.FooterText = resources.GetString("grpProperties.SuperTipSettings.FooterText");
			this.grpProperties.SuperTipSettings.HeaderText = resources.GetString("grpProperties.SuperTipSettings.HeaderText");
			this.grpProperties.SuperTipSettings.ImageListProvider = this.grpProperties;
			this.grpProperties.SuperTipSettings.Text = resources.GetString("grpProperties.SuperTipSettings.Text");
			// 
			// dropDownAttach
			// 
			this.dropDownAttach.Commands.AddRange(new Janus.Windows.Ribbon.CommandBase[] {
            this.cmdAttach,
            this.cmdLink});
			resources.ApplyResources(this.dropDownAttach, "dropDownAttach");
			this.dropDownAttach.DropDownStyle = Janus.Windows.Ribbon.DropDownButtonStyle.DropDown;
			this.dropDownAttach.Icon = null;
			this.dropDownAttach.ImageKey = null;
			this.dropDownAttach.Key = "dropDownAttach";
			this.dropDownAttach.LargeIcon = null;
			this.dropDownAttach.LargeImage = null;
			this.dropDownAttach.LargeImageKey = null;
			this.dropDownAttach.Name = "dropDownAttach";
			// 
			// 
			// 
			this.dropDownAttach.SuperTipSettings.FooterText = resources.GetString("dropDownAttach.SuperTipSettings.FooterText");
			this.dropDownAttach.SuperTipSettings.HeaderText = resources.GetString("dropDownAttach.SuperTipSettings.HeaderText");
			this.dropDownAttach.SuperTipSettings.ImageListProvider = this.dropDownAttach;
			this.dropDownAttach.SuperTipSettings.Text = resources.GetString("dropDownAttach.SuperTipSettings.Text");
			this.dropDownAttach.Click += new Janus.Windows.Ribbon.CommandEventHandler(this.dropDownAttach_Click);
			// 
			// cmdAttach
			// 
			resources.ApplyResources(this.cmdAttach, "cmdAttach");
			this.cmdAttach.Icon = null;
			this.cmdAttach.ImageKey = null;
			this.cmdAttach.Key = "cmdAttach";
			this.cmdAttach.LargeIcon = null;
			this.cmdAttach.LargeImage = null;
			this.cmdAttach.LargeImageKey = null;
			this.cmdAttach.Name = "cmdAttach";
			// 
			// 
			// 
			this.cmdAttach.SuperTipSettings.FooterText = resources.GetString("cmdAttach.SuperTipSettings.FooterText");
			this.cmdAttach.SuperTipSettings.HeaderText = resources.GetString("cmdAttach.SuperTipSettings.HeaderText");
			this.cmdAttach.SuperTipSettings.ImageListProvider = this.cmdAttach;
			this.cmdAttach.SuperTipSettings.Text = resources.GetString("cmdAttach.SuperTipSettings.Text");
			this.cmdAttach.Click += new Janus.Windows.Ribbon.CommandEventHandler(this.cmdAttach_Click);
			// 
			// cmdLink
			// 
			resources.ApplyResources(this.cmdLink, "cmdLink");
			this.cmdLink.Icon = null;
			this.cmdLink.ImageKey = null;
			this.cmdLink.Key = "cmdLink";
			this.cmdLink.LargeIcon = null;
			this.cmdLink.LargeImage = null;
			this.cmdLink.LargeImageKey = null;
			this.cmdLink.Name = "cmdLink";
			// 
			// 
			// 
			this.cmdLink.SuperTipSettings.FooterText = resources.GetString("cmdLink.SuperTipSettings.FooterText");
			this.cmdLink.SuperTipSettings.HeaderText = resources.GetString("cmdLink.SuperTipSettings.HeaderText");
			this.cmdLink.SuperTipSettings.ImageListProvider = this.cmdLink;
			this.cmdLink.SuperTipSettings.Text = resources.GetString("cmdLink.SuperTipSettings.Text");
			this.cmdLink.Click += new Janus.Windows.Ribbon.CommandEventHandler(this.cmdLink_Click);
			// 
			// RibbonAttachmentsView
			// 
			this.AccessibleDescription = null;
			this.AccessibleName = null;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.Transparent;
			this.BackgroundImage = null;
			this.Controls.Add(this.ribbon1);
			this.Font = null;
			this.Name = "RibbonAttachmentsView";
			this.Controls.SetChildIndex(this.listView1, 0);
			this.Controls.SetChildIndex(this.ribbon1, 0);
			((System.ComponentModel.ISupportInitialize)(this.ribbon1)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
	}
}
