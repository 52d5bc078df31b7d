/*
 * Base for factories that turn a template field row into a plain QueryField. The data type is
 * fixed by the subclass, the row's FieldID becomes the ID and its Name becomes the label.
 */
using SelraNia.Common.ClientDataSets;

namespace SelraNia.Common.QueryBuilder.Factory
{
    public abstract class AbstractQueryFieldFactory : ITypedQueryFieldFactory
    {
        private FieldDataType _dateType;

        public FieldDataType DataType
        {
            get { return _dateType; }
        }

        public QueryField CreateField(CTemplateDataset.FieldsRow fieldRow)
        {
            // No operators are supplied, so the returned field starts with the empty operator
            // dictionary that QueryField creates.
            QueryField queryField = new QueryField(new QueryField.QueryFieldOptions()
            {
                DataType = DataType,
                ID = fieldRow.FieldID.ToString(),
                Label = fieldRow.Name,
            });
            return queryField;
        }

        protected AbstractQueryFieldFactory(FieldDataType dataType)
        {
            _dateType = dataType;
        }
    }
}
