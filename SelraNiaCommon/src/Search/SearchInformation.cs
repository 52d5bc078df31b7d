using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Globalization;

using System.IO;

using SelraNia.Common.ClientDataSets;
using SelraNia.Common.Types;
using SelraNia.Common.Search.CriteriaInformation;


namespace SelraNia.Common.Search
{
	/// <summary>
	/// Contiene la informacion de los criterios de busqueda appSelraNia.
	/// Tiene funciones para agregar o quitar criterios
	/// </summary>
	public class SearchInformation
	{
		#region SubClases

		#region SimpleSearchInformation

		/// <summary>
		/// Contiene la informacion de los criterios de busqueda simples.
		/// </summary>
		public class SimpleSearchInformation
		{
			#region Variables

			#region Private

			private CSearchCriteriasDataSet m_DataSource;
			private CSearchCriteriasDataSet.SearchesRow m_SearchRow;

			//Dictionary<[id-del-campo],[criterio-de-busqueda]>
			private Dictionary<string, CSearchCriteriasDataSet.CriteriasRow> m_SearchSingleInRows = new Dictionary<string, CSearchCriteriasDataSet.CriteriasRow>();
			private Dictionary<string, CSearchCriteriasDataSet.ValuesRow> m_SearchSingleInValueRows = new Dictionary<string, CSearchCriteriasDataSet.ValuesRow>();

			private Dictionary<long, CSearchCriteriasDataSet.ValuesRow> m_StartDateRows = new Dictionary<long, CSearchCriteriasDataSet.ValuesRow>();
			private Dictionary<long, CSearchCriteriasDataSet.ValuesRow> m_EndDateRows = new Dictionary<long, CSearchCriteriasDataSet.ValuesRow>();
			private Dictionary<long, CSearchCriteriasDataSet.ValuesRow> m_DateIntervalRows = new Dictionary<long, CSearchCriteriasDataSet.ValuesRow>();			

			#region Tipo de criterio: SearchIn ([text])

			private const string WhereImInCriteriaFieldType = "WhereImInCriteria";
			private const string WhereUserInCriteriaFieldType = "WhereUserInCriteria";
			private const string TemplateCriteriaFieldType = "TemplateCriteria";

			private CSearchCriteriasDataSet.CriteriasRow m_SearchInRow;
			private CSearchCriteriasDataSet.CriteriasRow m_WhereImInRow;
			private CSearchCriteriasDataSet.CriteriasRow m_WhereUserInRow;
			private CSearchCriteriasDataSet.CriteriasRow m_StatusRow;
			private CSearchCriteriasDataSet.CriteriasRow m_DateRow;
			private CSearchCriteriasDataSet.CriteriasRow m_CustomFieldRow;
			private CSearchCriteriasDataSet.CriteriasRow m_TemplateRow;
			private CSearchCriteriasDataSet.CriteriasRow m_DeletedDocsSateRow;

			private CSearchCriteriasDataSet.ValuesRow m_SearchStringRow;
			private CSearchCriteriasDataSet.ValuesRow m_WhereImInValueRow;
			private CSearchCriteriasDataSet.ValuesRow m_WhereUserInValueRow;
			private CSearchCriteriasDataSet.ValuesRow m_StatusValueRow;
			private CSearchCriteriasDataSet.ValuesRow m_StartDateRow;
			private CSearchCriteriasDataSet.ValuesRow m_EndDateRow;
			private CSearchCriteriasDataSet.ValuesRow m_DateIntervalRow;
			private CSearchCriteriasDataSet.ValuesRow m_CustomFieldValueRow;
			private CSearchCriteriasDataSet.ValuesRow m_TemplateValueRow;
			private CSearchCriteriasDataSet.ValuesRow m_DeletedDocsStateValueRow;
			#endregion

			#endregion

			#endregion

			#region Propiedades

			/// <summary>
			/// Indica si la busqueda existe.
			/// </summary>
			public bool SearchExists
			{
				get { return SearchRow != null; }
			}

			/// <summary>
			/// DataSource utilizado.
			/// </summary>
			public CSearchCriteriasDataSet DataSource
			{
				get { return m_DataSource; }
				private set
				{
					m_DataSource = value;
					InitInformation();
				}
			}

			#region Fila de la busqueda

			private CSearchCriteriasDataSet.SearchesRow SearchRow
			{
				get { return m_SearchRow; }
				set { m_SearchRow = value; }
			}
			#endregion

			#region Busqueda de palabras

			/// <summary>
			/// Indica si existe la busqueda por texto.
			/// </summary>
			public bool SearchInExists
			{
				get { return SearchInRow != null; }
			}

			private CSearchCriteriasDataSet.CriteriasRow SearchInRow
			{
				get { return m_SearchInRow; }
				set { m_SearchInRow = value; }
			}

			public CSearchCriteriasDataSet.CriteriasRow[] SearchInRows
			{
				get
				{
					// Text criteria are told apart by the full type name of SimpleSearchFieldsEnum
					// stored in FieldType, not by a numeric code.
					string selects = DataSource.Criterias.SearchIDColumn.ColumnName + " = " + SearchRow.ID.ToString() + " and "
									+ DataSource.Criterias.FieldTypeColumn.ColumnName + " = '" + typeof(SimpleSearchFieldsEnum).ToString() + "'";
					return DataSource.Criterias.Select(selects) as CSearchCriteriasDataSet.CriteriasRow[];
				}
			}

			public CSearchCriteriasDataSet.CriteriasRow[] SearchUserInRows
			{
				get
				{
					string selects = DataSource.Criterias.SearchIDColumn.ColumnName + " = " + SearchRow.ID + " and " +
									DataSource.Criterias.FieldTypeColumn.ColumnName + " = '" + "WhereUserInCriteria" + "'";
					return DataSource.Criterias.Select(selects) as CSearchCriteriasDataSet.CriteriasRow[];
				}
			}

			private CSearchCriteriasDataSet.ValuesRow SearchStringRow
			{
				get { return m_SearchStringRow; }
				set { m_SearchStringRow = value; }
			}

			public CSearchCriteriasDataSet.ValuesRow[] SearchStringRows
			{
				get
				{
					List<CSearchCriteriasDataSet.ValuesRow> res = new List<CSearchCriteriasDataSet.ValuesRow>();

					foreach (CSearchCriteriasDataSet.CriteriasRow searchInRow in SearchInRows)
					{
						res.AddRange(searchInRow.GetValuesRows());
					}
					return res.ToArray();

				}
			}

			/// <summary>
			/// Campos en los que realiza la busqueda.
			/// Los campos separados por |.
			/// ej: 3 | 4
			/// </summary>
			public string SearchInFields
			{
				get
				{
					if (!SearchInExists)
						return string.Empty;

					return SearchInRow.Field;
				}
			}

			/// <summary>
			/// Texto de la busqueda.
			/// </summary>
			public string SearchString
			{
				get
				{
					if (!SearchInExists)
						return string.Empty;

					return SearchStringRow.Value;
				}
			}

			/// <summary>
			/// Verifica que la busqueda comienze con el criterio de busqueda
			/// </summary>
			public bool IsStartsWith
			{
				get
				{
					if (!SearchInExists)
						return false;

					return SearchInRow.IsStartsWith;
				}
			}

			/// <summary>
			/// Indica si la busqueda es Case sensitive
			/// </summary>
			public bool IsMatchCase
			{
				get
				{
					if (!SearchInExists)
						return false;

					return SearchInRow.IsMatchCase;
				}
			}

			/// <summary>
			/// Indica si la busqueda es por palabra completa
			/// </summary>
			public bool IsMatchWholeWord
			{
				get
				{
					if (!SearchInExists)
						return false;

					return SearchInRow.IsMatchWholeWord;
				}
			}
			#endregion

			#region Tipo de criterio: WhereImInCriteria carpeta

			/// <summary>
			/// Indica si existe el criterio donde estoy
			/// </summary>
			public bool WhereImInCriteriaExists
			{
				get { return WhereImInRow != null; }
			}

			/// <summary>
			/// Valores seleccionados en el tipo de dato donde estoy.
			/// Los IDs van separados por |.
			/// ej: 3232|4654|2654
			/// </summary>
			public string SelectedWhereImInValues
			{
				get
				{
					string res = string.Empty;

					if (WhereImInValueRow != null)
						res = WhereImInValueRow.Value;

					return res;
				}
			}

			

			private CSearchCriteriasDataSet.CriteriasRow WhereImInRow
			{
				get { return m_WhereImInRow; }
				set { m_WhereImInRow = value; }
			}

			private CSearchCriteriasDataSet.ValuesRow WhereImInValueRow
			{
				get { return m_WhereImInValueRow; }
				set { m_WhereImInValueRow = value; }
			}
			#endregion

			#region Tipo de criterio: WhereImInCriteria usuario

			/// <summary>
			/// Indica si existe el criterio donde estoy.
			/// </summary>
			public bool WhereUserInCriteriaExists
			{
				get { return WhereUserInRow != null; }
			}

			/// <summary>
			/// Valores seleccionados en el tipo de dato donde estoy.
			/// Los IDs van separados por |.
			/// ej: 3232|4654|2654
			/// </summary>
			public string SelectedWhereUserInValues
			{
				get
				{
					string res = string.Empty;

					if (WhereUserInValueRow != null)
						res = WhereUserInValueRow.Value;

					return res;
				}
			}

			public string SelectedWhereUsers
			{
				get
				{
					string res = string.Empty;
					if (WhereUserInRow != null)
						res = WhereUserInRow.Field;

					return res;
				}
			}

			private CSearchCriteriasDataSet.CriteriasRow WhereUserInRow
			{
				get { return m_WhereUserInRow; }
				set { m_WhereUserInRow = value; }
			}

			private CSearchCriteriasDataSet.ValuesRow WhereUserInValueRow
			{
				get { return m_WhereUserInValueRow; }
				set { m_WhereUserInValueRow = value; }
			}
			#endregion

			#region Tipo de criterio: StatusQueryCriteria

			/// <summary>
			/// Indica si el criterio de estado existe.
			/// </summary>
			public bool StatusCriteriaExists
			{
				get { return StatusRow != null; }
			}

