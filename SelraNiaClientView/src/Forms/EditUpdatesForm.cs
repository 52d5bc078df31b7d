/*
 * Lets the user edit the descriptions of editable activity updates in a modal dialog: a list shows
 * the updates and an HTML editor edits the selected one. On load a presenter fetches data
 * asynchronously and hands it back through SetData, which merges in the caller's item data, fills
 * the list and enables the editor. Switching rows writes the editor's HTML and a plain-text copy
 * back into the activity row held in the list item's Tag. On close the form asks about unsaved
 * edits, merges changes back into the caller's data when saving, sets the shared IsDirty flag and
 * raises ViewClosed.
 */
namespace SelraNia.Client.View.Forms
{
    using System;
    using System.Windows.Forms;

    using SelraNia.Client.Common;
    using SelraNia.Client.Common.View;
    using SelraNia.Client.Presenters;
    using SelraNia.Client.Presenters.Forms;
    using SelraNia.Client.UI.MessageBoxExLib;
    using SelraNia.Common;
    using SelraNia.Common.ClientDataSets;
    using SelraNia.Shared.Resources;
    using System.Data;
using SelraNia.Common.Utilities;
using SelraNia.Client.View.Properties;
using Forms = System.Windows.Forms;

    public partial class EditUpdatesForm : BaseForm, IEditUpdatesView
    {
        /// <summary>
        /// Dataset returned by the presenter; null until SetData runs, which HasChanges treats as
        /// nothing to save.
        /// </summary>
        private CDocDataSet _ds;
        private EditUpdatesFormPresenter _presenter;
        /// <summary>
        /// Caller-supplied data, merged with _ds on load and merged back on save; it must be set
        /// before the form closes, because ViewClosed reads its PrimaryDoc.
        /// </summary>
        private CDocDataSet _itemData;
        public CDocDataSet ItemData
        {
            get
            {
                return this._itemData;
            }
            set
            {
                _itemData = value;
            }
        }

        private ListViewItem _selectedRow;
        /// <summary>
        /// The editor's HTML as reported right after a row was loaded, used by UpdateLastRow to
        /// tell whether the user changed it.
        /// </summary>
        private string richDescription;
        /// <summary>
        /// Set on any key the editor's browser previews, including keys that do not alter text, so
        /// it may flag a change that HasChanges would not see.
        /// </summary>
        private bool dirtyFlag = false;

        // This one is intended to be as static as possible. 
        // IsDirty MUST be true if the respective data source has changed in any way
        // so that the calling module knows to refresh as needed
        private static bool _isDirty;

        public long UserId
        {
            get { return this.userID; }
            set { this.userID = value; }
        }

        /// <summary>
        /// Reads and writes the static field, so a true value set by one instance is seen by every
        /// later instance until something resets it.
        /// </summary>
        public bool IsDirty
        {
            get
            {
                return _isDirty;
            }
            set
            {
                _isDirty = value;
            }
        }

        public event EventHandler<EventArgs<EntityViewDetails>> ViewClosed;

        public void ShowModal()
        {
            this.StartPosition = FormStartPosition.CenterParent;
            this.ShowDialog();
        }

        public void OnBeforeExitPoint()
        {
        }

        public void OnAfterExitPoint()
        {
        }

        public EditUpdatesForm()
        {
            // The editor and ribbon tab stay disabled and the loader image stays shown until
            // SetData delivers the data.
            this.InitializeComponent();

            this.ribbonTinyMCEEditor1.AllowMergeRibbon = true;

            this.ribbon1.Tabs[0].Visible = false;

            this.grpProperties.Visible = false;
            this.ribbonTab1.Enabled = false;
            
            this.ribbonTinyMCEEditor1.Enabled = false;

            // Zero width hides the ActivityID column while its text stays in each item.
            this.UpdateList.Columns[0].Width = 0;

            this.LoaderImage.Image = SelraNia.Client.Resources.Graphics.ImagesByContext.Pictures.Loader;

            if (this.ribbonTinyMCEEditor1 != null)
            {
                this.ribbonTinyMCEEditor1.webBrowserKeyPressed += new PreviewKeyDownEventHandler(OnTextChange);
            }
        }

