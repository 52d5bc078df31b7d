/*
 * Bundles the data sets tied to a document: documents, activities, attachments, principals,
 * templates, fields and lookups.
 */
namespace SelraNia.Common.Types
{

    /// <summary>
    /// Struct for associtation data of a document.
    /// </summary>
    public struct DocAssociatedData
    {
        public DataSets.DocDataSet Docs;
        /// <summary>
        /// Related documents share the DocDataSet type with the main documents but are kept in a
        /// separate field.
        /// </summary>
        public DataSets.DocDataSet RelatedDocs;
        public DataSets.ActivityDataSet Activities;
        public DataSets.AttachmentDataSet Attachments;
        public DataSets.PrincipalDataSet Principals;
        public DataSets.TemplateDataSet Templates;
        public DataSets.FieldDataSet Fields;
        public DataSets.LookupValueDataSet Lookups;
    }
}
