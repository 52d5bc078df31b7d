using System;
using System.Data;

using SelraNia.Common.API;
using SelraNia.Common.Cache;
using SelraNia.Common.DataSets;

namespace SelraNia.Client.Process.Logic
{
	public abstract class EntityReader : IEntityReader
	{
		#region Constants
		
		private const string separator = ", ";

		#endregion

		#region Nested Types
		
		protected enum Action
		{
			Read,
			Write
		}

		protected enum Service
		{
			Client,
			Server
		}

		#endregion

		#region Methods
		protected abstract void InternalGetEntities(long accountID, long[] ids, DataSet ds);
		
		public void GetEntities(long accountID, long[] ids, DataSet ds)
		{
			InternalGetEntities(accountID, ids, ds);
		}

		public EntityIDDataSet ValidateTimeStamps(long[] ids, DataSet ds)
		{
			throw new Exception("The method or operation is not implemented.");
		}

		#endregion
		
		#region Error Methods

		protected string FormatError(long accountID, Action operation, Service service, string data, long id)
		{
			string entity = NumberToString(id);
			
			return FormatError(accountID, operation, service, data, entity);
		}
		
		protected string FormatError(long accountID, Action operation, Service service, string data, long[] ids)
		{
			string entities = ArrayToString(ids);
			
			return FormatError(accountID, operation, service, data, entities);
		}

		private string FormatError(long accountID, Action operation, Service service, string data, string entities)
		{
			return string.Format("Account #{0} received '{1}' error on '{2}' for '{3}' entities '{4}'.",
				accountID, operation, service, data, entities);
		}
		
		private string ArrayToString(long[] numbers)
		{
			string[] strings = Array.ConvertAll<long,string>(numbers, new Converter<long,string>(NumberToString));
			return string.Join(separator, strings);
		}
		
		private string NumberToString(long number)
		{
			return number.ToString();
		}
		#endregion
	}
}
