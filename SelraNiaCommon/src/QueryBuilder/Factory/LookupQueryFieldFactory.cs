/*
 * Builds a lookup query field from a template field row together with the lookup value rows
 * attached to it.
 */
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.QueryBuilder.Customized;

namespace SelraNia.Common.QueryBuilder.Factory
{
    public class LookupQueryFieldFactory : ITypedQueryFieldFactory
    {
        #region Implementation of ITypedQueryFieldFactory

        public FieldDataType DataType
        {
            get { return FieldDataType.Lookup; }
        }

        public QueryField CreateField(CTemplateDataset.FieldsRow fieldRow)
        {
            // IsCustomField is set here and is set again by QueryFieldFactory after creation.
            QueryLookupField lookupField = new QueryLookupField(new QueryField.QueryFieldOptions()
            {
                ID = fieldRow.FieldID.ToString(),
                Label = fieldRow.Name,
                IsCustomField = true
            });

            // Each child lookup row becomes one LookupValue, with its LookupID as the text ID and
            // its Value as the display text. A field with no child rows gets no values.
            foreach (CTemplateDataset.LookupValuesRow lookupValueRow in fieldRow.GetLookupValuesRows())
            {
                lookupField.Add(new QueryLookupField.LookupValue(lookupValueRow.LookupID.ToString(), lookupValueRow.Value));
            }
            return lookupField;
        }
        #endregion
    }
}
