/*
 * Builds a typed list of PrincipalRight wrappers, once, from a Principal row's
 * ABPrincipalsABPrincipalRights child rows.
 */
using System.Collections;
using System.Collections.Generic;

namespace SelraNia.Common.Entities
{
    public class PrincipalRightCollection : IEnumerable<PrincipalRight>
    {
        private readonly List<PrincipalRight> rights = new List<PrincipalRight>();

        public PrincipalRightCollection(Principal parent)
        {
            var childRows = parent.row.GetChildRows(parent.row.Table.ChildRelations["ABPrincipalsABPrincipalRights"]);
            foreach (var childRow in childRows)
            {
                rights.Add(new PrincipalRight(childRow));
            }
        }

        public IEnumerator<PrincipalRight> GetEnumerator()
        {
            return rights.GetEnumerator();
        }

        /// <summary>
        /// The non-generic enumerator returns the same list's enumerator.
        /// </summary>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return rights.GetEnumerator();
        }
    }
}
