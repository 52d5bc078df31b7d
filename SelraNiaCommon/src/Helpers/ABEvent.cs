/*
 * Named events; the only member is IPC_SingleInstance.
 */
using SelraNia.Common.Logging;

namespace SelraNia.Common.Helpers
{
    public enum ABEvent
    {
        IPC_SingleInstance
    }
}
