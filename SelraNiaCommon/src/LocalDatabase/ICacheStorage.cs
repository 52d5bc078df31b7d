using System.Data;
using SelraNia.Common.AccessControl;

namespace SelraNia.Common.LocalDatabase
{
    /// <summary>
    /// Represents the cache database for all user cache store entities.
    /// </summary>
    public interface ICacheStorage
    {
        /// <summary>
        /// Stores a dataset per user and entity; returns the rows affected.
        /// </summary>
        int Add<T>(long userID, long entityID, T data) where T : DataSet;
        
        T Get<T>(long userID, long entityID) where T : DataSet, new();

        /// <summary>
        /// Returns every stored entity of type T for the user.
        /// </summary>
        T[] Get<T>(long userID) where T : DataSet, new();

        long[] GetEntitiyIds<T>(long userID);

        int Update<T>(long userID, long entityID, T data) where T : DataSet;

        int Remove<T>(long userID, long entityID);

        /// <summary>
        /// Clears type T for all users, not only one.
        /// </summary>
        void Clear<T>();
    }
    
    /// <summary>
    /// Represents the (user/entity) query and dataset binding features of the cache storage
    /// </summary>
    public interface IDatabaseAdapter
    {
        string InsertCommandText { get; }

        string SelectCommandText { get; }

        string SelectAllCommandText { get; }

        string SelectExactCommandText { get; }

        string SelectAllIdsCommandText { get; }

        string UpdateCommandText { get; }

        string DeleteCommandText { get; }

        string DeleteAllCommandText { get; }

        /// <summary>
        /// Builds SQL text for an operation from the given parameters.
        /// </summary>
        string GetCommandText(Operation operation, params object[] parameters);
    }
}
