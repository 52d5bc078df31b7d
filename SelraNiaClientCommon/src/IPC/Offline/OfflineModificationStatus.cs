/*
 * Declares a two-state marker for offline data. None is the zero value and therefore the default,
 * and the other state is Modified.
 */
using SelraNia.Common;
using SelraNia.Common.Entities;
using SelraNia.Common.DataSets;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.Types;
using SelraNia.Client.Common.Resolve;
using SelraNia.Client.Common.IPC.Offline;

namespace SelraNia.Client.Common.IPC.Offline
{
    public enum OfflineModificationStatus { None, Modified }
}
