/*
 * Gathers two viewing permissions: a check box for the initiator, and a pair of radio buttons
 * choosing all recipients or none, each exposed as a bool property.
 */
using System;
using System.Windows.Forms;
using SelraNia.Client.Common.Spelling;
using SelraNia.Shared.Resources;
using SelraNia.Common;
using SelraNia.Common.ClientDataSets;
using SR = SelraNia.Shared.Resources;

namespace SelraNia.Client.UI.Documents.Dialogs
{
    public partial class SubDocsPermissionSettingDialog : BaseOkCancelDialog
    {
        public SubDocsPermissionSettingDialog()
        {
            InitializeComponent();
        }

        public bool AllowInitiatorToView
        {
            get { return chkAllow.Checked; }
            set { chkAllow.Checked = value; }
        }

        public bool AllowAllRecsToView
        {
            get { return radioAllRec.Checked; }
            // Setting false only clears the all-recipients button; it does not select the none
            // option. The change handlers below keep the two buttons from both being checked.
            set { radioAllRec.Checked = value; }
        }

        private void radioNoneOfRec_CheckedChanged(object sender, EventArgs e)
        {
            if (radioNoneOfRec.Checked) radioAllRec.Checked = false;
        }

        private void radioAllRec_CheckedChanged(object sender, EventArgs e)
        {
            if (radioAllRec.Checked) radioNoneOfRec.Checked = false;
        }



    }
}
