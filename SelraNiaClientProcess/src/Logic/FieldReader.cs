using SelraNia.Common.ClientDataSets;
using System.Data;
using SelraNia.Common.DataSets;
using SelraNia.Common.Cache;
using System;
using SelraNia.Client.Web;
using SelraNia.Common.Logging;

namespace SelraNia.Client.Process.Logic
{
	public class FieldReader : EntityReader
	{
		protected override void InternalGetEntities(long accountID, long[] ids, DataSet ds)
		{
			try
			{
				FieldDataSet cFields = FieldAPI.Instance.GetFieldsByIDs(accountID, ids);

				if (cFields != null)
				{
					ds.Merge(cFields);
					ds.AcceptChanges();
				}
			}
			catch (Exception ex)
			{
				string error = FormatError(accountID, Action.Read, Service.Client, ds.DataSetName, ids);
				Log.ClientLog.Error(error, ex);
				throw;
			}
		}
	}
}
