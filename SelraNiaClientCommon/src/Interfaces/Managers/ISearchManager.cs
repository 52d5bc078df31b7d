/*
 * Adds opening a quick search for a user to the entity-manager contract.
 */
namespace SelraNia.Client.Common.Interfaces.Managers
{
    public interface ISearchManager : IEntityManager
    {
        void OpenQuickSearch(long userID);
    }

}
