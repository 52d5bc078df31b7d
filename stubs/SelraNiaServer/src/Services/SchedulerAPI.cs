// Stands in for the SelraNia server's SchedulerAPI.asmx (SOAP namespace http://selrania.com/webservices/):
// keeps each user's recurrent items (the item and its recurrence, by the item's reference). It does
// not create the items when they fall due.
using System.Data;
using System.IO;
using System.Linq;
using System.Web.Services;
using System.Xml.Serialization;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.JobScheduler;
using SelraNia.Common.JobScheduler.Recurrences;
using SelraNia.Common.Logging;

namespace SelraNia.Server.Services
{
    /// <summary>
    /// The scheduler service.
    /// </summary>
    [WebService(Namespace = Namespace)]
    [WebServiceBinding(Name = "SchedulerAPISoap", Namespace = Namespace)]
    [XmlInclude(typeof(CWeeklyRecurrence))]
    [XmlInclude(typeof(CMonthlyRecurrence))]
    public class SchedulerAPI : ServiceBase
    {
        private static readonly XmlSerializer s_recurrence = new XmlSerializer(typeof(CRecurrence), new[] { typeof(CWeeklyRecurrence), typeof(CMonthlyRecurrence) });

        /// <summary>The stand-in's scheduler needs no start-up: the jobs are kept in the store.</summary>
        [WebMethod]
        public void Initialize()
        {
        }

        [WebMethod]
        public void Start()
        {
        }

        [WebMethod]
        public void Stop()
        {
        }

        [WebMethod]
        public void Add(long userId, CDocDataSet data, CRecurrence recurrence)
        {
            long account = Account(userId);
            Change(() =>
            {
                string name = JobName(data);
                if (Job(account, name) != null)
                {
                    throw Fail(ServerErrorCodes.ALREADY_IN_LIST, "The job '" + name + "' already exists.");
                }
                S.Jobs.Rows.Add(account, name, recurrence == null || recurrence.Enabled, data.GetXml(), Write(recurrence));
            });
        }

        [WebMethod]
        public void Update(long userId, CDocDataSet data, CRecurrence recurrence)
        {
            long account = Account(userId);
            Change(() =>
            {
                DataRow job = Get(account, JobName(data));
                job["Item"] = data.GetXml();
                job["Recurrence"] = Write(recurrence);
                job["Enabled"] = recurrence == null || recurrence.Enabled;
            });
        }

        [WebMethod]
        public void Remove(long userId, string jobName)
        {
            long account = Account(userId);
            Change(() => S.Jobs.Rows.Remove(Get(account, jobName)));
        }

        [WebMethod]
        public void Enable(long userId, string jobName)
        {
            long account = Account(userId);
            Change(() => Get(account, jobName)["Enabled"] = true);
        }

        [WebMethod]
        public void Disable(long userId, string jobName)
        {
            long account = Account(userId);
            Change(() => Get(account, jobName)["Enabled"] = false);
        }

        [WebMethod]
        public ScheduledItem[] LoadRecurrentItemJobs(long userId)
        {
            long account = Account(userId);
            return Read(() => S.Jobs.Select("UserID = " + account).Select(job =>
            {
                CDocDataSet item = new CDocDataSet();
                item.ReadXml(new StringReader((string)job["Item"]), XmlReadMode.IgnoreSchema);
                CRecurrence recurrence = job.IsNull("Recurrence") ? null : (CRecurrence)s_recurrence.Deserialize(new StringReader((string)job["Recurrence"]));
                if (recurrence != null)
                {
                    recurrence.Enabled = (bool)job["Enabled"];
                }
                ScheduledItem scheduled = new ScheduledItem();
                scheduled.ItemData = item;
                scheduled.Recurrence = recurrence;
                return scheduled;
            }).ToArray());
        }

        [WebMethod]
        public void RemoveRecurrentItemJobs(long userId)
        {
            long account = Account(userId);
            Change(() =>
            {
                foreach (DataRow job in S.Jobs.Select("UserID = " + account))
                {
                    S.Jobs.Rows.Remove(job);
                }
            });
        }

        /// <summary>
        /// A job is known by its item's reference (the item's ID when it has none).
        /// </summary>
        private static string JobName(CDocDataSet data)
        {
            CDocDataSet.DocsRow doc = data.PrimaryDoc;
            return doc.IsNull("Reference") || doc.Reference.Length == 0 ? doc.DocID.ToString() : doc.Reference;
        }

        private static DataRow Job(long account, string name)
        {
            return S.Jobs.Select("UserID = " + account).FirstOrDefault(j => (string)j["JobName"] == name);
        }

        private static DataRow Get(long account, string name)
        {
            DataRow job = Job(account, name);
            if (job == null)
            {
                throw Fail(ServerErrorCodes.ENTITY_DOESNT_EXIST, "The job '" + name + "' does not exist.");
            }
            return job;
        }

        private static string Write(CRecurrence recurrence)
        {
            if (recurrence == null)
            {
                return null;
            }
            StringWriter writer = new StringWriter();
            s_recurrence.Serialize(writer, recurrence);
            return writer.ToString();
        }
    }
}
