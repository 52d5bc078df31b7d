/*
 * Creates multi-choice lookup field rows that store every default lookup ID as comma-separated
 * text in StringValue.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SelraNia.Common.ClientDataSets;

namespace SelraNia.Common.DocFactory
{
    internal class MultiLookupCustomFieldCreator : BaseLookupFieldCreator
    {
        public MultiLookupCustomFieldCreator(CTemplateDataset.FieldsRow field, CDocDataSet.CustomFieldsDataTable customFieldsTable, long userID, CDocDataSet sourcseDoc)
            : base(field, customFieldsTable, userID, sourcseDoc)
        {

        }

        protected override void SetDefaultValue(CDocDataSet.CustomFieldsRow newRow)
        {
            // IDs are joined in list order with commas and no spaces; for example, defaults 3 and
            // 8 give 3,8. With no defaults the stored value is an empty string, not null.
            List<string> ids = new List<string>();
            if (DefaultLookupValuesRows.Count > 0)
            {
                foreach (CTemplateDataset.LookupValuesRow currRow in DefaultLookupValuesRows)
                {
                    ids.Add(currRow.LookupID.ToString());
                }

            }
            newRow.StringValue = string.Join(",", ids.ToArray());
        }

        protected override string GetDisplayString(CDocDataSet.CustomFieldsRow newRow)
        {
            // Joins the defaults' display values in the same order as the IDs, so the nth name
            // matches the nth ID. It reads the template defaults rather than StringValue.
            List<string> ids = new List<string>();
            if (DefaultLookupValuesRows.Count > 0)
            {
                foreach (CTemplateDataset.LookupValuesRow currRow in DefaultLookupValuesRows)
                {
                    ids.Add(currRow.Value);
                }

            }
            return string.Join(",", ids.ToArray());
        }

        protected override string GetDefaultValueKeyString()
        {
            return "AB_MultiLookup.AB_Text_DefaultValue";
        }

        protected override string GetExtraKeyString()
        {
            throw new NotImplementedException();
        }
    }
}
