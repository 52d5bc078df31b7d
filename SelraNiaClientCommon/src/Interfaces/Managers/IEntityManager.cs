/*
 * Declares opening a manager for a user, either plainly or as a dialog returning a long.
 */
namespace SelraNia.Client.Common.Interfaces.Managers
{
    public interface IEntityManager : IManager
    {
       long OpenManagerAsDialog(long userID);

       void OpenManager(long userID);
    
    }
}
