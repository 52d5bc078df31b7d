/*
 * Shows a window that tracks several background jobs at once, each as a ProgressInfo row tied to a
 * BackgroundWorker wrapped by ProgressBackgroundWorker. Callers register jobs with AddWorker and
 * start them, then report through the wrapper's Increase, Complete, Error, Cancel and Information
 * methods. The dialog routes each report to its row on the row's thread, and steps the bar through
 * the worker's ProgressChanged event. Workers can form chains: completing a worker starts its
 * Descendants, and a cancel or a breaking error cancels them. While jobs run the window can hide
 * to a tray icon with balloon tips, and a cancel-all flag makes the next finishing report close
 * it.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

using SelraNia.Client.UI.CommonControls;

namespace SelraNia.Client.UI.Documents.Dialogs
{
    /// <summary>
    /// Named list type used both for the dialog's registered workers and for each worker's
    /// dependent Descendants; it adds no members of its own.
    /// </summary>
    [DebuggerNonUserCode]
    public class ProgressCollection : List<ProgressBackgroundWorker>
    {
    }

    /// <summary>
    /// Owns the worker list and the shared cancel-all state, and marshals every row update onto the
    /// thread that owns that ProgressInfo control.
    /// </summary>
    public class MultiProgressDialog : Form
    {
        #region Members

        /// <summary>
        /// Every worker made by AddWorker, in creation order. ReportProgress and
        /// worker_ProgressChanged drop reports whose worker is not in this list, and IsBusy scans
        /// it.
        /// </summary>
        private ProgressCollection m_workers = new ProgressCollection();

        /// <summary>
        /// Set by CancelAll after the cancel requests go out. While true, the next Cancel, Complete
        /// or Error report closes the form instead of updating a row.
        /// </summary>
        private bool m_cancelAllPending;

        /// <summary>
        /// Tray balloon contents for the three states. The constructor also takes the form icon
        /// from the working one, so that one must not be null.
        /// </summary>
        private BalloonTipInfo m_completeBalloonTipInfo;
        private BalloonTipInfo m_errorBalloonTipInfo;
        private BalloonTipInfo m_workingBalloonTipInfo;

        /// <summary>
        /// Raised whenever a row's own ProgressCancel fires, passing its argument on unchanged.
        /// </summary>
        public event ProgressCancelEventHandler ProgressCancel;
        /// <summary>
        /// Raised only by the header Cancel All button, after CancelAll has run; the tray menu's
        /// cancel-all item does not raise it.
        /// </summary>
        public event EventHandler ProgressCancelAll;
        #endregion

        /// <summary>
        /// Sets both the header label and the window caption to the title.
        /// </summary>
        public MultiProgressDialog(string title, BalloonTipInfo workingBalloonTipInfo, BalloonTipInfo errorBalloonTipInfo, BalloonTipInfo completeBalloonTipInfo)
        {
            InitializeComponent();
            this.Title = title;
            Text = title;
            this.Icon = workingBalloonTipInfo.Icon;
            m_workingBalloonTipInfo = workingBalloonTipInfo;
            m_errorBalloonTipInfo = errorBalloonTipInfo;
            m_completeBalloonTipInfo = completeBalloonTipInfo;
        }

        #region Methods

        /// <summary>
        /// True if this worker's own BackgroundWorker has a cancel request or the whole dialog is
        /// cancelling, so job code polling this sees both kinds of cancellation.
        /// </summary>
        public bool CancellationPending(ProgressBackgroundWorker worker)
        {
            return worker.BackgroundWorker.CancellationPending || CancelAllPending;
        }

        /// <summary>
        /// Replaces the header text and makes it bold; each call builds a new Font from the current
        /// one.
        /// </summary>
        public void SetCacnellingAllTitle(string text)
        {
            Title = text;
            lblTitle.Font = new Font(lblTitle.Font, FontStyle.Bold);
        }

        /// <summary>
        /// Null workers are ignored. Otherwise the row's maximum is set on the row's own thread,
        /// and Invoke blocks the caller until that is done.
        /// </summary>
        public void SetMaximum(ProgressBackgroundWorker worker, int maximum)
        {
            if (worker != null)
            {
                if (worker.Info.InvokeRequired)
                {
                    worker.Info.Invoke(new ProgressInfo.ProgressInfoSetMaximumInvoker(worker.Info.SetMaximum), maximum);
                }
                else
                {
                    worker.Info.SetMaximum(maximum);
                }
                
            }
        }

        /// <summary>
        /// Builds a wrapper around a fresh BackgroundWorker and a new row from the description,
        /// wires its events and adds the row to the panel. The job does not run until StartWorker
        /// or Start is called. Returns null for a null description.
        /// </summary>
        public ProgressBackgroundWorker AddWorker(ProgressWorkerInfo workerInfo)
        {
            if (workerInfo == null)
                return null;

            ProgressBackgroundWorker worker = new ProgressBackgroundWorker(
                this,
                workerInfo.Name,
                new BackgroundWorker(),
                new ProgressInfo(workerInfo.CanCancel, workerInfo.Maximum, workerInfo.Title, workerInfo.WorkingImage),
                workerInfo.CanCancel,
                workerInfo.WorkingImage,
                workerInfo.ErrorImage,
                workerInfo.CancelImage,
                workerInfo.CompleteImage,
                workerInfo.RunWorkerCompletedEventHandler);

            // Both flags are needed: BackgroundWorker.ReportProgress and CancelAsync throw
            // InvalidOperationException when the matching flag is false, and ReportProgress and
            // Report here call them.
            worker.BackgroundWorker.WorkerReportsProgress = true;
            worker.BackgroundWorker.WorkerSupportsCancellation = true;

            if (workerInfo.DoWorkEventHandler != null)
                worker.BackgroundWorker.DoWork += workerInfo.DoWorkEventHandler;

            // The same handler is also kept on the wrapper, which lets ReportProgress detach it
            // later for a BreakAll report.
            if (workerInfo.RunWorkerCompletedEventHandler != null)
                worker.BackgroundWorker.RunWorkerCompleted += workerInfo.RunWorkerCompletedEventHandler;

            // Cancel requests from the row surface as this dialog's ProgressCancel event.
            worker.Info.ProgressCancel += new ProgressCancelEventHandler(info_ProgressCancel);
            // Increase reports sent through BackgroundWorker.ReportProgress come back here to move
            // the bar.
            worker.BackgroundWorker.ProgressChanged += new ProgressChangedEventHandler(worker_ProgressChanged);
            // Top docking, together with panelWorkers_ControlAdded, decides the stacking order of
            // the rows.
            worker.Info.Dock = DockStyle.Top;

            // Marshalled so that AddWorker also works when called from a job thread. The row is in
            // the panel before the worker joins m_workers.
            if (InvokeRequired)
                Invoke(new ProgressInfo.AddProgressInfoInvoker(addToPanel), worker.Info);
            else
                addToPanel(worker.Info);

            m_workers.Add(worker);

            return worker;
        }

        /// <summary>
        /// Shows the row's cancel control if it is needed and restores the row's CanCancel from the
        /// wrapper. It then runs DoWork with the caller's UI culture as the argument, so the job
        /// can apply that culture to its own thread. RunWorkerAsync throws
        /// InvalidOperationException if this worker is still running.
        /// </summary>
        public void StartWorker(ProgressBackgroundWorker worker)
        {
            if (worker != null)
            {
                if (worker.Info.CanCancel && !worker.Info.CancelVisible)
                {
                    if(worker.Info.InvokeRequired)
                        worker.Info.Invoke(new MethodInvoker(worker.Info.ShowCancel));
                    else
                        worker.Info.ShowCancel();
                }

                worker.EnableCancel();
                worker.BackgroundWorker.RunWorkerAsync(Thread.CurrentThread.CurrentUICulture);
                // A worker marked Cancelled by CancelAll before it ran gets its cancel request as
                // soon as it starts. An example is a descendant started by its parent's Complete
                // after cancel-all.
                if (worker.Cancelled) worker.BackgroundWorker.CancelAsync();
            }
        }

        /// <summary>
        /// Entry point for all report types, callable from any thread. Increase also goes through
        /// the BackgroundWorker's progress event to step the bar. Cancel, Complete and Error are
        /// terminal and drive balloon tips, the cancel-all controls and closing. Every report that
        /// is not cut short ends at the worker's Report on the row's thread.
        /// </summary>
        public void ReportProgress(ProgressReportInfo reportInfo)
        {
            // Reports from workers not made by this dialog stop here. A null worker also stops
            // here, because AddWorker never adds null to the list.
            if (!m_workers.Contains(reportInfo.Worker))
                return;

            ProgressBackgroundWorker worker = reportInfo.Worker;

            if (worker == null)
                return;

            // The percentage passed is not read; worker_ProgressChanged uses only the report
            // object in UserState.
            if(reportInfo.ReportType == ProgressReportType.Increase)
                reportInfo.Worker.BackgroundWorker.ReportProgress(1, reportInfo);
            else if (reportInfo.ReportType == ProgressReportType.Cancel || reportInfo.ReportType == ProgressReportType.Complete || reportInfo.ReportType == ProgressReportType.Error)
            {
                // After cancel-all, the first terminal report closes the hidden form, and the
                // report never reaches the row. Any exception thrown by Close is discarded.
                if (CancelAllPending)
                {
                    try
                    {
                        if (InvokeRequired)
                            Invoke(new MethodInvoker(Close));
                        else
                            Close();
                    }
                    catch (Exception)
                    {
                    }

                    return;
                }

                // Detaches the caller's completion handler so it will not run when this job ends.
                // The shorter ProgressReportInfo constructors default BreakAll to true, so the
                // Cancel and Complete reports made by ProgressBackgroundWorker detach it too. Only
                // Error called with breakAll false keeps it.
                if (reportInfo.BreakAll)
                    reportInfo.Worker.BackgroundWorker.RunWorkerCompleted -= reportInfo.Worker.RunWorkerCompletedEventHandler;

                // Tips appear only while the window is hidden. The complete tip waits for a worker
                // with no descendants, that is, the end of a chain.
                if (reportInfo.ReportType == ProgressReportType.Error && !this.Visible)
                    ShowErrorBalloonTip();

                if (reportInfo.ReportType == ProgressReportType.Complete)
                    if (reportInfo.Worker.Descendants.Count == 0 && !this.Visible)
                        ShowCompleteBalloonTip();

                // Cancel-all is turned off once a worker with no descendants ends and no
                // BackgroundWorker is still running. A worker reporting from inside its own DoWork
                // still counts as busy here.
                if (reportInfo.Worker.Descendants.Count == 0 && !IsBusy)
                    disableCancellAll();
            }

            // Marshalled synchronously to the row's thread so that Report can touch the control.
            if (worker.Info.InvokeRequired)
                worker.Info.Invoke(new ProgressInfo.ProgressInfoReportInvoker(worker.Report), reportInfo);
            else
                worker.Report(reportInfo);
        }

        /// <summary>
        /// Requests cancellation of every cancellable worker, whether busy or not yet started, then
        /// hides the form. It closes the form at once only if nothing is running; otherwise the
        /// next terminal report closes it. Workers whose row cannot cancel keep running.
        /// </summary>
        public void CancelAll()
        {
            // Set first so that the Close below, which re-enters OnClosing while the form is
            // hidden, does not call CancelAll again.
            m_cancelAllCalled = true;
            

            foreach (ProgressBackgroundWorker worker in m_workers)
            {
                if (worker.Info.CanCancel)
                {
                    // A running job gets CancelAsync. An idle one is only flagged, so StartWorker
                    // cancels it right after it starts.
                    if (worker.BackgroundWorker.IsBusy)
                        worker.BackgroundWorker.CancelAsync();
                    else
                        worker.Cancelled = true;
                }
            }

            m_cancelAllPending = true;

            disableCancellAll();

            Hide();
            if (!IsBusy)
            {
                if (InvokeRequired)
                    Invoke(new MethodInvoker(Close));
                else
                    Close();
            }
        }

        /// <summary>
        /// Brings the window back from the tray: hides the tray icon, shows the form and leaves the
        /// minimized state.
        /// </summary>
        public void RestoreForm()
        {
            notifyIcon1.Visible = false;
            Show();
            WindowState = FormWindowState.Normal;
            this.Focus();
        }

        private delegate void ShowBalloonTipDelegate(BalloonTipInfo tipInfot);

        /// <summary>
        /// Thread.CurrentThread.IsBackground, not InvokeRequired, decides the marshalling, here and
        /// in the two methods below. BackgroundWorker jobs run on thread-pool threads, which are
        /// background threads, so calls from DoWork go through Invoke.
        /// </summary>
        public void ShowWorkingBalloonTip()
        {
            if (Thread.CurrentThread.IsBackground)
            {
                Invoke(new ShowBalloonTipDelegate(ShowBalloonTip), m_workingBalloonTipInfo);
                return;
            }
            else
                ShowBalloonTip(m_workingBalloonTipInfo);
        }

        public void ShowErrorBalloonTip()
        {
            if (Thread.CurrentThread.IsBackground)
            {
                Invoke(new ShowBalloonTipDelegate(ShowBalloonTip), m_errorBalloonTipInfo);
                return;
            }
            else
                ShowBalloonTip(m_errorBalloonTipInfo);
        }

        public void ShowCompleteBalloonTip()
        {
            if (Thread.CurrentThread.IsBackground)
            {
                Invoke(new ShowBalloonTipDelegate(ShowBalloonTip), m_completeBalloonTipInfo);
                return;
            }
            else
                ShowBalloonTip(m_completeBalloonTipInfo);
        }

        /// <summary>
        /// Does nothing for null. Otherwise it switches both the form and tray icons to the tip's
        /// icon, shows the tray icon and pops the balloon with the tip's TimeOut in milliseconds.
        /// </summary>
        public void ShowBalloonTip(BalloonTipInfo tipInfo)
        {
            if (tipInfo == null) return;

            Icon = tipInfo.Icon;
            notifyIcon1.BalloonTipIcon = tipInfo.ToolTipIcon;
            notifyIcon1.BalloonTipText = tipInfo.BalloonTipText;
            notifyIcon1.BalloonTipTitle = tipInfo.BalloonTipTitle;
            notifyIcon1.Icon = tipInfo.Icon;
            notifyIcon1.Text = tipInfo.Text;
            notifyIcon1.Visible = true;
            notifyIcon1.ShowBalloonTip(tipInfo.TimeOut);
        }

        /// <summary>
        /// Hides the form, optionally announcing it with the working tip.
        /// </summary>
        public void Hide(bool showBalloonTip)
        {
            Hide();

            if (showBalloonTip)
                ShowWorkingBalloonTip();
        }

        /// <summary>
        /// Closing a hidden form counts as cancel-all unless CancelAll already ran. Closing a
        /// visible form while jobs run is refused, and the form hides to the tray instead; with
        /// nothing running it closes normally. For example, Close from the tray menu while hidden
        /// cancels all jobs, and the close goes ahead even if some are still busy.
        /// </summary>
        protected override void OnClosing(CancelEventArgs e)
        {
            // The Closing event is raised before the logic below, which runs even if a handler set
            // e.Cancel.
            base.OnClosing(e);

            if (!Visible)
            {
                if (!m_cancelAllCalled)
                    CancelAll();
            }
            else
            {
                if (IsBusy)
                {
                    e.Cancel = true;
                    Hide(true);
                }
            }
        }

        private void enableCancellAll()
        {
            CanCancelAll = true;
        }

        private void disableCancellAll()
        {
            CanCancelAll = false;
        }
        #endregion

        #region Properties

        [System.ComponentModel.Localizable(true)]
        public string Title
        {
            [DebuggerNonUserCode]
            get { return lblTitle.Text; }
            [DebuggerNonUserCode]
            set { lblTitle.Text = value; }
        }

        /// <summary>
        /// True while any registered BackgroundWorker is running, including one whose DoWork is the
        /// caller.
        /// </summary>
        public bool IsBusy
        {
            [DebuggerNonUserCode]
            get
            {
                foreach (ProgressBackgroundWorker item in m_workers)
                {
                    if (item.BackgroundWorker.IsBusy)
                        return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Keeps the header button and the tray menu item enabled together; the getter reads only
        /// the button.
        /// </summary>
        private bool CanCancelAll
        {
            [DebuggerNonUserCode]
            get { return btnCancelAll.Enabled; }
            [DebuggerNonUserCode]
            set
            {
                btnCancelAll.Enabled = value;
                cancelallToolStripMenuItem.Enabled = value;
            }
        }

        /// <summary>
        /// Publicly settable, so a caller can raise or clear the close-on-next-terminal-report
        /// behaviour without calling CancelAll.
        /// </summary>
        public bool CancelAllPending
        {
            [DebuggerNonUserCode]
            get { return m_cancelAllPending; }
            [DebuggerNonUserCode]
            set { m_cancelAllPending = value; }
        }

        public int WorkersCount
        {
            get { return m_workers.Count; }
        }
        #endregion

        /// <summary>
        /// Set at the start of CancelAll and never cleared; OnClosing uses it to avoid cancelling
        /// twice.
        /// </summary>
        private bool m_cancelAllCalled;
        private void addToPanel(ProgressInfo info)
        {
            panelWorkers.Controls.Add(info);
        }

        /// <summary>
        /// Minimizing while jobs run sends the form to the tray. When idle the form simply stays
        /// minimized, and with ShowInTaskbar off it has no taskbar button.
        /// </summary>
        private void MultiProgressDialog_SizeChanged(object sender, EventArgs e)
        {
            if (WindowState == FormWindowState.Minimized)
            {
                if (IsBusy)
                {
                    Hide();
                    ShowWorkingBalloonTip();
                }
            }
        }

        private void info_ProgressCancel(ProgressBackgroundWorkerInfo progressCancelEventArgs)
        {
            if (this.ProgressCancel != null)
                this.ProgressCancel(progressCancelEventArgs);
        }

        /// <summary>
        /// BackgroundWorker raises this on the synchronization context captured at RunWorkerAsync;
        /// the InvokeRequired checks cover starts made off the row's thread. Complete fills the
        /// bar, Increase steps it once, and other types are ignored here.
        /// </summary>
        private void worker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            if (e.UserState is ProgressReportInfo)
            {
                ProgressReportInfo reportInfo = e.UserState as ProgressReportInfo;
                // The same membership filter as ReportProgress, since a report can arrive after
                // any path.
                if (!m_workers.Contains(reportInfo.Worker))
                    return;

                ProgressBackgroundWorker worker = reportInfo.Worker;

                switch (reportInfo.ReportType)
                {
                    case ProgressReportType.Complete:
                        if (worker.Info.InvokeRequired)
                            worker.Info.Invoke(new MethodInvoker(worker.Info.FillMaximum));
                        else
                            worker.Info.FillMaximum();
                        break;

                    case ProgressReportType.Increase:
                        if (worker.Info.InvokeRequired)
                            worker.Info.Invoke(new MethodInvoker(worker.Info.Increase));
                        else
                            worker.Info.Increase();
                        break;
                }
            }
        }

        private void tsmiRestore_Click(object sender, EventArgs e)
        {
            RestoreForm();
        }

        private void tsmiClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Only a left click restores the window.
        /// </summary>
        private void notifyIcon1_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
                RestoreForm();
        }

        /// <summary>
        /// Bringing each new row to the front of the z-order makes it dock below the rows already
        /// docked at the top, so rows read in the order they were added.
        /// </summary>
        private void panelWorkers_ControlAdded(object sender, ControlEventArgs e)
        {
            e.Control.BringToFront();
        }
        
        private void btnCancelAll_Click(object sender, EventArgs e)
        {
            CancelAll();

            if (ProgressCancelAll != null)
                ProgressCancelAll(this, e);
        }

        /// <summary>
        /// Unlike the header button, the tray item does not raise ProgressCancelAll, and it shows
        /// the window again after CancelAll hid it.
        /// </summary>
        private void cancelallToolStripMenuItem_Click(object sender, EventArgs e)
        {
            CancelAll();
            RestoreForm();
        }

        #region Dispose

        /// <summary>
        /// Any exception thrown during disposal is discarded.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (disposing && (components != null))
                {
                    components.Dispose();
                }
                base.Dispose(disposing);
            }
            catch (Exception)
            {
            }
        }

        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MultiProgressDialog));
            this.notifyIcon1 = new System.Windows.Forms.NotifyIcon(this.components);
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsmiRestore = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiClose = new System.Windows.Forms.ToolStripMenuItem();
            this.cancelallToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.panelHeader = new System.Windows.Forms.Panel();
            this.btnCancelAll = new System.Windows.Forms.Button();
            this.lblTitle = new System.Windows.Forms.Label();
            this.panelWorkers = new System.Windows.Forms.Panel();
            this.contextMenuStrip1.SuspendLayout();
            this.panelHeader.SuspendLayout();
            this.SuspendLayout();
            // 
            // notifyIcon1
            // 
            this.notifyIcon1.BalloonTipIcon = System.Windows.Forms.ToolTipIcon.Info;
            resources.ApplyResources(this.notifyIcon1, "notifyIcon1");
            this.notifyIcon1.MouseClick += new System.Windows.Forms.MouseEventHandler(this.notifyIcon1_MouseClick);
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.AccessibleDescription = null;
            this.contextMenuStrip1.AccessibleName = null;
            resources.ApplyResources(this.contextMenuStrip1, "contextMenuStrip1");
            this.contextMenuStrip1.BackgroundImage = null;
            this.contextMenuStrip1.Font = null;
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiRestore,
            this.tsmiClose,
            this.cancelallToolStripMenuItem});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            // 
            // tsmiRestore
            // 
            this.tsmiRestore.AccessibleDescription = null;
            this.tsmiRestore.AccessibleName = null;
            resources.ApplyResources(this.tsmiRestore, "tsmiRestore");
            this.tsmiRestore.BackgroundImage = null;
            this.tsmiRestore.Name = "tsmiRestore";
            this.tsmiRestore.ShortcutKeyDisplayString = null;
            this.tsmiRestore.Click += new System.EventHandler(this.tsmiRestore_Click);
            // 
            // tsmiClose
            // 
            this.tsmiClose.AccessibleDescription = null;
            this.tsmiClose.AccessibleName = null;
            resources.ApplyResources(this.tsmiClose, "tsmiClose");
            this.tsmiClose.BackgroundImage = null;
            this.tsmiClose.Name = "tsmiClose";
            this.tsmiClose.ShortcutKeyDisplayString = null;
            this.tsmiClose.Click += new System.EventHandler(this.tsmiClose_Click);
            // 
            // cancelallToolStripMenuItem
            // 
            this.cancelallToolStripMenuItem.AccessibleDescription = null;
            this.cancelallToolStripMenuItem.AccessibleName = null;
            resources.ApplyResources(this.cancelallToolStripMenuItem, "cancelallToolStripMenuItem");
            this.cancelallToolStripMenuItem.BackgroundImage = null;
            this.cancelallToolStripMenuItem.Name = "cancelallToolStripMenuItem";
            this.cancelallToolStripMenuItem.ShortcutKeyDisplayString = null;
            this.cancelallToolStripMenuItem.Click += new System.EventHandler(this.cancelallToolStripMenuItem_Click);
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "warning.ico");
            this.imageList1.Images.SetKeyName(1, "about.ico");
            this.imageList1.Images.SetKeyName(2, "bell.ico");
            this.imageList1.Images.SetKeyName(3, "bullet_ball_blue.ico");
            this.imageList1.Images.SetKeyName(4, "bullet_ball_green.ico");
            this.imageList1.Images.SetKeyName(5, "bullet_ball_red.ico");
            this.imageList1.Images.SetKeyName(6, "bullet_ball_yellow.ico");
            this.imageList1.Images.SetKeyName(7, "bullet_square_blue.ico");
            this.imageList1.Images.SetKeyName(8, "bullet_square_green.ico");
            this.imageList1.Images.SetKeyName(9, "bullet_square_red.ico");
            this.imageList1.Images.SetKeyName(10, "bullet_square_yellow.ico");
            this.imageList1.Images.SetKeyName(11, "check.ico");
            this.imageList1.Images.SetKeyName(12, "clock.ico");
            this.imageList1.Images.SetKeyName(13, "flag_blue.ico");
            this.imageList1.Images.SetKeyName(14, "flag_green.ico");
            this.imageList1.Images.SetKeyName(15, "flag_red.ico");
            this.imageList1.Images.SetKeyName(16, "flag_yellow.ico");
            this.imageList1.Images.SetKeyName(17, "forbidden.ico");
            this.imageList1.Images.SetKeyName(18, "gear.ico");
            this.imageList1.Images.SetKeyName(19, "help.ico");
            this.imageList1.Images.SetKeyName(20, "information.ico");
            this.imageList1.Images.SetKeyName(21, "lightbulb.ico");
            this.imageList1.Images.SetKeyName(22, "lightbulb_on.ico");
            this.imageList1.Images.SetKeyName(23, "refresh.ico");
            this.imageList1.Images.SetKeyName(24, "stop.ico");
            // 
            // panelHeader
            // 
            this.panelHeader.AccessibleDescription = null;
            this.panelHeader.AccessibleName = null;
            resources.ApplyResources(this.panelHeader, "panelHeader");
            this.panelHeader.BackColor = System.Drawing.SystemColors.ControlLight;
            this.panelHeader.BackgroundImage = null;
            this.panelHeader.Controls.Add(this.btnCancelAll);
            this.panelHeader.Controls.Add(this.lblTitle);
            this.panelHeader.Font = null;
            this.panelHeader.Name = "panelHeader";
            // 
            // btnCancelAll
            // 
            this.btnCancelAll.AccessibleDescription = null;
            this.btnCancelAll.AccessibleName = null;
            resources.ApplyResources(this.btnCancelAll, "btnCancelAll");
            this.btnCancelAll.BackgroundImage = null;
            this.btnCancelAll.Font = null;
            this.btnCancelAll.Name = "btnCancelAll";
            this.btnCancelAll.UseVisualStyleBackColor = true;
            this.btnCancelAll.Click += new System.EventHandler(this.btnCancelAll_Click);
            // 
            // lblTitle
            // 
            this.lblTitle.AccessibleDescription = null;
            this.lblTitle.AccessibleName = null;
            resources.ApplyResources(this.lblTitle, "lblTitle");
            this.lblTitle.BackColor = System.Drawing.Color.Transparent;
            this.lblTitle.Font = null;
            this.lblTitle.Name = "lblTitle";
            // 
            // panelWorkers
            // 
            this.panelWorkers.AccessibleDescription = null;
            this.panelWorkers.AccessibleName = null;
            resources.ApplyResources(this.panelWorkers, "panelWorkers");
            this.panelWorkers.BackgroundImage = null;
            this.panelWorkers.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelWorkers.Font = null;
            this.panelWorkers.Name = "panelWorkers";
            this.panelWorkers.ControlAdded += new System.Windows.Forms.ControlEventHandler(this.panelWorkers_ControlAdded);
            // 
            // MultiProgressDialog
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.BackgroundImage = null;
            this.Controls.Add(this.panelWorkers);
            this.Controls.Add(this.panelHeader);
            this.DoubleBuffered = true;
            this.Icon = null;
            this.MaximizeBox = false;
            this.Name = "MultiProgressDialog";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.SizeChanged += new System.EventHandler(this.MultiProgressDialog_SizeChanged);
            this.contextMenuStrip1.ResumeLayout(false);
            this.panelHeader.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Tray icon used while the form is hidden. ShowBalloonTip sets its icon, texts and
        /// visibility, and RestoreForm hides it.
        /// </summary>
        private NotifyIcon notifyIcon1;
        private Panel panelHeader;
        private Label lblTitle;
        private Button btnCancelAll;
        private ImageList imageList1;
        private ContextMenuStrip contextMenuStrip1;
        private ToolStripMenuItem tsmiRestore;
        private ToolStripMenuItem tsmiClose;
        private ToolStripMenuItem cancelallToolStripMenuItem;
        /// <summary>
        /// Holds one top-docked ProgressInfo row per worker.
        /// </summary>
        private Panel panelWorkers;
    }

    /// <summary>
    /// Ties one BackgroundWorker to its row, its owning dialog, per-state images and a list of
    /// dependent workers. Its report methods build ProgressReportInfo objects and send them through
    /// the dialog, so chains start, cancel and stop together.
    /// </summary>
    public class ProgressBackgroundWorker
    {
        #region Members

        /// <summary>
        /// Cancel permission given at creation; EnableCancel copies it back onto the row at each
        /// start.
        /// </summary>
        private bool m_canCancel;

        /// <summary>
        /// Set by CancelAll for a worker that was not running, and read by StartWorker.
        /// </summary>
        private bool m_cancelled;

        private ProgressInfo m_info;

        private string m_name;

        private MultiProgressDialog m_parentDialog;

        private RunWorkerCompletedEventHandler m_runWorkerCompletedEventHandler;

        private BackgroundWorker m_worker;

        private Image m_cancelImage;
        private Image m_completeImage;
        private Image m_errorImage;
        private Image m_workingImage;

        /// <summary>
        /// Workers started by Complete and cancelled by Cancel or a breaking Error; callers fill
        /// this list.
        /// </summary>
        private ProgressCollection m_descendants = new ProgressCollection();
       
        #endregion

        [DebuggerNonUserCode]
        public ProgressBackgroundWorker(
            MultiProgressDialog parentDialog, 
            string name, 
            BackgroundWorker worker, 
            ProgressInfo info,
            bool canCancel, 
            Image workingImage, 
            Image errorImage, 
            Image cancelImage, 
            Image completeImage, 
            RunWorkerCompletedEventHandler runWorkerCompletedEventHandler)
        {
            m_parentDialog = parentDialog;
            m_name = name;
            m_worker = worker;
            m_info = info;
            m_canCancel = canCancel;
            m_workingImage = workingImage;
            m_cancelImage = cancelImage;
            m_errorImage = errorImage;
            m_completeImage = completeImage;
            m_runWorkerCompletedEventHandler = runWorkerCompletedEventHandler;
            // Row cancel requests go straight to CancelAsync when the row allows cancelling.
            m_info.ProgressCancel += new ProgressCancelEventHandler(m_info_ProgressCancel);
        }

        private void m_info_ProgressCancel(ProgressBackgroundWorkerInfo progressCancelEventArgs)
        {
            if (m_info.CanCancel)
                m_worker.CancelAsync();
        }

        public bool Cancelled
        {
            [DebuggerNonUserCode]
            get { return m_cancelled; }
            [DebuggerNonUserCode]
            set { m_cancelled = value; }
        }
        
        public MultiProgressDialog ParentDialog
        {
            [DebuggerNonUserCode]
            get { return m_parentDialog; }
        }

        public ProgressCollection Descendants
        {
            [DebuggerNonUserCode]
            get { return m_descendants; }
        }

        public string Name
        {
            [DebuggerNonUserCode]
            get { return m_name; }
            [DebuggerNonUserCode]
            set { m_name = value; }
        }

        public RunWorkerCompletedEventHandler RunWorkerCompletedEventHandler
        {
            [DebuggerNonUserCode]
            get { return m_runWorkerCompletedEventHandler; }
            [DebuggerNonUserCode]
            set { m_runWorkerCompletedEventHandler = value; }
        }

        public BackgroundWorker BackgroundWorker
        {
            [DebuggerNonUserCode]
            get { return m_worker; }
            [DebuggerNonUserCode]
            set { m_worker = value; }
        }

        public ProgressInfo Info
        {
            [DebuggerNonUserCode]
            get { return m_info; }
            [DebuggerNonUserCode]
            set { m_info = value; }
        }

        public Image WorkingImage
        {
            [DebuggerNonUserCode]
            get { return m_workingImage; }
            [DebuggerNonUserCode]
            set { m_workingImage = value; }
        }

        public Image ErrorImage
        {
            [DebuggerNonUserCode]
            get { return m_errorImage; }
            [DebuggerNonUserCode]
            set { m_errorImage = value; }
        }

        public Image CancelImage
        {
            [DebuggerNonUserCode]
            get { return m_cancelImage; }
            [DebuggerNonUserCode]
            set { m_cancelImage = value; }
        }

        public Image CompleteImage
        {
            [DebuggerNonUserCode]
            get { return m_completeImage; }
            [DebuggerNonUserCode]
            set { m_completeImage = value; }
        }

        public void Start()
        {
            ParentDialog.StartWorker(this);
        }

        /// <summary>
        /// A busy worker whose row cannot cancel ignores the request entirely, descendants
        /// included. An idle one still sends a Cancel report, which Report then drops for a
        /// non-cancellable row, and the request still passes to its descendants. Each descendant
        /// cancels its own descendants in turn.
        /// </summary>
        public void Cancel(string title, string description)
        {
            if (!this.Info.CanCancel && this.BackgroundWorker.IsBusy)
                return;

            ParentDialog.ReportProgress(new ProgressReportInfo(this, ProgressReportType.Cancel, title, description, CancelImage));
            foreach (ProgressBackgroundWorker progress in Descendants)
            {
                progress.Cancel(title, description);
            }
        }

        public void Error(string errorTitle, string errorDescription, string cancelTitleFormatter, string cancelDescriptionFormatter)
        {
            Error(errorTitle, errorDescription, cancelTitleFormatter, cancelDescriptionFormatter, true);
        }

        /// <summary>
        /// Reports the error. With breakAll, every descendant is cancelled with texts built by
        /// string.Format, where {0} is that descendant's Name. For example, "Skipped {0}" and a
        /// descendant named Upload give "Skipped Upload". Deeper descendants receive that formatted
        /// text unchanged through Cancel.
        /// </summary>
        public void Error(string errorTitle, string errorDescription, string cancelTitleFormatter, string cancelDescriptionFormatter, bool breakAll)
        {
            ParentDialog.ReportProgress(new ProgressReportInfo(this, ProgressReportType.Error, errorTitle, errorDescription, ErrorImage, breakAll));

            if (breakAll)
            {
                foreach (ProgressBackgroundWorker progress in Descendants)
                {
                    progress.Cancel(string.Format(cancelTitleFormatter, progress.Name), string.Format(cancelDescriptionFormatter, progress.Name));
                }
            }
        }

        /// <summary>
        /// Reports completion, then starts every descendant, so a chain runs one step after
        /// another. StartWorker throws if a descendant is already running.
        /// </summary>
        public void Complete(string title, string description)
        {
            ParentDialog.ReportProgress(new ProgressReportInfo(this, ProgressReportType.Complete, title, description, CompleteImage));

            foreach (ProgressBackgroundWorker progress in Descendants)
            {
                progress.Start();
            }
        }

        public void Increase(string title, string description)
        {
            Increase(title, description, WorkingImage);
        }

        /// <summary>
        /// Updates the row's text and image, and steps its bar by one through the progress event.
        /// </summary>
        public void Increase(string title, string description, Image image)
        {
            ParentDialog.ReportProgress(new ProgressReportInfo(this, ProgressReportType.Increase, title, description, image));
        }

        /// <summary>
        /// Information reports only update the row; ReportProgress gives them no bar step and no
        /// terminal handling.
        /// </summary>
        public void Information(string title, string description, Image image)
        {
            ParentDialog.ReportProgress(new ProgressReportInfo(this, ProgressReportType.Information, title, description, image));
        }

        /// <summary>
        /// Runs on the row's thread. A Cancel report for a non-cancellable row is dropped.
        /// Otherwise a Cancel report also requests cancellation of the job before the row shows it.
        /// </summary>
        public void Report(ProgressReportInfo reportInfo)
        {
            if (reportInfo.ReportType == ProgressReportType.Cancel && !m_info.CanCancel)
                return;

            if (reportInfo.ReportType == ProgressReportType.Cancel)
                BackgroundWorker.CancelAsync();

            Info.Report(reportInfo);
        }

        /// <summary>
        /// Called by StartWorker on every start, so a row's CanCancel changed in between is reset
        /// to the creation value.
        /// </summary>
        public void EnableCancel()
        {
            m_info.CanCancel = m_canCancel;
        }
    }

    /// <summary>
    /// Message carried from a worker to the dialog and its row; the worker itself is kept by the
    /// base class. The shorter constructors use no image and set BreakAll to true.
    /// </summary>
    public class ProgressReportInfo : ProgressBackgroundWorkerInfo
    {
        #region Members

        private bool m_breakAll;

        private string m_description;

        private Image m_image;

        private ProgressReportType m_reportType;

        private string m_title;
       
        #endregion

        [DebuggerNonUserCode]
        public ProgressReportInfo(ProgressBackgroundWorker worker, ProgressReportType reportType, string title, string description) : this(worker, reportType, title, description, null, true) { }

        [DebuggerNonUserCode]
        public ProgressReportInfo(ProgressBackgroundWorker worker, ProgressReportType reportType, string title, string description, Image image) : this(worker, reportType, title, description, image, true) { }

        [DebuggerNonUserCode]
        public ProgressReportInfo(ProgressBackgroundWorker worker, ProgressReportType reportType, string title, string description, Image image, bool breakAll)
            : base(worker)
        {
            m_reportType = reportType;
            m_title = title;
            m_description = description;
            m_image = image;
            m_breakAll = breakAll;
        }

        /// <summary>
        /// Read by ReportProgress on terminal reports to decide whether to detach the worker's
        /// completion handler.
        /// </summary>
        public bool BreakAll
        {
            [DebuggerNonUserCode]
            get { return m_breakAll; }
            [DebuggerNonUserCode]
            set { m_breakAll = value; }
        }

        public string Title
        {
            [DebuggerNonUserCode]
            get { return m_title; }
            [DebuggerNonUserCode]
            set { m_title = value; }
        }

        public string Description
        {
            [DebuggerNonUserCode]
            get { return m_description; }
            [DebuggerNonUserCode]
            set { m_description = value; }
        }

        public Image Image
        {
            [DebuggerNonUserCode]
            get { return m_image; }
            [DebuggerNonUserCode]
            set { m_image = value; }
        }

        public ProgressReportType ReportType
        {
            [DebuggerNonUserCode]
            get { return m_reportType; }
            [DebuggerNonUserCode]
            set { m_reportType = value; }
        }
    }
}
