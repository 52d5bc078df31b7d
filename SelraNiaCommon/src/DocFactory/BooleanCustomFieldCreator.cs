/*
 * Creates yes/no field rows stored as 0 or 1 in IntValue.
 */
using System;
using SelraNia.Common.ClientDataSets;

namespace SelraNia.Common.DocFactory
{
    internal class BooleanCustomFieldCreator : BaseCustomFieldCreator
    {
        public BooleanCustomFieldCreator(CDocDataSet sourseDoc, CTemplateDataset.FieldsRow field, CDocDataSet.CustomFieldsDataTable customFieldsTable, long userID)
            : base(field, customFieldsTable, userID, sourseDoc)
        {

        }

        protected override void SetDefaultValue(CDocDataSet.CustomFieldsRow newRow)
        {
            // Only the exact string 1 gives 1; a missing property, a null value, 0, or any other
            // text such as true gives 0.
            newRow.IntValue = (FieldDefaultValueRow == null || FieldDefaultValueRow.IsValueNull()) ? 0 : (FieldDefaultValueRow.Value == "1" ? 1 : 0);
        }

        protected override string GetDisplayString(CDocDataSet.CustomFieldsRow newRow)
        {
            // Any IntValue other than 1 shows as No, so a copied value of 2 reads No.
            return newRow.IntValue == 1 ? "Yes" : "No";
        }

        protected override string GetDefaultValueKeyString()
        {
            return "AB_Bool.AB_Bool_DefaultValue";
        }

        protected override string GetExtraKeyString()
        {
            throw new NotImplementedException();
        }
    }
}
