/*
 * Forwards the scheduler control and job calls of IScheduling to the ISchedulingHandler from the
 * inherited GetRemoteObject, with arguments unchanged. The class keeps no state. Any order of
 * Initialize, Start and Stop that the handler requires is therefore not enforced here.
 */
#region

using SelraNia.Client.Common.Interfaces;
using SelraNia.Client.Common.Interfaces.IpcProcess.Scheduling;


using System.Collections.Generic;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.JobScheduler;
using SelraNia.Common.Logging;
using SelraNia.Common.Helpers;
using SelraNia.Client.Common.Interfaces.ClientProxy;

#endregion

namespace SelraNia.Client.Process.Proxy.API
{
    public class SchedulingAPI : Base, IScheduling
    {
        #region IScheduling Members

        public void Initialize()
        {
            GetRemoteObject<ISchedulingHandler>().Initialize();
        }

        public void Start()
        {
            GetRemoteObject<ISchedulingHandler>().Start();
        }

        public void Stop()
        {
            GetRemoteObject<ISchedulingHandler>().Stop();
        }

        /// <summary>
        /// Add and Update take the full data set and recurrence, while Remove, Enable and Disable
        /// identify a job only by userId and jobName.
        /// </summary>
        public void Add(long userId, CDocDataSet data, CRecurrence recurrence)
        {
            GetRemoteObject<ISchedulingHandler>().Add(userId, data, recurrence);
        }

        public void Update(long userId, CDocDataSet data, CRecurrence recurrence)
        {
            GetRemoteObject<ISchedulingHandler>().Update(userId, data, recurrence);
        }

        public void Remove(long userId, string jobName)
        {
            GetRemoteObject<ISchedulingHandler>().Remove(userId, jobName);
        }

        /// <summary>
        /// Returns the handler's array as is; RemoveRecurrentItemJobs likewise takes only userId,
        /// with no job name.
        /// </summary>
        public ScheduledItem[] LoadRecurrentItemJobs(long userId)
        {
            return GetRemoteObject<ISchedulingHandler>().LoadRecurrentItemJobs(userId);
        }

        public void RemoveRecurrentItemJobs(long userId)
        {
            GetRemoteObject<ISchedulingHandler>().RemoveRecurrentItemJobs(userId);
        }

        public void Enable(long userId, string jobName)
        {
            GetRemoteObject<ISchedulingHandler>().Enable(userId, jobName);
        }

        public void Disable(long userId, string jobName)
        {
            GetRemoteObject<ISchedulingHandler>().Disable(userId, jobName);
        }

        #endregion IScheduling Members
    }
}
