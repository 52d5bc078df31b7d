/*
 * Wraps one report-principal row and reads and writes its access right through cached columns. The
 * getter turns DBNull into ReportAccessRight.None, and the setter stores a zero right as DBNull.
 */
using SelraNia.Common.Types;
using System;
using System.Data;

namespace SelraNia.Common.Entities
{
    public class ReportPrincipal
    {
        private DataRow row;
        private DataColumn colPrincipalID;
        private DataColumn colAccessRight;

        public ReportPrincipal(DataRow row)
        {
            this.row = row;

            DataColumnCollection cols = row.Table.Columns;
            this.colPrincipalID = cols["PrincipalID"];
            this.colAccessRight = cols["AccessRight"];
        }

        public long PrincipalID
        {
            get { return (long)row[colPrincipalID]; }
        }

        public ReportAccessRight AccessRight
        {
            get {
                if (!row.IsNull(this.colAccessRight))
                {
                    return (ReportAccessRight)row[colAccessRight];
                }
                else
                {
                    return ReportAccessRight.None;
                }
            }
            set
            {
                // A right whose numeric value is 0 is written as DBNull, and anything else is
                // converted to Int32 first; for example, a right with the value 2 is stored as the
                // int 2. On read, the stored DBNull comes back as None.
                row[colAccessRight] = ((int)value == 0) ? (object)DBNull.Value 
                                                        : Convert.ChangeType((object)value, typeof(System.Int32)); 
            }
        }
    }
}
