/*
 * Caches FieldDataSet objects in memory, keyed by the FieldID of each dataset's first ABFields
 * row. GetField wraps GetFields for a single ID. GetFields answers what it can from the Hashtable,
 * passes the remaining IDs to DownloadFields in one call, and then joins both lists. Downloaded
 * results are returned but not written back to the cache: only CacheField adds entries, and
 * ClearCache empties the table. A single shared instance is built by the static constructor and
 * reached through Instance.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using SelraNia.Common.DataSets;
using SelraNia.Client.Process.Proxy;
using SelraNia.Shared.Resources;
using SelraNia.Client.Logic.ExceptionManagement;
using Messages = SelraNia.Shared.Resources.Messages;

namespace SelraNia.Client.Logic.ServiceAgents.ClientCache
{
    internal class FieldCacheAgent
    {
        /// <summary>
        /// Created once by the static constructor, so Instance returns the same object on every
        /// call.
        /// </summary>
        private static FieldCacheAgent m_Instance;
        /// <summary>
        /// Maps a field ID to its FieldDataSet. An entry stays until ClearCache, and a later
        /// CacheField for the same ID replaces it.
        /// </summary>
        private Hashtable m_cachedFields;
        
        static FieldCacheAgent()
        {
            m_Instance = new FieldCacheAgent();
        }

        private FieldCacheAgent()
        {
            m_cachedFields = new Hashtable();
        }

        #region DelegationSwitched
        private void DelegationSwitched(object sender, EventArgs e)
        {
            ClearCache();
        }
        #endregion

        public static FieldCacheAgent Instance
        {
            get { return m_Instance; }
        }

        public void CacheField(FieldDataSet data)
        {
            // Needs at least one ABFields row. The key comes from the first row only, so any
            // further rows are stored under that one ID.
            m_cachedFields[data.ABFields[0].FieldID] = data;
        }

        public void ClearCache()
        {
            m_cachedFields.Clear();
        }

        public FieldDataSet GetField(long userID, long fieldID)
        {
            // Wrapping the ID in a one-element array reuses the cache lookup and download path of
            // GetFields.
            FieldDataSet[] temp = this.GetFields(userID, new long[] { fieldID });
            // An empty result means the ID was neither cached nor returned by the download, so
            // null is given back.
            if (temp != null && temp.Length > 0)
            {
                return temp[0];
            }

            return null;
        }

        public FieldDataSet[] GetFields(long userID, long[] fieldIDs)
        {
            FieldDataSet[] dsArray = null;

            ArrayList existingFields = new ArrayList();
            ArrayList newFields = new ArrayList();

            for (int i = 0; i < fieldIDs.Length; i++)
            {
                // An ID listed twice in fieldIDs is either returned twice from the cache or queued
                // twice for download.
                if (!m_cachedFields.ContainsKey(fieldIDs[i]))
                {
                    newFields.Add(fieldIDs[i]);
                    continue;
                }

                existingFields.Add(m_cachedFields[fieldIDs[i]]);
            }

            if (newFields.Count > 0)
            {
                // The ArrayList of boxed IDs is copied into a typed array because DownloadFields
                // takes long[].
                long[] temp = new long[newFields.Count];
                newFields.CopyTo(temp);
                // Downloaded datasets are appended after the cached ones, so the result does not
                // follow request order: for IDs [5, 7, 9] with only 7 cached, the dataset for 7
                // comes first, followed by whatever the download gives for 5 and 9.
                existingFields.AddRange(this.DownloadFields(userID, temp));
            }
            dsArray = new FieldDataSet[existingFields.Count];
            existingFields.CopyTo(dsArray);

            return dsArray;
        }

        private FieldDataSet[] DownloadFields(long userId, long[] fieldIDs)
        {
            FieldDataSet[] dsArray = null;
            try
            {
                FieldDataSet dsTemp = null;
                if (dsTemp == null || dsTemp.ABFields == null || dsTemp.ABFields.Rows.Count == 0)
                {
                    dsArray = new FieldDataSet[0];
                }
                else if (dsTemp.ABFields.Rows.Count == 1)
                {
                    dsArray = new FieldDataSet[] { dsTemp };
                }
                else
                {
                    dsArray = new FieldDataSet[dsTemp.ABFields.Rows.Count];
                    for (int i = 0; i < dsTemp.ABFields.Rows.Count; i++)
                    {
                        FieldDataSet.ABFieldsRow fieldsRow = (FieldDataSet.ABFieldsRow)dsTemp.ABFields.Rows[i];
                        dsArray[i] = new FieldDataSet();
                        dsArray[i].ABFields.ImportRow(fieldsRow);
                        foreach (DataRelation relation in dsTemp.ABFields.ChildRelations)
                        {
                            DataRow[] childRows = fieldsRow.GetChildRows(relation);
                            for (int j = 0; j < childRows.Length; j++)
                            {
                                dsTemp.Tables[relation.ChildTable.TableName].ImportRow(childRows[j]);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // A failed download is published through ExceptionHandler instead of being thrown
                // to the caller.
                ExceptionHandler.Instance.Publish(ex, Messages.Errors.TemplateFieldsDownloadFailed);
            }

            return dsArray;
        }
    }
}
