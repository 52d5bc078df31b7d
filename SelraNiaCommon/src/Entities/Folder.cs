/*
 * Wraps a data row as a folder entity, reading and writing its name, parent and principal through
 * columns looked up by name once in the constructor. Null cells read back as null for the name and
 * as zero for the two IDs. The dirty document count lives only in the object, and a static check
 * matches folder IDs against the root and recycle constants.
 */
using System;
using System.Data;

using SelraNia.Common.DataSets;
using SelraNia.Common.Types;

namespace SelraNia.Common.Entities
{
    public class Folder : StandAlone
    {
        /// <summary>
        /// Separator used in folder paths.
        /// </summary>
        public const char PathSeparator='\\';
        DataColumn colFolderName;
        DataColumn colFolderParent;
        DataColumn colFolderPrincipal;
        /// <summary>
        /// Kept only in memory, not in the row.
        /// </summary>
        int dirtyDocsCount;
        
        protected internal Folder(DataRow row)
            : base(row)
        {
            // If the table lacks one of these names, the indexer gives a null field, so the error
            // appears at the first property access rather than here.
            DataColumnCollection cols = row.Table.Columns;
            colFolderName = cols["Name"];
            colFolderParent = cols["ParentFolderID"];
            colFolderPrincipal = cols["PrincipalID"];
        }


        public string Name
        {
            get
            {
                // DBNull is checked first because casting it to string would throw.
                if (row[colFolderName] == DBNull.Value)
                    return null;
                else
                    return (string)row[colFolderName];
            }
            set
            {
                row[colFolderName] = value;
            }
        }

        /// <summary>
        /// Zero means no parent, whether the column is null or missing a value.
        /// </summary>
        public long ParentFolder
        {
            get
            {
                // The unboxing cast expects an Int64 cell; another numeric type throws
                // InvalidCastException.
                if (row[colFolderParent] == DBNull.Value)
                    return 0;
                else
                    return (long)row[colFolderParent];
            }
            set
            {
                // Writing 0 stores 0, not DBNull, yet the getter reads both as no parent.
                row[colFolderParent] = value;
            }
        }

        public long PrincipalID
        {
            get
            {
                if (row[colFolderPrincipal] == DBNull.Value)
                    return 0;
                else
                    return (long)row[colFolderPrincipal];
            }
            set
            {
                row[colFolderPrincipal] = value;
            }
        }

        /// <summary>
        /// A new Folder over the same row starts this count at zero.
        /// </summary>
        public int DirtyDocsCount
        {
            get { return dirtyDocsCount; }
            set { dirtyDocsCount = value; }
        }

        /// <summary>
        /// IDs 100 and 101 are treated as system folders.
        /// </summary>
        public static bool IsSystemFolder(long folderID)
        {
            return folderID == FolderConstants.ROOT_FOLDER ||
                folderID == FolderConstants.RECYCLE_FOLDER;
        }
    }
}
