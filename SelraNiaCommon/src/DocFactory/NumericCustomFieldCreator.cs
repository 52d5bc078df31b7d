/*
 * Creates numeric field rows that hold a double in FloatValue.
 */
using System;
using SelraNia.Common.ClientDataSets;

namespace SelraNia.Common.DocFactory
{
    internal class NumericCustomFieldCreator : BaseCustomFieldCreator
    {
        public NumericCustomFieldCreator(CDocDataSet sourseDoc, CTemplateDataset.FieldsRow field, CDocDataSet.CustomFieldsDataTable customFieldsTable, long userID)
            : base(field, customFieldsTable, userID, sourseDoc)
        {

        }

        protected override void SetDefaultValue(CDocDataSet.CustomFieldsRow newRow)
        {
            if (FieldDefaultValueRow != null && !FieldDefaultValueRow.IsValueNull() && FieldDefaultValueRow.Value != string.Empty)
            {
                newRow.FloatValue = Convert.ToDouble(FieldDefaultValueRow.Value);
            }
            else
            {
                newRow.SetFloatValueNull();
            }
        }

        protected override string GetDisplayString(CDocDataSet.CustomFieldsRow newRow)
        {
            // A null value displays as empty; other values use double.ToString in the current
            // culture.
            return newRow.IsFloatValueNull() ? string.Empty : newRow.FloatValue.ToString();
        }

        protected override string GetDefaultValueKeyString()
        {
            return "AB_Numeric.AB_Numeric_DefaultValue";
        }

        protected override string GetExtraKeyString()
        {
            throw new NotImplementedException();
        }
    }
}
