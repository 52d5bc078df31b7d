/*
 * Builds a list of TemplateRight wrappers, once, from a Template row's ABTemplatesABTemplateRights
 * child rows, and exposes enumeration over it.
 */
using System.Collections;
using System.Data;

namespace SelraNia.Common.Entities
{
    public class TemplateRightCollection : IEnumerable
    {
        private ArrayList rights = new ArrayList();

        public TemplateRightCollection(Template parnet)
        {
            DataRow[] childRows = parnet.row.GetChildRows(parnet.row.Table.ChildRelations["ABTemplatesABTemplateRights"]);
            foreach (DataRow childRow in childRows)
            {
                rights.Add(new TemplateRight(childRow));
            }

        }

        public IEnumerator GetEnumerator()
        {
            return rights.GetEnumerator();
        }
    }
}
