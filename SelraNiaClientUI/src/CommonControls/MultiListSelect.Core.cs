/*
 * A two-list picker dialog moves items between an "available" table and a private "selected"
 * key/value table. Both constructors build the selected table first, then move the initial keys
 * across, and only then call initUI, which binds the lists. Adding an item deletes its row from
 * the available table and appends a row to the selected table; removing an item rebuilds the row
 * in the available table. enableButtons runs after every move and selection change so the buttons
 * match the current selection, and swapLocation reorders the selected table in place.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace SelraNia.Client.UI.CommonControls
{
	public partial class MultiListSelect : BaseOkCancelDialog
	{
		private bool m_allowSort;
		/// <summary>
		/// When false the dialog is read-only: addItem and removeItem return at once, and
		/// enableButtons disables every button.
		/// </summary>
		private bool m_enabled = true;
		private DataColumn m_colAvailableKey;
		private DataColumn m_colAvailableValue;

		/// <summary>
		/// The available list shows a sorted view over this table, so deleting or adding a row here
		/// is what moves an item in or out of that list.
		/// </summary>
		private DataTable m_tableAvailable;
		private DataTable m_tableSelected;

		/// <summary>
		/// Works on the caller's table directly, so rows for the selected keys are removed from it.
		/// </summary>
		public MultiListSelect(DataTable tableAvailable, DataColumn colAvailableKey, DataColumn colAvailableValue,
			long[] selectedKeys, bool allowSort, bool enabled)
		{
			InitializeComponent();

			m_colAvailableKey = colAvailableKey;
			m_colAvailableValue = colAvailableValue;
			m_tableAvailable = tableAvailable;
			m_allowSort = allowSort;
			m_enabled = enabled;

			this.initSelectedValuesDataTable();

			foreach (long key in selectedKeys)
			{
				string value = "";
				// For key 5 and key column "id" the filter is "id=5".
				DataRow[] rows = m_tableAvailable.Select(colAvailableKey.ColumnName + "=" + key.ToString());

				if (rows.Length > 0)
				{
					value = (string)rows[0][colAvailableValue];
					m_tableAvailable.Rows.Remove(rows[0]);
				}

				// A key missing from the available table is still added, with an empty display
				// text.
				m_tableSelected.Rows.Add(new object[] { key, value });
			}

			this.initUI();
		}

		/// <summary>
		/// Works on a copy, so the caller's table keeps all its rows; the column fields are
		/// re-fetched by name because the original DataColumn objects belong to the uncopied table.
		/// </summary>
		internal MultiListSelect(DataTable tableAvailable, DataColumn colAvailableKey, DataColumn colAvailableValue,
			Dictionary<long, string> selectedValues, bool allowSort, bool enabled)
		{
			this.InitializeComponent();

			m_tableAvailable = tableAvailable.Copy();
			m_colAvailableKey = m_tableAvailable.Columns[colAvailableKey.ColumnName];
			m_colAvailableValue = m_tableAvailable.Columns[colAvailableValue.ColumnName];
			m_allowSort = allowSort;
			m_enabled = enabled;

			this.initSelectedValuesDataTable();

			// Only the keys are read here; addItem takes each display text from the copied table
			// and skips keys that are not in it.
			foreach (long key in selectedValues.Keys)
				addItem(key);

			this.initUI();
		}

		/// <summary>
		/// Built fresh on each read; a key that appears twice keeps the text of the later row.
		/// </summary>
		public Dictionary<long, string> SelectedItems
		{
			get
			{
				Dictionary<long, string> result = new Dictionary<long, string>();

				foreach (DataRow row in m_tableSelected.Rows)
					result[(long)row[COL_KEY]] = (string)row[COL_VALUE];

				return result;
			}
		}

		/// <summary>
		/// The getter reports only the Up button; the setter never enables reordering when sorting
		/// was not allowed.
		/// </summary>
		public bool EnableReorder
		{
			get { return btnUp.Enabled; }
			set
			{
				btnDown.Enabled = m_allowSort && value;
				btnUp.Enabled = m_allowSort && value;
			}
		}

		private void btnAdd_Click(object sender, EventArgs e)
		{
			addItem();
		}

		private void btnRemove_Click(object sender, EventArgs e)
		{
			removeItem();
		}

		private void lstAvailable_MouseDoubleClick(object sender, MouseEventArgs e)
		{
			addItem();
		}

		private void lstSelected_MouseDoubleClick(object sender, MouseEventArgs e)
		{
			removeItem();
		}

		private void lstAvailable_Click(object sender, EventArgs e)
		{
			// Clearing the other list's selection leaves at most one list selected, which
			// enableButtons relies on to enable just one of Add and Remove.
			lstSelected.SelectedIndex = -1;
			enableButtons();
		}

		private void lstSelected_Click(object sender, EventArgs e)
		{
			lstAvailable.SelectedIndex = -1;
			enableButtons();
		}

		private void btnUp_Click(object sender, EventArgs e)
		{
			// Also covers an index of -1, when nothing is selected.
			if (lstSelected.SelectedIndex <= 0)
				return;

			swapLocation(true);
		}

		private void btnDown_Click(object sender, EventArgs e)
		{
			if (lstSelected.SelectedIndex == lstSelected.Items.Count - 1)
				return;

			swapLocation(false);
		}

		private void lstSelected_SelectedIndexChanged(object sender, EventArgs e)
		{
			enableButtons();
		}

		private void lstAvailable_SelectedIndexChanged(object sender, EventArgs e)
		{
			enableButtons();
		}

		private void initSelectedValuesDataTable()
		{
			m_tableSelected = new DataTable();
			m_tableSelected.Columns.Add(COL_KEY, typeof(long));
			m_tableSelected.Columns.Add(COL_VALUE, typeof(string));
		}

		private void initUI()
		{
			ShowDelegateBar = false;
			// The view sorts by the display column, so a row added back by removeItem shows in
			// alphabetical position, not at the end.
			DataView view = new DataView(m_tableAvailable, String.Empty, m_colAvailableValue.ColumnName, DataViewRowState.CurrentRows);
			lstAvailable.DataSource = view;
			lstAvailable.DisplayMember = m_colAvailableValue.ColumnName;

			lstSelected.DataSource = m_tableSelected;
			lstSelected.DisplayMember = COL_VALUE;

			lstAvailable.SelectedIndex = -1;
			lstSelected.SelectedIndex = -1;

			if (!m_allowSort)
				EnableReorder = false;

			// Right-to-left layout mirrors the lists, so the arrow images are swapped to keep
			// pointing toward their target list.
			if (RightToLeft == System.Windows.Forms.RightToLeft.Yes)
			{
				Image image = btnAdd.Image;
				btnAdd.Image = btnRemove.Image;
				btnRemove.Image = image;
			}

			enableButtons();
		}

		private void addItem()
		{
			if (!m_enabled || lstAvailable.SelectedIndex < 0)
				return;

			// Reads the first column of the bound row as the key.
			long key = (long)((DataRowView)lstAvailable.SelectedItem)[0];
			addItem(key);
		}

		/// <summary>
		/// When the available list empties, selection and focus move to the first selected item;
		/// otherwise the selected list is left unselected.
		/// </summary>
		private void addItem(long key)
		{
			string filter = m_colAvailableKey.ColumnName + " = " + key.ToString();
			DataRow[] rows = m_tableAvailable.Select(filter);

			if (rows.Length == 0)
				return;

			string value = (string)rows[0][m_colAvailableValue];

			m_tableSelected.Rows.Add(new object[] { key, value });

			m_tableAvailable.Rows.Remove(rows[0]);
			if (lstAvailable.Items.Count == 0)
			{
				if (lstSelected.Items.Count > 0)
				{
					lstSelected.SelectedIndex = 0;
					lstSelected.Focus();
				}
			}
			else
				lstSelected.SelectedIndex = -1;

			enableButtons();
		}

		private void removeItem()
		{
			if (!m_enabled || lstSelected.SelectedIndex < 0)
				return;

			long key = (long)((DataRowView)lstSelected.SelectedItem)[COL_KEY];

			DataRow[] rows = m_tableSelected.Select(COL_KEY + "=" + key);
			if (rows.Length == 0)
				return;

			// Only the key and display columns are filled on the new row.
			DataRow row = m_tableAvailable.NewRow();
			row[m_colAvailableKey] = key;
			row[m_colAvailableValue] = rows[0][COL_VALUE];

			m_tableAvailable.Rows.Add(row);

			m_tableSelected.Rows.Remove(rows[0]);
			if (lstSelected.Items.Count == 0)
			{
				if (lstAvailable.Items.Count > 0)
				{
					lstAvailable.SelectedIndex = 0;
					lstAvailable.Focus();
				}
			}
			else
				lstAvailable.SelectedIndex = -1;

			enableButtons();
		}

		private void enableButtons()
		{
			SuspendLayout();

			if (!m_enabled)
			{
				btnAdd.Enabled = false;
				btnRemove.Enabled = false;
				EnableReorder = false;
				ResumeLayout();
				return;
			}

			btnAdd.Enabled = (lstAvailable.Items.Count > 0 && lstAvailable.SelectedIndex != -1);
			btnRemove.Enabled = (lstSelected.Items.Count > 0 && lstSelected.SelectedIndex != -1);

			// Example: with 3 selected items and index 0, Up is disabled and Down is enabled; with
			// index 2 it is the other way round.
			btnUp.Enabled = m_allowSort &&
							(lstSelected.Items.Count > 0) &&
							lstSelected.SelectedIndex != -1 &&
							lstSelected.SelectedIndex > 0;

			btnDown.Enabled = m_allowSort &&
							  (lstSelected.Items.Count > 0) &&
							  lstSelected.SelectedIndex != -1 &&
							  lstSelected.SelectedIndex < (lstSelected.Items.Count - 1);
			ResumeLayout();
		}

		/// <summary>
		/// Reorders by deleting the row and inserting a new copy one place away, then selecting it.
		/// Example: moving index 2 up removes it and inserts it at index 1, which becomes the
		/// selection. Callers check the bounds first.
		/// </summary>
		private void swapLocation(bool up)
		{
			int index = lstSelected.SelectedIndex;
			DataRowView selectedRow = (DataRowView)lstSelected.SelectedItem;
			long key = (long)selectedRow[COL_KEY];
			string value = (string)selectedRow[COL_VALUE];

			DataRow[] rows = m_tableSelected.Select(COL_KEY + "=" + key);
			if (rows.Length == 0)
				return;

			DataRow row = rows[0];

			m_tableSelected.Rows.Remove(row);

			DataRow newRow = m_tableSelected.NewRow();
			newRow[0] = key;
			newRow[1] = value;

			m_tableSelected.Rows.InsertAt(newRow, index + (up ? -1 : 1));
			lstSelected.SelectedIndex = index + (up ? -1 : 1);
			lstSelected.Focus();
		}
	}
}
