/*
 * Shows one set of document search results in a form that holds a single SearchResultsPanel, with
 * delete and publish turned off in the designer. Callers pass the result and ID data sets to
 * ShowSearchResults, and use GetSearchResultsPanel to wire up the panel's events themselves.
 */
using System.Windows.Forms;

using SelraNia.Client.Resources;
using SelraNia.Common;
using SelraNia.Common.Entities;
using SelraNia.Common.DataSets;
using SelraNia.Common.ClientDataSets;
using SelraNia.Client.UI.Search.UserControls;

using SelraNia.Common.Logging;

namespace SelraNia.Client.UI.Search.Forms
{
    public class SearchResultsView : BaseListViewer
    {
        private System.ComponentModel.IContainer components;
        private SearchResultsPanel searchResultsPanel;

        public SearchResultsView()
        {
            InitializeComponent();
            // Set after InitializeComponent, so DuplicateVisiblity is false once construction
            // ends.
            DuplicateVisiblity = false;
        }

        [System.ComponentModel.Browsable(false)]
        public SearchResultsPanel GetSearchResultsPanel
        {
            get { return searchResultsPanel; }
        }

        public void ShowSearchResults(CDocDataSet cDocDs, EntityIDDataSet dsIDs)
        {
            // A null result set leaves the panel's current contents in place. A null dsIDs is not
            // checked and is passed on.
            if (cDocDs == null)
            {
                return;
            }

            // The third argument is false here, the same as SearchView passes.
            searchResultsPanel.SetResultsDataSet(cDocDs, dsIDs, false);
            this.ResumeLayout();
        }

        protected override string HelpTopic
        {
            get { return "working_with_selrania_in_outlook/search.html"; }
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.searchResultsPanel = new SelraNia.Client.UI.Search.UserControls.SearchResultsPanel();
            this.SuspendLayout();
            // 
            // searchResultsPanel
            // 
            this.searchResultsPanel.BackColor = System.Drawing.Color.WhiteSmoke;
            this.searchResultsPanel.EnableClose = true;
            this.searchResultsPanel.EnableDelete = false;
            this.searchResultsPanel.EnableForward = true;
            this.searchResultsPanel.EnableFreeze = true;
            this.searchResultsPanel.EnablePublish = false;
            this.searchResultsPanel.EnableReject = true;
            this.searchResultsPanel.EnableReopen = true;
            this.searchResultsPanel.EnableRestore = true;
            this.searchResultsPanel.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.searchResultsPanel.Location = new System.Drawing.Point(0, 0);
            this.searchResultsPanel.Name = "searchResultsPanel";
            this.searchResultsPanel.ResultsIDs = null;
            this.searchResultsPanel.SelectedIndex = -3;
            this.searchResultsPanel.Size = new System.Drawing.Size(679, 487);
            this.searchResultsPanel.TabIndex = 3;
            // 
            // SearchResultsView
            // 
            this.ClientSize = new System.Drawing.Size(679, 487);
            this.Controls.Add(this.searchResultsPanel);
            this.MinimumSize = new System.Drawing.Size(687, 521);
            this.Name = "SearchResultsView";
            this.ShowDelegateBar = true;
            this.Text = "Drill Down Search Results";
            this.Controls.SetChildIndex(this.searchResultsPanel, 0);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
