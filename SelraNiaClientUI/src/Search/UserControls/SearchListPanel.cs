/*
 * Presents a list of saved searches in a grid, with a toolbar and a context menu. It reports each
 * user action to the hosting code as an event and does not act on the data itself. Each action
 * handler catches exceptions and passes them to UIExceptionHandler. Row-based actions read the
 * first selected grid row, wrap it in DataRowEventArgs and raise the matching public event; if
 * nothing is selected, no event is raised. The Enable* and IsFavorite properties keep each toolbar
 * button and its context-menu twin in the same state. Bind loads the list, sets up the icon
 * columns and then raises FilterSearches so the host can apply its filter.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using static SelraNia.Client.Resources.Graphics.ImagesByContext;
using SelraNia.Client.UI.CommonControls;
using SelraNia.Client.UI.Utils;
using SelraNia.Common.ClientDataSets;
using Janus.Windows.GridEX;

namespace SelraNia.Client.UI.Search.UserControls
{
    public partial class SearchListPanel : BaseUserControl
    {
        #region  private EventHandler  m_SelectionChanged;
        /// <summary>
        /// Backing delegate for the custom SelectionChanged event; the add/remove accessors below
        /// combine into it and onSelectionChanged invokes it.
        /// </summary>
        private EventHandler<DataRowEventArgs> m_SelectionChanged;
        #endregion

        public SearchListPanel()
        {
            // Creates the controls and wires their Click, SelectionChanged and DoubleClick
            // handlers to the methods below.
            InitializeComponent();
        }

        #region Properties
        [System.ComponentModel.Browsable(false)]
        public string SearchesFilterString
        {
            [System.Diagnostics.DebuggerNonUserCode]
            get
            {
                // Holds the caption of the show drop-down, which ddbShow_DropDownItemClicked
                // replaces with the clicked item's text, so hosts can read the current choice
                // here.
                return ddbShow.Text;
            }
            [System.Diagnostics.DebuggerNonUserCode]
            set
            {
                ddbShow.Text = value;
            }
        }
        [System.ComponentModel.Browsable(false)]
        public string RowFilter
        {
            get
            {
                // Returns an empty string instead of throwing when the grid has no ListDataTable
                // bound.
                DataTable  dt = gridItemsView.DataSource as CEntityList.ListDataTable;
                return (dt != null) ? dt.DefaultView.RowFilter : "";

            }
            set
            {
                // With no ListDataTable bound, the setter silently does nothing; otherwise the
                // value is a DataView filter expression applied to the table's default view.
                CEntityList.ListDataTable  dt = gridItemsView.DataSource as CEntityList.ListDataTable;
                if (dt != null)
                    dt.DefaultView.RowFilter = value;
            }
        }

        [System.ComponentModel.Browsable(false)]
        public CEntityList.ListRow SelectedRow
        {
            [System.Diagnostics.DebuggerNonUserCode]
            get
            {
                // The as cast yields null both when nothing is selected and when the selected row
                // is not a ListRow; manageRunSearch relies on this null.
                return gridItemsView.SelectedDataSourceRow as CEntityList.ListRow;
            }
        }

        [System.ComponentModel.Browsable(false)]
        public bool EnableExecute
        {
            [System.Diagnostics.DebuggerNonUserCode]
            get
            {
                // Only the toolbar button is read, since the setter always keeps the context item
                // equal to it.
                return btnSearch.Enabled;
            }
            [System.Diagnostics.DebuggerNonUserCode]
            set
            {
                btnSearch.Enabled = value;
                contextSearch.Enabled = value;
            }
        }

        [System.ComponentModel.Browsable(false)]
        public bool EnableOpen
        {
            [System.Diagnostics.DebuggerNonUserCode]
            get
            {
                return btnOpen.Enabled;
            }
            [System.Diagnostics.DebuggerNonUserCode]
            set
            {
                btnOpen.Enabled = value;
                contextOpen.Enabled = value;
            }
        }

        [System.ComponentModel.Browsable(false)]
        public bool EnableAddNew
        {
            [System.Diagnostics.DebuggerNonUserCode]
            get
            {
                return btnNew.Enabled;
            }
            [System.Diagnostics.DebuggerNonUserCode]
            set
            {
                // The context menu has no New item, so only the toolbar button changes.
                btnNew.Enabled = value;
            }
        }

        [System.ComponentModel.Browsable(false)]
        public bool EnableDelete
        {
            [System.Diagnostics.DebuggerNonUserCode]
            get
            {
                return btnDelete.Enabled;
            }
            [System.Diagnostics.DebuggerNonUserCode]
            set
            {
                btnDelete.Enabled = value;
                contextDelete.Enabled = value;
            }
        }

        [System.ComponentModel.Browsable(false)]
        public bool EnableToggleFavorite
        {
            [System.Diagnostics.DebuggerNonUserCode]
            get
            {
                return btnFavorite.Enabled;
            }
            [System.Diagnostics.DebuggerNonUserCode]
            set
            {
                btnFavorite.Enabled = value;
                contextFavorite.Enabled = value;
            }
        }

        [System.ComponentModel.Browsable(false)]
        public bool IsFavorite
        {
            [System.Diagnostics.DebuggerNonUserCode]
            get
            {
                return btnFavorite.Checked;
            }
            [System.Diagnostics.DebuggerNonUserCode]
            set
            {
                btnFavorite.Checked = contextFavorite.Checked = value;
            }
        }

        [System.ComponentModel.Browsable(false)]
        public bool EnableToggleEnabled
        {
            set
            {
                // Makes the IsActive column editable as a checkbox or read-only; the root table is
                // expected to contain that column.
                gridItemsView.RootTable.Columns["IsActive"].EditType = (value) ? EditType.CheckBox : EditType.NoEdit;
            }
        }

        [System.ComponentModel.Browsable(false)]
        public bool EnablePermissions
        {
            [System.Diagnostics.DebuggerNonUserCode]
            get
            {
                return btnPermissions.Enabled;
            }
            [System.Diagnostics.DebuggerNonUserCode]
            set
            {
                // Chained assignment sets the context item first and then the toolbar button to
                // the same value.
                btnPermissions.Enabled = contextPermissions.Enabled = value;
            }
        }

        [System.ComponentModel.Browsable(false)]
        public CEntityList.ListDataTable DataSource
        {
            [System.Diagnostics.DebuggerNonUserCode]
            get
            {
                // Returns null when the bound source is not a ListDataTable.
                return gridItemsView.DataSource as CEntityList.ListDataTable;
            }
            [System.Diagnostics.DebuggerNonUserCode]
            set
            {
                gridItemsView.DataSource = value;
            }
        }

        [System.ComponentModel.Browsable(false)]
        public virtual bool ButtonRefreshListEnable
        {
            [System.Diagnostics.DebuggerNonUserCode]
            get
            {
                return btnRefresh.Enabled;
            }
            [System.Diagnostics.DebuggerNonUserCode]
            set
            {
                btnRefresh.Enabled = value;
            }
        }
        #endregion

        #region Run Search
        private void runSearch(object sender, EventArgs e)
        {
            try
            {
                // Serves both the toolbar button and the context menu item.
                manageRunSearch();
            }
            catch (Exception exc) { UIExceptionHandler.HandleException(exc); }
        }

        private void manageRunSearch()
        {
            // Unlike the other actions, the row comes from SelectedRow, so a selection that is not
            // a ListRow raises nothing.
            if (SelectedRow == null) return;
            onRunSearch(new DataRowEventArgs(SelectedRow));
        }

        private void onRunSearch(DataRowEventArgs e)
        {
            if (RunSearch != null)
                RunSearch(this, e);
        }
        public event EventHandler<DataRowEventArgs> RunSearch;
        #endregion

        #region New Search
        private void newSearch(object sender, EventArgs e)
        {
            try
            {
                manageNewSearch();
            }
            catch (Exception exc) { UIExceptionHandler.HandleException(exc); }
        }

        private void manageNewSearch()
        {
            onNewSearch(EventArgs.Empty);
        }

        private void onNewSearch(EventArgs e)
        {
            if (NewSearch != null)
                NewSearch(this, e);
        }
        public event EventHandler NewSearch;
        #endregion

        #region Open Search
        /// <summary>
        /// Also handles double-clicks on the grid.
        /// </summary>
        private void openSearch(object sender, EventArgs e)
        {
            try
            {
                manageOpenSearch();
            }
            catch (Exception exc) { UIExceptionHandler.HandleException(exc); }
        }

        private void manageOpenSearch()
        {
            if (gridItemsView.SelectedItems.Count == 0)
                return;
            // The direct cast throws if the grid row is not a DataRowView; openSearch catches that
            // and hands it to UIExceptionHandler.
            DataRow row = ((DataRowView)gridItemsView.SelectedItems[0].GetRow().DataRow).Row;
            onOpenSearch(new DataRowEventArgs(row));
        }

        private void onOpenSearch(DataRowEventArgs e)
        {
            if (OpenSearch != null)
                OpenSearch(this, e);
        }
        public event EventHandler<DataRowEventArgs> OpenSearch;
        #endregion

        #region Delete Search
        private void deleteSearch(object sender, EventArgs e)
        {
            try
            {
                manageDeleteSearch();
            }
            catch (Exception exc) { UIExceptionHandler.HandleException(exc); }
        }

        private void manageDeleteSearch()
        {
            if (gridItemsView.SelectedItems.Count == 0)
                return;
            // Only the first selected item is reported, even when several rows are selected.
            DataRow row = ((DataRowView)gridItemsView.SelectedItems[0].GetRow().DataRow).Row;
            onDelete(new DataRowEventArgs(row));
        }

        private void onDelete(DataRowEventArgs e)
        {
            if (DeleteSearch != null)
                DeleteSearch(this, e);
        }
        public event EventHandler<DataRowEventArgs> DeleteSearch;
        #endregion

        #region Refresh
        private void btnRefreshList_Click(object sender, EventArgs e)
        {
            try
            {
                // Passes the click's own EventArgs through to RefreshView subscribers unchanged.
                ManageRefresh(e);
            }
            catch (Exception Ex)
            {
                UIExceptionHandler.HandleException(Ex);
            }
        }

        private void ManageRefresh(EventArgs e)
        {
            if (RefreshView != null)
                RefreshView(this, e);
        }
        public event EventHandler RefreshView;
        #endregion

        #region Toggle Enabled Search
        private void toggleEnabledSearch(object sender, EventArgs e)
        {
            try
            {
                manageToggleEnabledSearch();
            }
            catch (Exception exc) { UIExceptionHandler.HandleException(exc); }
        }

        private void manageToggleEnabledSearch()
        {
            if (gridItemsView.SelectedItems.Count == 0)
                return;
            // Reads the row before raising the event, so subscribers get the row that was selected
            // when the toggle started.
            DataRow row = ((DataRowView)gridItemsView.SelectedItems[0].GetRow().DataRow).Row;
            onToggleEnabledSearch(new DataRowEventArgs(row));
            // Raises SelectionChanged again after the toggle so subscribers can refresh state that
            // depends on the row's new value.
            manageSelectionChanged();
        }

        private void onToggleEnabledSearch(DataRowEventArgs e)
        {
            if (ToggleEnabledSearch != null)
                ToggleEnabledSearch(this, e);
        }
        public event EventHandler<DataRowEventArgs> ToggleEnabledSearch;

        #endregion

        #region Toggle Favorite Search
        private void contextToggleFavoriteSearch(object sender, EventArgs e)
        {
            try
            {
                // The context menu item flipped its own check on click, so the toolbar button is
                // copied from it first, and the item is copied back after the toggle to keep the
                // two in step, including a state reverted by a cancelled toggle.
                btnFavorite.Checked = contextFavorite.Checked;
                manageToggleFavoriteSearch();
                contextFavorite.Checked = btnFavorite.Checked;
            }
            catch (Exception exc) { UIExceptionHandler.HandleException(exc); }
        }
        private void toggleFavoriteSearch(object sender, EventArgs e)
        {
            try
            {
                // CheckOnClick has already flipped btnFavorite before this runs, so
                // manageToggleFavoriteSearch sees the new state; the context item is then copied
                // from the button, which may have been reverted.
                manageToggleFavoriteSearch();
                contextFavorite.Checked = btnFavorite.Checked;
            }
            catch (Exception exc) { UIExceptionHandler.HandleException(exc); }
        }

        private void manageToggleFavoriteSearch()
        {
            // With no selection the button stays flipped, because the revert below is only reached
            // after an event has been raised.
            if (gridItemsView.SelectedItems.Count == 0)
                return;
            DataRow row = ((DataRowView)gridItemsView.SelectedItems[0].GetRow().DataRow).Row;
            DataRowEventArgs args = new DataRowEventArgs(row);
            // Subscribers can set Cancel on the args to reject the toggle.
            onToggleFavoriteSearch(args);
            if (args.Cancel)
            {
                // Undoes the flip made by CheckOnClick. For example, unchecked goes to checked on
                // click, and a cancel brings it back to unchecked.
                btnFavorite.Checked = !btnFavorite.Checked;
            }
        }

        private void onToggleFavoriteSearch(DataRowEventArgs e)
        {
            if (ToggleFavoriteSearch != null)
                ToggleFavoriteSearch(this, e);
        }
        public event EventHandler<DataRowEventArgs> ToggleFavoriteSearch;

        #endregion

        #region Search Permissions
        private void searchPermissions(object sender, EventArgs e)
        {
            try
            {
                manageSearchPermissions();
            }
            catch (Exception exc) { UIExceptionHandler.HandleException(exc); }
        }

        private void manageSearchPermissions()
        {
            if (gridItemsView.SelectedItems.Count == 0)
                return;
            DataRow row = ((DataRowView)gridItemsView.SelectedItems[0].GetRow().DataRow).Row;
            // Uses the same first-selected-row rule as open and delete.
            onSearchPermissions(new DataRowEventArgs(row));
        }

        private void onSearchPermissions(DataRowEventArgs e)
        {
            if (SearchPermissions != null)
                SearchPermissions(this, e);
        }
        public event EventHandler<DataRowEventArgs> SearchPermissions;
        #endregion

        #region Filter Searches
        private void filterSearches(object sender, EventArgs e)
        {
            try
            {
                manageFilterSearches();
            }
            catch (Exception exc) { UIExceptionHandler.HandleException(exc); }
        }

        private void manageFilterSearches()
        {
            // Raises the event with no row, because filtering applies to the whole list and not to
            // a selection.
            onFilterSearches();
        }

        private void onFilterSearches()
        {
            if (FilterSearches != null)
                FilterSearches(this, EventArgs.Empty);
        }
        public event EventHandler FilterSearches;
        #endregion

        #region SelectionChanged
        private void selectionChanged(object sender, EventArgs e)
        {
            try
            {
                manageSelectionChanged();
            }
            catch (Exception exc) { UIExceptionHandler.HandleException(exc); }
        }

        private void manageSelectionChanged()
        {
            // Skips an empty selection and items whose Position is negative, so no event fires for
            // them.
            if (gridItemsView.SelectedItems.Count == 0 || gridItemsView.SelectedItems[0].Position < 0)
                return;
            // Uses a safe as cast here, unlike the other actions, so a non-DataRowView row returns
            // quietly instead of throwing.
            DataRowView row = gridItemsView.SelectedItems[0].GetRow().DataRow as DataRowView;
            if (row == null)
                return;
            onSelectionChanged(new DataRowEventArgs(row.Row));
        }

        private void onSelectionChanged(DataRowEventArgs e)
        {
            if (m_SelectionChanged != null)
                m_SelectionChanged(this, e);
        }

        #endregion

        /// <summary>
        /// Explicit accessors store handlers in m_SelectionChanged, which the private raise path
        /// invokes.
        /// </summary>
        public event EventHandler<DataRowEventArgs> SelectionChanged
        {
            add
            {
                m_SelectionChanged = (EventHandler<DataRowEventArgs>)System.Delegate.Combine(m_SelectionChanged, value);
            }
            remove
            {
                m_SelectionChanged = (EventHandler<DataRowEventArgs>)System.Delegate.Remove(m_SelectionChanged, value);
            }
        }

        private void ddbShow_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            try
            {
                // The caption is set before the event is raised so handlers reading
                // SearchesFilterString see the new choice.
                ddbShow.Text = e.ClickedItem.Text;
                onFilterSearches();
            }
            catch (Exception ex) { UIExceptionHandler.HandleException(ex); }
        }
        #region BaseUserControl Members

        /// <summary>
        /// Any source that is not a CEntityList is ignored and leaves the current binding in place.
        /// </summary>
        public override void Bind(object dataSource)
        {
            if (dataSource is CEntityList)
            {
                // The data source must be set before BindImages, because BindImages looks up
                // columns on the grid's RootTable, which the binding fills.
                gridItemsView.DataSource = (dataSource as CEntityList).List;
                BindImages();
                // Raised last so the host filters the freshly bound list.
                onFilterSearches();
            }
        }
        /// <summary>
        /// Disables run, delete, open, IsActive editing and favorite toggling; New, permissions and
        /// refresh keep their current state.
        /// </summary>
        private void noSearches()
        {
            // EnableToggleEnabled below touches the IsActive column, so this needs a bound list
            // that has that column.
            EnableExecute = false;
            EnableDelete = false;
            EnableOpen = false;
            EnableToggleEnabled = false;
            EnableToggleFavorite = false;
        }
        /// <summary>
        /// Turns the boolean IsFavorite and IsActive columns, when present, into icon columns by
        /// mapping true and false to keyed images in ilFavorite.
        /// </summary>
        private void BindImages()
        {
            // The grid resolves the value-list image indexes against this list, so it is assigned
            // before any items are added.
            gridItemsView.ImageList = this.ilFavorite;
            if ((gridItemsView.RootTable.Columns.Contains("IsFavorite")))
            {
                GridEXValueListItemCollection coll = setImageColumnPrefs(gridItemsView.RootTable.Columns["IsFavorite"],
                    GridIcons16x16.Headers.Favorite);
                ilFavorite.Images.Add("IsFavorite", GridIcons16x16.Favorite.IsFavorite);
                ilFavorite.Images.Add("IsNotFavorite", GridIcons16x16.Favorite.IsNotFavorite);
                // Empty text means only the icon shows; the index comes from the key just added,
                // so lookups stay correct whatever else the list holds.
                coll.Add(new GridEXValueListItem(true, "", ilFavorite.Images.IndexOfKey("IsFavorite")));
                coll.Add(new GridEXValueListItem(false, "", ilFavorite.Images.IndexOfKey("IsNotFavorite")));
            }

            if ((gridItemsView.RootTable.Columns.Contains("IsActive")))
            {
                // Passing null keeps the IsActive header without an image.
                GridEXValueListItemCollection coll = setImageColumnPrefs(gridItemsView.RootTable.Columns["IsActive"], null);
                ilFavorite.Images.Add("IsActive", GridIcons16x16.Active.IsActive);
                ilFavorite.Images.Add("IsNotActive", GridIcons16x16.Active.IsNotActive);
                coll.Add(new GridEXValueListItem(true, "", ilFavorite.Images.IndexOfKey("IsActive")));
                coll.Add(new GridEXValueListItem(false, "", ilFavorite.Images.IndexOfKey("IsNotActive")));
            }

        }
        /// <summary>
        /// Formats a column as a narrow, captionless icon column and returns its emptied value list
        /// for the caller to fill. Any earlier items are discarded.
        /// </summary>
        private GridEXValueListItemCollection setImageColumnPrefs(GridEXColumn gridEXColumn, System.Drawing.Image image)
        {
            if (image != null)
            {
                gridEXColumn.HeaderImage = image;
            }
            // Twenty pixels fits a 16x16 icon with a small margin.
            gridEXColumn.Width = 20;
            gridEXColumn.Caption = "";
            gridEXColumn.HasValueList = true;
            gridEXColumn.ValueList.Clear();
            return gridEXColumn.ValueList;
        }

        public override void ClearBinding()
        {
            // Clears only the grid's DataBindings; the DataSource set by Bind stays assigned.
            gridItemsView.DataBindings.Clear();
        }

        #endregion

        #region Views
        private void showGroupByBox(object sender, EventArgs e)
        {
            try
            {
                // Flips the visibility of the grid's group-by box on each click.
                gridItemsView.GroupByBoxVisible = !gridItemsView.GroupByBoxVisible;
            }
            catch (Exception ext) { UIExceptionHandler.HandleException(ext); }
        }

        private void showFilter(object sender, EventArgs e)
        {
            try
            {
                // Any mode other than Automatic, not only None, switches to Automatic.
                if (gridItemsView.FilterMode == FilterMode.Automatic)
                    gridItemsView.FilterMode = FilterMode.None;
                else
                    gridItemsView.FilterMode = FilterMode.Automatic;
            }
            catch (Exception ext) { UIExceptionHandler.HandleException(ext); }
        }
        #endregion

        #region Behaviour Actions
        public void Refetch()
        {
            // Asks the grid to reload its rows from the bound source, for example after a handler
            // has changed the underlying table.
            gridItemsView.Refetch();
        }
        #endregion
    }
}
