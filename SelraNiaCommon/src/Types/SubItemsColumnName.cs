/*
 * Names of the columns in sub-item rows, kept as constants so readers and writers use one
 * spelling; each value equals its field name.
 */
namespace SelraNia.Common.Types
{
    public class SubItemsColumnName
    {
        /// ID as column name
        public const string ID = "ID";

        /// DocID as column name
        public const string DocID = "DocID";

        /// ParentID as column name
        public const string ParentID = "ParentID";

        /// SpecialStatus as column name
        public const string SpecialStatus = "SpecialStatus";

        /// Status as column name
        public const string Status = "Status";

        /// Ordinal as column name
        public const string Ordinal = "Ordinal";

    }
}
