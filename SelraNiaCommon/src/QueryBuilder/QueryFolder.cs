/*
 * Groups query entries under one folder entry, keyed by each entry's ID, and exposes them to the
 * menu builder as plain menu entries. Folders can nest, and Find walks them recursively.
 */
using System.Collections.Generic;
using SelraNia.Common.MenuBuilder;

namespace SelraNia.Common.QueryBuilder
{
    [System.Serializable]
    public class QueryFolder : QueryEntry, IMenuFolder
    {
        #region Constructors and Destructors

        public QueryFolder(string label)
            : this(label, label)
        {
        }

        public QueryFolder(string id, string label)
            : base(id, label, QueryEntryType.Folder)
        {
            QuerySubEntries = new Dictionary<string, QueryEntry>();
        }
        #endregion

        #region Public Members

        /// <summary>
        /// Uses the entry's ID at the moment it is added. An entry whose ID is already present is
        /// silently skipped.
        /// </summary>
        public void Add(QueryEntry queryEntry)
        {
            if (!QuerySubEntries.ContainsKey(queryEntry.ID))
            {
                QuerySubEntries.Add(queryEntry.ID, queryEntry);
            }
        }

        /// <summary>
        /// Checks this folder's own keys first, then searches subfolders depth-first in dictionary
        /// enumeration order. Returns the first match, or null if there is none.
        /// </summary>
        public QueryEntry Find(string queryEntryID)
        {
            if (QuerySubEntries.ContainsKey(queryEntryID))
            {
                return QuerySubEntries[queryEntryID];
            }

            foreach (var pair in QuerySubEntries)
            {
                if (pair.Value.QueryEntryType == QueryEntryType.Folder)
                {
                    // Entries that report the Folder type are expected to be QueryFolder
                    // instances.
                    QueryEntry foundQueryEntry = (pair.Value as QueryFolder).Find(queryEntryID);
                    if (foundQueryEntry != null)
                    {
                        return foundQueryEntry;
                    }
                }
            }
            return null;
        }

        public Dictionary<string, IMenuEntry> SubEntries
        {
            get
            {
                // Builds a new dictionary on each read, so adding to the result leaves the folder
                // unchanged; use Add instead.
                Dictionary<string, IMenuEntry> retVal = new Dictionary<string, IMenuEntry>();
                foreach (var pair in QuerySubEntries)
                {
                    retVal.Add(pair.Key, pair.Value);
                }

                return retVal;
            }
        }
        #endregion
        public Dictionary<string, QueryEntry> QuerySubEntries { get; protected set; }
        public string Editor { get; set; }
    }
}
