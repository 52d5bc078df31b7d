/*
 * Callback for a changed range in the active document, both passed as object, along with the
 * document data.
 */
using System;
using SelraNia.Common.ClientDataSets;
using systemIntPtr = System.IntPtr;

namespace SelraNia.Common.ExitPoints
{
    public interface IWordEditAreaChangeCommand
    {
        IExitPointResult<bool> onEditAreaChange(object theActiveDocument, object rangeChanged, CDocDataSet[] documentData);
    }
}
