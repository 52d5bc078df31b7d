/*
 * Shows a template's attachments as an icon list and exposes the base view's attach, link, open,
 * save, remove and display-text operations through a context menu, keys, double-click and a
 * drag-drop menu. SetListItems rebuilds the list from Type.TemplateAttachments: it skips deleted
 * rows, sorts by AttachID, filters by context and fills a parallel image list so that item k uses
 * image k. The permission setters copy each base flag onto its menu commands. Dropped files wait
 * in droppedFiles until the user picks Attach or Link, and are then handed to OnAttach.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using SelraNia.Client.Resources;
using SelraNia.Client.UI.Templates.Attachments.Helpers;
using Janus.Windows.GridEX;
using SelraNia.Common.Types;
using static SelraNia.Common.ClientDataSets.CTemplateDataset;
using Janus.Windows.Ribbon;
using SelraNia.Common;
using SelraNia.Common.ClientDataSets;

namespace SelraNia.Client.UI.Templates.Attachments
{
	public class AttachmentsView : BaseAttachmentsView
	{
		protected bool draggedWithRightMouseButton = false;
		/// <summary>
		/// Files waiting for the drag-drop menu choice; HandleDragDropClick reads this field and
		/// clears it.
		/// </summary>
		protected string [] droppedFiles;
		private IContainer components;
		protected RibbonContextMenu contextMenu;
		protected DropDownCommand menuAttach;
		protected DropDownCommand menuLink;
		protected DropDownCommand menuDelete;
		protected DropDownCommand menuOpen;
		protected DropDownCommand menuSave;
		protected ColumnHeader colIcon;
		protected ColumnHeader colName;
		protected ImageList listImages;
		protected ListView itemList;
		protected RibbonContextMenu dragDropContextMenu;
		protected DropDownCommand dragDropAttach;
		protected DropDownCommand dragDropLink;
		private DropDownCommand menuDisplayText;

		/// <summary>
		/// Icon size applied to listImages and to icon extraction on each SetListItems call; the
		/// default is 16x16.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Size listImageSize = new System.Drawing.Size(16, 16);

		public AttachmentsView()
		{
			InitializeComponent();
		}

		/// <summary>
		/// The setter only stores the size, so a new value shows up at the next SetListItems call,
		/// such as through RefreshData.
		/// </summary>
		public new Size ListImageSize
		{
			[DebuggerNonUserCode]
			get { return listImageSize; }
			[DebuggerNonUserCode]
			set { listImageSize = value; }
		}

		#region BaseAttachmentsView Members

		/// <summary>
		/// Gets or sets whether this process can add attachments of any type.
		/// </summary>
		[Browsable(false)]
		public override bool CanAttach
		{
			get { return base.CanAttach; }
			set
			{
				base.CanAttach = value;
				// Attaching a file and adding a link share this one permission.
				menuAttach.Enabled = menuLink.Enabled = value;
			}
		}

		/// <summary>
		/// Gets or sets whether this process can open attachments.
		/// </summary>
		[Browsable(false)]
		public override bool CanOpen
		{
			get { return base.CanOpen; }
			set
			{
				base.CanOpen = value;
				menuOpen.Enabled = value;
			}
		}

		/// <summary>
		/// Gets or sets whether this process can remove attachments.
		/// </summary>
		[Browsable(false)]
		public override bool CanRemove
		{
			get { return base.CanRemove; }
			set
			{
				base.CanRemove = value;
				menuDelete.Enabled = value;
			}
		}

		/// <summary>
		/// Gets or sets whether this process can save attachments to disk.
		/// </summary>
		[Browsable(false)]
		public override bool CanSave
		{
			get { return base.CanSave; }
			set
			{
				base.CanSave = value;
				menuSave.Enabled = value;
			}
		}

		/// <summary>
		/// Gets or sets whether this process can add display text for attachments.
		/// </summary>
		[Browsable(false)]
		public override bool CanAddDisplayText
		{
			get { return base.CanAddDisplayText; }
			set
			{
				base.CanAddDisplayText = value;
				menuDisplayText.Enabled = value;
			}
		}

		/// <summary>
		/// Gets the number of attachments defined in this view form.
		/// </summary>
		[Browsable(false)]
		public int AttachmentsCount
		{
			// Counts the displayed items, which after context filtering and skipping deleted rows
			// can be fewer than the dataset rows.
			get { return itemList.Items.Count; }
		}

		/// <summary>
		/// Subscriptions go straight to the list view's SelectedIndexChanged, so handlers receive
		/// itemList as the sender, not this view.
		/// </summary>
		public override event EventHandler SelectionChanged
		{
			add { itemList.SelectedIndexChanged += value; }
			remove { itemList.SelectedIndexChanged -= value; }
		}

		/// <summary>
		/// Builds a new list on each read, and returns an empty list when nothing is selected.
		/// </summary>
		public override List<TemplateAttachmentsRow> SelectedAttachments
		{
            get {
                List<TemplateAttachmentsRow> list = new List<TemplateAttachmentsRow>();
                foreach (AttachmentListViewItem i in itemList.SelectedItems)
                    list.Add(i.AttachmentRow);
                return list;
            }
		}

		/// <summary>
		/// Rebuilds the items first so that EnableCommands sees the current list.
		/// </summary>
		public override void RefreshData()
		{
			SetListItems ();
			EnableCommands ();
		}

		#endregion // BaseAttachmentsView Members

		#region Event handlers

		private void Command_Attach(object sender, CommandEventArgs e)
		{
			AddAttachmentPrompt();
		}

		private void Command_Link(object sender, CommandEventArgs e)
		{
			AddLinkPrompt();
		}

		private void Command_DescriptionText(object sender, Janus.Windows.Ribbon.CommandEventArgs e)
		{
			OnAddDisplayText();
		}

		private void Command_Save(object sender, CommandEventArgs e)
		{
			SaveAttachments ();
		}

		private void Command_Remove(object sender, CommandEventArgs e)
		{
			OnRemove();
		}

		private void Command_Open(object sender, CommandEventArgs e)
		{
			OnOpen();
		}

		private void Command_MouseDoubleClick(object sender, MouseEventArgs e)
		{
            OnOpen();
		}

		private void listView1_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			OnSelectionChanged ();
		}

		private void listView1_KeyUp(object sender, KeyEventArgs e)
		{
			HandleKeyUp (e);
		}

		private void dragDropAttach_Click(object sender, CommandEventArgs e)
		{
			HandleDragDropClick (mainAttachmentType);
		}

		private void dragDropLink_Click(object sender, CommandEventArgs e)
		{
			HandleDragDropClick(linkAttachmentType);
		}
		#endregion // Event handlers

		#region Protected methods

		protected virtual void SetListItems()
		{
			// Both collections are cleared together so that image indexes restart at 0 and stay
			// aligned with item positions through count.
			itemList.Items.Clear ();
			listImages.Images.Clear ();
			int count = 0;
			listImages.ImageSize = ListImageSize;

			var attachments = new List<TemplateAttachmentsRow>();
			// With no bound Type the list stays empty, but the count event still fires.
			if (Type != null)
			{
			    foreach (TemplateAttachmentsRow row in Type.TemplateAttachments)
			    {
			        // A deleted DataRow throws when its current values are read, so it must be
			        // excluded before sorting or display.
			        if (row.RowState == DataRowState.Deleted)
			            continue;	// Don't add deleted rows

			        attachments.Add(row);
			    }

			    // Sorting
			    attachments.Sort(AttachmentsRowComparer.Comparer);

			    foreach (TemplateAttachmentsRow row in attachments)
			    {
			        var type = (AttachmentTypeEnum) row.AttachType;
			        // The context comes from the attachment type and is checked with
			        // MatchContextFilter; a null DisplayText column is passed on as null.
			        var context = AttachmentInfo.GetContext(type);

			        // Filter by context
			        if (!MatchContextFilter(context, row.IsDisplayTextNull() ? null : row.IsDisplayTextNull() ? null : row.DisplayText))
			            continue;

			        var item = new AttachmentListViewItem(row);
			        var implementation = AttachmentInfo.GetImplementation(type);
			        Icon icon = null;

			        // Link-type implementations get the generic URL icon. Other types get an icon
			        // from the name's association, with the final flag true only for File
			        // implementations.
			        if (implementation == AttachmentImplementationEnum.InternetLink)
			        {
			            icon = ImageAssociation.GetUrlIcon();
			        }
			        else
			        {
			            icon = ImageAssociation.ExtractAssociatedIcon(item.AttachmentRow.Name, listImageSize,
			                                                          implementation == AttachmentImplementationEnum.File);
			        }

			        listImages.Images.Add(icon);
			        // The image just added sits at index count, so the first item gets image 0,
			        // the second image 1, and so on.
			        item.ImageIndex = count++;
			        itemList.Items.Add(item);
			    }  
			}
			// Fires after every rebuild, even when the number of items did not change.
			OnAttachmentsCountChanged();
		}

		/// <summary>
		/// Bit-mask test: keyState 9 with key 8 gives 8 == 8, which is true; with key 4 it gives 0,
		/// which is false.
		/// </summary>
		protected virtual bool IsKeyPressed(int keyState, int key)
		{
			return (keyState & key) == key;
		}

		protected virtual void SelectAll()
		{
            foreach (var item in itemList.Items)
			    ((ListViewItem)item).Selected = true;
		}

		/// <summary>
		/// Delete and Enter act only when CanRemove or CanOpen allows it. Ctrl+A selects every
		/// item, Insert prompts for an attachment and Ctrl+Insert prompts for a link.
		/// </summary>
		protected virtual void HandleKeyUp(KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Delete)
			{
				if (CanRemove)
					OnRemove();
			}
			else if (e.KeyCode == Keys.Enter)
			{
				if (CanOpen)
					OnOpen();
			}
			else
			{
                if (e.KeyCode == Keys.A && e.Control)
                    SelectAll();
                else if (e.KeyCode == Keys.Insert)
                {
                    if (e.Control)
                        AddLinkPrompt();
                    else
                        AddAttachmentPrompt();
                }
			}
		}

		protected virtual void HandleDragDropClick(AttachmentTypeEnum type)
		{
			// The field is cleared before OnAttach runs, so the same drop cannot be attached a
			// second time by a later menu click.
			var files = droppedFiles;
			droppedFiles = null;
			OnAttach (type, files, null);
		}

		#endregion // Protected methods

		#region Methods
		public override void DataBind(long userID, CTemplateDataset type)
		{
			base.DataBind (userID, type);
		}

		public override void UndoDataBind()
		{
			base.UndoDataBind ();
		}
		#endregion // Methods

		#region Events
		public event EventHandler AttachmentsCountChanged;

		protected virtual void OnAttachmentsCountChanged()
		{
			// Raised with EventArgs.Empty; nothing happens when there are no subscribers.
			if (AttachmentsCountChanged != null)
				AttachmentsCountChanged(this, EventArgs.Empty);
		}	
		#endregion

		private void listView1_MouseUp(object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Right)
			{
				// Only a right-button release opens the context menu, after the owning form is
				// focused.
				FindForm().Focus();
				contextMenu.Show();
			}
		}

		protected override void Dispose(bool disposing)
		{
			// components owns both context menus and the image list, because they were created
			// with it as their container.
			if (disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary>
		/// menuDisplayText, menuDelete, menuOpen and menuSave start disabled, and menuAttach and
		/// menuLink start enabled, until the permission setters run.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AttachmentsView));
			this.contextMenu = new Janus.Windows.Ribbon.RibbonContextMenu(this.components);
			this.menuAttach = new Janus.Windows.Ribbon.DropDownCommand();
			this.menuLink = new Janus.Windows.Ribbon.DropDownCommand();
			this.menuDisplayText = new Janus.Windows.Ribbon.DropDownCommand();
			this.menuDelete = new Janus.Windows.Ribbon.DropDownCommand();
			this.menuOpen = new Janus.Windows.Ribbon.DropDownCommand();
			this.menuSave = new Janus.Windows.Ribbon.DropDownCommand();
			this.itemList = new System.Windows.Forms.ListView();
			this.colIcon = new System.Windows.Forms.ColumnHeader();
			this.colName = new System.Windows.Forms.ColumnHeader();
			this.listImages = new System.Windows.Forms.ImageList(this.components);
			this.dragDropContextMenu = new Janus.Windows.Ribbon.RibbonContextMenu(this.components);
			this.dragDropAttach = new Janus.Windows.Ribbon.DropDownCommand();
			this.dragDropLink = new Janus.Windows.Ribbon.DropDownCommand();
			this.SuspendLayout();
			// 
			// contextMenu
			// 
			this.contextMenu.Commands.AddRange(new Janus.Windows.Ribbon.CommandBase[] {
				this.menuAttach,
				this.menuLink,
				this.menuDisplayText,
				this.menuDelete,
				this.menuOpen,
				this.menuSave});
			this.contextMenu.ImageList = null;
			this.contextMenu.LargeImageList = null;
			this.contextMenu.Name = "contextMenu";
			resources.ApplyResources(this.contextMenu, "contextMenu");
			// 
			// menuAttach
			// 
			resources.ApplyResources(this.menuAttach, "menuAttach");
			this.menuAttach.Icon = null;
			this.menuAttach.Key = "menuAttach";
			this.menuAttach.LargeIcon = null;
			this.menuAttach.LargeImage = null;
			this.menuAttach.LargeImageKey = null;
			this.menuAttach.Name = "menuAttach";
			this.menuAttach.SuperTipSettings.FooterText = resources.GetString("menuAttach.SuperTipSettings.FooterText");
			this.menuAttach.SuperTipSettings.HeaderText = resources.GetString("menuAttach.SuperTipSettings.HeaderText");
			this.menuAttach.SuperTipSettings.ImageListProvider = this.menuAttach;
			this.menuAttach.SuperTipSettings.Text = resources.GetString("menuAttach.SuperTipSettings.Text");
			this.menuAttach.Click += new Janus.Windows.Ribbon.CommandEventHandler(this.Command_Attach);
			// 
			// menuLink
			// 
			resources.ApplyResources(this.menuLink, "menuLink");
			this.menuLink.Icon = null;
			this.menuLink.Key = "menuLink";
			this.menuLink.LargeIcon = null;
			this.menuLink.LargeImage = null;
			this.menuLink.LargeImageKey = null;
			this.menuLink.Name = "menuLink";
			this.menuLink.SuperTipSettings.FooterText = resources.GetString("menuLink.SuperTipSettings.FooterText");
			this.menuLink.SuperTipSettings.HeaderText = resources.GetString("menuLink.SuperTipSettings.HeaderText");
			this.menuLink.SuperTipSettings.ImageListProvider = this.menuLink;
			this.menuLink.SuperTipSettings.Text = resources.GetString("menuLink.SuperTipSettings.Text");
			this.menuLink.Click += new Janus.Windows.Ribbon.CommandEventHandler(this.Command_Link);
			// 
			// menuDisplayText
			// 
			resources.ApplyResources(this.menuDisplayText, "menuDisplayText");
			this.menuDisplayText.Enabled = false;
			this.menuDisplayText.Icon = null;
			this.menuDisplayText.ImageKey = null;
			this.menuDisplayText.Key = "dropDownCommand1";
			this.menuDisplayText.LargeIcon = null;
			this.menuDisplayText.LargeImage = null;
			this.menuDisplayText.LargeImageKey = null;
			this.menuDisplayText.Name = "menuDisplayText";
			this.menuDisplayText.SuperTipSettings.FooterText = resources.GetString("menuDisplayText.SuperTipSettings.FooterText");
			this.menuDisplayText.SuperTipSettings.HeaderText = resources.GetString("menuDisplayText.SuperTipSettings.HeaderText");
			this.menuDisplayText.SuperTipSettings.ImageListProvider = this.menuDisplayText;
			this.menuDisplayText.SuperTipSettings.Text = resources.GetString("menuDisplayText.SuperTipSettings.Text");
			this.menuDisplayText.Click += new Janus.Windows.Ribbon.CommandEventHandler(this.Command_DescriptionText);
			// 
			// menuDelete
			// 
			resources.ApplyResources(this.menuDelete, "menuDelete");
			this.menuDelete.Enabled = false;
			this.menuDelete.Icon = null;
			this.menuDelete.Key = "menuDelete";
			this.menuDelete.LargeIcon = null;
			this.menuDelete.LargeImage = null;
			this.menuDelete.LargeImageKey = null;
			this.menuDelete.Name = "menuDelete";
			this.menuDelete.SuperTipSettings.FooterText = resources.GetString("menuDelete.SuperTipSettings.FooterText");
			this.menuDelete.SuperTipSettings.HeaderText = resources.GetString("menuDelete.SuperTipSettings.HeaderText");
			this.menuDelete.SuperTipSettings.ImageListProvider = this.menuDelete;
			this.menuDelete.SuperTipSettings.Text = resources.GetString("menuDelete.SuperTipSettings.Text");
			this.menuDelete.Click += new Janus.Windows.Ribbon.CommandEventHandler(this.Command_Remove);
			// 
			// menuOpen
			// 
			resources.ApplyResources(this.menuOpen, "menuOpen");
			this.menuOpen.Enabled = false;
			this.menuOpen.Icon = null;
			this.menuOpen.Key = "menuOpen";
			this.menuOpen.LargeIcon = null;
			this.menuOpen.LargeImage = null;
			this.menuOpen.LargeImageKey = null;
			this.menuOpen.Name = "menuOpen";
			this.menuOpen.SuperTipSettings.FooterText = resources.GetString("menuOpen.SuperTipSettings.FooterText");
			this.menuOpen.SuperTipSettings.HeaderText = resources.GetString("menuOpen.SuperTipSettings.HeaderText");
			this.menuOpen.SuperTipSettings.ImageListProvider = this.menuOpen;
			this.menuOpen.SuperTipSettings.Text = resources.GetString("menuOpen.SuperTipSettings.Text");
			this.menuOpen.Click += new Janus.Windows.Ribbon.CommandEventHandler(this.Command_Open);
			// 
			// menuSave
			// 
			resources.ApplyResources(this.menuSave, "menuSave");
			this.menuSave.Enabled = false;
			this.menuSave.Icon = null;
			this.menuSave.Key = "menuSave";
			this.menuSave.LargeIcon = null;
			this.menuSave.LargeImage = null;
			this.menuSave.LargeImageKey = null;
			this.menuSave.Name = "menuSave";
			this.menuSave.SuperTipSettings.FooterText = resources.GetString("menuSave.SuperTipSettings.FooterText");
			this.menuSave.SuperTipSettings.HeaderText = resources.GetString("menuSave.SuperTipSettings.HeaderText");
			this.menuSave.SuperTipSettings.ImageListProvider = this.menuSave;
			this.menuSave.SuperTipSettings.Text = resources.GetString("menuSave.SuperTipSettings.Text");
			this.menuSave.Click += new Janus.Windows.Ribbon.CommandEventHandler(this.Command_Save);
			// 
			// itemList
			// 
			this.itemList.AccessibleDescription = null;
			this.itemList.AccessibleName = null;
			resources.ApplyResources(this.itemList, "itemList");
			this.itemList.AllowDrop = true;
			this.itemList.BackgroundImage = null;
			this.itemList.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.itemList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
				this.colIcon,
				this.colName});
			this.itemList.FullRowSelect = true;
			this.itemList.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
			this.itemList.LargeImageList = this.listImages;
			this.itemList.Name = "itemList";
			this.itemList.ShowItemToolTips = true;
			this.itemList.SmallImageList = this.listImages;
			this.itemList.TileSize = new System.Drawing.Size(184, 20);
			this.itemList.UseCompatibleStateImageBehavior = false;
			this.itemList.View = System.Windows.Forms.View.Details;
			this.itemList.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.Command_MouseDoubleClick);
			this.itemList.SelectedIndexChanged += new System.EventHandler(this.listView1_SelectedIndexChanged);
			this.itemList.MouseUp += new System.Windows.Forms.MouseEventHandler(this.listView1_MouseUp);
			this.itemList.KeyUp += new System.Windows.Forms.KeyEventHandler(this.listView1_KeyUp);
			// 
			// colIcon
			// 
			resources.ApplyResources(this.colIcon, "colIcon");
			// 
			// colName
			// 
			resources.ApplyResources(this.colName, "colName");
			// 
			// listImages
			// 
			this.listImages.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
			resources.ApplyResources(this.listImages, "listImages");
			this.listImages.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// dragDropContextMenu
			// 
			this.dragDropContextMenu.Commands.AddRange(new Janus.Windows.Ribbon.CommandBase[] {
				this.dragDropAttach,
				this.dragDropLink});
			this.dragDropContextMenu.ImageList = null;
			this.dragDropContextMenu.LargeImageList = null;
			this.dragDropContextMenu.Name = "dragDropContextMenu";
			resources.ApplyResources(this.dragDropContextMenu, "dragDropContextMenu");
			// 
			// dragDropAttach
			// 
			resources.ApplyResources(this.dragDropAttach, "dragDropAttach");
			this.dragDropAttach.Icon = null;
			this.dragDropAttach.ImageKey = null;
			this.dragDropAttach.Key = "dragDropAttach";
			this.dragDropAttach.LargeIcon = null;
			this.dragDropAttach.LargeImage = null;
			this.dragDropAttach.LargeImageKey = null;
			this.dragDropAttach.Name = "dragDropAttach";
			this.dragDropAttach.SuperTipSettings.FooterText = resources.GetString("dragDropAttach.SuperTipSettings.FooterText");
			this.dragDropAttach.SuperTipSettings.HeaderText = resources.GetString("dragDropAttach.SuperTipSettings.HeaderText");
			this.dragDropAttach.SuperTipSettings.ImageListProvider = this.dragDropAttach;
			this.dragDropAttach.SuperTipSettings.Text = resources.GetString("dragDropAttach.SuperTipSettings.Text");
			this.dragDropAttach.Click += new Janus.Windows.Ribbon.CommandEventHandler(this.dragDropAttach_Click);
			// 
			// dragDropLink
			// 
			resources.ApplyResources(this.dragDropLink, "dragDropLink");
			this.dragDropLink.Icon = null;
			this.dragDropLink.ImageKey = null;
			this.dragDropLink.Key = "dragDropLink";
			this.dragDropLink.LargeIcon = null;
			this.dragDropLink.LargeImage = null;
			this.dragDropLink.LargeImageKey = null;
			this.dragDropLink.Name = "dragDropLink";
			this.dragDropLink.SuperTipSettings.FooterText = resources.GetString("dragDropLink.SuperTipSettings.FooterText");
			this.dragDropLink.SuperTipSettings.HeaderText = resources.GetString("dragDropLink.SuperTipSettings.HeaderText");
			this.dragDropLink.SuperTipSettings.ImageListProvider = this.dragDropLink;
			this.dragDropLink.SuperTipSettings.Text = resources.GetString("dragDropLink.SuperTipSettings.Text");
			this.dragDropLink.Click += new Janus.Windows.Ribbon.CommandEventHandler(this.dragDropLink_Click);
			// 
			// AttachmentsView
			// 
			this.AccessibleDescription = null;
			this.AccessibleName = null;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.Transparent;
			this.BackgroundImage = null;
			this.Controls.Add(this.itemList);
			this.Font = null;
			this.Name = "AttachmentsView";
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// Orders rows by AttachID alone and uses one shared instance, which is created on first
		/// use.
		/// </summary>
		private class AttachmentsRowComparer : IComparer<TemplateAttachmentsRow>
		{
			static AttachmentsRowComparer comparer = null;

			public int Compare(TemplateAttachmentsRow x, TemplateAttachmentsRow y)
			{
				return x.AttachID.CompareTo(y.AttachID);
			}

			public static AttachmentsRowComparer Comparer
			{
				get
				{
					if (comparer == null)
						comparer = new AttachmentsRowComparer();
					return comparer;
				}
			}
		}

		#region Nested classes
		/// <summary>
		/// The item's own Text stays empty for the icon column, and the name goes into the second
		/// column through SubItems.
		/// </summary>
		private class AttachmentListViewItem : System.Windows.Forms.ListViewItem
		{
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private TemplateAttachmentsRow row;

			public TemplateAttachmentsRow AttachmentRow
			{
				[DebuggerNonUserCode]
                get { return row; }
			}

			public AttachmentListViewItem(TemplateAttachmentsRow row)
			{
				this.row = row;
				string name = row.Name;

				// Non-link implementations show only the file name, so "C:\docs\a.pdf" displays as
				// "a.pdf".
				if (AttachmentInfo.GetImplementation((AttachmentTypeEnum)row.AttachType) != AttachmentImplementationEnum.InternetLink)
					name = Path.GetFileName(name);
			    // For these three types a non-empty DisplayText replaces the name shown in the
			    // list.
			    if (row.AttachType == (Int32) AttachmentTypeEnum.Url ||
			        row.AttachType == (Int32) AttachmentTypeEnum.NoLongerUsed1 ||
			        row.AttachType == (Int32) AttachmentTypeEnum.InternetLink)
			    {
					if(!row.IsDisplayTextNull() && !string.IsNullOrEmpty(row.DisplayText) )
						name = row.DisplayText;
			    }
				SubItems.Add(name);

				// The tooltip shows the full stored name and the notes, each followed by a line
				// break.
				ToolTipText = string.Format("{0}{1}{2}{3}", row.Name, Environment.NewLine, row.Notes, Environment.NewLine);
			}
		}
		#endregion // Nested classes
	}
}
