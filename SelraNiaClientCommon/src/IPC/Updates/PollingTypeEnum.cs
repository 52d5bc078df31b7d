/*
 * Names the kind of polling run requested. None is listed first, so it is the zero default.
 */
using SelraNia.Common;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.DataSets;
using SelraNia.Common.Entities;
using SelraNia.Common.Types;

namespace SelraNia.Client.Common.IPC.Updates
{
    public enum PollingTypeEnum { None, SilentSync, Polling, DownloadItems, ExchangeCache }
}
