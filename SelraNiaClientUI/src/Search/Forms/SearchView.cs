/*
 * Hosts a saved-search list above a results area in a split container, and exposes both panels'
 * events through one SearchEventsClass object. A search runs like this: HideSearchResultsPanel
 * expands the lower area and shows a progress panel. Then, from any thread, ShowSearchResults
 * binds and reveals the results, or HideSearchResults hides the progress panel and collapses the
 * area again. Both thread-facing methods call themselves again through Control.Invoke when called
 * off the UI thread, so their control work runs on the owning thread. The lower area starts
 * collapsed, as set in the designer code.
 */
using System;
using System.Windows.Forms;
using System.Diagnostics;

using SelraNia.Client.Resources;
using SelraNia.Common;
using SelraNia.Common.Entities;
using SelraNia.Common.DataSets;
using SelraNia.Common.ClientDataSets;
using SelraNia.Client.UI.Search.UserControls;

using SelraNia.Common.Logging;

namespace SelraNia.Client.UI.Search.Forms
{
    public class SearchView : BaseListViewer
    {
        /// <summary>
        /// Stores no handlers of its own. Each event's add and remove go straight to the matching
        /// event on the list or results panel, so subscribers are attached to the panel itself, and
        /// removal needs the same delegate that was added.
        /// </summary>
        public class SearchEventsClass
        {
            /// <summary>
            /// The panel is fetched through this view's getters on every add or remove rather than
            /// cached, so subscribing only works once the view's InitializeComponent has created
            /// the panels.
            /// </summary>
            private SearchView searchView;

            public SearchEventsClass(SearchView searchView)
            {
                this.searchView = searchView;
            }

            /// <summary>
            /// This event and the ones through RefreshView forward to the list panel. Most keep the
            /// panel event's name with a Search prefix or suffix.
            /// </summary>
            public event EventHandler<DataRowEventArgs> SearchRun
            {
                add { searchView.GetSearchListPanel.RunSearch += value; }
                remove { searchView.GetSearchListPanel.RunSearch -= value; }
            }

            public event EventHandler SearchNew
            {
                add { searchView.GetSearchListPanel.NewSearch += value; }
                remove { searchView.GetSearchListPanel.NewSearch -= value; }
            }

            public event EventHandler<DataRowEventArgs> SearchSelectionChanged
            {
                add { searchView.GetSearchListPanel.SelectionChanged += value; }
                remove { searchView.GetSearchListPanel.SelectionChanged -= value; }
            }

            public event EventHandler<DataRowEventArgs> SearchOpen
            {
                add { searchView.GetSearchListPanel.OpenSearch += value; }
                remove { searchView.GetSearchListPanel.OpenSearch -= value; }
            }

            public event EventHandler<DataRowEventArgs> SearchDelete
            {
                add { searchView.GetSearchListPanel.DeleteSearch += value; }
                remove { searchView.GetSearchListPanel.DeleteSearch -= value; }
            }

            public event EventHandler<DataRowEventArgs> SearchToggleEnabled
            {
                add { searchView.GetSearchListPanel.ToggleEnabledSearch += value; }
                remove { searchView.GetSearchListPanel.ToggleEnabledSearch -= value; }
            }

            public event EventHandler<DataRowEventArgs> SearchToggleFavorite
            {
                add { searchView.GetSearchListPanel.ToggleFavoriteSearch += value; }
                remove { searchView.GetSearchListPanel.ToggleFavoriteSearch -= value; }
            }

            public event EventHandler<DataRowEventArgs> SearchPermissions
            {
                add { searchView.GetSearchListPanel.SearchPermissions += value; }
                remove { searchView.GetSearchListPanel.SearchPermissions -= value; }
            }

            public event EventHandler FilterSearches
            {
                add { searchView.GetSearchListPanel.FilterSearches += value; }
                remove { searchView.GetSearchListPanel.FilterSearches -= value; }
            }

            public event EventHandler RefreshView
            {
                add { searchView.GetSearchListPanel.RefreshView += value; }
                remove { searchView.GetSearchListPanel.RefreshView -= value; }
            }

            /// <summary>
            /// From here to the end of the class, every event forwards to the results panel instead
            /// of the list panel.
            /// </summary>
            public event EventHandler<DataRowEventArgs> ResultsSelectionChanged
            {
                add { searchView.GetSearchResultsPanel.SelectionChanged += value; }
                remove { searchView.GetSearchResultsPanel.SelectionChanged -= value; }
            }

