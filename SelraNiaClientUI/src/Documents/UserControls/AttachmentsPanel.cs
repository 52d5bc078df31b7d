/*
 * Shows a document's attachments in a grid and turns toolbar, context-menu and grid actions into
 * events for a host to handle; the panel itself opens, saves, edits and deletes nothing. Bind
 * filters the dataset's Attachments view, sets grid columns and value lists, assigns the view to
 * the grid, then sets which actions are enabled from the first Docs row. Each action reads the
 * first selected grid item's underlying DataRow and raises Open, Save, Edit, Delete or Execute,
 * while the new-attachment items raise NewAttachment with the chosen type.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;

using SelraNia.Client.Common;
using SelraNia.Client.Resources.Graphics;

using SelraNia.Common.ClientDataSets;
using SelraNia.Common.Types;
using SelraNia.Client.UI.Properties;
using SelraNia.Shared.Resources;
using EnumsResourceNames = SelraNia.Shared.Resources.Enums;

namespace SelraNia.Client.UI.Documents.UserControls
{
	public partial class AttachmentsPanel : BaseTabularDocPanel
	{
		#region Constructor
		public AttachmentsPanel()
		{
			InitializeComponent();

			GridControl = abJanusGrid1;

			// NB Code-behind images are antialiased!
			cmiNew.Image = ImagesByContext.ToolbarIcons16x16.AttachmentAdd;
			cmiNew.Text = Client.UI.Properties.Resources.New;
			// Each insert goes before cmiDelete, so the menu ends Save, Edit, Delete. cmiDelete
			// must already be in the strip, because IndexOf returns -1 otherwise and Insert then
			// throws ArgumentOutOfRangeException.
			BaseContextMenuStrip.Items.Insert(BaseContextMenuStrip.Items.IndexOf(cmiDelete), cmiSave);
			BaseContextMenuStrip.Items.Insert(BaseContextMenuStrip.Items.IndexOf(cmiDelete), cmiEdit);

			CreateContextMenuItems();
		}
		#endregion

		#region Properties

		/// <summary>
		/// Each Can property sets a toolbar control and its context-menu twin in one chained
		/// assignment. The getter reads only the toolbar control.
		/// </summary>
		public bool CanAdd
		{
			get { return dropDownButtonNew.Enabled; }
			set 
			{
				dropDownButtonNew.Enabled =
				cmiNew.Enabled =
				value;
			}
		}

		public bool CanOpen
		{
			get { return btnOpen.Enabled; }
			set 
			{
				btnOpen.Enabled = 
				cmiOpen.Enabled = 
				value;
			}
		}

		public bool CanEdit
		{
			get { return btnEdit.Enabled; }
			set 
			{
				btnEdit.Enabled =
				cmiEdit.Enabled = 
				value;
			}
		}

		public bool CanDelete
		{
			get { return btnDelete.Enabled; }
			set
			{
				btnDelete.Enabled =
				cmiDelete.Enabled =
				value; 
			}
		}

		public bool CanSaveToDisk
		{
			get { return btnSave.Enabled; }
			set 
			{
				btnSave.Enabled = 
				cmiSave.Enabled = 
				value;
			}
		}

		public DataRow SelectedDataSourceRow
		{
			get { return abJanusGrid1.SelectedDataSourceRow; }
		}
		#endregion

		#region Public Methods

		/// <summary>
		/// The name stays in saveFileDialog1, so a later parameterless call starts from the last
		/// name set or chosen.
		/// </summary>
		public string ShowSaveFileDialog(string defaultFileName)
		{
			saveFileDialog1.FileName = defaultFileName;
			return ShowSaveFileDialog();
		}

		public string ShowSaveFileDialog()
		{
			if (saveFileDialog1.ShowDialog() != DialogResult.OK)
				return null;
			// Returns the chosen FileName only when the dialog is confirmed; a cancel gives null.
			return saveFileDialog1.FileName;
		}
		#endregion

		#region Private Methods
		/// <summary>
		/// A ToolStripItem belongs to one owner at a time, so the context submenu gets its own
		/// three items rather than reusing the toolbar drop-down's items.
		/// </summary>
		private void CreateContextMenuItems()
		{
			// Riempio il drop-down "new"
			cmiNew.DropDownItems.AddRange(
			new ToolStripItem[]
			{
				contextMenuItemEmbedded,
				contextMenuItemLink,
				contextMenuItemUrl	
			});
		}
		#endregion

		#region Public Methods
		/// <summary>
		/// A null dataSource only reaches the base Bind and leaves the grid and button states
		/// unchanged.
		/// </summary>
		public override void Bind(CDocDataSet dataSource)
		{
			base.Bind(dataSource);

			if (dataSource != null)
			{
				// Hides attachment rows whose AttachType is zero or negative. For example, a row
				// with AttachType 0 stays in the table but is not shown in the grid.
				dataSource.Attachments.DefaultView.RowFilter = "AttachType > 0";

				// AttachmentAdapter can't bind and cause -raiseListchanged- messing things up!
				abJanusGrid1.RootTable.Columns["Name"].DataMember = "Name";
				abJanusGrid1.RootTable.Columns["Notes"].DataMember = "Notes";

				abJanusGrid1.RootTable.Columns["AttachType"].DataMember = "AttachType";
				abJanusGrid1.RootTable.Columns["AttachedBy"].DataMember = "AttachedBy";

				abJanusGrid1.RootTable.Columns["AttachType"].HasValueList = true;
				// Maps each stored AttachType key to its translated enum name for display.
				abJanusGrid1.RootTable.Columns["AttachType"].ValueList.PopulateValueList(
					ResourceHelper.GetEnumTranslations<AttachmentTypeEnum>(EnumsResourceNames.AttachmentTypeEnum.ResourceManager),
					"Key",
					"Value"
				);
				abJanusGrid1.RootTable.Columns["AttachedBy"].HasValueList = true;
				// Shows AttachedBy as the PrincipalName of the Users row whose PrincipalID
				// matches.
				abJanusGrid1.RootTable.Columns["AttachedBy"].ValueList.PopulateValueList(
					dataSource.Users.Rows,
					"PrincipalID",
					"PrincipalName");

				// No binding on adapters, reload to reflect updates
				abJanusGrid1.DataSource = dataSource.Attachments.DefaultView;
				// Runs after the data source is assigned, so the grid's Row reflects the newly
				// loaded view.
				ControlAuthorization(dataSource);
			}
		}

		/// <summary>
		/// Reads permissions from Docs[0], so Docs needs at least one row. Without
		/// CanAddAttachment, it turns off Add, Edit and Delete and leaves Open and SaveToDisk as
		/// they were. Example: CanAddAttachment true, CanEdit false and Row 0 give CanOpen true and
		/// CanAdd and CanDelete false. CanEdit and CanSaveToDisk stay unchanged in that branch.
		/// </summary>
		private void ControlAuthorization(CDocDataSet dataSource)
		{
			/// Default attachments behaviour:
			/// - New: if is allowed to Edit
			/// - Open: always enabled
			/// - Delete: if is allowed to Edit

			if (!dataSource.Docs[0].CanAddAttachment)
				CanAdd = CanEdit = CanDelete = false;
			else
			{
				// When Row is -3, every row-related action is disabled and CanAdd keeps its
				// current value.
				if (abJanusGrid1.Row == -3)
				{
					DisableRowRelatedControls();
					return;
				}

				CanOpen		= true;
				CanAdd		= dataSource.Docs[0].CanAddAttachment && dataSource.Docs[0].CanEdit;
				CanDelete	= dataSource.Docs[0].CanAddAttachment && dataSource.Docs[0].CanEdit;
			}
		}
		#endregion

		#region New
		/// <summary>
		/// Leaves CanAdd untouched, because adding does not depend on a selected row.
		/// </summary>
		private void DisableRowRelatedControls()
		{
			CanOpen = false;
			CanSaveToDisk = false;
			CanEdit = false;
			CanDelete = false;
		}

		public void NewEmbedded()
		{
			ManageNew(AttachmentTypeEnum.Embedded);
		}

		public void NewLink()
		{
			ManageNew(AttachmentTypeEnum.Link);
		}

		public void NewUrl()
		{
			// The URL menu items raise the ExtendedLink type.
			ManageNew(AttachmentTypeEnum.ExtendedLink);
		}

		private void newEmbedded(object sender, EventArgs e) 
		{
			NewEmbedded();
		}

		private void newLink(object sender, EventArgs e)
		{
			NewLink();
		}

		private void newUrl(object sender, EventArgs e)
		{
			NewUrl();
		}

		/// <summary>
		/// ContextMenu new
		/// </summary>
		protected override void cmiNewItem() { }

		private void ManageNew(AttachmentTypeEnum attachType)
		{
			OnNewAttachment(new Common.EventArgs<AttachmentTypeEnum>(attachType));
		}

		/// <summary>
		/// The null check lets actions run with no subscriber attached.
		/// </summary>
		private void OnNewAttachment(Common.EventArgs<AttachmentTypeEnum> e) { if (NewAttachment != null) NewAttachment(this, e); }
		public event EventHandler<Common.EventArgs<AttachmentTypeEnum>> NewAttachment;
		#endregion
		
		#region Open
		private void btnOpen_Click(object sender, EventArgs e)
		{
			ManageOpen();
		}

		protected override void cmiOpenCurrentItem()
		{
			ManageOpen();
		}

		private void ManageOpen()
		{
			// With several rows selected, only the first one is passed on. The DataRowView cast
			// relies on Bind having assigned a DataView as the grid source.
			if (abJanusGrid1.SelectedItems.Count == 0) { return; }
			DataRow selectedRow = ((DataRowView)abJanusGrid1.SelectedItems[0].GetRow().DataRow).Row;
			OnOpen(new DataRowEventArgs(selectedRow));
		}

		private void OnOpen(DataRowEventArgs e) { if (Open != null) Open(this, e); }
		public event EventHandler<DataRowEventArgs> Open;
		#endregion

		#region Save
		/// <summary>
		/// The designer also wires cmiSave to this handler, so the toolbar and context menu raise
		/// the same Save event.
		/// </summary>
		private void btnSave_Click(object sender, EventArgs e)
		{
			if (abJanusGrid1.SelectedItems.Count == 0) { return; }
			DataRow selectedRow = ((DataRowView)abJanusGrid1.SelectedItems[0].GetRow().DataRow).Row;
			OnSave(new DataRowEventArgs(selectedRow));
		}

		private void OnSave(DataRowEventArgs e) { if (Save != null) Save(this, e); }
		public event EventHandler<DataRowEventArgs> Save;
		#endregion

		#region Delete
		private void btnDelete_Click(object sender, EventArgs e)
		{
			ManageDelete();
		}

		protected override void cmiDeleteCurrentItem()
		{
			ManageDelete();
		}

		private void ManageDelete()
		{
			if (abJanusGrid1.SelectedItems.Count == 0) { return; }
			DataRow selectedRow = ((DataRowView)abJanusGrid1.SelectedItems[0].GetRow().DataRow).Row;
			OnDelete(new DataRowEventArgs(selectedRow));
		}

		private void OnDelete(DataRowEventArgs e) { if (Delete != null) Delete(this, e); }
		public event EventHandler<DataRowEventArgs> Delete;
		#endregion

		#region Edit - added 12/06 in order to manage edit differently from save - content edit only

		private void btnEdit_Click(object sender, EventArgs e)
		{
			ManageEdit();
		}

		private void cmiEdit_Click(object sender, EventArgs e)
		{
			ManageEdit();
		}

		private void ManageEdit()
		{
			if (abJanusGrid1.SelectedItems.Count == 0) { return; }
			DataRow selectedRow = ((DataRowView)abJanusGrid1.SelectedItems[0].GetRow().DataRow).Row;
			OnEdit(new DataRowEventArgs(selectedRow));
		}

		private void OnEdit(DataRowEventArgs e) { if (Edit != null) Edit(this, e); }
		public event EventHandler<DataRowEventArgs> Edit;

		#endregion

		#region Execute added 17/09/2012 for managing double click on a row
		private void OnExecute(DataRowEventArgs e) { if (Execute != null) Execute(this, e); }
		public event EventHandler<DataRowEventArgs> Execute;
		#endregion
		
		#region Grid Events
		private void abJanusGrid1_SelectionChanged(object sender, EventArgs e)
		{
			// Treats an empty selection, or one with no data row behind it, as no selection.
			if (abJanusGrid1.SelectedItems.Count == 0 || abJanusGrid1.SelectedDataRows.Count == 0 || abJanusGrid1.SelectedDataRows[0] == null)
			{
				// Invoke moves the disabling onto the control's UI thread when the event arrives
				// from another thread.
				if (this.InvokeRequired)
				{
					this.Invoke((MethodInvoker)DisableRowRelatedControls);
				}
				else
				{
					DisableRowRelatedControls();
				}
				return;
			}
			//selected row = attachment on multiple (vedi doc tipologia)
			DataRow selectedRow = ((DataRowView)abJanusGrid1.SelectedItems[0].GetRow().DataRow).Row;  
			// Nothing here re-enables controls after they were disabled; a valid selection only
			// raises GridSelectionChanged.
			OnGridSelectionChanged(new DataRowEventArgs(selectedRow));
		}

		private void OnGridSelectionChanged(DataRowEventArgs e) { if (GridSelectionChanged != null) GridSelectionChanged(this, e); }
		public event EventHandler<DataRowEventArgs> GridSelectionChanged;
		#endregion

		#region ABJanusGrid1 Events
		private void abJanusGrid1_DoubleClick(object sender, EventArgs e)
		{
			if (abJanusGrid1.SelectedItems.Count == 0) { return; }
			// Double-click reads SelectedDataSourceRow instead of casting the selected item as the
			// other actions do.
			var selectedRow = abJanusGrid1.SelectedDataSourceRow;
			OnExecute(new DataRowEventArgs(selectedRow));
		}
		#endregion
	}
}
