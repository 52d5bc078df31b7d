/*
 * Adds to the field-creator base a list of the template field's lookup values flagged IsDefault,
 * from which lookup-type subclasses derive their stored value and display text. The list is built
 * once per creator on first read and keeps the order returned by GetLookupValuesRows.
 */
using System.Collections.Generic;
using SelraNia.Common.ClientDataSets;

namespace SelraNia.Common.DocFactory
{
    internal abstract class BaseLookupFieldCreator : BaseCustomFieldCreator
    {
        private List<CTemplateDataset.LookupValuesRow> m_defaultLookupValuesRows;

        /// <summary>
        /// Never null after the first read; an empty list means the template marks no default,
        /// which subclasses turn into an empty or placeholder value.
        /// </summary>
        protected List<CTemplateDataset.LookupValuesRow> DefaultLookupValuesRows
        {
            get
            {
                if (m_defaultLookupValuesRows == null)
                {
                    m_defaultLookupValuesRows = GetDefaultLookupValuesRows();
                }

                return m_defaultLookupValuesRows;
            }

        }

        public BaseLookupFieldCreator(CTemplateDataset.FieldsRow field, CDocDataSet.CustomFieldsDataTable customFieldsTable, long userID, CDocDataSet sourceDoc)
            : base(field, customFieldsTable, userID, sourceDoc)
        {

        }

        /// <summary>
        /// Re-declared abstract so that each lookup subclass supplies its own value, display and
        /// key logic.
        /// </summary>
        protected abstract override void SetDefaultValue(CDocDataSet.CustomFieldsRow newRow);
        protected abstract override string GetDisplayString(CDocDataSet.CustomFieldsRow newRow);
        protected abstract override string GetDefaultValueKeyString();

        private List<CTemplateDataset.LookupValuesRow> GetDefaultLookupValuesRows()
        {
            List<CTemplateDataset.LookupValuesRow> defaultLookupValuesRows = new List<CTemplateDataset.LookupValuesRow>();

            CTemplateDataset.LookupValuesRow[] lookupRows = Field.GetLookupValuesRows();
            foreach (CTemplateDataset.LookupValuesRow currRow in lookupRows)
            {
                if (currRow.IsDefault)
                {
                    defaultLookupValuesRows.Add(currRow);
                }
            }

            return defaultLookupValuesRows;
        }
    }
}