			/// <summary>
			/// Valores seleccionados en el tipo de dato estado.
			/// Los IDs van separados por |.
			/// ej: 1|5|9
			/// </summary>
			public string SelectedStatusValues
			{
				get
				{
					if (!StatusCriteriaExists)
						return string.Empty;

					return StatusValueRow.Value;
				}
			}

			private CSearchCriteriasDataSet.CriteriasRow StatusRow
			{
				get { return m_StatusRow; }
				set { m_StatusRow = value; }
			}

			private CSearchCriteriasDataSet.ValuesRow StatusValueRow
			{
				get { return m_StatusValueRow; }
				set { m_StatusValueRow = value; }
			}
			#endregion

			#region Tipo de criterio: DateQueryCriteria

			/// <summary>
			/// Indica si existe el criterio de fecha.
			/// </summary>
			public bool DateCriteriaExists
			{
				get
				{
					bool res = false;

					if (DateRow != null)
						res = true;

					return res;
				}
			}

			/// <summary>
			/// Indica si la fecha de inicio existe.
			/// </summary>
			public bool StartDateExists
			{
				get { return StartDateRow != null; }
			}

			/// <summary>
			/// Indica si la fecha de fin existe.
			/// </summary>
			public bool EndDateExists
			{
				get { return EndDateRow != null; }
			}

			/// <summary>
			/// Indica si el intervalo de fecha existe.
			/// </summary>
			public bool DateIntevalExists
			{
				get { return DateIntervalRow != null; }
			}

			/// <summary>
			/// Valor seleccionado en el dato.
			/// </summary>
			public int DateField
			{
				get
				{
					int res = -1;
					if (DateCriteriaExists)
					{
						// Field holds the date field number as text. A non-numeric value makes
						// int.Parse throw. When there is no date criterion, the result is -1.
						res = int.Parse(DateRow.Field);
					}

					return res;
				}
			}

			/// <summary>
			/// Valor seleccionado en el operador de comparacion.
			/// </summary>
			public int DateComparisonOperator
			{
				get
				{
					int res = -1;
					if (DateCriteriaExists)
					{
						// Operator holds the SearchDateOperatorEnum value as text, written with
						// dateComparisonOperator.ToString(). A value like "=" would make int.Parse
						// throw.
						res = int.Parse(DateRow.Operator);
					}

					return res;
				}
			}

			/// <summary>
			/// Valor seleccionado en la fecha de comienzo.
			/// </summary>
			public DateTime StartDate
			{
				get
				{
					DateTime res = DateTime.Today;
					if (StartDateExists)
					{
						// Parsed with the invariant culture to match how CreateDateCriteria and
						// UpdateDateCriteria write the value. The local culture would misread a
						// stored date such as 03/05/2024.
						res = DateTime.Parse(StartDateRow.Value, CultureInfo.InvariantCulture);
					}

					return res;
				}
			}

			/// <summary>
			/// Valor seleccionado en la fecha de fin.
			/// </summary>
			public DateTime EndDate
			{
				get
				{
					DateTime res = DateTime.Today;
					if (EndDateExists)
					{
						res = DateTime.Parse(EndDateRow.Value, CultureInfo.InvariantCulture);
					}

					return res;
				}
			}

			/// <summary>
			/// Valor seleccionado en el intervalo.
			/// </summary>
			public int DateInterval
			{
				get
				{
					int res = 0;
					if (DateIntevalExists)
					{
						// The value is stored with ToString and the current culture. When there is
						// no interval row, the result is 0.
						res = int.Parse(DateIntervalRow.Value);
					}

					return res;
				}
			}

			private CSearchCriteriasDataSet.CriteriasRow DateRow
			{
				get { return m_DateRow; }
				set { m_DateRow = value; }
			}
			private CSearchCriteriasDataSet.ValuesRow StartDateRow
			{
				get { return m_StartDateRow; }
				set { m_StartDateRow = value; }
			}
			private CSearchCriteriasDataSet.ValuesRow EndDateRow
			{
				get { return m_EndDateRow; }
				set { m_EndDateRow = value; }
			}

			private CSearchCriteriasDataSet.ValuesRow DateIntervalRow
			{
				get { return m_DateIntervalRow; }
				set { m_DateIntervalRow = value; }
			}
			#endregion

			#region Tipo de criterio: CustomFieldQueryCriteria

			/// <summary>
			/// Indica si el criterio de campo personalizado existe.
			/// </summary>
			public bool CustomFieldCriteriaExists
			{
				get { return CustomFieldRow != null; }
			}

			/// <summary>
			/// ID del campo personalizado.
			/// </summary>
			public long CustomFieldID
			{
				get
				{
					if (!CustomFieldCriteriaExists)
						return 0;

					return CustomFieldRow.CustomFieldID;
				}
			}

			/// <summary>
			/// Valor del campo.
			/// </summary>
			public string CustomFieldValue
			{
				get
				{
					if (!CustomFieldCriteriaExists)
						return string.Empty;

					return CustomFieldValueRow.Value;
				}
			}

			private CSearchCriteriasDataSet.CriteriasRow CustomFieldRow
			{
				get { return m_CustomFieldRow; }
				set { m_CustomFieldRow = value; }
			}

			private CSearchCriteriasDataSet.ValuesRow CustomFieldValueRow
			{
				get { return m_CustomFieldValueRow; }
				set { m_CustomFieldValueRow = value; }
			}
			#endregion

			#region Tipo de criterio: TemplateCriteria

			/// <summary>
			/// Indica si el criterio por plantilla existe.
			/// </summary>
			public bool TemplateCriteriaExists
			{
				get { return TemplateRow != null; }
			}

			/// <summary>
			/// Id del template
			/// </summary>
			public long TemplateIdValue
			{
				get
				{
					long res = 0;
					if (TemplateCriteriaExists)
					{
						// A value that does not parse gives 0, the same as when there is no
						// template criterion.
						if (!long.TryParse(TemplateIdValueRow.Value, out res))
							res = 0;
					}
					return res;
				}
			}

			private CSearchCriteriasDataSet.CriteriasRow TemplateRow
			{
				get { return m_TemplateRow; }
				set { m_TemplateRow = value; }
			}

			private CSearchCriteriasDataSet.ValuesRow TemplateIdValueRow
			{
				get { return m_TemplateValueRow; }
				set { m_TemplateValueRow = value; }
			}
			#endregion
			#region Tipo de criterio: DeletedDocsStateQueryCriteria

			/// <summary>
			/// Read/write the row in the DS to manage deleted docs criteria.
			/// </summary>
			private CSearchCriteriasDataSet.CriteriasRow DeletedDocsStateRow
			{
				get { return m_DeletedDocsSateRow; }
				set { m_DeletedDocsSateRow = value; }
			}

			/// <summary>
			/// Read/write the value row in the DS to manage deleted docs criteria.
			/// </summary>
			private CSearchCriteriasDataSet.ValuesRow DeletedDocsStateValueRow
			{
				get { return m_DeletedDocsStateValueRow; }
				set { m_DeletedDocsStateValueRow = value; }
			}

			/// <summary>
			/// Indica si el criterio de buscar documentos eliminados existe.
			/// </summary>
			public bool DeletedDocsStateExists
			{
				get { return DeletedDocsStateRow != null; }
			}

			/// <summary>
			/// Search deleted docs state.
			/// Valor seleccionado en el tipo de dato estado documento borrado.
			/// </summary>
			public SearchDeletedDocsStateFieldEnum DeletedDocsState
			{
				get
				{
					int state;
					// A search without a deleted-documents value, or with text that is not a number,
					// falls back to GetActiveDocs. A number outside the enum is cast through unchanged.
					if (DeletedDocsStateValueRow == null || !int.TryParse(DeletedDocsStateValueRow.Value, out state))
						state = (int)SearchDeletedDocsStateFieldEnum.Undeleted;

					return (SearchDeletedDocsStateFieldEnum)state;
				}
			}
			#endregion
			#endregion

			#region Constructor

			/// <summary>
			/// Constructor por defecto.
			/// </summary>
			/// <param name="dataSource">DataSource utilizado.</param>
			public SimpleSearchInformation(CSearchCriteriasDataSet dataSource)
			{
				// dataSource must not be null. The setter loads every cached criterion straight
				// away.
				if (dataSource == null)
					throw new ArgumentNullException("dataSource");

				this.DataSource = dataSource;
			}
			#endregion

			#region Funciones Get

			public CSearchCriteriasDataSet.CriteriasRow[] GetSingleSearchIn(string ids)
			{
				string selects = DataSource.Criterias.SearchIDColumn.ColumnName + " = " + SearchRow.ID.ToString() + " and "
									+ DataSource.Criterias.FieldTypeColumn.ColumnName + " = '" + typeof(SimpleSearchFieldsEnum).ToString() + "' and "
									+ DataSource.Criterias.FieldColumn.ColumnName + " = '" + (ids ?? string.Empty).Replace("'", "''") + "'";

				return DataSource.Criterias.Select(selects) as CSearchCriteriasDataSet.CriteriasRow[];
			}

			public CSearchCriteriasDataSet.CriteriasRow GetSpecificDate(Int64 dateField)
			{
				string selects = DataSource.Criterias.SearchIDColumn.ColumnName + " = " + SearchRow.ID.ToString() + " and "
					+ DataSource.Criterias.FieldTypeColumn.ColumnName + " = '" + typeof(SearchDateFieldsEnum).ToString() + "' and "
					+ DataSource.Criterias.FieldColumn.ColumnName + " = '" + dateField + "'";

				CSearchCriteriasDataSet.CriteriasRow[] rows = DataSource.Criterias.Select(selects) as CSearchCriteriasDataSet.CriteriasRow[];

				if (rows.Length == 0)
					return null;
				else
					return rows[0];
			}

			public CSearchCriteriasDataSet.ValuesRow GetStartDateRow(long dateField)
			{
				if (this.m_StartDateRows.ContainsKey(dateField))
					return this.m_StartDateRows[dateField];
				else
					return null;
			}

