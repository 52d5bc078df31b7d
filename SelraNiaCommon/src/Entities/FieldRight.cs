/*
 * Wraps one field-right row and returns its principal ID and FieldAccessRightsEnum through columns
 * cached by name in the constructor.
 */
using SelraNia.Common.Types;
using System.Data;

namespace SelraNia.Common.Entities
{
    public class FieldRight
    {
        private DataRow row;
        private DataColumn colPrincipalID;
        private DataColumn colAccessRight;

        public FieldRight(DataRow row)
        {
            this.row = row;

            DataColumnCollection cols = row.Table.Columns;
            this.colPrincipalID = cols["PrincipalID"];
            this.colAccessRight = cols["AccessRight"];
        }

        public long PrincipalID
        {
            // Neither getter checks for DBNull, so a null column throws on the cast.
            get { return (long)row[colPrincipalID]; }
        }

        public FieldAccessRightsEnum AccessRight
        {
            get { return (FieldAccessRightsEnum)row[colAccessRight]; }
        }
    }
}
