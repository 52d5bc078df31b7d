/*
 * Actions on a document stream: create it, start it or update it.
 */
namespace SelraNia.Client.Process.Services
{
    public enum DocStreamAction
    {
        Create,
        Start,
        Update
    }
}
