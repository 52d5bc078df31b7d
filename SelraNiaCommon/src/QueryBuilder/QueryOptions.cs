/*
 * Holds the entries a query can be built from. These are root search entries, which may be
 * folders, a separate set of property entries, a string-to-string concatenation table and a
 * CurrentUser number. Entries are keyed by their ID and duplicates are skipped. Find looks only in
 * the root entries and their folders.
 */
using System.Collections.Generic;

namespace SelraNia.Common.QueryBuilder
{
    [System.Serializable]
    public class QueryOptions
    {
        #region Constructors and Destructors
        public QueryOptions()
        {
            Concatanations = new Dictionary<string, string>();
            RootSearchEntries = new Dictionary<string, QueryEntry>();
            QueryProperties = new Dictionary<string, QueryEntry>();
        }
        #endregion

        #region Public Members

        /// <summary>
        /// An entry whose ID is already a key is ignored, so the first one added wins.
        /// </summary>
        public void Add(QueryEntry queryEntry)
        {
            if (!RootSearchEntries.ContainsKey(queryEntry.ID))
            {
                RootSearchEntries.Add(queryEntry.ID, queryEntry);
            }
        }

        public void AddProperty(QueryEntry queryEntry)
        {
            if (!QueryProperties.ContainsKey(queryEntry.ID))
            {
                QueryProperties.Add(queryEntry.ID, queryEntry);
            }
        }

        /// <summary>
        /// Adds each entry through Add, so duplicates inside the sequence are skipped the same way.
        /// </summary>
        public void AddRange(IEnumerable<QueryEntry> queryEntries)
        {
            foreach (var entry in queryEntries)
            {
                Add(entry);
            }
        }

        /// <summary>
        /// QueryProperties are not searched. Within folders, the first match in enumeration order
        /// is returned, or null if there is none.
        /// </summary>
        public QueryEntry Find(string searchEntryID)
        {
            if (RootSearchEntries.ContainsKey(searchEntryID))
            {
                return RootSearchEntries[searchEntryID];
            }

            foreach (var pair in RootSearchEntries)
            {
                if (pair.Value.QueryEntryType == QueryEntryType.Folder)
                {
                    QueryEntry foundQueryEntry = (pair.Value as QueryFolder).Find(searchEntryID);
                    if (foundQueryEntry != null)
                    {
                        return foundQueryEntry;
                    }
                }
            }
            return null;
        }
        #endregion

        #region Properties

        public long CurrentUser { get; set; }

        public Dictionary<string, string> Concatanations { get; private set; }

        public Dictionary<string, QueryEntry> RootSearchEntries { get; private set; }

        public Dictionary<string, QueryEntry> QueryProperties { get; private set; }
        #endregion

        /// <summary>
        /// Copies the three dictionaries into new ones but shares the QueryEntry objects. Changing
        /// an entry through the clone therefore changes it in the original too, while adding or
        /// removing keys does not.
        /// </summary>
        public QueryOptions Clone()
        {
            QueryOptions queryOptions = new QueryOptions();
            queryOptions.CurrentUser = CurrentUser;

            foreach (var concatanation in Concatanations)
            {
                queryOptions.Concatanations.Add(concatanation.Key, concatanation.Value);
            }

            foreach (var rootSearchEntry in RootSearchEntries)
            {
                queryOptions.RootSearchEntries.Add(rootSearchEntry.Key, rootSearchEntry.Value);
            }

            foreach (var property in QueryProperties)
            {
                queryOptions.QueryProperties.Add(property.Key, property.Value);
            }
            
            return queryOptions;
        }
    }
}
