/*
 * Registered under the attribute's name. It has the same ten scheduling methods, with the same
 * signatures, as IScheduling.
 */
using SelraNia.Client.Common.IPC.Attributes;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.JobScheduler;

namespace SelraNia.Client.Common.Interfaces.IpcProcess.Scheduling
{
	[WellKnownClientType("schedulinghandler.rem")]
	public interface ISchedulingHandler
	{
		void Initialize();

		void Start();

		void Stop();

		void Add(long userId, CDocDataSet data, CRecurrence recurrence);

		void Update(long userId, CDocDataSet data, CRecurrence recurrence);

		/// <summary>
		/// Unlike Add and Update, Remove, Enable and Disable address a job by its name instead of
		/// by item data.
		/// </summary>
		void Remove(long userId, string jobName);

		ScheduledItem[] LoadRecurrentItemJobs(long userId);

		void RemoveRecurrentItemJobs(long userId);

		void Enable(long userID, string jobName);

		void Disable(long userID, string jobName);
	}
}
