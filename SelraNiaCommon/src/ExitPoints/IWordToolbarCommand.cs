/*
 * Document toolbar button contract; unlike IToolbarCommand it returns an Image rather than an Icon
 * and executes against the active document, returning a bool result.
 */
using System;
using SelraNia.Common.ClientDataSets;
using System.Drawing;
using systemIntPtr = System.IntPtr;

namespace SelraNia.Common.ExitPoints
{
    public interface IWordToolbarCommand
    {
        Image GetButtonIcon();

        String GetButtonText();

        String GetButtonTooltip();

        IExitPointResult<bool> ExecuteCommand(object theActiveDocument, CDocDataSet[] documentData);
    }
}
