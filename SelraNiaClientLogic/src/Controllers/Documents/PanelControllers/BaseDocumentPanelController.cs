/*
 * Shared base for document panel controllers, giving typed access to the document data set and two
 * save checks. Saving without a prompt raises SaveDocumentBeforeSubDocCreate so a subscriber can
 * save the document and veto by setting Cancel. The prompting variant only checks that the
 * document is already stored with no pending changes.
 */
using System.ComponentModel;
using System.Windows.Forms;
using SelraNia.Client.Logic.Controllers.CommonControls;
using SelraNia.Client.Logic.ExceptionManagement;
using SelraNia.Client.Logic.Utils;
using SelraNia.Client.Process.Proxy;
using static SelraNia.Client.Resources.Graphics.ImagesByContext;
using SelraNia.Client.UI;
using SelraNia.Client.UI.Documents.Dialogs;
using SelraNia.Client.UI.Documents.UserControls;
using SelraNia.Client.UI.MessageBoxExLib;
using SelraNia.Common;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.Types;
using SelraNia.Common.Utilities;
using SelraNia.Shared.Resources.Messages;
using TreeNode = System.Windows.Forms.TreeNode;

namespace SelraNia.Client.Logic.Controllers.Documents.PanelControllers
{
    internal class BaseDocumentPanelController : BaseUserControlController
    {


        /// <summary>
        /// Backing delegate for the event accessors below; null while nobody is subscribed.
        /// </summary>
        private System.ComponentModel.CancelEventHandler m_saveDocumentBeforeSubDocCreate;


        protected virtual CDocDataSet DocDataSource
        {
            [System.Diagnostics.DebuggerNonUserCode]
            get
            {
                return DataSource as CDocDataSet;
            }

            [System.Diagnostics.DebuggerNonUserCode]
            set
            {
                DataSource = value;
            }

        }


        /// <summary>
        /// Raises the event with a fresh CancelEventArgs and returns its Cancel flag; with no
        /// subscribers Cancel stays false, so Save reports success.
        /// </summary>
        private bool OnSaveBeforeCreateSubDoc()
        {
            CancelEventArgs e = new CancelEventArgs();
            if (m_saveDocumentBeforeSubDocCreate != null)
            {
                m_saveDocumentBeforeSubDocCreate(this, e);
            }

            return e.Cancel;
        }

        public event System.ComponentModel.CancelEventHandler SaveDocumentBeforeSubDocCreate
        {
            add
            {
                m_saveDocumentBeforeSubDocCreate += value;
            }
            remove
            {
                m_saveDocumentBeforeSubDocCreate -= value;
            }
        }



        internal BaseDocumentPanelController(long userID, BaseDocPanel panel) : base(userID, panel)
        {

        }

        internal override void UpdateDisplay() { }

        internal virtual void Open(CDocDataSet dataSource) { }

        internal bool SaveChangesWithoutPrompt()
        {
            return Save();
        }

        /// <summary>
        /// Returns true only when DocID is not negative and GetChangesVerbose reports no changes;
        /// otherwise it shows the save-to-proceed message and returns false.
        /// </summary>
        public bool SaveChangesWithPrompt()
        {
            bool ret = false;
            bool hasChanges = DocDataSource.GetChangesVerbose();
            if (DocDataSource.Docs[0].DocID < 0 | hasChanges)
            {
                MessagesHandler.Instance.ShowMessage(Information.SaveToProceed);
            }
            else
            {
                ret = true;
            }
            return ret;
        }

        /// <summary>
        /// At this level every save request succeeds.
        /// </summary>
        internal override bool SaveChanges()
        {
            return true;
        }

        /// <summary>
        /// Success means no subscriber set Cancel.
        /// </summary>
        private bool Save()
        {
            return OnSaveBeforeCreateSubDoc() == false;
        }
    }
}
