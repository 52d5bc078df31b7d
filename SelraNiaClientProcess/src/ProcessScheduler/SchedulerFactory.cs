/*
 * Maps a SchedulerTypeEnum to a new IScheduler: ThreadPoolTimer gives a ThreadPoolTimerScheduler,
 * and any other value returns null, which ScheduledTaskCreator stores unchecked.
 */
using SelraNia.Client.Process.Interfaces;

namespace SelraNia.Client.Process.ProcessScheduler
{
    internal static class SchedulerFactory
    {
        internal static IScheduler GetScheduler(SchedulerTypeEnum schedulerType)
        {
            IScheduler scheduler = null;
            switch(schedulerType)
            {
                case SchedulerTypeEnum.ThreadPoolTimer:
                    scheduler = new ThreadPoolTimerScheduler();
                    break;
            }
            return scheduler;
        }
    }
}