            public event EventHandler<DataRowEventArgs> ResultsTaskReopen
            {
                add { searchView.GetSearchResultsPanel.TaskReopen += value; }
                remove { searchView.GetSearchResultsPanel.TaskReopen -= value; }
            }

            public event EventHandler<DataRowEventArgs> ResultsTaskReject
            {
                add { searchView.GetSearchResultsPanel.TaskReject += value; }
                remove { searchView.GetSearchResultsPanel.TaskReject -= value; }
            }

            public event EventHandler<DataRowEventArgs> ResultsTaskFreeze
            {
                add { searchView.GetSearchResultsPanel.TaskFreeze += value; }
                remove { searchView.GetSearchResultsPanel.TaskFreeze -= value; }
            }

            public event EventHandler<DataRowEventArgs> ResultsTaskForward
            {
                add { searchView.GetSearchResultsPanel.TaskForward += value; }
                remove { searchView.GetSearchResultsPanel.TaskForward -= value; }
            }

            public event EventHandler<DataRowEventArgs> ResultsTaskDelete
            {
                add { searchView.GetSearchResultsPanel.TaskDelete += value; }
                remove { searchView.GetSearchResultsPanel.TaskDelete -= value; }
            }

            public event EventHandler<DataRowEventArgs> ResultsTaskClose
            {
                add { searchView.GetSearchResultsPanel.TaskClose += value; }
                remove { searchView.GetSearchResultsPanel.TaskClose -= value; }
            }

            public event EventHandler<DataRowEventArgs> ResultsDecisionPublish
            {
                add { searchView.GetSearchResultsPanel.DecisionPublish += value; }
                remove { searchView.GetSearchResultsPanel.DecisionPublish -= value; }
            }

            public event EventHandler<DataRowEventArgs> ResultsDecisionFreeze
            {
                add { searchView.GetSearchResultsPanel.DecisionFreeze += value; }
                remove { searchView.GetSearchResultsPanel.DecisionFreeze -= value; }
            }
            
            public event EventHandler<DataRowEventArgs> ResultsDecisionReopen
            {
                add { searchView.GetSearchResultsPanel.DecisionReopen += value; }
                remove { searchView.GetSearchResultsPanel.DecisionReopen -= value; }
            }

            public event EventHandler<DataRowEventArgs> ResultsDecisionDelete
            {
                add { searchView.GetSearchResultsPanel.DecisionDelete += value; }
                remove { searchView.GetSearchResultsPanel.DecisionDelete -= value; }
            }

            public event EventHandler<DataRowEventArgs> ResultsDocumentOpen
            {
                add { searchView.GetSearchResultsPanel.DocumentOpen += value; }
                remove { searchView.GetSearchResultsPanel.DocumentOpen -= value; }
            }

            /// <summary>
            /// Forwards to the panel's DocRestore, whose name differs from this event's name.
            /// </summary>
            public event EventHandler<DataRowEventArgs> ResultsDocumentRestore
            {
                add { searchView.GetSearchResultsPanel.DocRestore += value; }
                remove { searchView.GetSearchResultsPanel.DocRestore -= value; }
            }

            /// <summary>
            /// Forwards to the panel's ContainingFolder event.
            /// </summary>
            public event EventHandler<DataRowEventArgs> ResultsDocumentOpenContainingFolder
            {
                add { searchView.GetSearchResultsPanel.ContainingFolder += value; }
                remove { searchView.GetSearchResultsPanel.ContainingFolder -= value; }
            }
        }

        /// <summary>
        /// Created once in the constructor and handed out unchanged by SearchEvents.
        /// </summary>
        private SearchEventsClass searchEvents;
        /// <summary>
        /// Stays null until HideSearchResultsPanel first runs. After that it stays in Panel2 next
        /// to the results panel for the life of the view.
        /// </summary>
        private ProgressPanel progressPanel;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private SearchListPanel searchListPanel;
        private SearchResultsPanel searchResultsPanel;

        /// <summary>
        /// Match the signatures of ShowSearchResults and HideSearchResults, so each method can pass
        /// itself to Invoke when it is called off the UI thread.
        /// </summary>
        private delegate void ShowSearchResultsDelegate(CDocDataSet results, EntityIDDataSet dsIDs);
        private delegate void HideSearchResultsDelegate();

