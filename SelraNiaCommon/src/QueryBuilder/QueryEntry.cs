/*
 * Base for entries in the query builder menu, either fields or folders, holding the ID, label,
 * grouping and sort order. The menu builder's EntryType is derived on each read by translating
 * QueryEntryType through a small per-instance converter.
 */
using System.Collections.Generic;

using SelraNia.Common.MenuBuilder;

namespace SelraNia.Common.QueryBuilder
{
    [System.Serializable]
    public abstract class QueryEntry : IMenuEntry
    {
        #region Fields and Properties

        /// <summary>
        /// Each entry carries its own converter. The nested class is marked Serializable because
        /// this field is serialized along with the entry.
        /// </summary>
        private EntryTypeConverter _entryTypeConverter = new EntryTypeConverter();

        /// <summary>
        /// Virtual so QueryField can present a different ID from the one stored here.
        /// </summary>
        public virtual string ID { get; protected set; }

        public string Label { get; protected set; }

        public MenuEntryType EntryType
        {
            get { return _entryTypeConverter.Convert(QueryEntryType); }
        }

        public EntryGroup EntryGroup { get; set; }

        public int SortIndex { get; set; }

        public QueryEntryType QueryEntryType { get; protected set; }

        #endregion

        #region Constructors and Destructors

        protected QueryEntry(string id, string label, QueryEntryType queryEntryType)
        {
            this.ID = id;
            this.Label = label;
            this.QueryEntryType = queryEntryType;
        }

        #endregion

        #region Private classes

        [System.Serializable]
        private class EntryTypeConverter
        {
            private readonly Dictionary<QueryEntryType, MenuEntryType> _mappings;

            public EntryTypeConverter()
            {
                _mappings = new Dictionary<QueryEntryType, MenuEntryType>();
                AddAllMappings();
            }

            /// <summary>
            /// Only Field and Folder are mapped. Any other QueryEntryType makes the dictionary
            /// indexer throw KeyNotFoundException.
            /// </summary>
            public MenuEntryType Convert(QueryEntryType queryEntryType)
            {
                return _mappings[queryEntryType];
            }

            private void AddAllMappings()
            {
                AddMapping(QueryEntryType.Field, MenuEntryType.Item);
                AddMapping(QueryEntryType.Folder, MenuEntryType.Folder);
            }

            private void AddMapping(QueryEntryType queryEntryType, MenuEntryType menuEntryType)
            {
                _mappings.Add(queryEntryType, menuEntryType);
            }
        }

        #endregion
    }
}
