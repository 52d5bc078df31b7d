/*
 * Repairs and edits parent and child links between item datasets. Each dataset's first Docs row is
 * the item itself, its further Docs rows are its children, and its DocParents rows are its
 * parents. Links are matched by the Reference string, and rows in Deleted state are ignored
 * throughout. DescribeRelatedItems turns those links into one line of text.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using SelraNia.Common.ClientDataSets;

namespace SelraNia.Common.Meeting
{
    public static class RelationHelper
    {
        /// <summary>
        /// Scans every other item for rows that refer to the suspect by Reference. Each such row
        /// gets its id rewritten to the suspect's DocID, and any missing reverse link on the
        /// suspect is added and counted. For example, the suspect has DocID 7 and Reference "A",
        /// and item B holds a DocParents row with Reference "A" and ParentID 3. ParentID becomes 7,
        /// and if the suspect has no child with B's reference, B is added as its child and
        /// recoveredChildLinks becomes 1.
        /// </summary>
        public static void RecoverBrokenRelationships( CDocDataSet suspect, CDocDataSet[] allItems, out int recoveredParentLinks, out int recoveredChildLinks )
        {
            if ( suspect == null )
            {
                throw new ArgumentNullException( "suspect" );
            }
            if ( allItems == null )
            {
                throw new ArgumentNullException( "allItems" );
            }
            // allItems should not contain subtrees, only trees!
            recoveredParentLinks = 0;
            recoveredChildLinks = 0;
            string suspectReference = suspect.PrimaryDoc.Reference;
            foreach ( CDocDataSet currentItem in allItems )
            {
                string itemReference = currentItem.PrimaryDoc.Reference;
                // The suspect itself, or any item sharing its reference, is skipped so it is never
                // linked to itself.
                if ( itemReference == suspectReference )
                    continue;

                // the suspect is a subitem in the item
                foreach ( CDocDataSet.DocParentsRow broken in currentItem.DocParents )
                {
                    if ( broken.RowState != DataRowState.Deleted && broken.Reference == suspectReference )
                    {
                        // The id is rewritten even when the reverse link already exists; only the
                        // add is conditional.
                        broken.ParentID = suspect.PrimaryDoc.DocID;
                        if ( suspect.GetChildByGuid( itemReference ) == null )
                        {
                            suspect.AddDocChild( currentItem );
                            ++recoveredChildLinks;
                        }
                    }
                }
                // the suspect is a parent to the item
                foreach ( CDocDataSet.DocsRow child in currentItem.GetChildDocRows() )
                {
                    if ( child.RowState != DataRowState.Deleted && child.Reference == suspectReference )
                    {
                        // Here the item lists the suspect among its children, so the suspect gets
                        // the item as a parent and recoveredParentLinks counts it.
                        child.DocID = suspect.PrimaryDoc.DocID;
                        if ( suspect.GetParentByGuid( itemReference ) == null )
                        {
                            suspect.AddDocParent( currentItem );
                            ++recoveredParentLinks;
                        }
                    }
                }
            }
        }

        public static void RecoverBrokenRelationships( CDocDataSet suspect, List<CDocDataSet> allItems, out int recoveredParentLinks, out int recoveredChildLinks )
        {
            // Copies the list to an array and delegates to the array overload.
            RecoverBrokenRelationships( suspect, allItems.ToArray(), out recoveredParentLinks, out recoveredChildLinks );
        }

        /// <summary>
        /// Adds a document as Parent to an item.
        /// </summary>
        public static bool AddDocumentAsParent( CDocDataSet subItem, CDocDataSet documentDataSource )
        {
            // Returns true only when a parent row was added. A Deleted row with the same reference
            // does not count, so the parent is added again.
            bool isAlreadyParent = false;
            bool parentWasAdded = false;
            foreach ( CDocDataSet.DocParentsRow existingParent in subItem.DocParents )
            {
                if ( existingParent.RowState != DataRowState.Deleted && existingParent.Reference == documentDataSource.PrimaryDoc.Reference )
                {
                    isAlreadyParent = true;
                    break;
                }
            }
            if ( isAlreadyParent == false )
            {
                subItem.AddDocParent( documentDataSource );
                parentWasAdded = true;
            }

            return parentWasAdded;
        }

        /// <summary>
        /// Adds an item to a document as its sub item.
        /// </summary>
        public static bool AddSubItemToDocument( CDocDataSet documentDataSource, CDocDataSet subItem )
        {
            // Scans every Docs row, the first included, and skips Meeting-type rows, so a Meeting
            // row with the same reference does not block the add. Returns true only when
            // AddDocChild ran.
            bool childWasAdded = false;
            bool isAlreadyChild = false;
            foreach ( CDocDataSet.DocsRow existingChild in documentDataSource.Docs )
            {
                if ( existingChild.RowState != DataRowState.Deleted && existingChild.DocType != (int)SelraNia.Common.Types.DocTypeEnum.Meeting && existingChild.Reference == subItem.PrimaryDoc.Reference )
                {
                    isAlreadyChild = true;
                    break;
                }
            }
            if ( isAlreadyChild == false )
            {
                documentDataSource.AddDocChild( subItem );
                childWasAdded = true;
            }

            return childWasAdded;
        }

        public static string DescribeRelatedItems( CDocDataSet doc )
        {
            // Lists parent ids first, with Meeting-type parents in parentheses, then the Docs ids
            // with the first row in square brackets, all joined by " -> ". For example, parents
            // Meeting 5 and item 9 with Docs rows 12 then 20 give "(5) -> 9 -> [12] -> 20".
            List<string> parents = new List<string>();
            List<string> children = new List<string>();

            foreach ( CDocDataSet.DocParentsRow parent in doc.DocParents )
            {
                if ( parent.RowState == DataRowState.Deleted )
                    continue;
                if ( parent.DocType == (int)SelraNia.Common.Types.DocTypeEnum.Meeting )
                    parents.Add( string.Format( "({0})", parent.ParentID ) ); // (PARENT)
                else
                    parents.Add( parent.ParentID.ToString() );
            }
            for ( int i = 0; i <= doc.Docs.Count - 1; i++ )
            {
                CDocDataSet.DocsRow child = doc.Docs[i];
                if ( child.RowState == DataRowState.Deleted )
                    continue;
                // The brackets depend on index 0, so if the first row is Deleted no bracketed
                // entry appears.
                if ( i == 0 )
                    children.Add( string.Format( "[{0}]", child.DocID ) ); // [SELF]
                else
                    children.Add( child.DocID.ToString() );
            }

            StringBuilder builder = new StringBuilder();
            foreach ( string parent in parents )
            {
                // The separator goes before every entry but the first, so an item with no live
                // rows yields an empty string.
                if ( builder.Length > 0 )
                    builder.Append( " -> " );
                builder.Append( parent );
            }
            foreach ( string child in children )
            {
                if ( builder.Length > 0 )
                    builder.Append( " -> " );
                builder.Append( child );
            }
            return builder.ToString();
        }
    }
}
