using System.Data;
using SelraNia.Common.LocalDatabase;

namespace SelraNia.Client.Process.Logic
{
	/// <summary>
	/// Cache storage that keeps nothing, for caches that live in memory only (fields, searches):
	/// their entities are read from the server again after a restart.
	/// </summary>
	public class NullCacheStorage : ICacheStorage
	{
		public int Add<T>(long userID, long entityID, T data) where T : DataSet
		{
			return 0;
		}

		public T Get<T>(long userID, long entityID) where T : DataSet, new()
		{
			return null;
		}

		public T[] Get<T>(long userID) where T : DataSet, new()
		{
			return new T[0];
		}

		public long[] GetEntitiyIds<T>(long userID)
		{
			return new long[0];
		}

		public int Update<T>(long userID, long entityID, T data) where T : DataSet
		{
			return 0;
		}

		public int Remove<T>(long userID, long entityID)
		{
			return 0;
		}

		public void Clear<T>()
		{
		}
	}
}
