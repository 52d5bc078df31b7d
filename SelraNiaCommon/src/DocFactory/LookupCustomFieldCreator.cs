/*
 * Creates single-choice lookup field rows that hold the chosen lookup's ID in IntValue.
 */
using System;
using SelraNia.Common.ClientDataSets;

namespace SelraNia.Common.DocFactory
{
    internal class LookupCustomFieldCreator : BaseLookupFieldCreator
    {
        /// <summary>
        /// Stored when the template field marks no lookup value as default.
        /// </summary>
        private const long NoDefaultValue = -1L; // anything lower than zero

        public LookupCustomFieldCreator(CTemplateDataset.FieldsRow field, CDocDataSet.CustomFieldsDataTable customFieldsTable, long userID, CDocDataSet sourcseDoc)
            : base(field, customFieldsTable, userID, sourcseDoc)
        {

        }

        protected override void SetDefaultValue(CDocDataSet.CustomFieldsRow newRow)
        {
            // When several values are flagged as default, only the first in list order is used;
            // for example, defaults with IDs 7 and 9 store 7.
            if (DefaultLookupValuesRows.Count > 0)
            {
                newRow.IntValue = DefaultLookupValuesRows[0].LookupID;
            }
            else
            {
                newRow.IntValue = NoDefaultValue;
            }
        }

        protected override string GetDisplayString(CDocDataSet.CustomFieldsRow newRow)
        {
            // Text comes from the first template default, not from IntValue, so a row whose value
            // was copied from a source doc still shows the template default's text.
            if (DefaultLookupValuesRows.Count > 0)
            {
                return DefaultLookupValuesRows[0].Value;
            }
            else
            {
                return string.Empty;
            }
        }

        protected override string GetDefaultValueKeyString()
        {
            return "AB_Lookup.AB_Numeric_DefaultValue";
        }

        protected override string GetExtraKeyString()
        {
            throw new NotImplementedException();
        }
    }
}
