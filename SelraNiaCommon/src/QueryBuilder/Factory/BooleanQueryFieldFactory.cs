/*
 * Supplies plain QueryField instances of type Bool for boolean template fields.
 */
namespace SelraNia.Common.QueryBuilder.Factory
{
    public class BooleanQueryFieldFactory : AbstractQueryFieldFactory
    {
        public BooleanQueryFieldFactory() : base(FieldDataType.Bool)
        {
        }
    }
}
