/*
 * Builds a list of TemplateField wrappers, once, from a Template row's ABTemplatesABTemplateFields
 * child rows, and exposes Count and enumeration.
 */
using System.Collections;
using System.Data;

namespace SelraNia.Common.Entities
{
    public class TemplateFieldsCollection : IEnumerable
    {
        private ArrayList fields = new ArrayList();

        public TemplateFieldsCollection(Template parnet)
        {
            // Rows added to or removed from the relation later do not show up here.
            DataRow[] childRows = parnet.row.GetChildRows(parnet.row.Table.ChildRelations["ABTemplatesABTemplateFields"]);
            foreach (DataRow childRow in childRows)
            {
                fields.Add(new TemplateField(childRow));
            }
        }

        public int Count
        {
            get
            {
                return fields.Count;
            }
        }
        
        public IEnumerator GetEnumerator()
        {
            return fields.GetEnumerator();
        }
    }
}
