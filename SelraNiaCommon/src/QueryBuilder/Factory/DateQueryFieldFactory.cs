/*
 * Turns a template field row into a QueryDateField, so date fields get the full date operator set
 * instead of the plain QueryField made by the abstract factory.
 */
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.QueryBuilder.Customized;

namespace SelraNia.Common.QueryBuilder.Factory
{
    public class DateQueryFieldFactory : ITypedQueryFieldFactory
    {
        #region Implementation of ITypedQueryFieldFactory

        public FieldDataType DataType
        {
            get { return FieldDataType.Date; }
        }

        public QueryField CreateField(CTemplateDataset.FieldsRow fieldRow)
        {
            return new QueryDateField(fieldRow.FieldID.ToString(), fieldRow.Name);
        }
        #endregion
    }
}
