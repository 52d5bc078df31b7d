/*
 * Disposable scheduler contract: start, restart and stop it, and add or remove tasks described by
 * ScheduleDetails.
 */
namespace SelraNia.Client.Process.Interfaces
{
    using System;

    using SelraNia.Client.Process.ProcessScheduler;

    internal interface IScheduler : IDisposable
    {
        void Start();
        void Restart();
        void Stop();

        void AddTask(ScheduleDetails sDetails);
        void RemoveTask(ScheduleDetails sDetails);
    }
}
