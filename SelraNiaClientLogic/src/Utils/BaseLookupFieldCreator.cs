using System.Collections.Generic;
using SelraNia.Common.ClientDataSets;

namespace SelraNia.Client.Logic.Utils
{
	abstract class BaseLookupFieldCreator : BaseCustomFieldCreator
	{
		/// <summary>
		/// Cached default rows; empty when the field has no lookup values marked as default.
		/// </summary>
		List<CTemplateDataset.LookupValuesRow> _defaultLookupValuesRows;

		protected List<CTemplateDataset.LookupValuesRow> DefaultLookupValuesRows
		{
			get
			{
				if (null == _defaultLookupValuesRows)
				{
					_defaultLookupValuesRows = GetDefaultLookupValuesRows();
				}

				return _defaultLookupValuesRows;
			}
		}

		/// <summary>
		/// Returns the rows who are marked to be defults.
		/// </summary>
		/// <returns>The rows who are marked to be defults. If no default values exist, return value will be an empty list.</returns>
		private List<CTemplateDataset.LookupValuesRow> GetDefaultLookupValuesRows()
		{
			List<CTemplateDataset.LookupValuesRow> defaultList = new List<CTemplateDataset.LookupValuesRow>();
			CTemplateDataset.LookupValuesRow[] lookupValues = Field.GetLookupValuesRows();

			foreach (CTemplateDataset.LookupValuesRow lookup in lookupValues)
			{
				if (lookup.IsDefault)
					defaultList.Add(lookup);
			}

			return defaultList;
		}

		public BaseLookupFieldCreator(CTemplateDataset.FieldsRow field, CDocDataSet.CustomFieldsDataTable customFieldsTable, long userID, long templateID)
			: base(field, customFieldsTable, userID, templateID)
		{
		}

		protected abstract override void SetDefaultValue(CDocDataSet.CustomFieldsRow newRow);

		protected abstract override string GetDisplayString(CDocDataSet.CustomFieldsRow newRow);

		protected abstract override string GetDefaultValueKeyString();
	}
}
