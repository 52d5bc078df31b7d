/*
 * Abstract base for the extra data a PreqException can carry; the protected constructor means only
 * subclasses can be created.
 */
namespace SelraNia.Client.Utilities.Library
{
    public abstract class PreqExceptionDetails
    {
        protected PreqExceptionDetails()
        {
        }
    }
}