			public CSearchCriteriasDataSet.ValuesRow GetEndDateRow(long dateField)
			{
				if (this.m_EndDateRows.ContainsKey(dateField))
					return this.m_EndDateRows[dateField];
				else
					return null;
			}

			public CSearchCriteriasDataSet.ValuesRow GetDateIntervalRow(long dateField)
			{
				if (this.m_DateIntervalRows.ContainsKey(dateField))
					return this.m_DateIntervalRows[dateField];
				else
					return null;
			}

			#endregion

			#region Funciones públicas

			/// <summary>
			/// Indica si existe una busqueda simple en el dataset.
			/// </summary>
			/// <param name="dataSource">DataSet utilizado.</param>
			/// <returns>Existencia de la busqueda.</returns>
			public static bool SimpleSearchExists(DataSet dataSource)
			{
				bool res = false;
				if (dataSource != null && dataSource is CSearchCriteriasDataSet)
				{
					CSearchCriteriasDataSet cri = dataSource as CSearchCriteriasDataSet;

					string selects = cri.Searches.SearchTypeColumn.ColumnName + " = " + ((int)SearchType.Regular).ToString();
					CSearchCriteriasDataSet.SearchesRow[] rows = cri.Searches.Select(selects) as CSearchCriteriasDataSet.SearchesRow[];
					if (rows.Length != 0)
						res = true;
				}
				return res;
			}
			#endregion

			#region Funciones privadas

			private void InitInformation()
			{
				// All cached rows are cleared before reloading, so a new DataSource leaves no
				// stale rows. The date and single-field dictionaries are not reset here.
				m_SearchRow = null;

				m_SearchInRow = null;
				m_SearchStringRow = null;

				m_WhereImInRow = null;
				m_WhereImInValueRow = null;

				m_WhereUserInRow = null;
				m_WhereUserInValueRow = null;

				m_StatusRow = null;
				m_StatusValueRow = null;

				m_DateRow = null;
				m_StartDateRow = null;
				m_EndDateRow = null;
				m_DateIntervalRow = null;

				m_CustomFieldRow = null;
				m_CustomFieldValueRow = null;

				m_TemplateRow = null;
				m_TemplateValueRow = null;

				// m_DeletedDocsStateValueRow is not reset here. It is only overwritten when a
				// deleted-documents value row is found below.
				m_DeletedDocsSateRow = null;

				if (DataSource == null)
				{
					return;
				}

				if (SimpleSearchExists(DataSource))
				{
					string selects = DataSource.Searches.SearchTypeColumn.ColumnName + " = " + ((int)SearchType.Regular).ToString();
					CSearchCriteriasDataSet.SearchesRow[] srows = DataSource.Searches.Select(selects) as CSearchCriteriasDataSet.SearchesRow[];
					// When there are several simple Searches rows, only the first one is used.
					if (srows.Length != 0)
						SearchRow = srows[0];

					selects = DataSource.Criterias.SearchIDColumn.ColumnName + " = " + SearchRow.ID.ToString() + " and "
							+ DataSource.Criterias.FieldTypeColumn.ColumnName + " = '" + typeof(SimpleSearchFieldsEnum).ToString() + "'";
					CSearchCriteriasDataSet.CriteriasRow[] siirows = DataSource.Criterias.Select(selects) as CSearchCriteriasDataSet.CriteriasRow[];
					if (siirows.Length != 0)
					{
						SearchInRow = siirows[0];
						CSearchCriteriasDataSet.ValuesRow[] swirows = SearchInRow.GetValuesRows();
						if (swirows.Length != 0)
						{
							SearchStringRow = swirows[0];	
						}
					}

					// Each loaded text criterion is also kept by its fields, so setting the same
					// fields again updates it instead of adding another.
					foreach (CSearchCriteriasDataSet.CriteriasRow siirow in siirows)
					{
						CSearchCriteriasDataSet.ValuesRow[] siivrows = siirow.GetValuesRows();
						if (siivrows.Length != 0)
						{
							m_SearchSingleInRows[siirow.Field] = siirow;
							m_SearchSingleInValueRows[siirow.Field] = siivrows[0];
						}
					}

					selects = DataSource.Criterias.SearchIDColumn.ColumnName + " = " + SearchRow.ID.ToString() + " and "
							+ DataSource.Criterias.FieldTypeColumn.ColumnName + " = '" + WhereImInCriteriaFieldType + "'";
					CSearchCriteriasDataSet.CriteriasRow[] wirows = DataSource.Criterias.Select(selects) as CSearchCriteriasDataSet.CriteriasRow[];
					if (wirows.Length != 0)
					{
						WhereImInRow = wirows[0];
						CSearchCriteriasDataSet.ValuesRow[] wirowsv = WhereImInRow.GetValuesRows();
						if (wirowsv.Length != 0)
						{
							WhereImInValueRow = wirowsv[0];
						}
					}

					selects = DataSource.Criterias.SearchIDColumn.ColumnName + " = " + SearchRow.ID.ToString() + " and "
							+ DataSource.Criterias.FieldTypeColumn.ColumnName + " = '" + WhereUserInCriteriaFieldType + "'";
					CSearchCriteriasDataSet.CriteriasRow[] wurows = DataSource.Criterias.Select(selects) as CSearchCriteriasDataSet.CriteriasRow[];
					if (wurows.Length != 0)
					{
						WhereUserInRow = wurows[0];
						CSearchCriteriasDataSet.ValuesRow[] wurowsv = WhereUserInRow.GetValuesRows();
						if (wurowsv.Length != 0)
						{
							WhereUserInValueRow = wurowsv[0];
						}
					}



					selects = DataSource.Criterias.SearchIDColumn.ColumnName + " = " + SearchRow.ID.ToString() + " and "
							+ DataSource.Criterias.FieldTypeColumn.ColumnName + " = '" + typeof(StatusEnum).ToString() + "'";
					CSearchCriteriasDataSet.CriteriasRow[] scrows = DataSource.Criterias.Select(selects) as CSearchCriteriasDataSet.CriteriasRow[];
					if (scrows.Length != 0)
					{
						StatusRow = scrows[0];
						CSearchCriteriasDataSet.ValuesRow[] scrowsv = StatusRow.GetValuesRows();
						if (scrowsv.Length != 0)
						{
							StatusValueRow = scrowsv[0];
						}
					}

					selects = DataSource.Criterias.SearchIDColumn.ColumnName + " = " + SearchRow.ID.ToString() + " and "
							+ DataSource.Criterias.FieldTypeColumn.ColumnName + " = '" + typeof(SearchDateFieldsEnum).ToString() + "'";
					CSearchCriteriasDataSet.CriteriasRow[] scdrows = DataSource.Criterias.Select(selects) as CSearchCriteriasDataSet.CriteriasRow[];
					foreach (CSearchCriteriasDataSet.CriteriasRow scdrow in scdrows)
					{
						long dateField = long.Parse(scdrow.Field);
						foreach (CSearchCriteriasDataSet.ValuesRow scdrowv in scdrow.GetValuesRows())
						{
							// Nothing but the value tells the rows apart: the interval is written
							// as a whole number and the dates as invariant dates, the start date
							// before the end date. A lone date is read as the start date.
							int interval;
							if (int.TryParse(scdrowv.Value, out interval))
								m_DateIntervalRows[dateField] = scdrowv;
							else if (!m_StartDateRows.ContainsKey(dateField))
								m_StartDateRows[dateField] = scdrowv;
							else
								m_EndDateRows[dateField] = scdrowv;
						}
					}
					if (scdrows.Length != 0)
					{
						DateRow = scdrows[0];
						StartDateRow = GetStartDateRow(DateField);
						EndDateRow = GetEndDateRow(DateField);
						DateIntervalRow = GetDateIntervalRow(DateField);
					}

					// The custom field criterion is matched by its IsCustomField flag, not by
					// FieldType.
					selects = DataSource.Criterias.SearchIDColumn.ColumnName + " = " + SearchRow.ID.ToString() + " and "
							+ DataSource.Criterias.IsCustomFieldColumn.ColumnName + " = true";
					CSearchCriteriasDataSet.CriteriasRow[] cfrows = DataSource.Criterias.Select(selects) as CSearchCriteriasDataSet.CriteriasRow[];
					if (cfrows.Length != 0)
					{
						CustomFieldRow = cfrows[0];
						CSearchCriteriasDataSet.ValuesRow[] cfrowsv = CustomFieldRow.GetValuesRows();
						if (cfrowsv.Length != 0)
						{
							CustomFieldValueRow = cfrowsv[0];
						}
					}

					selects = DataSource.Criterias.SearchIDColumn.ColumnName + " = " + SearchRow.ID.ToString() + " and "
							+ DataSource.Criterias.FieldTypeColumn.ColumnName + " = '" + TemplateCriteriaFieldType + "'";
					CSearchCriteriasDataSet.CriteriasRow[] tfrows = DataSource.Criterias.Select(selects) as CSearchCriteriasDataSet.CriteriasRow[];
					if (tfrows.Length != 0)
					{
						TemplateRow = tfrows[0];
						CSearchCriteriasDataSet.ValuesRow[] tfrowsv = TemplateRow.GetValuesRows();
						if (tfrowsv.Length != 0)
						{
							TemplateIdValueRow = tfrowsv[0];
						}
					}

					selects = DataSource.Criterias.SearchIDColumn.ColumnName + " = " + SearchRow.ID.ToString() + " and "
							+ DataSource.Criterias.FieldTypeColumn.ColumnName + " = '" + typeof(SearchDeletedDocsStateFieldEnum).ToString() + "'";
					CSearchCriteriasDataSet.CriteriasRow[] dsrows = DataSource.Criterias.Select(selects) as CSearchCriteriasDataSet.CriteriasRow[];	
					if (dsrows.Length != 0)
					{
						DeletedDocsStateRow = dsrows[0];
						CSearchCriteriasDataSet.ValuesRow[] dsrowsv = DeletedDocsStateRow.GetValuesRows();
						if (dsrowsv.Length != 0)
						{
							DeletedDocsStateValueRow = dsrowsv[0];
						}
					}
				}
			}

