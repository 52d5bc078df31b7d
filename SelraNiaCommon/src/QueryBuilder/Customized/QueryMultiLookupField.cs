/*
 * Makes a lookup field whose DataType is always MultiLookup, copying the other options into a new
 * options object.
 */
namespace SelraNia.Common.QueryBuilder.Customized
{
    [System.Serializable]
    public class QueryMultiLookupField : QueryLookupField
    {
        /// <summary>
        /// ID falls back to Label when null. The caller's Operators dictionary is passed on by
        /// reference, not copied.
        /// </summary>
        public QueryMultiLookupField(QueryFieldOptions queryFieldOptions)
            :base (new QueryFieldOptions()
            {
                ID = queryFieldOptions.ID ?? queryFieldOptions.Label,
                Label = queryFieldOptions.Label,
                DataType = FieldDataType.MultiLookup,
                QueryEntryType = queryFieldOptions.QueryEntryType,
                IsCustomField = queryFieldOptions.IsCustomField,
                Operators = queryFieldOptions.Operators
            })
        {
        }
    }
}
