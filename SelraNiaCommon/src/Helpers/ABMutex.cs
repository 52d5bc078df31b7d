/*
 * Named mutexes; the only member is IPC_InvokerLoad.
 */
using SelraNia.Common.Logging;

namespace SelraNia.Common.Helpers
{
    public enum ABMutex
    {
        IPC_InvokerLoad
    }
}
