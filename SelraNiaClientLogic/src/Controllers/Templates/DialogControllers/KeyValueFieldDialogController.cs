/*
 * Opens a modal dialog for editing the key and value pairs of one template field, bound to the
 * field's own dataset, and refreshes the calling combo dialog when the user confirms.
 */
using System.Data;
using System.Collections.Generic;

using SelraNia.Client.UI.Templates.Dialogs;
using SelraNia.Client.Logic.ServiceAgents;
using SelraNia.Client.UI;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.Types;
using SelraNia.Client.Process.Proxy;
namespace SelraNia.Client.Logic.Controllers.Templates.DialogControllers
{
    internal class KeyValueFieldDialogController 
    {
        private CTemplateDataset.FieldsRow m_Field;
        private long m_UserID;
        /// <summary>
        /// Unique values of the field as ID and text pairs, given to the dialog in BindData.
        /// </summary>
        private List<KeyValuePair<long, string>> m_uniqueValues;


        public KeyValueFieldDialogController(long userID, KeyValueFieldDialog keyValueDialog, CTemplateDataset.FieldsRow fieldRow, List<KeyValuePair<long, string>> uniqueValues)
        {
            this.m_Field = fieldRow;
            m_UserID = userID;
            m_uniqueValues = uniqueValues;
            keyValueDialog.OKButtonEnabled = true;
        }

        public void ShowDialog(ComboFieldDialog dlg)
        {
            KeyValueFieldDialog keyValueDialog = new KeyValueFieldDialog();
            CTemplateDataset ds = m_Field.Table.DataSet as CTemplateDataset;
            keyValueDialog.BindData(m_uniqueValues, m_Field.FieldID, ds);
            string delegateName = ClientProxy.Instance.DelegateAgentAPI.IsDelegate(m_UserID)
                    ? ClientProxy.Instance.DelegateAgentAPI.GetUserName(m_UserID)
                    : string.Empty;
            keyValueDialog.SetDelegateBar(delegateName);

            if (keyValueDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // After OK, TemplateController.rebindLookupValues rebuilds this field's lookup
                // values from the dataset and they are bound into the combo dialog passed in; a
                // cancelled dialog leaves the combo dialog as it was.
                dlg.Bind(TemplateController.rebindLookupValues(ds, m_Field.FieldID)); 
            }
            
        }

    }
}
