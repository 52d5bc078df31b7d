/*
 * Scheduler kinds: none, or one driven by a thread-pool timer.
 */
namespace SelraNia.Client.Process.ProcessScheduler
{
    internal enum SchedulerTypeEnum
    {
        None,
        ThreadPoolTimer
    }
}