        private void EditUpdatesForm_Load(object sender, EventArgs e)
        {
            // The presenter is created here, so UserId must be assigned before the form loads, and
            // SetData cannot run before this line.
            this._presenter = new EditUpdatesFormPresenter(this.userID, this);
            this.HandleChildControlsRibbons(this.Controls);
            this.HandleChildControlsSpellCheck(this.Controls);
            this._presenter.GetDataAsync();
        }

        private void LoadList()
        {
            // Only current rows, newest ActivityID first.
            DataView dv = new DataView(_ds.Activities, null, "ActivityID DESC", DataViewRowState.CurrentRows);
            this.UpdateList.Items.Clear();

            foreach (DataRowView row in dv)
            {
                // Rows the user may not edit are left out of the list entirely.
                if (((CDocDataSet.ActivitiesRow)row.Row).CanEdit)
                {
                    var thisItem = new ListViewItem(row["ActivityID"].ToString());
                    thisItem.SubItems.Add(row["CreatedOn"].ToString());
                    // Newlines become spaces so each description fits on one list line.
                    thisItem.SubItems.Add(row["Description"].ToString().Replace('\n', ' '));

                    // The Tag holds the DataRow itself, so edits made through the list item go
                    // straight into the dataset.
                    thisItem.Tag = row.Row;
                    this.UpdateList.Items.Add(thisItem);
                }
            }

        }

        delegate void SetDataDelegate(CDocDataSet ds);
        public void SetData(CDocDataSet ds)
        {
            // When called from a thread other than the UI thread, the call is re-dispatched onto
            // it and this invocation returns.
            if (this.InvokeRequired)
            {
                this.Invoke(new SetDataDelegate(SetData), new object[] { ds });
                return;
            }
            this._ds = ds;

            this._presenter.MergeDataFromCaller(_ds, this._itemData);
            this.LoadList();
            this.ribbonTab1.Enabled = true;
            this.ribbonTinyMCEEditor1.Enabled = true;
            this.LoaderImage.Visible = false;
        }

        private bool HasChanges()
        {
            if (this._ds == null)
                return false;

            // GetChanges returns null when no row was added, modified or deleted.
            DataTable changes = this._ds.Activities.GetChanges();
            if (changes != null && changes.Rows.Count > 0)
                return true;
            else
                return false;
        }

        private void HandleFormClosing(out bool userCancelled, out bool hasChanges, out bool saveChanges)
        {
            userCancelled = false;
            hasChanges = false;
            saveChanges = false;

            // Save and Close sets ignoreChanges, which skips the prompt; the closing handler then
            // saves anyway.
            if (ignoreChanges)
                return;

            // Only keystrokes in the editor set dirtyFlag; edits made any other way are found by
            // checking the dataset for changes.
            hasChanges = HasChanges();
            if (dirtyFlag || hasChanges)
            {
                var result = PromptSaveChanges();

                if (result == DialogResult.Cancel)
                {
                    userCancelled = true;
                    return;
                }

                // Answering No leaves all three flags false except hasChanges, so nothing is
                // merged.
                if (result == DialogResult.Yes)
                    saveChanges = true;
            }
        }

        private void UpdateLastRow()
        {
            // Runs only when a row is selected and the editor's HTML differs from what was loaded,
            // so an untouched row is never rewritten.
            if (_selectedRow != null && this.richDescription != this.ribbonTinyMCEEditor1.HtmlContent)
            {
                var txt = this.ribbonTinyMCEEditor1.HtmlContent.ToString();
                string txtdescription = HtmlTool.ConvertToText(txt, HtmlTool.Method.Regex);
                txtdescription = txtdescription.Replace('\n', ' ');
                
                ListViewItem LVI = this.UpdateList.Items[_selectedRow.Index];
                ((CDocDataSet.ActivitiesRow)this._selectedRow.Tag).RichDescription = this.ribbonTinyMCEEditor1.HtmlContent;
                ((CDocDataSet.ActivitiesRow)this._selectedRow.Tag).Description = txtdescription;

                // The last subitem is the Description column.
                LVI.SubItems[LVI.SubItems.Count - 1].Text = txtdescription;
            }
        }

