/*
 * Adapts the shared dialog controller to a DocumentSelectionDialog: the constructor passes the
 * user ID and dialog to the base class, and the private property reads the base Dialog back as
 * that type.
 */
using System;
using SelraNia.Client.UI.Documents.Dialogs;
using SelraNia.Client.Logic.Managers;
using SelraNia.Client.Common;
using SelraNia.Common.ClientDataSets;
using SelraNia.Shared.Resources;
using SelraNia.Client.Logic.ExceptionManagement;
using SelraNia.Common.Types;
using System.Windows.Forms;

namespace SelraNia.Client.Logic.Controllers.Documents.Dialogs
{
    internal class DocumentSelectionDialogController : BaseDialogController
    {
        private DocumentSelectionDialog DocumentSelectionDialog
        {
            // A direct cast, so it throws InvalidCastException if the base Dialog holds a
            // different type.
            get { return (DocumentSelectionDialog)this.Dialog; }
            set { this.Dialog = value; }
        }

        public DocumentSelectionDialogController(long userID, DocumentSelectionDialog dialog)
            : base(userID, dialog)
        {
        }

        #region IDisposable Members

        public override void Dispose()
        {
        }

        #endregion
    }
}
