/*
 * Exit point run before an email is sent, given a native handle and the item data by ref;
 * systemIntPtr aliases System.IntPtr.
 */
using System;
using SelraNia.Common.ClientDataSets;

using System.Data;
using systemIntPtr = System.IntPtr;

namespace SelraNia.Common.ExitPoints
{
    public interface IEmailEvents
    {
        IExitPointResult<DataSet> BeforeSend(systemIntPtr handle, ExitPointContext context, ref CDocDataSet data);
    }
}
