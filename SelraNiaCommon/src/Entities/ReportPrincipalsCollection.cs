/*
 * Builds a list of ReportPrincipal wrappers, once, from a Report row's
 * FK_ABReports_ABReportPrincipals child rows, and exposes enumeration and Count over it.
 */
using System.Collections;
using System.Data;

namespace SelraNia.Common.Entities
{
    public class ReportPrincipalsCollection : IEnumerable
    {
        private ArrayList principals = new ArrayList();

        public ReportPrincipalsCollection(Report parent)
        {
            DataRow[] childRows = parent.row.GetChildRows(parent.row.Table.ChildRelations["FK_ABReports_ABReportPrincipals"]);
            foreach (DataRow childRow in childRows)
            {
                principals.Add(new ReportPrincipal(childRow));
            }
        }
        
        public IEnumerator GetEnumerator()
        {
            return principals.GetEnumerator();
        }

        public int Count
        {
            get { return principals.Count;  }
        }
    }
}
