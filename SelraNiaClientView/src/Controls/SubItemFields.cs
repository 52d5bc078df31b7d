using System;
using System.Text;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.Types;
using SelraNia.Client.UI;
using SelraNia.Client.Process.Proxy;
using Janus.Windows.Ribbon;
using SelraNia.Shared.Resources;
using SelraNia.Client.View.Properties;
using Janus.Windows.GridEX;

namespace SelraNia.Client.View.Controls
{
    /// <summary>
    /// Sub item fields
    /// </summary>
    public class SubItemFields
    {
        /// <summary>
        /// Publisher name
        /// </summary>
        private string m_PublisherName = string.Empty;

        /// <summary>
        /// To name
        /// </summary>
        private string m_To = string.Empty;

        #region Props

        /// <summary>
        /// Doc data set
        /// </summary>
        private CDocDataSet m_DocDataSet;

        /// <summary>
        /// Gets or sets data set
        /// </summary>
        public CDocDataSet DocDataSet
        {
            get { return m_DocDataSet; }
            set { m_DocDataSet = value; }
        }

        /// <summary>
        /// Current sub item row
        /// </summary>
        private CDocDataSet.DocsRow m_SubItemRow;

        /// <summary>
        /// Gets or sets sub items rows
        /// </summary>
        public CDocDataSet.DocsRow SubItemRow
        {
            get { return m_SubItemRow; }
            set { m_SubItemRow = value; }
        }

        /// <summary>
        /// Subject
        /// </summary>
        public string Subject
        {
            get
            {
                return SubItemRow.Subject;
            }
        }

        /// <summary>
        /// Item dates
        /// </summary>
        public string DueDate
        {
            get
            {
                if (SubItemRow.BindableDueDateValue.HasValue)
                    return SubItemRow.DueDate.Date.ToString().Split(new char[] { ' ' })[0];
                else
                    return string.Empty;
            }
        }

        /// <summary>
        /// Due date in date time format
        /// </summary>
        public DateTime FullDueDate
        {
            get
            {
                if (SubItemRow.BindableDueDateValue.HasValue)
                    return SubItemRow.BindableDueDateValue.Value;
                else
                    return DateTime.MaxValue;
            }
        }

        /// <summary>
        /// Owner
        /// </summary>
        public string Publisher
        {
            get
            {
                // The name is cached after the first successful lookup; an empty result is never
                // cached, so a failed lookup is retried on every read.
                if (m_PublisherName != string.Empty)
                    return m_PublisherName;
                // The local users table is tried first; the service is called only when the owner
                // is missing there.
                CDocDataSet.UsersRow usersRow = DocDataSet.GetUserByID(m_SubItemRow.FromUser);
                if (usersRow != null)
                    m_PublisherName = usersRow.PrincipalName;
                else
                {
                    SelraNia.Common.Logging.Log.ClientLog.Error("Sub item owner is not exisist in users table,ParentItemID :" + DocDataSet.PrimaryDoc.DocID + "SubItemID :" + m_SubItemRow.DocID);
                    try
                    {
                        //We are missing the user in the users table , we need to resolve the user from the service
                        m_PublisherName = ClientProxy.Instance.DelegateAgentAPI.GetUserName(m_SubItemRow.FromUser);
                    }
                    catch
                    {
                        SelraNia.Common.Logging.Log.ClientLog.Error("Failed to resolve the owner of sub item");
                    }
                }
                return m_PublisherName;
            }
        }


        /// <summary>
        /// To
        /// </summary>
        public string To
        {
            get
            {
                return m_SubItemRow.Recipients;
            }
        }

        /// <summary>
        /// Description
        /// </summary>
        public string Description
        {
            get
            {
                return SubItemRow.DescriptionText;
            }
        }

        /// <summary>
        /// Status string
        /// </summary>
        public string StatusStr
        {
            get
            {
                StatusEnum status = (StatusEnum)SubItemRow.Status;
                // The enum member name is the resource key, so renaming a StatusEnum member needs
                // a matching resource entry.
                return Shared.Resources.Enums.StatusEnum.ResourceManager.GetString(status.ToString());
            }
        }

        /// <summary>
        /// Status
        /// </summary>
        public int Status
        {
            get
            {
                return SubItemRow.Status;
            }
        }

        /// <summary>
        /// Type name
        /// </summary>
        public string Type
        {
            get
            {
                return SubItemRow.CustomTemplateName;
            }
        }

        /// <summary>
        /// Type ID
        /// </summary>
        public int TypeId
        {
            get
            {
                return SubItemRow.DocType;
            }
        }
        #endregion

        #region c'tor

        /// <summary>
        /// C'tor
        /// </summary>
        /// <param name="data"></param>
        /// <param name="subItemRow"></param>
        public SubItemFields(CDocDataSet data, CDocDataSet.DocsRow subItemRow)
        {
            // Both values are required: the properties read SubItemRow directly, and Publisher
            // also reads DocDataSet.
            DocDataSet = data;
            SubItemRow = subItemRow;
        }
        #endregion
    }


}
