/*
 * Holds DocRight wrappers built once from a Doc row's ABDocsABDocRights child rows. FilterByRight
 * returns a lazy view that walks the same list and yields only the entries whose AccessRight
 * equals the requested value.
 */
using SelraNia.Common.Types;
using System.Collections;
using System.Data;

namespace SelraNia.Common.Entities
{
    public class DocRightCollection : IEnumerable
    {
        private ArrayList rights = new ArrayList();

        public DocRightCollection(Doc parent)
        {
            DataRow[] childRows = parent.row.GetChildRows(parent.row.Table.ChildRelations["ABDocsABDocRights"]);
            foreach (DataRow childRow in childRows)
            {
                rights.Add(new DocRight(childRow));
            }

        }

        public IEnumerable FilterByRight(DocRightsEnum right)
        {
            return new RightFilter(this, right);
        }

        public IEnumerator GetEnumerator()
        {
            return rights.GetEnumerator();
        }

        /// <summary>
        /// Acts as both the enumerable and its enumerator, so GetEnumerator returns this same
        /// object; a second foreach over one FilterByRight result carries on from where the first
        /// pass stopped, so call FilterByRight again for a new pass.
        /// </summary>
        private class RightFilter : IEnumerator, IEnumerable
        {
            DocRightCollection rights;
            IEnumerator enumerator;
            DocRightsEnum rightFilter;

            internal RightFilter(DocRightCollection rights, DocRightsEnum rightFilter)
            {
                this.rights = rights;
                this.enumerator = rights.GetEnumerator();
                this.rightFilter = rightFilter;
            }

            public object Current
            {
                get
                {
                    // Valid only after MoveNext has returned true; at that point it is the
                    // matching DocRight.
                    return this.enumerator.Current;
                }
            }

            public bool MoveNext()
            {
                if (!enumerator.MoveNext())
                    return false;
                // Skips non-matching entries by calling itself again. For example, with the rights
                // [Read, Write, Read] and a filter of Write, the first call skips Read, the
                // recursive call stops on Write and returns true, and the next call skips the last
                // Read and returns false.
                return (((DocRight)enumerator.Current).AccessRight == rightFilter) ? true : this.MoveNext();
            }


            public void Reset()
            {
                // Starts over with a fresh enumerator from the parent collection.
                this.enumerator = rights.GetEnumerator();
            }

            public IEnumerator GetEnumerator()
            {
                return this;
            }
        }
    }
}
