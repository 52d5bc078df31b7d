/*
 * Shows one user's recurrent tasks in a grid and lets the user create, open, duplicate, delete,
 * enable or disable them, handing the work to RecurrentTasksFormPresenter. The constructor
 * registers the form in the static ExistingViews map, and DataBind must run next: it creates the
 * presenter the data and command methods rely on, loads the items, fills the single DataTable in
 * gridDS and binds the grid to a DataView over it. Grid rows are tied back to presenter items
 * through the Ref column. The Active column (0 enabled, 1 disabled) drives both the row icon and
 * the Disable button's checked state. The public UpdateGridRow overloads let other code push a
 * changed task into the grid or force a full reload.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;

using Janus.Windows.GridEX;
using Janus.Windows.Ribbon;
using SelraNia.Client.View.CommonControls; 
using SelraNia.Client.Presenters.Forms;
using SelraNia.Client.Common.View;
using SelraNia.Common;
using SelraNia.Common.Logging;
using SelraNia.Common.SoapExtension;
using SelraNia.Common.ClientDataSets;
using SelraNia.Shared.Resources;
using SelraNia.Client.Common;
using SelraNia.Client.Resources.Binaries.Resx;

namespace SelraNia.Client.View.Forms
{
    public partial class RecurrentTasksForm : BaseForm, IRecurrentTaskGrid
    {
        private RecurrentTasksFormPresenter _presenter;

        /// <summary>
        /// Open forms keyed by account ID; the constructor uses Dictionary.Add, so a second form
        /// for an ID already present throws ArgumentException.
        /// </summary>
        public static Dictionary<long, RecurrentTasksForm> ExistingViews { get; set; }

        static RecurrentTasksForm()
        { 
            ExistingViews = new Dictionary<long, RecurrentTasksForm>();
        }

        public RecurrentTasksForm(long accountID)
        {
            // Registration happens before InitializeComponent, so a duplicate ID fails before any
            // controls are built.
            ExistingViews.Add(accountID, this);

            InitializeComponent();
            var imageList = new ImageList();
            imageList.Images.Add(Images.Active); imageList.Images.Add(Images.Empty);
            grid.ImageList = imageList;
        }

        public void DataBind(long userID)
        { 
            try
            { 
                // Every later call that touches _presenter depends on this line having run.
                _presenter = new RecurrentTasksFormPresenter(userID, this);
                delegateControl1.DataBind(userID, data, m_template);

                LoadData();
                // With no items there is no selection, so the row-specific commands start
                // disabled.
                if (_presenter.Items.Count == 0) EnableDisableButtons(false);
                // The DataView is created only once; later reloads refill the same table, and the
                // view shows the change without rebinding.
                if (grid.DataSource == null)
                {
                    var dv = new DataView(gridDS.Tables[0], null, null, DataViewRowState.CurrentRows);
                    grid.DataSource = dv;
                }
            }
            catch (Exception x)
            {
                // The error is reported and then passed on to the caller.
                HandleException(x); throw x;
            }
        }

        /// <summary>
        /// The tag is boxed as a long so NewRecurrentTaskClickHandler can unbox it with a (long)
        /// cast.
        /// </summary>
        private static ButtonCommand CreateButtonCommand(string text, long tag, CommandEventHandler handler)
        {
            var newButton = new ButtonCommand { Key = "cmdType", Name = "cmdType", Text = text, Tag = tag };
            newButton.Click += handler;
            return newButton;
        }

        private void LoadData()
        {
            _presenter.LoadRecurrentItemJobs();
            
            // Cleared first so that repeated loads do not pile up duplicate menu entries.
            dropDownNew.Commands.Clear();
            bool isNoTypeIncluded;
            var typesDico = _presenter.GetSortedTypes(out isNoTypeIncluded);

            if (isNoTypeIncluded)
            {
                // The no-type entry uses type ID 0 and sits at the top, split from the typed
                // entries by a separator.
                var btnNoType = CreateButtonCommand(Captions.NoTypeActionItem, 0, NewRecurrentTaskClickHandler);
                btnNoType.Image = SelraNia.Client.Resources.Binaries.Resx.Images.icon16_actionmail;
                dropDownNew.Commands.Add(btnNoType);
                dropDownNew.Commands.Add(new SeparatorCommand());
            }

            if (typesDico != null && typesDico.Count > 0)
            {
                foreach (var type in typesDico)
                {
                    var btn = CreateButtonCommand(type.Value, type.Key, NewRecurrentTaskClickHandler);
                    dropDownNew.Commands.Add(btn);
                }             
            }
            FillDataset();
        }

        private void FillDataset()
        {
            // Reuses the existing table when present, so the DataView bound in DataBind keeps
            // pointing at live rows.
            if (gridDS.Tables.Count > 0) gridDS.Tables[0].Rows.Clear();
            else gridDS.Tables.Add(new DataTable());

            foreach (var recItem in _presenter.Items)
            {
                FillDatasetItem(recItem, null);
            }
        }

        /// <summary>
        /// With dr null a new row is built and appended; otherwise the given row is overwritten in
        /// place.
        /// </summary>
        private void FillDatasetItem(CDocDataSet cdoc, DataRow dr)
        {
            CDocDataSet.DocsRow doc = cdoc.PrimaryDoc;
            int asType = doc.DocType;
            bool isNewRow = dr == null;

            // Documents of type 2 are never shown; when an existing row is passed, it is left
            // unchanged.
            if (asType == 2) return;
            if (isNewRow) dr = gridDS.Tables[0].NewRow();

            dr["Name"] = doc.Subject;
            dr["To"] = _presenter.GetRecipientNames(cdoc);
            dr["From"] = _presenter.GetFromUsersNames(cdoc);
            // Stored inverted: an enabled task gets 0 and a disabled one 1, matching the image
            // indexes used in grid_FormattingRow.
            dr["Active"] = _presenter.IsEnabled(cdoc) ? 0 : 1;
            dr["Ref"] = doc.Reference;

            if (isNewRow) gridDS.Tables[0].Rows.Add(dr);
        }

        /// <summary>
        /// Linear scan returning the first row with that Ref, or null when none matches.
        /// </summary>
        private DataRow GetDatasetRow(string refNum)
        {
            foreach (DataRow dr in gridDS.Tables[0].Rows)
            {
                if (refNum == (string)dr["Ref"]) return dr;
            }                       
            return null;
        }

        private string GetSelectedItemRef()
        {
            // Zero or several selected rows yield null, which every caller treats as nothing to
            // do.
            if (grid.SelectedItems.Count == 1)
            {
                var row = grid.SelectedItems[0].GetRow();
                return (string)((DataRowView)(row.DataRow)).Row["Ref"];
            } 
            else return null;
        }
        
        private void OpenSelectedItem()
        {
            string refNum = GetSelectedItemRef();
            if (refNum != null) _presenter.UpdateRecurrenceTask(refNum);
        }

        private void DuplicateGridRow()
        {
            string refNum = GetSelectedItemRef();
            if (refNum != null) _presenter.DuplicateRecurrentTask(refNum);
        }

        private void RemoveGridRow()
        {
            bool noServerUpdate;
            string refNum = GetSelectedItemRef();
            if (refNum != null)
            {
                _presenter.RemoveRecurrentTask(refNum, out noServerUpdate);
                // The local row is removed only when the presenter reports that a server update
                // took place.
                if (!noServerUpdate) { var dr = GetDatasetRow(refNum); gridDS.Tables[0].Rows.Remove(dr); }
            }
        }

        /// <summary>
        /// Replaces the selection with the position of the first row found for refNum; if none is
        /// found the selection stays as it was.
        /// </summary>
        public void SelectGridRow(string refNum)
        {
            foreach (var row in grid.GetRows())
            {
                if (((DataRowView)(row.DataRow)).Row["Ref"] == refNum)
                {
                    grid.SelectedItems.Clear();
                    grid.SelectedItems.Add(row.Position);
                    break;
                }
            }
        }

        private void ToggleDisableButton(GridEXRow row)
        {
            int isActive;
            // A missing or unparsable value leaves isActive at 0, so the button shows checked.
            int.TryParse(((DataRowView)(row.DataRow)).Row["Active"].ToString(), out isActive);

            if (isActive == 1) btnDisable.Checked = false;
            else btnDisable.Checked = true;
        }

        private void OnDisableEnableGridRow()
        {
            if (grid.SelectedItems.Count == 1)
            {
                var row = grid.SelectedItems[0].GetRow();
                var dr = ((DataRowView)(row.DataRow)).Row;
                
                int isActive;
                int.TryParse(dr["Active"].ToString(), out isActive);
                // Flips the cell first; for example 1 becomes 0, the button turns checked, and the
                // presenter receives true because the old value was 1.
                dr["Active"] = isActive == 1 ? 0 : 1;

                ToggleDisableButton(row);
                string refNum = (string)dr["Ref"];
                _presenter.EnableDisableJob(refNum, isActive == 1);
            }
        }

        private void OnSelectionChanged()
        {
            if (grid.SelectedItems.Count > 0)
            {
                EnableDisableButtons(true);
                // Only the first selected row decides the Disable button state.
                var row = grid.SelectedItems[0].GetRow();
                ToggleDisableButton(row);
            }
            else EnableDisableButtons(false);
        }

        private void EnableDisableButtons(bool enable)
        {
            // New and Refresh stay available regardless of selection.
            btnDelete.Enabled = btnDuplicate.Enabled = btnDisable.Enabled = enable;
        }


        private void Loadlayout()
        {
            LoadLayoutAndBoundData(data);
            LoadLayoutSizeAndLocation(data);
        }

        protected override string GetFormSizeConst(CDocDataSet cdoc) { return "RecurrentTaskFormSize"; }
        protected override string GetFormLocationConst(CDocDataSet cdoc) { return "RecurrentTaskFormLocation"; }
        /// <summary>
        /// Hebrew cultures get a separate right-to-left layout key; every other culture, listed or
        /// not, shares the left-to-right key.
        /// </summary>
        protected override string Layout_GetStorageKey(string culture, out bool rtl, CDocDataSet cdoc)
        {
            rtl = false;
            string key = string.Empty;
            switch (culture)
            {
                case "en-US":
                case "de-DE":
                    key = "RecurrentTaskFormLayout";
                    break;
                case "he-HE":
                case "he-IL":
                    key = "RecurrentTaskFormLayoutRTL";
                    rtl = true;
                    break;
                default:
                    key = "RecurrentTaskFormLayout";
                    break;
            }
            return key;
        }

        private void RecurrentTasksForm_Load(object sender, EventArgs e)
        {
            Loadlayout();
        }

        private void RecurrentTasksForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            Log.ClientLog.Debug("===== RecurrentTasksFormClosing - Saving Layout");
            // Layout is saved while closing, before FormClosed removes the form from
            // ExistingViews.
            SaveLayoutSizeAndLocation();
        }

        private void RecurrentTasksForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Removal is keyed by the presenter's user ID, which matches the constructor's key
            // only when DataBind received the same ID.
            if (ExistingViews.ContainsKey(_presenter.UserID))
                ExistingViews.Remove(_presenter.UserID);
        }


        private void NewRecurrentTaskClickHandler(object sender, CommandEventArgs e)
        {
            try
            {
                var btn = (ButtonCommand)e.Command;
                // The tag set in CreateButtonCommand gives the task type, 0 for the no-type entry,
                // and the caption is passed along with it.
                _presenter.AddDraftRecurrenceTask((long)btn.Tag, btn.Text);               
            } 
            catch (Exception ex) { HandleException(ex); }
        }

        private void grid_DoubleClick(object sender, EventArgs e)
        {
            try
            {
                // Only double-clicks on a data record open a task; headers and empty space are
                // ignored.
                if (grid.HitTest() == GridArea.Record)
                {
                    OpenSelectedItem();
                }
            } 
            catch (Exception ex) { HandleException(ex); }
        }

        private void btnDelete_Click(object sender, CommandEventArgs e)
        {
            try { RemoveGridRow(); } 
            catch (Exception ex) { HandleException(ex); }
        }

        private void btnDisable_Click(object sender, CommandEventArgs e)
        {
            try { OnDisableEnableGridRow(); } 
            catch (Exception ex) { HandleException(ex); }
        }

        private void btnDuplicate_Click(object sender, CommandEventArgs e)
        {
            try { DuplicateGridRow(); }
            catch (Exception ex) { HandleException(ex); }
        }

        private void grid_FormattingRow(object sender, RowLoadEventArgs e)
        {
            int isActive;
            // Reads the cell from the row bound to this grid row, so sorting does not change it.
            int.TryParse(((DataRowView)(e.Row.DataRow)).Row["Active"].ToString(), out isActive);
            // Active 0 picks image 0 (Active.png) and 1 picks image 1 (Empty.png) from the
            // designer image list.
            e.Row.Cells["Icon"].Image = imageList.Images[isActive];
        }

        private void grid_SelectionChanged(object sender, EventArgs e)
        {
            try { OnSelectionChanged(); } 
            catch (Exception x) { HandleException(x); }
        }

        public void UpdateGridRow(object sender, EventArgs<RecurrentTaskResult> args)
        {
            try
            { 
                // Results whose data set is not a CDocDataSet are ignored.
                var resultCdoc = args.Argument.DataSet as CDocDataSet;
                if (resultCdoc != null)
                {
                    _presenter.UpdateItemInLists((CDocDataSet)args.Argument.DataSet, args.Argument.Recurrence);

                    // When no row has this Ref, dr is null and FillDatasetItem appends a new row,
                    // so a newly created task appears as well.
                    var dr = GetDatasetRow(resultCdoc.PrimaryDoc.Reference);
                    FillDatasetItem(resultCdoc, dr);
                    SelectGridRow(resultCdoc.PrimaryDoc.Reference);
                }
            }
            catch (Exception x) { HandleException(x); }
        }

        /// <summary>
        /// Rebuilds the menu and all rows from the presenter instead of patching one row.
        /// </summary>
        public void UpdateGridRow(object sender, EventArgs e) { LoadData(); }

        private void grid_ColumnHeaderClick(object sender, ColumnActionEventArgs e)
        {
            var col = e.Column;
            // The designer turns AutomaticSort off, so sorting happens here and only one sort key
            // is ever kept.
            Janus.Windows.GridEX.SortOrder newSortOrder = Janus.Windows.GridEX.SortOrder.Ascending;

            if (grid.RootTable.SortKeys.Count > 0)
            {
                foreach (GridEXSortKey sortKey in grid.RootTable.SortKeys)
                {
                    // Clicking the currently sorted column flips its order; any other column
                    // starts ascending, so two clicks on Name give ascending then descending.
                    if (sortKey.Column == col)
                        newSortOrder = sortKey.SortOrder == Janus.Windows.GridEX.SortOrder.Ascending ? Janus.Windows.GridEX.SortOrder.Descending : Janus.Windows.GridEX.SortOrder.Ascending;
                }
                grid.RootTable.SortKeys.Clear();
            }

            var gridColSortKey = new GridEXSortKey(col, newSortOrder);
            grid.RootTable.SortKeys.Add(gridColSortKey);
        }


        private void btnRefresh_Click(object sender, CommandEventArgs e)
        {
            try { LoadData(); }
            catch (Exception x) { HandleException(x); }
        }
    }
}
