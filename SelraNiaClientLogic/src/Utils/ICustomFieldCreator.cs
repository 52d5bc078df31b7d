/*
 * Same shape for custom fields: template field row, target table and user ID in, document field
 * row out.
 */
using SelraNia.Common.ClientDataSets;

namespace SelraNia.Client.Logic.Utils
{
	public interface ICustomFieldCreator
	{
		CTemplateDataset.FieldsRow Field { get; set; }
		CDocDataSet.CustomFieldsDataTable CustomFieldsTable { get; set; }
		long UserID { get; set; }

		CDocDataSet.CustomFieldsRow CreateField();
	}
}
