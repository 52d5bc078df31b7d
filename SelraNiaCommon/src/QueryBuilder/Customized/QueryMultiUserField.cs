/*
 * Builds a user field from only the options' ID and label, passing true to the QueryUserField
 * base.
 */
namespace SelraNia.Common.QueryBuilder.Customized
{
    [System.Serializable]
    public class QueryMultiUserField : QueryUserField
    {
        public QueryMultiUserField(QueryFieldOptions queryFieldOptions)
            : base(queryFieldOptions.ID,queryFieldOptions.Label , true)
        {
        }

    }
}
