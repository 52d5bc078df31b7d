/*
 * Creates free-text field rows, which the factory also uses for search fields, with the value held
 * in StringValue.
 */
using System;
using SelraNia.Common.ClientDataSets;

namespace SelraNia.Common.DocFactory
{
    internal class TextCustomFieldCreator : BaseCustomFieldCreator
    {
        public TextCustomFieldCreator(CDocDataSet sourseDoc, CTemplateDataset.FieldsRow field, CDocDataSet.CustomFieldsDataTable customFieldsTable, long userID)
            : base(field, customFieldsTable, userID, sourseDoc)
        {

        }

        protected override void SetDefaultValue(CDocDataSet.CustomFieldsRow newRow)
        {
            // A missing property or a null value stores an empty string rather than null; an empty
            // default is stored as it is.
            newRow.StringValue = FieldDefaultValueRow == null || FieldDefaultValueRow.IsValueNull() ? string.Empty : FieldDefaultValueRow.Value;
        }

        protected override string GetDisplayString(CDocDataSet.CustomFieldsRow newRow)
        {
            // Shows the stored text unchanged and maps null to empty.
            return newRow.IsStringValueNull() ? string.Empty : newRow.StringValue;
        }

        protected override string GetDefaultValueKeyString()
        {
            return "AB_Text.AB_Text_DefaultValue";
        }

        protected override string GetExtraKeyString()
        {
            throw new NotImplementedException();
        }
    }
}