			/// <summary>
			/// Crea la fila de la busqueda si no existe.
			/// </summary>
			private void VerifySearchRowExists()
			{
				if (!SearchExists)
				{
					// A Searches row is created only on demand, so an empty search never adds a
					// parent row until a criterion is set.
					SearchRow = DataSource.Searches.AddSearchesRow((int)SearchType.Regular);
				}
			}
			#endregion

			#region Funciones de edicion / creacion

			/// <summary>
			/// Setea un criterio de busqueda por texto
			/// </summary>
			/// <param name="searchString"></param>
			/// <param name="searchInFields"></param>
			/// <param name="startsWith"></param>
			/// <param name="matchCase"></param>
			/// <param name="matchWholeWord"></param>
			public void SetSearchInCriteria(string searchString, string searchInFields, bool startsWith, bool matchCase, bool matchWholeWord)
			{
				if (SearchInExists)
				{
					UpdateSearchInCriteria(searchString, searchInFields, startsWith, matchCase, matchWholeWord);
				}
				else
				{
					CreateSearchInCriteria(searchString, searchInFields, startsWith, matchCase, matchWholeWord);
				}
			}

			public void SetSearchSingleInCriteria(string searchString, string searchInFields, bool startsWith, bool matchCase, bool matchWholeWord)
			{
				// This dictionary holds the rows created here and those InitInformation loaded.
				if (this.m_SearchSingleInRows.ContainsKey(searchInFields))
				{
					UpdateSearchSingleInCriteria(searchString, searchInFields, startsWith, matchCase, matchWholeWord);
				}
				else
				{
					CreateSearchSingleInCriteria(searchString, searchInFields, startsWith, matchCase, matchWholeWord);
				}
			}

			/// <summary>
			/// Agrega un criterio de donde estoy
			/// </summary>
			/// <param name="whereImInValue"></param>
			public void SetWhereImInCriteria(string whereImInValue)
			{
				if (WhereImInCriteriaExists)
				{
					UpdateWhereImInCriteria(whereImInValue);
				}
				else
				{
					CreateWhereImInCriteria(whereImInValue);
				}
			}

			public void SetWhereUserInCriteria(string users, string whereUserInValue)
			{
				if (WhereUserInCriteriaExists)
				{
					UpdateWhereUserInCriteria(users, whereUserInValue);
				}
				else
				{
					CreateWhereUserInCriteria(users, whereUserInValue);
				}
			}

			public void SetSingleWhereUserInCriteria(string users, string whereUserInValue)
			{
				CreateSingleWhereUserInCriteria(users, whereUserInValue);
			}

			/// <summary>
			/// Setea un criterio de busqueda por estado
			/// </summary>
			/// <param name="statusValue"></param>
			public void SetStatusCriteria(string statusValue)
			{
				if (StatusCriteriaExists)
				{
					UpdateStatusCriteria(statusValue);
				}
				else
				{
					CreateStatusCriteria(statusValue);
				}
			}

			/// <summary>
			/// Setea un criterio de busqueda por campo personalizado
			/// </summary>
			/// <param name="customFieldValue"></param>
			/// <param name="customFieldID"></param>
			public void SetCustomFieldCriteria(long customFieldValue, long customFieldID)
			{
				if (CustomFieldCriteriaExists)
				{
					UpdateCustomFieldCriteria(customFieldValue, customFieldID);
				}
				else
				{
					CreateCustomFieldCriteria(customFieldValue, customFieldID);
				}
			}


			/// <summary>
			/// Setea un criterio de busqueda por template
			/// </summary>
			/// <param name="templateID"></param>
			public void SetTemplateCriteria(long templateID)
			{
				if (TemplateCriteriaExists)
				{
					UpdateTemplateCriteria(templateID);
				}
				else
				{
					CreateTemplateCriteria(templateID);
				}
			}

			/// <summary>
			/// Setea un criterio de busqueda por fecha
			/// </summary>
			/// <param name="dateField"></param>
			/// <param name="dateComparisonOperator"></param>
			/// <param name="startDate"></param>
			/// <param name="endDate"></param>
			/// <param name="dateInterval"></param>
			/// <param name="startDateEnabled"></param>
			/// <param name="endDateEnabled"></param>
			/// <param name="dateIntervalEnabled"></param>
			public void SetDateCriteria(long dateField, long dateComparisonOperator, DateTime startDate, DateTime endDate, int dateInterval,
																bool startDateEnabled, bool endDateEnabled, bool dateIntervalEnabled)
			{
				if (DateCriteriaExists)
				{
					UpdateDateCriteria(dateField, dateComparisonOperator, startDate, endDate, dateInterval, startDateEnabled, endDateEnabled, dateIntervalEnabled);
				}
				else
				{
					CreateDateCriteria(dateField, dateComparisonOperator, startDate, endDate, dateInterval, startDateEnabled, endDateEnabled, dateIntervalEnabled);
				}
			}

			public void SetSpecificDateCriteria(long dateField, long dateComparisonOperator, DateTime startDate, DateTime endDate, int dateInterval, bool startDateEnabled, bool endDateEnabled, bool dateIntervalEnabled)
			{
				VerifySearchRowExists();
				string selects = DataSource.Criterias.SearchIDColumn.ColumnName + " = " + SearchRow.ID.ToString() + " and "
					+ DataSource.Criterias.FieldTypeColumn.ColumnName + " = '" + typeof(SearchDateFieldsEnum).ToString() + "' and "
					+ DataSource.Criterias.FieldColumn.ColumnName + " = '" + dateField + "'";

				CSearchCriteriasDataSet.CriteriasRow[] rows = DataSource.Criterias.Select(selects) as CSearchCriteriasDataSet.CriteriasRow[];

				if (rows.Length != 0)
					this.UpdateSpecificDateCriteria(dateField, dateComparisonOperator, startDate, endDate, dateInterval, startDateEnabled, endDateEnabled, dateIntervalEnabled);
				else
					this.CreateSpecificDateCriteria(dateField, dateComparisonOperator, startDate, endDate, dateInterval, startDateEnabled, endDateEnabled, dateIntervalEnabled);
			}

			private void CreateSearchSingleInCriteria(string searchString, string searchInFields, bool startsWith, bool matchCase, bool matchWholeWord)
			{
				if (this.m_SearchSingleInRows.ContainsKey(searchInFields))
				{
					UpdateSearchSingleInCriteria(searchString, searchInFields, startsWith, matchCase, matchWholeWord);
				}
				else
				{
					VerifySearchRowExists();

					CSearchCriteriasDataSet.CriteriasRow criteria = DataSource.Criterias.AddCriteriasRow(SearchRow, searchInFields, typeof(SimpleSearchFieldsEnum).ToString(),
						startsWith, matchCase, matchWholeWord, false, -1, "=", false);

					this.m_SearchSingleInRows.Add(searchInFields, criteria);
					// The criteria and value dictionaries share the same key, so both must be
					// added together. Dictionary.Add throws if the field key is already present.
					this.m_SearchSingleInValueRows.Add(searchInFields, DataSource.Values.AddValuesRow(criteria, searchString, false, string.Empty, false));

				}
			}

			/// <summary>
			/// Crea el criterio de busqueda por texto si no existe uno.
			/// Si existe cambia los valores del existente.
			/// </summary>
			/// <param name="searchString">Criterio de busqueda.</param>
			/// <param name="searchInFields">Lista de posibles campos donde realizar la busqueda.</param>
			/// <param name="startsWith">Indica si comienza con el criterio o la contiene.</param>
			/// <param name="matchCase">Indica si es Case sensitive.</param>
			/// <param name="matchWholeWord">Indica si debe contener la palabra entera.</param>
			private void CreateSearchInCriteria(string searchString, string searchInFields, bool startsWith, bool matchCase, bool matchWholeWord)
			{
				if (SearchInExists)
				{
					UpdateSearchInCriteria(searchString, searchInFields, startsWith, matchCase, matchWholeWord);
				}
				else
				{
					VerifySearchRowExists();

					SearchInRow = DataSource.Criterias.AddCriteriasRow(SearchRow, searchInFields, typeof(SimpleSearchFieldsEnum).ToString(),
						startsWith, matchCase, matchWholeWord, false, -1, "=", false);
					// One text criterion holds exactly one value row, the search string.
					SearchStringRow = DataSource.Values.AddValuesRow(SearchInRow, searchString, false, string.Empty, false);
				}
			}

			/// <summary>
			/// Crea el criterio de busqueda por donde estoy si no existe.
			/// Si existe cambia los valores del existente.
			/// </summary>
			/// <param name="whereImInValue"></param>
			private void CreateWhereImInCriteria(string whereImInValue)
			{
				if (WhereImInCriteriaExists)
				{
					UpdateWhereImInCriteria(whereImInValue);
				}
				else
				{
					VerifySearchRowExists();
					// The folder criterion leaves Field empty and stores the ids joined by | in
					// its single value row, with the "in" operator.
					WhereImInRow = DataSource.Criterias.AddCriteriasRow(SearchRow, string.Empty, WhereImInCriteriaFieldType, false, false, false, false, -1, "in", false);
					WhereImInValueRow = DataSource.Values.AddValuesRow(WhereImInRow, whereImInValue, false, string.Empty, false);
				}
			}

			private void CreateWhereUserInCriteria(string users, string whereUserInValue)
			{
				if (WhereUserInCriteriaExists)
				{
					UpdateWhereUserInCriteria(users, whereUserInValue);
				}
				else
				{
					VerifySearchRowExists();
					// For the user criterion, Field holds the users and the value row holds the
					// ids, both with "in".
					WhereUserInRow = DataSource.Criterias.AddCriteriasRow(SearchRow, users, WhereUserInCriteriaFieldType, false, false, false, false, -1, "in", false);
					WhereUserInValueRow = DataSource.Values.AddValuesRow(WhereUserInRow, whereUserInValue, false, string.Empty, false);
				}
			}

			private void CreateSingleWhereUserInCriteria(string users, string whereUserInValue)
			{
				VerifySearchRowExists();
				// This always adds a new user criterion and keeps no reference to it.
				// WhereUserInRow and the Exists checks do not see it, but SearchUserInRows does.
				CSearchCriteriasDataSet.CriteriasRow row = DataSource.Criterias.AddCriteriasRow(SearchRow, users, WhereUserInCriteriaFieldType, false, false, false, false, -1, "in", false);
				DataSource.Values.AddValuesRow(row, whereUserInValue, false, string.Empty, false);
			}

