/*
 * Supplies plain QueryField instances of type UserPicker for user template fields.
 */
namespace SelraNia.Common.QueryBuilder.Factory
{
    public class UserQueryFieldFactory : AbstractQueryFieldFactory
    {
        public UserQueryFieldFactory() : base(FieldDataType.UserPicker)
        {
        }
    }
}
