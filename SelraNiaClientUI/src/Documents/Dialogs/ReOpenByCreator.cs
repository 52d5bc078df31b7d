/*
 * Lets a document's creator pick which recipients to reopen it for, and enter a comment. The
 * constructor stores the dataset and loads the translated status names before binding, because the
 * table builder reads both. Grid clicks and cell edits recount the checked rows, so OK stays
 * enabled only while at least one row is checked. A lone recipient is checked automatically, and
 * callers read Comments and SelectedUsersList after OK.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using SelraNia.Client.Common.Spelling;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.Types;
using SRE = SelraNia.Shared.Resources.Enums;
using SR = SelraNia.Shared.Resources;
using System.Data;


namespace SelraNia.Client.UI.Documents.Dialogs
{
    public partial class ReOpenByCreator : BaseOkCancelDialog
    {
        bool m_ReopenAllUsers;
        CDocDataSet DocDS;

        /// <summary>
        /// Maps each StatusEnum value to its translated display text; it is filled in the
        /// constructor and used to label rows in createUsersTable.
        /// </summary>
        Dictionary<StatusEnum, string> statusList = new Dictionary<StatusEnum, string>();


        public ReOpenByCreator(CDocDataSet DocDS)
        {
            InitializeComponent();

            // This runs before any data is bound, so the grid has no rows yet and the call leaves
            // OK disabled.
            countSelected();
            this.DocDS = DocDS;

            statusList = SR.ResourceHelper.GetEnumTranslations<StatusEnum>(SRE.StatusEnum.ResourceManager);

            BindTheUsersGridToUsersTable();
            MarkUser();
        }

        private void BindTheUsersGridToUsersTable()
        {
            //HACK: I don't know why but this is the only way to bind the grid without it having an additional row at the beginning
            //      without and it being uneditable.
            this.BindingContext = new BindingContext();

            this.abJanusGrid1.DataSource = createUsersTable(DocDS);
            
            //Set Edittable Colunm Specified
            this.abJanusGrid1.AllowEdit = Janus.Windows.GridEX.InheritableBoolean.True;
            // Editing is enabled for the whole grid, so these two columns are made read-only to
            // keep them from being changed.
            this.abJanusGrid1.RootTable.Columns["PrincipalID"].EditType = Janus.Windows.GridEX.EditType.NoEdit;
            this.abJanusGrid1.RootTable.Columns["UserStatus"].EditType = Janus.Windows.GridEX.EditType.NoEdit;

            this.abJanusGrid1.RootTable.Columns["PrincipalID"].DataMember = "PrincipalID";
            this.abJanusGrid1.RootTable.Columns["PrincipalName"].DataMember = "PrincipalName";
            this.abJanusGrid1.RootTable.Columns["UserStatus"].DataMember = "UserStatus";

            this.abJanusGrid1.RootTable.Columns["UserStatus"].HasValueList=true;
            this.abJanusGrid1.RootTable.Columns["UserStatus"].ValueList.PopulateValueList(SR.ResourceHelper.GetEnumTranslations<StatusEnum>(SRE.StatusEnum.ResourceManager),"Key","Value");

            abJanusGrid1.Refresh();
        }

        /// <summary>
        /// Adds one row for each recipient right that is not deleted and whose status is Approved,
        /// Rejected, Skipped, ReturnedForEdit or Forwarded. Every other status and every other
        /// right type is left out.
        /// </summary>
        private System.Data.DataTable createUsersTable(CDocDataSet DocDS)
        {
            System.Data.DataTable result = new System.Data.DataTable("ValidUsers");
            result.Columns.Add("PrincipalID", typeof(Int64));
            result.Columns.Add("PrincipalName", typeof(String));
            result.Columns.Add("UserStatus", typeof(string));

            foreach (CDocDataSet.RightsRow row in DocDS.Rights.Rows)
            {
                if ((row.RowState != System.Data.DataRowState.Deleted) && (row.Right == (int)DocRightsEnum.RECIPIENT))
                {
                    if (row.UserStatus == (int)StatusEnum.Approved ||
                        row.UserStatus == (int)StatusEnum.Rejected ||
                        row.UserStatus == (int)StatusEnum.Skipped ||
                        row.UserStatus == (int)StatusEnum.ReturnedForEdit ||
                        row.UserStatus == (int)StatusEnum.Forwarded)
                    {
                        string statusText=string.Empty;
                        
                        // If a status has no translation, TryGetValue sets statusText to null, so
                        // the row is still added but has no status text.
                        statusList.TryGetValue((StatusEnum)row.UserStatus, out statusText);
                     
                        // Each row holds the PrincipalID, the name looked up in the Users table by
                        // that ID, and the translated status, in the same order as the three
                        // columns above.
                        result.Rows.Add(row.PrincipalID, DocDS.Users.FindByPrincipalID(row.PrincipalID).PrincipalName,statusText );

                    }
                }
            }
            return result;
        }

        public string Comments
        {
            get { return txtComments.Text; }
        }

        public bool ReopenAllUsers
        {
            get { return m_ReopenAllUsers; }
            set
            {
                // Every row's check state follows the new value. The grid is disabled while all
                // users are selected, so single rows cannot be unchecked.
                foreach(Janus.Windows.GridEX.GridEXRow row in abJanusGrid1.GetRows())
                    row.IsChecked =value;

                // Setting false unchecks every row, so OK is disabled along with them.
                OKButtonEnabled = value;  //if true the reopen for all users was selected and OK button should be enabled
                abJanusGrid1.UpdateData();

                abJanusGrid1.Enabled = !value;

                m_ReopenAllUsers = value;
                
            }
        }

        public long[] SelectedUsersList
        {
            get
            {
                // If the user selects all users there is no need to pass a specfic list, therefore null is returned
                // else a list of all the users' principal ids are returned.

                System.Collections.ArrayList ids = new System.Collections.ArrayList();

                // Collects the PrincipalID of each row whose Selector cell is true. With 4 rows
                // and 2 checked, a two-element array is returned; with all 4 checked, or with an
                // empty grid where 0 equals 0, the result is null.
                foreach (Janus.Windows.GridEX.GridEXRow row in abJanusGrid1.GetRows())
                {
                    if ((bool)row.Cells["Selector"].Value)
                        ids.Add((Int64)row.Cells["PrincipalID"].Value);
                }

                if (ids.Count == abJanusGrid1.RowCount)
                    return null;
                else
                    return (Int64[])ids.ToArray(typeof(Int64));

            }
        }

        private void abJanusGrid1_CellValueChanged(object sender, Janus.Windows.GridEX.ColumnActionEventArgs e)
        {
            countSelected();
        }

        private void abJanusGrid1_Click(object sender, EventArgs e)
        {
            countSelected();
        }

        /// <summary>
        /// OK is disabled first and re-enabled at the first checked row found, after which the loop
        /// stops. For rows checked false, true, false, OK is enabled at the second row.
        /// </summary>
        private void countSelected()
        {
            this.OKButtonEnabled = false;

            foreach (Janus.Windows.GridEX.GridEXRow row in abJanusGrid1.GetRows())
            {
                if ((bool)row.Cells["Selector"].Value)
                {
                    this.OKButtonEnabled = true;
                    return;
                }
            }
        }

        /// <summary>
        /// When exactly one recipient is listed, it is checked and OK is enabled so the creator
        /// need not tick it; with zero or several rows nothing changes.
        /// </summary>
        void MarkUser()
        {
            if (abJanusGrid1.GetRows().Length == 1)
            {
                abJanusGrid1.GetRow(0).IsChecked = true;
                abJanusGrid1.UpdateData();
                this.OKButtonEnabled = true;

            }
        }

        private void linkLabel1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            SpellingResult spellResults = txtComments.CheckSpelling();
            if (spellResults != SpellingResult.NoErrorsFound)
                SpellCheckHelper.DisplaySpellCheckComplete();
        }

        protected override string HelpTopic
        {
            get
            {
                return "Understanding/actionitemlifecycle.html";
            }
        }
    }
}
