using SelraNia.Common;
using SelraNia.Common.Entities;
using SelraNia.Client.Common.ABCache;
using DalcCommon = SelraNia.Client.Common.DalcCommon;
using SelraNia.Common.Storage;
using SelraNia.Client.Common.ClientProxyWrappers;
using SelraNia.Common.DataSets;
using SelraNia.Client.Common.Log;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.Types;
using SelraNia.Client.Common.Resolve;
using SelraNia.Common.CollectorServices;
using SelraNia.Client.Common.ServiceProxies;
using SelraNia.Client.Common.Helpers;
using SelraNia.Client.Common.IPC.Offline;

namespace SelraNia.Client.Common.IPC.Offline
{
    /// <summary>
    /// None is the default value, so a status that was never set reads as not modified.
    /// </summary>
    public enum OfflineModificationStatus { None, Modified }
}
