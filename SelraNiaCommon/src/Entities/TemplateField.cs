using SelraNia.Common.Types;
using System;
using System.Data;

namespace SelraNia.Common.Entities
{
    /// <summary>
    /// Represents a template field item in a template fields collection
    /// </summary>
    public class TemplateField
    {
        /// <summary>
        /// Data row of a template field in the template fields data table
        /// </summary>
        private DataRow row;

        /// <summary>
        /// A constructor for the template field object
        /// </summary>
        /// <param name="row">A data row of a template field in the template fields data table</param>
        public TemplateField(DataRow row)
        {
            this.row = row;
        }

        /// <summary>
        /// Field ID from template field data to view in a gateway
        /// </summary>
        public long FieldID
        {
            get { return (long)row["FieldID"]; }
        }

        /// <summary>
        /// Field sort index from template field data to view in a gateway
        /// </summary>
        public int SortIndex
        {
            // No null check here, unlike Required and IsInfluencing; a null SortIndex makes the
            // cast throw.
            get { return (int)row["SortIndex"]; }
        }

        /// <summary>
        /// Field required type from template field data to view in a gateway
        /// </summary>
        public bool Required
        {
            // Null counts as not required.
            get { return ((row["Required"] != DBNull.Value) && (bool)row["Required"]); }
        }

        /// <summary>
        /// Field usage from template field data to view in a gateway
        /// </summary>
        public FieldUsageEnum Usage
        {
            get { return (FieldUsageEnum)row["Usage"]; }
        }

        /// <summary>
        /// Field readonly from template field data to view in a gateway
        /// </summary>
        public bool Enabled
        {
            // A null Enabled value makes the cast throw.
            get { return (bool)row["Enabled"]; }
        }

        /// <summary>
        /// Is field a template key field
        /// </summary>
        public long IsKey
        {
            // Returned as a long, with null read as 0.
            get { return row.IsNull("IsKey") ? 0 : (long)row["IsKey"]; }
        }

        public bool IsInfluencing
        {
            get { return !row.IsNull("IsInfluencing") ? (bool)row["IsInfluencing"] : false; }
        }
    }
}
