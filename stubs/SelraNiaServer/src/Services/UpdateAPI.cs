// Stands in for the SelraNia server's UpdateAPI.asmx (SOAP namespace http://selrania.com/webservices/):
// the stand-in publishes no client updates.
using System;
using System.Web.Services;
using SelraNia.Common.DataSets;

namespace SelraNia.Server.Services
{
    /// <summary>
    /// The client update service.
    /// </summary>
    [WebService(Namespace = Namespace)]
    [WebServiceBinding(Name = "UpdateAPISoap", Namespace = Namespace)]
    public class UpdateAPI : ServiceBase
    {
        /// <summary>No updates are published, so none is newer than the client's version.</summary>
        [WebMethod]
        public UpdatesDataSet GetUpdates(int major, int minor, int build, int revision, bool includeCurrent)
        {
            return new UpdatesDataSet();
        }

        [WebMethod]
        public UpdatesDataSet GetPending(int major, int minor, int build, int revision, bool includeCurrent)
        {
            return new UpdatesDataSet();
        }

        /// <summary>Writes the client's report of an update to the server's console.</summary>
        [WebMethod]
        public void LogUpdate(string codeName, string machineName, DateTime date, bool success, string message)
        {
            Console.WriteLine("Update {0} on {1} at {2}: {3} {4}", codeName, machineName, date, success ? "succeeded" : "failed", message);
        }
    }
}
