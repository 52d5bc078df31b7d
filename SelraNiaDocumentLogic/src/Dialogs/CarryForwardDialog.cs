using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace SelraNia.Document.Logic
{
    /// <summary>
    /// Asks how a follow-up document is made from the open items: whether it is based on a template (and
    /// which) and the format of its action table.
    /// </summary>
    public class CarryForwardDialog : Form
    {
        private readonly CheckBox m_chkTemplate;
        private readonly TextBox m_txtTemplate;
        private readonly ComboBox m_cmbTableFormat;
        private string[] m_tableFormat = new string[0];

        public CarryForwardDialog()
        {
            Text = "Carry Forward";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(360, 130);

            m_chkTemplate = new CheckBox { Text = "Based on the template:", Location = new Point(12, 12), AutoSize = true };
            m_txtTemplate = new TextBox { Location = new Point(12, 36), Size = new Size(255, 21) };
            var browse = new Button { Text = "...", Location = new Point(273, 35), Size = new Size(75, 23) };
            browse.Click += new EventHandler(btnBrowse_Click);
            m_chkTemplate.CheckedChanged += (sender, e) => m_txtTemplate.Enabled = browse.Enabled = m_chkTemplate.Checked;
            m_txtTemplate.Enabled = browse.Enabled = false;
            m_cmbTableFormat = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(110, 66), Size = new Size(238, 21) };

            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(192, ClientSize.Height - 34), Size = new Size(75, 25) };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(273, ClientSize.Height - 34), Size = new Size(75, 25) };
            Controls.Add(new Label { Text = "Table format:", Location = new Point(12, 69), AutoSize = true });
            Controls.AddRange(new Control[] { m_chkTemplate, m_txtTemplate, browse, m_cmbTableFormat, ok, cancel });
            AcceptButton = ok;
            CancelButton = cancel;
        }

        /// <summary>
        /// Whether the new document is based on a template.
        /// </summary>
        public bool HasTemplate
        {
            get { return m_chkTemplate.Checked; }
        }

        /// <summary>
        /// The template the new document is based on; setting one ticks Based on the template.
        /// </summary>
        public string TemplatePath
        {
            get { return m_txtTemplate.Text; }
            set
            {
                m_txtTemplate.Text = value;
                m_chkTemplate.Checked = !string.IsNullOrEmpty(value);
            }
        }

        /// <summary>
        /// The action table formats to choose from; once accepted, the chosen one alone.
        /// </summary>
        public string[] TableFormat
        {
            get { return m_tableFormat; }
            set
            {
                m_tableFormat = value ?? new string[0];
                m_cmbTableFormat.Items.Clear();
                m_cmbTableFormat.Items.AddRange(m_tableFormat);
                if (m_tableFormat.Length > 0)
                {
                    m_cmbTableFormat.SelectedIndex = 0;
                }
            }
        }

        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            if (DialogResult == DialogResult.OK)
            {
                m_tableFormat = m_cmbTableFormat.SelectedItem == null ? null : new string[] { (string)m_cmbTableFormat.SelectedItem };
            }

            base.OnClosing(e);
        }

        private void btnBrowse_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog dialog = new OpenFileDialog { Filter = "Word templates|*.dot;*.dotx;*.doc;*.docx" })
            {
                if (File.Exists(m_txtTemplate.Text))
                {
                    dialog.FileName = m_txtTemplate.Text;
                }

                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    m_txtTemplate.Text = dialog.FileName;
                }
            }
        }
    }
}
