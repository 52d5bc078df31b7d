/*
 * Builds a list of TemplateFieldDefaults wrappers, once, from a Template row's
 * ABTemplatesABTemplateFieldsDefaults child rows, and exposes Count and enumeration.
 */
using System.Collections;
using System.Data;

namespace SelraNia.Common.Entities
{
    public class TemplateFieldsDefaultsCollection : IEnumerable
    {
        private ArrayList fieldsDefaults = new ArrayList();

        public TemplateFieldsDefaultsCollection(Template parnet)
        {
            DataRow[] childRows = parnet.row.GetChildRows(parnet.row.Table.ChildRelations["ABTemplatesABTemplateFieldsDefaults"]);
            foreach (DataRow childRow in childRows)
            {
                fieldsDefaults.Add(new TemplateFieldDefaults(childRow));
            }
        }

        public int Count
        {
            get
            {
                return fieldsDefaults.Count;
            }
        }

        public IEnumerator GetEnumerator()
        {
            return fieldsDefaults.GetEnumerator();
        }
    }
}