        public SearchView()
        {
            // Takes the base viewer's toolStrip out of the control collection before the designer
            // layout is built, so it is not laid out in this view.
            Controls.Remove(toolStrip);
            InitializeComponent();

            // Created after InitializeComponent, because its events reach the panels through
            // getters that return null until then.
            searchEvents = new SearchEventsClass(this);
            // These lines run after InitializeComponent and so override it. The designer sets
            // ShowBottomPanel to true, but the view ends with it false, and the results panel
            // starts hidden inside the collapsed area.
            searchResultsPanel.Visible = false;
            ShowBottomPanel = false ;
            DuplicateVisiblity = false;
        }

        [System.ComponentModel.Browsable(false)]
        public SearchListPanel GetSearchListPanel
        {
            [System.Diagnostics.DebuggerNonUserCode()]
            get { return searchListPanel; }
        }

        [System.ComponentModel.Browsable(false)]
        public SearchResultsPanel GetSearchResultsPanel
        {
            [System.Diagnostics.DebuggerNonUserCode()]
            get { return searchResultsPanel; }
        }

        public void ShowSearches(CEntityList cEntityList)
        {
            // A null list is ignored, and the previous binding stays in place.
            if (cEntityList == null)
            {
                return;
            }

            searchListPanel.Bind(cEntityList);
        }

        /// <summary>
        /// Can be called from any thread. On the UI thread it binds the results, makes the panel
        /// visible and expands the lower area.
        /// </summary>
        public void ShowSearchResults(CDocDataSet cDocDs, EntityIDDataSet dsIDs)
        {
            // See if we need to use invoke
            try
            {
            // Invoke blocks the caller until the UI thread has run this same method with the same
            // arguments. That second call then takes the else branch.
            if (this.InvokeRequired)
            {
                ShowSearchResultsDelegate sd = new ShowSearchResultsDelegate(ShowSearchResults);
                this.Invoke(sd, new object[] { cDocDs, dsIDs });
            }
            else
            {
                // Don't show results pane if result is null or count of Docs is zero
                if (splitContainer1.Panel2Collapsed)
                {
                    // The empty check applies only while the area is collapsed. Example: collapsed
                    // with Docs.Count 0 returns and nothing is shown. After HideSearchResultsPanel
                    // has expanded the area, an empty or null set still goes to the panel.
                    if (cDocDs == null || cDocDs.Docs.Count == 0)
                    {
                           return;
                    }
                }

                // The steps run in the order reset, bind, show, expand, so the panel holds the new
                // set before it becomes visible.
                searchResultsPanel.ResetIndex();
                searchResultsPanel.SetResultsDataSet(cDocDs, dsIDs, false);
                searchResultsPanel.Visible = true;
                splitContainer1.Panel2Collapsed = false;
                }
            }
            catch (ObjectDisposedException ode)
            {
                // This is reached when the view is already disposed, for example when it was
                // closed while a search on another thread was still running. The exception is only
                // logged at debug level and the results are dropped.
                Log.ClientLog.Debug(ode.Message,ode);
            }
        }

        public override string FilterComboText
        {
            // Reads and writes straight through to the list panel's SearchesFilterString.
            get { return searchListPanel.SearchesFilterString; }
            set { searchListPanel.SearchesFilterString = value; }
        }

        /// <summary>
        /// Called when a search starts. It hides old results and shows the progress panel in the
        /// lower area. It has no InvokeRequired check, so it must be called on the UI thread.
        /// </summary>
        public void HideSearchResultsPanel()
        {
            searchResultsPanel.Visible = false;

            // The progress panel is created and added once, then reused. The panel is expanded
            // on every search, since HideSearchResults collapses it after a failed one.
            if (progressPanel == null)
            {
                progressPanel = new ProgressPanel();
                splitContainer1.Panel2.Controls.Add(progressPanel);
            }
            splitContainer1.Panel2Collapsed = false;

            // Forces Panel2 to repaint at once after it is expanded, instead of waiting for the
            // next paint message.
            splitContainer1.Panel2.Refresh();
            progressPanel.Show();
        }

        /// <summary>
        /// Can be called from any thread. progressPanel is created only in HideSearchResultsPanel,
        /// so that method must have run on this view first.
        /// </summary>
        public void HideSearchResults()
        {
            if (this.InvokeRequired)
            {
                HideSearchResultsDelegate hsrd = new HideSearchResultsDelegate(HideSearchResults);

                this.Invoke(hsrd);
            }
            else
            {
                progressPanel.Hide();
                // Collapsing here hides the failed search's area until HideSearchResultsPanel
                // expands it again for the next search.
                splitContainer1.Panel2Collapsed = true;
            }
        }

