/*
 * Shows a modal error dialog whose main message is re-wrapped to fit a share of the primary
 * screen's width, with a read-only details box that Ctrl+D shows or hides and a button copies to
 * the clipboard. The static Show overloads build the form, set PrimaryText (which runs
 * FormatString, and SplitRowIntoFittingRows for rows that are too wide) and DetailsText, bring the
 * owner window forward, then show the dialog. Errors while showing are logged, not thrown, and a
 * log-sending call on the client proxy follows in both cases. Another button closes the dialog and
 * starts an external program with the client log path.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using SelraNia.Client.Common.Utils;
using SelraNia.Client.Process.Proxy;
using SelraNia.Client.UI.Documents.CommonControls;
using SelraNia.Common.Logging;

namespace SelraNia.Client.UI.CommonControls
{
    /// <summary>
    /// Message box that shows an error message, with hidden details that can be copied.
    /// </summary>
    public class ExceptionMessageBox : Form
    {
        #region Fields
        /// <summary>
        /// Widest a primary-message row may be, as a fraction of the primary screen's working-area
        /// width.
        /// </summary>
        private readonly float MessageToScreenRatio = 0.35f;
        private string m_PrimaryText = string.Empty;
        #endregion Fields

        #region Constructor
        /// <summary>
        /// Private, so instances are created only through the static Show overloads.
        /// </summary>
        private ExceptionMessageBox()
        {
            InitializeComponent();
        }
        #endregion Constructor

        #region Properties
        public string PrimaryText
        {
            get { return m_PrimaryText; }
            set
            {
                m_PrimaryText = value;
                // The label shows the wrapped text, while the getter returns the text as given.
                lblPrimary.Text = FormatString(value, lblPrimary.Font);
            }
        }

        public string DetailsText
        {
            get { return txtDetails.Text; }
            set { txtDetails.Text = value; }
        }
        #endregion Properties

        #region Public Methods
        public static void Show(string primaryMessage, string secondaryMessage)
        {
            // With no owner, the bring-to-front step is skipped and the dialog has no owner
            // window.
            Show((IWin32Window)null, primaryMessage, secondaryMessage);
        }

        public static void Show(IWin32Window owner, string primaryMessage, string secondaryMessage)
        {
            ExceptionMessageBox messageBox = new ExceptionMessageBox();
            messageBox.PrimaryText = primaryMessage;
            messageBox.DetailsText = secondaryMessage;
            try
            {
                if (owner != null && owner.Handle != IntPtr.Zero)
                {
                    Win32ApiHelper.BringWindowToTop(owner.Handle);
                    Win32ApiHelper.SetForegroundWindow(owner.Handle);
                }
                messageBox.ShowDialog(owner);
            }
            catch (Exception ex)
            {
                // Logs -1 in place of a handle when there is no owner.
                Log.ClientLog.Error("ShowDialog failed for handle: " + (owner == null ? "-1" : owner.Handle.ToString()), ex);
            }
            // Runs after the dialog closes or after a logged failure; anything it throws is not
            // caught here.
            ClientProxy.Instance.DelegateAgentAPI.SendLogToSystem();
        }
        #endregion Public Methods

        #region Private Methods
        private string FormatString(string message, Font messageFont)
        {
            StringBuilder sb = new StringBuilder();
            // Each of CRLF, CR and LF ends one row, and StringSplitOptions.None keeps empty rows
            // as blank lines.
            foreach (string row in message.Split(new string[] { "\r\n", "\r", "\n" }, StringSplitOptions.None))
            {
                SizeF rowSize = this.CreateGraphics().MeasureString(row, messageFont);
                // Example: on a 1920-pixel-wide working area, a row measured at 960 pixels gives
                // 0.5, which is above 0.35, so it is split.
                float rowToScreenRatio = rowSize.Width / Screen.PrimaryScreen.WorkingArea.Width;
                if (rowToScreenRatio > MessageToScreenRatio)
                    SplitRowIntoFittingRows(row, sb, rowToScreenRatio);
                else
                    sb.AppendLine(row);
            }
            return sb.ToString();
        }

        private void SplitRowIntoFittingRows(string row, StringBuilder sb, float rowToScreenRatio)
        {
            // Assumes characters of roughly equal width: a 100-character row at ratio 0.5 gives
            // 100 * 0.35 / 0.5 = 70 characters per line.
            int maxLength = (int)(row.Length * (MessageToScreenRatio / rowToScreenRatio));
            int position = 0;
            while (position < row.Length)
            {
                if (position + maxLength < row.Length)
                {
                    // Searches backward from position+maxLength across maxLength characters, so
                    // the break falls inside the current chunk; the if above keeps that start
                    // index within the row.
                    int breakIndex = row.LastIndexOfAny(new char[] { ' ', '.', ',' }, position + maxLength, maxLength);
                    if (breakIndex != -1)
                    {
                        int keepBreakChar = 0;
                        // A space break is dropped, while a '.' or ',' stays at the end of its
                        // line; the next line starts after the break character in either case.
                        if (row[breakIndex] != ' ')
                            keepBreakChar = 1;
                        sb.AppendLine(row.Substring(position, breakIndex - position + keepBreakChar));
                        position = breakIndex + 1;
                    }
                    else
                    {
                        // No break character in the chunk, so the row is cut hard at maxLength.
                        sb.AppendLine(row.Substring(position, maxLength));
                        position += maxLength;
                    }
                }
                else
                {
                    // The rest fits on one line, so it is appended and the loop ends.
                    sb.AppendLine(row.Substring(position));
                    return;
                }
            }
        }
        #endregion Private Methods

        #region Private Event Handlers
        private void btnClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void btnCopy_Click(object sender, EventArgs e)
        {
            try
            {
                // Clipboard.SetText throws on empty text or when the clipboard is busy; such
                // errors are logged and the dialog stays open.
                Clipboard.SetText(txtDetails.Text);
            }
            catch (Exception ex)
            {
                Log.ClientLog.Error(ex.Message);
            }
        }

        private void form_KeyDown(object sender, KeyEventArgs e)
        {
            //Ctrl+D toggles the details.
            if (e.Control && e.KeyCode == Keys.D)
            {
                this.SuspendLayout();
                // Clears any selection in the details box before it is shown or hidden.
                txtDetails.Select(0, 0);
                // The copy button is visible exactly when the details box is.
                btnCopy.Visible = txtDetails.Visible = !txtDetails.Visible;
                this.Refresh();
                this.ResumeLayout();
            }
        }

        private void btnSendLog_Click(object sender, EventArgs e)
        {
            Close();
            string logPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "SelraNia\\Logs\\Client.Log");
            // Starts an external program by name, passing /a and the quoted log path; the dialog
            // has already been closed.
            System.Diagnostics.Process.Start("outlook", " /a \"" + logPath + "\"");
        }
        #endregion Private Event Handlers

        #region Designer generated code

        private IContainer components;
        private SpellCheckTextBox txtDetails;
        private Button btnClose;
        private Button btnCopy;
        private PictureBox pictureBox1;
        private Label lblPrimary;
        private TableLayoutPanel tableLayoutPanel1;
        private Button btnSendLog;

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
        /// The Close button's DialogResult of OK also ends the modal loop, and KeyPreview lets
        /// form_KeyDown see Ctrl+D before the focused child control does.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ExceptionMessageBox));
            this.tableLayoutPanel1 = new TableLayoutPanel();
            this.pictureBox1 = new PictureBox();
            this.lblPrimary = new Label();
            this.btnClose = new Button();
            this.txtDetails = new SpellCheckTextBox();
            this.btnCopy = new Button();
            this.btnSendLog = new Button();
            this.tableLayoutPanel1.SuspendLayout();
            ((ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.pictureBox1, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.lblPrimary, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.btnClose, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.txtDetails, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.btnCopy, 1, 3);
            this.tableLayoutPanel1.Controls.Add(this.btnSendLog, 0, 1);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // pictureBox1
            // 
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            // 
            // lblPrimary
            // 
            resources.ApplyResources(this.lblPrimary, "lblPrimary");
            this.lblPrimary.Name = "lblPrimary";
            // 
            // btnClose
            // 
            resources.ApplyResources(this.btnClose, "btnClose");
            this.btnClose.DialogResult = DialogResult.OK;
            this.btnClose.Name = "btnClose";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new EventHandler(this.btnClose_Click);
            // 
            // txtDetails
            // 
            this.txtDetails.BackColor = Color.White;
            this.tableLayoutPanel1.SetColumnSpan(this.txtDetails, 2);
            resources.ApplyResources(this.txtDetails, "txtDetails");
            this.txtDetails.Name = "txtDetails";
            this.txtDetails.ReadOnly = true;
            // 
            // btnCopy
            // 
            resources.ApplyResources(this.btnCopy, "btnCopy");
            this.btnCopy.Name = "btnCopy";
            this.btnCopy.UseVisualStyleBackColor = true;
            this.btnCopy.Click += new EventHandler(this.btnCopy_Click);
            // 
            // btnSendLog
            // 
            resources.ApplyResources(this.btnSendLog, "btnSendLog");
            this.btnSendLog.Name = "btnSendLog";
            this.btnSendLog.UseVisualStyleBackColor = true;
            this.btnSendLog.Click += new EventHandler(this.btnSendLog_Click);
            // 
            // ExceptionMessageBox
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = SystemColors.Control;
            this.Controls.Add(this.tableLayoutPanel1);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ExceptionMessageBox";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = SizeGripStyle.Hide;
            this.KeyDown += new KeyEventHandler(this.form_KeyDown);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            ((ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
