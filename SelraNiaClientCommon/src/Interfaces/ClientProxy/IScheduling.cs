/*
 * Job scheduler contract with Initialize, Start and Stop lifecycle calls, plus per-user adding,
 * updating, removing, enabling and disabling of recurring item jobs.
 */
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.JobScheduler;

namespace SelraNia.Client.Common.Interfaces.ClientProxy
{
	public interface IScheduling
	{
		void Initialize();

		void Start();

		void Stop();

		void Add(long userId, CDocDataSet data, CRecurrence recurrence);

		void Update(long userId, CDocDataSet data, CRecurrence recurrence);

		void Remove(long userId, string jobName);

		ScheduledItem[] LoadRecurrentItemJobs(long userId);

		void RemoveRecurrentItemJobs(long userId);

		void Enable(long userID, string jobName);

		void Disable(long userID, string jobName);
	}
}
