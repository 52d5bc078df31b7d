using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace SelraNia.Client.UI.Documents.Dialogs
{
    /// <summary>
    /// Event data naming the worker a progress event is about.
    /// </summary>
    public class ProgressBackgroundWorkerInfo : EventArgs
    {
        private readonly ProgressBackgroundWorker m_worker;

        public ProgressBackgroundWorkerInfo(ProgressBackgroundWorker worker)
        {
            m_worker = worker;
        }

        public ProgressBackgroundWorker Worker
        {
            get { return m_worker; }
        }
    }

    /// <summary>
    /// What MultiProgressDialog.AddWorker needs to create a worker and its row: names, the
    /// progress maximum, the images of each state and the work itself.
    /// </summary>
    public class ProgressWorkerInfo
    {
        public ProgressWorkerInfo(string name, bool canCancel, int maximum, string title,
            Image workingImage, Image errorImage, Image cancelImage, Image completeImage,
            DoWorkEventHandler doWorkEventHandler, RunWorkerCompletedEventHandler runWorkerCompletedEventHandler)
        {
            Name = name;
            CanCancel = canCancel;
            Maximum = maximum;
            Title = title;
            WorkingImage = workingImage;
            ErrorImage = errorImage;
            CancelImage = cancelImage;
            CompleteImage = completeImage;
            DoWorkEventHandler = doWorkEventHandler;
            RunWorkerCompletedEventHandler = runWorkerCompletedEventHandler;
        }

        public string Name { get; private set; }
        public bool CanCancel { get; private set; }
        public int Maximum { get; private set; }
        public string Title { get; private set; }
        public Image WorkingImage { get; private set; }
        public Image ErrorImage { get; private set; }
        public Image CancelImage { get; private set; }
        public Image CompleteImage { get; private set; }
        public DoWorkEventHandler DoWorkEventHandler { get; private set; }
        public RunWorkerCompletedEventHandler RunWorkerCompletedEventHandler { get; private set; }
    }

    /// <summary>
    /// A tray balloon: the tray icon's text, the balloon's title, text and icon, and how long it
    /// shows (milliseconds).
    /// </summary>
    public class BalloonTipInfo
    {
        public BalloonTipInfo(string text, string balloonTipTitle, string balloonTipText, ToolTipIcon toolTipIcon, Icon icon, int timeOut)
        {
            Text = text;
            BalloonTipTitle = balloonTipTitle;
            BalloonTipText = balloonTipText;
            ToolTipIcon = toolTipIcon;
            Icon = icon;
            TimeOut = timeOut;
        }

        public string Text { get; private set; }
        public string BalloonTipTitle { get; private set; }
        public string BalloonTipText { get; private set; }
        public ToolTipIcon ToolTipIcon { get; private set; }
        public Icon Icon { get; private set; }
        public int TimeOut { get; private set; }
    }

    /// <summary>
    /// One worker's row in MultiProgressDialog: state image, title, description, progress bar and a
    /// cancel button shown once a cancellable worker starts.
    /// </summary>
    public class ProgressInfo : UserControl
    {
        public delegate void ProgressInfoSetMaximumInvoker(int maximum);
        public delegate void AddProgressInfoInvoker(ProgressInfo info);
        public delegate void ProgressInfoReportInvoker(ProgressReportInfo reportInfo);

        private PictureBox picState;
        private Label lblTitle;
        private Label lblDescription;
        private ProgressBar progressBar;
        private Button btnCancel;
        private bool m_canCancel;
        private bool m_cancelVisible;

        /// <summary>
        /// Raised when the user clicks the row's cancel button.
        /// </summary>
        public event ProgressCancelEventHandler ProgressCancel;

        public ProgressInfo(bool canCancel, int maximum, string title, Image workingImage)
        {
            InitializeComponent();
            m_canCancel = canCancel;
            progressBar.Maximum = Math.Max(1, maximum);
            lblTitle.Text = title;
            picState.Image = workingImage;
        }

        /// <summary>
        /// Whether the cancel button works.
        /// </summary>
        public bool CanCancel
        {
            get { return m_canCancel; }
            set
            {
                m_canCancel = value;
                btnCancel.Enabled = value;
            }
        }

        public bool CancelVisible
        {
            get { return m_cancelVisible; }
        }

        public void ShowCancel()
        {
            m_cancelVisible = true;
            btnCancel.Visible = true;
        }

        public void SetMaximum(int maximum)
        {
            progressBar.Maximum = Math.Max(1, maximum);
        }

        /// <summary>
        /// The position at which the bar is full.
        /// </summary>
        public int ProgressMaximum
        {
            get { return progressBar.Maximum; }
        }

        public void FillMaximum()
        {
            progressBar.Value = progressBar.Maximum;
        }

        /// <summary>
        /// Advances the bar one step, stopping at the maximum.
        /// </summary>
        public void Increase()
        {
            if (progressBar.Value < progressBar.Maximum)
                progressBar.Value++;
        }

        /// <summary>
        /// Shows a report's title, description and image. A final report (complete, error,
        /// cancel) removes the cancel button, and a complete one fills the bar.
        /// </summary>
        public void Report(ProgressReportInfo reportInfo)
        {
            if (reportInfo.Title != null)
                lblTitle.Text = reportInfo.Title;
            if (reportInfo.Description != null)
                lblDescription.Text = reportInfo.Description;
            if (reportInfo.Image != null)
                picState.Image = reportInfo.Image;

            if (reportInfo.ReportType == ProgressReportType.Complete)
                FillMaximum();
            if (reportInfo.ReportType == ProgressReportType.Complete || reportInfo.ReportType == ProgressReportType.Error
                || reportInfo.ReportType == ProgressReportType.Cancel)
            {
                m_cancelVisible = false;
                btnCancel.Visible = false;
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // The row does not know its worker; the worker subscribed to this event itself.
            if (m_canCancel && ProgressCancel != null)
                ProgressCancel(new ProgressBackgroundWorkerInfo(null));
        }

        private void InitializeComponent()
        {
            this.picState = new PictureBox();
            this.lblTitle = new Label();
            this.lblDescription = new Label();
            this.progressBar = new ProgressBar();
            this.btnCancel = new Button();
            this.SuspendLayout();
            this.picState.Location = new Point(6, 6);
            this.picState.Name = "picState";
            this.picState.Size = new Size(16, 16);
            this.picState.SizeMode = PictureBoxSizeMode.StretchImage;
            this.lblTitle.AutoSize = true;
            this.lblTitle.Font = new Font(this.Font, FontStyle.Bold);
            this.lblTitle.Location = new Point(28, 6);
            this.lblTitle.Name = "lblTitle";
            this.lblDescription.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.lblDescription.Location = new Point(28, 24);
            this.lblDescription.Name = "lblDescription";
            this.lblDescription.Size = new Size(280, 16);
            this.progressBar.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.progressBar.Location = new Point(28, 44);
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new Size(280, 12);
            this.progressBar.Step = 1;
            this.btnCancel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnCancel.Location = new Point(314, 38);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(60, 22);
            this.btnCancel.Text = "Cancel";
            this.btnCancel.Visible = false;
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
            this.Controls.Add(this.picState);
            this.Controls.Add(this.lblTitle);
            this.Controls.Add(this.lblDescription);
            this.Controls.Add(this.progressBar);
            this.Controls.Add(this.btnCancel);
            this.Name = "ProgressInfo";
            this.Size = new Size(380, 64);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
