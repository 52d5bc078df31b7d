/*
 * Supplies plain QueryField instances of type Number for numeric template fields.
 */
namespace SelraNia.Common.QueryBuilder.Factory
{
    public class NumberQueryFieldFactory : AbstractQueryFieldFactory
    {
        public NumberQueryFieldFactory() : base(FieldDataType.Number)
        {
        }
    }
}
