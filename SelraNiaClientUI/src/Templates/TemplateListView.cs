using System;
using System.Data;
using System.Windows.Forms;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.Types;

namespace SelraNia.Client.UI.Templates
{
    /// <summary>
    /// The templates list: the list viewer's grid and toolbar, with a "New item" button that asks
    /// for a new document of the selected template.
    /// </summary>
    public class TemplateListView : BaseListViewer
    {
        protected ToolStripButton btnNewDoc;

        public TemplateListView()
            : base()
        {
            btnNewDoc = new ToolStripButton();
            btnNewDoc.Name = "btnNewDoc";
            btnNewDoc.Text = "New item";
            btnNewDoc.Enabled = false;
            btnNewDoc.Click += new EventHandler(this.btnNewDoc_Click);
            this.toolStrip.Items.Insert(0, this.btnNewDoc);
        }

        /// <summary>
        /// Raised with the selected template when a new document of it is asked for.
        /// </summary>
        public event CreateDocEventHandler CreateNewDocument;

        public bool EnableNewDocs
        {
            get { return btnNewDoc.Enabled; }
            set { btnNewDoc.Enabled = value; }
        }

        /// <summary>
        /// Shows the templates of the list table.
        /// </summary>
        public void Bind(CEntityList.ListDataTable templates)
        {
            base.Bind(templates.DataSet);
        }

        protected override string HelpTopic
        {
            get { return "Understanding/templates.html"; }
        }

        private void btnNewDoc_Click(object sender, EventArgs e)
        {
            try
            {
                Janus.Windows.GridEX.GridEXRow currentGridRow = this.GridList.GetRow();
                if (currentGridRow == null || CreateNewDocument == null)
                    return;

                CEntityList.ListRow row = (CEntityList.ListRow)(currentGridRow.DataRow as DataRowView).Row;
                CreateNewDocument(this, new CreateDocumentEventArgs(row.EntityID, (DocTypeEnum)row.EntitySubType, row.IsFavorite));
            }
            catch (Exception exp)
            {
                HandleException(exp);
            }
        }
    }
}
