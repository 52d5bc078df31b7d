using System.Drawing;
using System.Windows.Forms;
using SelraNia.Common.ClientDataSets;

namespace SelraNia.Client.UI.Documents.Dialogs
{
    /// <summary>
    /// Picks the template of a new task among the favorite templates. OK takes the selected one;
    /// "More templates..." closes with Abort so that the caller offers all templates.
    /// </summary>
    public class MeetingSummaryWizard : BaseOkCancelDialog
    {
        private ListBox lstTemplates;
        private Button btnMore;

        public MeetingSummaryWizard(CEntityList favoriteTemplates, long userID)
        {
            this.lstTemplates = new ListBox();
            this.lstTemplates.Dock = DockStyle.Fill;
            this.lstTemplates.Name = "lstTemplates";
            this.lstTemplates.DisplayMember = "Name";
            this.lstTemplates.ValueMember = "EntityID";
            this.lstTemplates.DataSource = favoriteTemplates == null ? null : favoriteTemplates.List;
            this.btnMore = new Button();
            this.btnMore.Dock = DockStyle.Bottom;
            this.btnMore.Name = "btnMore";
            this.btnMore.Text = "More templates...";
            this.btnMore.Click += (s, e) =>
            {
                this.DialogResult = DialogResult.Abort;
                this.Close();
            };
            this.mainPanel.Controls.Add(this.lstTemplates);
            this.mainPanel.Controls.Add(this.btnMore);
            this.ClientSize = new Size(320, 260);
            this.Name = "MeetingSummaryWizard";
            this.Text = "New task";
        }

        /// <summary>
        /// The ID of the selected template, or 0.
        /// </summary>
        public long SelectedTemplate
        {
            get { return this.lstTemplates.SelectedValue is long ? (long)this.lstTemplates.SelectedValue : 0; }
        }
    }
}
