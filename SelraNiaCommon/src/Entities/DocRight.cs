/*
 * Wraps one document-right row and looks up each column by name on every read, with no column
 * caching. PrincipalID, DocID and AccessRight have no null guard and throw on a DBNull cast. A
 * null SortIndex reads as 0.
 */
using SelraNia.Common.Types;
using System.Data;

namespace SelraNia.Common.Entities
{
    public class DocRight
    {
        private DataRow row;

        public DocRight(DataRow row)
        {
            this.row = row;
        }

        public long PrincipalID
        {
            get { return (long)row["PrincipalID"]; }
        }

        public long DocID
        {
            get { return (long)row["DocID"]; }
        }

        /// <summary>
        /// Indicates specified principal right type for document
        /// </summary>
        public DocRightsEnum AccessRight
        {
            get
            {
                return (DocRightsEnum)row["AccessRight"];
            }
        }

        public int SortIndex
        {
            get
            {
                // A null SortIndex reads as 0, so unset rows sort together with rows that store 0.
                if (!row.IsNull("SortIndex"))
                {
                    return (int)row["SortIndex"];
                }
                else
                {
                    return 0;
                }
            }
        }
    }
}