			/// <summary>
			/// Crea el criterio de busqueda por estado si no existe.
			/// Si existe cambia los valores del existente.
			/// </summary>
			/// <param name="statusValue"></param>
			private void CreateStatusCriteria(string statusValue)
			{
				if (StatusCriteriaExists)
				{
					UpdateStatusCriteria(statusValue);
				}
				else
				{
					VerifySearchRowExists();
					// The status type name is used as both Field and FieldType, and
					// InitInformation finds the row by that FieldType.
					StatusRow = DataSource.Criterias.AddCriteriasRow(SearchRow, typeof(StatusEnum).ToString(), typeof(StatusEnum).ToString(), false, false, false, false, -1, "in", false);
					StatusValueRow = DataSource.Values.AddValuesRow(StatusRow, statusValue, false, string.Empty, false);
				}
			}

			/// <summary>
			/// Crea el criterio de busqueda por campo personalizado si no existe.
			/// Si existe cambia los valores del existente.
			/// </summary>
			/// <param name="customFieldValue"></param>
			/// <param name="customFieldID"></param>
			private void CreateCustomFieldCriteria(long customFieldValue, long customFieldID)
			{
				if (CustomFieldCriteriaExists)
				{
					UpdateCustomFieldCriteria(customFieldValue, customFieldID);
				}
				else
				{
					VerifySearchRowExists();
					// The custom field criterion has an empty FieldType and is marked with
					// IsCustomField = true. InitInformation looks it up by that flag, not by type.
					CustomFieldRow = DataSource.Criterias.AddCriteriasRow(SearchRow, string.Empty, string.Empty, false, false, false, true, customFieldID, "in", false);
					CustomFieldValueRow = DataSource.Values.AddValuesRow(CustomFieldRow, customFieldValue.ToString(), false, string.Empty, false);
				}
			}

			/// <summary>
			/// Crea el criterio de busqueda por template si no existe.
			/// Si existe cambia los valores del existente.
			/// </summary>
			/// <param name="templateIdValue"></param>
			private void CreateTemplateCriteria(long templateIdValue)
			{
				if (TemplateCriteriaExists)
				{
					UpdateTemplateCriteria(templateIdValue);
				}
				else
				{
					VerifySearchRowExists();
					// The template criterion compares with "=" on the single id stored as text in
					// its value row.
					TemplateRow = DataSource.Criterias.AddCriteriasRow(SearchRow, string.Empty, TemplateCriteriaFieldType, false, false, false, false, -1, "=", false);
					TemplateIdValueRow = DataSource.Values.AddValuesRow(TemplateRow, templateIdValue.ToString(), false, string.Empty, false);
				}
			}

			/// <summary>
			/// Crea el criterio de busqueda por fecha si no existe.
			/// Si existe cambia los valores del existente.
			/// </summary>
			/// <param name="dateField"></param>
			/// <param name="dateComparisonOperator"></param>
			/// <param name="startDate"></param>
			/// <param name="endDate"></param>
			/// <param name="dateInterval"></param>
			/// <param name="startDateEnabled"></param>
			/// <param name="endDateEnabled"></param>
			/// <param name="dateIntervalEnabled"></param>
			private void CreateDateCriteria(long dateField, long dateComparisonOperator, DateTime startDate, DateTime endDate, int dateInterval,
																	bool startDateEnabled, bool endDateEnabled, bool dateIntervalEnabled)
			{
				if (DateCriteriaExists)
				{
					UpdateDateCriteria(dateField, dateComparisonOperator, startDate, endDate, dateInterval, startDateEnabled, endDateEnabled, dateIntervalEnabled);
				}
				else
				{
					VerifySearchRowExists();
					// The date field number is stored in Field and the operator number in
					// Operator, both as text, and read back later with int.Parse.
					DateRow = DataSource.Criterias.AddCriteriasRow(SearchRow, dateField.ToString(), typeof(SearchDateFieldsEnum).ToString(),
																	false, false, false, false, -1, dateComparisonOperator.ToString(), false);
					if (startDateEnabled)
					{
						// Dates are written with the invariant culture, so they read back the same
						// on any machine.
						StartDateRow = DataSource.Values.AddValuesRow(DateRow, startDate.ToString(CultureInfo.InvariantCulture), false, string.Empty, false);
					}

					if (endDateEnabled)
					{
						EndDateRow = DataSource.Values.AddValuesRow(DateRow, endDate.ToString(CultureInfo.InvariantCulture), false, string.Empty, false);
					}

					if (dateIntervalEnabled)
					{
						// Each enabled part adds a value row in this order: start date, end date,
						// interval. InitInformation relies on the start date coming first when it
						// reloads.
						DateIntervalRow = DataSource.Values.AddValuesRow(DateRow, dateInterval.ToString(), false, string.Empty, false);
					}
				}
			}

			private void CreateSpecificDateCriteria(long dateField, long dateComparisonOperator, DateTime startDate, DateTime endDate, int dateInterval, bool startDateEnabled, bool endDateEnabled, bool dateIntervalEnabled)
			{
				string selects = DataSource.Criterias.SearchIDColumn.ColumnName + " = " + SearchRow.ID.ToString() + " and "
					+ DataSource.Criterias.FieldTypeColumn.ColumnName + " = '" + typeof(SearchDateFieldsEnum).ToString() + "' and "
					+ DataSource.Criterias.FieldColumn.ColumnName + " = '" + dateField + "'";

				CSearchCriteriasDataSet.CriteriasRow[] rows = DataSource.Criterias.Select(selects) as CSearchCriteriasDataSet.CriteriasRow[];

				if (rows.Length != 0)
					this.UpdateSpecificDateCriteria(dateField, dateComparisonOperator, startDate, endDate, dateInterval, startDateEnabled, endDateEnabled, dateIntervalEnabled);
				else
				{
					VerifySearchRowExists();
					CSearchCriteriasDataSet.CriteriasRow dateRow = DataSource.Criterias.AddCriteriasRow(SearchRow, dateField.ToString(), typeof(SearchDateFieldsEnum).ToString(),
																	false, false, false, false, -1, dateComparisonOperator.ToString(), false);
					if (startDateEnabled)
					{
						// One value row is tracked per date field in each dictionary. The Select
						// above guards Add against a duplicate key only when the dictionaries and
						// the table agree.
						this.m_StartDateRows.Add(dateField, DataSource.Values.AddValuesRow(dateRow, startDate.ToString(CultureInfo.InvariantCulture), false, string.Empty, false));
					}

					if (endDateEnabled)
					{
						this.m_EndDateRows.Add(dateField, DataSource.Values.AddValuesRow(dateRow, endDate.ToString(CultureInfo.InvariantCulture), false, string.Empty, false));
					}

					if (dateIntervalEnabled)
					{
						this.m_DateIntervalRows.Add(dateField, DataSource.Values.AddValuesRow(dateRow, dateInterval.ToString(CultureInfo.InvariantCulture), false, string.Empty, false));
					}
				}
			}

			private void UpdateSearchSingleInCriteria(string searchString, string searchInFields, bool startsWith, bool matchCase, bool matchWholeWord)
			{
				if (!this.m_SearchSingleInRows.ContainsKey(searchInFields))
				{
					CreateSearchSingleInCriteria(searchString, searchInFields, startsWith, matchCase, matchWholeWord);
				}
				else
				{
					CSearchCriteriasDataSet.CriteriasRow searchInRow = this.m_SearchSingleInRows[searchInFields];

					searchInRow.Field = searchInFields;
					searchInRow.IsStartsWith = startsWith;
					searchInRow.IsMatchCase = matchCase;
					searchInRow.IsMatchWholeWord = matchWholeWord;
					this.m_SearchSingleInValueRows[searchInFields].Value = searchString;
				}
			}

			/// <summary>
			/// Actualiza el criterio de busqueda por texto.
			/// </summary>
			/// <param name="searchString">Criterio de busqueda.</param>
			/// <param name="searchInFields">Lista de posibles campos donde realizar la busqueda.</param>
			/// <param name="startsWith">Indica si comienza con el criterio o la contiene.</param>
			/// <param name="matchCase">Indica si es Case sensitive.</param>
			/// <param name="matchWholeWord">Indica si debe contener la palabra entera.</param>
			private void UpdateSearchInCriteria(string searchString, string searchInFields, bool startsWith, bool matchCase, bool matchWholeWord)
			{
				if (!SearchInExists)
				{
					CreateSearchInCriteria(searchString, searchInFields, startsWith, matchCase, matchWholeWord);
				}
				else
				{
					SearchInRow.Field = searchInFields;
					SearchInRow.IsStartsWith = startsWith;
					SearchInRow.IsMatchCase = matchCase;
					SearchInRow.IsMatchWholeWord = matchWholeWord;
					SearchStringRow.Value = searchString;
				}
			}

			/// <summary>
			/// Actualiza el criterio de busqueda por donde estoy.
			/// </summary>
			/// <param name="whereImInValue"></param>
			private void UpdateWhereImInCriteria(string whereImInValue)
			{
				if (!WhereImInCriteriaExists)
				{
					CreateWhereImInCriteria(whereImInValue);
				}
				else
				{
					WhereImInValueRow.Value = whereImInValue;
				}
			}

			private void UpdateWhereUserInCriteria(string users, string whereUserInValue)
			{
				if (!WhereUserInCriteriaExists)
				{
					CreateWhereUserInCriteria(users, whereUserInValue);
				}
				else
				{
					WhereUserInRow.Field = users;
					WhereUserInValueRow.Value = whereUserInValue;
				}
			}

			/// <summary>
			/// Actualiza el criterio de busqueda por estado.
			/// </summary>
			/// <param name="statusValue"></param>
			private void UpdateStatusCriteria(string statusValue)
			{
				if (!StatusCriteriaExists)
				{
					CreateStatusCriteria(statusValue);
				}
				else
				{
					StatusValueRow.Value = statusValue;
				}
			}

