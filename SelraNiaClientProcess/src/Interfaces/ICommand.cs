/*
 * Contract for a command that is carried out through one TryRun call.
 */
namespace SelraNia.Client.Process.Interfaces
{
    public interface ICommand
    {
        void TryRun();
    }
}
