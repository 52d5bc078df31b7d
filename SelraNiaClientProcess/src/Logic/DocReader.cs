using SelraNia.Common.ClientDataSets;
using System.Data;
using SelraNia.Common.DataSets;
using SelraNia.Common.Cache;
using System;
using SelraNia.Common.API;
using SelraNia.Common.Logging;
using SelraNia.Client.Process.Services;
using SelraNia.Client.Common.Commands;
using SelraNia.Client.Process.Helpers;
using SelraNia.Client.Common;

namespace SelraNia.Client.Process.Logic
{
	public class DocReader : EntityReader
	{
		protected override void InternalGetEntities(long accountID, long[] ids, DataSet ds)
		{
			try
			{
                if(ConnectionHelper.ClientConnectionModeStatus == ClientConnectionMode.Online)
				{
                    CDocDataSet[] cDocs = ConsumingService.GetClientDocs(accountID, ids);	
					if (cDocs != null)
					{
						for (int i = 0; i < cDocs.Length; i++)
						{
							ds.Merge(cDocs[i]);
							ds.AcceptChanges();
						}
					}
				}
				else
				{
                    throw CommandUnavailableException.Create(CommandUnavailableReason.ClientOffline);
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
