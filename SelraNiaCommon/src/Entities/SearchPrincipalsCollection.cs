/*
 * Builds a list of SearchPrincipal wrappers, once, from a Search row's
 * ABSearchesABSearchPrincipals child rows, and exposes enumeration and Count over it.
 */
using System.Collections;
using System.Data;

namespace SelraNia.Common.Entities
{
    public class SearchPrincipalsCollection : IEnumerable
    {
        private ArrayList principals = new ArrayList();

        public SearchPrincipalsCollection(Search parent)
        {
            DataRow[] childRows = parent.row.GetChildRows(parent.row.Table.ChildRelations["ABSearchesABSearchPrincipals"]);
            foreach (DataRow childRow in childRows)
            {
                principals.Add(new SearchPrincipal(childRow));
            }
        }

        public IEnumerator GetEnumerator()
        {
            return principals.GetEnumerator();
        }

        public int Count
        {
            get { return principals.Count; }
        }
    }
}
