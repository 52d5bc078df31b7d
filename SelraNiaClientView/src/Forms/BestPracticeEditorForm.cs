using System;
using System.Windows.Forms;

using SelraNia.Client.Logic.Controllers.Templates;
using SelraNia.Client.View.Controls;
using SelraNia.Common.BestPractice;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.Logging;
using SelraNia.Shared.Resources;

namespace SelraNia.Client.View.Forms
{
    /// <summary>
    /// Window that edits a template's best practice in a <see cref="PracticeActionsEditor"/>.
    /// Save writes the editor's HTML into the practice row, cleans deleted action data and
    /// saves the template on the server; closing the window otherwise drops the changes.
    /// </summary>
    public class BestPracticeEditorForm : Form
    {
        private PracticeActionsEditor m_editor;
        private Button btnSave;
        private long m_userID;
        private CTemplateDataset m_template;

        /// <param name="templateName">The template's name, shown in the title.</param>
        public BestPracticeEditorForm(string templateName)
        {
            m_editor = new PracticeActionsEditor();
            m_editor.Dock = DockStyle.Fill;
            btnSave = new Button();
            btnSave.Text = Captions.Save;
            btnSave.Dock = DockStyle.Bottom;
            btnSave.Click += new EventHandler(btnSave_Click);
            Controls.Add(m_editor);
            Controls.Add(btnSave);
            Text = templateName;
            Width = 750;
            Height = 550;
        }

        /// <summary>
        /// Binds the editor to the practice; an unknown practiceID makes a new practice of practiceType.
        /// </summary>
        public void DataBind(long userID, long practiceID, BestPracticeType practiceType, CTemplateDataset template)
        {
            m_userID = userID;
            m_template = template;
            m_editor.DataBind(userID, practiceID, practiceType, template);
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            try
            {
                m_editor.UpdateActions();
                new TemplateController(m_userID, m_template).SaveTemplate(null);
                m_editor.HasChanges = false;
                Close();
            }
            catch (Exception ex)
            {
                Log.ClientLog.Error("Failed to save the best practice", ex);
            }
        }
    }
}
