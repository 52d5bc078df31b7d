namespace SelraNia.Common.Search
{
	using System.Data.SqlTypes;
	using SelraNia.Common.Types;
	using SelraNia.Common.Logging;

	/// <summary>
	/// Information about the dynamic field
	/// </summary>
	public class FieldInformation : System.ICloneable
	{
		private FieldDataTypeEnum m_dataType;
		private long m_TemplateID;
		private string m_templateName;
		private long m_criteriaID;
		private string m_displayValue;
		private bool m_isConstantOperator;
		private bool m_isCustomField;
		private long m_customFieldID;
		private string m_fieldName;

		#region Properties
		/// <summary>
		/// The data type of a field
		/// </summary>
		public FieldDataTypeEnum FieldDataType 
		{
			get
			{
				return m_dataType;
			}
			set
			{
				m_dataType = value;
			}
		}

		/// <summary>
		/// Gets or sets the TemplateID
		/// </summary>
		public long TemplateID 
		{
			get
			{
				return m_TemplateID;
			}
			set
			{
				m_TemplateID = value;
			}
		}

		/// <summary>
		/// Template name
		/// </summary>
		public string TemplateName 
		{
			get
			{
				return m_templateName;
			}
			set
			{
				m_templateName = value;
			}
		}

		/// <summary>
		/// Gets or sets the criteria identifier
		/// </summary>
		public long CriteriaID 
		{
			get
			{
				return m_criteriaID;
			}
			set
			{
				m_criteriaID = value;
			}
		}

		/// <summary>
		/// Gets or sets the DisplayValue
		/// </summary>
		public string DisplayValue
		{
			get
			{
				return m_displayValue;
			}
			set
			{
				m_displayValue = value;
			}
		}

		/// <summary>
		/// Gets or sets the IsConstantOperator flag
		/// </summary>
		public bool IsConstantOperator
		{
			get
			{
				return m_isConstantOperator;
			}
			set
			{
				m_isConstantOperator = value;
			}
		}

		/// <summary>
		/// Gets or sets the IsCustomField flag
		/// </summary>
		public bool IsCustomField
		{
			get
			{
				return m_isCustomField;
			}
			set
			{
				m_isCustomField = value;
			}
		}

		/// <summary>
		/// Gets or sets the CustomFieldID
		/// </summary>
		public long CustomFieldID
		{
			get
			{
				return m_customFieldID;
			}
			set
			{
				m_customFieldID = value;
			}
		}

		/// <summary>
		/// Gets or sets the name
		/// </summary>
		public string FieldName
		{
			get
			{
				return m_fieldName;
			}
			set
			{
				m_fieldName = value;
			}
		}

		#endregion

		/// <summary>
		/// Creates new instance
		/// </summary>
		/// <param name="dataType">Data type of a criteria</param>
		/// <param name="templateID">Field template id</param>
		/// <param name="criteriaID">criteria identifier</param>
		public FieldInformation(FieldDataTypeEnum dataType, long templateID, long criteriaID)
		{
			m_dataType = dataType;
			m_TemplateID = templateID;
			m_criteriaID = criteriaID;
		}

		/// <summary>
		/// Creates new instance
		/// </summary>
		/// <param name="dataType">Data type of a criteria</param>
		/// <param name="templateID">Field template id</param>
		public FieldInformation(FieldDataTypeEnum dataType, long templateID) : this(dataType, templateID, 0)
		{
		}

		/// <summary>
		/// Template and criteria IDs both default to 0 here.
		/// </summary>
		public FieldInformation(FieldDataTypeEnum dataType) : this (dataType, 0, 0)
		{
		}

		/// <summary>
		/// A field-by-field copy; any field added to this class must also be copied here or clones
		/// will lose it.
		/// </summary>
		public object Clone()
		{
			// Going through the constructor sets the same three values the constructors take, and
			// the setters below copy the rest.
			FieldInformation newField = new FieldInformation(FieldDataType, TemplateID, CriteriaID);
			newField.TemplateName = TemplateName;
			newField.IsCustomField = IsCustomField;
			newField.IsConstantOperator = IsConstantOperator;
			newField.FieldName = FieldName;
			newField.DisplayValue = DisplayValue;
			// All copied values are value types or strings, which are immutable, so changing the
			// clone never affects the original.
			newField.CustomFieldID = CustomFieldID;

			return newField;
		}
	}
}
