/*
 * Item validation exit point given a native handle, the context and the item data by ref;
 * systemIntPtr aliases System.IntPtr.
 */
using System;
using SelraNia.Common.ClientDataSets;
using System.Data;
using systemIntPtr = System.IntPtr;

namespace SelraNia.Common.ExitPoints
{
    public interface IItemValidatorEvents
    {
        IExitPointResult<DataSet> Validate(systemIntPtr handle, ExitPointContext context, ref CDocDataSet itemData);
    }
}
