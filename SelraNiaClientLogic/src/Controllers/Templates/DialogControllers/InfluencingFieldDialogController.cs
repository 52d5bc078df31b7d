/*
 * Opens a modal dialog that edits the default values tied to one template field's unique values,
 * and copies the result into the field's dataset when the user confirms.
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
    internal class InfluencingFieldDialogController 
    {
        private CTemplateDataset.FieldsRow m_Field;
        private long m_UserID;
        /// <summary>
        /// Unique values of the field as ID and text pairs, handed to the dialog for binding.
        /// </summary>
        private List<KeyValuePair<long, string>> m_uniqueValues;


        public InfluencingFieldDialogController(long userID, InfluencingFieldDialog permissionsDialog, CTemplateDataset.FieldsRow fieldRow, List<KeyValuePair<long, string>> uniqueValues)
        {            
            this.m_Field = fieldRow;
            m_UserID = userID;
            m_uniqueValues = uniqueValues;
            permissionsDialog.OKButtonEnabled = true;
        }

        public void ShowDialog()
        {
            InfluencingFieldDialog InfluencingFieldDialog = new InfluencingFieldDialog();

            InfluencingFieldDialog.Resolver = UserResolverAgent.Instance;

            CTemplateDataset ds = m_Field.Table.DataSet as CTemplateDataset;

            InfluencingFieldDialog.BindData(m_uniqueValues, m_Field.FieldID, ds);
            // The delegate bar shows the user's name when m_UserID is a delegate, and an empty
            // string otherwise.
            string delegateName = ClientProxy.Instance.DelegateAgentAPI.IsDelegate(m_UserID)
                    ? ClientProxy.Instance.DelegateAgentAPI.GetUserName(m_UserID)
                    : string.Empty;
            InfluencingFieldDialog.SetDelegateBar(delegateName);

            // On OK, the whole FieldsDefaults table is cleared, not just this field's rows, and
            // then refilled by merging the dialog's values; any other result leaves the dataset as
            // it was.
            if (InfluencingFieldDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                (m_Field.Table.DataSet as CTemplateDataset).FieldsDefaults.Clear();
                (m_Field.Table.DataSet as CTemplateDataset).FieldsDefaults.Merge(InfluencingFieldDialog.InfluencingFieldsValues);
            }
            
        }

    }
}
