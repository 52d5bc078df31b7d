/*
 * Builds a list of DocPrincipal wrappers from a Doc row's child rows and exposes enumeration and
 * Count over that list.
 */
using System.Collections;
using System.Data;

namespace SelraNia.Common.Entities
{
    public class DocPrincipalCollection : IEnumerable
    {
        private ArrayList rights = new ArrayList();

        public DocPrincipalCollection(Doc parent)
        {
            // Child rows come from the ABDocsABDocPrincipals relation and are read only once, at
            // construction.
            DataRow[] childRows = parent.row.GetChildRows(parent.row.Table.ChildRelations["ABDocsABDocPrincipals"]);
            foreach (DataRow childRow in childRows)
            {
                rights.Add(new DocPrincipal(childRow));
            }
        }


        public IEnumerator GetEnumerator()
        {
            return rights.GetEnumerator();
        }

        public int Count
        {
            get
            {
                return rights.Count;
            }
        }
    }
}
