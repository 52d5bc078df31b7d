/*
 * Outcome of an exit point call, and the runtime an exit point module comes from.
 */
namespace SelraNia.Common.ExitPoints
{
    public enum ExitPointStatus
    {
        Accepted = 0,
        Canceled = 1,
        Modified = 2,
        Unhandled = 3
    }

    public enum ExitPointSource
    {
        DotNet
    }
}
