/*
 * Drop-down toolbar button: GetDropDownValues maps object keys to display strings, and
 * ExecuteCommand receives the active document, sesstionKey and the document data, returning a bool
 * result.
 */
using System;
using System.Collections.Generic;
using SelraNia.Common.ClientDataSets;
using System.Drawing;
using systemIntPtr = System.IntPtr;

namespace SelraNia.Common.ExitPoints
{
    public interface IWordToolbarDropDownCommand
    {
        Image GetButtonIcon();

        String GetButtonText();

        Dictionary<object, String> GetDropDownValues();

        String GetButtonTooltip();

        IExitPointResult<bool> ExecuteCommand(object theActiveDocument, object sesstionKey, CDocDataSet[] documentData);
    }
}