			/// <summary>
			/// Actualiza el criterio de busqueda por fecha.
			/// </summary>
			/// <param name="dateField"></param>
			/// <param name="dateComparisonOperator"></param>
			/// <param name="startDate"></param>
			/// <param name="endDate"></param>
			/// <param name="dateInterval"></param>
			/// <param name="startDateEnabled"></param>
			/// <param name="endDateEnabled"></param>
			/// <param name="dateIntervalEnabled"></param>
			private void UpdateDateCriteria(long dateField, long dateComparisonOperator, DateTime startDate, DateTime endDate, int dateInterval,
																	bool startDateEnabled, bool endDateEnabled, bool dateIntervalEnabled)
			{
				if (!DateCriteriaExists)
				{
					CreateDateCriteria(dateField, dateComparisonOperator, startDate, endDate, dateInterval, startDateEnabled, endDateEnabled, dateIntervalEnabled);
				}
				else
				{
					DateRow.Field = dateField.ToString();
					DateRow.Operator = dateComparisonOperator.ToString();

					if (StartDateExists)
					{
						if (startDateEnabled)
						{
							StartDateRow.Value = startDate.ToString(CultureInfo.InvariantCulture);
						}
						else
						{
							// The row is deleted and dropped, so StartDateExists is false afterwards.
							StartDateRow.Delete();
							StartDateRow = null;
						}
					}
					else
					{
						if (startDateEnabled)
						{
							// New value rows added here are kept in StartDateRow, EndDateRow or
							// DateIntervalRow, so a later call updates them instead of adding more.
							StartDateRow = DataSource.Values.AddValuesRow(DateRow, startDate.ToString(CultureInfo.InvariantCulture), false, string.Empty, false);
						}
					}

					if (EndDateExists)
					{
						if (endDateEnabled)
						{
							EndDateRow.Value = endDate.ToString(CultureInfo.InvariantCulture);
						}
						else
						{
							EndDateRow.Delete();
							EndDateRow = null;
						}
					}
					else
					{
						if (endDateEnabled)
						{
							EndDateRow = DataSource.Values.AddValuesRow(DateRow, endDate.ToString(CultureInfo.InvariantCulture), false, string.Empty, false);
						}
					}

					if (DateIntevalExists)
					{
						if (dateIntervalEnabled)
						{
							DateIntervalRow.Value = dateInterval.ToString();
						}
						else
						{
							DateIntervalRow.Delete();
							DateIntervalRow = null;
						}
					}
					else
					{
						if (dateIntervalEnabled)
						{
							DateIntervalRow = DataSource.Values.AddValuesRow(DateRow, dateInterval.ToString(), false, string.Empty, false);
						}
					}
				}
			}

			private void UpdateSpecificDateCriteria(long dateField, long dateComparisonOperator, DateTime startDate, DateTime endDate, int dateInterval, bool startDateEnabled, bool endDateEnabled, bool dateIntervalEnabled)
			{
				string selects = DataSource.Criterias.SearchIDColumn.ColumnName + " = " + SearchRow.ID.ToString() + " and "
					+ DataSource.Criterias.FieldTypeColumn.ColumnName + " = '" + typeof(SearchDateFieldsEnum).ToString() + "' and "
					+ DataSource.Criterias.FieldColumn.ColumnName + " = '" + dateField + "'";

				CSearchCriteriasDataSet.CriteriasRow[] rows = DataSource.Criterias.Select(selects) as CSearchCriteriasDataSet.CriteriasRow[];

				if (rows.Length == 0)
					this.CreateSpecificDateCriteria(dateField, dateComparisonOperator, startDate, endDate, dateInterval, startDateEnabled, endDateEnabled, dateIntervalEnabled);
				else
				{
					CSearchCriteriasDataSet.CriteriasRow dateRow = rows[0];
					dateRow.Field = dateField.ToString();
					dateRow.Operator = dateComparisonOperator.ToString();

					if (this.m_StartDateRows.ContainsKey(dateField))
					{
						if (startDateEnabled)
						{
							this.m_StartDateRows[dateField].Value = startDate.ToString(CultureInfo.InvariantCulture);
						}
						else
						{
							// The row is deleted in the dataset and then dropped from the map, so
							// GetStartDateRow returns null afterwards.
							this.m_StartDateRows[dateField].Delete();
							this.m_StartDateRows.Remove(dateField);
						}
					}
					else
					{
						if (startDateEnabled)
						{
							this.m_StartDateRows.Add(dateField, DataSource.Values.AddValuesRow(dateRow, startDate.ToString(CultureInfo.InvariantCulture), false, string.Empty, false));
						}
					}

					if (this.m_EndDateRows.ContainsKey(dateField))
					{
						if (endDateEnabled)
						{
							this.m_EndDateRows[dateField].Value = endDate.ToString(CultureInfo.InvariantCulture);
						}
						else
						{
							this.m_EndDateRows[dateField].Delete();
							this.m_EndDateRows.Remove(dateField);
						}
					}
					else
					{
						if (endDateEnabled)
						{
							this.m_EndDateRows.Add(dateField, DataSource.Values.AddValuesRow(dateRow, endDate.ToString(CultureInfo.InvariantCulture), false, string.Empty, false));
						}
					}

					if (this.m_DateIntervalRows.ContainsKey(dateField))
					{
						if (dateIntervalEnabled)
						{
							this.m_DateIntervalRows[dateField].Value = dateInterval.ToString();
						}
						else
						{
							this.m_DateIntervalRows[dateField].Delete();
							this.m_DateIntervalRows.Remove(dateField);
						}
					}
					else
					{
						if (dateIntervalEnabled)
						{
							this.m_DateIntervalRows.Add(dateField, DataSource.Values.AddValuesRow(dateRow, dateInterval.ToString(), false, string.Empty, false));
						}
					}
				}
			}


			/// <summary>
			/// Actualiza el criterio de busqueda por campo personalizado.
			/// </summary>
			/// <param name="customFieldValue"></param>
			/// <param name="customFieldID"></param>
			private void UpdateCustomFieldCriteria(long customFieldValue, long customFieldID)
			{
				if (!CustomFieldCriteriaExists)
				{
					CreateCustomFieldCriteria(customFieldValue, customFieldID);
				}
				else
				{
					CustomFieldRow.CustomFieldID = customFieldID;
					CustomFieldValueRow.Value = customFieldValue.ToString();
				}
			}

			/// <summary>
			/// Update template criteria
			/// </summary>
			/// <param name="templateIdValue"></param>
			private void UpdateTemplateCriteria(long templateIdValue)
			{
				if (!TemplateCriteriaExists)
				{
					CreateTemplateCriteria(templateIdValue);
				}
				else
				{
					TemplateIdValueRow.Value = templateIdValue.ToString();
				}
			}
			#endregion

			#region Funciones de eliminacion de criterios

			/// <summary>
			/// Elimina la busqueda por texto, si existe
			/// </summary>
			public void DeleteSearchInCriteria()
			{
				if (SearchInExists)
				{
					// The value row is deleted before its parent criteria row, so the child is
					// never left pointing at a deleted parent.
					SearchStringRow.Delete();
					SearchInRow.Delete();
					SearchStringRow = null;
					SearchInRow = null;

					CheckSearchDeletion();
				}
			}

			/// <summary>
			/// Elimina la busqueda por donde estoy, si existe.
			/// </summary>
			public void DeleteWhereImInCriteria()
			{
				if (WhereImInCriteriaExists)
				{
					WhereImInRow.Delete();
					WhereImInValueRow.Delete();
					WhereImInRow = null;
					WhereImInValueRow = null;

					CheckSearchDeletion();
				}
			}

			public void DeleteWhereUserInCriteria()
			{
				if (WhereUserInCriteriaExists)
				{
					WhereUserInRow.Delete();
					WhereUserInValueRow.Delete();
					WhereUserInRow = null;
					WhereUserInValueRow = null;
					CheckSearchDeletion();
				}
			}

			/// <summary>
			/// Elimina la busqueda por estado, si existe.
			/// </summary>
			public void DeleteStatusCriteria()
			{
				if (StatusCriteriaExists)
				{
					StatusRow.Delete();
					StatusValueRow.Delete();
					StatusRow = null;
					StatusValueRow = null;

					CheckSearchDeletion();
				}
			}

			/// <summary>
			/// Elimina la busqueda por fecha, si existe.
			/// </summary>
			public void DeleteDateCriteria()
			{
				if (DateCriteriaExists)
				{
					DateRow.Delete();
					if (StartDateExists)
					{
						StartDateRow.Delete();
					}

					if (EndDateExists)
					{
						EndDateRow.Delete();
					}

					if (DateIntevalExists)
					{
						DateIntervalRow.Delete();
					}
					DateRow = null;
					StartDateRow = null;
					EndDateRow = null;
					DateIntervalRow = null;

					CheckSearchDeletion();
				}
			}

			/// <summary>
			/// Elimina la busqueda por campo personalizado, si existe.
			/// </summary>
			public void DeleteCustomFieldCriteria()
			{
				if (CustomFieldCriteriaExists)
				{
					CustomFieldValueRow.Delete();
					CustomFieldRow.Delete();
					CustomFieldValueRow = null;
					CustomFieldRow = null;

					CheckSearchDeletion();
				}
			}

			/// <summary>
			/// Delete template criteria
			/// </summary>
			public void DeleteTemplateCriteria()
			{
				if (TemplateCriteriaExists)
				{
					TemplateIdValueRow.Delete();
					TemplateRow.Delete();
					TemplateIdValueRow = null;
					TemplateRow = null;

					CheckSearchDeletion();
				}
			}

			private void CheckSearchDeletion()
			{
				if (!SearchInExists
					&& !WhereImInCriteriaExists
					&& !WhereUserInCriteriaExists
					&& !StatusCriteriaExists
					&& !DateCriteriaExists
					&& !CustomFieldCriteriaExists
					&& !TemplateCriteriaExists)
				{
					// The parent simple Searches row is deleted once none of the listed criteria
					// remain, and the reference cleared, so the next criterion creates a new one.
					SearchRow.Delete();
					SearchRow = null;
				}
			}
			#endregion
		}
		#endregion

		#region AdvancedSearchInformation

