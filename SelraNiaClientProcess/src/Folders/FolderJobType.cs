/*
 * Kinds of folder job: moving a single item or moving a whole folder.
 */
namespace SelraNia.Client.Process.Folders
{
    using SelraNia.Common.LocalDatabase;
    using SelraNia.Common.Offline;

    public enum FolderJobType
    {
        ItemMove,
        FolderMove,
    }
}
