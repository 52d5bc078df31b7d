/*
 * Result of waiting on a mutex: waited, missing, abandoned, disposed or timed out.
 */
using SelraNia.Common.Helpers;
using SelraNia.Common.Logging;

namespace SelraNia.Common.Helpers
{
    public enum MutexWaitStatus
    {
        Waited,
        MutexDoesNotExist,
        MutexAbandoned,
        MutexDisposed,
        TimedOut
    }
}
