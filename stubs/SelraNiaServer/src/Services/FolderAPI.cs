// Stands in for the SelraNia server's FolderAPI.asmx (SOAP namespace http://selrania.com/webservices/).
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web.Services;
using SelraNia.Common.DataSets;
using SelraNia.Common.Entities;
using SelraNia.Common.Types;

namespace SelraNia.Server.Services
{
    /// <summary>
    /// The folder service: each user's folders and the folder each of its items is in.
    /// </summary>
    [WebService(Namespace = Namespace)]
    [WebServiceBinding(Name = "FolderAPISoap", Namespace = Namespace)]
    public class FolderAPI : ServiceBase
    {
        private static FolderDataSet Answer(IEnumerable<DataRow> rows)
        {
            FolderDataSet result = new FolderDataSet();
            foreach (DataRow row in rows)
            {
                result.ABFolders.ImportRow(row);
            }
            result.AcceptChanges();
            return result;
        }

        [WebMethod]
        public FolderDataSet GetSubFolders(long accountID, long folderID)
        {
            long account = Account(accountID);
            return Read(() => Answer(Folders.Of(account).Where(r => (r.IsNull("ParentFolderID") ? 0 : (long)r["ParentFolderID"]) == (folderID < 0 ? 0 : folderID))));
        }

        [WebMethod]
        public FolderDataSet GetFolders(long accountID, EntityIDDataSet idDS)
        {
            long account = Account(accountID);
            HashSet<long> ids = new HashSet<long>(idDS == null ? Enumerable.Empty<long>() : idDS.IDS.Select(r => r.EntityID));
            return Read(() => Answer(Folders.Of(account).Where(r => ids.Contains((long)r["FolderID"]))));
        }

        /// <summary>
        /// The user's folders; with <paramref name="filterEmpty"/> only those holding items (or
        /// folders that do).
        /// </summary>
        [WebMethod]
        public List<FolderItem> GetUserFolders(long userID, bool filterEmpty)
        {
            long account = Account(userID);
            return Read(() => Folders.Of(account).Where(r => !filterEmpty || Holds(account, (long)r["FolderID"])).Select(Folders.ToItem).ToList());
        }

        private static bool Holds(long account, long folderID)
        {
            return Folders.ItemsIn(account, folderID).Length > 0 || Folders.SubFolders(folderID).Any(f => Holds(account, f));
        }

        /// <summary>
        /// Creates the folder (or renames and moves the user's folder of that ID); answers its ID.
        /// </summary>
        [WebMethod]
        public long CreateFolder(long folderID, long userID, long parentFolderID, string folderName)
        {
            long account = Account(userID);
            if (string.IsNullOrEmpty(folderName))
            {
                throw Fail(SelraNia.Common.Logging.ServerErrorCodes.MISSING_REQUIRED_FIELDS, "The folder needs a name.");
            }
            return Change(() => Folders.Save(account, folderID, parentFolderID, folderName));
        }

        [WebMethod]
        public bool DeleteFolder(long userID, long folderID)
        {
            long account = Account(userID);
            return Change(() =>
            {
                Folders.Delete(account, folderID);
                return true;
            });
        }

        /// <summary>
        /// Moves the user's items to the folder (0 or the root, 100: out of every folder).
        /// </summary>
        [WebMethod]
        public bool MoveToFolder(long userID, List<long> docIDs, long folderID, long oldFolderID)
        {
            long account = Account(userID);
            return Change(() =>
            {
                if (folderID > 0 && folderID != FolderConstants.ROOT_FOLDER)
                {
                    Folders.Get(account, folderID);
                }
                foreach (long id in docIDs ?? new List<long>())
                {
                    Items.Get(id, account);
                    Folders.Put(account, id, folderID);
                    Items.Queue(account, account, id, DistributionEventTypeEnum.FOLDER_CHANGE, Items.Find(id).PrimaryDoc.TStamp);
                }
                return true;
            });
        }
    }
}
