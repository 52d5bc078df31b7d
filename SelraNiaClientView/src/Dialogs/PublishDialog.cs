/*
 * Shows the progress of publishing or saving a batch of items in a window, and lets the user stop
 * the run by closing it. DataBind stores the run data and creates the presenter, which must exist
 * before the forwarded events are registered or StartPublish runs. Worker threads call the public
 * methods. Each one waits up to 5000 ms for the form's Load, then marshals onto the UI thread
 * through Invoke. Item updates are merged by Guid into one list bound to the grid, and they drive
 * the bar and the success and error counts. FinishPublish then either shows the summary at once or
 * waits for refresh notifications, with a 5000 ms timeout that falls back to the summary.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using SelraNia.Client.Common.View;
using SelraNia.Client.Presenters.Dialogs;
using SelraNia.Client.View.Properties;
using SelraNia.Common.Logging;
using SelraNia.Common.Meeting;
using SelraNia.Shared.Resources.Messages;
using SelraNia.Client.Logic.ExceptionManagement;

namespace SelraNia.Client.View.Dialogs
{
	/// <summary>
	///     Dialog to show publish progress to the user. Also allows user to abort publish.
	/// </summary>
	public class PublishDialog : Form, IPublishDialog
	{
        #region Fields

        /// <summary>
        /// Signature of AbortPublishInternal, so AbortPublish can send it through Invoke.
        /// </summary>
        private delegate void AbortEventHandler(Exception ex);
	    /// <summary>
	    /// Signature of CompletePublish, used by FinishPublish when it is called off the UI thread.
	    /// </summary>
	    private delegate void CloseEventHandler();

	    /// <summary>
	    /// Shared by ItemPublishStart and UpdateItemsInternal, which both take a list of items.
	    /// </summary>
	    private delegate void FinishItemsEventHandler(List<ItemDataForPublish> itemsData);

	    /// <summary>
	    /// Lets ShowPublishError call itself through Invoke and get back the user's reaction as the
	    /// Invoke result.
	    /// </summary>
	    private delegate PublishErrorReaction ShowPublishErrorDelegate(string subject, string error,
	                                                                   bool retryPublish, bool abortPublish);

	    /// <summary>
	    /// Pixel height used when the progress list is expanded. The collapsed height is computed
	    /// from the toggle button instead.
	    /// </summary>
	    private const int SHOW_PROGRESS_HEIGHT = 450;
        /// <summary>
        /// The error dialog opened by ShowPublishError, or null when none is open. DisableAbort
        /// updates it while it is shown.
        /// </summary>
        private SelraNia.Client.View.Document.ItemPublishErrorDialog _errorDialog;

	    /// <summary>
	    /// Set when a close is turned into a stop request. MoveToCompleteMode then shows the error
	    /// summary whatever _sentSuccessfully says.
	    /// </summary>
	    private bool _abortedByUser;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	    private string _actionDocSubject = string.Empty;
	    /// <summary>
	    /// Set by CompletePublish. While it is false, FormClosing may cancel the close.
	    /// </summary>
	    private bool _complete;
	    /// <summary>
	    /// Number of items reported with Error status. The secondary text mentions errors only once
	    /// this reaches 1.
	    /// </summary>
	    private int _errorCount;
	    /// <summary>
	    /// Run data from DataBind. Both stop events send its OperationGuid.
	    /// </summary>
	    private PublishMeetingData _publishData;

	    /// <summary>
	    /// One entry per Guid, kept in arrival order. This same list becomes the grid's DataSource,
	    /// so changes made in place show after a Refresh.
	    /// </summary>
	    private List<ItemDataForPublish> _publishedItems = new List<ItemDataForPublish>();
	    /// <summary>
	    /// Set by RefreshStarted. The refresh timeout reads it to decide whether to jump to the
	    /// summary.
	    /// </summary>
	    private bool _refreshStarted;
	    /// <summary>
	    /// Created anew by each WaitForRefreshNotification call.
	    /// </summary>
	    private Timer _refreshTimer;

	    /// <summary>
	    /// False at start, which matches the collapsed height DataBind sets.
	    /// </summary>
	    private bool _progressVisible;
	    /// <summary>
	    /// Starts true. Cleared by the first Error item or by a non-null abort exception, and
	    /// decides which summary is shown.
	    /// </summary>
	    private bool _sentSuccessfully = true;
	    /// <summary>
	    /// Number of items reported as Sent or Saved. This is the X in the "X of Y" text.
	    /// </summary>
	    private int _successCount;
	    /// <summary>
	    /// Read only when CompletePublish runs, so it must be set before FinishPublish is called.
	    /// </summary>
	    private bool _waitForRefresh;
	    /// <summary>
	    /// Signalled by the Load handler and not reset here, so once the form has loaded
	    /// WaitForLoad returns at once.
	    /// </summary>
	    private System.Threading.ManualResetEvent _loadWaitHandle;

	    /// <summary>
	    /// Publish or Save. Captions, status strings and the counts text test for Publish. The
	    /// success text tests for Save.
	    /// </summary>
	    private SelraNia.Common.Types.DocSendActionEnum _docSendAction;
        /// <summary>
        /// Cleared by DisableAbort. Read when an error dialog opens, to lock its stop and skip
        /// options.
        /// </summary>
        private bool _abortEnabled = true;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private PublishProgressType _progressState;
        /// <summary>
        /// Created by DataBind. The item and completion event accessors forward to it.
        /// </summary>
        private SelraNia.Client.Presenters.Dialogs.PublishDialogPresenter _presenter;
        private long _userID;
        private string _operationGuid;
        /// <summary>
        /// The Y in the "X of Y" text. Set only through MaxValue with a positive value.
        /// </summary>
        private int _itemCount;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label lblMain;
        private System.Windows.Forms.Label lblSecondary;
        private Janus.Windows.UI.Tab.UITab uiTab1;
        private Janus.Windows.UI.Tab.UITabPage uiTabPage1;
        private Janus.Windows.EditControls.UIProgressBar progressBar1;
        private Janus.Windows.GridEX.GridEX gridProgress;
        private Janus.Windows.EditControls.UIButton btnViewHideProgress;
        private System.Windows.Forms.Label lblNote;
        private Janus.Windows.EditControls.UIButton btnClose;
        private System.Windows.Forms.PictureBox picComplete;
        private System.Windows.Forms.PictureBox picProgress;
        private System.Windows.Forms.PictureBox picError;

        #endregion Fields

        #region Constructors (1)

        public PublishDialog()
        {
            InitializeComponent();

            // Fills cell tooltips as each grid row is formatted.
            this.gridProgress.FormattingRow += new Janus.Windows.GridEX.RowLoadEventHandler(GridProgress_FormattingRow);
	        // Stays unsignalled until Load, so worker calls wait for the form before they marshal
	        // to it.
	        this._loadWaitHandle = new System.Threading.ManualResetEvent(false);
        }

        #endregion Constructors

        #region Events

        /// <summary>
        /// Backing event for PublishStopped. AbortPublishInternal raises it.
        /// </summary>
        private event PublishCompleteEventHandler StopPublish;

        /// <summary>
        /// Raised from FormClosing when the user closes before completion. Having any subscriber is
        /// what makes the close be cancelled.
        /// </summary>
        public event PublishCompleteEventHandler PublishStopRequested;

        /// <summary>
        /// These events forward to the presenter, which exists only after DataBind. Adding or
        /// removing a handler earlier throws InvalidOperationException.
        /// </summary>
        public event Common.View.ItemPublishCompletedEventHandler ItemPublishComplete
	    {
	        add
	        {
                if (this._presenter == null)
	            {
	                ThrowInvalidEventRegistrationException();
	            }
                this._presenter.ItemPublishComplete += value;
	        }
	        remove
	        {
                if (this._presenter == null)
	            {
	                ThrowInvalidEventRegistrationException();
	            }
                this._presenter.ItemPublishComplete -= value;
	        }
		}

		public event ItemPublishStartedEventHandler ItemPublishStarted
		{
			add
			{
            if (this._presenter == null)
				{
					ThrowInvalidEventRegistrationException();
				}
            this._presenter.ItemPublishStarted += value;
			}
			remove
			{
            if (this._presenter == null)
				{
					ThrowInvalidEventRegistrationException();
				}
            this._presenter.ItemPublishStarted -= value;
			}
		}

		public event PublishCompleteEventHandler PublishComplete
		{
			add
			{
            if (this._presenter == null)
				{
					ThrowInvalidEventRegistrationException();
				}
            this._presenter.PublishComplete += value;
			}
			remove
			{
            if (this._presenter == null)
				{
					ThrowInvalidEventRegistrationException();
				}
            this._presenter.PublishComplete -= value;
			}
		}
		    /// <summary>
        /// Raised if publish is stopped
        /// </summary>
        public event PublishCompleteEventHandler PublishStopped
		{
			add
			{
                // Stored on the dialog and not on the presenter, so unlike the forwarding events
                // it can be registered before DataBind.
                this.StopPublish += value;
		    }
			remove
			{
                this.StopPublish -= value;
			}
		}

        #endregion Events

        #region Properties

        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Visible)]
        [System.ComponentModel.DefaultValue(PublishProgressType.Sending)]
	    public PublishProgressType ProgressState
	    {
	        get { return this._progressState; }
	        set
	        {
	            this._progressState = value;
	            // Completed and Refreshing hide both the bar and the running count.
	            // CompletedWithErrors keeps the count visible next to the note.
	            switch (value)
	            {
	                // Sending does not touch lblSecondary, so the count keeps whatever visibility
	                // it had.
	                case PublishProgressType.Sending:
	                    this.lblNote.Visible = false;
	                    this.progressBar1.Visible = true;
	                    break;
	                case PublishProgressType.Completed:
	                case PublishProgressType.Refreshing:
	                    this.lblNote.Visible = true;
	                    this.lblSecondary.Visible = this.progressBar1.Visible = false;
	                    break;
	                case PublishProgressType.CompletedWithErrors:
	                    this.lblNote.Visible = true;
	                    this.lblSecondary.Visible = true;
	                    this.progressBar1.Visible = false;
	                    break;
	            }
	        }
	    }

        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Visible)]
	    public int MaxValue
		{
			// Zero and negative values are ignored, so Maximum and the "of Y" count in the
			// secondary text keep their earlier values.
			set
			{
				if(this.progressBar1 != null && value > 0)
				{
					this.progressBar1.Maximum = value;
					// Kept apart from the bar so UpdateSecondaryText can format the total.
					this._itemCount = value;
				}
			}
		}


		public string OperationGuid
		{
			get { return this._operationGuid; }
			// Only stored here. The stop events read the GUID from the publish data, not from this
			// property.
			set { this._operationGuid = value; }
		}

        public bool WaitForRefresh
        {
            get
            {
                return this._waitForRefresh;
            }
            set
            {
                this._waitForRefresh = value;
            }
        }

        /// <summary>
        /// Explicit interface members such as this one forward to the Form's own members, so
        /// callers holding IPublishDialog can drive the window.
        /// </summary>
        bool IPublishDialog.TopMost
        {
            get { return this.TopMost; }
            set { this.TopMost = value; }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// May be called from any thread. Invoke blocks the caller until AbortPublishInternal has
        /// run on the UI thread. A null exception only raises the stop event and does not mark the
        /// run as failed.
        /// </summary>
        public void AbortPublish(Exception ex)
        {
			this.WaitForLoad();
            // WaitForLoad runs before this check so that InvokeRequired and Invoke see a created
            // window handle where possible.
            if (this.InvokeRequired)
            {
                this.Invoke(new AbortEventHandler(AbortPublishInternal), new object[] { ex });
            }
            else
            {
                this.AbortPublishInternal(ex);
            }
        }

		/// <summary>
		/// Any non-null exception marks the run as failed, so the summary shows errors. Stop
		/// listeners are told before the error is reported. Exceptions from either step are logged
		/// and not rethrown.
		/// </summary>
		private void AbortPublishInternal(Exception ex)
		{
			try
			{
                if (ex != null)
				{
					this._sentSuccessfully = false;
				}
                if (this.StopPublish != null)
                {
                    this.StopPublish(this, new BasePublishEventArgs(this._publishData.OperationGuid));
                }
				if(ex != null)
				{
                    ExceptionHandler.Instance.Publish(this, ex, SelraNia.Shared.Resources.Messages.Errors.UnexpectedError);
				}
			}
			catch (Exception e)
			{
                Log.ClientLog.Error(" Error on in AbortPublishInternal.", e);
			}
		}

		/// <summary>
		/// btnClose is also the form's CancelButton, so Escape closes too. Both go through
		/// FormClosing, which may turn the close into a stop request.
		/// </summary>
		private void btnClose_Click(object sender, EventArgs e)
		{
			Close();
		}

		/// <summary>
		/// Toggles between the collapsed height and the fixed SHOW_PROGRESS_HEIGHT, and swaps the
		/// arrow image to match.
		/// </summary>
		private void btnViewHideProgress_Click(object sender, EventArgs e)
		{
			if(this._progressVisible)
			{
				this.Height = GetProgressHiddenHeight();
				this.btnViewHideProgress.Image = Properties.Resources.DwnArrow;
				this._progressVisible = false;
			}
			else
			{
				this.Height = GetProgressVisibleHeight();
				this.btnViewHideProgress.Image = Properties.Resources.UpArrow;
				this._progressVisible = true;
			}
		}

        /// <summary>
        /// Runs on the UI thread, reached only through FinishPublish.
        /// </summary>
        private void CompletePublish()
        {
            // Set first so a later close request is no longer cancelled by the FormClosing
            // handler, even while a refresh is still awaited.
            this._complete = true;

            if (this._waitForRefresh)
            {
                // The timer is created here on the UI thread, so its Tick also runs on the UI
                // thread.
                this.WaitForRefreshNotification();
            }
            else
            {
                this.MoveToCompleteMode();
            }
        }

        /// <summary>
        /// Empty or null text leaves any earlier tooltip on the cell unchanged.
        /// </summary>
        private void CopyCellTextToTooltip(string columnName, Janus.Windows.GridEX.GridEXRow row)
        {
             Janus.Windows.GridEX.GridEXCell cell = row.Cells[columnName];

            if (!string.IsNullOrEmpty(cell.Text))
                cell.ToolTipText = cell.Text;
        }

        /// <summary>
        /// Must be called before events are registered or StartPublish runs, since it creates the
        /// presenter. The dialog starts with the progress list collapsed.
        /// </summary>
        public void DataBind(long userID, PublishMeetingData publishData)
        {
            this._userID = userID;
            this._docSendAction = publishData.DocSendAction;
            // Only Publish gets the publishing caption. Save and any other value get the saving
            // caption, on both the window title and the main label.
            this.Text = this.lblMain.Text = this._docSendAction == SelraNia.Common.Types.DocSendActionEnum.Publish ? Properties.Resources.PublishingCaption : Properties.Resources.SavingCaption;
            this._publishData = publishData;
            // From here on the forwarding event accessors work and StartPublish can run.
            this._presenter = new PublishDialogPresenter(this, userID, publishData);
            // InitData reads _publishData, so it must follow the assignment above.
            this.InitData();
            this.Height = this.GetProgressHiddenHeight();
        }

        /// <summary>
        /// Permanent for this dialog. _abortEnabled is never set back to true. Failures while
        /// updating an open error dialog are only logged.
        /// </summary>
        public void DisableAbort()
        {
            this._abortEnabled = false;

            if (this._errorDialog != null)
            {
                try
                {
                    _errorDialog.DisableStopAndSkipOptions();
                }
                catch (Exception ex)
                {
                    Log.ClientLog.Warn("Error while trying to call the 'DisableStopAndSkipOptions' method of the error dialog.", ex);
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        void IPublishDialog.Show()
        {
            base.Show();
        }

        System.Windows.Forms.DialogResult IPublishDialog.ShowDialog()
        {
            return this.ShowDialog();
        }

        void IPublishDialog.BringToFront()
        {
            this.BringToFront();
        }

        bool IPublishDialog.Focus()
        {
            return this.Focus();
        }

        void IPublishDialog.Close()
        {
            this.Close();
        }

        /// <summary>
        /// Shaped as an EventHandler so it can be subscribed directly to an event. sender and e are
        /// not used.
        /// </summary>
        public void FinishPublish(object sender, EventArgs e)
        {
            this.WaitForLoad();
            if (this.InvokeRequired)
            {
                this.Invoke(new CloseEventHandler(CompletePublish));
            }
            else
            {
                this.CompletePublish();
            }
        }

		/// <summary>
		/// Linear search on Guid. The first match wins, and -1 means no item in the list has that
		/// Guid.
		/// </summary>
		private int GetExistingItemIndex(ItemDataForPublish itemData)
		{
			int index = -1;

			for(int i = 0; i <= this._publishedItems.Count - 1; i++)
			{
				if(this._publishedItems[i].Guid == itemData.Guid)
				{
					index = i;
					break;
				}
			}
			return index;
		}

		/// <summary>
		/// Cuts the form 10 pixels below the toggle button, which hides the grid beneath it.
		/// </summary>
		private int GetProgressHiddenHeight()
		{
			// For example, a button at Top 120 with Height 24 gives a form height of 154.
			return this.btnViewHideProgress.Top + this.btnViewHideProgress.Height + 10;
		}

		private int GetProgressVisibleHeight()
		{
			return SHOW_PROGRESS_HEIGHT;
		}

		/// <summary>
		/// Orders items by their Index. SortedList.Add throws on a duplicate Index, and that is
		/// rethrown wrapped.
		/// </summary>
		private List<ItemDataForPublish> GetSortedItems()
		{
			try
			{
				SortedList<int, ItemDataForPublish>sorted = new SortedList<int, ItemDataForPublish>();
				foreach (ItemDataForPublish item in this._publishedItems)
				{
					sorted.Add(item.Index, item);
				}
				List<ItemDataForPublish> sortedList = new List<ItemDataForPublish>();
				// SortedList enumerates by ascending key, so the result runs from the lowest Index
				// to the highest.
				foreach (KeyValuePair<int, ItemDataForPublish> sentItem in sorted)
				{
					sortedList.Add(sentItem.Value);
				}
				return sortedList;
			}
			catch (Exception ex)
			{
				throw new Exception("Error in GetSortedItems", ex);
			}
		}

		/// <summary>
		/// Copies the Error and Subject text into tooltips, so values that do not fit in the column
		/// can still be read.
		/// </summary>
		private void GridProgress_FormattingRow(object sender, Janus.Windows.GridEX.RowLoadEventArgs e)
		{
			this.CopyCellTextToTooltip("Error", e.Row);
			this.CopyCellTextToTooltip("Subject", e.Row);
		}

        /// <summary>
        /// Expects at least one item to update; the first item supplies the subject shown in the
        /// success text. Line breaks are stripped so the subject fits on one label line.
        /// </summary>
        private void InitData()
        {
            if (this._publishData.ItemsToUpdate[0].IsDocument)
            {
                this._actionDocSubject = this._publishData.ItemsToUpdate[0].PrimaryDoc.Subject.Replace("\r\n", "");
            }
            // Goes through the MaxValue setter, which sets both the bar maximum and the total
            // shown in the text.
            this.MaxValue = this._publishData.ItemsToUpdate.Count;
        }

        /// <summary>
        /// Sets only the in-progress status text. Counts and the bar are left to
        /// UpdateItemsInternal. The grid shows these items once UpdateItemsInternal binds the list
        /// on its first batch.
        /// </summary>
        private void ItemPublishStart(List<ItemDataForPublish> itemData)
        {
            string statusString = this._docSendAction == SelraNia.Common.Types.DocSendActionEnum.Publish ? Properties.Resources.PublishingItem : Properties.Resources.SavingItem;
            foreach (ItemDataForPublish item in itemData)
            {
                item.StatusStr = statusString;
                this.UpdateItemInList(item);
            }
        }

        /// <summary>
        /// Used by the refresh timeout and RefreshCompleted, which may run off the UI thread.
        /// </summary>
        private void MoveToCompleteMode_Safe()
        {
            this.WaitForLoad();
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(MoveToCompleteMode));
            }
            else
            {
                this.MoveToCompleteMode();
            }
        }

        /// <summary>
        /// Used by RefreshStarted, which may be called from a worker thread.
        /// </summary>
        private void MoveToRefreshMode_Safe()
        {
            this.WaitForLoad();
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(MoveToRefreshMode));
            }
            else
            {
                this.MoveToRefreshMode();
            }
        }

        private void MoveToCompleteMode()
        {
            this.SuspendLayout();

            // All three status pictures are hidden first so exactly one is shown afterwards.
            this.picProgress.Visible = this.picComplete.Visible = this.picError.Visible = false;

            // A user abort takes precedence, so a stopped run shows errors even if every item so
            // far succeeded.
            if (!this._abortedByUser)
            {
                if (this._sentSuccessfully)
                {
                    this.SetSentSuccessfullyText();
                    this.picComplete.Visible = true;
                    // Completed hides both the bar and the count, so only the main label and the
                    // picture remain.
                    ProgressState = PublishProgressType.Completed;
                }
                else
                {
                    this.picError.Visible = true;
                    this.ProgressState = PublishProgressType.CompletedWithErrors;
                    this.lblMain.Text = Properties.Resources.PublishCompleteModeWithErrors;
                    this.lblNote.Text = Properties.Resources.SendCompleteWithErrorsSecondaryMsg;
                }
            }
            else
            {
                this.picError.Visible = true;
                this.ProgressState = PublishProgressType.CompletedWithErrors;
                this.lblMain.Text = Properties.Resources.PublishCompleteModeWithErrors;
                // A user abort leaves the note empty, unlike the error summary, which explains the
                // errors.
                this.lblNote.Text = string.Empty;
            }

            // Made visible on every path through complete mode.
            this.btnClose.Visible = true;
            this.ResumeLayout();
        }

        private void SetSentSuccessfullyText()
        {
            if (this._docSendAction == SelraNia.Common.Types.DocSendActionEnum.Save)
            {
                // The resource's first placeholder receives the subject, which may be empty when
                // the first item is not a document.
                lblMain.Text = string.Format(Properties.Resources.SaveCompleteMode, this._actionDocSubject);
            }
            else
            {
                lblMain.Text = string.Format(Properties.Resources.PublishCompleteMode, this._actionDocSubject);
            }
            lblNote.Text = string.Empty;
        }

        /// <summary>
        /// Leaves the status pictures as they are and only swaps texts and visibility.
        /// </summary>
        private void MoveToRefreshMode()
        {
            this.SuspendLayout();
            this.ProgressState = PublishProgressType.Refreshing;
            this.lblMain.Text = Properties.Resources.StartRefreshMainMsg;
            this.lblNote.Text = Properties.Resources.StartRefreshSecondaryMsg;
            this.ResumeLayout();
        }

        private void PublishingDialog_FormClosing(object sender, FormClosingEventArgs e)
		{
			// Closing is cancelled only while the run is unfinished and someone listens for stop
			// requests. The close becomes a stop request marked as user abort, and the form stays
			// open. CompletePublish sets _complete, so after that the close goes through.
			if(!this._complete && this.PublishStopRequested != null)
			{
				e.Cancel = true;
				// Marked before the event is raised, so a summary shown later reflects the abort.
				this._abortedByUser = true;
                this.PublishStopRequested(this, new BasePublishEventArgs(this._publishData.OperationGuid));
			}
        }

        private void PublishingProgressDialog_Load(object sender, EventArgs e)
        {
            // Turns off the auto-resize set by the designer once the form has loaded, then
            // releases any waiting worker calls.
            this.gridProgress.ColumnAutoResize = false;
	        this._loadWaitHandle.Set();
        }

        /// <summary>
        /// May be called from any thread, because the _Safe variant marshals to the UI thread.
        /// </summary>
        public void RefreshCompleted()
        {
            this.MoveToCompleteMode_Safe();
        }

        public void RefreshStarted()
        {
            // Read by RefreshTimer_Tick so a started refresh is not cut short by the timeout.
            this._refreshStarted = true;
            this.MoveToRefreshMode_Safe();
        }

        /// <summary>
        /// One-shot timeout. The timer is stopped on the first tick. If RefreshStarted was not
        /// called within the interval, the dialog shows its summary directly. Otherwise
        /// RefreshCompleted does that later.
        /// </summary>
        private void RefreshTimer_Tick(object sender, EventArgs e)
        {
            this._refreshTimer.Stop();
            if (!this._refreshStarted)
            {
                Log.ClientLog.Debug("Timed out waiting for refresh notification from Word.");
                this.MoveToCompleteMode_Safe();
            }
        }

        /// <summary>
        /// Restores the window when it is minimized, so it is visible in front.
        /// </summary>
        public void ShowNormal()
        {
            // TopMost stays on after this call. Only the IPublishDialog.TopMost setter turns it
            // off.
            this.TopMost = true;
            base.Show();
            if (this.WindowState == FormWindowState.Minimized)
            {
                this.WindowState = FormWindowState.Normal;
            }
        }

        /// <summary>
        /// Runs on the UI thread and blocks the calling worker until the user answers. A call from
        /// another thread re-enters this method through Invoke and returns the same reaction.
        /// </summary>
        public SelraNia.Client.Common.View.PublishErrorReaction ShowPublishError(string subject, string error, bool retryPublish, bool abortPublish)
        {
            this.WaitForLoad();

            if(this.InvokeRequired)
            {
				object[] args = new object[]{subject, error, retryPublish, abortPublish};
				// Invoke returns the boxed reaction from the UI-thread call, which is cast back
				// here.
				return (PublishErrorReaction)this.Invoke(new ShowPublishErrorDelegate(ShowPublishError), args);
            }

            // A new error dialog is created for each error and disposed in the finally block.
            this._errorDialog = new Document.ItemPublishErrorDialog(subject, error);

            try
            {
                this._errorDialog.TopMost = true;

                // Applies an abort lock that was set before this dialog was opened. DisableAbort
                // covers the case where the dialog is already open.
                if (!_abortEnabled)
                {
                    this._errorDialog.DisableStopAndSkipOptions();
                }

                DialogResult result = _errorDialog.ShowDialog();
                // Starts from the caller's retry and abort flags. Only Abort forces Abort to true.
                // Ignore, Retry and any other result leave the caller's abort flag as passed.
                var reaction = new PublishErrorReaction(retryPublish, abortPublish);
                // Example: the caller passes retry true and abort false, and the user picks
                // Ignore. Retry becomes false and Abort stays false.
                switch(result)
                {
                    case DialogResult.Abort:
                        reaction.Retry = false;
                        reaction.Abort = true;
                        break;

                    case DialogResult.Retry:
                        reaction.Retry = true;
                        break;

                    case DialogResult.Ignore:
                        reaction.Retry = false;
                        break;

                    default:
                        reaction.Retry = false;
                        break;
                }

                // Read after the modal dialog closes, so the presenter gets the user's final
                // choice for this error.
                _presenter.SkipProblematicItems = _errorDialog.IsSkipProblematicItems;

                return reaction;
            }
            finally
            {
                // Cleared so DisableAbort, if it runs later, does not touch a disposed dialog.
                this._errorDialog.Dispose();
                this._errorDialog = null;
            }
        }

		/// <summary>
		/// Blocks the worker until the in-progress texts have been applied on the UI thread.
		/// </summary>
		public void StartItemPublish(List<ItemDataForPublish> itemData)
		{
			this.WaitForLoad();
			if (this.InvokeRequired)
			{
				this.Invoke(new FinishItemsEventHandler(ItemPublishStart), new object[] { itemData });
			}
			else
			{
				this.ItemPublishStart(itemData);
			}
		}

		/// <summary>
		/// Needs DataBind first, because it calls into the presenter that DataBind creates.
		/// </summary>
		public void StartPublish()
		{
			this._presenter.StartPublish();
        }

        /// <summary>
        /// Shared by the event accessors that forward to the presenter.
        /// </summary>
        private void ThrowInvalidEventRegistrationException()
        {
            throw new System.InvalidOperationException("The DataBind method must be called before event registration.");
        }

        /// <summary>
        /// Items are matched by Guid: a known item is replaced in place, a new one is appended. The
        /// first Error status clears _sentSuccessfully, and nothing here sets it back.
        /// </summary>
        private void UpdateItemInList(ItemDataForPublish itemData)
        {
            try
            {
                int index = this.GetExistingItemIndex(itemData);

                if (index == -1)
                {
                    this._publishedItems.Add(itemData);
                }
                else
                {
                    this._publishedItems[index] = itemData;
                }
                // Redraws the grid so changes to the bound list become visible.
                this.gridProgress.Refresh();
                // Checked after the list update, so even an item that clears the success flag is
                // still listed.
                if(this._sentSuccessfully && itemData.Status == PublishedItemStatus.Error)
                {
                    this._sentSuccessfully = false;
                }
            }
            catch (Exception ex)
            {
                Log.ClientLog.Error("Error in UpdateItemInList", ex);
                throw new Exception("Error in UpdateItemInList", ex);
            }
        }

        /// <summary>
        /// Blocks the worker through Invoke until the counts, bar and grid have been updated.
        /// </summary>
        public void UpdateItems(List<ItemDataForPublish> itemsData)
        {
            this.WaitForLoad();

            if (this.InvokeRequired)
            {
                this.Invoke(new FinishItemsEventHandler(UpdateItemsInternal), new object[] { itemsData });
            }
            else
            {
                this.UpdateItemsInternal(itemsData);
            }
        }

        /// <summary>
        /// Only items whose status is not NotSent advance the bar. Success and NotSpecified count
        /// as successes and Error counts as an error. Any other status advances the bar without
        /// changing either count.
        /// </summary>
        private void UpdateItemsInternal(List<ItemDataForPublish> itemsData)
        {
            try
            {
                foreach (ItemDataForPublish item in itemsData)
                {
                    if (item.Status != PublishedItemStatus.NotSent)
                    {
                        // Sent and Saved are the statuses counted as successes here.
                        if (item.Status == PublishedItemStatus.Sent || item.Status == PublishedItemStatus.Saved)
                        {
                            this._successCount++;
                        }
                        else if (item.Status == PublishedItemStatus.Error)
                        {
                            this._errorCount++;
                        }

                        // An exception from the increment is logged so the remaining items are
                        // still counted and listed.
                        try
                        {
                            progressBar1.Value++;
                        }
                        catch (Exception ex)
                        {
                            Log.ClientLog.Error(ex.Message, ex);
                        }
                    }
                    // Runs for every item, NotSent included, so the text and the list stay current
                    // even when the bar does not move.
                    this.UpdateSecondaryText();
                    this.UpdateItemInList(item);
                }
                // The grid is bound to the live list on the first batch. Later batches only
                // refresh it, because the list is updated in place.
                if (this.gridProgress.DataSource == null)
                {
                    this.gridProgress.DataSource = this._publishedItems;
                }
                else
                {
                    this.gridProgress.Refresh();
                }
            }
            catch (Exception ex)
            {
                Log.ClientLog.Error("Error in UpdateItemsInternal", ex);
                throw new Exception("Error in UpdateItemsInternal", ex);
            }
        }

        private void UpdateMainTextSize()
        {
            // Same trimming rule as UpdateSecondaryTextSize, applied to the main label.
            int textLength = (int)this.CreateGraphics().MeasureString(this.lblMain.Text, this.lblMain.Font).Width;

            if (textLength > this.Width)
            {
                // Same overflow-based trim as in UpdateSecondaryTextSize.
                Int32 val = (int)((this.Width - this.picProgress.Width - textLength) / this.lblMain.Font.Size);
                this.lblMain.Text = this.lblMain.Text.Substring(0, this.lblMain.Text.Length - Math.Abs(val));
            }
        }

        private void UpdateSecondaryText()
        {
            // The chosen resource receives the success count and the total, in that order.
            string successText = this._docSendAction == SelraNia.Common.Types.DocSendActionEnum.Publish ? Properties.Resources.XofYPublishedSuccessfully : Properties.Resources.XofYSavedSuccessfully;
            var sb = new System.Text.StringBuilder();
            sb.AppendFormat(successText, this._successCount, this._itemCount);

            // Example: 3 successes of 5 with 1 error gives the success text with 3 and 5, then a
            // space and the error text with 1.
            if (this._errorCount >= 1)
            {
                sb.AppendFormat(" " + Properties.Resources.XItemsHadErrors, this._errorCount);
            }
            this.lblSecondary.Text = sb.ToString();
            this.UpdateSecondaryTextSize();
        }

        /// <summary>
        /// Trims characters in proportion to the overflow. For example, Width 400, picture 48, text
        /// 500 and font size 10 give (400 - 48 - 500) / 10 = -14.8, truncated to -14, so 14
        /// characters are cut.
        /// </summary>
        private void UpdateSecondaryTextSize()
        {
            // Measures the formatted text in pixels with the form's font metrics before deciding
            // whether to trim.
            int textLength = (int)this.CreateGraphics().MeasureString(this.lblSecondary.Text, this.lblSecondary.Font).Width;

            if (textLength > this.Width)
            {
                int val = (int)((this.Width - this.picProgress.Width - textLength) / this.lblSecondary.Font.Size);
                this.lblSecondary.Text = this.lblSecondary.Text.Substring(0, this.lblSecondary.Text.Length - Math.Abs(val));
            }
        }

        /// <summary>
        /// Blocks the caller until Load signals or 5000 ms pass. The wait result is not checked, so
        /// the caller goes on either way.
        /// </summary>
        private void WaitForLoad()
        {
            this._loadWaitHandle.WaitOne(5000, false);
        }

        /// <summary>
        /// Gives the refresh notification 5000 ms to arrive before RefreshTimer_Tick falls back to
        /// complete mode.
        /// </summary>
        private void WaitForRefreshNotification()
        {
            // A fresh timer each time. RefreshTimer_Tick stops it after its first tick.
            this._refreshTimer = new Timer();
            this._refreshTimer.Interval = 5000;
            this._refreshTimer.Tick += new System.EventHandler(this.RefreshTimer_Tick);
            this._refreshTimer.Start();
        }

		#endregion Methods

        #region Windows Form Designer generated code

        /// <summary>
        /// Builds the controls, applies sizes, positions and texts from the form's resources, and
        /// wires the Click, Load and FormClosing handlers that the code above relies on.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PublishDialog));
            Janus.Windows.GridEX.GridEXLayout gridProgress_DesignTimeLayout = new Janus.Windows.GridEX.GridEXLayout();
            this.lblMain = new System.Windows.Forms.Label();
            this.lblSecondary = new System.Windows.Forms.Label();
            this.uiTab1 = new Janus.Windows.UI.Tab.UITab();
            this.uiTabPage1 = new Janus.Windows.UI.Tab.UITabPage();
            this.picError = new System.Windows.Forms.PictureBox();
            this.picProgress = new System.Windows.Forms.PictureBox();
            this.picComplete = new System.Windows.Forms.PictureBox();
            this.btnClose = new Janus.Windows.EditControls.UIButton();
            this.lblNote = new System.Windows.Forms.Label();
            this.gridProgress = new Janus.Windows.GridEX.GridEX();
            this.btnViewHideProgress = new Janus.Windows.EditControls.UIButton();
            this.progressBar1 = new Janus.Windows.EditControls.UIProgressBar();
            ((System.ComponentModel.ISupportInitialize)(this.uiTab1)).BeginInit();
            this.uiTab1.SuspendLayout();
            this.uiTabPage1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picError)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picProgress)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picComplete)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridProgress)).BeginInit();
            this.SuspendLayout();
            //
            // lblMain
            //
            this.lblMain.AccessibleDescription = null;
            this.lblMain.AccessibleName = null;
            resources.ApplyResources(this.lblMain, "lblMain");
            this.lblMain.BackColor = System.Drawing.Color.Transparent;
            this.lblMain.Name = "lblMain";
            //
            // lblSecondary
            //
            this.lblSecondary.AccessibleDescription = null;
            this.lblSecondary.AccessibleName = null;
            resources.ApplyResources(this.lblSecondary, "lblSecondary");
            this.lblSecondary.BackColor = System.Drawing.Color.Transparent;
            this.lblSecondary.Name = "lblSecondary";
            //
            // uiTab1
            //
            this.uiTab1.AccessibleDescription = null;
            this.uiTab1.AccessibleName = null;
            resources.ApplyResources(this.uiTab1, "uiTab1");
            this.uiTab1.BackgroundImage = null;
            this.uiTab1.Font = null;
            this.uiTab1.ImageList = null;
            this.uiTab1.LayoutStream = null;
            this.uiTab1.Name = "uiTab1";
            this.uiTab1.ShowFocusRectangle = false;
            this.uiTab1.ShowTabs = false;
            this.uiTab1.TabPages.AddRange(new Janus.Windows.UI.Tab.UITabPage[] {
            this.uiTabPage1});
            this.uiTab1.VisualStyle = (Janus.Windows.UI.Tab.TabVisualStyle)5;
            //
            // uiTabPage1
            //
            this.uiTabPage1.AccessibleDescription = null;
            this.uiTabPage1.AccessibleName = null;
            resources.ApplyResources(this.uiTabPage1, "uiTabPage1");
            this.uiTabPage1.BackgroundImage = null;
            this.uiTabPage1.Controls.Add(this.picError);
            this.uiTabPage1.Controls.Add(this.picProgress);
            this.uiTabPage1.Controls.Add(this.picComplete);
            this.uiTabPage1.Controls.Add(this.btnClose);
            this.uiTabPage1.Controls.Add(this.lblNote);
            this.uiTabPage1.Controls.Add(this.gridProgress);
            this.uiTabPage1.Controls.Add(this.btnViewHideProgress);
            this.uiTabPage1.Controls.Add(this.lblMain);
            this.uiTabPage1.Controls.Add(this.progressBar1);
            this.uiTabPage1.Controls.Add(this.lblSecondary);
            this.uiTabPage1.Font = null;
            this.uiTabPage1.Icon = null;
            this.uiTabPage1.Image = null;
            this.uiTabPage1.Name = "uiTabPage1";
            this.uiTabPage1.TabStop = true;
            //
            // picError
            //
            this.picError.AccessibleDescription = null;
            this.picError.AccessibleName = null;
            resources.ApplyResources(this.picError, "picError");
            this.picError.BackColor = System.Drawing.Color.Transparent;
            this.picError.BackgroundImage = null;
            this.picError.Font = null;
            this.picError.Image = Properties.Resources.Sample_4;
            this.picError.ImageLocation = null;
            this.picError.Name = "picError";
            this.picError.TabStop = false;
            //
            // picProgress
            //
            this.picProgress.AccessibleDescription = null;
            this.picProgress.AccessibleName = null;
            resources.ApplyResources(this.picProgress, "picProgress");
            this.picProgress.BackColor = System.Drawing.Color.Transparent;
            this.picProgress.BackgroundImage = null;
            this.picProgress.Font = null;
            this.picProgress.Image = Properties.Resources.ajax_loader;
            this.picProgress.ImageLocation = null;
            this.picProgress.Name = "picProgress";
            this.picProgress.TabStop = false;
            //
            // picComplete
            //
            this.picComplete.AccessibleDescription = null;
            this.picComplete.AccessibleName = null;
            resources.ApplyResources(this.picComplete, "picComplete");
            this.picComplete.BackColor = System.Drawing.Color.Transparent;
            this.picComplete.BackgroundImage = null;
            this.picComplete.Font = null;
            this.picComplete.Image = Properties.Resources.ActionDocPublished48;
            this.picComplete.ImageLocation = null;
            this.picComplete.Name = "picComplete";
            this.picComplete.TabStop = false;
            //
            // btnClose
            //
            this.btnClose.AccessibleDescription = null;
            this.btnClose.AccessibleName = null;
            resources.ApplyResources(this.btnClose, "btnClose");
            this.btnClose.BackgroundImage = null;
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnClose.Font = null;
            this.btnClose.Name = "btnClose";
            this.btnClose.VisualStyle = (Janus.Windows.UI.VisualStyle)5;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            //
            // lblNote
            //
            this.lblNote.AccessibleDescription = null;
            this.lblNote.AccessibleName = null;
            resources.ApplyResources(this.lblNote, "lblNote");
            this.lblNote.BackColor = System.Drawing.Color.Transparent;
            this.lblNote.Name = "lblNote";
            //
            // gridProgress
            //
            this.gridProgress.AccessibleDescription = null;
            this.gridProgress.AccessibleName = null;
            this.gridProgress.AllowColumnDrag = false;
            this.gridProgress.AllowEdit = Janus.Windows.GridEX.InheritableBoolean.False;
            resources.ApplyResources(this.gridProgress, "gridProgress");
            this.gridProgress.BackgroundImage = null;
            this.gridProgress.BorderStyle = (Janus.Windows.GridEX.BorderStyle)3;
            this.gridProgress.ColumnAutoResize = true;
            this.gridProgress.ColumnAutoSizeMode = (Janus.Windows.GridEX.ColumnAutoSizeMode)3;
            this.gridProgress.ColumnSetHeaders = Janus.Windows.GridEX.InheritableBoolean.False;
            resources.ApplyResources(gridProgress_DesignTimeLayout, "gridProgress_DesignTimeLayout");
            this.gridProgress.DesignTimeLayout = gridProgress_DesignTimeLayout;
            this.gridProgress.Font = null;
            this.gridProgress.GridLines = (Janus.Windows.GridEX.GridLines)1;
            this.gridProgress.GroupByBoxVisible = false;
            this.gridProgress.Name = "gridProgress";
            this.gridProgress.VisualStyle = (Janus.Windows.GridEX.VisualStyle)4;
            //
            // btnViewHideProgress
            //
            this.btnViewHideProgress.AccessibleDescription = null;
            this.btnViewHideProgress.AccessibleName = null;
            resources.ApplyResources(this.btnViewHideProgress, "btnViewHideProgress");
            this.btnViewHideProgress.Appearance = (Janus.Windows.UI.Appearance)2;
            this.btnViewHideProgress.BackgroundImage = null;
            this.btnViewHideProgress.Font = null;
            this.btnViewHideProgress.HighlightActiveButton = false;
            this.btnViewHideProgress.Image = Properties.Resources.DwnArrow;
            this.btnViewHideProgress.Name = "btnViewHideProgress";
            this.btnViewHideProgress.ShowFocusRectangle = false;
            this.btnViewHideProgress.VisualStyle = (Janus.Windows.UI.VisualStyle)5;
            this.btnViewHideProgress.Click += new System.EventHandler(this.btnViewHideProgress_Click);
            //
            // progressBar1
            //
            this.progressBar1.AccessibleDescription = null;
            this.progressBar1.AccessibleName = null;
            resources.ApplyResources(this.progressBar1, "progressBar1");
            this.progressBar1.BackgroundImage = null;
            this.progressBar1.Font = null;
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.VisualStyle = (Janus.Windows.UI.VisualStyle)5;
            //
            // PublishDialog
            //
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = null;
            this.CancelButton = this.btnClose;
            this.Controls.Add(this.uiTab1);
            this.Font = null;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PublishDialog";
            this.Load += new System.EventHandler(this.PublishingProgressDialog_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.PublishingDialog_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.uiTab1)).EndInit();
            this.uiTab1.ResumeLayout(false);
            this.uiTabPage1.ResumeLayout(false);
            this.uiTabPage1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picError)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picProgress)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picComplete)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridProgress)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
	}
}
