/*
 * Builds a typed list of FieldRight wrappers, once, from a Field row's ABFieldsABFieldRights child
 * rows.
 */
using System.Collections;
using System.Collections.Generic;

namespace SelraNia.Common.Entities
{
    public class FieldRightCollection : IEnumerable<FieldRight>
    {
        private readonly List<FieldRight> rights = new List<FieldRight>();

        public FieldRightCollection(Field parent)
        {
            var childRows = parent.row.GetChildRows(parent.row.Table.ChildRelations["ABFieldsABFieldRights"]);
            foreach (var childRow in childRows)
            {
                rights.Add(new FieldRight(childRow));
            }
        }

        public IEnumerator<FieldRight> GetEnumerator()
        {
            return rights.GetEnumerator();
        }

        /// <summary>
        /// The non-generic enumerator walks the same list, so both forms of foreach see identical
        /// items.
        /// </summary>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return rights.GetEnumerator();
        }
    }
}
