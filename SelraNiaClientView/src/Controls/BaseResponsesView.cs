using System;
using SelraNia.Client.Common.View;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.Entities;
using SelraNia.Common.Types;
using SelraNia.Shared.Resources;

namespace SelraNia.Client.View.Controls
{
    /// <summary>
    /// Base of the views that list the recipients' answers to an item's response fields.
    /// </summary>
    public class BaseResponsesView : BaseControl, ICDocBindable
    {
        protected long m_userID;
        protected CDocDataSet m_data;
        protected CTemplateDataset m_template;

        public virtual void DataBind(long userID, CDocDataSet data, CTemplateDataset template)
        {
            m_userID = userID;
            m_data = data;
            m_template = template;
        }

        public virtual void UndoDataBind()
        {
            m_data = null;
            m_template = null;
        }

        /// <summary>
        /// The answer as shown: yes/no, the date, the number, or the text the field keeps for it.
        /// </summary>
        protected string GetFieldValueByType(CDocDataSet.CustomFieldsRow fieldRow)
        {
            switch ((FieldDataTypeEnum)fieldRow.FieldDataType)
            {
                case FieldDataTypeEnum.BOOL:
                    return fieldRow.IsIntValueNull() ? string.Empty : (fieldRow.IntValue == 1 ? Captions.Yes : Captions.No);
                case FieldDataTypeEnum.DATE:
                    return fieldRow.IsDateValueNull() || Entity.IsNullDate(fieldRow.DateValue) ? string.Empty : fieldRow.DateValue.ToShortDateString();
                case FieldDataTypeEnum.FLOAT:
                    return fieldRow.IsFloatValueNull() ? string.Empty : fieldRow.FloatValue.ToString();
                case FieldDataTypeEnum.TEXT:
                    return fieldRow.IsStringValueNull() ? string.Empty : fieldRow.StringValue;
                default:
                    return fieldRow.IsFieldDisplayStringNull() ? string.Empty : fieldRow.FieldDisplayString;
            }
        }

        /// <summary>
        /// The principal's name as the item knows it, or an empty string.
        /// </summary>
        protected string GetUserName(long principalID)
        {
            CDocDataSet.UsersRow user = m_data == null ? null : m_data.GetUserByID(principalID);
            return user == null ? string.Empty : user.PrincipalName;
        }
    }
}
