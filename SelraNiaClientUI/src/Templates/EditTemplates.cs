using System;
using System.Windows.Forms;

namespace SelraNia.Client.UI.Templates
{
    /// <summary>
    /// The type window: the templates list (TemplateListView), whose New, Open, Duplicate and the
    /// other buttons the templates' list controller handles. When it closes, DoneDelegate is called
    /// with the user's ID; the window closes when it returns true.
    /// </summary>
    public class EditTemplates : TemplateListView
    {
        private readonly long m_userID;

        public EditTemplates(long userID)
        {
            m_userID = userID;
            this.Name = "EditTemplates";
            this.Text = "Templates";
        }

        /// <summary>
        /// Called with the ID of the user whose templates were edited; true closes the window.
        /// </summary>
        public Func<long, bool> DoneDelegate { get; set; }

        /// <summary>
        /// Reads the templates from the server again, as the list's Refresh button does.
        /// </summary>
        public void RefreshDataSourceFromServer()
        {
            this.btnRefreshList.PerformClick();
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            e.Cancel = DoneDelegate != null && !DoneDelegate(m_userID);
            base.OnFormClosing(e);
        }
    }
}
