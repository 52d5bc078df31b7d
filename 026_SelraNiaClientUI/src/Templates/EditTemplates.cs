using System;
using System.Drawing;
using System.Windows.Forms;
using SelraNia.Client.Process.Proxy;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.Types;

namespace SelraNia.Client.UI.Templates
{
    /// <summary>
    /// The templates the user may edit. OK (or a double click) hands the selected template to
    /// DoneDelegate; the window closes when it returns true.
    /// </summary>
    public class EditTemplates : BaseOkCancelDialog
    {
        private readonly long m_userID;
        private ListBox lstTemplates;

        public EditTemplates(long userID)
        {
            m_userID = userID;
            this.lstTemplates = new ListBox();
            this.lstTemplates.Dock = DockStyle.Fill;
            this.lstTemplates.Name = "lstTemplates";
            this.lstTemplates.DisplayMember = "Name";
            this.lstTemplates.ValueMember = "EntityID";
            this.lstTemplates.DoubleClick += (s, e) =>
            {
                this.DialogResult = DialogResult.OK;
                this.CloseDialog(s, e);
            };
            this.mainPanel.Controls.Add(this.lstTemplates);
            this.ClientSize = new Size(320, 300);
            this.Name = "EditTemplates";
            this.Text = "Templates";
            this.Load += (s, e) => RefreshDataSourceFromServer();
        }

        /// <summary>
        /// Called with the ID of the chosen template; true closes the window.
        /// </summary>
        public Func<long, bool> DoneDelegate { get; set; }

        /// <summary>
        /// Reads the templates the user may edit from the server again.
        /// </summary>
        public void RefreshDataSourceFromServer()
        {
            CEntityList templates = ClientProxy.Instance.TypesAPI.GetAllAvailableTemplates(m_userID,
                new[] { TemplateAccessRightsEnum.ADMINISTRATOR, TemplateAccessRightsEnum.CanEditEntry }, TemplateState.All);
            if (!this.IsDisposed)
            {
                this.lstTemplates.DataSource = templates == null ? null : templates.List;
            }
        }

        protected override void CloseDialog(object sender, EventArgs e)
        {
            if (this.DialogResult == DialogResult.OK && DoneDelegate != null && this.lstTemplates.SelectedValue is long
                && !DoneDelegate((long)this.lstTemplates.SelectedValue))
            {
                this.DialogResult = DialogResult.None;
                return;
            }
            base.CloseDialog(sender, e);
        }
    }
}
