using System;
using SelraNia.Common.ClientDataSets;

namespace SelraNia.Common.JobScheduler
{
    /// <summary>
    /// A recurrent item job as the server keeps it: the item that each run creates and the
    /// recurrence that schedules the runs.
    /// </summary>
    [Serializable]
    public class ScheduledItem
    {
        public CDocDataSet ItemData { get; set; }

        public CRecurrence Recurrence { get; set; }
    }
}
