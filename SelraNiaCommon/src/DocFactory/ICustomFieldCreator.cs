/*
 * Internal contract pairing a template field row, a custom fields table and a user ID with
 * CreateField, which returns a CustomFieldsRow.
 */
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.Logging;
using SelraNia.Common.Entities;

namespace SelraNia.Common.DocFactory
{
    internal interface ICustomFieldCreator
    {
        CTemplateDataset.FieldsRow Field { get; set; }
        CDocDataSet.CustomFieldsDataTable CustomFieldsTable { get; set; }
        long UserID { get; set; }
        CDocDataSet.CustomFieldsRow CreateField();
    }
}
