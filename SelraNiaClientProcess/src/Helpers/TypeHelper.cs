using System;
using System.Collections.Generic;
using System.Data;
using SelraNia.Common.DataSets;
using SelraNia.Client.Common.Interfaces.IpcProcess.Types;
using SelraNia.Client.Common.Interfaces;
using SelraNia.Client.Common.IPC;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.Cache;
using SelraNia.Common.Logging;
using SelraNia.Client.Process.Helpers;

namespace SelraNia.Client.Process.Helpers
{
    public sealed class TypeHelper
    {
        private const int CHUNK_LENGTH = 10;
        private static long[] ValidEntityIDsToArray(long userID, EntityIDDataSet entityDS, bool uncacheExpired)
        {
            if (entityDS == null || entityDS.IDS == null || entityDS.IDS.Count == 0)
            {
                return new long[0];
            }

            List<long> ids = new List<long>(entityDS.IDS.Count);
            foreach (EntityIDDataSet.IDSRow row in entityDS.IDS)
            {
                if (row.TStamp < 0)
                {
                    if (uncacheExpired)
                    {
                        try
                        {
                            CacheHelper<CTemplateDataset>.UnCacheEntity(userID, row.EntityID);
                        }
                        catch 
                        {
                        }
                    }
                    continue;
                }
                ids.Add(row.EntityID);
            }

            return ids.ToArray();
        }

        private static EntityIDDataSet GenerateTypesData(long userID)
        {
            EntityIDDataSet entityDS = new EntityIDDataSet();
            long[] typeIDs = CacheHelper<CTemplateDataset>.GetEntitiesIds(userID);
            if (typeIDs != null && typeIDs.Length != 0)
            {
                foreach (long typeID in typeIDs)
                {
                    try
                    {
                        using (CTemplateDataset cacheObj = CacheHelper<CTemplateDataset>.GetEntity(userID, typeID, false))
                        {
                            entityDS.IDS.AddIDSRow(cacheObj.Template[0].TemplateID, cacheObj.Template[0].TStamp);
                        }
                    }
                    catch (Exception ex)
                    {
                        Log.ClientLog.Error("GenerateTypesData failed getting template " + typeID + " for user " + userID, ex);
                        using (CTemplateDataset cacheObj = CacheHelper<CTemplateDataset>.GetEntity(userID, typeID, true))
                        {
                            entityDS.IDS.AddIDSRow(cacheObj.Template[0].TemplateID, cacheObj.Template[0].TStamp);
                        }
                    }
                }
            }
            return entityDS;
        }

        private static void RefreshUserTypes(long userID, bool fullRefresh)
        {
            EntityIDDataSet entityDS = GenerateTypesData(userID);
            if (!TypesDataValid(entityDS)) return;

            long[] entityIDs = null;
            if (fullRefresh)
            {
                List<long> tmpData = new List<long>();
                foreach (DataRow row in entityDS.IDS.Rows)
                {
                    tmpData.Add((long)row["EntityID"]);
                }
                entityIDs = tmpData.ToArray();
            }
            else
            {
                EntityIDDataSet versionsDS
                    = RemoteObjectsList.Instance.GetRemoteObject<ITypesHandler>().GetNewestVersionsTemplates(userID, entityDS);
                if(!TypesDataValid(versionsDS)) return;

                entityIDs = ValidEntityIDsToArray(userID, versionsDS, false);
                if (entityIDs == null || entityIDs.Length == 0) return;
            }

            Log.ClientLog.Info("Synching types for user " + userID);
            for (int i = 0; i < entityIDs.GetLength(0); i++)
            {
                Log.ClientLog.Info("Synching type" + entityIDs[i] + " for user " + userID);
                try
                {
                    CacheHelper<CTemplateDataset>.GetEntity(userID, entityIDs[i], true);
                }
                catch (Exception ex)
                {
                    Log.ClientLog.Error("Error in sync type", ex);
                }
            }
        }

        private static bool TypesDataValid(EntityIDDataSet entityDS)
        {
            if (entityDS == null || entityDS.IDS == null || entityDS.IDS.Count == 0)
            {
                return false;
            }
            return true;
        }

        public static void RefreshTypes(long accountID ,bool fullRefresh)
        {

            long userAccountID = SelraNiaIpcProcess.UserAccountID;
            if (userAccountID > 0)
            {
                RefreshUserTypes(userAccountID, fullRefresh);
                foreach (long principalID in RemoteObjectsList.Instance.GetRemoteObject<IDelegateAgent>().DelegateOfList.Keys)
                {
                    RefreshUserTypes(principalID, fullRefresh);
                }
            }
        }

        public static void RefreshFavoritesHandler(object[] args)
        {
            try
            {
                RefreshTypes((long)args[0],(bool)args[1]);
            }
            catch (Exception ex)
            {
                Log.ClientLog.Error("Error occured on 'RefreshFavoritesTypes'", ex);
            }
        }
    }
}