		/// <summary>
		/// Contiene la informacion de los criterios de busqueda avanzados.
		/// </summary>
		public class AdvancedSearchInformation
		{
			#region Variables

			#region Private
			private CSearchCriteriasDataSet m_DataSource;
			private CSearchCriteriasDataSet.SearchesRow m_SearchRow;
			#endregion

			#endregion

			#region Propiedades

			#region Read / write

			/// <summary>
			/// Indica si la busqueda avanzada existe.
			/// </summary>
			public bool SearchExists
			{
				get { return SearchRow != null; }
			}

			/// <summary>
			/// DataSet seteado.
			/// </summary>
			public CSearchCriteriasDataSet DataSource
			{
				get { return m_DataSource; }
				private set
				{
					m_DataSource = value;
					InitInformation();
				}
			}
			#endregion

			#region Read only
			private CSearchCriteriasDataSet.SearchesRow SearchRow
			{
				get { return m_SearchRow; }
				set { m_SearchRow = value; }
			}

			/// <summary>
			/// Colección de criterios.
			/// </summary>
			public List<ICriteriaInformation> CriteriaCollection
			{
				get 
				{
					List<ICriteriaInformation> res = new List<ICriteriaInformation>();

					if (SearchExists)
					{
						string filter = DataSource.Criterias.SearchIDColumn.ColumnName + " = " + SearchRow.ID.ToString();

						// CurrentRows leaves out rows already marked Deleted. This is why
						// RemoveCriteria can call Delete and then see the lower count straight
						// away.
						CSearchCriteriasDataSet.CriteriasRow[] rows = DataSource.Criterias.Select(filter, string.Empty, DataViewRowState.CurrentRows) as CSearchCriteriasDataSet.CriteriasRow[];
						foreach (CSearchCriteriasDataSet.CriteriasRow criteriaRow in rows)
						{
							ICriteriaInformation criteria = CriteriaInformationFactory.GetCriteriaInformation(criteriaRow);
							res.Add(criteria);
						}
					}

					return res;
				}
			}
			#endregion
			#endregion

			#region Constructor

			/// <summary>
			/// Constructor por defecto.
			/// </summary>
			/// <param name="dataSource">DataSource utilizado.</param>
			public AdvancedSearchInformation(CSearchCriteriasDataSet dataSource)
			{
				if (dataSource == null)
					throw new ArgumentNullException("dataSource");

				this.DataSource = dataSource;
			}
			#endregion

			#region Funciones públicas

			/// <summary>
			/// Indica si existe una busqueda avanzada en el dataset.
			/// </summary>
			/// <param name="dataSource">DataSet utilizado.</param>
			/// <returns>Existencia de la busqueda.</returns>
			public static bool AdvancedSearchExists(DataSet dataSource)
			{
				bool res = false;
				if (dataSource != null && dataSource is CSearchCriteriasDataSet)
				{
					CSearchCriteriasDataSet cri = dataSource as CSearchCriteriasDataSet;

					// Only the first advanced Searches row is used.
					string selects = cri.Searches.SearchTypeColumn.ColumnName + " = " + ((int)SearchType.Advanced).ToString();
					CSearchCriteriasDataSet.SearchesRow[] rows = cri.Searches.Select(selects, string.Empty, DataViewRowState.CurrentRows) as CSearchCriteriasDataSet.SearchesRow[];
					if (rows.Length != 0)
						res = true;
				}
				return res;
			}
			#endregion

			#region Functiones privadas

			private void InitInformation()
			{
				m_SearchRow = null;

				if (DataSource == null)
				{
					return;
				}

				if (AdvancedSearchExists(DataSource))
				{
					string selects = DataSource.Searches.SearchTypeColumn.ColumnName + " = " + ((int)SearchType.Advanced).ToString();
					CSearchCriteriasDataSet.SearchesRow[] srows = DataSource.Searches.Select(selects, string.Empty, DataViewRowState.CurrentRows) as CSearchCriteriasDataSet.SearchesRow[];
					if (srows.Length != 0)
						SearchRow = srows[0];
				}
			}

			/// <summary>
			/// Crea la fila de la busqueda si no existe.
			/// </summary>
			private void VerifySearchRowExists()
			{
				if (!SearchExists)
				{
					// The parent row is created with the advanced type, which is how
					// AdvancedSearchExists later finds it.
					SearchRow = DataSource.Searches.AddSearchesRow((int)SearchType.Advanced);
				}
			}
			#endregion

			#region Funciones clase

			/// <summary>
			/// Crea un nuevo criterio de busqueda avanzada.
			/// </summary>
			/// <param name="fieldType">Tipo de dato del criterio.</param>
			/// <returns>Criterio de busqueda.</returns>
			public ICriteriaInformation NewCriteria(FieldDataTypeEnum fieldType)
			{
				return CriteriaInformationFactory.CreateCriteriaInformation(DataSource, fieldType);
			}

			/// <summary>
			/// Agrega un criterio de busqueda.
			/// Crea la busqueda padre si no existe.
			/// </summary>
			/// <param name="criteria">Criterio de busqueda.</param>
			public void AddCriteria(ICriteriaInformation criteria)
			{
				VerifySearchRowExists();

				// The criterion is linked to the parent search before its row is added to the
				// table. AddCriteria adds the criteria row before the value row.
				criteria.CriteriaRow.SearchID = SearchRow.ID;
				DataSource.Criterias.AddCriteriasRow(criteria.CriteriaRow);
				DataSource.Values.AddValuesRow(criteria.ValueRow);
			}			

			/// <summary>
			/// Remueve el criterio de busqueda y devuelve una copia de el.
			/// Elimina la busqueda padre si no tiene más hijos.
			/// </summary>
			/// <param name="criteriaID">Id del criterio de busqueda que se desea remover.</param>
			/// <returns>Copia del criterio de busqueda removido.</returns>
			public ICriteriaInformation RemoveCriteria(int criteriaID)
			{
				ICriteriaInformation res = null;
				// FindByID also finds rows that are already deleted. When none is found, the
				// method returns null and changes nothing.
				CSearchCriteriasDataSet.CriteriasRow row = DataSource.Criterias.FindByID(criteriaID);
				if (row != null)
				{
					ICriteriaInformation criteria = CriteriaInformationFactory.GetCriteriaInformation(row);
					// The copy is made before Delete, while the row's values can still be read.
					res = CriteriaInformationFactory.CloneCriteriaInfomation(DataSource, criteria);
					criteria.Delete();

					// Once the last criterion is removed, the parent Searches row is deleted and
					// the reference cleared. SearchExists becomes false, and the next AddCriteria
					// creates a new parent row.
					if (CriteriaCollection.Count == 0)
					{
						SearchRow.Delete();
						SearchRow = null;
					}
				}

				return res;
			}

			/// <summary>
			/// Elimina todos los criterios de busqueda avanzada.
			/// </summary>
			public void ClearCriteriaCollection()
			{
				// CriteriaCollection builds a new list on each get, so removing rows while
				// iterating does not change the list being walked.
				foreach (ICriteriaInformation criteria in CriteriaCollection)
				{
					this.RemoveCriteria(criteria.CriteriaID);
				}
			}

			/// <summary>
			/// Clona el criterio de busqueda avanzada y sus criterios al targetInfo.
			/// </summary>
			/// <param name="targetInfo">Objeto que se utilizara de manejador para clonar los podres y criterios hijos.</param>
			public void CloneAdvancedSearchInformation(AdvancedSearchInformation targetInfo)
			{				
				foreach (ICriteriaInformation criteria in CriteriaCollection)
				{
					ICriteriaInformation nCriteria = targetInfo.NewCriteria(criteria.FieldDataType);
					criteria.Clone(nCriteria);
					// AddCriteria on the target creates the target's advanced Searches row if it
					// is missing. This works even when targetInfo starts empty.
					targetInfo.AddCriteria(nCriteria);
				}
			}

			/// <summary>
			/// Devuelve una lista con los id de todas las búsquedas para el campo customField.
			/// </summary>
			/// <returns></returns>
			public List<long> GetListSubSearches()
			{
				List<long> l = new List<long>();
				// Every criteria row in the dataset is scanned, whatever search it belongs to, except
				// rows removed since the last save.
				// FieldType holds the enum as a number in text, for example "5" rather than a type
				// name.
				foreach (CSearchCriteriasDataSet.CriteriasRow criteriaRow in this.m_DataSource.Criterias)
				{
					string fieldType = ((int)FieldDataTypeEnum.SEARCH).ToString();
					if (criteriaRow.RowState != DataRowState.Deleted && criteriaRow.FieldType == fieldType)
						l.Add(criteriaRow.CustomFieldID);
				}

				return l;
			}
			#endregion
		}
		#endregion

		#endregion

		#region Variables

		#region Protected

		private CSearchDataSet m_DataSource;

		private CSearchCriteriasDataSet m_SearchCriteriasDS;

		private CSearchDataSet.SearchRow m_SearchRow;

		private SimpleSearchInformation m_SimpleSearchInfo;
		private AdvancedSearchInformation m_AdvancedSearchInfo;
		#endregion

		#region Static
		/// <summary>
		/// Recycle bin folder id.
		/// A filter created with this id, is used to search deleted docs.
		/// </summary>
		private static readonly string RecycleBinFolderFilter = 101.ToString();

		/// <summary>
		/// Formato de fecha utilizado.
		/// </summary>
		public static readonly string DateFormatCulture = "en-US";
		#endregion

		#region Private

		#endregion
		#endregion

		#region Propiedades

		#region Static
		/// <summary>
		/// Formato de fecha utilizado por el servidor.
		/// </summary>
		public static string DateFormat
		{
			get
			{

				// This format is fixed and independent of the current culture. 5 March 2024 is
				// written as 05/03/2024.
				return "dd/MM/yyyy";
			}
		}
		#endregion

		#region Read / write

		/// <summary>
		/// Fuente de datos para la búsqueda.
		/// </summary>
		public CSearchDataSet DataSource
		{
			get { return m_DataSource; }
			set
			{
				m_DataSource = value;
				InitInformation();
			}
		}

