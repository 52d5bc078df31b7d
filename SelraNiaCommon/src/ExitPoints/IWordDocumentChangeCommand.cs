/*
 * Notifies a module of a change in the active document, passed as object, together with the
 * document data.
 */
using System;
using SelraNia.Common.ClientDataSets;
using systemIntPtr = System.IntPtr;

namespace SelraNia.Common.ExitPoints
{
    public interface IWordDocumentChangeCommand
    {
        IExitPointResult<bool> onDocumentChange(object theActiveDocument, CDocDataSet[] documentData);
    }
}
