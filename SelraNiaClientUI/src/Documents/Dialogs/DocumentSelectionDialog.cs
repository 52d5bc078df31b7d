using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace SelraNia.Client.UI.Documents.Dialogs
{
    /// <summary>
    /// Picks the Word template a new meeting document is made from, out of the templates found
    /// (name to file path).
    /// </summary>
    public class DocumentSelectionDialog : BaseOkCancelDialog
    {
        private ListBox lstTemplates;
        private readonly Dictionary<string, string> m_templates;

        public DocumentSelectionDialog(Dictionary<string, string> templates)
        {
            m_templates = templates ?? new Dictionary<string, string>();
            this.lstTemplates = new ListBox();
            this.lstTemplates.Dock = DockStyle.Fill;
            this.lstTemplates.Name = "lstTemplates";
            this.lstTemplates.DoubleClick += (s, e) =>
            {
                if (this.lstTemplates.SelectedItem != null)
                {
                    this.DialogResult = DialogResult.OK;
                    this.Close();
                }
            };
            foreach (string name in m_templates.Keys)
            {
                this.lstTemplates.Items.Add(name);
            }
            if (this.lstTemplates.Items.Count > 0)
            {
                this.lstTemplates.SelectedIndex = 0;
            }
            this.mainPanel.Controls.Add(this.lstTemplates);
            this.ClientSize = new Size(320, 260);
            this.Name = "DocumentSelectionDialog";
            this.Text = "Select a document template";
        }

        /// <summary>
        /// The file of the chosen template, or null.
        /// </summary>
        public string SelectedTemplatePath
        {
            get
            {
                string name = this.lstTemplates.SelectedItem as string;
                return name == null ? null : m_templates[name];
            }
        }
    }
}
