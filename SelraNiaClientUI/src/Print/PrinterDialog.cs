/*
 * Dialog for choosing which document sections to print, how many latest activities to include, and
 * where the output goes. Callers set the Top* values and the two flags before ShowDialog. Load
 * turns these into checkbox states, and FormClosing turns the checkboxes back into values the
 * caller reads afterwards. FileType and PrintPath read the controls directly instead of stored
 * fields.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using SelraNia.Client.Common;

namespace SelraNia.Client.UI.Print
{
    public partial class PrinterDialog : BaseOkCancelDialog
    {
        private bool printSeparately;
        private bool printToFile;
        private string printPath = "";
        /// <summary>
        /// A section count of zero leaves that section out; for latest activities the value carries
        /// the spinner count.
        /// </summary>
        private ushort topAdditionalDetails;
        private ushort topAttachments;
        private ushort topDescription;
        private ushort topGeneralDetails;
        private ushort topLatestActivities;
        private ushort topRelatedDocuments;
        private ushort topUserStatus;

        public PrinterDialog()
        {
            InitializeComponent();
            // Set after InitializeComponent, which turns the delegate bar on, so the bar ends up
            // hidden.
            ShowDelegateBar = false;
        }

        [Browsable(false)]
        public ushort TopGeneralDetails
        {
            get { return topGeneralDetails; }
            set { topGeneralDetails = value; }
        }

        [Browsable(false)]
        public ushort TopAdditionalDetails
        {
            get { return topAdditionalDetails; }
            set { topAdditionalDetails = value; }
        }

        [Browsable(false)]
        public ushort TopDescription
        {
            get { return topDescription; }
            set { topDescription = value; }
        }

        [Browsable(false)]
        public ushort TopLatestActivities
        {
            get { return topLatestActivities; }
            set { topLatestActivities = value; }
        }

        [Browsable(false)]
        public ushort TopAttachments
        {
            get { return topAttachments; }
            set { topAttachments = value; }
        }

        [Browsable(false)]
        public ushort TopRelatedDocuments
        {
            get { return topRelatedDocuments; }
            set { topRelatedDocuments = value; }
        }

        [Browsable(false)]
        public ushort TopUserStatus
        {
            get { return topUserStatus; }
            set { topUserStatus = value; }
        }

        [Browsable(false)]
        public bool PrintToFile
        {
            get { return printToFile; }
            set { printToFile = value; }
        }

        [Browsable(false)]
        public bool PrintSeparately
        {
            get { return printSeparately; }
            set { printSeparately = value; }
        }

        [Browsable(false)]
        public string FileType
        {
            get
            {
                // Word is the designer's default choice, giving doc; otherwise the value is html.
                // Printer also uses this value as a file extension.
                if (radWord.Checked)
                {
                    return "doc";
                }
                return "html";
            }
        }

        [Browsable(false)]
        public string PrintPath
        {
            get
            {
                // Each read resets the path and opens a dialog, so a cancelled dialog returns an
                // empty string, and a value given to the setter is lost on the next read. With
                // both boxes checked the user picks a folder; in every other case the user picks a
                // single file.
                printPath = "";
                if (chkPrintToFile.Checked && chkPrintSeparately.Checked)
                {
                    if (fbdPrint.ShowDialog() == DialogResult.OK)
                    {
                        printPath = fbdPrint.SelectedPath;
                    }
                }
                else
                {
                    // For doc this gives the filter "DOC files | *.doc".
                    sfdPrint.Filter = string.Format("{0} files | *.{1}", FileType.ToUpper(), FileType.ToLower());

                    if (sfdPrint.ShowDialog() == DialogResult.OK)
                    {
                        printPath = sfdPrint.FileName;
                    }
                }
                return printPath;
            }
            set { printPath = value; }
        }

        private void PrintDialog_Load(object sender, EventArgs e)
        {
            chkGeneralDetails.Checked = topGeneralDetails > 0;
            chkAdditionalDetails.Checked = topAdditionalDetails > 0;
            chkDescription.Checked = topDescription > 0;
            chkLatestActivities.Checked = topLatestActivities > 0;
            // The stored count is clamped into the spinner's range, because setting Value outside
            // Minimum..Maximum throws. A zero count leaves the spinner at its designer value.
            if (topLatestActivities > 0)
            {
                numLatestActivitiesCount.Value = Math.Min(Math.Max(topLatestActivities, numLatestActivitiesCount.Minimum),
                                                          numLatestActivitiesCount.Maximum);
            }
            chkAttachments.Checked = topAttachments > 0;
            chkRelatedDocuments.Checked = topRelatedDocuments > 0;
            chkUserStatus.Checked = topUserStatus > 0;
            chkPrintToFile.Checked = printToFile;
            chkPrintSeparately.Checked = printSeparately;
        }

        private void PrintDialog_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Runs on every close, including Cancel, before ShowDialog returns. Checked sections
            // become 1 and unchecked ones 0, except latest activities, which takes the spinner's
            // count.
            topGeneralDetails = (ushort)(chkGeneralDetails.Checked ? 1 : 0);
            topAdditionalDetails = (ushort)(chkAdditionalDetails.Checked ? 1 : 0);
            topDescription = (ushort)(chkDescription.Checked ? 1 : 0);
            topLatestActivities = (ushort)(chkLatestActivities.Checked
                                               ? (ushort)numLatestActivitiesCount.Value
                                               : 0);
            topAttachments = (ushort)(chkAttachments.Checked ? 1 : 0);
            topRelatedDocuments = (ushort)(chkRelatedDocuments.Checked ? 1 : 0);
            topUserStatus = (ushort)(chkUserStatus.Checked ? 1 : 0);
            printToFile = chkPrintToFile.Checked;
            printSeparately = chkPrintSeparately.Checked;
        }

        private void chkLatestActivities_CheckedChanged(object sender, EventArgs e)
        {
            // The count only matters while latest activities is included, so the spinner can be
            // edited only then.
            numLatestActivitiesCount.Enabled = chkLatestActivities.Checked;
        }
    }
}