        [System.ComponentModel.Browsable(false)]
        public override bool ButtonRefreshListEnable
        {
            [System.Diagnostics.DebuggerNonUserCode()]
            get { return searchListPanel.ButtonRefreshListEnable; }
            [System.Diagnostics.DebuggerNonUserCode()]
            set { searchListPanel.ButtonRefreshListEnable = value; }
        }

        /// <summary>
        /// Gives subscribers one object for every list and results event, so they do not have to
        /// reach into the panels.
        /// </summary>
        public SearchEventsClass SearchEvents
        {
            [System.Diagnostics.DebuggerNonUserCode()]
            get { return searchEvents; }
        }

        protected override string HelpTopic
        {
            // The same help topic that SearchResultsView returns.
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SearchView));
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.searchListPanel = new SelraNia.Client.UI.Search.UserControls.SearchListPanel();
            this.searchResultsPanel = new SelraNia.Client.UI.Search.UserControls.SearchResultsPanel();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.SuspendLayout();
            // 
            // mainPanel
            // 
            this.mainPanel.AccessibleDescription = null;
            this.mainPanel.AccessibleName = null;
            resources.ApplyResources(this.mainPanel, "mainPanel");
            this.mainPanel.BackgroundImage = null;
            // 
            // ilGridImages
            // 
            resources.ApplyResources(this.ilGridImages, "ilGridImages");
            // 
            // splitContainer1
            // 
            this.splitContainer1.AccessibleDescription = null;
            this.splitContainer1.AccessibleName = null;
            resources.ApplyResources(this.splitContainer1, "splitContainer1");
            this.splitContainer1.BackgroundImage = null;
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.AccessibleDescription = null;
            this.splitContainer1.Panel1.AccessibleName = null;
            resources.ApplyResources(this.splitContainer1.Panel1, "splitContainer1.Panel1");
            this.splitContainer1.Panel1.BackgroundImage = null;
            this.splitContainer1.Panel1.Controls.Add(this.searchListPanel);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.AccessibleDescription = null;
            this.splitContainer1.Panel2.AccessibleName = null;
            resources.ApplyResources(this.splitContainer1.Panel2, "splitContainer1.Panel2");
            this.splitContainer1.Panel2.BackgroundImage = null;
            this.splitContainer1.Panel2.Controls.Add(this.searchResultsPanel);
            this.splitContainer1.Panel2Collapsed = true;
            // 
            // searchListPanel
            // 
            this.searchListPanel.AccessibleDescription = null;
            this.searchListPanel.AccessibleName = null;
            resources.ApplyResources(this.searchListPanel, "searchListPanel");
            this.searchListPanel.BackColor = System.Drawing.Color.WhiteSmoke;
            this.searchListPanel.BackgroundImage = null;
            this.searchListPanel.EnableAddNew = true;
            this.searchListPanel.EnableDelete = true;
            this.searchListPanel.EnableExecute = true;
            this.searchListPanel.EnableOpen = true;
            this.searchListPanel.EnablePermissions = true;
            this.searchListPanel.EnableToggleFavorite = true;
            this.searchListPanel.IsFavorite = false;
            this.searchListPanel.Name = "searchListPanel";
            // 
            // searchResultsPanel
            // 
            this.searchResultsPanel.AccessibleDescription = null;
            this.searchResultsPanel.AccessibleName = null;
            resources.ApplyResources(this.searchResultsPanel, "searchResultsPanel");
            this.searchResultsPanel.BackColor = System.Drawing.Color.WhiteSmoke;
            this.searchResultsPanel.BackgroundImage = null;
            this.searchResultsPanel.EnableClose = true;
            this.searchResultsPanel.EnableDelete = true;
            this.searchResultsPanel.EnableForward = true;
            this.searchResultsPanel.EnableFreeze = true;
            this.searchResultsPanel.EnablePublish = true;
            this.searchResultsPanel.EnableReject = true;
            this.searchResultsPanel.EnableReopen = true;
            this.searchResultsPanel.Name = "searchResultsPanel";
            // 
            // SearchView
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = null;
            this.Controls.Add(this.splitContainer1);
            this.Name = "SearchView";
            this.ShowBottomPanel = true;
            this.ShowDelegateBar = true;
            this.ShowToggleActive = true;
            this.ShowBestPractice = false;
            this.Controls.SetChildIndex(this.mainPanel, 0);
            this.Controls.SetChildIndex(this.splitContainer1, 0);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
