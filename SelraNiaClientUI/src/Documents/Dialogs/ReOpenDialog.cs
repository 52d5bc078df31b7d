/*
 * Collects a free-text comment in an OK/Cancel dialog, with a link that runs a spell check on the
 * text.
 */
using System.Windows.Forms;
using SelraNia.Client.Common.Spelling;
using SelraNia.Client.UI.Properties;



namespace SelraNia.Client.UI.Documents.Dialogs
{
    public partial class ReOpenDialog : BaseOkCancelDialog
    {
        public ReOpenDialog()
        {
            InitializeComponent();
        }
        public string Comments
        {
            get { return txtComments.Text; }
        }
        /// <summary>
        /// Turns the dialog into a completion prompt: the icon and title come from resources and OK
        /// starts disabled. Each key release then sets OK from the comment text, so OK is enabled
        /// only once the comment is non-empty; a comment of only spaces still counts.
        /// </summary>
        public void ChangeToComplete()
        {
            this.Icon=Properties.Resources.CompleteIcon;
            this.Text=Properties.Resources.Complete;
            this.OKButtonEnabled = false;   //Default is to be inabled unless the user inserted a comment
            this.KeyUp += new KeyEventHandler(ReOpenDialog_KeyUp);
        }


        private void linkCheckSpelling_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            SpellingResult spellResults = txtComments.CheckSpelling();
            if (spellResults != SpellingResult.NoErrorsFound)
                SpellCheckHelper.DisplaySpellCheckComplete();
        }

        protected override string HelpTopic
        {
            get
            {
                return "Understanding/actionitemlifecycle.html";
            }
        }

        void ReOpenDialog_KeyUp(object sender, KeyEventArgs e)
        {
            this.OKButtonEnabled=!string.IsNullOrEmpty(Comments);
        }
    }
}
