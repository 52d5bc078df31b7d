/*
 * Custom toolbar button contract: supplies an Icon, text and tooltip, and runs ExecuteCommand with
 * a native handle, the context and the item data by ref.
 */
using System;
using SelraNia.Common.ClientDataSets;
using System.Data;
using System.Drawing;
using systemIntPtr = System.IntPtr;

namespace SelraNia.Common.ExitPoints
{
    public interface IToolbarCommand
    {
        Icon GetButtonIcon();

        String GetButtonText();

        String GetButtonTooltip();

        IExitPointResult<DataSet> ExecuteCommand(systemIntPtr handle, ExitPointContext context, ref CDocDataSet data);
    }
}
