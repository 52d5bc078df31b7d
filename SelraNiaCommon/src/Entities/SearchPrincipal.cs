/*
 * Wraps one search-principal row with a read-write access right and a read-write Directives
 * string, using columns cached by name. Both setters map an empty value to DBNull and both getters
 * map DBNull back, so an unset value round-trips through a database null.
 */
using SelraNia.Common.Types;
using System;
using System.Data;

namespace SelraNia.Common.Entities
{
    public class SearchPrincipal
    {
        private DataRow row;
        private DataColumn colPrincipalID;
        private DataColumn colAccessRight;
        private DataColumn colDirectives;

        public SearchPrincipal(DataRow row)
        {
            this.row = row;

            DataColumnCollection cols = row.Table.Columns;
            this.colPrincipalID = cols["PrincipalID"];
            this.colAccessRight = cols["AccessRight"];
            this.colDirectives = cols["Directives"];
        }

        public long PrincipalID
        {
            get { return (long)row[colPrincipalID]; }
        }

        public SearchAccessRight AccessRight
        {
            get
            {
                if (!row.IsNull(this.colAccessRight))
                {
                    return (SearchAccessRight)row[colAccessRight];
                }
                else
                {
                    return SearchAccessRight.None;
                }
            }
            set
            {
                // A right with the numeric value 0 is stored as DBNull; any other right is
                // converted to Int32, so a right of 3 is stored as the int 3.
                row[colAccessRight] = ((int)value == 0) ? (object)DBNull.Value 
                                                        : Convert.ChangeType((object)value, typeof(System.Int32)); 
            }
        }

        public string Directives
        {
            get
            {
                if (!row.IsNull(this.colDirectives))
                {
                    return (string)row[colDirectives];
                }
                else
                {
                    // Returns null, not an empty string, so callers can tell "no directives" apart
                    // from an empty text.
                    return null;
                }
            }
            set
            {
                // Writing null clears the column to DBNull, which reads back as null.
                row[colDirectives] = ((value != null) ? (object) value : DBNull.Value);
            }
        }
    }
}
