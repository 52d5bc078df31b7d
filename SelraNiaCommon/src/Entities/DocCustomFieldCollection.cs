/*
 * Builds a list of DocCustomField wrappers from a Doc row's child rows and exposes enumeration and
 * Count over that list.
 */
using System.Collections;
using System.Data;

namespace SelraNia.Common.Entities
{
    public class DocCustomFieldCollection : IEnumerable
    {
        private ArrayList arrayList = new ArrayList();

        public DocCustomFieldCollection(Doc parent)
        {
            // The child rows are read once, through the ABDocsABCustomFields relation, so rows
            // added to or removed from the DataSet later do not show up in this collection.
            DataRow[] childRows = parent.row.GetChildRows(parent.row.Table.ChildRelations["ABDocsABCustomFields"]);
            foreach (DataRow childRow in childRows)
            {
                arrayList.Add(new DocCustomField(childRow));
            }
        }


        public IEnumerator GetEnumerator()
        {
            return arrayList.GetEnumerator();
        }

        public int Count
        {
            get {  return arrayList.Count; }
        }
    }
}
