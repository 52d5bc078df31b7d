/*
 * Same edit-area callback as IWordEditAreaChangeCommand, with an extra GUID string argument.
 */
using System;
using SelraNia.Common.ClientDataSets;
using systemIntPtr = System.IntPtr;

namespace SelraNia.Common.ExitPoints
{
    public interface IWordEditAreaChange1Command
    {

        IExitPointResult<bool> onEditAreaChange(object theActiveDocument, object rangeChanged, CDocDataSet[] documentData, String GUID);
    }
}
