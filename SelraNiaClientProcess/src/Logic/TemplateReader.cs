using System;
using System.Data;

using SelraNia.Common.API;
using SelraNia.Common.Cache;
using SelraNia.Common.Logging;
using SelraNia.Common.ClientDataSets;
using SelraNia.Client.Web;
using SelraNia.Common.DataSets;
using SelraNia.Client.Process.Services;
using SelraNia.Client.Common;
using SelraNia.Client.Process.Helpers;

namespace SelraNia.Client.Process.Logic
{
	public class TemplateReader : EntityReader
	{
		protected override void InternalGetEntities(long accountID, long[] ids, DataSet ds)
		{
			try
			{
				for (int i = 0; i < ids.Length; i++)
				{
                    if(ConnectionHelper.ClientConnectionModeStatus == ClientConnectionMode.Online)
					{
                        CTemplateDataset[] cTemplates = TemplateAPI.Instance.GetClientTemplate(accountID, ids[i]); 
						if (cTemplates == null || cTemplates.Length == 0)
						{
							Log.ClientLog.Debug(string.Format("Error occured whil trying to get client Template, reason: 'empty data returend from server'. userID={0}, typeID={1}", accountID, ids[i].ToString()));
							continue;
						}
						
						ds.Merge(cTemplates[0]);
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
