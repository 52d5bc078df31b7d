/*
 * Per-user cache of DataSet objects. They are stored, read by entity ID singly or in batches, and
 * removed by ID.
 */
using System.Data;
using SelraNia.Client.Common.IPC.Attributes;

namespace SelraNia.Client.Common.Interfaces.IpcProcess.Cache
{
	[WellKnownClientType("cachehandler.rem")]
	public interface ICacheHandler
	{
		/// <summary>
		/// T must derive from DataSet and have a public parameterless constructor.
		/// </summary>
		void CacheObject<T>(long userID, T data) where T : DataSet, new();
		T GetObject<T>(long userID, long entityID, bool forceRead) where T : DataSet, new();
		T[] GetObjects<T>(long userID, long[] entityIDs, bool forceRead) where T : DataSet, new();
		void UnCacheObject<T>(long userID, long entityID) where T : DataSet, new();
	}
}
