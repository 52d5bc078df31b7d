using System.Collections.Generic;
using SelraNia.Common.DataSets;
using SelraNia.Common.Cache;

namespace SelraNia.Common.Entities
{
    /// <summary>
    /// Provides access to cached Template objects
    /// </summary>
    public class TemplateCache
    {
        /// <summary>
        /// The cached Template objects in RAM
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        public static SelraNia.Common.Cache.CacheWrapper<TemplateCache> Wrapper = new SelraNia.Common.Cache.CacheWrapper<TemplateCache>();

        #region Get Methods
        /// <summary>
        /// Gets a specific Template
        /// </summary>
        /// <param name="templateID">The id of the Template</param>
        /// <returns>The Template or <code>null</code> if the requested Template could not be found</returns>
        public static Template GetTemplate(long templateID)
        {
            // Account 0 is passed through, so this lookup uses the cache that GetAccountCache
            // returns for 0.
            return GetTemplate(0, templateID);
        }
        /// <summary>
        /// Gets a specific Template
        /// </summary>
        /// <param name="accountID">The id of the Account</param>
        /// <param name="templateID">The id of the Template</param>
        /// <returns>The Template or <code>null</code> if the requested Template could not be found</returns>
        public static Template GetTemplate(long accountID, long templateID)
        {
            // Reads from the cache without a refresh; only the forceReread overloads go back to
            // the data store.
            return GetTemplate(accountID, templateID, false);
        }
        /// <summary>
        /// Gets a specific Template
        /// </summary>
        /// <param name="templateID">The id of the Template</param>
        /// <param name="forceReread">Specifies whether the cache should refresh the Template from the data store</param>
        /// <returns>The Template or <code>null</code> if the requested Template could not be found</returns>
        public static Template GetTemplate(long templateID, bool forceReread)
        {
            // The caller's forceReread is kept, and the account falls back to 0.
            return GetTemplate(0, templateID, forceReread);
        }
        /// <summary>
        /// Gets a specific Template
        /// </summary>
        /// <param name="accountID">The id of the Account</param>
        /// <param name="templateID">The id of the Template</param>
        /// <param name="forceReread">Specifies whether the cache should refresh the Template from the data store</param>
        /// <returns>The Template or <code>null</code> if the requested Template could not be found</returns>
        public static Template GetTemplate(long accountID, long templateID, bool forceReread)
        {
            // The id is wrapped in a one-element array so single lookups share the batch logic.
            List<Template> ret = GetTemplates(accountID, new long[] { templateID }, forceReread);
            // A template that is not found gives an empty list, which becomes null here.
            if (ret.Count > 0)
            {
                // Only the first element is used; any extra entries are not looked at.
                return ret[0];
            }
            return null;
        }
        /// <summary>
        /// Gets specific Templates
        /// </summary>
        /// <param name="templateIDs">The ids of the Templates</param>
        /// <returns>A <CODE>List&lt;Template&gt;</CODE> of the Templates or a empty <CODE>List&lt;Template&gt;</CODE> if no Template could be found</returns>
        public static List<Template> GetTemplates(long[] templateIDs)
        {
            // Uses account 0, like every overload in this class that has no account parameter.
            return GetTemplates(0, templateIDs);
        }
        /// <summary>
        /// Gets specific Templates
        /// </summary>
        /// <param name="accountID">The id of the Account</param>
        /// <param name="templateIDs">The ids of the Templates</param>
        /// <returns>A <CODE>List&lt;Template&gt;</CODE> of the Templates or a empty <CODE>List&lt;Template&gt;</CODE> if no Template could be found</returns>
        public static List<Template> GetTemplates(long accountID, long[] templateIDs)
        {
            return GetTemplates(accountID, templateIDs, false);
        }
        /// <summary>
        /// Gets specific Templates
        /// </summary>
        /// <param name="templateIDs">The ids of the Templates</param>
        /// <param name="forceReread">Specifies whether the cache should refresh the Template from the data store</param>
        /// <returns>A <CODE>List&lt;Template&gt;</CODE> of the Templates or a empty <CODE>List&lt;Template&gt;</CODE> if no Template could be found</returns>
        public static List<Template> GetTemplates(long[] templateIDs, bool forceReread)
        {
            return GetTemplates(0, templateIDs, forceReread);
        }
        /// <summary>
        /// Gets specific Templates
        /// </summary>
        /// <param name="accountID">The id of the Account</param>
        /// <param name="templateIDs">The ids of the Templates</param>
        /// <param name="forceReread">Specifies whether the cache should refresh the Template from the data store</param>
        /// <returns>A <CODE>List&lt;Template&gt;</CODE> of the Templates or a empty <CODE>List&lt;Template&gt;</CODE> if no Template could be found</returns>
        public static List<Template> GetTemplates(long accountID, long[] templateIDs, bool forceReread)
        {
            // Templates are cached per account, so the same id can resolve differently from one
            // account to another.
            IEntityCache cache = Wrapper.GetAccountCache(accountID);
            // forceReread goes through unchanged, and the account cache decides whether to reread
            // from the data store.
            List<Entity> entities = cache.GetEntities(templateIDs, forceReread);

            // Each entity is cast directly to Template, so an entity of another type throws
            // InvalidCastException and no partial list is returned.
            return entities.ConvertAll<Template>(
                delegate(Entity x)
                {
                    return (Template)x;
                }
            );
        }
        /// <summary>
        /// Gets specific Templates
        /// </summary>
        /// <param name="templateIDs">The ids of the Templates</param>
        /// <returns>A <CODE>List&lt;Template&gt;</CODE> of the Templates or a empty <CODE>List&lt;Template&gt;</CODE> if no Template could be found</returns>
        public static List<Template> GetTemplates(EntityIDDataSet templateIDs)
        {
            // Uses account 0, the same default as the long[] overloads.
            return GetTemplates(0, templateIDs);
        }
        /// <summary>
        /// Gets specific Templates
        /// </summary>
        /// <param name="accountID">The id of the Account</param>
        /// <param name="templateIDs">The ids of the Templates</param>
        /// <returns>A <CODE>List&lt;Template&gt;</CODE> of the Templates or a empty <CODE>List&lt;Template&gt;</CODE> if no Template could be found</returns>
        public static List<Template> GetTemplates(long accountID, EntityIDDataSet templateIDs)
        {
            return GetTemplates(accountID, templateIDs, false);
        }
        /// <summary>
        /// Gets specific Templates
        /// </summary>
        /// <param name="templateIDs">The ids of the Templates</param>
        /// <param name="forceReread">Specifies whether the cache should refresh the Template from the data store</param>
        /// <returns>A <CODE>List&lt;Template&gt;</CODE> of the Templates or a empty <CODE>List&lt;Template&gt;</CODE> if no Template could be found</returns>
        public static List<Template> GetTemplates(EntityIDDataSet templateIDs, bool forceReread)
        {
            return GetTemplates(0, templateIDs, forceReread);
        }
        /// <summary>
        /// Gets specific Templates
        /// </summary>
        /// <param name="accountID">The id of the Account</param>
        /// <param name="templateIDs">The ids of the Templates</param>
        /// <param name="forceReread">Specifies whether the cache should refresh the Template from the data store</param>
        /// <returns>A <CODE>List&lt;Template&gt;</CODE> of the Templates or a empty <CODE>List&lt;Template&gt;</CODE> if no Template could be found</returns>
        public static List<Template> GetTemplates(long accountID, EntityIDDataSet templateIDs, bool forceReread)
        {
            // The account cache is fetched on every call rather than kept.
            IEntityCache cache = Wrapper.GetAccountCache(accountID);
            List<Entity> entities = cache.GetEntities(templateIDs, forceReread);

            // The same unchecked cast applies: any entity that is not a Template aborts the call.
            return entities.ConvertAll<Template>(
                delegate(Entity x)
                {
                    return (Template)x;
                }
            );
        }
        #endregion
    }
}