		/// <summary>
		/// Code search criteria dataset.
		/// </summary>
		private CSearchCriteriasDataSet SearchCriteriasDataSource
		{
			get { return m_SearchCriteriasDS; }
		}
		#endregion

		#region Read only

		private CSearchDataSet.SearchRow SearchRow
		{
			get { return m_SearchRow; }
			set { m_SearchRow = value; }
		}

		/// <summary>
		/// Indica si la busqueda existe.
		/// </summary>
		public bool SearchExists
		{
			get { return SearchRow != null; }
		}

		/// <summary>
		/// Id de la busqueda.
		/// </summary>
		public long SearchID
		{
			get
			{
				// When there is no search, SearchID and DocType return -1.
				long res = -1;
				if (SearchExists)
				{
					res = SearchRow.SearchID;
				}
				return res;
			}
		}

		/// <summary>
		/// Tipo de documento sobre el que se realiza la búsqueda.
		/// </summary>
		public int DocType
		{
			get
			{
				int res = -1;
				if (SearchExists)
				{
					// DocType returns the SearchType column of the search row.
					res = SearchRow.SearchType;
				}
				return res;
			}
		}

		/// <summary>
		/// Nombre de la busqueda.
		/// </summary>
		public string SearchName
		{
			get
			{
				string res = string.Empty;
				if (SearchExists)
				{
					res = SearchRow.Name;
				}
				return res;
			}
			set
			{
				// Setting a name when there is no search is ignored.
				if (SearchExists)
				{
					SearchRow.Name = value;
				}
			}
		}

		public bool SearchDeletedDocuments
		{
			get
			{
				// Deleted documents are searched when the folder filter includes the recycle bin
				// folder id.
				string selects = DataSource.FolderFilter.FolderIDColumn.ColumnName + " = " + RecycleBinFolderFilter;
				return (DataSource.FolderFilter.Select(selects).Length > 0);
			}
		}

		/// <summary>
		/// Id de los folders al que pertenecen los documentos a buscar.
		/// </summary>
		public string FolderFilter
		{
			get
			{
				StringBuilder fIDs = new StringBuilder();
				foreach (CSearchDataSet.FolderFilterRow FolderRow in DataSource.FolderFilter.Rows)
				{
					fIDs.Append(FolderRow.FolderID.ToString()).Append(",");
				}

				// The loop leaves a trailing comma, which is removed here. Folder ids 12 and 34
				// give "12,34". With no rows the result is an empty string.
				if (fIDs.ToString().EndsWith(","))
					fIDs.Length--;

				return fIDs.ToString();
			}
		}

		/// <summary>
		/// Ids de los usuarios sobre los que se realiza la búsqueda del criterio Cross Data search.
		/// </summary>
		public string HierarchyFilter
		{
			get
			{
				if (DataSource.HierarchyFilter == null || DataSource.HierarchyFilter.Count == 0)
					return string.Empty;

				StringBuilder pIDs = new StringBuilder();
				foreach (CSearchDataSet.HierarchyFilterRow pRow in DataSource.HierarchyFilter.Rows)
				{
					pIDs.Append(pRow.PrincipalID.ToString()).Append(",");
				}

				// With principals 7 and 9 the result is "7,9". The early return above covers a
				// null or empty table.
				if (pIDs.ToString().EndsWith(","))
					pIDs.Length--;

				return pIDs.ToString();
			}
		}

		/// <summary>
		/// Criterio de búsqueda que indica para que usuarios se debe realizar la búsqueda.
		/// </summary>
		public CrossDataSearch CrossData
		{
			get
			{
				CrossDataSearch crossData = CrossDataSearch.None;
				// CrossData defaults to None when there is no search or the column is DBNull.
				if (SearchExists && !SearchRow.IsCrossDataNull())
				{
					crossData = (CrossDataSearch)Convert.ToInt32(SearchRow[DataSource.Search.CrossDataColumn.ColumnName]);
				}
				return crossData;
			}
			set
			{
				// This setter requires SearchExists. It writes to SearchRow without checking it.
				SearchRow.CrossData = (int)value;
			}
		}

		/// <summary>
		/// Nombres de los usuarios a consultar del criterio Cross Data search.
		/// </summary>
		public string CrossDataSpecificUsers
		{
			get
			{
				string names = string.Empty;

				foreach(CSearchDataSet.HierarchyFilterRow f in this.DataSource.HierarchyFilter)
				{
					long principalID = f.PrincipalID;
					CSearchDataSet.PrincipalsRow principal = this.DataSource.Principals.FindByPrincipalID(principalID);
					if (principal != null)
					{
						// Names are joined with "; ", for example "Ann; Bob". Principals missing
						// from the Principals table are skipped, with no separator.
						if (names != string.Empty)
							names += "; ";
						names += principal.PrincipalName;
					}
				}

				return names;				
			}
		}

		/// <summary>
		/// Indica si existe una busqueda simple.
		/// </summary>
		public bool SimpleSearchExists
		{
			get { return SimpleSearchInfo != null; }
		}

		/// <summary>
		/// Informacion de la busqueda simple.
		/// </summary>
		public SimpleSearchInformation SimpleSearchInfo
		{
			get { return m_SimpleSearchInfo; }
		}

		/// <summary>
		/// Indica si existe una busqueda avanzada.
		/// </summary>
		public bool AdvancedSearchExists
		{
			get
			{
				bool res = false;

				if (AdvancedSearchInfo != null && AdvancedSearchInfo.SearchExists)
					res = true;

				return res;
			}
		}

		/// <summary>
		/// Información de la búsqueda avanzada.
		/// </summary>
		public AdvancedSearchInformation AdvancedSearchInfo
		{
			get { return m_AdvancedSearchInfo; }
		}

		#endregion
		#endregion

		#region Constructor

		/// <summary>
		/// Constructor por defecto.
		/// </summary>
		/// <param name="dataSource">DataSource utilizado.</param>
		public SearchInformation(CSearchDataSet dataSource)
		{
			if (dataSource == null)
				throw new ArgumentNullException("dataSource");

			// At least one Search row is required. DataSource's setter and
			// InitSearchCriteriasDataSet both rely on Search[0].
			if (dataSource.Search.Count == 0)
				throw new ArgumentException("dataSource does not contains a valid search.", "dataSource");

			// DataSource must be set before InitSearchCriteriasDataSet. Its setter fills
			// SearchRow, and SearchExists decides whether the criteria XML is read.
			this.DataSource = dataSource;

			//Convert XML
			InitSearchCriteriasDataSet();

			//Init SearchInformation
			if (SimpleSearchInformation.SimpleSearchExists(SearchCriteriasDataSource))
				m_SimpleSearchInfo = new SimpleSearchInformation(SearchCriteriasDataSource);

			// The advanced info is always built, even when no advanced Searches row exists.
			// AdvancedSearchExists checks its SearchExists as well as null. The simple info is
			// built only when a simple Searches row is already present.
			m_AdvancedSearchInfo = new AdvancedSearchInformation(SearchCriteriasDataSource);
		}
		#endregion

		#region Funciones privadas

		/// <summary>
		/// Init the SearchCriteriasDataSet.
		/// Convert XML in DataSet.
		/// </summary>
		private void InitSearchCriteriasDataSet()
		{
			// A new dataset is created on every call, so criteria from an earlier load never mix
			// with this one.
			m_SearchCriteriasDS = new CSearchCriteriasDataSet();

			// Se carga los criterios de busqueda que están en el DataSet de criterios con los que está en m_DataSource.
			if (SearchExists)
			{
				try
				{
					// The criteria are stored as XML text in the Criterias column of the first
					// Search row and read into a fresh criteria dataset. Any read failure is
					// rethrown with the original kept as the inner exception.
					SearchCriteriasDataSource.ReadXml(new StringReader(DataSource.Search[0].Criterias));
				}
				catch (Exception ex)
				{
					throw new Exception("Invalid XML data.", ex);
				}
			}
		}

		private void InitInformation()
		{
			SearchRow = null;

			if (DataSource == null || DataSource.Search.Count == 0)
			{
				return;
			}

			// Only the first Search row is used, and the criteria XML is read from that same row.
			SearchRow = DataSource.Search[0];
		}

		/// <summary>
		/// Crea simple search si no existe.
		/// </summary>
		public void VerifySimpleSearchExists()
		{
			if (!SimpleSearchExists && !SimpleSearchInformation.SimpleSearchExists(SearchCriteriasDataSource))
			{
				// Adding the Searches row first lets the new SimpleSearchInformation find it in
				// InitInformation, so SearchExists is true from the start.
				SearchCriteriasDataSource.Searches.AddSearchesRow((int)SearchType.Regular);
				m_SimpleSearchInfo = new SimpleSearchInformation(SearchCriteriasDataSource);
			}
		}

		/// <summary>
		/// Crea advanced search si no existe.
		/// </summary>
		public void VerifyAdvancedSearchExists()
		{
			if (!AdvancedSearchExists && !AdvancedSearchInformation.AdvancedSearchExists(SearchCriteriasDataSource))
			{
				// The row is added before the new info object is built, so its InitInformation
				// picks the row up as its SearchRow.
				SearchCriteriasDataSource.Searches.AddSearchesRow((int)SearchType.Advanced);
				m_AdvancedSearchInfo = new AdvancedSearchInformation(SearchCriteriasDataSource);
			}
		}
		#endregion

		#region Funciones públicas

		/// <summary>
		/// Acepta los cambios realizados.
		/// </summary>
		public void Save()
		{
			if (DataSource != null)
			{
				// AcceptChanges commits edits in both datasets and removes rows marked Deleted.
				// After this, RejectChanges can no longer undo them.
				DataSource.AcceptChanges();
			}

			if (SearchCriteriasDataSource != null)
			{
				SearchCriteriasDataSource.AcceptChanges();
			}
		}


		public void RejectChanges()
		{
			if (DataSource != null)
			{
				// Both datasets are rolled back to their last accepted state. Cached row
				// references in the info objects are not reloaded.
				DataSource.RejectChanges();
			}

			if (SearchCriteriasDataSource != null)
			{
				SearchCriteriasDataSource.RejectChanges();
			}
		}
		#endregion
	}
}
