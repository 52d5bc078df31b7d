/*
 * Wraps directory file listing, with or without a search pattern.
 */
namespace SelraNia.Client.Common.Interfaces
{
    public interface IDirectoryHelper
    {
        string[] GetFiles(string directoryPath);
        string[] GetFiles(string directoryPath, string searchPattern);
    }
}
