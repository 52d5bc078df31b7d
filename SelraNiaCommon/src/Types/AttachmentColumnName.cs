/*
 * Names of the columns in attachment rows, kept as constants so code reading or writing those
 * columns uses one spelling; each value matches its field name exactly.
 */
namespace SelraNia.Common.Types
{
    public class AttachmentColumnName
    {
        /// ID as column name
        public const string ID = "ID";

        /// DocID as column name
        public const string DocID = "DocID";

        /// FileName as column name
        public const string FileName = "FileName";

        /// FileType as column name
        public const string FileType  ="FileType";

        /// AttachmentType as column name
        public const string AttachmentType = "AttachmentType";

        /// BindableName as column name
        public const string BindableName = "BindableName";
    }
}
