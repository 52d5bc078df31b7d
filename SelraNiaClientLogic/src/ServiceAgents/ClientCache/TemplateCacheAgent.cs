/*
 * Template cache built on BaseCacheAgent, with DoubleKey(userID, templateID) as the key. The
 * Obsolete attribute is set as an error, so any reference to this type fails to compile. The
 * overrides tell the base how to fetch a template through the TypesAPI proxy, when a cached
 * dataset counts as valid, and how to merge a newer copy into an existing instance. They also
 * cover a disk-backed alternate store: a FileSystemStorageManager in a TemplateCache folder under
 * the app data folder, which receives only templates flagged IsFavorite. IsItemUptodate compares a
 * stored copy's stamp with the newest stamp the server reports.
 */
using System;
using System.Data;
using System.IO;
using SelraNia.Client.Common.Utils;
using SelraNia.Client.Logic.Managers;
using SelraNia.Client.Process.Proxy;
using SelraNia.Client.Logic.ExceptionManagement;
using SelraNia.Shared.Resources;
using SelraNia.Common.DataSets;
using SelraNia.Common.ClientDataSets;
using SelraNia.Client.Logic.ServiceAgents.ClientCache.StorageManagers;
using SelraNia.Common.Logging;
using Messages = SelraNia.Shared.Resources.Messages;

namespace SelraNia.Client.Logic.ServiceAgents.ClientCache
{

    [Obsolete("Use new IPC cache management", true)]
    internal class TemplateCacheAgent : BaseCacheAgent<DoubleKey, CTemplateDataset>
    {
        private static TemplateCacheAgent m_Instance;
        private FileSystemStorageManager m_storageMgr;

        static TemplateCacheAgent()
        {
            // The single instance is built by the static constructor and returned by Instance.
            m_Instance = new TemplateCacheAgent();
        }

        private TemplateCacheAgent()
        {
            this.ValidMinutes = 120;
            m_storageMgr = new FileSystemStorageManager(Path.Combine(AddinHelper.GetSelraNiaAppDataFolder(), "TemplateCache"));
        }

        public static TemplateCacheAgent Instance
        {
            get { return m_Instance; }
        }

        /// <summary>
        /// Gets the template with the matching ID from cache if available, otherwise - from web service.
        /// </summary>
        /// <param name="userID"></param>
        /// <param name="templateID"></param>
        /// <returns></returns>
        public CTemplateDataset GetTemplate(long userID, long templateID)
        {
            // The base indexer resolves the key; DoubleKey pairs the user with the template.
            return this[new DoubleKey(userID, templateID)];
        }

        protected override CTemplateDataset DownloadObject(DoubleKey key)
        {
            CTemplateDataset[] dsArray = null;
            CTemplateDataset dsCached = null;

            // Template IDs of zero or below are not requested, so they produce null.
            if (key.SecondaryKey > 0)
            {
                try
                {
                    dsArray = ClientProxy.Instance.TypesAPI.GetClientTemplate(key.PrimaryKey, key.SecondaryKey);
                    // Only the first returned dataset is used, and AcceptChanges marks its rows
                    // unchanged before it reaches the cache.
                    if (dsArray.Length > 0)
                    {
                        dsCached = dsArray[0];
                        dsCached.AcceptChanges();
                    }
                }
                catch (Exception ex)
                {
                    // A failed download is published, and null is returned to the base.
                    ExceptionHandler.Instance.Publish(ex, Messages.Errors.TemplateDownloadFailed);
                }
            }

            return dsCached;

        }

        protected override bool ValidateObject(CTemplateDataset cachedObject)
        {
            //If the DataSet wasn't even created or has no data - return that it's not valid
            if (object.Equals(cachedObject, null))
            {
                return false;
            }

            // A dataset counts as valid only when it has at least one Template row.
            return (cachedObject.Template.Rows.Count > 0);
        }

        public void CacheTemplate(long userID, CTemplateDataset data)
        {
            // A null dataset is ignored rather than cached.
            if (data == null)
                return;

            this.CacheObject(new DoubleKey(userID, TemplateManager.GetID(data)), data);
        }

        public void IDChange(long userID, long oldID, long newID)
        {
            this.IDChange(new DoubleKey(userID, oldID), new DoubleKey(userID, newID));
        }

        protected override CTemplateDataset MergeObjects(CTemplateDataset oldValue, CTemplateDataset newValue)
        {
            // DataSet does not override Equals, so this compares references and the merge runs
            // only for two distinct instances. The old instance keeps its identity while its
            // contents are replaced by the new one's, so callers still holding it see the new
            // data. The new instance is then disposed.
            if (oldValue != null && newValue != null && !oldValue.Equals(newValue))
            {
                oldValue.Clear();
                oldValue.Merge(newValue);
                oldValue.AcceptChanges();
                newValue.Dispose();
                newValue = null;
            }

            return oldValue;
        }

        //alternate cache

        #region BaseCacheAgent Member

        protected override void clearAlternateStorage()
        {
            m_storageMgr.Clear();
        }

        protected override bool ExistsInAlternateStorage(DoubleKey key)
        {
            return m_storageMgr.ContainsKey(key);
        }

        protected override CTemplateDataset GetItemFromAlternateStorage(DoubleKey key)
        {
            return m_storageMgr[key];
        }

        protected override void RemoveFromAlternateStorage(DoubleKey key)
        {
            m_storageMgr.Remove(key);
        }

        protected override bool IsItemUptodate(DoubleKey key, CTemplateDataset value)
        {
            EntityIDDataSet ds = new EntityIDDataSet();
            // This template's single ID and stamp are sent so the server can report its newest
            // stamp.
            ds.IDS.AddIDSRow(value.Template[0].TemplateID, value.Template[0].TStamp);
            ds.AcceptChanges();

            EntityIDDataSet updatedTemplate = ClientProxy.Instance.TypesAPI.GetNewestVersionsTemplates(key.PrimaryKey, ds);
            // Example: a cached TemplateID 42 with stamp S is current only when the returned row
            // for EntityID 42 also carries S. No row, or a different stamp, gives false.
            DataRow[] found = updatedTemplate.IDS.Select("EntityID = " + value.Template[0].TemplateID.ToString());
            if (found.Length > 0)
            {
                if ((found[0] as EntityIDDataSet.IDSRow).TStamp == value.Template[0].TStamp)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }

        protected override void AlternateCacheObject(DoubleKey objID, CTemplateDataset data)
        {
            // The remove comes first because FileSystemStorageManager.Add throws when the key
            // already exists; together the two calls replace the file.
            if (m_storageMgr.ContainsKey(objID))
            {
                m_storageMgr.Remove(objID);
            }

            m_storageMgr.Add(objID, data);
        }

        protected override bool IsNeededToAlternateCache(DoubleKey objID, CTemplateDataset data)
        {
            // Only favorites are written to disk. This reads the first Template row, so the
            // dataset needs at least one.
            return data.Template[0].IsFavorite;
        }
        #endregion
    }
}
