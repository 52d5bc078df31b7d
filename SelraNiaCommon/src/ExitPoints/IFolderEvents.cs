/*
 * Exit point run before a folder change; item IDs and full paths are ref, so both arrays can be
 * replaced.
 */
using System;
using System.Data;

namespace SelraNia.Common.ExitPoints
{
    public interface IFolderEvents
    {
        IExitPointResult<DataSet> BeforeFolderChangeEvent(ExitPointContext context, FolderEvent folderEvent, ref long[] itemIDs, ref String[] fullPaths);
    }
}
