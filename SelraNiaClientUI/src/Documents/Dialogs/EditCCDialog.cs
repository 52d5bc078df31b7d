using System.Drawing;
using System.Windows.Forms;
using SelraNia.Client.Common.Resolve;
using SelraNia.Client.UI.CommonControls;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.Types;

namespace SelraNia.Client.UI.Documents.Dialogs
{
    /// <summary>
    /// Edits the CC list of an item, with the template's creator fields below it.
    /// </summary>
    public class EditCCDialog : BaseOkCancelDialog
    {
        private RecipientsBoxV2 recipientsBox;
        private Button btnCC;
        private TableLayoutPanel fieldsPanel;

        public EditCCDialog()
        {
            this.btnCC = new Button();
            this.btnCC.Location = new Point(12, 12);
            this.btnCC.Size = new Size(60, 23);
            this.btnCC.Name = "btnCC";
            this.btnCC.Text = "CC...";
            this.btnCC.Click += (s, e) => this.recipientsBox.OpenGAL(this.btnCC.Text);
            this.recipientsBox = new RecipientsBoxV2();
            this.recipientsBox.Location = new Point(78, 12);
            this.recipientsBox.Size = new Size(300, 23);
            this.recipientsBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.recipientsBox.Name = "recipientsBox";
            this.fieldsPanel = new TableLayoutPanel();
            this.fieldsPanel.Location = new Point(12, 44);
            this.fieldsPanel.Size = new Size(366, 150);
            this.fieldsPanel.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.fieldsPanel.AutoScroll = true;
            this.fieldsPanel.Name = "fieldsPanel";
            this.mainPanel.Controls.AddRange(new Control[] { this.btnCC, this.recipientsBox, this.fieldsPanel });
            this.ClientSize = new Size(390, 250);
            this.Name = "EditCCDialog";
            this.Text = "CC";
        }

        /// <summary>
        /// Where the template's fields are shown.
        /// </summary>
        public TableLayoutPanel FieldsPanel
        {
            get { return this.fieldsPanel; }
        }

        public bool CanEditCC
        {
            get { return this.recipientsBox.Enabled; }
            set { this.recipientsBox.Enabled = this.btnCC.Enabled = value; }
        }

        public IResolver Resolver
        {
            set { this.recipientsBox.Resolver = value; }
        }

        /// <summary>
        /// The names of the CC list as the item shows them.
        /// </summary>
        public string ResolvedNamesText
        {
            get { return this.recipientsBox.ResolvedNamesText; }
        }

        /// <summary>
        /// Shows the item's CC users.
        /// </summary>
        public void Bind(CDocDataSet doc)
        {
            this.recipientsBox.Bind(doc, DocRightsEnum.VIEWER);
        }

        /// <summary>
        /// Writes the CC list back to the item.
        /// </summary>
        public void EndCurrentEdit()
        {
            this.recipientsBox.EndCurrentEdit();
        }
    }
}
