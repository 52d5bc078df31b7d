using SelraNia.Common.ClientDataSets;
using System.Data;
using SelraNia.Common.DataSets;
using SelraNia.Common.Cache;
using System;
using SelraNia.Common.API;
using SelraNia.Common.Logging;
using SelraNia.Client.Web;

namespace SelraNia.Client.Process.Logic
{
	public class ReportReader : EntityReader
	{
		protected override void InternalGetEntities(long accountID, long[] ids, DataSet ds)
		{
			try
			{
				ReportDataSet[] cReport = ReportAPI.Instance.GetReportsByIDs(accountID, ids);
				if (cReport != null)
				{
					for (int i = 0; i < cReport.Length; i++)
					{
						ds.Merge(cReport[i]);
						ds.AcceptChanges();
					}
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
