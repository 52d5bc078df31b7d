/*
 * Which email addresses to validate: none (0), primary (1) or all (2).
 */
namespace SelraNia.Common.Types
{
    public enum EmailToValidate
    {
        None,
        Primary,
        All
    }
}
