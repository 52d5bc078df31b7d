/*
 * A modal dialog that searches a local user cache as the user types, lists the matches, and lets
 * the user move chosen entries into a recipients box. A text change schedules a one-shot timer;
 * when it fires, a background thread queries UsersDataBase.UsersCache and marshals the results to
 * the UI thread, which fills the list in batches of ten. A newer search flags older ones through
 * shared SearchThreadInfo objects and a pending flag, each guarded by its own lock, so stale
 * results are dropped. The checkbox filter is read from local storage on load and written back on
 * confirm, and ResolvedNames exposes the chosen users to the caller.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using System.Windows.Forms;
using SelraNia.Client.Process.Proxy;
using SelraNia.Client.UI.Utils;
using SelraNia.Common.Logging;
using SelraNia.Common.LocalDatabase;
using SelraNia.Client.Common.Resolve;
using SelraNia.Client.UI.CommonControls;

namespace SelraNia.Client.UI.UserResolver
{
    public class ABUsersResolver : Form
    {
        /// <summary>
        /// One entry per search thread that has been started and has not yet finished; guarded by
        /// _searchInfoLock because the timer thread adds entries and search threads remove them.
        /// </summary>
        List<SearchThreadInfo> _searchThreadInfoList = new List<SearchThreadInfo>();
        /// <summary>
        /// Used only in PerformSearch, so that search threads take turns checking their abort flag
        /// and clearing _searchPending.
        /// </summary>
        readonly object _populatePendingLock = new object();
        readonly object _searchInfoLock = new object();
        readonly object _searchPendingLock = new object();
        /// <summary>
        /// Debounce delay in milliseconds for typing; a checkbox change searches with no delay.
        /// </summary>
        const int SEARCH_DELAY = 1000;

        int _minSearchStringLength = 3;
        /// <summary>
        /// True from the moment a search is scheduled until a search that was not aborted finishes
        /// its query; PopulateSearchResults checks it so that results from an older search are not
        /// drawn over a newer one. Guarded by _searchPendingLock.
        /// </summary>
        bool _searchPending;

        System.Threading.Timer _searchStartTimer;
        string _selectButtonText;
        int _searchThreadCount;

        private IContainer components;
        private CheckBox cbABUsers;
        private Label lblSearchInput;
        private TextBox tbSearchInput;
        private Button btnSelect;
        private ListView listUsers;
        private ColumnHeader colEmail;
        private ColumnHeader colImage;
        private ColumnHeader colUserName;
        private Button btnOk;
        private Button btnCancel;
        private ColumnHeader jobTitle;
        private ImageList imageList1;
        private RecipientsTextBoxV2 userBox;

        public string SearchString 
        {
            get { return tbSearchInput.Text; }
            set { tbSearchInput.Text = value; }
        }

        /// <summary>
        /// The getter reads the button's current text, not _selectButtonText.
        /// </summary>
        public string SelectButtonText {
            get
            {
                return btnSelect.Text;
            }
            set
            {
                _selectButtonText = value;
                btnSelect.Text = _selectButtonText;
            }
        }

        /// <summary>
        /// The users the caller receives, taken from the recipients box rather than from the result
        /// list.
        /// </summary>
        public List<IResolvable> ResolvedNames
        {
            get {
                return userBox.ResolvedNames;
            }
        }

        /// <summary>
        /// Texts shorter than this value clear the list instead of searching; the default of 3
        /// means "ab" clears and "abc" searches.
        /// </summary>
        public int MinSearchStringLength
        {
            get { return _minSearchStringLength; }
            set { _minSearchStringLength = value; }
        }

        public ABUsersResolver()
        {
            InitializeComponent();
        }
        
        /// <summary>
        /// Persists the filter checkbox before closing, so the next LoadUserFilterSetting sees the
        /// choice made here.
        /// </summary>
        void Confirm() 
        {
            SaveUserFilterSetting();
            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// Schedules a single search of the current text after delay milliseconds. A negative delay
        /// throws before any state is touched.
        /// </summary>
        void StartNewSearch(int delay)
        {
            if (delay < 0) 
            {
                throw new ArgumentOutOfRangeException("delay");
            }

            Debug("Start new search");

            // Disposing the previous timer is what makes typing debounce: each keystroke within
            // 1000 ms cancels the search scheduled by the keystroke before it.
            ResetTimer();

             //If the text is not the desired length, clear the results from previous search and return:
            if (tbSearchInput.Text.Length < _minSearchStringLength)
            {
                ClearResults();
                return;
            }

            // Flag searches already running so their results are dropped. Setting `_searchPending`
            // then makes any population loop that is still drawing stop at its next check. Both
            // happen before the timer starts, so a zero-delay search is never flagged by them.
            AbortAllSearchThreads();
            lock(_searchPendingLock)
            {
                _searchPending = true;
            }

            // A period of Timeout.Infinite makes the timer fire once. The text is captured now as
            // the timer state, so the search uses the text as it was when scheduled.
            _searchStartTimer = new System.Threading.Timer(SearchTimerElapsed, tbSearchInput.Text, delay, Timeout.Infinite);
        }

        void ResetTimer()
        {
            if(_searchStartTimer!=null)
                _searchStartTimer.Dispose();
        }

        /// <summary>
        /// Only sets flags; threads notice them at their next check of AbortSearch, so a query
        /// already in progress runs to completion. Called both directly and from inside
        /// _searchInfoLock, which works because Monitor locks are reentrant on the same thread.
        /// </summary>
        void AbortAllSearchThreads()
        {
            lock (_searchInfoLock)
            {
                if (_searchThreadInfoList.Count >= 1)
                {
                    Debug(String.Format("Signaling {0} previous searches to abort", _searchThreadInfoList.Count));
                    foreach (SearchThreadInfo searchThreadInfo in _searchThreadInfoList)
                    {
                        Debug("Aborting search thread with search string '" + searchThreadInfo.SearchString + "'");
                        searchThreadInfo.AbortSearch = true;
                    }
                }
            }
        }

        /// <summary>
        /// Runs on a thread-pool thread when the timer fires, and starts a dedicated background
        /// thread so that a slow query does not hold the pool thread.
        /// </summary>
        void SearchTimerElapsed(object stateInfo)
        {
            try
            {
                Debug("Search timer elapsed");
                string searchString = (string)stateInfo;
                Thread searchThread = new Thread(PerformSearch);
                // Background threads do not keep the process alive after the dialog's application
                // exits.
                searchThread.IsBackground = true;
                searchThread.Priority = ThreadPriority.AboveNormal;

                SearchThreadInfo searchThreadInfo = new SearchThreadInfo(searchString);

                lock (_searchInfoLock)
                {
                    // Flagging older searches and adding the new entry under one lock means no
                    // search can start between the two steps without being flagged. The thread
                    // name uses the count before the add, so with an empty list the thread is
                    // "SEARCH_0".
                    AbortAllSearchThreads();

                    searchThread.Name = "SEARCH_" + _searchThreadInfoList.Count;
                    _searchThreadInfoList.Add(searchThreadInfo);
                }

                searchThread.Start(searchThreadInfo);
            }
            catch (Exception ex)
            {
                Log.ClientLog.Error("Error when trying to start search thread", ex);
            }
        }

        /// <summary>
        /// Runs on the search thread. It checks the abort flag before querying and again after,
        /// because a newer search may have been scheduled while the query ran.
        /// </summary>
        void PerformSearch(object state)
        {
            try
            {
                SearchThreadInfo searchThreadInfo = (SearchThreadInfo)state;

                try
                {
                    if (searchThreadInfo.AbortSearch)
                    {
                        Debug("Search with search string: '" + searchThreadInfo.SearchString + "' aborted.");
                        return;
                    }

                    Debug("Starting search with search string: '" + searchThreadInfo.SearchString + "'");

                    bool abUsers = cbABUsers.Checked;
                    // A % is appended to the typed text before it is passed to the cache; the
                    // checkbox decides the second argument.
                    List<ABUserEntity> searchResults = UsersDataBase.UsersCache.ResolveUser<ABUserEntity>(searchThreadInfo.SearchString + "%", abUsers);
                    Debug("Results from db contain "+ searchResults.Count + " users");

                    lock (_populatePendingLock)
                    {
                        // Only a search that was not superseded clears the pending flag, which
                        // allows PopulateSearchResults to proceed.
                        if (!searchThreadInfo.AbortSearch)
                        {
                            lock (_searchPendingLock)
                            {
                                _searchPending = false;
                            }
                        }
                        else
                        {
                            Debug("Search aborted");
                            return;
                        }
                    }

                    Debug("Continue to results population");

                    //Populating in UI thread:
                    InvokePopulateSearchResults(searchResults);
                }
                finally
                {
                    lock (_searchInfoLock)
                    {
                        // In the finally block so that an abort, an early return or an exception
                        // still removes the entry; otherwise later searches would keep flagging a
                        // dead thread.
                        _searchThreadInfoList.Remove(searchThreadInfo);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.ClientLog.Error("Error when trying to start search thread", ex);
            }
        }

        /// <summary>
        /// Marshals to the UI thread when called from a search thread, because the ListView may
        /// only be changed on the thread that owns it.
        /// </summary>
        void InvokePopulateSearchResults(List<ABUserEntity> searchResults)
        {
            if (InvokeRequired) 
            {
                Invoke(new PopulateSearchResultsDelegate(PopulateSearchResults), searchResults);
                return;
            }
            PopulateSearchResults(searchResults);
        }

        private delegate void PopulateSearchResultsDelegate(List<ABUserEntity> searchResults);

        /// <summary>
        /// Runs on the UI thread. It bails out if another search became pending, replaces the list
        /// contents, and redraws after every tenth item.
        /// </summary>
        void PopulateSearchResults(List<ABUserEntity> searchResults) 
        {
            try
            {
                //First check in case another search is in progress:
                lock (_searchPendingLock)
                {
                    if (_searchPending)
                    {
                        Debug("Populatation of rearch results is aborted");
                        return;
                    }
                }

                Debug("Populate results to grid. results list contains: " + searchResults.Count + " items");

                //Clear results in case this is not the 
                //first populatation call
                ClearResults();

                bool lastItemDrawn = false;
                //populate results to grid, do drawing on every 10 items 
                //or if results contains less than 10 items, draw results at the end. 
                for (int i = 0; i < searchResults.Count; i++)
                {
                    lastItemDrawn = false;
                    Debug("Adding item: " + searchResults[i].UserName);
                    // The first subitem is null because column 0 shows only the icon; the other
                    // values follow the column order name, email, job, which AddSelectedUsers
                    // relies on when it reads SubItems[1].
                    ListViewItem newItem = new ListViewItem(new string[] { null, searchResults[i].UserName, searchResults[i].Email, searchResults[i].Job });
                    // Index 0 is the single user image in imageList1.
                    newItem.ImageIndex = 0;
                    newItem.Tag = searchResults[i];
                    listUsers.Items.Add(newItem);

                    if ((i + 1) % 10 == 0)
                    {
                        // Pumping messages here lets a keystroke arriving mid-population run
                        // StartNewSearch, which sets _searchPending and ends this loop at the
                        // check below.
                        Application.DoEvents();

                        //Check if another search is performed while we are drawing
                        lock (_searchPendingLock)
                        {
                            if (_searchPending)
                            {
                                Debug("Stopped populating results, another search is pending");

                                return;
                            }
                        }

                        Debug("Redrawing items. (" + listUsers.Items.Count + " items in list)");
                        //draw inserted results:
                        listUsers.RedrawItems(0, i, false);
                        lastItemDrawn = true;
                    }
                }

                // Covers the items after the last multiple of ten. With 25 results the loop
                // redraws at i = 9 and i = 19, items 20 to 24 leave lastItemDrawn false, and this
                // redraws 0 to 24; with exactly 20 results the loop's last redraw already covered
                // everything.
                if (!lastItemDrawn && searchResults.Count >= 1)
                {
                    Debug("Redrawing items. (" + listUsers.Items.Count + " items in list)");
                    listUsers.RedrawItems(0, searchResults.Count - 1, false);
                }

            }
            catch (Exception ex)
            {
                Log.ClientLog.Error("Error when populating search results", ex);
            }
        }

        void ClearResults()
        {
            listUsers.Items.Clear();
            Debug("Results cleared");
        }

        /// <summary>
        /// Turns each selected row into a ResolvedGALEntry and adds it to the recipients box,
        /// skipping users whose email already matches an ID there.
        /// </summary>
        void AddSelectedUsers()
        {
            ListView.SelectedListViewItemCollection users = listUsers.SelectedItems;
            List<IResolvable> selectedUsers = new List<IResolvable>();
            foreach (ListViewItem item in users)
            {
                ListViewItem temporaryRecipentItem = new ListViewItem(item.SubItems[1].Text + ";");
                temporaryRecipentItem.Tag = item.Tag;
                if(!checkIfItemSelected((ABUserEntity)item.Tag))
                {
                    ABUserEntity currentUser = (ABUserEntity)item.Tag;
                    ResolvedGALEntry resolver =  new ResolvedGALEntry()
                    {
                        Name = currentUser.UserName,
                        DisplayName = currentUser.UserName,
                        BasicName = currentUser.UserName,
                        SMTPAddress = currentUser.Email,
                        Address = currentUser.Email,
                        JobTitle = currentUser.Job,
                        ID = currentUser.Email,
                        IsDistributionList = currentUser.IsGroup,
                        ResolvedSuccessfully = true
                    };
                    selectedUsers.Add(resolver);
                }
            }
            userBox.AddResolvedItems(selectedUsers,false,false);
        }

        void SaveUserFilterSetting()
        {
            try
            {
                ClientProxy.Instance.LocalStorageAPI.Write("SelectSelraNiaOnlyGAL", cbABUsers.Checked);
            }
            catch (Exception ex)
            {
                SelraNia.Common.Logging.Log.ClientLog.Error("Failed to save SelectSelraNiaOnlyGAL value in local db", ex);
            }
        }

        /// <summary>
        /// Defaults to checked when the key is absent or the read fails. Load calls this before
        /// RegisterEvents, so setting Checked here does not start a search.
        /// </summary>
        void LoadUserFilterSetting()
        {
            try
            {
                bool checkedStatus = ClientProxy.Instance.LocalStorageAPI.Read<bool>("SelectSelraNiaOnlyGAL", true);
                cbABUsers.Checked = checkedStatus;
            }
            catch (Exception ex)
            {
                SelraNia.Common.Logging.Log.ClientLog.Error("Failed to read SelectSelraNiaOnly from local db", ex);
                cbABUsers.Checked = true;

            }
        }

        /// <summary>
        /// Linear scan of the recipients box; a user counts as already added when some recipient ID
        /// equals the user's email.
        /// </summary>
        bool checkIfItemSelected(ABUserEntity user)
        {
            foreach(IResolvable recipient in userBox.ResolvedNames)
            {
                if (recipient.ID == user.Email)
                {
                    return true;
                }
            }
            return false;
        }

        void RegisterEvents()
        {
            tbSearchInput.TextChanged += SearchString_TextChanged;
            cbABUsers.CheckedChanged += ABUsers_CheckedChanged;
        }

        void ToggleOKButton()
        {
            // OK is enabled only while at least one recipient is in the box; Load calls this once
            // and NamesChanged keeps it current.
            btnOk.Enabled = userBox.ResolvedNames.Count >= 1;
        }

        /// <summary>
        /// The body is empty, so the Debug calls throughout produce no output.
        /// </summary>
        void Debug(string text)
        {
        }
        #region Events
        private void SearchString_TextChanged(object sender, EventArgs e)
        {
            try
            {
                StartNewSearch(SEARCH_DELAY);
            }
            catch (Exception ex)
            {
                Log.ClientLog.Error("Error when trying to execute the search.", ex);
            }
        }

        private void btnSelectFromList_Click(object sender, EventArgs e)
        {
            try
            {
                AddSelectedUsers();
            }
            catch (Exception ex)
            {
                UIExceptionHandler.HandleException(ex);
            }
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            try
            {
                Confirm();
            }
            catch (Exception ex)
            {
                Log.ClientLog.Error("Failed to close resolver dialog", ex);
            }
        }

        private void ABUsersResolver_FormClosing(object sender, FormClosingEventArgs e)
        {
            
        }

        private void listUsers_SelectedIndexChanged(object sender, EventArgs e)
        {
            
        }

        private void listUsers_DoubleClick(object sender, EventArgs e)
        {
            try
            {
                AddSelectedUsers();
            }
            catch (Exception ex)
            {
                UIExceptionHandler.HandleException(ex);
            }
        }

        private void ABUsers_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // Changing the filter changes what the query returns, so the search reruns at once
                // instead of waiting for the typing delay.
                StartNewSearch(0);
            }
            catch (Exception ex)
            {
                UIExceptionHandler.HandleException(ex);
            }
        }

        private void ABUsersResolver_Load(object sender, EventArgs e)
        {
            try
            {
                // The box only collects users chosen from the list; AllowResolving is switched off
                // so that it does not resolve typed names itself.
                userBox.AllowResolving = false;
                LoadUserFilterSetting();
                RegisterEvents();
                ToggleOKButton();
                userBox.NamesChanged += userBox_NamesChanged;

                // A caller may set SearchString before showing the dialog; in that case the search
                // runs immediately. The text was assigned before RegisterEvents, so no TextChanged
                // search was scheduled for it.
                if (!string.IsNullOrEmpty(tbSearchInput.Text))
                {
                    StartNewSearch(0);
                    userBox.Focus();
                }
            }
            catch (Exception ex)
            {
                UIExceptionHandler.HandleException(ex);
            }
        }

        private void userBox_NamesChanged(object sender, EventArgs e)
        {
            ToggleOKButton();
        }

        /// <summary>
        /// KeyPreview is set on the form, so these keys arrive here before the focused control
        /// handles them.
        /// </summary>
        private void ABUsersResolver_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                switch (e.KeyCode)
                {
                    case Keys.Enter:
                        // With an empty recipients box, the first Enter adds the selected rows;
                        // once recipients exist, Enter closes the dialog with OK.
                        if (userBox.ResolvedNames.Count == 0)
                        {
                            AddSelectedUsers();
                        }
                        else
                        {
                            Confirm();
                        }
                        e.Handled = true;
                        break;
                    case Keys.Down:
                        if (!listUsers.Focused)
                        {
                            listUsers.Focus();
                        }
                        break;
                    case Keys.Up:
                        if (!listUsers.Focused)
                        {
                            listUsers.Select();
                        }
                        break;
                    case Keys.Space:
                        AddSelectedUsers();
                        e.Handled = true;
                        break;
                }
            }
            catch (Exception ex)
            {
                UIExceptionHandler.HandleException(ex);
            }
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the controls and loads their text, layout and images from the form's resources.
        /// The column order set on listUsers here must match the subitem order built in
        /// PopulateSearchResults.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ABUsersResolver));
            cbABUsers = new CheckBox();
            lblSearchInput = new Label();
            tbSearchInput = new TextBox();
            btnSelect = new Button();
            listUsers = new ListView();
            colImage = new ColumnHeader(resources.GetString("listUsers.Columns"));
            colUserName = new ColumnHeader();
            colEmail = new ColumnHeader();
            jobTitle = new ColumnHeader();
            imageList1 = new ImageList(components);
            btnOk = new Button();
            btnCancel = new Button();
            userBox = new RecipientsTextBoxV2();
            SuspendLayout();
            // 
            // cbABUsers
            // 
            cbABUsers.AccessibleDescription = null;
            cbABUsers.AccessibleName = null;
            resources.ApplyResources(cbABUsers, "cbABUsers");
            cbABUsers.BackgroundImage = null;
            cbABUsers.Font = null;
            cbABUsers.Name = "cbABUsers";
            cbABUsers.TabStop = false;
            cbABUsers.UseVisualStyleBackColor = true;
            // 
            // lblSearchInput
            // 
            lblSearchInput.AccessibleDescription = null;
            lblSearchInput.AccessibleName = null;
            resources.ApplyResources(lblSearchInput, "lblSearchInput");
            lblSearchInput.Font = null;
            lblSearchInput.Name = "lblSearchInput";
            // 
            // tbSearchInput
            // 
            tbSearchInput.AccessibleDescription = null;
            tbSearchInput.AccessibleName = null;
            resources.ApplyResources(tbSearchInput, "tbSearchInput");
            tbSearchInput.BackgroundImage = null;
            tbSearchInput.Font = null;
            tbSearchInput.Name = "tbSearchInput";
            // 
            // btnSelect
            // 
            btnSelect.AccessibleDescription = null;
            btnSelect.AccessibleName = null;
            resources.ApplyResources(btnSelect, "btnSelect");
            btnSelect.BackgroundImage = null;
            btnSelect.Font = null;
            btnSelect.Name = "btnSelect";
            btnSelect.UseVisualStyleBackColor = true;
            btnSelect.Click += btnSelectFromList_Click;
            // 
            // listUsers
            // 
            listUsers.AccessibleDescription = null;
            listUsers.AccessibleName = null;
            resources.ApplyResources(listUsers, "listUsers");
            listUsers.BackgroundImage = null;
            listUsers.Columns.AddRange(new ColumnHeader[] { colImage, colUserName, colEmail, jobTitle });
            listUsers.Font = null;
            listUsers.FullRowSelect = true;
            listUsers.HeaderStyle = ColumnHeaderStyle.Nonclickable;
            listUsers.Name = "listUsers";
            listUsers.SmallImageList = imageList1;
            listUsers.UseCompatibleStateImageBehavior = false;
            listUsers.View = View.Details;
            listUsers.SelectedIndexChanged += listUsers_SelectedIndexChanged;
            listUsers.DoubleClick += listUsers_DoubleClick;
            // 
            // colImage
            // 
            resources.ApplyResources(colImage, "colImage");
            // 
            // colUserName
            // 
            resources.ApplyResources(colUserName, "colUserName");
            // 
            // colEmail
            // 
            resources.ApplyResources(colEmail, "colEmail");
            // 
            // jobTitle
            // 
            resources.ApplyResources(jobTitle, "jobTitle");
            // 
            // imageList1
            // 
            imageList1.ImageStream = (ImageListStreamer)resources.GetObject("imageList1.ImageStream");
            imageList1.TransparentColor = System.Drawing.Color.Transparent;
            imageList1.Images.SetKeyName(0, "User.png");
            // 
            // btnOk
            // 
            btnOk.AccessibleDescription = null;
            btnOk.AccessibleName = null;
            resources.ApplyResources(btnOk, "btnOk");
            btnOk.BackgroundImage = null;
            btnOk.DialogResult = DialogResult.OK;
            btnOk.Font = null;
            btnOk.Name = "btnOk";
            btnOk.UseVisualStyleBackColor = true;
            btnOk.Click += btnOk_Click;
            // 
            // btnCancel
            // 
            btnCancel.AccessibleDescription = null;
            btnCancel.AccessibleName = null;
            resources.ApplyResources(btnCancel, "btnCancel");
            btnCancel.BackgroundImage = null;
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Font = null;
            btnCancel.Name = "btnCancel";
            btnCancel.UseVisualStyleBackColor = true;
            // 
            // userBox
            // 
            resources.ApplyResources(userBox, "userBox");
            userBox.AccessibleDescription = null;
            userBox.AccessibleName = null;
            userBox.BackColor = System.Drawing.SystemColors.Window;
            userBox.BackgroundImage = null;
            userBox.BorderColor1 = System.Drawing.SystemColors.ControlDark;
            userBox.BorderColor2 = System.Drawing.SystemColors.ControlDark;
            userBox.Cursor = Cursors.IBeam;
            userBox.EnableAutoDragDrop = true;
            userBox.Font = null;
            userBox.Name = "userBox";
            userBox.Resolver = null;
            userBox.Rtf = "{\\rtf1\\fbidis\\ansi\\ansicpg1252\\deff0\\deflang1033{\\fonttbl{\\f0\\fnil\\fcharset177 Microsoft Sans Serif;}}\r\n\\viewkind4\\uc1\\pard\\rtlpar\\qr\\f0\\rtlch\\fs17\\par\r\n}\r\n";
            userBox.SelectedRtf = "{\\rtf1\\fbidis\\ansi\\ansicpg1252\\deff0\\deflang1033\\uc1 }\r\n";
            userBox.SelectedText = "";
            userBox.SelectionLength = 0;
            userBox.SelectionProtected = false;
            userBox.SelectionStart = 0;
            userBox.ZoomFactor = 1F;
            // 
            // ABUsersResolver
            // 
            AccessibleDescription = null;
            AccessibleName = null;
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            BackgroundImage = null;
            CancelButton = btnCancel;
            Controls.Add(userBox);
            Controls.Add(btnCancel);
            Controls.Add(btnOk);
            Controls.Add(listUsers);
            Controls.Add(btnSelect);
            Controls.Add(tbSearchInput);
            Controls.Add(lblSearchInput);
            Controls.Add(cbABUsers);
            Font = null;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            Icon = null;
            KeyPreview = true;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "ABUsersResolver";
            ShowInTaskbar = false;
            Load += ABUsersResolver_Load;
            FormClosing += ABUsersResolver_FormClosing;
            KeyDown += ABUsersResolver_KeyDown;
            ResumeLayout(false);
            PerformLayout();
        }

        /// <summary>
        /// Shared between the timer thread, which creates it, the search thread, which reads
        /// AbortSearch, and any later search, which sets AbortSearch to true.
        /// </summary>
        private class SearchThreadInfo
        {
            public bool AbortSearch { get; set; }

            public string SearchString { get; set; }

            public SearchThreadInfo(string searchString)
            {
                AbortSearch = false;
                SearchString = searchString;
            }
        }
     
    }
}
