/*
 * Collects a rejection comment in an OK/Cancel dialog. The link runs a spell check on the text and
 * shows a completion notice whenever the result is anything other than no errors found.
 */
using System.Windows.Forms;
using SelraNia.Client.Common.Spelling;

namespace SelraNia.Client.UI.Documents.Dialogs
{
    public partial class RejectDialog : BaseOkCancelDialog
    {
        public RejectDialog()
        {
            InitializeComponent();
        }
        public string Comments
        {
            get { return txtComments.Text; }
        }
        private void linkCheckSpelling_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            SpellingResult spellResults = txtComments.CheckSpelling();
            if (spellResults != SpellingResult.NoErrorsFound)
                SpellCheckHelper.DisplaySpellCheckComplete();
        }

    }
}
