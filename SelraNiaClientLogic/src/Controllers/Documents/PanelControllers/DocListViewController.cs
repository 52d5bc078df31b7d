/*
 * Connects a DocListView panel to the client: the list view's Open event reaches Doc_Open, which
 * casts the reported row to a document row and passes its DocID with this controller's UserID to
 * ABClient.Open.
 */
using System;
using System.Windows.Forms;
using SelraNia.Client.Common;
using SelraNia.Client.UI;
using SelraNia.Client.UI.Documents.UserControls;
using SelraNia.Client.UI.Documents;
using SelraNia.Common.ClientDataSets;
using SelraNia.Client.Process.Proxy;

namespace SelraNia.Client.Logic.Controllers.Documents.PanelControllers
{
    /// <summary>
    /// Opens the document from a row the list view reports as opened.
    /// </summary>
    class DocListViewController : BaseDocumentPanelController
    {
        public event EventHandler<DataRowEventArgs> ControllerOpen;
        public event EventHandler<DataRowEventArgs> ControllerSelectionChange;

        /// <summary>
        /// RegisterEvents casts m_userControl to DocListView, so that field must already hold this
        /// list view when registration runs.
        /// </summary>
        public DocListViewController(long userID, DocListView listView):base(userID, listView)
        {
        }

        protected override void RegisterEvents()
        {
            // Base registration comes first so the close handlers are already attached.
            base.RegisterEvents();
            (m_userControl as DocListView).Open += new EventHandler<DataRowEventArgs>(Doc_Open);
            (m_userControl as DocListView).SelectionChange += new EventHandler<DataRowEventArgs>(Doc_SelectionChange);

        }

        private void Doc_SelectionChange(object sender, DataRowEventArgs e)
        {
        }

        void Doc_Open(object sender, DataRowEventArgs e)
        {
            CDocDataSet.DocsRow  docRow = e.Row as CDocDataSet.DocsRow ;
            // Rows that are not document rows are ignored.
            if (docRow != null)
            {
               // Only the row's DocID is passed on; the row's other columns are not used here.
               ABClient.Open(this.UserID, docRow.DocID);
            }
        }

        /// <summary>
        /// Raises ControllerOpen with the same row arguments; with no subscribers the call does
        /// nothing.
        /// </summary>
        private void OnOpen(DataRowEventArgs args)
        {
            if (ControllerOpen != null) { ControllerOpen(this, args);}
        }

        private void OnSelectionChange(DataRowEventArgs args)
        {
            if (ControllerSelectionChange != null) { ControllerSelectionChange(this, args); }
        }

    }
}