        private string UpdateNewRow()
        {
            _selectedRow = this.UpdateList.SelectedItems[0];

            string txt;

            // A row with plain text but no HTML gets HTML built from its plain description, so
            // older text-only updates still open in the editor.
            if (((CDocDataSet.ActivitiesRow)this._selectedRow.Tag).RichDescription == "" && ((CDocDataSet.ActivitiesRow)this._selectedRow.Tag).Description != "")
            {
                txt = ((CDocDataSet.ActivitiesRow)this._selectedRow.Tag).GetRichDescription();
            }
            else
            {
                txt = ((CDocDataSet.ActivitiesRow)this._selectedRow.Tag).RichDescription;
            }
            
             
            this.ribbonTinyMCEEditor1.HtmlContent = txt;

            // Returns what the editor reports rather than txt, so the later comparison in
            // UpdateLastRow is against the editor's own form of the content.
            return this.ribbonTinyMCEEditor1.HtmlContent;
        }

        private void OnTextChange(object sender, Forms.PreviewKeyDownEventArgs e)
        {
            this.dirtyFlag = true;
        }

        private void EditUpdatesForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Pushes the open row's edits into the dataset first, so HasChanges can see them.
            UpdateLastRow();

            bool userCancelled, hasChanges, saveChanges;
            this.HandleFormClosing(out userCancelled, out hasChanges, out saveChanges);

            if (userCancelled)
            {
                e.Cancel = true;
                return;
            }

            if (saveChanges || ignoreChanges)
            {
                this._presenter.MergeChanges(_ds, _itemData);
                IsDirty = true;
                LocalizedMessageBox.Show(SelraNia.Client.View.Properties.Resources.EditRespnsesSaveChanges, Captions.SelraNia,
                                                     MessageBoxExButtons.OK, MessageBoxIcon.Exclamation, true, "SelraNia.Client.View.EditUpdatesForm.FormClosed");
            }


            if (this.ViewClosed != null)
            {
                // Raised whether the changes were saved or discarded, but not when the user
                // cancels the close.
                this.ViewClosed(this, new EventArgs<EntityViewDetails>(new EntityViewDetails(this.userID, _itemData.PrimaryDoc.DocID, ViewType.Outlook)));
            }
        }

        private void Close_Click(object sender, Janus.Windows.Ribbon.CommandEventArgs e)
        {
            // Marks the close as a save, so the closing handler merges changes without asking.
            this.ignoreChanges = true;
            this.Close();
        }

        private void UpdateList_SelectedIndexChanged(object sender, EventArgs e)
        {
            // With single selection, moving to another row first raises this event with nothing
            // selected; that pass saves the previous row before the new one loads.
            if (this.UpdateList.SelectedItems.Count == 0)
            {
                UpdateLastRow();
                return;
            }

            //Selecting another edit update
            richDescription = UpdateNewRow();
        }

        private void EditUpdatesForm_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // KeyPreview is on, so Escape reaches the form even when a child control has
                // focus; this close goes through the save prompt.
                if (e.KeyCode == Keys.Escape)
                {
                    Close();
                }
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
        }

        private void ribbonTinyMCEEditor1_KeyPress(object sender, KeyPressEventArgs e)
        {
            try
            {
                // Keys.Escape cast to byte is 27, the Escape character code, so this matches
                // Escape as a typed character.
                if (e.KeyChar == (byte)Keys.Escape)
                {
                    Close();
                }
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
        }

        private void btnCheckSpelling_Click(object sender, Janus.Windows.Ribbon.CommandEventArgs e)
        {
            try
            {
                spellCheckRunning = true;
                this.OnCheckSpelling();
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
            finally
            {
                // Cleared in finally so the flag resets even when the spell check throws.
                spellCheckRunning = false;
            }

        }

        private void EditUpdatesForm_Resize(object sender, EventArgs e)
        {
            // Description takes the remaining width: with a split container 800 wide and CreatedOn
            // 120 wide, it becomes 800 - 120 - 5 = 675.
            UpdateList.Columns[UpdateList.Columns.Count - 1].Width = splitContainer1.Width - UpdateList.Columns[UpdateList.Columns.Count - 2].Width - 5;
        }
    }
}
