/*
 * Creates user field rows, which take no template default and start with an empty StringValue.
 */
using System;
using SelraNia.Common.ClientDataSets;

namespace SelraNia.Common.DocFactory
{
    internal class UserCustomFieldCreator : BaseCustomFieldCreator
    {
        public UserCustomFieldCreator(CDocDataSet sourseDoc, CTemplateDataset.FieldsRow field, CDocDataSet.CustomFieldsDataTable customFieldsTable, long userID)
            : base(field, customFieldsTable, userID, sourseDoc)
        {

        }

        /// <summary>
        /// Does not read FieldDefaultValueRow, because its lookup calls GetDefaultValueKeyString,
        /// which throws for this type.
        /// </summary>
        protected override void SetDefaultValue(CDocDataSet.CustomFieldsRow newRow)
        {
            // Not supporting default values to user fields
            newRow.StringValue = string.Empty;
        }

        protected override string GetDisplayString(CDocDataSet.CustomFieldsRow newRow)
        {
            // Values copied from a source doc appear as their raw text; null maps to empty.
            return newRow.IsStringValueNull() ? string.Empty : newRow.StringValue;
        }

        protected override string GetDefaultValueKeyString()
        {
            // Throws NotSupportedException, so reading FieldDefaultValueRow on this creator fails.
            throw new NotSupportedException("User field does not support default values");
        }

        protected override string GetExtraKeyString()
        {
            throw new NotImplementedException();
        }
    }
}
