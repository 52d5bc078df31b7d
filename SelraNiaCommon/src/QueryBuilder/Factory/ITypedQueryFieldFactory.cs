/*
 * Creates a QueryField from a template field row for one FieldDataType.
 */
using SelraNia.Common.ClientDataSets;

namespace SelraNia.Common.QueryBuilder.Factory
{
    public interface ITypedQueryFieldFactory
    {
        FieldDataType DataType { get; }
        QueryField CreateField(CTemplateDataset.FieldsRow fieldRow);
    }
}
