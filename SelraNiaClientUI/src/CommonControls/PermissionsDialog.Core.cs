/*
 * A dialog edits a permissions table in a grid, one row per principal with a right. Init must run
 * before anything else: it binds the grid, hides the generated columns and appends two editable
 * columns whose value lists RefreshDisplay fills. Adding and removing rows are only raised as
 * AddUser and RemoveUser events for handlers to act on. Grid selection changes are passed on as
 * SelectionChanged with the underlying DataRow.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;

namespace SelraNia.Client.UI.CommonControls
{
	public partial class PermissionsDialog : BaseOkCancelDialog
	{
		/// <summary>
		/// Placeholder in the label text that CreatedBy replaces.
		/// </summary>
		private const string CREATED_BY = "[CreatedBy]";

		/// <summary>
		/// Number of grid columns generated from the data source; the two added columns sit at this
		/// index and the next.
		/// </summary>
		private int colCount;
		private string createdBy;
		protected DataTable dataSource;
		protected DataTable tablePrincipals;
		protected DataColumn colID;
		protected DataColumn colPrincipalID;
		protected DataColumn colPrincipalName;
		protected DataColumn colRight;
		protected ArrayList arrayRights = new ArrayList();
		protected Dictionary<object, string> dsValueList;
		protected Type enumRightsType;

		public PermissionsDialog()
		{
			InitializeComponent();

			if (gridPrincipals != null)
				gridPrincipals.Select();

			chkBoxPublic.Visible = false;
		}

		/// <summary>
		/// Call once: each call appends two more columns to the grid.
		/// </summary>
		public void Init(DataTable dataSource, DataColumn colPrincipalID, DataColumn colRight, DataTable tablePrincipals,
				DataColumn colID, DataColumn colPrincipalName, Dictionary<object, string> dsValueList)
		{
			this.dataSource = dataSource;
			this.tablePrincipals = tablePrincipals;
			this.colID = colID;
			this.colPrincipalName = colPrincipalName;
			this.colPrincipalID = colPrincipalID;
			this.colRight = colRight;
			this.dsValueList = dsValueList;


			gridPrincipals.DataMember = "";
			gridPrincipals.DataSource = dataSource.DefaultView;
			gridPrincipals.RetrieveStructure();
			// All columns from the data are hidden, so only the two columns added below are
			// visible.
			foreach (Janus.Windows.GridEX.GridEXColumn clone in gridPrincipals.RootTable.Columns)
				clone.Visible = false;

			colCount = gridPrincipals.RootTable.Columns.Count;

			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PermissionsDialog));

			Janus.Windows.GridEX.GridEXColumn principalIDColumn = new Janus.Windows.GridEX.GridEXColumn();
			principalIDColumn.DataMember = colPrincipalID.ColumnName;
			principalIDColumn.Caption = lblPrincipal.Text;
			principalIDColumn.EditType = Janus.Windows.GridEX.EditType.DropDownList;
			principalIDColumn.ColumnType = Janus.Windows.GridEX.ColumnType.Text;
			principalIDColumn.Selectable = false;
			principalIDColumn.Width = 180;
			gridPrincipals.RootTable.Columns.Add(principalIDColumn);

			Janus.Windows.GridEX.GridEXColumn rightColumn = new Janus.Windows.GridEX.GridEXColumn();
			rightColumn.DataMember = colRight.ColumnName;
			rightColumn.Caption = lblRight.Text;
			rightColumn.EditType = Janus.Windows.GridEX.EditType.Combo;
			rightColumn.ColumnType = Janus.Windows.GridEX.ColumnType.Text;
			rightColumn.Selectable = true;
			rightColumn.LimitToList = true;
			rightColumn.Width = 180;
			gridPrincipals.RootTable.Columns.Add(rightColumn);

			gridPrincipals.ColumnAutoResize = true;
			this.RefreshDisplay();
			// OK stays disabled after setup, even though RefreshDisplay has already run.
			OKButtonEnabled = false;
		}

		/// <summary>
		/// Relies on the column positions set by Init: index colCount gets the principal names
		/// keyed by colID, and colCount + 1 gets the rights from dsValueList. With 4 data columns
		/// these are indexes 4 and 5.
		/// </summary>
		public void RefreshDisplay()
		{
			gridPrincipals.RootTable.Columns[colCount].HasValueList = true;
			gridPrincipals.RootTable.Columns[colCount].ValueList.PopulateValueList(tablePrincipals.Rows, colID.ColumnName, colPrincipalName.ColumnName);

			gridPrincipals.RootTable.Columns[colCount + 1].HasValueList = true;
			gridPrincipals.RootTable.Columns[colCount + 1].ValueList.PopulateValueList(dsValueList, "Key", "Value");
			gridPrincipals.Refetch();
		}

		public void UpdateData()
		{
			gridPrincipals.UpdateData();
		}

		public override void Bind(object dataSource)
		{
			// Blocks the base binding path, since the added columns need the arguments Init takes.
			throw new Exception("The method is not to be used here. Use the Init() method.");
		}

		private void refreshButtonsStatus()
		{
			// Runs on each row count change and can overwrite a value set through EnableDelete.
			cRemove.Enabled = gridPrincipals.RowCount > 0;
		}

		#region AddUser
		public event EventHandler AddUser;

		private void cAddUser_Click(object sender, EventArgs e)
		{
			this.OnAddUser(e);
			// Selects the last row after handlers run, so a row a handler appended becomes
			// current.
			if (gridPrincipals.RowCount > 0)
				gridPrincipals.Row = gridPrincipals.RowCount - 1;
		}

		private void OnAddUser(EventArgs e)
		{
			if (AddUser != null)
				AddUser(this, e);
		}
		#endregion

		#region Remove User
		public event EventHandler<DataRowEventArgs> RemoveUser;

		private void cRemove_Click(object sender, EventArgs e)
		{
			// Does nothing when no row is selected.
			// Removing the row is left to RemoveUser handlers.
			if (gridPrincipals.SelectedItems.Count == 0)
				return;
			// Only the first selected item is passed on.
			DataRow removeUser = ((gridPrincipals.SelectedItems[0].GetRow().DataRow) as DataRowView).Row;
			this.OnRemoveUser(new DataRowEventArgs(removeUser));
		}

		private void OnRemoveUser(DataRowEventArgs e)
		{
			if (RemoveUser != null)
				RemoveUser(this, e);
		}
		#endregion

		private void gridPrincipals_RowCountChanged(object sender, System.EventArgs e)
		{
			this.refreshButtonsStatus();
		}

		[System.ComponentModel.Browsable(false)]
		public bool PublicForEveryone
		{
			get { return this.chkBoxPublic.Checked; }
			set { this.chkBoxPublic.Checked = value; }
		}

		[System.ComponentModel.Browsable(false)]
		public bool ShowPublicForEveryone
		{
			get { return this.chkBoxPublic.Visible; }
			set { this.chkBoxPublic.Visible = value; }
		}

		[System.ComponentModel.Browsable(false)]
		public bool EnableDelete
		{
			get { return cRemove.Enabled; }
			set { cRemove.Enabled = value; }
		}

		[System.ComponentModel.Browsable(false)]
		public string GetPrincipalColumnName
		{
			get { return this.colPrincipalID.ColumnName; }
		}

		[System.ComponentModel.Browsable(false)]
		public string GetRightColumnName
		{
			// Reads the name of column 1 of the bound table rather than using colRight.
			get { return ((DataView)gridPrincipals.DataSource).Table.Columns[1].ColumnName; }
		}

		[System.ComponentModel.Browsable(false)]
		public string CreatedBy
		{
			get { return createdBy; }
			set
			{
				createdBy = value;
				// The placeholder disappears after the first replacement, so a later set changes
				// the field but not the label.
				lblCreatedBy.Text = lblCreatedBy.Text.Replace(CREATED_BY, value);
			}
		}

		[System.ComponentModel.Browsable(false)]
		public string RowFilter
		{
			get
			{
				// Works on the DataView bound by Init; returns null when the grid has no data
				// source.
				if (gridPrincipals.DataSource != null)
					return ((DataView)gridPrincipals.DataSource).RowFilter;
				return null;
			}
			set
			{
				if (gridPrincipals.DataSource != null)
					((DataView)gridPrincipals.DataSource).RowFilter = value;
			}
		}

		/// <summary>
		/// One handler is attached to the grid's update, add and delete events, so it fires on any
		/// of the three.
		/// </summary>
		public event EventHandler DataChanged
		{
			add
			{
				gridPrincipals.RecordUpdated += value;
				gridPrincipals.RecordAdded += value;
				gridPrincipals.RecordsDeleted += value;
			}
			remove
			{
				gridPrincipals.RecordUpdated -= value;
				gridPrincipals.RecordAdded -= value;
				gridPrincipals.RecordsDeleted -= value;
			}
		}

		private void selectionChanged(object sender, EventArgs e)
		{
			this.manageSelectionChanged();
		}

		private void manageSelectionChanged()
		{
			// No event is raised when nothing is selected, when the selected item has a negative
			// position, or when the row has no DataRowView behind it.
			if (gridPrincipals.SelectedItems.Count == 0 || gridPrincipals.SelectedItems[0].Position < 0)
				return;

			DataRowView dataRowView = gridPrincipals.SelectedItems[0].GetRow().DataRow as DataRowView;
			if (dataRowView == null)
				return;

			DataRow dataRowViewRow = dataRowView.Row;
			this.OnSelectionChanged(new DataRowEventArgs(dataRowViewRow));
		}

		public event EventHandler<DataRowEventArgs> SelectionChanged;

		private void OnSelectionChanged(DataRowEventArgs e)
		{
			if (SelectionChanged != null)
				SelectionChanged(this, e);
		}

		private void PermissionsDialog_KeyDown(object sender, KeyEventArgs e)
		{
			// Suppressing the Delete key in the grid means rows can only be removed through the
			// Remove button and its RemoveUser handlers.
			if (e.KeyCode == Keys.Delete)
				e.SuppressKeyPress = true;
		}
	}
}
