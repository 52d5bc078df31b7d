/*
 * Reparent dialog holding a list of ReparentDialogData rows, with GetDataSource returning that
 * list, and raising Confirm.
 */
using System;
using System.Collections.Generic;

namespace SelraNia.Client.Common.View
{
    public interface IReparentDialog
    {
        event EventHandler Confirm;

        void SetDataSource(List<ReparentDialogData> data);
        List<ReparentDialogData> GetDataSource();
        void Close();
    }
}
