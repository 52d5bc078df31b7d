using System;
using System.Data;

using SelraNia.Common.API;
using SelraNia.Common.Cache;
using SelraNia.Common.DataSets;
using SelraNia.Client.Web;
using SelraNia.Common.Logging;
using SelraNia.Common.ClientDataSets;
using SelraNia.Client.Common.Interfaces.ClientProxy;
using SelraNia.Client.API;

namespace SelraNia.Client.Process.Logic
{
	public class UserSettingsReader : EntityReader
	{
		[Obsolete("Deprecated.", true)]
		private void fixDelegateNames(CSettingsDataSet userSettings) 
		{
            int current = 0;
            int inner = 0;

            foreach (CSettingsDataSet.DelegateOfRow delegateRow in userSettings.DelegateOf)
            {
                bool isMultiple = false;
                inner = 0;
                foreach (CSettingsDataSet.DelegateOfRow delegateRowInner in userSettings.DelegateOf)
                {
                    if ((delegateRow.Name == delegateRowInner.Name) && (delegateRow.PrincipalID != delegateRowInner.PrincipalID))
                    {
                        isMultiple = true;
                        string principalEmail = delegateRow.PrincipalID.ToString();
                        try
                        {
                            principalEmail = ABClientAPI.IpcProxy.DelegateAgentAPI.GetUserEmail(delegateRowInner.PrincipalID);
                        }
                        catch { }
                        delegateRowInner.Name = delegateRowInner.Name + "(" + principalEmail + ")";
                    }

                    ++inner;
                }
                if (isMultiple)
                {
                    string principalEmail = delegateRow.PrincipalID.ToString();
                    try
                    {
                        principalEmail = ABClientAPI.IpcProxy.DelegateAgentAPI.GetUserEmail(delegateRow.PrincipalID);
                    }
                    catch { }
                    delegateRow.Name = delegateRow.Name + "(" + principalEmail + ")";
                }

                ++current;
            }
		}

        private void FixDelegateNames(DataTable table, DataColumn nameColumn, DataColumn emailColumn)
        {
            foreach (DataRow row in table.Rows)
            {
                string name = row[nameColumn] as string;
                DataRow[] otherRows = table.Select(string.Format("{0} = '{1}'",
                                                                 nameColumn.ColumnName, name.Replace("'", "''")));
                if (otherRows.Length != 1)
                {
                    for (int i = 0; i < otherRows.Length; i++)
                    {
                        string email = otherRows[i][emailColumn] as string;
                        otherRows[i][nameColumn] = string.Format("{0} ({1})", name, email);
                    }
                    table.AcceptChanges();
                }
            }
        }

        private void TryFixDelegateNames(DataTable table, DataColumn nameColumn, DataColumn emailColumn)
        {
            try
            {
                FixDelegateNames(table, nameColumn, emailColumn);
            }
            catch (Exception e)
            {
                table.RejectChanges();
                Log.ClientLog.Warn(string.Format("Failed to fix delegate names in '{0}'.", table.TableName), e);
            }
        }

		protected override void InternalGetEntities(long accountID, long[] ids, DataSet ds)
		{
			try
			{
                CSettingsDataSet cSettings = UserAPI.Instance.GetAccountSettings(accountID);
				if (cSettings != null)
				{
                    TryFixDelegateNames(cSettings.MyDelegates, cSettings.MyDelegates.NameColumn,
                                                               cSettings.MyDelegates.EmailColumn);
                    TryFixDelegateNames(cSettings.DelegateOf, cSettings.DelegateOf.NameColumn,
                                                              cSettings.DelegateOf.EmailColumn);
					ds.Merge(cSettings);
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
