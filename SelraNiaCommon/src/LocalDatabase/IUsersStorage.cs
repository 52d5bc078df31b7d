/*
 * Local store of user entities keyed by email, with lookup by text or comma-separated IDs,
 * counting, rebuild, explicit transactions, and a data clear that reports whether a file was
 * deleted.
 */
using System.Collections.Generic;
using SelraNia.Common.AccessControl;

namespace SelraNia.Common.LocalDatabase
{
    public interface IUsersStorage
    {
        int Add<T>(T data) where T : ABUserEntity;
        T Get<T>(string email) where T : ABUserEntity, new();
        List<T> GetAll<T>() where T : ABUserEntity, new();
        List<T> ResolveUser<T>(string resolve, bool regularOrAll) where T : ABUserEntity;
        List<T> ResolveUserByIDs<T>(string CommaSeperatedIDs) where T : ABUserEntity;

        void DeleteAndCreate();

        long Count();

        void BeginTransaction();
        void RollbackTransaction();
        void CommitTransaction();

        void ClearDataWithFallback(out bool fileDeleted);
    }

    /// <summary>
    /// Names the query kind an adapter builds; values run from Insert as 0 to DeleteAll as 6.
    /// </summary>
    public enum Operation
    {
        Insert,
        Select,
        SelectAll,
        SelectExact,
        Update,
        Delete,
        DeleteAll
    }
}
