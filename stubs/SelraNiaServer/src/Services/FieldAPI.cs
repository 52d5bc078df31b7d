// Stands in for the SelraNia server's FieldAPI.asmx (SOAP namespace http://selrania.com/webservices/).
using System.Linq;
using System.Web.Services;
using SelraNia.Common.DataSets;

namespace SelraNia.Server.Services
{
    /// <summary>
    /// The field service.
    /// </summary>
    [WebService(Namespace = Namespace)]
    [WebServiceBinding(Name = "FieldAPISoap", Namespace = Namespace)]
    public class FieldAPI : ServiceBase
    {
        [WebMethod]
        public FieldDataSet GetFieldsByIDs(long accountID, long[] ids)
        {
            Account(accountID);
            return Read(() => Fields.Get(ids ?? new long[0]));
        }

        [WebMethod]
        public FieldDataSet GetFields(long accountID, EntityIDDataSet idDS)
        {
            Account(accountID);
            return Read(() => Fields.Get(idDS == null ? new long[0] : idDS.IDS.Select(r => r.EntityID)));
        }

        /// <summary>
        /// The IDs (and time stamps) of the fields not private to a template.
        /// </summary>
        [WebMethod]
        public EntityIDDataSet GetPublicFields(long accountID)
        {
            Account(accountID);
            return Read(() =>
            {
                EntityIDDataSet result = new EntityIDDataSet();
                foreach (long id in Fields.Public())
                {
                    FieldDataSet.ABFieldsRow row = S.Fields.ABFields.FindByFieldID(id);
                    result.IDS.AddIDSRow(id, row.IsNull("TStamp") ? 1 : row.TStamp);
                }
                result.AcceptChanges();
                return result;
            });
        }
    }
}
