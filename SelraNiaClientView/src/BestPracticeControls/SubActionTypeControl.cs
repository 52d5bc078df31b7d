using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using SelraNia.Client.Process.Proxy;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.Types;

namespace SelraNia.Client.View.BestPracticeControls
{
    /// <summary>
    /// The type of the sub-item an action creates, chosen from the user's favourite types.
    /// </summary>
    public abstract class SubActionTypeControl : BaseActionParamsControl
    {
        private readonly ComboBox m_types;

        protected SubActionTypeControl()
        {
            Controls.Add(new Label { Text = "Type:", Dock = DockStyle.Top, Height = 18 });
            m_types = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Dock = DockStyle.Top, Name = "comboTypes", DisplayMember = "Value", ValueMember = "Key" };
            Controls.Add(m_types);
            m_types.BringToFront();
        }

        /// <summary>
        /// The kind of item whose types are offered.
        /// </summary>
        protected abstract DocTypeEnum DocType { get; }

        protected override void Prepare(long userID)
        {
            var types = new List<KeyValuePair<string, string>>();
            CSettingsDataSet.FavoriteTemplatesDataTable favorites = ClientProxy.Instance.DelegateAgentAPI.GetFavoriteTemplatesTableFromSettings(userID, DocType);
            foreach (DataRowView row in new DataView(favorites, string.Empty, favorites.NameColumn.ColumnName + " ASC", DataViewRowState.CurrentRows))
            {
                types.Add(new KeyValuePair<string, string>(row[favorites.TemplateIDColumn.ColumnName].ToString(), (string)row[favorites.NameColumn.ColumnName]));
            }
            m_types.DataSource = types;
        }

        protected override string Value
        {
            get { return m_types.SelectedValue == null ? string.Empty : (string)m_types.SelectedValue; }
            set { m_types.SelectedValue = value; }
        }
    }

    /// <summary>
    /// The type of the task a SubActionMail action creates.
    /// </summary>
    public class SubActionMailActionControl : SubActionTypeControl
    {
        public override SelraNia.Common.BestPractice.BestPracticeActionType Type
        {
            get { return SelraNia.Common.BestPractice.BestPracticeActionType.SubActionMail; }
        }

        protected override DocTypeEnum DocType
        {
            get { return DocTypeEnum.Task; }
        }
    }

    /// <summary>
    /// The type of the meeting a SubActionDocument action creates.
    /// </summary>
    public class SubActionDocActionControl : SubActionTypeControl
    {
        public override SelraNia.Common.BestPractice.BestPracticeActionType Type
        {
            get { return SelraNia.Common.BestPractice.BestPracticeActionType.SubActionDocument; }
        }

        protected override DocTypeEnum DocType
        {
            get { return DocTypeEnum.Meeting; }
        }
    }
}
