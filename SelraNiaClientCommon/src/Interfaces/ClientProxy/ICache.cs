/*
 * A generic DataSet cache keyed by user ID and entity ID. T must be a DataSet with a public
 * parameterless constructor. Lookups come in single and array forms, plus separate
 * GetObjectForcefully variants.
 */
using System.Data;

namespace SelraNia.Client.Common.Interfaces.ClientProxy
{
    public interface ICache
    {
        void AddObject<T>(long userID, T data) where T : DataSet, new();
        T GetObject<T>(long userID, long entityID) where T : DataSet, new();
        T[] GetObjects<T>(long userID, long[] entityIDs) where T : DataSet, new();
        void RemoveObject<T>(long userID, long entityID) where T : DataSet, new();
        T GetObjectForcefully<T>(long userID, long entityID) where T : DataSet, new();
        T[] GetObjectForcefully<T>(long userID, long[] entityIDs) where T : DataSet, new();
    }
}
