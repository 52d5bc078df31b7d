/*
 * Supplies plain QueryField instances of type Text for text template fields.
 */
namespace SelraNia.Common.QueryBuilder.Factory
{
    public class TextQueryFieldFactory : AbstractQueryFieldFactory
    {
        public TextQueryFieldFactory() : base(FieldDataType.Text)
        {
        }
    }
}
